using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using EloixClient.IndexServer;
using Microsoft.Win32;
using Obsalin.NETClient.Business;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.BusinessSolutions.Functions;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions;
using Obsalin.NETClient.Controls.Common.Handler.PrintHandler;
using Obsalin.NETClient.Controls.Common.Interfaces.Handler;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.Options.Functions;
using Obsalin.NETClient.Options.ViewModels;
using Obsalin.NETClient.UndoFramework.Common;
using HostApplication = Obsalin.NETClient.Common.Helpers.OfficeApplication;

namespace Obsalin.NETClient.OfficeClients.PresentationLayer
{
    /// <summary>
    /// The client of one document window (of the Outlook client: its only one): its business layer, its log-in and its
    /// archive management, the data provider of the functions.
    /// </summary>
    public abstract class ObsalinClientForMicrosoftOfficePresentationLayer : IDisposable
    {
        private static readonly Dictionary<IntPtr, ObsalinClientForMicrosoftOfficePresentationLayer> PresentationLayers = new Dictionary<IntPtr, ObsalinClientForMicrosoftOfficePresentationLayer>();

        protected ObsalinClientForMicrosoftOfficePresentationLayer(IntPtr windowHandle, DocumentService documentServices)
        {
            this.WindowHandle = windowHandle;
            this.CommonDataLayer = new ObsalinClientForMicrosoftOfficeCommonDataLayer(ApplicationConfiguration.Instance, documentServices);
            this.LogInViewModel = new LogInViewModel(this.BusinessLayer);
            ((OBSALINBusinessLayer)this.BusinessLayer).GoToService = new ArchiveGoToService(this);

            lock (PresentationLayers)
            {
                PresentationLayers[windowHandle] = this;
            }
        }

        /// <summary>
        /// The assemblies beside Obsalin.NETClient.Controls whose functions the archive management offers: Obsalin.NETClient.BusinessSolutions, Obsalin.NETClient.Options and this one.
        /// </summary>
        private static Assembly[] FunctionAssemblies => new[]
        {
            typeof(ExecuteBusinessSolutionActionFunction).Assembly,
            typeof(EditApplicationConfigurationFunction).Assembly,
            typeof(ObsalinClientForMicrosoftOfficePresentationLayer).Assembly,
        };

        /// <summary>
        /// The Office host, set by the host's client module from its adapter.
        /// </summary>
        public static IMicrosoftOffice OfficeApplication { get; set; }

        /// <summary>
        /// Gives the handle of the host's active document window; set by the host's client module from its adapter.
        /// </summary>
        public static Func<IntPtr> ActiveWindowHandle { get; set; }

        /// <summary>
        /// The presentation layer whose controls store is the given one, else null.
        /// </summary>
        public static ObsalinClientForMicrosoftOfficePresentationLayer Of(IPresentationLayerControlUnit controlsStore)
        {
            lock (PresentationLayers)
            {
                return PresentationLayers.Values.FirstOrDefault(presentationLayer => presentationLayer.ControlsUnit == controlsStore);
            }
        }

        /// <summary>
        /// The store of the window's views.
        /// </summary>
        protected abstract IPresentationLayerControlUnit ControlsUnit { get; }

        /// <summary>
        /// The presentation layer of the active window, else the only one (Outlook), else null.
        /// </summary>
        public static ObsalinClientForMicrosoftOfficePresentationLayer Active
        {
            get
            {
                lock (PresentationLayers)
                {
                    ObsalinClientForMicrosoftOfficePresentationLayer presentationLayer;
                    if (ActiveWindowHandle != null && PresentationLayers.TryGetValue(ActiveWindowHandle(), out presentationLayer))
                    {
                        return presentationLayer;
                    }

                    return PresentationLayers.Count == 1 ? PresentationLayers.Values.First() : null;
                }
            }
        }

        /// <summary>
        /// The colour scheme of the host: its version's themes, in the variant the user has chosen in Office.
        /// </summary>
        private static OfficeColorScheme ResolveOfficeColorScheme()
        {
            ObsalinClientForMicrosoftOfficeConfigDataBase configuration = ApplicationConfiguration.Instance.DataProvider as ObsalinClientForMicrosoftOfficeConfigDataBase;
            int version = (int)(configuration?.OfficeApplicationVersion ?? OfficeApplicationVersion.Office2016);
            int uiTheme;
            using (RegistryKey common = Registry.CurrentUser.OpenSubKey($@"Software\Microsoft\Office\{version}.0\Common"))
            {
                uiTheme = common?.GetValue(version <= (int)OfficeApplicationVersion.Excel2010 ? "Theme" : "UI Theme") as int? ?? 0;
            }

            if (version <= (int)OfficeApplicationVersion.Excel2010)
            {
                return uiTheme == 1 ? OfficeColorScheme.Office2010Blue : uiTheme == 3 ? OfficeColorScheme.Office2010Black : OfficeColorScheme.Office2010Silver;
            }

            OfficeColorScheme scheme;
            if (version == (int)OfficeApplicationVersion.MicrosoftOffice2013)
            {
                scheme = uiTheme == 1 ? OfficeColorScheme.Office2013LightGrayOBSALIN : uiTheme == 2 ? OfficeColorScheme.Office2013DarkGrayOBSALIN : OfficeColorScheme.Office2013WhiteOBSALIN;
            }
            else
            {
                scheme = uiTheme == 3 || uiTheme == 4 ? OfficeColorScheme.Office2016DarkGrayOBSALIN : uiTheme == 5 ? OfficeColorScheme.Office2016WhiteOBSALIN : OfficeColorScheme.Office2016ColorfulOBSALIN;
            }

            // each variant lists OBSALIN, Word, Excel, PowerPoint, Outlook in this order
            switch (configuration?.HostApplication)
            {
                case HostApplication.Word: return scheme + 1;
                case HostApplication.Excel: return scheme + 2;
                case HostApplication.PowerPoint: return scheme + 3;
                case HostApplication.Outlook: return scheme + 4;
                default: return scheme;
            }
        }

