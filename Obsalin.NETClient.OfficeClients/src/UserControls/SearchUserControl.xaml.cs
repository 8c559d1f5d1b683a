/*
 * Acts as the search data provider of its own SearchViewModel, handing it the connection, the
 * Outlook application, the selected folder, option limits and filter data. After Initialize that
 * view model becomes the archive management's one. It shows whichever search is active: the direct
 * search with its filter bar, or the selected index data search with a mask box and one text box
 * per visible mask line. It follows that search's notifications and binds the result list to its
 * worker's results. The results are wrapped in a ListArchiveEntriesProvider that runs the active
 * search again to refresh and opens a double-clicked entry. Filter data is loaded from the
 * business layer lazily, once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Interfaces.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.Common.Search.Filters;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// The search of a window: the archive management's search view model runs the direct search typed in the search
    /// box (with the filters of its filter bar) or the selected index data search over the connected archive; the
    /// results of whichever search it runs are an archive entries provider of the functions. The control gives the
    /// searches their data: connection, selected folder and the limits of the options.
    /// </summary>
    public partial class SearchUserControl : ISearchControl, ISearchDataProvider
    {
        /// <summary>
        /// The block size that MaxSearchItems reports to the search view model.
        /// </summary>
        private const int SEARCH_BLOCK_SIZE = 50;
        private const int MAX_RECENT_SEARCH_ITEMS = 10;
        private const int DEFAULT_MAX_NUMBER_OF_SEARCH_RESULTS = 500;

        /// <summary>
        /// Wraps the result list view. Its refresh action runs whatever search is active at that
        /// moment.
        /// </summary>
        private readonly ListArchiveEntriesProvider _searchResultsProvider;
        private readonly SearchFilterDataProvider _searchFilterDataProvider = new SearchFilterDataProvider();
        private readonly SearchViewModel _searchViewModel = new SearchViewModel();
        private bool _isInitialized;
        /// <summary>
        /// The search whose PropertyChanged this control handles. ShowActiveSearch moves the
        /// handler when the active search changes.
        /// </summary>
        private ISearchExtensionViewModel _shownSearch;

        public SearchUserControl()
        {
            InitializeComponent();
            // Built after InitializeComponent, because it needs the list view created from the
            // XAML.
            _searchResultsProvider = new ListArchiveEntriesProvider(PART_SearchResults_ListView, ApplicationSections.Search, () => _searchViewModel.ExecuteActiveSearch());
            _searchResultsProvider.ArchiveEntryDoubleClicked += (sender, e) =>
            {
                // The command is checked and run with the list view as target, so it routes from
                // there to the bindings that handle it.
                if (ArchiveManagementCommands.OpenDocument.CanExecute(null, PART_SearchResults_ListView))
                {
                    ArchiveManagementCommands.OpenDocument.Execute(null, PART_SearchResults_ListView);
                }
            };
            // The direct search command can run only while an index server connection exists.
            CommandBindings.Add(new CommandBinding(SearchCommands.StartDirectSearch, (s, e) => StartDirectSearch(), (s, e) => e.CanExecute = IsISearchAvailable));
            DataContext = _searchViewModel;
            // Any property change of the view model, whatever its name, checks again which search
            // is shown.
            _searchViewModel.PropertyChanged += (sender, e) => ShowActiveSearch();
            // Called once here so that the panels match the view model's state before any change
            // is notified.
            ShowActiveSearch();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IArchiveEntriesProvider ArchiveEntriesProvider => _searchResultsProvider;

        /// <summary>
        /// The archive management whose search view model this control shows.
        /// </summary>
        public ArchivManagementViewModel ArchiveManagementViewModel { get; set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Implemented explicitly so that it does not clash with FrameworkElement.IsInitialized,
        /// which reports WPF's own initialization of the element.
        /// </summary>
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
                // A missing option, a missing layer, or a value of zero or less gives the default.
                // For example, no option gives 500, and an option of 200 gives 200.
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

        /// <summary>
        /// Without a filtering service the filter counts as inactive.
        /// IsFoldersAndDocumentsFilterAppliedOnSearch follows this value.
        /// </summary>
        public bool IsFolderAndDocumentTypeFilterActive => BusinessLayer?.FoldersAndDocumentsFilteringService?.IsActive ?? false;

        /// <summary>
        /// Comes from the filter data provider, which InitializeSearchFilterData loads.
        /// </summary>
        public List<int> ApplicationArchiveEntryTypeIds => _searchFilterDataProvider.ApplicationArchiveEntryTypeIds;

        public bool ShowApplicationArchiveEntryTypes => false;

        public bool IsFoldersAndDocumentsFilterAppliedOnSearch => IsFolderAndDocumentTypeFilterActive;

        public SearchSettingsConverter SearchSettingsConverter { get; } = new SearchSettingsConverter();

        /// <summary>
        /// Guards the direct search command: with no connection, there is no search.
        /// </summary>
        public bool IsISearchAvailable => IxConnection != null;

        /// <summary>
        /// Takes the business layer of the window: the search view model becomes the archive management's one.
        /// </summary>
        public void Initialize(IBusinessLayer businessLayer, ObservableCollection<ISearchExtensionControl> searchExtensions)
        {
            BusinessLayer = businessLayer;
            // A null collection becomes an empty one, so GetSearchExtension can search it without
            // a null check.
            SearchExtensions = searchExtensions ?? new ObservableCollection<ISearchExtensionControl>();
            _searchViewModel.SearchDataProvider = this;
            // ArchiveManagementViewModel must be set before Initialize, or the archive management
            // does not get this control's search view model.
            if (ArchiveManagementViewModel != null)
            {
                ArchiveManagementViewModel.SearchViewModel = _searchViewModel;
            }

            _isInitialized = true;
            OnPropertyChanged(nameof(BusinessLayer));
        }

        public void Clear()
        {
            // Only the box, the result list and the count are cleared. The view model's searches
            // keep their state.
            PART_SearchBox.Text = string.Empty;
            PART_SearchResults_ListView.Source = null;
            PART_NumberOfResults_TextBlock.Text = string.Empty;
        }

        public ISearchExtensionControl GetSearchExtension(Guid extensionId)
        {
            // An unknown id gives null, and SelectSearchExtension then clears the selected
            // extension.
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
            // The guard makes a second Dispose do nothing, so the provider and the view model are
            // released once.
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
        /// Runs the text of the search box as the direct search.
        /// </summary>
        private void StartDirectSearch()
        {
            // Filter data is loaded before the view model runs the search.
            InitializeSearchFilterData();
            _searchViewModel.ActiveSearchType = SearchType.DirectSearch;
            // The search text is taken from the box at the moment the command runs.
            _searchViewModel.ActiveDirectSearch.SearchText = PART_SearchBox.Text;
            _searchViewModel.ExecuteActiveSearch();
        }

        /// <summary>
        /// Loads the users, masks and entry types of the archive for the filters and the index data search, once.
        /// </summary>
        private void InitializeSearchFilterData()
        {
            // While no business layer is set, nothing is loaded and a later call tries again.
            if (!_searchFilterDataProvider.IsInitialized && BusinessLayer != null)
            {
                _searchFilterDataProvider.Initialize(BusinessLayer);
            }
        }

        /// <summary>
        /// Shows the active search of the search view model (the filter bar of the direct search, else the selected index
        /// data search) and follows it: its results and their number as its search worker loads them.
        /// </summary>
        private void ShowActiveSearch()
        {
            // The index data search is shown only when it is the active type and one is selected.
            // For example, IndexDataSearch active with none selected falls back to the direct
            // search's filter bar.
            var indexDataSearch = _searchViewModel.ActiveSearchType == SearchType.IndexDataSearch ? _searchViewModel.SelectedIndexDataSearch : null;
            var search = indexDataSearch ?? (ISearchExtensionViewModel)_searchViewModel.ActiveDirectSearch;
            // Panels and handlers change only when the search object itself changes. Otherwise
            // only the results are refreshed, so the index line boxes being typed in are not
            // rebuilt.
            if (search != _shownSearch)
            {
                if (_shownSearch is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)_shownSearch).PropertyChanged -= ShownSearch_PropertyChanged;
                }

                _shownSearch = search;
                if (search is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)search).PropertyChanged += ShownSearch_PropertyChanged;
                }

                PART_Filters_ItemsControl.Visibility = indexDataSearch == null ? Visibility.Visible : Visibility.Collapsed;
                PART_IndexDataSearch_Panel.Visibility = indexDataSearch != null ? Visibility.Visible : Visibility.Collapsed;
                ShowIndexDataSearch();
            }

            ShowResults();
        }

        private void ShowResults()
        {
            var worker = _shownSearch?.SearchWorker;
            // Source is set only when the results differ, so not every notification resets the
            // list.
            if (PART_SearchResults_ListView.Source != worker?.Results)
            {
                PART_SearchResults_ListView.Source = worker?.Results;
            }

            // Only these two view model types give a count term. Any other search gives null, and
            // the text is just the fixed message.
            var numberOfResultsTerm = (_shownSearch as IndexDataSearchViewModel)?.OBSALINNumberOfResultsTerm ?? (_shownSearch as DirectSearchViewModel)?.OBSALINNumberOfResultsTerm;
            // Without a worker the count text is empty.
            PART_NumberOfResults_TextBlock.Text = worker != null ? Messages.FindResultsInObsalin + numberOfResultsTerm : string.Empty;
        }

        /// <summary>
        /// Shows the mask of the index data search shown, and the fields of the mask, each with the value the search holds for it.
        /// </summary>
        private void ShowIndexDataSearch()
        {
            // The fields are rebuilt from scratch each time, and the old text boxes and their
            // handlers go with the cleared children.
            PART_IndexLines_Panel.Children.Clear();
            var indexDataSearch = _shownSearch as IndexDataSearchViewModel;
            if (indexDataSearch == null)
            {
                return;
            }

            InitializeSearchFilterData();
            // A mask id the search cannot resolve gives null: the combo shows no selection and no
            // fields are built.
            var docMask = indexDataSearch.GetDocMask(indexDataSearch.Model.DocMaskId)?.DocMask;
            PART_DocMask_ComboBox.ItemsSource = _searchFilterDataProvider.IXMaskList;
            PART_DocMask_ComboBox.SelectedItem = docMask;
            // Hidden lines and null lines get no field.
            foreach (var line in docMask?.lines?.Where(l => l != null && !l.hidden) ?? Enumerable.Empty<DocMaskLine>())
            {
                string value;
                // A line without a stored value starts with an empty box.
                indexDataSearch.Model.IndexLineValues.TryGetValue(line.id, out value);
                // The id is read once here. Each box's handler writes its text under that key,
                // adding the key on the first change.
                var lineId = line.id;
                var textBox = new TextBox { Text = value ?? string.Empty };
                textBox.TextChanged += (sender, e) => indexDataSearch.Model.IndexLineValues[lineId] = textBox.Text;
                var label = new TextBlock { Text = line.name, MinWidth = 80 };
                DockPanel.SetDock(label, Dock.Left);
                PART_IndexLines_Panel.Children.Add(new DockPanel { Margin = new Thickness(0, 0, 0, 2), Children = { label, textBox } });
            }
        }

        private void ShownSearch_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IndexDataSearchViewModel.Model))
            {
                ShowIndexDataSearch();
            }

            ShowResults();
        }

        private void DocMask_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var indexDataSearch = _shownSearch as IndexDataSearchViewModel;
            var docMask = PART_DocMask_ComboBox.SelectedItem as DocMask;
            // This also returns when the mask is already the search's one, as when
            // ShowIndexDataSearch sets the selection itself, so the stored values are not cleared
            // then.
            if (indexDataSearch == null || docMask == null || docMask.id == indexDataSearch.Model.DocMaskId)
            {
                return;
            }

            indexDataSearch.Model.DocMaskId = docMask.id;
            // The old mask's values are dropped, because their line ids belong to another mask.
            indexDataSearch.Model.IndexLineValues.Clear();
            ShowIndexDataSearch();
        }

        private void StartIndexDataSearch_Click(object sender, RoutedEventArgs e)
        {
            // Runs whatever search is active, the same call the results provider uses to refresh.
            _searchViewModel.ExecuteActiveSearch();
        }

        /// <summary>
        /// A filter of the filter bar: the user chooses its value among the values of its type, or types it when the type has none.
        /// </summary>
        private void FilterValue_ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            var filter = comboBox.DataContext as DirectSearchFilterViewModel;
            if (filter == null)
            {
                return;
            }

            InitializeSearchFilterData();
            var values = _searchFilterDataProvider.GetValuesForFilterType(filter.FilterType);
            // For example, a filter type with a list of values gets a fixed combo bound through
            // SelectedItem. A type with no values, or null, gets an editable combo whose typed
            // text binds to FilterValue.
            var isTyped = values == null || values.Count == 0;
            comboBox.ItemsSource = values;
            comboBox.IsEditable = isTyped;
            // The binding path is relative to the combo's DataContext, which is the filter view
            // model.
            comboBox.SetBinding(isTyped ? ComboBox.TextProperty : Selector.SelectedItemProperty, new Binding(nameof(DirectSearchFilterViewModel.FilterValue)));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
