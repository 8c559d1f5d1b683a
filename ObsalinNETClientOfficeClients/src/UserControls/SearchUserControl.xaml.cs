using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Interfaces.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// The search of a window: the archive management's search view model runs the direct search typed in the search
    /// box over the connected archive, and the results are an archive entries provider of the functions. The control
    /// gives the searches their data: connection, selected folder and the limits of the options.
    /// </summary>
    public partial class SearchUserControl : ISearchControl, ISearchDataProvider
    {
        private const int SEARCH_BLOCK_SIZE = 50;
        private const int MAX_RECENT_SEARCH_ITEMS = 10;
        private const int DEFAULT_MAX_NUMBER_OF_SEARCH_RESULTS = 500;

        private readonly ListArchiveEntriesProvider _searchResultsProvider;
        private readonly SearchFilterDataProvider _searchFilterDataProvider = new SearchFilterDataProvider();
        private readonly SearchViewModel _searchViewModel = new SearchViewModel();
        private bool _isInitialized;

        public SearchUserControl()
        {
            InitializeComponent();
            _searchResultsProvider = new ListArchiveEntriesProvider(PART_SearchResults_ListView, ApplicationSections.Search, () => StartDirectSearch());
            _searchResultsProvider.ArchiveEntryDoubleClicked += (sender, e) =>
            {
                if (ArchiveManagementCommands.OpenDocument.CanExecute(null, PART_SearchResults_ListView))
                {
                    ArchiveManagementCommands.OpenDocument.Execute(null, PART_SearchResults_ListView);
                }
            };
            CommandBindings.Add(new CommandBinding(SearchCommands.StartDirectSearch, (s, e) => StartDirectSearch(), (s, e) => e.CanExecute = IsISearchAvailable));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IArchiveEntriesProvider ArchiveEntriesProvider => _searchResultsProvider;

        /// <summary>
        /// The archive management whose search view model this control shows.
        /// </summary>
        public ArchivManagementViewModel ArchiveManagementViewModel { get; set; }

        public bool IsDisposed { get; private set; }

        bool ISearchControl.IsInitialized => _isInitialized;

        public IBusinessLayer BusinessLayer { get; private set; }

        public ObservableCollection<ISearchExtensionControl> SearchExtensions { get; private set; } = new ObservableCollection<ISearchExtensionControl>();

        public ISearchExtensionControl SelectedSearchExtension { get; private set; }

        public int MaxSearchItems => SEARCH_BLOCK_SIZE;

        public int MaxRecentSearchItems => MAX_RECENT_SEARCH_ITEMS;

        public int MaxNumberOfSearchResults
        {
            get
            {
                var max = BusinessLayer?.OptionsServices?.OptionValue?.MaximumNumberOfSearchResults ?? 0;
                return max > 0 ? max : DEFAULT_MAX_NUMBER_OF_SEARCH_RESULTS;
            }
        }

        public bool IsChangingSearchScopeInArchiveOnFolderSwitch => false;

        public Outlook.Application OutlookApplication => BusinessLayer?.DataBase?.OutlookApp;

        public FWConnection IxConnection => BusinessLayer?.DataBase?.IXConnection;

        /// <summary>
        /// The folder selected in the archive tree, the scope of a search in the folder.
        /// </summary>
        public int SelectedArchiveFolderId => ArchiveManagementViewModel?.ArchiveTreeViewModel?.SelectedArchiveFolder?.Core.Id ?? BusinessLayer?.DataBase?.SelectedArchiveFolderId ?? 0;

        public OBSALINOutlookBarSections SelectedNavigationBarSection => BusinessLayer?.DataBase?.SelectedNavigationBarSection ?? OBSALINOutlookBarSections.None;

        public ISearchFilterDataProvider SearchFilterDataProvider => _searchFilterDataProvider;

        public bool IsFocusShortcutActive => false;

        public DocMask DefaultSearchDocMask => BusinessLayer?.OptionsServices?.OptionValue?.DefaultSearchDocMask;

        public bool IsChangeFromOrToLoginSectionResettingSearch => false;

        public bool IsFolderAndDocumentTypeFilterActive => BusinessLayer?.FoldersAndDocumentsFilteringService?.IsActive ?? false;

        public List<int> ApplicationArchiveEntryTypeIds => _searchFilterDataProvider.ApplicationArchiveEntryTypeIds;

        public bool ShowApplicationArchiveEntryTypes => false;

        public bool IsFoldersAndDocumentsFilterAppliedOnSearch => IsFolderAndDocumentTypeFilterActive;

        public SearchSettingsConverter SearchSettingsConverter { get; } = new SearchSettingsConverter();

        public bool IsISearchAvailable => IxConnection != null;

        /// <summary>
        /// Takes the business layer of the window: the search view model becomes the archive management's one.
        /// </summary>
        public void Initialize(IBusinessLayer businessLayer, ObservableCollection<ISearchExtensionControl> searchExtensions)
        {
            BusinessLayer = businessLayer;
            SearchExtensions = searchExtensions ?? new ObservableCollection<ISearchExtensionControl>();
            _searchViewModel.SearchDataProvider = this;
            if (ArchiveManagementViewModel != null)
            {
                ArchiveManagementViewModel.SearchViewModel = _searchViewModel;
            }

            _isInitialized = true;
            OnPropertyChanged(nameof(BusinessLayer));
        }

        public void Clear()
        {
            PART_SearchBox.Text = string.Empty;
            PART_SearchResults_ListView.Source = null;
            PART_NumberOfResults_TextBlock.Text = string.Empty;
        }

        public ISearchExtensionControl GetSearchExtension(Guid extensionId)
        {
            return SearchExtensions.FirstOrDefault(s => s.ID == extensionId);
        }

        public void SelectSearchExtension(Guid extensionId)
        {
            SelectSearchExtension(GetSearchExtension(extensionId));
        }

        public void SelectSearchExtension(ISearchExtensionControl searchExt)
        {
            SelectedSearchExtension = searchExt;
            OnPropertyChanged(nameof(SelectedSearchExtension));
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            _searchResultsProvider.Dispose();
            _searchViewModel.Dispose();
            IsDisposed = true;
            OnPropertyChanged(nameof(IsDisposed));
        }

        /// <summary>
        /// Runs the text of the search box as the direct search and lists its results.
        /// </summary>
        private void StartDirectSearch()
        {
            if (!_searchFilterDataProvider.IsInitialized && BusinessLayer != null)
            {
                _searchFilterDataProvider.Initialize(BusinessLayer);
            }

            _searchViewModel.ActiveSearchType = SearchType.DirectSearch;
            _searchViewModel.ActiveDirectSearch.SearchText = PART_SearchBox.Text;
            if (!_searchViewModel.ExecuteActiveSearch())
            {
                return;
            }

            var worker = _searchViewModel.ActiveDirectSearch.SearchWorker;
            PART_SearchResults_ListView.Source = worker.Results;
            worker.ResultsLoaded += (sender, e) => PART_NumberOfResults_TextBlock.Text = Messages.FindResultsInObsalin + _searchViewModel.ActiveDirectSearch.OBSALINNumberOfResultsTerm;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