        public IntPtr WindowHandle { get; }

        public ObsalinClientForMicrosoftOfficeCommonDataLayer CommonDataLayer { get; private set; }

        public IBusinessLayer BusinessLayer => this.CommonDataLayer?.BusinessLayer;

        public LogInViewModel LogInViewModel { get; private set; }

        /// <summary>
        /// The window's archive management, the functions' data provider: created when first asked for (by the window's
        /// panes and ribbon), with its undo history, the options window's layout on its configuration function and the
        /// host's theme applied to the window's controls; the documents its functions hand on are the last accessed ones;
        /// none once disposed.
        /// </summary>
        public ArchivManagementViewModel ArchivManagementViewModel =>
            this._archivManagementViewModel ?? (this.CommonDataLayer == null ? null : this._archivManagementViewModel = this.CreateArchivManagementViewModel());

        private ArchivManagementViewModel _archivManagementViewModel;

        private ArchivManagementViewModel CreateArchivManagementViewModel()
        {
            ArchivManagementViewModel archivManagementViewModel = new ArchivManagementViewModel(this.BusinessLayer, FunctionAssemblies);
            UndoRedoCommonDataBase undoRedoCommonDataBase = new UndoRedoCommonDataBase();
            undoRedoCommonDataBase.Initialize();
            archivManagementViewModel.UndoRedoCommonDataBase = undoRedoCommonDataBase;
            archivManagementViewModel.FunctionsManager.FunctionExecuted += this.FunctionsManager_FunctionExecuted;
            EditApplicationConfigurationFunction editApplicationConfigurationFunction = archivManagementViewModel.FunctionsManager.GetFunction<EditApplicationConfigurationFunction>();
            if (editApplicationConfigurationFunction != null)
            {
                editApplicationConfigurationFunction.Layout = new ObsalinClientForMicrosoftOfficeOptionLayout(ApplicationConfiguration.Instance.DataProvider.HostApplication);
            }

            PrintDocumentFunction printDocumentFunction = archivManagementViewModel.FunctionsManager.GetFunction<PrintDocumentFunction>();
            if (printDocumentFunction != null)
            {
                printDocumentFunction.PrintDocumentsManager = new PrintDocumentsManager();
                printDocumentFunction.PrintDocumentsManager.Initialize(this.BusinessLayer, new ObservableCollection<IPrintHandler> { new ExcelDocumentPrintHandler(this.BusinessLayer), new ImagePrintHandler(this.BusinessLayer), new MsgDocumentPrintHandler(this.BusinessLayer) });
            }

            this.BusinessLayer.ThemeManager.ApplyTheme(ResolveOfficeColorScheme());
            return archivManagementViewModel;
        }

        /// <summary>
        /// Adds the documents a function hands on when it has run (e.g. the one it opened for view) to the recently used
        /// documents.
        /// </summary>
        private void FunctionsManager_FunctionExecuted(object sender, FunctionEventArgs e)
        {
            FWDocument[] documents = ((e.Result as IEnumerable)?.OfType<FWDocument>() ?? new[] { e.Result as FWDocument }).Where(document => document != null).ToArray();
            if (documents.Length > 0)
            {
                this.BusinessLayer?.RecentlyUsedDocumentsProvider?.AddDocuments(documents, true);
            }
        }

        /// <summary>
        /// To be called by the log-in control once the log-in service has connected the window's business layer: the
        /// options window gets the options of the logged-in user.
        /// </summary>
        public void OnLoggedIn()
        {
            EditApplicationConfigurationFunction editApplicationConfigurationFunction = this.ArchivManagementViewModel?.FunctionsManager.GetFunction<EditApplicationConfigurationFunction>();
            UserInfo currentUser = this.BusinessLayer.UserService?.CurrentUser;
            if (editApplicationConfigurationFunction != null && currentUser != null)
            {
                editApplicationConfigurationFunction.CurrentUserOptions?.Dispose();
                editApplicationConfigurationFunction.CurrentUserOptions = new UserOptionsViewModel(currentUser);
            }

            this.CommonDataLayer.OnLoggedIn();
        }

        public virtual void Dispose()
        {
            lock (PresentationLayers)
            {
                ObsalinClientForMicrosoftOfficePresentationLayer registered;
                if (PresentationLayers.TryGetValue(this.WindowHandle, out registered) && registered == this)
                {
                    PresentationLayers.Remove(this.WindowHandle);
                }
            }

            this._archivManagementViewModel?.UndoRedoCommonDataBase?.Dispose();
            this._archivManagementViewModel?.FunctionsManager.GetFunction<PrintDocumentFunction>()?.PrintDocumentsManager?.Dispose();
            this._archivManagementViewModel?.Dispose();
            this._archivManagementViewModel = null;
            this.LogInViewModel = null;
            this.CommonDataLayer?.Dispose();
            this.CommonDataLayer = null;
        }
    }
}
