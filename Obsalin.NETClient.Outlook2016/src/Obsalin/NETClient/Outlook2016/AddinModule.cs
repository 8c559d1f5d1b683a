/*
 * Implements the add-in module that hosts the OBSALIN client inside Outlook. The constructor first
 * sets up logging from the configuration, then checks the Office version: only Office 2016 through
 * Office 2019 get the designer components, the ribbon and business solution tabs, and the
 * lifecycle handlers. When AddinInitialize fires, the module hooks the interop main-window-closing
 * notification and Outlook's Quit event, then LoadAddIn builds, in order, the folder module
 * manager, the shared OutlookApplicationWrapper and the client module. Outlook's Quit and
 * AddinFinalize both lead to QuitClient, which releases the client module and the wrapper.
 * CurrentInstance is set once the ribbon is integrated, and static code reads it.
 */
using AddinExpress.MSO;
using AddinExpress.OL;
using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.BusinessSolutions.Managers;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.Controls;
using Obsalin.NETClient.OfficeClients.Helpers.HotKeys;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using Obsalin.NETClient.OfficeClients.Interfaces.Clients;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OfficeClients.Manager;
using Obsalin.NETClient.Outlook2016.Common.Wrapper;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using HotKey = Obsalin.NETClient.OfficeClients.Helpers.HotKeys.HotKey;

using IOutlookApplication = Microsoft.Office.Interop.Outlook._Application;
using IMicrosoftOutlook = Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application.IMicrosoftOutlook;
using Timer = System.Windows.Forms.Timer;

namespace Obsalin.NETClient.Outlook2016
{
  [
  Guid( "66D03918-025C-496F-A545-F1E434AA0411" ),
  ProgId( "Obsalin.NETClient.Outlook2016.AddinModule" )
  ]
  public partial class AddinModule : ADXAddinModule, IADXOutlookAddin
  {
    #region Private Fields

    /// <summary>
    /// Created and started by LoadAddIn with a 250 ms interval; its Tick handler only stops the
    /// timer, so it fires once and does nothing else.
    /// </summary>
    private DispatcherTimer _delayAddInInitializationTimer;

    /// <summary>
    /// Created by LoadAddIn and disposed and nulled by QuitClient, so it is null before
    /// AddinInitialize and after quit; ObsalinClientForMicrosoftOutlook returns null in both cases.
    /// </summary>
    private ObsalinClientForMicrosoftOutlookAddInModule _obsalinClientForMicrosoftOutlookAddInModule;

    /// <summary>
    /// Created by IntegrateBusinessSolutions during construction and passed to the client module in
    /// LoadAddIn; it stays null outside the supported Office range.
    /// </summary>
    private BusinessSolutionActionDefinitionManager _businessSolutionManager;

    /// <summary>
    /// Backing field for AppConfiguration, filled on first read; the constructor's logging setup is
    /// that first read.
    /// </summary>
    private ApplicationConfiguration _appConfiguration;

    private System.ComponentModel.IContainer components;
    #endregion Private Fields

    #region Public Properties

    public ADXAddinModule AddInModule
    {
      get { return this; }
    }

    /// <summary>
    /// Set only by IntegrateOfficeAddin, so outside the supported version range it stays null and
    /// every tab, menu and solution module getter below returns null.
    /// </summary>
    public ControlDefinitionAddInModule ControlDefinitionAddInModule { get; private set; }

    public ADXRibbonTab DocumentRibbonTab
    {
      get { return ControlDefinitionAddInModule?.documentRibbonTab; }
    }

    public ADXRibbonTab ArchiveRibbonTab
    {
      get { return ControlDefinitionAddInModule?.archiveRibbonTab; }
    }

    public ADXRibbonTab SearchRibbonTab
    {
      get { return ControlDefinitionAddInModule?.searchRibbonTab; }
    }

    public ADXRibbonTab OutlookInspectorMailReadRibbonTab
    {
      get { return ControlDefinitionAddInModule?.outlookInspectorMailReadRibbonTab; }
    }

