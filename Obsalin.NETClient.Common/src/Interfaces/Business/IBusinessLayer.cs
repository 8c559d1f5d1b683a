/*
 * The single access point to the client's managers, providers and services, from checked-out
 * documents and archive services to themes, licensing and file caching. Most members are
 * read-only, but DataBase and DocumentServices can be replaced, and ServiceChanged carries
 * ServiceChangedEventArgs. Other parts receive this layer through their Initialize methods, as the
 * checked-out documents manager, the sources manager and the recently used documents provider do.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.IndexServerFW.Content;


using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.IndexServerFW.Workflow;
using Obsalin.NETClient.Common.Interfaces.Archive.Entries;
using Obsalin.NETClient.Common.Interfaces.Business.Manager;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;
using Obsalin.NETClient.Common.Interfaces.Manager;
using Obsalin.NETClient.Licensing.Interfaces;

using Obsalin.NETClient.Common.Interfaces.DataBase;

namespace Obsalin.NETClient.Common.Interfaces.Business
{
    public interface IBusinessLayer : IDisposable
    {
        bool IsDisposed { get; }
        /// <summary>
        /// Settable, so code that took the earlier DataBase reference keeps using that object after
        /// a swap.
        /// </summary>
        IDataBase DataBase { get; set; }
        ICheckedOutDocumentsManager CheckedOutDocumentsManager { get; }
        /// <summary>
        /// A second view of checked-out documents, typed as IFWCheckedOutDocumentsManager, beside
        /// the ICheckedOutDocumentsManager above.
        /// </summary>
        IFWCheckedOutDocumentsManager CheckedOutDocumentsManagerAdapter { get; }
        ILogInService LogInServices { get; }
        ILanguageServices LanguageServices { get; }
        IDocumentService DocumentServices { get; set; }
        IArchiveServices ArchiveServices { get; }
        IOptionsManagementService OptionsServices { get; }
        IUserRightsServices UserRightServices { get; }
        IUserService UserService { get; }
        IWebDavService WebDavService { get; }
        IMailServices MailServices { get; }
        IAutomaticallyCheckInService AutomaticallyCheckInService { get; }
        IFoldersAndDocumentsFilteringService FoldersAndDocumentsFilteringService { get; }
        IRecentlyUsedDocumentsProvider RecentlyUsedDocumentsProvider { get; }
        IIXServerProvider IXServerProvider { get; }
        IThemeManager ThemeManager { get; }
        IWindowStateManager WindowStateManager { get; }
        IUISettingsManager UISettingsManager { get; }
        IWindowsPreviewHandlerServices WindowsPreviewHandlerServices { get; }
        ILicenseManager LicenseManager { get; }
        IFileCacheService FileCacheService { get; }
        IGoToService GoToService { get; }
        event EventHandler<ServiceChangedEventArgs> ServiceChanged;
        /// <summary>
        /// Both helpers deal with server errors: this one takes the whole exception, and
        /// ParseIXException takes a message string and returns text.
        /// </summary>
        void ShowExMsgIfIXException(Exception ex);
        string ParseIXException(string msg);
    }
}
