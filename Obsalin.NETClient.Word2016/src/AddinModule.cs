/*
 * Hosts the Word add-in as a COM-registered Add-in Express module. The constructor sets up logging
 * and the dispatcher and stops early when the running Office is outside the 2013–2016 range.
 * Otherwise it builds the ribbon definitions and, unless the command line disables the client,
 * hooks AddinInitialize. Initialization wraps the Word application and starts a 250 ms timer that
 * waits until Word is visible, has a window and shows no protected view window. Only then does it
 * load the task panes into the Word add-in module and hook AddinFinalize, which disposes the
 * application wrapper and the shared services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AddinExpress.MSO;
using AddinExpress.WD;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Provider;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.Controls;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using Obsalin.NETClient.OfficeClients.Manager;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Word2016.Common.Wrapper;
using Obsalin.NETClient.Word2016.Common.Adapter;
using Microsoft.Office.Interop.Word;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.Common.Helpers.Configuration;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Word2016
{
    [Guid("51F9AA66-DCBB-45DB-A279-5FD8B6BF87BF")]
    [ProgId("Obsalin.NETClient.Word2016.AddinModule")]
    public class AddinModule : ADXAddinModule, IADXWordAddin, IADXOfficeAddin
    {
        private DispatcherTimer _delayObsalinClientForMicrosoftWordLoadingTimer;
        private EventHandler _delayObsalinClientForMicrosoftWordLoadingTimerTickEventHandler;
        private ObsalinClientForMicrosoftWordAddInModule _obsalinClientForMicrosoftWordAddInModule;
        private ApplicationConfiguration _appConfiguration;
        private System.ComponentModel.IContainer components;
        private AddinExpress.WD.ADXWordTaskPanesManager adxWordTaskPanesManager;

        public AddinModule()
        {
            // AppConfiguration is read here first, so the configuration is loaded and cached by
            // LoadAppConfiguration before logging starts.
            ObsalinClientForMicrosoftOfficeBase.InitializeLoggingService(AppConfiguration);

            System.Windows.Forms.Application.EnableVisualStyles();
            DispatcherHelper.Initialize();

            var officeApplicationVersion = ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion();
            // Outside the 2013–2016 range only the name and host application are set: no
            // components, ribbon definitions or AddinInitialize handler are created,
            // ControlDefinitionAddInModule stays null, and every ribbon tab property returns null.
            if (officeApplicationVersion < OfficeApplicationVersion.MicrosoftOffice2013 || officeApplicationVersion > OfficeApplicationVersion.MicrosoftOffice2016)
            {
                AddinName = "OBSALIN Client for Microsoft Word 2016";
                SupportedApps = ADXOfficeHostApp.ohaWord;

                return;
            }

            InitializeComponent();

            // -Embedding or /Automation anywhere on the command line sets
            // IsWordEmbeddedIntoOtherApplication; the flag is only recorded here and does not
            // change what gets integrated.
            var commandLine = Environment.CommandLine;
            if (!string.IsNullOrEmpty(commandLine))
            {
                if (commandLine.Contains("-Embedding") || commandLine.Contains("/Automation"))
                {
                    IsWordEmbeddedIntoOtherApplication = true;
                }
                else
                {
                    IsWordEmbeddedIntoOtherApplication = false;
                }

                // With /disable_obsalin_client, neither the ribbon integration nor the
                // AddinInitialize hook happens, so CurrentInstance stays unset and nothing loads;
                // the embedded flag is still set.
                if (!commandLine.Contains("/disable_obsalin_client"))
                {
                    IntegrateOfficeAddin();

                    // Removing before adding keeps exactly one subscription even if this code runs
                    // again on the same instance.
                    AddinInitialize -= AddinModule_AddinInitialize;
                    AddinInitialize += AddinModule_AddinInitialize;
                }
            }
            else
            {
                // An empty command line is treated as a normal start: it is integrated, hooked,
                // and not marked as embedded.
                IntegrateOfficeAddin();

                AddinInitialize -= AddinModule_AddinInitialize;
                AddinInitialize += AddinModule_AddinInitialize;

                IsWordEmbeddedIntoOtherApplication = false;
            }
        }

        public ADXWordTaskPanesManager ADXWordTaskPanesManager
        {
            get { return adxWordTaskPanesManager; }
        }

        public ADXAddinModule AddInModule
        {
            get { return this; }
        }

        public ADXRibbonTab ArchiveRibbonTab
        {
            // The ?. returns null when IntegrateOfficeAddin never ran, for example on an
            // unsupported Office version or a disabled client.
            get { return ControlDefinitionAddInModule?.archiveRibbonTab; }
        }

        public ControlDefinitionAddInModule ControlDefinitionAddInModule { get; private set; }

        public ADXRibbonTab DeveloperRibbonTab
        {
            get { return ControlDefinitionAddInModule?.wordDeveloperRibbonTab; }
        }

        public ADXRibbonTab DocumentRibbonTab
        {
            get { return ControlDefinitionAddInModule?.documentRibbonTab; }
        }

        public IADXRibbonComponent OfficeMenu
        {
            get { return ControlDefinitionAddInModule?.Office2016Menu; }
        }

        public List<ADXRibbonTab> RibbonTabs
        {
            // Builds a new list on each call in this fixed order; any entry is null when the
            // control definitions were not created.
            get { return new List<ADXRibbonTab> { DocumentRibbonTab, ArchiveRibbonTab, SearchRibbonTab, DeveloperRibbonTab }; }
        }

        public BusinessSolutionRibbonManager BusinessSolutionRibbonManager { get; }

        public ADXRibbonTab SearchRibbonTab
        {
            get { return ControlDefinitionAddInModule?.searchRibbonTab; }
        }

        /// <summary>
        /// Set by IntegrateOfficeAddin, which always runs before AddinInitialize is hooked, so the
        /// loading timer can read Word through it.
        /// </summary>
        public static AddinModule CurrentInstance { get; private set; }

        public bool IsDisposed { get; private set; }

        public bool IsLoaded { get; private set; }

        public bool IsWordEmbeddedIntoOtherApplication { get; protected set; }

        /// <summary>
        /// Null when the host application is not a Word _Application.
        /// </summary>
        public _Application WordApp => HostApplication as _Application;

        /// <summary>
        /// Loaded on first access and cached after that; the first line of the constructor triggers
        /// the load.
        /// </summary>
        public ApplicationConfiguration AppConfiguration => _appConfiguration ?? (_appConfiguration = LoadAppConfiguration());

        private ApplicationConfiguration LoadAppConfiguration()
        {
            return ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(new ObsalinClientForMicrosoftWordConfigDataBase(ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion()));
        }

        /// <summary>
        /// Does its work only when initialization completed and cleanup has not yet run. It stops a
        /// pending loading timer, unhooks the module's handlers, and disposes the Word application
        /// wrapper and the common services. Errors are logged, and the finally block marks the
        /// module disposed and unloaded whatever happened, so a second call does nothing.
        /// </summary>
        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            try
            {
                if (!IsDisposed && IsLoaded)
                {
                    if (_delayObsalinClientForMicrosoftWordLoadingTimer != null)
                    {
                        _delayObsalinClientForMicrosoftWordLoadingTimer.Stop();
                        _delayObsalinClientForMicrosoftWordLoadingTimer.Tick -= _delayObsalinClientForMicrosoftWordLoadingTimerTickEventHandler;
                        _delayObsalinClientForMicrosoftWordLoadingTimerTickEventHandler = null;
                        _delayObsalinClientForMicrosoftWordLoadingTimer = null;
                    }

                    AddinInitialize -= AddinModule_AddinInitialize;
                    AddinFinalize -= AddinModule_AddinFinalize;
                    OnError -= AddinModule_OnError;

                    WordApplicationWrapper.Instance.Dispose();
                    CommonServiceManager.Instance.Dispose();
                }
            }
            catch (Exception exception)
            {
                ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(() =>
                {
                    this.LogError("While disposing by obsalin client for microsoft word used resources an error has occured.", exception);
                });
            }
            finally
            {
                IsDisposed = true;
                IsLoaded = false;
            }
        }

        /// <summary>
        /// Points the interop window services at the configured window class and installs the error
        /// handler. It limits WPF timelines to 30 frames per second by default, wraps the Word
        /// application and creates the Word add-in module, then hands loading to a timer. IsLoaded
        /// becomes true once the timer starts, before loading actually runs. An exception is logged
        /// and leaves IsLoaded false.
        /// </summary>
        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            try
            {
                CommonServiceManager.Instance.InteropWindowServices.WindowClassName = AppConfiguration.WindowClassName;

                OnError -= AddinModule_OnError;
                OnError += AddinModule_OnError;

                // Changes the default DesiredFrameRate of every Timeline, so WPF animations that
                // set no rate of their own run at 30 fps.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });

                // Must run before the add-in module is created, because that module receives an
                // adapter over this initialized wrapper.
                WordApplicationWrapper.Instance.Initialize(WordApp);

                _obsalinClientForMicrosoftWordAddInModule = new ObsalinClientForMicrosoftWordAddInModule(new WordApplicationAdapter(WordApplicationWrapper.Instance), this, AppConfiguration);

                // DispatcherTimer ticks on the dispatcher thread that created it, so Word is
                // polled every 250 ms on that thread.
                _delayObsalinClientForMicrosoftWordLoadingTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 250) };
                _delayObsalinClientForMicrosoftWordLoadingTimerTickEventHandler = (bi, t) =>
                {
                    try
                    {
                        // Each early return leaves the timer running, so loading waits until Word
                        // is visible, no protected view window is active and at least one window
                        // exists; Word started with no document keeps polling until a window
                        // opens.
                        if (!WordApp.Visible)
                        {
                            return;
                        }

                        if (CurrentInstance.WordApp.ActiveProtectedViewWindow != null)
                        {
                            return;
                        }

                        if (CurrentInstance.WordApp.Windows.Count == 0)
                        {
                            return;
                        }

                        // The timer is stopped and released before loading, so a load that throws
                        // is logged once and not retried on later ticks.
                        _delayObsalinClientForMicrosoftWordLoadingTimer.Stop();
                        _delayObsalinClientForMicrosoftWordLoadingTimer.Tick -= _delayObsalinClientForMicrosoftWordLoadingTimerTickEventHandler;
                        _delayObsalinClientForMicrosoftWordLoadingTimer.IsEnabled = false;
                        _delayObsalinClientForMicrosoftWordLoadingTimer = null;

                        // Task pane descriptor items are collected from this assembly, using the
                        // given namespace and interface type and this module's component
                        // container.
                        var adxWordTaskPanesCollectionItems = ObsalinClientForMicrosoftOfficeAddInModule.LoadTaskPaneIntegrationDescriptorItems(System.Reflection.Assembly.GetExecutingAssembly(), "Obsalin.NETClient.Word2016.Common.ADXWordTaskPanesCollectionItems", typeof(IADXWordTaskPanesCollectionItem), GetContainer());

                        _obsalinClientForMicrosoftWordAddInModule.Load(adxWordTaskPanesCollectionItems);

                        // AddinFinalize is hooked only here, after loading, so cleanup runs only
                        // for sessions in which the client actually loaded.
                        AddinFinalize -= AddinModule_AddinFinalize;
                        AddinFinalize += AddinModule_AddinFinalize;
                    }
                    catch (Exception exception)
                    {
                        ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(() =>
                        {
                            this.LogError("While loading obsalin client for microsoft word an error has occured.", exception);
                        });
                    }
                };
                _delayObsalinClientForMicrosoftWordLoadingTimer.Tick -= _delayObsalinClientForMicrosoftWordLoadingTimerTickEventHandler;
                _delayObsalinClientForMicrosoftWordLoadingTimer.Tick += _delayObsalinClientForMicrosoftWordLoadingTimerTickEventHandler;
                _delayObsalinClientForMicrosoftWordLoadingTimer.Start();

                IsLoaded = true;
            }
            catch (Exception exception)
            {
                ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(() =>
                {
                    this.LogError("While initialization of obsalin client for microsoft word an error has occured.", exception);
                });
            }
        }

        /// <summary>
        /// Marks each Add-in Express error as handled and logs it with an "ADX:" prefix on its
        /// message.
        /// </summary>
        private void AddinModule_OnError(ADXErrorEventArgs e)
        {
            e.Handled = true;
            this.LogError($"ADX: {e.ADXError.Message}", e.ADXError);
        }

        /// <summary>
        /// Creates the ribbon control definitions for Word, using the Office 2016 menu and no tab
        /// letter style, integrates them into this module, and publishes this instance as
        /// CurrentInstance.
        /// </summary>
        private void IntegrateOfficeAddin()
        {
            ControlDefinitionAddInModule = new ControlDefinitionAddInModule
            {
                ApplicationName = Messages.OfficeWord,
                OfficeApplicationType = OfficeApplicationType.Word,
                OfficeAddinMenuType = OfficeAddinMenuType.Office2016,
                TabLetterStyle = TabLetterStyle.None
            };

            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(this, ControlDefinitionAddInModule);

            CurrentInstance = this;
        }

        /// <summary>
        /// Creates the container only if none exists yet; InitializeComponent normally sets it
        /// already, but on an unsupported Office version it is created here on first call.
        /// </summary>
        public override IContainer GetContainer()
        {
            if (components == null)
            {
                components = new Container();
            }

            return components;
        }

        #region Class Factory Registration

        /// <summary>
        /// COM registration and unregistration are delegated to Add-in Express for this module
        /// type.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }
        #endregion Class Factory Registration.

        #region Visual Studio Integration Code.

        /// <summary>
        /// When disposing managed resources, disposes the component container first, then the base
        /// module.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the component container and a Word task panes manager owned by this module, then
        /// sets the add-in's name and host application.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.adxWordTaskPanesManager = new AddinExpress.WD.ADXWordTaskPanesManager(components);
            this.adxWordTaskPanesManager.SetOwner(this);
            this.AddinName = "OBSALIN Client for Microsoft Word 2016";
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
        }
        #endregion Visual Studio Integration Code
    }
}