    public ADXRibbonTab OutlookAttachmentRibbonTab
    {
      get { return ControlDefinitionAddInModule?.outlookAttachmentRibbonTab; }
    }

    public ADXOlFormsCollectionItem MainContentItem { get; private set; }
    /// <summary>
    /// Created before the version check, so it is never null; IntegrateOfficeAddin adds the five
    /// core tabs first and IntegrateBusinessSolutions appends its tabs after them.
    /// </summary>
    public List<ADXRibbonTab> RibbonTabs { get; private set; }

    /// <summary>
    /// Gets the business solution ribbon manager.
    /// </summary>
    /// <value>
    /// The business solution ribbon manager.
    /// </value>
    public BusinessSolutionRibbonManager BusinessSolutionRibbonManager { get; private set; }

    public IADXRibbonComponent OfficeMenu
    {
      get { return ControlDefinitionAddInModule?.Outlook2016Menu; }
    }

    public ADXRibbonContextMenu ContextMenu
    {
      get { return ControlDefinitionAddInModule?.OutlookMailContextMenu; }
    }

    public ADXOLSolutionModule OutlookSolutionModule
    {
      get { return ControlDefinitionAddInModule?.adxolSolutionModule; }
    }

    public ADXOlFormsManager ADXOlFormsManager
    {
      get { return _adxOlFormsManager; }
    }

    /// <summary>
    /// Hides the base event; subscribing goes through AddMainWindowClosingEventHandler, which also
    /// attaches this module to the interop window service, and unsubscribing only detaches from the
    /// private event.
    /// </summary>
    public new event CancelEventHandler MainWindowClosing
    {
      add
      {
        this.AddMainWindowClosingEventHandler( value );
      }

      remove
      {
        this.RemoveMainWindowClosingEventHandler( value );
      }
    }

    /// <summary>
    /// Holds the subscribers of MainWindowClosing; OnMainWindowClosing raises it with the service's
    /// CancelEventArgs, so a subscriber can cancel the close.
    /// </summary>
    private event CancelEventHandler MainWindowClosingEvent;

    /// <summary>
    /// Gets the focus search keyboard shortcut.
    /// </summary>
    /// <value>
    /// The focus search keyboard shortcut.
    /// </value>
    public ADXKeyboardShortcut FocusSearchKeyboardShortcut
    {
      get { return _adxOutlookFocusSearchKeyboardShortcut; }
    }

    /// <summary>
    /// Gets the focus myelo left keyboard shortcut.
    /// </summary>
    /// <value>
    /// The focus myelo left keyboard shortcut.
    /// </value>
    public ADXKeyboardShortcut FocusMyObsalinLeftKeyboardShortcut
    {
      get { return _adxOutlookFocusMyObsalinLeftKeyboardShortcut; }
    }

    /// <summary>
    /// Gets the focus myelo right keyboard shortcut.
    /// </summary>
    /// <value>
    /// The focus myelo right keyboard shortcut.
    /// </value>
    public ADXKeyboardShortcut FocusMyObsalinRightKeyboardShortcut
    {
      get { return _adxOutlookFocusMyObsalinRightKeyboardShortcut; }
    }
    #endregion

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
    /// </value>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Assigned at the end of IntegrateOfficeAddin, so it stays null when the Office version check
    /// fails; UninstallObsalinModule reads it to clear the solution module's folder.
    /// </summary>
    public static AddinModule CurrentInstance { get; private set; }

    /// <summary>
    /// Null when the host object is not an Outlook _Application.
    /// </summary>
    public IOutlookApplication OutlookApp => HostApplication as IOutlookApplication;

    /// <summary>
    /// The obsalin client for microsoft outlook instance.
    /// </summary>
    public ObsalinClientForMicrosoftOutlook ObsalinClientForMicrosoftOutlook
    {
      get
      {
        ObsalinClientForMicrosoftOutlook obsalinClientForMicrosoftOutlook = null;

        if ( _obsalinClientForMicrosoftOutlookAddInModule != null )
        {
          obsalinClientForMicrosoftOutlook = _obsalinClientForMicrosoftOutlookAddInModule.ObsalinClientForMicrosoftOutlook;
        }

        return obsalinClientForMicrosoftOutlook;
      }
    }

