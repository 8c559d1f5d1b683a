/*
 * Minimal implementations of the business layer, the database and the option metadata that
 * OptionsValuesDataBase is initialized with. TestBusinessLayer hands out only the database it was
 * built with (and a settable DocumentServices); every other service is null. TestDataBase keeps
 * its values in plain settable properties plus a string-keyed property bag, and raises no change
 * events. TestOptionsMetaData serves a fixed set of Option templates as the options and as the
 * exportable set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Archive.Entries;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Manager;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Manager;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Licensing.Interfaces;

namespace Obsalin.Tests.Options
{
    // The host's business layer as far as the options reach it: the database with the logged-in connection.
    sealed class TestBusinessLayer : IBusinessLayer
    {
        /// <summary>
        /// The database passed here is the one OptionsValuesDataBase reads the connection and
        /// registry root from.
        /// </summary>
        public TestBusinessLayer(IDataBase dataBase) { DataBase = dataBase; }
        /// <summary>
        /// Never reports disposal; Dispose below does nothing.
        /// </summary>
        public bool IsDisposed => false;
        public IDataBase DataBase { get; set; }
        /// <summary>
        /// This and every other service property below returns null, except DocumentServices.
        /// </summary>
        public ICheckedOutDocumentsManager CheckedOutDocumentsManager => null;
        public IFWCheckedOutDocumentsManager CheckedOutDocumentsManagerAdapter => null;
        public ILogInService LogInServices => null;
        public ILanguageServices LanguageServices => null;
        /// <summary>
        /// Settable, unlike the other services, so it can be assigned after construction.
        /// </summary>
        public IDocumentService DocumentServices { get; set; }
        public IArchiveServices ArchiveServices => null;
        public IOptionsManagementService OptionsServices => null;
        public IUserRightsServices UserRightServices => null;
        public IUserService UserService => null;
        public IWebDavService WebDavService => null;
        public IMailServices MailServices => null;
        public IAutomaticallyCheckInService AutomaticallyCheckInService => null;
        public IFoldersAndDocumentsFilteringService FoldersAndDocumentsFilteringService => null;
        public IRecentlyUsedDocumentsProvider RecentlyUsedDocumentsProvider => null;
        public IIXServerProvider IXServerProvider => null;
        public IThemeManager ThemeManager => null;
        public IWindowStateManager WindowStateManager => null;
        public IUISettingsManager UISettingsManager => null;
        public IWindowsPreviewHandlerServices WindowsPreviewHandlerServices => null;
        public ILicenseManager LicenseManager => null;
        public IFileCacheService FileCacheService => null;
        public IGoToService GoToService => null;
        /// <summary>
        /// Empty accessors: handlers are discarded and the event is never raised.
        /// </summary>
        public event EventHandler<ServiceChangedEventArgs> ServiceChanged { add { } remove { } }
        /// <summary>
        /// Shows nothing for any exception.
        /// </summary>
        public void ShowExMsgIfIXException(System.Exception ex) { }
        /// <summary>
        /// Returns the message unchanged.
        /// </summary>
        public string ParseIXException(string msg) => msg;
        public void Dispose() { }
    }

    sealed class TestDataBase : IDataBase
    {
        /// <summary>
        /// Backs the indexer, Get, Set, Contains and Elements.
        /// </summary>
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        /// <summary>
        /// Subscriptions are discarded, so setting a property notifies nobody.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        public bool IsDisposed => false;
        public bool IsSynchronized => false;
        /// <summary>
        /// A new lock object per instance, while IsSynchronized stays false.
        /// </summary>
        public object SyncRoot { get; } = new object();
        public string ApplicationName { get; set; }
        public string ApplicationVersion { get; set; }
        public OfficeApplication HostApplication { get; set; }
        public string ApplicationTypeName { get; set; }
        public string ApplicationIdentifier { get; set; }
        public string ApplicationFilesRootDirectory { get; set; }
        public string ApplicationCacheDirectory { get; set; }
        public string ApplicationTempFilesDirectory { get; set; }
        public string OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory { get; set; }
        public string ApplicationDocumentPreviewFilesDirectory { get; set; }
        public string ApplicationProfilesDirectory { get; set; }
        /// <summary>
        /// The tests set this to their own subkey; registry-kept options are written beneath it.
        /// </summary>
        public string ApplicationMainRootRegistryKey { get; set; }
        public string ApplicationWindowStatesRegistryKey { get; set; }
        public string ApplicationArchivesRegistryKey { get; set; }
        /// <summary>
        /// Get-only and starts empty.
        /// </summary>
        public Dictionary<string, string> UserOptionsSettings { get; } = new Dictionary<string, string>();
        public FWConnection IXConnection { get; set; }
        public int RootArchiveEntryId { get; set; }
        public int SelectedArchiveFolderId { get; set; }
        public Application OutlookApp { get; set; }
        public OBSALINOutlookBarSections SelectedNavigationBarSection { get; set; }
        /// <summary>
        /// Reading a missing name gives null; writing adds or overwrites.
        /// </summary>
        public object this[string property] { get => Get(property); set => properties[property] = value; }
        /// <summary>
        /// A snapshot array of the names; later changes to the bag are not reflected in it.
        /// </summary>
        public string[] Elements => properties.Keys.ToArray();
        /// <summary>
        /// A missing name and a stored null both give null; only Contains tells them apart.
        /// </summary>
        public object Get(string property) => properties.TryGetValue(property, out var v) ? v : null;
        /// <summary>
        /// Stored as object, so a value type is boxed.
        /// </summary>
        public void Set<T>(string property, T value) => properties[property] = value;
        public bool Contains(string property) => properties.ContainsKey(property);
        public void Dispose() { }
    }

    // The options as their descriptors describe them (the descriptors themselves need WPF's converters, which Mono lacks).
    sealed class TestOptionsMetaData : IOptionsMetaDataBase
    {
        /// <summary>
        /// Kept as passed, in the order given to the constructor.
        /// </summary>
        readonly Option[] options;
        public TestOptionsMetaData(params Option[] options) { this.options = options; }
        public bool IsDisposed => false;
        public DmsDesktopClient CurrentDmsDesktopClient => DmsDesktopClient.Test;
        /// <summary>
        /// Each call passes every template through Option.CreateItemFromTemplate and returns a new
        /// list.
        /// </summary>
        public IReadOnlyList<Option> GetOptionsFromMetaData() => options.Select(Option.CreateItemFromTemplate).ToList();
        /// <summary>
        /// No descriptor is given for any option.
        /// </summary>
        public IPredefinedOptionDescriptor GetMetaDataOfOption(ObsalinOptions optionKey) => null;
        /// <summary>
        /// Every option given to the constructor counts as exportable.
        /// </summary>
        public HashSet<ObsalinOptions> GetExportableOptions() => new HashSet<ObsalinOptions>(options.Select(o => o.OBSALINOption));
    }
}
