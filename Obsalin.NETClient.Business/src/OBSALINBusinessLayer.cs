/*
 * Keeps one instance of each client service, provider and manager, built on first read and rebuilt
 * once it reports IsDisposed. Every replacement raises ServiceChanged with the old and new
 * instance, so listeners can move their handlers across. Most getters give the new instance a
 * BusinessLayer back reference, and several read DataBase, so DataBase must be set before those
 * properties are first read. Dispose releases every held instance once and clears DataBase; after
 * that almost every getter returns null. Two helpers turn index-server failures into a message box
 * or into plain text.
 */
using System;
using System.Windows;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Business.Provider;
using Obsalin.NETClient.Business.Manager;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Business.Adapter;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Manager;
using Obsalin.NETClient.Common.Interfaces.Business.Manager;
using Obsalin.NETClient.Options.Service;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Licensing.Interfaces;
using Obsalin.NETClient.Licensing;
using Obsalin.NETClient.Business.Services.Mail;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Manager;

namespace Obsalin.NETClient.Business
{
    public partial class OBSALINBusinessLayer : IBusinessLayer, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        #region Variables
        /// <summary>
        /// The backing fields are only assigned by their matching property getters, or by the
        /// DocumentServices setter, so reading a field directly skips lazy creation and may yield
        /// null or a disposed instance.
        /// </summary>
        protected ThemeManager themeManager;
        protected WindowStateManager windowStateManager;            // der Zustand des Fensters wird aus der Registry geladen und auch gespeichert
        /// <summary>
        /// Backs the IXServerProvider property, whose getter initializes it with the current
        /// DataBase.
        /// </summary>
        protected IXServerProvider archivesProvider;                 // Das Archivs werden vom IXServer abgefragt und entsprechend zur Verfügung gestellt.
        protected RecentlyUsedDocumentsProvider recentlyUsedDocumentsProvider;

        protected ArchiveServices archiveServices;                  // informiert über die verfübgaren Archive
        protected AutomaticallyCheckInService automaticallyCheckInService; //überwacht ob ein Dokument nur bearbeitet wird
        protected IDocumentService documentServices;                 // Zugriff auf die Dokumente

        protected LanguageServices languageServices;                 // Stellt die Services für die Mutlilingualität zur Verfügung
        protected FoldersAndDocumentsFilteringService foldersAndDocumentsFilteringService; //Filtert die Folders und Dokumente  
        protected LogInService logInServices;                        // Anmeldeservices
        protected OptionsManagementService optionsManagementService; // Stellt die Steuerungsoeptionen zur Verfügung
        protected UserRightsServices userRightServices;              // Zugriff auf die Userrechte
        protected IUserService userService;
        protected IWebDavService webDavService;
        protected MailServices mailServices;
        protected UISettingsManager uiSettingsManager;
        protected WindowsPreviewHandlerServices windowsPreviewHandlerServices;

        /// <summary>
        /// One instance is shared by CheckedOutDocumentsManager and
        /// CheckedOutDocumentsManagerAdapter, so recreating it through either property replaces it
        /// for both.
        /// </summary>
        protected CheckedOutDocumentsManagerAdapter checkedOutDocumentsManager;

        protected LicenseManager licenseManager;
        protected IFileCacheService fileCacheService;
        #endregion

        #region public Properties

        /// <summary>
        /// Dispose(bool) sets this whatever its argument is. Every lazy getter checks it first and
        /// returns null, so callers must expect null after disposal; only GoToService ignores it.
        /// </summary>
        public virtual bool IsDisposed { get; private set; }
        