    /// <summary>
    /// Gets the application configuration.
    /// </summary>
    /// <value>
    /// The application configuration.
    /// </value>
    public ApplicationConfiguration AppConfiguration
    {
      // The first read loads the configuration; later reads return the cached object.
      get { return _appConfiguration ?? ( _appConfiguration = this.LoadAppConfiguration() ); }
    }

    public AddinModule() : base()
    {
      // Runs first so that failures later in the constructor can be logged; reading
      // AppConfiguration here also loads the configuration.
      ObsalinClientForMicrosoftOfficeBase.InitializeLoggingService( this.AppConfiguration );

      System.Windows.Forms.Application.EnableVisualStyles();

      this.RibbonTabs = new List<ADXRibbonTab>();

      DispatcherHelper.Initialize();

      var officeApplicationVersion = ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion();

      // Version gate: Office 2013, for example, falls to the else branch, which only sets the name
      // and host, so no components, ribbon or handlers exist and AddinInitialize never loads the
      // client.
      if ( officeApplicationVersion >= OfficeApplicationVersion.Office2016
        && officeApplicationVersion <= OfficeApplicationVersion.Office2019 )
      {
        // Creates the components container, the forms manager and the shortcuts before the ribbon
        // integration uses the module.
        InitializeComponent();

        IntegrateOfficeAddin();

        // Runs after IntegrateOfficeAddin so business solution tabs follow the five core tabs in
        // RibbonTabs.
        this.IntegrateBusinessSolutions();

        // Each -= before += keeps exactly one subscription per handler; removing a handler that
        // was never attached does nothing.
        base.AddinInitialize -= new AddinExpress.MSO.ADXEvents_EventHandler( AddinModule_AddinInitialize );
        base.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler( AddinModule_AddinInitialize );

        base.AddinFinalize -= new AddinExpress.MSO.ADXEvents_EventHandler( AddinModule_AddinFinalize );
        base.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler( AddinModule_AddinFinalize );

        base.BeforeUninstallControls -= new AddinExpress.MSO.ADXUninstallControls_EventHandler( AddinModule_BeforeUninstallControls );
        base.BeforeUninstallControls += new AddinExpress.MSO.ADXUninstallControls_EventHandler( AddinModule_BeforeUninstallControls );

        OnError -= this.AddinModule_OnError;
        OnError += this.AddinModule_OnError;
      }
      else
      {
        AddinName = "OBSALIN Client for Microsoft Outlook 2016";
        SupportedApps = ADXOfficeHostApp.ohaOutlook;
      }
    }

    protected virtual void OnMainWindowClosing( CancelEventArgs e )
    {
      this.MainWindowClosingEvent?.Invoke( this, e );
    }

    #region Private Methods

