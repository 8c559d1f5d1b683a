/*
 * Registers a COM Excel add-in with Add-in Express and starts the client in stages. The
 * constructor loads the configuration and logging. It goes on only when the resolved Office
 * version lies between Excel2010 and Excel2013. Unless the command line carries
 * /disable_obsalin_client, it then builds the ribbon controls and attaches AddinInitialize.
 * AddinInitialize hands the host application to the ExcelApplicationWrapper singleton, builds the
 * client module and starts a 250 ms timer. The timer's first tick that finds a visible,
 * unprotected Excel with at least one window loads the task panes and attaches AddinFinalize.
 * AddinFinalize and BeginShutdown release the wrapper and the shared services.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.Excel2016.Common.Adapter;
using Obsalin.NETClient.Excel2016.Common.Wrapper;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.Controls;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using AddinExpress.MSO;
using AddinExpress.XL;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.StaticData;
using Excel = Microsoft.Office.Interop.Excel;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;

namespace Obsalin.NETClient.Excel2016
{
    [Guid("DD112609-84AF-4F77-B3D2-F10E0521F96B")]
    [ProgId("Obsalin.NETClient.Excel2016.AddinModule")]
    public class AddinModule : ADXAddinModule, IADXExcelAddin
    {
        public AddinModule()
        {
            // Reading AppConfiguration here loads and caches the configuration while the module is
            // being built and hands it to the logging service.
            ObsalinClientForMicrosoftOfficeBase.InitializeLoggingService(this.AppConfiguration);

            System.Windows.Forms.Application.EnableVisualStyles();
            DispatcherHelper.Initialize();
            OfficeApplicationVersion appVersion = ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion();
            // Only a resolved version from Excel2010 to Excel2013 inclusive lets construction go
            // on. For any other value the module gets just its name and host, with no components,
            // no ribbon integration and no event handlers, and CurrentInstance stays unset.
            if (appVersion < OfficeApplicationVersion.Excel2010 || appVersion > OfficeApplicationVersion.Excel2013)
            {
                this.AddinName = "OBSALIN Client for Microsoft Excel 2016";
                this.SupportedApps = ADXOfficeHostApp.ohaExcel;

                return;
            }

            InitializeComponent();

            // -Embedding or /Automation on Excel's command line marks an instance started by
            // another program. /disable_obsalin_client skips the integration and AddinInitialize,
            // yet the shutdown handler below is still attached.
            string commandLine = Environment.CommandLine;
            if (!string.IsNullOrEmpty(commandLine))
            {
                if (commandLine.Contains("-Embedding") || commandLine.Contains("/Automation"))
                {
                    this.IsExcelEmbeddedIntoOtherApplication = true;
                }
                else
                {
                    this.IsExcelEmbeddedIntoOtherApplication = false;
                }

                if (!commandLine.Contains("/disable_obsalin_client"))
                {
                    this.IntegrateOfficeAddin();
                    // Detaching before attaching leaves the handler attached once even if this
                    // code runs again: delegates built from the same method on the same instance
                    // compare equal, so the removal finds the earlier one.
                    this.AddinInitialize -= new ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
                    this.AddinInitialize += new ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
                }
            }
            else
            {
                // With an empty command line the integration always runs and the instance counts
                // as not embedded.
                this.IntegrateOfficeAddin();
                this.AddinInitialize -= new ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
                this.AddinInitialize += new ADXEvents_EventHandler(this.AddinModule_AddinInitialize);

                this.IsExcelEmbeddedIntoOtherApplication = false;
            }

            this.AddinBeginShutdown -= new ADXEvents_EventHandler(this.AddinModule_BeginShutdown);
            this.AddinBeginShutdown += new ADXEvents_EventHandler(this.AddinModule_BeginShutdown);
        }

        #region Interfaces implementation

        public ADXAddinModule AddInModule => this;

        public ControlDefinitionAddInModule ControlDefinitionAddInModule
        {
            get;
            protected set;
        }

        public ADXRibbonTab DocumentRibbonTab => this.ControlDefinitionAddInModule?.documentRibbonTab;

        public ADXRibbonTab ArchiveRibbonTab => this.ControlDefinitionAddInModule?.archiveRibbonTab;

        public ADXRibbonTab SearchRibbonTab => this.ControlDefinitionAddInModule?.searchRibbonTab;

        /// <summary>
        /// Builds a new list on each read. Its entries are null while ControlDefinitionAddInModule
        /// is unset, as after the early constructor return.
        /// </summary>
        public List<ADXRibbonTab> RibbonTabs => new List<ADXRibbonTab>() { this.DocumentRibbonTab, this.ArchiveRibbonTab, this.SearchRibbonTab };

        public OfficeClients.Manager.BusinessSolutionRibbonManager BusinessSolutionRibbonManager { get; }

        public IADXRibbonComponent OfficeMenu => this.ControlDefinitionAddInModule?.Office2016Menu;

        public ADXExcelTaskPanesManager ADXExcelTaskPanesManager => this.adxExcelTaskPanesManager;

        #endregion

        /// <summary>
        /// Set by IntegrateOfficeAddin. The load timer's tick reaches the Excel application through
        /// it.
        /// </summary>
        public static AddinModule CurrentInstance { get; private set; }

        /// <summary>
        /// Null when the host application is not an Excel application object.
        /// </summary>
        public Excel._Application ExcelApp => this.HostApplication as Excel._Application;

        public bool IsExcelEmbeddedIntoOtherApplication { get; protected set; }

        public bool IsDisposed { get; private set; }

        public bool IsLoaded { get; private set; }

        private DispatcherTimer _delayObsalinClientForMicrosoftExcelLoadingTimer;
        private EventHandler _delayObsalinClientForMicrosoftExcelLoadingTimerTickEventHandler;

        private ObsalinClientForMicrosoftExcelAddInModule _obsalinClientForMicrosoftExcelAddInModule;

        private ApplicationConfiguration _appConfiguration;
        public ApplicationConfiguration AppConfiguration
        {
            get
            {
                // Loaded on first read and cached from then on. The constructor's first line makes
                // that first read.
                return (this._appConfiguration ?? (this._appConfiguration = this.LoadAppConfiguration()));
            }
        }
        private ApplicationConfiguration LoadAppConfiguration()
        {
            return ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(
                new ObsalinClientForMicrosoftExcelConfigDataBase(ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion())
            );
        }

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            try
            {
                CommonServiceManager.Instance.InteropWindowServices.WindowClassName = this.AppConfiguration.WindowClassName;

                this.OnError -= new ADXError_EventHandler(AddinModule_OnError);
                this.OnError += new ADXError_EventHandler(AddinModule_OnError);

                // A failure here is only logged, so initialization goes on.
                try
                {
                    ExcelApp.EnableCheckFileExtensions = false; // to prevent excel from warning the user "Check file type extension..."
                }
                catch (Exception e1)
                {
                    this.LogError("An error occured while disabling check file extensions for excel: ", e1);
                }

                // Sets the default frame rate of every WPF timeline in the process to 30.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(
                    typeof(Timeline),
                    new FrameworkPropertyMetadata { DefaultValue = 30 });

                // The wrapper must hold the host application before the client module is built on
                // an adapter over it.
                ExcelApplicationWrapper.Instance.Initialize(this.ExcelApp);
                this._obsalinClientForMicrosoftExcelAddInModule = new ObsalinClientForMicrosoftExcelAddInModule(
                            new ExcelApplicationAdapter(ExcelApplicationWrapper.Instance), this,
                            this.AppConfiguration);

                // Loading is deferred to this timer, which checks every 250 ms whether Excel is
                // ready.
                this._delayObsalinClientForMicrosoftExcelLoadingTimer = new DispatcherTimer()
                {
                    Interval = new TimeSpan(0, 0, 0, 0, 250)
                };
                this._delayObsalinClientForMicrosoftExcelLoadingTimerTickEventHandler = (bg, o) =>
                {
                    try
                    {
                        // Each of these three returns leaves the timer running, so the check
                        // repeats on the next tick. While Excel is hidden, shows a protected-view
                        // window or has no window open, nothing loads.
                        if (!ExcelApp.Visible)
                        {
                            return;
                        }

                        if (AddinModule.CurrentInstance.ExcelApp.ActiveProtectedViewWindow != null)
                        {
                            return;
                        }

                        if (AddinModule.CurrentInstance.ExcelApp.Windows.Count == 0)
                        {
                            return;
                        }

                        // The timer is stopped, detached and dropped before loading, so the load
                        // runs at most once, even when it throws.
                        this._delayObsalinClientForMicrosoftExcelLoadingTimer.Stop();
                        this._delayObsalinClientForMicrosoftExcelLoadingTimer.Tick -= this._delayObsalinClientForMicrosoftExcelLoadingTimerTickEventHandler;
                        this._delayObsalinClientForMicrosoftExcelLoadingTimer.IsEnabled = false;
                        this._delayObsalinClientForMicrosoftExcelLoadingTimer = null;

                        // The descriptors are looked up in this assembly under the given namespace
                        // and interface, with the module's container. The result may be null.
                        List<IOfficeTaskPanesCollectionItem> adxTaskPaneDescriptors = ObsalinClientForMicrosoftOfficeAddInModule.LoadTaskPaneIntegrationDescriptorItems(Assembly.GetExecutingAssembly(), "Obsalin.NETClient.Excel2016.Common.ADXExcelTaskPanesCollectionItems", typeof(IADXExcelTaskPanesCollectionItem), this.GetContainer());

                        if (adxTaskPaneDescriptors != null)
                        {
                            IOfficeTaskPanesCollectionItem mainTaskPaneDescriptorItem = null;

                            foreach (IOfficeTaskPanesCollectionItem taskPaneDescriptor in adxTaskPaneDescriptors)
                            {
                                // Moves the first main pane that is not already first to the
                                // front. For [A, B, C] with B main, B is removed from index 1 and
                                // inserted at 0, giving [B, A, C]. When only the pane at index 0
                                // is main, nothing moves.
                                if (taskPaneDescriptor != null && taskPaneDescriptor.IsMainTaskPane && adxTaskPaneDescriptors.IndexOf(taskPaneDescriptor) != 0)
                                {
                                    mainTaskPaneDescriptorItem = taskPaneDescriptor;
                                    break;
                                }
                            }

                            if (mainTaskPaneDescriptorItem != null)
                            {
                                adxTaskPaneDescriptors.Remove(mainTaskPaneDescriptorItem);
                                adxTaskPaneDescriptors.Insert(0, mainTaskPaneDescriptorItem);
                            }
                        }

                        // Load also receives null when no descriptors were found.
                        this._obsalinClientForMicrosoftExcelAddInModule.Load(adxTaskPaneDescriptors);

                        // AddinFinalize is attached only here, so its cleanup runs only after a
                        // load has taken place.
                        this.AddinFinalize -= new ADXEvents_EventHandler(AddinModule_AddinFinalize);
                        this.AddinFinalize += new ADXEvents_EventHandler(AddinModule_AddinFinalize);
                    }
                    catch(Exception ex)
                    {
                        ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(() => this.LogError("While loading obsalin client for microsoft excel an error has occured.", ex));    
                    }
                };

                this._delayObsalinClientForMicrosoftExcelLoadingTimer.Tick -= this._delayObsalinClientForMicrosoftExcelLoadingTimerTickEventHandler;
                this._delayObsalinClientForMicrosoftExcelLoadingTimer.Tick += this._delayObsalinClientForMicrosoftExcelLoadingTimerTickEventHandler;
                this._delayObsalinClientForMicrosoftExcelLoadingTimer.Start();

                // Set as soon as the timer starts, before the deferred load has run.
                this.IsLoaded = true;
            }
            catch (Exception ex)
            {
                ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(() => this.LogError("An unexpected error has occured.", ex));
            }
        }

        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            try
            {
                // The flags make the cleanup run once: the finally block marks the module disposed
                // and unloaded even when the cleanup throws.
                if (!this.IsDisposed && this.IsLoaded)
                {
                    // A timer still set here is stopped and detached, so no tick runs after
                    // teardown.
                    if (this._delayObsalinClientForMicrosoftExcelLoadingTimer != null)
                    {
                        this._delayObsalinClientForMicrosoftExcelLoadingTimer.Stop();
                        this._delayObsalinClientForMicrosoftExcelLoadingTimer.Tick -= this._delayObsalinClientForMicrosoftExcelLoadingTimerTickEventHandler;
                        this._delayObsalinClientForMicrosoftExcelLoadingTimerTickEventHandler = null;
                        this._delayObsalinClientForMicrosoftExcelLoadingTimer = null;
                    }

                    this.AddinInitialize -= new ADXEvents_EventHandler(AddinModule_AddinInitialize);
                    this.AddinFinalize -= new ADXEvents_EventHandler(AddinModule_AddinFinalize);
                    this.OnError -= new ADXError_EventHandler(AddinModule_OnError);

                    // Disposing the wrapper also disposes each window's presentation layer.
                    ExcelApplicationWrapper.Instance.Dispose();
                    CommonServiceManager.Instance.Dispose();
                }
            }
            catch (Exception ex)
            {
                ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(() => this.LogError("While disposing by obsalin client for microsoft excel used resources an error has occured.", ex));
            }
            finally
            {
                this.IsDisposed = true;
                this.IsLoaded = false;
            }
        }

        private void AddinModule_BeginShutdown(object sender, EventArgs e)
        {
            try
            {
                // Unsubscribes from Excel's application events ahead of finalization. The window
                // wrappers stay until AddinFinalize disposes the wrapper.
                ExcelApplicationWrapper.Instance.RemoveHostEventHandlers();
            }
            catch (Exception ex)
            {
                this.LogError($"An exception was thrown during application shutdown.", ex);
            }
        }

        private void AddinModule_OnError(AddinExpress.MSO.ADXErrorEventArgs e)
        {
            // Marking the error handled replaces the framework's own handling with a log entry.
            e.Handled = true;

            this.LogError($"ADX: {e.ADXError.Message}", e.ADXError);
        }

        private void IntegrateOfficeAddin()
        {
            // Describes the Excel ribbon, with uppercase tab letters and a task-pane-collection
            // menu, for the shared integration.
            this.ControlDefinitionAddInModule = new ControlDefinitionAddInModule()
            {
                ApplicationName = Messages.OfficeExcel,
                OfficeApplicationType = OfficeApplicationType.OfficeExcel,
                OfficeAddinMenuType = OfficeAddinMenuType.OfficeTaskPanesCollection,
                TabLetterStyle = TabLetterStyle.Uppercase,
            };

            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(this, this.ControlDefinitionAddInModule);

            // CurrentInstance is set only on this path.
            AddinModule.CurrentInstance = this;
        }

        public override IContainer GetContainer()
        {
            // Creates the container on demand, since the early constructor return skips
            // InitializeComponent.
            if (components == null)
                components = new Container();

            return components;
        }

        /// <summary>
        /// COM registration and unregistration call these static methods, which hand the type to
        /// Add-in Express.
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXRegister(t);
        }

        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        private IContainer components;

        ADXExcelTaskPanesManager adxExcelTaskPanesManager;

        /// <summary>
        /// Disposing the container also disposes the task panes manager created in it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container and a task panes manager owned by this module, then sets the same
        /// name and host as the early constructor return.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.adxExcelTaskPanesManager = new AddinExpress.XL.ADXExcelTaskPanesManager(this.components);
            this.adxExcelTaskPanesManager.SetOwner(this);

            this.AddinName = "OBSALIN Client for Microsoft Excel 2016";
            this.SupportedApps = ADXOfficeHostApp.ohaExcel;
        }
    }
}