        /// <summary>
        /// Gibt Auskunft über die in Bearbeitung befindlichen Dokumente
        /// </summary>
        public ICheckedOutDocumentsManager CheckedOutDocumentsManager
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (checkedOutDocumentsManager == null || checkedOutDocumentsManager.IsDisposed)
                {
                    var oldValue = checkedOutDocumentsManager;
                    checkedOutDocumentsManager = new CheckedOutDocumentsManagerAdapter();
                    // Two notifications carry the same old and new instance, one under each
                    // property name, because both properties expose this field and a listener may
                    // watch either name.
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, checkedOutDocumentsManager, "CheckedOutDocumentsManager"));
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, checkedOutDocumentsManager, "CheckedOutDocumentsManagerAdapter"));
                }
                return checkedOutDocumentsManager;
            }
        }

        public IFWCheckedOutDocumentsManager CheckedOutDocumentsManagerAdapter
        {
            get
            {
                if (IsDisposed)
                    return null;

                // Uses the same creation logic as CheckedOutDocumentsManager, so whichever
                // property is read first creates the instance and the other then returns it
                // unchanged.
                if (checkedOutDocumentsManager == null || checkedOutDocumentsManager.IsDisposed)
                {
                    var oldValue = checkedOutDocumentsManager;
                    checkedOutDocumentsManager = new CheckedOutDocumentsManagerAdapter();
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, checkedOutDocumentsManager, "CheckedOutDocumentsManager"));
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, checkedOutDocumentsManager, "CheckedOutDocumentsManagerAdapter"));
                }
                return checkedOutDocumentsManager;
            }
        }
        #region Services
        /// <summary>
        /// Zugriff auf Anmeldeservices
        /// </summary>
        public virtual ILogInService LogInServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                // A disposed instance is replaced, not revived, and the old one goes out as
                // oldValue so handlers can detach from it. An existing live instance has
                // BusinessLayer reassigned on every read, which keeps it bound to this layer.
                if (logInServices == null || logInServices.IsDisposed)
                {
                    var oldValue = logInServices;
                    logInServices = new LogInService();
                    // BusinessLayer is assigned before ServiceChanged fires, so handlers receive a
                    // service already bound to this layer.
                    logInServices.BusinessLayer = this;

                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, logInServices, "LogInServices"));
                }
                else if (logInServices != null)
                    logInServices.BusinessLayer = this;

                return logInServices;
            }
        }

        public virtual ILanguageServices LanguageServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (languageServices == null || languageServices.IsDisposed)
                {
                    var oldValue = languageServices;
                    languageServices = new LanguageServices();
                    languageServices.BusinessLayer = this;
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, languageServices, "LanguageServices"));
                }

                else if (languageServices != null)
                    languageServices.BusinessLayer = this;

                return languageServices;
            }
        }

        public virtual IFoldersAndDocumentsFilteringService FoldersAndDocumentsFilteringService
        {
            get
            {
                if (IsDisposed)
                    return null;

                // Unlike most services here, this one is created without a BusinessLayer back
                // reference.
                if (foldersAndDocumentsFilteringService == null || foldersAndDocumentsFilteringService.IsDisposed)
                {
                    var oldValue = foldersAndDocumentsFilteringService;
                    foldersAndDocumentsFilteringService = new FoldersAndDocumentsFilteringService();
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, foldersAndDocumentsFilteringService, "FoldersAndDocumentsFilteringService"));
                }

                return foldersAndDocumentsFilteringService;
            }
        }

        public virtual IDocumentService DocumentServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (documentServices == null || documentServices.IsDisposed)
                {
                    var oldValue = documentServices;
                    // The getter casts to DocumentService to set BusinessLayer. Any instance
                    // supplied through the setter must therefore be a DocumentService or derived
                    // type when the getter runs again, or the cast throws InvalidCastException.
                    documentServices = new DocumentService();
                    ((DocumentService)documentServices).BusinessLayer = this;
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, documentServices, "DocumentServices"));
                }

                else if (documentServices != null)
                    ((DocumentService)documentServices).BusinessLayer = this;

                return documentServices;
            }
            set
            {
                // This assignment raises no ServiceChanged and does not dispose the previous
                // instance. A null or disposed value here makes the next read create a fresh
                // DocumentService.
                documentServices = value;
            }
        }

        /// <summary>
        /// Zugriff auf die Archive die im Fenster Dokumente angezeigt werden sollen
        /// </summary>
        public virtual IArchiveServices ArchiveServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (archiveServices == null || archiveServices.IsDisposed)
                {
                    var oldValue = archiveServices;
                    archiveServices = new ArchiveServices();
                    archiveServices.BusinessLayer = this;

                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, archiveServices, "ArchiveServices"));
                }

                else if (archiveServices != null)
                    archiveServices.BusinessLayer = this;

                return archiveServices;
            }
        }

        public virtual IOptionsManagementService OptionsServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (optionsManagementService == null || optionsManagementService.IsDisposed)
                {
                    var oldValue = optionsManagementService;
                    optionsManagementService = new OptionsManagementService();
                    optionsManagementService.BusinessLayer = this;
                    // The event is named after the property, OptionsServices, not after the
                    // backing field.
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, optionsManagementService, "OptionsServices"));
                }
                else
                {
                    optionsManagementService.BusinessLayer = this;
                }

                return optionsManagementService;
            }
        }

        public virtual IUserRightsServices UserRightServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                // Only a null field triggers creation here. IsDisposed is not consulted, so an
                // existing instance is returned as it is.
                if (userRightServices == null)
                {
                    var oldValue = userRightServices;
                    userRightServices = new UserRightsServices();
                    userRightServices.BusinessLayer = this;
                    userRightServices.DataBase = DataBase;
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, userRightServices, "UserRightServices"));
                }

                // DataBase is copied on every read, so a replaced DataBase reaches the existing
                // instance. Right after creation this repeats the assignment just made.
                if (userRightServices != null)
                    userRightServices.DataBase = DataBase;

                return userRightServices;
            }
        }

        /// <summary>
        /// Dienste für Benutzer
        /// </summary>
        public IUserService UserService
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (userService == null)
                {
                    // Creation waits until DataBase and its IXConnection exist. Until then the
                    // getter returns null and tries again on the next read; once created, the
                    // instance is kept without an IsDisposed check.
                    if (DataBase != null && DataBase.IXConnection != null)
                    {
                        var uService = new UserService();
                        uService.Initialize(this);
                        userService = uService;
                        // oldValue is null because this branch only runs while the field is null.
                        OnServiceChanged(new ServiceChangedEventArgs(null, userService, "UserService"));
                    }
                }
                return userService;
            }
        }

        public IWebDavService WebDavService
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (webDavService == null)
                {
                    // Takes the object exposed by Services.WebDavService.Instance instead of
                    // constructing one; Dispose(bool) does not release it.
                    webDavService = Services.WebDavService.Instance;
                    OnServiceChanged(new ServiceChangedEventArgs(null, webDavService, "WebDavService"));
                }
                return webDavService;
            }
        }

        public IMailServices MailServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (mailServices == null || mailServices.IsDisposed)
                {
                    var oldValue = mailServices;
                    mailServices = new MailServices();
                    // Mail services are rebound to this layer on every read, the same way as the
                    // login and language services.
                    mailServices.BusinessLayer = this;
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, mailServices, "MailServices"));
                }
                else if (mailServices != null)
                    mailServices.BusinessLayer = this;

                return mailServices;
            }
        }

        public virtual IAutomaticallyCheckInService AutomaticallyCheckInService
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (automaticallyCheckInService == null || automaticallyCheckInService.IsDisposed)
                {
                    var oldValue = automaticallyCheckInService;
                    // A disposed check-in watcher is replaced by a new one, and the new one is
                    // bound to this layer before listeners hear of it.
                    automaticallyCheckInService = new AutomaticallyCheckInService();
                    automaticallyCheckInService.BusinessLayer = this;
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, automaticallyCheckInService, "AutomaticallyCheckInService"));
                }
                else if (automaticallyCheckInService != null)
                    automaticallyCheckInService.BusinessLayer = this;

                return automaticallyCheckInService;
            }
        }
        #endregion
        #region Providers
        public virtual IRecentlyUsedDocumentsProvider RecentlyUsedDocumentsProvider
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (recentlyUsedDocumentsProvider == null || recentlyUsedDocumentsProvider.IsDisposed)
                {
                    var oldValue = recentlyUsedDocumentsProvider;
                    // Created without a back reference or DataBase, so it depends on nothing set
                    // on this layer.
                    recentlyUsedDocumentsProvider = new RecentlyUsedDocumentsProvider();
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, recentlyUsedDocumentsProvider, "RecentlyUsedDocumentsProvider"));
                }
                return recentlyUsedDocumentsProvider;
            }
        }

        public virtual IIXServerProvider IXServerProvider
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (archivesProvider == null || archivesProvider.IsDisposed)
                {
                    var oldValue = archivesProvider;
                    archivesProvider = new IXServerProvider();
                    // Initialize receives the DataBase that is current at creation. If an existing
                    // provider later reports IsInitialized false, the next read initializes it
                    // again with the DataBase current at that moment.
                    archivesProvider.Initialize(DataBase);
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, archivesProvider, "IXServerProvider"));
                }

                else if (archivesProvider != null && !archivesProvider.IsInitialized)
                    archivesProvider.Initialize(DataBase);

                return archivesProvider;
            }
        }
        #endregion
        #region Manager
        public virtual IThemeManager ThemeManager
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (themeManager == null || themeManager.IsDisposed)
                {
                    var oldValue = themeManager;
                    themeManager = new ThemeManager();
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, themeManager, "ThemeManager"));
                }

                return themeManager;
            }
        }

        public virtual IWindowStateManager WindowStateManager
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (windowStateManager == null || windowStateManager.IsDisposed)
                {
                    var oldValue = windowStateManager;
                    windowStateManager = new WindowStateManager();
                    // Reads DataBase.ApplicationWindowStatesRegistryKey directly, so DataBase must
                    // be non-null when this manager is first created or re-initialized, or a
                    // NullReferenceException escapes the getter.
                    windowStateManager.Initialize(DataBase.ApplicationWindowStatesRegistryKey);
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, windowStateManager, "WindowStateManager"));
                }
                else if (windowStateManager != null && !windowStateManager.IsInitialized)
                    windowStateManager.Initialize(DataBase.ApplicationWindowStatesRegistryKey);

                return windowStateManager;
            }
        }
        public virtual IUISettingsManager UISettingsManager
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (uiSettingsManager == null || uiSettingsManager.IsDisposed)
                {
                    var oldValue = uiSettingsManager;
                    // The UI settings manager takes no arguments and no back reference, so a
                    // replacement is ready as soon as it is constructed.
                    uiSettingsManager = new UISettingsManager();
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, uiSettingsManager, "UISettingsManager"));
                }
                return this.uiSettingsManager;
            }
        }

        public IWindowsPreviewHandlerServices WindowsPreviewHandlerServices
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (windowsPreviewHandlerServices == null || windowsPreviewHandlerServices.IsDisposed)
                {

                    var oldValue = windowsPreviewHandlerServices;
                    windowsPreviewHandlerServices = new WindowsPreviewHandlerServices();
                    // The preview handler services are bound before the event fires, and every
                    // later read rebinds a live instance as well.
                    windowsPreviewHandlerServices.BusinessLayer = this;
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, windowsPreviewHandlerServices, "WindowsPreviewHandlerServices"));
                }
                else if (windowsPreviewHandlerServices != null)
                {
                    windowsPreviewHandlerServices.BusinessLayer = this;
                }

                return windowsPreviewHandlerServices;
            }
        }
        #endregion

        #region Licensing
        public ILicenseManager LicenseManager
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (licenseManager == null || licenseManager.IsDisposed)
                {
                    var oldValue = licenseManager;
                    // The license manager is created without arguments and is replaced only after
                    // it reports IsDisposed.
                    licenseManager = new LicenseManager();
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, licenseManager, "LicenseManager"));
                }
                return licenseManager;
            }
        }
        #endregion
        #region Cache
        public IFileCacheService FileCacheService
        {
            get
            {
                if (IsDisposed)
                    return null;

                if (fileCacheService == null || fileCacheService.IsDisposed)
                {
                    var oldValue = fileCacheService;
                    // The cache directory is taken from DataBase at creation only. A later change
                    // to ApplicationCacheDirectory reaches a new service only after the current
                    // one is disposed, and DataBase must be non-null at that point.
                    fileCacheService = new FileCacheService(DataBase.ApplicationCacheDirectory);
                    OnServiceChanged(new ServiceChangedEventArgs(oldValue, fileCacheService, "FileCacheService"));
                }

                return fileCacheService;
            }
        }
        #endregion 

        /// <summary>
        /// Not created lazily: it stays null until assigned from outside, and its getter does not
        /// check IsDisposed.
        /// </summary>
        private IGoToService _goToService;
        public IGoToService GoToService 
        {
            get { return _goToService; }
            set 
            {
                var oldValue = _goToService;
                _goToService = value;
                // Raised on every assignment, even when the same instance or null is assigned
                // again.
                OnServiceChanged(new ServiceChangedEventArgs(oldValue, _goToService, "GoToService"));
            }
        }
        #endregion


        #region Events

        /// <summary>
        /// Raised synchronously inside the getters after the field has been assigned, so a handler
        /// that reads the same property receives the new instance and does not trigger a second
        /// creation.
        /// </summary>
        public event EventHandler<ServiceChangedEventArgs> ServiceChanged;

        #region IDisposable
        public void Dispose()
        {
            // Dispose(true) releases the held services. SuppressFinalize then keeps a finalizer
            // from running for this object, in case a derived class adds one.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        #endregion

        #region Methods

        #region public Methods

        public virtual void ShowExMsgIfIXException(Exception ex)
        {
            // Nothing is shown when ex is null or no IXConnection exists yet. Otherwise the
            // message appears only if the server parses ex.Message into exception data and
            // IsException confirms that ex matches its exceptionType.
            bool hasException = ex != null;
            bool hasIXConnection = DataBase != null && DataBase.IXConnection != null;

            try
            {
                if (hasException && hasIXConnection)
                {
                    // The cast of Ix to IXServicePortIFAuth and the parse call run inside try, so
                    // a failing cast or parse is logged through LogError and the user sees
                    // nothing.
                    IXExceptionData exData = ((IXServicePortIFAuth)DataBase.IXConnection.Ix).parseException(ex.Message);
                    bool isIXException = exData != null && DataBase.IXConnection.IsException(ex, exData.exceptionType);

                    if (isIXException)
                    {
                        // The text shown is exData.message and exData.details joined by a newline,
                        // with the Hand icon.
                        CustomMessageBoxWindow.Show(Messages.BusinessInfoMessage_Title, Messages.BusinessFailure, exData.message + "\n" + exData.details, MessageBoxImage.Hand);
                    }
                }
            }
            catch (Exception ex1)
            {
                this.LogError("While prooving if a specific exception is an ix exception an error has occured.", ex1);
            }
        }

        public virtual string ParseIXException(string msg)
        {
            // The result starts empty, so any exception caught below makes the method return an
            // empty string.
            string result = string.Empty;

            // Both flags are false for a null or empty msg, which then falls to the last branch
            // and comes back as msg itself, null included. When both markers occur, the ELOIX form
            // wins.
            bool hasIXMarker = !string.IsNullOrEmpty(msg) && msg.Contains("[ELOIX:");
            bool hasTicketMarker = !string.IsNullOrEmpty(msg) && msg.Contains("[TICKET:");
            try
            {
                if (hasIXMarker)
                {
                    // Takes the text between the first ']' in the whole message and the next '['.
                    // Example: "[ELOIX:7]Text[x]" gives idx 8, subStr "Text[x]" of length 7, idx1
                    // 4, rem 3 and result "Text". If no '[' follows, idx1 is -1, Substring throws
                    // and the catch leaves the result empty.
                    int idx = msg.IndexOf(']');
                    string subStr = msg.Substring((idx + 1), msg.Length - (idx + 1));
                    int idx1 = subStr.IndexOf('[');
                    int rem = subStr.Length - idx1;
                    // subStr.Length minus rem equals idx1, so this keeps everything before the
                    // first '[' of subStr.
                    result = subStr.Substring(0, (subStr.Length - rem));
                }
                else if (hasTicketMarker)
                {
                    // The pattern becomes \[TICKET:\]\[(.*?)\], so the marker must read
                    // "[TICKET:]" and be followed directly by a bracketed part. The lazy group
                    // stops at the first ']'; for example, "x[TICKET:][abc]y" returns "abc".
                    string pattern = string.Format("\\[TICKET:\\]\\[{0}\\]", "(.*?)");
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(msg, pattern);

                    // A message that contains "[TICKET:" in any other shape fails the match and
                    // returns the empty string.
                    if (match.Success)
                    {
                        result = match.Groups[1].Value;
                    }
                }
                else
                {
                    // Messages without either marker pass through unchanged.
                    result = msg;                
                }

            }
            catch (Exception ex)
            {
                this.LogError("Parsing exception of ix server failed.", ex);                
            }
            return result;
        }
        #endregion

        #region protected Methods
        /// <summary>
        /// Freigabe von Managed und unmanaged Speicher
        /// </summary>
        /// <param name="isDisposing">Freigabe im GC</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // The release work runs only when called with true and only once; a second Dispose
            // finds IsDisposed set and skips it.
            if (isDisposing && !IsDisposed)
            {              
                logInServices?.Dispose();
                languageServices?.Dispose();
                ((IDisposable)documentServices)?.Dispose();
                archiveServices?.Dispose();
                optionsManagementService?.Dispose();
                automaticallyCheckInService?.Dispose();
                mailServices?.Dispose();
                recentlyUsedDocumentsProvider?.Dispose();
                archivesProvider?.Dispose();
                themeManager?.Dispose();
                windowStateManager?.Dispose();
                uiSettingsManager?.Dispose();
                windowsPreviewHandlerServices?.Dispose();
                // This field is shared by both checked-out properties, so it is disposed once
                // here.
                checkedOutDocumentsManager?.Dispose();
                licenseManager?.Dispose();
                foldersAndDocumentsFilteringService?.Dispose();
                ((IDisposable)fileCacheService)?.Dispose();

                // DataBase stays set while the services above are disposed and is cleared only
                // afterwards.
                DataBase = null;
            }
            // Set even when isDisposing is false, so the getters stop handing out services on that
            // path too.
            IsDisposed = true;
        }

        protected virtual void OnServiceChanged(ServiceChangedEventArgs e)
        {
            // Handlers run synchronously on the calling thread, in the middle of the getter that
            // replaced the service.
            if (ServiceChanged != null)
            {
                ServiceChanged(this, e);
            }
        }
        #endregion
        #endregion

        #region INotifyPropertyChanged
        //Dieses Interface ist nur für den serializer notwendig.
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            // add stores nothing, so subscribers are dropped and PropertyChanged is never raised.
            add
            {
            }
            remove
            {
            }
        }
        #endregion

        
    }
}