    /// <summary>
    /// Loads the add in elements.
    /// </summary>
    private void LoadAddIn()
    {
      try
      {
        // Sets 30 as the default desired frame rate for every WPF Timeline in the process.
        Timeline.DesiredFrameRateProperty.OverrideMetadata( typeof( Timeline ), new FrameworkPropertyMetadata { DefaultValue = 30 } );

        // The manager finds or creates the OBSALIN folder and sets the solution module's folder
        // name; the wrapper needs it for folder access, so it must exist before Initialize.
        this._obsalinClientForMicrosoftOtlkSolutionModuleManager = new OutlookObsalinModuleManager( this, this.OutlookApp );
        OutlookApplicationWrapper.Instance.Initialize( this.OutlookApp, this._obsalinClientForMicrosoftOtlkSolutionModuleManager );

        // Takes the wrapper singleton just initialized; the business solution manager passed here
        // may be null if its creation threw.
        this._obsalinClientForMicrosoftOutlookAddInModule = new ObsalinClientForMicrosoftOutlookAddInModule(
          OutlookApplicationWrapper.Instance,
          this,
          this.AppConfiguration,
          this._businessSolutionManager );

        // One-shot timer; the lambda stops it on the first tick after 250 ms.
        this._delayAddInInitializationTimer = new DispatcherTimer();
        this._delayAddInInitializationTimer.Interval = new TimeSpan( 0, 0, 0, 0, 250 );
        this._delayAddInInitializationTimer.Tick += new EventHandler( ( object sender, EventArgs e ) =>
         {
           this._delayAddInInitializationTimer.Stop();
         } );

        this._delayAddInInitializationTimer.Start();
      }
      catch ( Exception ex )
      {
        // Fields assigned before a failure stay set, and QuitClient releases them later.
        this.LogError( "While loading obsalin client for microsoft outlook 2016 an error has occured.", ex );
      }
    }

    /// <summary>
    /// Adds the main window closing event handler.
    /// </summary>
    /// <param name="value">The value.</param>
    private void AddMainWindowClosingEventHandler( CancelEventHandler value )
    {
      // Attaches the service handler only when it is not yet listening, so with two subscribers
      // the service calls this module once and the private event fans out to both.
      if ( !CommonServiceManager.Instance.InteropWindowServices.IsListeningToMainWindowClosing( this.InteropWindowServices_MainWindowClosing ) )
      {
        CommonServiceManager.Instance.InteropWindowServices.MainWindowClosing -= this.InteropWindowServices_MainWindowClosing;
        CommonServiceManager.Instance.InteropWindowServices.MainWindowClosing += this.InteropWindowServices_MainWindowClosing;
      }

      this.MainWindowClosingEvent += value;
    }

    /// <summary>
    /// Removes the main window closing event handler.
    /// </summary>
    /// <param name="value">The value.</param>
    private void RemoveMainWindowClosingEventHandler( CancelEventHandler value )
    {
      // Leaves the service subscription in place even after the last subscriber is removed; the
      // forwarding handler then raises an empty, null-checked event.
      this.MainWindowClosingEvent -= value;
    }

    /// <summary>
    /// Loads the application configuration.
    /// </summary>
    /// <returns>ApplicationConfiguration.</returns>
    private ApplicationConfiguration LoadAppConfiguration()
    {
      // The config data is built for the resolved Office version before the main configuration
      // class is initialized from it.
      return ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass( new ObsalinClientForMicrosoftOutlookConfigDataBase( ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion() ) );
    }

    #endregion Private Methods

    #region Adx/Ole Events

    /// <summary>
    /// Handles the AddinInitialize event of the AddinModule control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void AddinModule_AddinInitialize(object sender, EventArgs e)
    {
      // The configuration's window class name is handed to the window service before this module
      // subscribes to its closing notification.
      CommonServiceManager.Instance.InteropWindowServices.WindowClassName = this.AppConfiguration.WindowClassName;

      CommonServiceManager.Instance.InteropWindowServices.MainWindowClosing -= this.InteropWindowServices_MainWindowClosing;
      CommonServiceManager.Instance.InteropWindowServices.MainWindowClosing += this.InteropWindowServices_MainWindowClosing;

      ( (Microsoft.Office.Interop.Outlook.ApplicationEvents_11_Event)this.OutlookApp.Application ).Quit -= this.AddinModule_Quit;
      ( (Microsoft.Office.Interop.Outlook.ApplicationEvents_11_Event)this.OutlookApp.Application ).Quit += this.AddinModule_Quit;

      // Runs last, after the closing and Quit handlers are attached.
      this.LoadAddIn();
    }

    /// <summary>
    /// Forwards the service's notification to this module's own subscribers.
    /// </summary>
    private void InteropWindowServices_MainWindowClosing( object sender, CancelEventArgs e )
    {
      this.OnMainWindowClosing( e );
    }

