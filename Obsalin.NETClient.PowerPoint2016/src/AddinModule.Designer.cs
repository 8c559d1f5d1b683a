namespace Obsalin.NETClient.PowerPoint2016
{
    using System;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;    
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using AddinExpress.MSO;
    using AddinExpress.PP;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.OfficeClients.Manager;
    using Obsalin.NETClient.OfficeClients.Application;
    using Obsalin.NETClient.OfficeClients.Application.AddInModules;
    using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
    using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
    using Obsalin.NETClient.PowerPoint2016.Common.Adapter;
    using Obsalin.NETClient.PowerPoint2016.Common.Wrapper;
    using Obsalin.NETClient.StaticData;
    using Office = Microsoft.Office.Core;
    using Obsalin.NETClient.Common.Helpers.Configuration;
    using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
    using Obsalin.NETClient.OfficeClients.Controls;

    [Guid("A8FD15DF-8138-4B9B-9A00-54DD5C8C8B4B")]
    [ProgId("Obsalin.NETClient.PPT2016.AddinModule")]
    [SuppressMessage(category: "Microsoft.Usage", checkId: "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Fields will be released by the calling code.")]
    public class AddinModule : ADXAddinModule, IADXPowerPointAddin
    {
        #region Fields
        private DispatcherTimer _delayObsalinClientForMicrosoftPowerPointLoadingTimer;
        private EventHandler _delayObsalinClientForMicrosoftPowerPointLoadingTimerTickEventHandler;
        private ObsalinClientForMicrosoftPowerPointAddInModule _obsalinClientForMicrosoftPowerPointAddInModule;
        private ApplicationConfiguration _appConfiguration;
        private IContainer components;
        private AddinExpress.PP.ADXPowerPointTaskPanesManager adxPowerPointTaskPanesManager;
        #endregion   //Fields

        public AddinModule()
        {
            ObsalinClientForMicrosoftOfficeBase.InitializeLoggingService(AppConfiguration);

            System.Windows.Forms.Application.EnableVisualStyles();
            DispatcherHelper.Initialize();

            var _officeVersion = ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion();
            if (_officeVersion == OfficeApplicationVersion.OfficeApplicationVersion2016)
            {
                InitializeComponent();

                var _environmentCommandLine = Environment.CommandLine;
                if (!string.IsNullOrEmpty(_environmentCommandLine))
                {
                    if (_environmentCommandLine.Contains("-Embedding") || _environmentCommandLine.Contains("/Automation"))
                    {
                        IsPowerPointEmbeddedIntoOtherApplication = true;
                    }
                    else
                    {
                        IsPowerPointEmbeddedIntoOtherApplication = false;
                    }

                    if (!_environmentCommandLine.Contains(value: "/disable_obsalin_client"))
                    {
                        IntegrateOfficeAddin();

                        AddinInitialize -= AddinModule_AddinInitialize;
                        AddinInitialize += AddinModule_AddinInitialize;
                    }
                }
                else
                {
                    IntegrateOfficeAddin();

                    AddinInitialize -= AddinModule_AddinInitialize;
                    AddinInitialize += AddinModule_AddinInitialize;

                    IsPowerPointEmbeddedIntoOtherApplication = false;
                }
            }
            else
            {
                AddinName = "OBSALIN Client for Microsoft PowerPoint 2016";
                SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
            }
        }

        #region Properties
        public ADXAddinModule AddInModule { get { return this; } }

        public ControlDefinitionAddInModule ControlDefinitionAddInModule { get; private set; }

        public AddinExpress.MSO.ADXRibbonTab DocumentRibbonTab { get { return ControlDefinitionAddInModule?.documentRibbonTab; } }

        public AddinExpress.MSO.ADXRibbonTab ArchiveRibbonTab { get { return ControlDefinitionAddInModule?.archiveRibbonTab; } }

        public AddinExpress.MSO.ADXRibbonTab SearchRibbonTab { get { return ControlDefinitionAddInModule?.searchRibbonTab; } }

        public List<AddinExpress.MSO.ADXRibbonTab> RibbonTabs { get { return new List<AddinExpress.MSO.ADXRibbonTab>() { DocumentRibbonTab, ArchiveRibbonTab, SearchRibbonTab }; } }

        public BusinessSolutionRibbonManager BusinessSolutionRibbonManager { get; }

        public AddinExpress.MSO.IADXRibbonComponent OfficeMenu { get { return ControlDefinitionAddInModule?.Office2016Menu; } }

        public AddinExpress.PP.ADXPowerPointTaskPanesManager ADXPowerPointTaskPanesManager { get { return this.adxPowerPointTaskPanesManager; } }

        public static AddinModule CurrentInstance { get; private set; }

        public Microsoft.Office.Interop.PowerPoint.Application PowerPointApp { get { return base.HostApplication as Microsoft.Office.Interop.PowerPoint.Application; } }

        public bool IsPowerPointEmbeddedIntoOtherApplication { get; protected set; }

        public bool IsDisposed { get; private set; }

        public bool IsLoaded { get; private set; }

        public ApplicationConfiguration AppConfiguration { get { return _appConfiguration ?? (_appConfiguration = LoadAppConfiguration()); } }
        #endregion   //Properties

        #region Methods
        private ApplicationConfiguration LoadAppConfiguration()
        {
            return ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(new OfficeClients.Application.Configuration.Data.ObsalinClientForMicrosoftPowerPointConfigDataBase(OfficeApplicationVersion.OfficeApplicationVersion2016));
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.adxPowerPointTaskPanesManager = new AddinExpress.PP.ADXPowerPointTaskPanesManager(this.components);
            // 
            // adxPowerPointTaskPanesManager
            // 
            this.adxPowerPointTaskPanesManager.SetOwner(this);
            // 
            // AddinModule
            // 
            this.AddinName = "OBSALIN Client for Microsoft PowerPoint 2016";
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint;
        }

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            try
            {
                Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.InteropWindowServices.WindowClassName = AppConfiguration.WindowClassName;

                OnError -= AddinModule_OnError;
                OnError += AddinModule_OnError;

                var _wpfObj = System.Windows.Media.Animation.Timeline.DesiredFrameRateProperty;
                _wpfObj.OverrideMetadata(typeof(System.Windows.Media.Animation.Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });

                PowerPointApplicationWrapper.Instance.Initialize(PowerPointApp);

                this._obsalinClientForMicrosoftPowerPointAddInModule = new ObsalinClientForMicrosoftPowerPointAddInModule(new PowerPointApplicationAdapter(PowerPointApplicationWrapper.Instance), (IADXPowerPointAddin)this, AppConfiguration);

                this._delayObsalinClientForMicrosoftPowerPointLoadingTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 250) };
                this._delayObsalinClientForMicrosoftPowerPointLoadingTimerTickEventHandler = new EventHandler((ar, t) =>
                {
                    try
                    {
                        if (PowerPointApp.Visible == Office.MsoTriState.msoFalse)
                        {
                            //Not ready.
                            return;
                        }

                        try
                        {
                            if (CurrentInstance.PowerPointApp.ActiveProtectedViewWindow != null)
                            {
                                return;
                            }
                        }
                        catch
                        {
                        }

                        if (CurrentInstance.PowerPointApp.Windows.Count == 0)
                        {
                            return;
                        }

                        this._delayObsalinClientForMicrosoftPowerPointLoadingTimer.Stop();
                        this._delayObsalinClientForMicrosoftPowerPointLoadingTimer.Tick -= this._delayObsalinClientForMicrosoftPowerPointLoadingTimerTickEventHandler;
                        this._delayObsalinClientForMicrosoftPowerPointLoadingTimer.IsEnabled = false;
                        this._delayObsalinClientForMicrosoftPowerPointLoadingTimer = null;

                        var _taskPaneIntegrationDescriptorCollItem = ObsalinClientForMicrosoftOfficeAddInModule.LoadTaskPaneIntegrationDescriptorItems(Assembly.GetExecutingAssembly(), "Obsalin.NETClient.PowerPoint2016.Common.ADXPowerPointTaskPanesCollectionItems", typeof(IADXPowerPointTaskPanesCollectionItem), GetContainer());
                        this._obsalinClientForMicrosoftPowerPointAddInModule.Load(_taskPaneIntegrationDescriptorCollItem);
                    }
                    catch (Exception ex)
                    {
                        ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(action: () =>
                        {
                            this.LogError(messageStatement: "While loading obsalin client for microsoft powerpoint an error has occured.", exObj: ex);
                        });
                    }
                });

                this._delayObsalinClientForMicrosoftPowerPointLoadingTimer.Tick -= this._delayObsalinClientForMicrosoftPowerPointLoadingTimerTickEventHandler;
                this._delayObsalinClientForMicrosoftPowerPointLoadingTimer.Tick += this._delayObsalinClientForMicrosoftPowerPointLoadingTimerTickEventHandler;
                this._delayObsalinClientForMicrosoftPowerPointLoadingTimer.Start();

                IsLoaded = true;
            }
            catch (Exception ex)
            {
                ObsalinClientForMicrosoftOfficeAddInModule.CatchExceptionOf(action: () =>
                {
                    this.LogError("An unexpected error has occured.", ex);
                });
            }
        }

        private void AddinModule_OnError(AddinExpress.MSO.ADXErrorEventArgs e)
        {
            e.Handled = true;
            this.LogError((FormattableString)$"ADX: {e.ADXError.Message}", e.ADXError);
        }

        public override IContainer GetContainer()
        {
            if (components == null)
            {
                components = new Container();
            }
            return components;
        }

        private void IntegrateOfficeAddin()
        {
            ControlDefinitionAddInModule = new ControlDefinitionAddInModule()
            {
                ApplicationName = Messages.OfficePowerPoint,
                OfficeApplicationType = OfficeApplicationType.OfficeTypePowerPoint,
                OfficeAddinMenuType = OfficeAddinMenuType.BusinessSolutionAsCommandBar,
                TabLetterStyle = OfficeClients.Application.TabLetterStyle.Uppercase
            };

            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(this, ControlDefinitionAddInModule);

            CurrentInstance = this;
        }
        #endregion   //Methods

        #region Registration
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
        #endregion   //Registration

        public override void UninstallControls()
        {
            base.UninstallControls();
        }
    }
}