    /// <summary>
    /// Handles the ADXError event.
    /// </summary>
    /// <param name="e">The <see cref="ADXErrorEventArgs"/> instance containing the event data.</param>
    void AddinModule_OnError( ADXErrorEventArgs e )
    {
      // Marks the error as handled so the framework's own error handling is suppressed; the error
      // is logged instead.
      e.Handled = true;

      this.LogError( $"ADX: {e.ADXError.Message}", e.ADXError );
    }

    /// <summary>
    /// Handles the AddinFinalize event of the AddinModule control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void AddinModule_AddinFinalize(object sender, EventArgs e)
    {
      // Quit may already have run QuitClient; this second call finds the client module null, and
      // OutlookApplicationWrapper.Instance builds a new, empty wrapper that is disposed again.
      this.QuitClient();

      CommonServiceManager.Instance.InteropWindowServices.MainWindowClosing -= this.InteropWindowServices_MainWindowClosing;
    }

    /// <summary>
    /// Handler for Outlook's Quit event; it releases the client before AddinFinalize does.
    /// </summary>
    private void AddinModule_Quit()
    {
      this.QuitClient();
    }

    #endregion Adx/Ole Events

    #region Office Ribbon Integration

    /// <summary>
    /// Integrates the Ribbon Addin from the obsalin microsoft office core dll.
    /// </summary>
    private void IntegrateOfficeAddin()
    {
      // Fixed Outlook 2016 settings; IntegrateComponents then fills the tab, menu and solution
      // module fields that the property getters read.
      this.ControlDefinitionAddInModule = new ControlDefinitionAddInModule
      {
        ApplicationName = Messages.OfficeOutlook,
        OfficeApplicationType = OfficeApplicationType.Outlook,
        OfficeAddinMenuType = OfficeAddinMenuType.Outlook2016,
        OutlookSolutionType = OutlookSolutionType.Ribbon,
        TabLetterStyle = TabLetterStyle.Lower
      };

      ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents( this, this.ControlDefinitionAddInModule );

      // Order matters for consumers of RibbonTabs: document, archive, search, mail read,
      // attachment.
      this.RibbonTabs.AddRange( new ADXRibbonTab[] {
        DocumentRibbonTab,
        ArchiveRibbonTab,
        SearchRibbonTab,
        OutlookInspectorMailReadRibbonTab,
        OutlookAttachmentRibbonTab
      } );

      // Set only after the core ribbon integration has returned without throwing.
      CurrentInstance = this;
    }

    private void IntegrateBusinessSolutions()
    {
      try
      {
        // Created first, so it exists for LoadAddIn even if the ribbon part below throws.
        this._businessSolutionManager = new BusinessSolutionActionDefinitionManager();

        this.BusinessSolutionRibbonManager = new BusinessSolutionRibbonManager( this );
        // When ApplicationConfiguration.Instance is null, a null application name is passed to the
        // profile directory lookup.
        var defaultProfileDirPath = BusinessSolutionHelper.GetProfilesRootDirectory( ApplicationConfiguration.Instance?.ApplicationName );

        this.BusinessSolutionRibbonManager.IntegrateBusinessSolutionsInRibbon( defaultProfileDirPath );

        // A null tab list means the business solutions added no tabs; RibbonTabs keeps only the
        // core ones.
        if ( this.BusinessSolutionRibbonManager.RibbonTabs != null )
        {
          this.RibbonTabs.AddRange( this.BusinessSolutionRibbonManager.RibbonTabs );
        }
      }
      catch ( Exception exp )
      {
        // Tabs already added stay in RibbonTabs; the add-in continues without the rest of the
        // business solutions.
        this.LogError( "An error has occured while integrating business solutions.", exp );
      }
    }

    /// <summary>
    /// Deletes the OBSALIN folder from the default store and clears the solution module's folder
    /// name before the framework removes its controls.
    /// </summary>
    private void AddinModule_BeforeUninstallControls( object sender, ADXOfficeHostApp hostApp, object hostAppObj )
    {
      OutlookObsalinModuleManager.UninstallObsalinModule( this.OutlookApp );
    }

    #endregion Office Ribbon Integration

    #region Com Registration

    /// <summary>
    /// Registration for COM interop delegates to the framework, which writes the add-in's registry
    /// entries for this type.
    /// </summary>
    [System.Runtime.InteropServices.ComRegisterFunction]
    public static void AddinRegister( Type t )
    {
      ADXAddinModule.ADXRegister( t );
    }

    [System.Runtime.InteropServices.ComUnregisterFunction]
    public static void AddinUnregister( Type t )
    {
      ADXAddinModule.ADXUnregister( t );
    }

    #endregion Com Registration

    #region Container

    /// <summary>
    /// Creates the container lazily if it does not exist yet; on the supported-version path,
    /// InitializeComponent has already created it.
    /// </summary>
    public override System.ComponentModel.IContainer GetContainer()
    {
      if ( components == null )
      {
        components = new System.ComponentModel.Container();
      }

      return components;
    }

    #endregion Container

    #region IDisposable Method

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose( bool disposing )
    {
      // Disposing the container also disposes the forms manager and shortcuts that
      // InitializeComponent created inside it; with disposing false, only the base class cleans
      // up.
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }

      base.Dispose( disposing );
    }
    #endregion IDisposable Method

    #region [ComponentDesignerTools Region]

    private ADXOlFormsManager _adxOlFormsManager;
    private ADXKeyboardShortcut _adxOutlookFocusSearchKeyboardShortcut;
    private ADXKeyboardShortcut _adxOutlookFocusMyObsalinRightKeyboardShortcut;
    private ADXKeyboardShortcut _adxOutlookFocusMyObsalinLeftKeyboardShortcut;

    /// <summary>
    /// Designer setup: the three shortcuts start disabled and Outlook-only, and HandleShortcuts
    /// lets the module receive them once other code enables them.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._adxOlFormsManager = new AddinExpress.OL.ADXOlFormsManager( this.components );
      this._adxOutlookFocusSearchKeyboardShortcut = new AddinExpress.MSO.ADXKeyboardShortcut( this.components );
      this._adxOutlookFocusMyObsalinRightKeyboardShortcut = new AddinExpress.MSO.ADXKeyboardShortcut( this.components );
      this._adxOutlookFocusMyObsalinLeftKeyboardShortcut = new AddinExpress.MSO.ADXKeyboardShortcut( this.components );
      // 
      // _adxOlFormsManager
      // 
      this._adxOlFormsManager.SetOwner( this );
      // 
      // _adxOutlookFocusSearchKeyboardShortcut
      // 
      this._adxOutlookFocusSearchKeyboardShortcut.Enabled = false;
      this._adxOutlookFocusSearchKeyboardShortcut.ShortcutText = "Ctrl+E";
      this._adxOutlookFocusSearchKeyboardShortcut.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
      // 
      // _adxOutlookFocusMyObsalinRightKeyboardShortcut
      // 
      this._adxOutlookFocusMyObsalinRightKeyboardShortcut.Enabled = false;
      this._adxOutlookFocusMyObsalinRightKeyboardShortcut.ShortcutText = "Ctrl+RWIN";
      this._adxOutlookFocusMyObsalinRightKeyboardShortcut.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
      // 
      // _adxOutlookFocusMyObsalinLeftKeyboardShortcut
      // 
      this._adxOutlookFocusMyObsalinLeftKeyboardShortcut.Enabled = false;
      this._adxOutlookFocusMyObsalinLeftKeyboardShortcut.ShortcutText = "Ctrl+LWIN";
      this._adxOutlookFocusMyObsalinLeftKeyboardShortcut.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
      // 
      // AddinModule
      // 
      base.AddinName = "OBSALIN Client for Microsoft Outlook 2016";
      base.HandleShortcuts = true;
      base.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
    }

    #endregion [ComponentDesignerTools Region]
  }
}
