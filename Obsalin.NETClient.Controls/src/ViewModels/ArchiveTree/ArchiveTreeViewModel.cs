/*
 * Holds the state of one archive tree: the root folder node, an index of every loaded node by
 * entry id, the selection, and the handling of dropped external data and filter changes. Each node
 * registers itself through Register when it is constructed and is unregistered when a folder drops
 * or filters it, so lookups by id see only loaded nodes. Navigation goes through Walk, which
 * starts at the root, builds it if needed and descends with GetSubEntry; GoTo and Refresh both
 * rely on it. Selection changes snapshot the previous selection before raising OnSelectionChanged.
 * The constructor subscribes to the filtering service and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces;
using Obsalin.NETClient.Controls.Common.Interfaces.Filter;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.Common.Processor;
using Obsalin.NETClient.UndoFramework.Common.Events;
using Obsalin.NETClient.UndoFramework.Interfaces;
using Telerik.Windows.Controls;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveTree
{
    /// <summary>
    /// The archive tree below a root folder: its entries (loaded folder by folder as the loading
    /// mode says), the selected and marked entries, and the way to an entry by its path.
    /// </summary>
    public class ArchiveTreeViewModel : IArchiveTreeView, IArchiveEntriesCommonBase
    {
        #region Fields

        /// <summary>
        /// Maps an entry id to every loaded node with that id; it is a list because several nodes
        /// can register the same id, such as a reference shown in a second folder. Filled by
        /// Register, reduced by UnRegister, emptied by Clear.
        /// </summary>
        private readonly Dictionary<int, List<ArchiveEntryViewModel>> _loadedEntries = new Dictionary<int, List<ArchiveEntryViewModel>>();
        /// <summary>
        /// The single current entry; Clear and Refresh reset it directly without raising selection
        /// events.
        /// </summary>
        private ArchiveEntryViewModel _selectedArchiveEntry;
        private bool _showDocuments;
        private bool _showDeletedArchiveEntries;
        private RadTreeView _archiveEntriesTreeView;
        /// <summary>
        /// Created on the first non-null view with a business layer and kept for later views, so
        /// its two handlers are attached only once.
        /// </summary>
        private DropedExternalDataProcessor _dropedExternalDataProcessor;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the tree below the root folder.
        /// </summary>
        /// <param name="rootFolder">Folder the tree starts with.</param>
        /// <param name="showDocuments">True to show documents besides folders.</param>
        /// <param name="ignoreFilteredFoldersAndDocs">True to show the entries the filtering service would hide.</param>
        /// <param name="independentOfDocumentShowSettingLoadDocuments">True to load documents even where they are not shown.</param>
        /// <param name="loadingMode">When the sub entries of a folder are loaded.</param>
        /// <param name="businessLayer">Business layer of the session.</param>
        public ArchiveTreeViewModel(FWSord rootFolder, bool showDocuments, bool ignoreFilteredFoldersAndDocs, bool independentOfDocumentShowSettingLoadDocuments,
                                    ArchiveFolderEntriesLoadingModes loadingMode, IBusinessLayer businessLayer)
        {
            RootFolder = rootFolder;
            _showDocuments = showDocuments;
            IgnoreFilteredFoldersAndDocs = ignoreFilteredFoldersAndDocs;
            IndependentOfDocumentShowSettingLoadDocuments = independentOfDocumentShowSettingLoadDocuments;
            ArchiveFolderSubEntriesLoadingMode = loadingMode;
            BusinessLayer = businessLayer;
            // A new id for each tree instance.
            Guid = Guid.NewGuid();
            ArchiveEntries = new ObservableCollection<ArchiveEntryViewModel>();
            SelectedArchiveEntries = new OrderedHashSet<ArchiveEntryViewModel>();
            PreviousMarkedSelectedArchiveEntries = new OrderedHashSet<ArchiveEntryViewModel>();
            CommandBindings = new List<CommandBinding>();
            GlobalCancellationTokenSource = new CancellationTokenSource();
            RgbColorToSolidColorBrushConverter = new RgbColorToSolidColorBrushConverter();

            // Without a business layer or filtering service nothing is subscribed, and filter
            // changes never reach this tree.
            var filteringService = businessLayer?.FoldersAndDocumentsFilteringService;
            if (filteringService != null)
            {
                filteringService.FilterConditionsChanged += FilteringService_FilterConditionsChanged;
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ArchiveEntryViewModelEventArgs> ArchiveEntrySelectionChanged;
        public event EventHandler<ArchiveEntryRoutedEventArgs> ArchiveEntryWithoutExpanderMouseDown;
        public event EventHandler<SelectingArchivePathRoutedEventArgs> GoToArchivePathSelectingDone;
        public event EventHandler<SelectingArchivePathRoutedEventArgs> GoToArchivePathSelectingStarted;
        public event EventHandler<ArchivingDropedDataCompletedRoutedEventArgs> LoadedDataIntoArchive;
        public event EventHandler<ArchivingDropedDataRoutedEventArgs> LoadingDataIntoArchive;
        public event EventHandler<ArchiveEntryViewModelEventArgs> ArchiveEntryExpandedChanged;
        public event EventHandler<RefreshArchiveEntryEventArgs> RefreshRequested;
        public event ArchiveTreeViewEventHandler ECDFilesDroped;
        public event EventHandler<ArchiveEntriesProviderRoutedEventArgs> Selected;
        public event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChanged;
        public event EventHandler<ArchiveEntryRoutedEventArgs> ArchiveEntryDoubleClicked;
        public event EventHandler<ArchiveEntriesProviderRoutedEventArgs> DocumentImported;
        public event EventHandler FilterConditionChanged;
        public event EventHandler<UndoRedoContextEventArgs> GotFocus;
        public event EventHandler<UndoRedoContextEventArgs> LostFocus;

        #endregion

        #region Properties

        public IBusinessLayer BusinessLayer { get; }

        public FWSord RootFolder { get; }

        public ObservableCollection<ArchiveEntryViewModel> ArchiveEntries { get; }

        /// <summary>
        /// Null before LoadArchiveEntries or after Clear.
        /// </summary>
        public ArchiveEntryFolderViewModel RootFolderArchiveEntryViewModel => ArchiveEntries.FirstOrDefault() as ArchiveEntryFolderViewModel;

        public ArchiveEntryFolderViewModel RootArchiveEntry => RootFolderArchiveEntryViewModel;

        /// <summary>
        /// The tree that shows the entries; files, mails and Outlook folders dropped onto one of its folders are
        /// filed there (where the tree allows dropping).
        /// </summary>
        public RadTreeView ArchiveEntriesTreeView
        {
            get { return _archiveEntriesTreeView; }
            set
            {
                // The old manager is disposed first, so a replaced view no longer routes drag and
                // drop into this tree.
                ArchiveTreeDragAndDropManager?.Dispose();
                ArchiveTreeDragAndDropManager = null;
                _archiveEntriesTreeView = value;
                // Setting the view to null, or having no business layer, leaves the tree with no
                // drag and drop manager.
                if (value != null && BusinessLayer != null)
                {
                    if (_dropedExternalDataProcessor == null)
                    {
                        _dropedExternalDataProcessor = new DropedExternalDataProcessor(BusinessLayer);
                        _dropedExternalDataProcessor.LoadingDataIntoArchive += DropedExternalDataProcessor_LoadingDataIntoArchive;
                        _dropedExternalDataProcessor.LoadingDataIntoArchiveFinished += DropedExternalDataProcessor_LoadingDataIntoArchiveFinished;
                    }
                    // Only DragOver and Drop handlers are passed; both look for a folder node
                    // under the mouse.
                    ArchiveTreeDragAndDropManager = new TreeViewDragAndDropManager(value, null, ArchiveTree_DragOver, ArchiveTree_Drop);
                }
            }
        }

        public ArchiveFolderEntriesLoadingModes ArchiveFolderSubEntriesLoadingMode { get; }

        /// <summary>
        /// Same value under the name the node classes read through IArchiveEntriesCommonBase.
        /// </summary>
        public ArchiveFolderEntriesLoadingModes ArchiveEntriesLoadingMode => ArchiveFolderSubEntriesLoadingMode;

        public TreeViewDragAndDropManager ArchiveTreeDragAndDropManager { get; set; }

        /// <summary>
        /// The tree itself is the filter; folder nodes call IsMatching while loading and drop nodes
        /// that fail it.
        /// </summary>
        public IArchiveEntryViewModelFilter ArchiveEntryViewModelFilter => this;

        public RgbColorToSolidColorBrushConverter RgbColorToSolidColorBrushConverter { get; }

        public CancellationTokenSource GlobalCancellationTokenSource { get; }

        /// <summary>
        /// Read only while sub entries load and when filter conditions change; setting it does not
        /// reload anything.
        /// </summary>
        public bool IgnoreFilteredFoldersAndDocs { get; set; }

        public bool IndependentOfDocumentShowSettingLoadDocuments { get; set; }

        public bool IsArchiveFolderSubEntriesViewFocused => SelectedFolderSubEntriesView != null && SelectedFolderSubEntriesView.IsFocused;

        public bool IsLoadingGoToPath { get; private set; }

        public bool IsMultiSelectionActive { get; set; }

        public bool ShowDeletedArchiveEntries
        {
            get { return _showDeletedArchiveEntries; }
            // A real change reloads the whole tree, because folder nodes check this flag only
            // while loading their sub entries.
            set { if (_showDeletedArchiveEntries != value) { _showDeletedArchiveEntries = value; Refresh(); } }
        }

        public bool ShowDocuments
        {
            get { return _showDocuments; }
            // A real change reloads the whole tree; the flag decides whether folders load
            // documents at all.
            set { if (_showDocuments != value) { _showDocuments = value; Refresh(); } }
        }

        public ArchiveEntryViewModel SelectedArchiveEntry => _selectedArchiveEntry;

        public ArchiveEntryDocumentViewModel SelectedArchiveDocument => _selectedArchiveEntry as ArchiveEntryDocumentViewModel;

        /// <summary>
        /// The selected folder, or the folder of the selected document.
        /// </summary>
        public ArchiveEntryFolderViewModel SelectedArchiveFolder => _selectedArchiveEntry as ArchiveEntryFolderViewModel ?? _selectedArchiveEntry?.Parent;

        /// <summary>
        /// The root's own id comes first, so a node 9 below folder 5 below root 1 gives "¶1¶5¶9".
        /// </summary>
        public string SelectedArchivePath => _selectedArchiveEntry?.Path;

        public IArchiveFolderSubEntriesView SelectedFolderSubEntriesView { get; set; }

        public OrderedHashSet<ArchiveEntryViewModel> SelectedArchiveEntries { get; private set; }

        /// <summary>
        /// Replaced by a new copy on each selection change, never modified in place.
        /// </summary>
        public OrderedHashSet<ArchiveEntryViewModel> PreviousMarkedSelectedArchiveEntries { get; private set; }

        public ArchiveEntryViewModel PreviousSelectedArchiveEntry { get; private set; }

        public List<CommandBinding> CommandBindings { get; }

        public bool IsDisposed { get; private set; }

        public ApplicationSections ItemsOfSection => ApplicationSections.Archive;

        public IPresentationLayerControl PresentationLayerControl { get; set; }

        public Guid Guid { get; }

        public bool IsFocused { get; private set; }

        public IUndoRedoContext ParentContext { get; set; }

        public IUndoRedoActionsHistory UndoRedoActionsHistory { get; set; }

        #endregion

        #region Loading

        /// <summary>
        /// Shows the root folder; its sub entries are loaded right away.
        /// </summary>
        public void LoadArchiveEntries()
        {
            // Empties the node index as well, so the new root is the first node registered.
            Clear();
            var root = new ArchiveEntryFolderViewModel(RootFolder, null, this);
            ArchiveEntries.Add(root);
            // Expanding the folder loads its sub entries through the folder's IsExpanded override,
            // then raises ArchiveEntryExpandedChanged.
            root.IsExpanded = true;
        }

        public void Clear()
        {
            ArchiveEntries.Clear();
            _loadedEntries.Clear();
            SelectedArchiveEntries.Clear();
            _selectedArchiveEntry = null;
        }

        public void Refresh()
        {
            var root = RootFolderArchiveEntryViewModel;
            if (root == null)
            {
                return;
            }
            // The root reads its sub entries anew; the way to the selected entry is opened again.
            var selectedPath = _selectedArchiveEntry?.GetPathToEntryWithSectionIds();
            // If GoTo cannot find the ids again, the selection stays empty and no selection event
            // is raised.
            _selectedArchiveEntry = null;
            // The root node stays registered; only its loaded subtree is unregistered and read
            // again.
            root.Refresh();
            if (selectedPath != null)
            {
                GoTo(new GoToRequest(new IdPath(selectedPath.ToArray())));
            }
        }

        public void Refresh(RefreshingArchiveEntriesProviderArgs args)
        {
            // A null args counts as a full reload; otherwise only the selected folder, or the
            // folder of a selected document, is re-read without its sub entries.
            if (args == null || args.RefreshSubEntries)
            {
                Refresh();
            }
            else if (SelectedArchiveFolder != null)
            {
                RefreshArchiveEntry(SelectedArchiveFolder.Core.Id, false);
            }
        }

        public void RefreshArchiveEntry(int archiveEntryId, bool refreshSubEntriesOfArchiveEntry)
        {
            // ToList takes a snapshot because folder.Refresh unregisters nodes and could remove
            // from this very list while it is enumerated.
            foreach (var entry in Loaded(archiveEntryId).ToList())
            {
                entry.Core.Refresh();
                if (refreshSubEntriesOfArchiveEntry && entry is ArchiveEntryFolderViewModel folder)
                {
                    folder.Refresh();
                }
            }
            // Raised even when no node with the id is loaded.
            RefreshRequested?.Invoke(this, new RefreshArchiveEntryEventArgs(archiveEntryId, refreshSubEntriesOfArchiveEntry));
        }

        /// <summary>
        /// Shows the folder's sub entries in their new order; the order itself is written to the
        /// archive by the caller.
        /// </summary>
        public void ApplySortOrderOn(ArchiveFolderSortOrder sortOrder, ArchiveEntryFolderViewModel archiveFolderEntryViewModel)
        {
            // Drops and reloads the folder's sub entries, so their order comes from the children
            // read again.
            archiveFolderEntryViewModel?.Refresh();
        }

        public void ApplySortOrderOn(ArchiveFolderSortOrder sortOrder, FWSord archiveFolderToApplySortOrderOn)
        {
            // Every loaded node for the folder id is reloaded, for example the folder itself and a
            // reference to it; ToList because reloading unregisters nodes.
            foreach (var folder in Loaded(archiveFolderToApplySortOrderOn.Id).OfType<ArchiveEntryFolderViewModel>().ToList())
            {
                ApplySortOrderOn(sortOrder, folder);
            }
        }

        #endregion

        #region Finding entries

        public ArchiveEntryViewModel GetArchiveEntry(int archiveEntryId)
        {
            // Looks only at loaded nodes and never reads from the server; an entry whose folder
            // has not loaded yet gives null.
            return Loaded(archiveEntryId).FirstOrDefault();
        }

        /// <summary>
        /// Gets the entry at the path of ids (separated by ¶), loading the folders on the way.
        /// </summary>
        public ArchiveEntryViewModel GetArchiveEntry(string pathToArchiveEntry)
        {
            IdPath path;
            // Walks without expanding, although folders on the way still load their sub entries; a
            // string that does not parse gives null.
            return IdPath.TryParse(pathToArchiveEntry, out path) ? Walk(path, false) : null;
        }

        public FWSord GetFolderOf(FWSord sord)
        {
            var entry = GetArchiveEntry(sord.Id);
            // A folder gives its own Core, a document its parent folder's Core, and an entry that
            // is not loaded gives null.
            return entry is ArchiveEntryFolderViewModel ? entry.Core : entry?.Parent?.Core;
        }

        public ObservableCollection<FWSord> GetSelectedSords()
        {
            // The marked set wins; when it is empty the single selected entry is used, and with
            // neither the result is empty.
            var entries = SelectedArchiveEntries.Count > 0 ? SelectedArchiveEntries.ToList() : new List<ArchiveEntryViewModel>();
            if (entries.Count == 0 && _selectedArchiveEntry != null)
            {
                entries.Add(_selectedArchiveEntry);
            }
            return new ObservableCollection<FWSord>(entries.Select(e => e.Core));
        }

        public IReadOnlyList<IdPath> GetSelectedPaths()
        {
            // Ids with no loaded node drop out; for an id loaded several times the first
            // registered node's path is used.
            return GetSelectedSords().Select(s => Loaded(s.Id).FirstOrDefault()).Where(e => e != null)
                                     .Select(e => new IdPath(e.GetPathToEntryWithSectionIds().ToArray())).ToList();
        }

        /// <summary>
        /// Opens the folders on the way to the entry and selects it.
        /// </summary>
        public bool GoTo(GoToRequest request)
        {
            var path = request.Path;
            // Without a path, the path is built from the first reference path plus the entry's own
            // id, or from the id alone. With the id alone, say [9], Walk finds the entry only if 9
            // is the root or a direct child of the root.
            if (path.IsEmpty && request.Sord != null)
            {
                path = request.Sord.RefPaths.Length > 0 ? IdPath.FromArcPath(request.Sord.RefPaths[0]).Append(request.Sord.Id) : new IdPath(request.Sord.Id);
            }
            // Expanding opens each folder on the way, so the found entry is visible in the tree.
            var entry = Walk(path, true);
            if (entry != null)
            {
                SelectArchiveEntry(entry);
            }
            return entry != null;
        }

        public Task<SelectingArchivePathRoutedEventArgs> SelectArchiveEntryInFolderSubEntriesViewAsync(IdPath pathToDestArchiveFolder, ArchiveEntryViewModel archiveEntryToSelect,
                                                                                                   CancellationTokenSource cancellationTokenSource, bool setFocusOnView)
        {
            // Set for the duration of the walk and reset in finally; the method runs synchronously
            // and returns an already completed task.
            IsLoadingGoToPath = true;
            GoToArchivePathSelectingStarted?.Invoke(this, new SelectingArchivePathRoutedEventArgs(pathToDestArchiveFolder, false));
            bool isSelected = false;
            try
            {
                var folder = Walk(pathToDestArchiveFolder, true) as ArchiveEntryFolderViewModel;
                // Cancellation is checked once, after the walk and before anything is selected.
                if (folder != null && !(cancellationTokenSource?.IsCancellationRequested ?? false))
                {
                    // Without an entry to select, the destination folder itself is selected.
                    var entry = archiveEntryToSelect != null ? folder.GetSubEntry(archiveEntryToSelect.Core.Id) : folder;
                    if (entry != null)
                    {
                        SelectArchiveEntry(entry, setFocusOnView);
                        // The sub entries view is asked to select the same id.
                        SelectedFolderSubEntriesView?.BeginSelectingArchiveEntry(entry.Core.Id);
                        isSelected = true;
                    }
                }
            }
            finally
            {
                IsLoadingGoToPath = false;
            }
            var result = new SelectingArchivePathRoutedEventArgs(pathToDestArchiveFolder, isSelected);
            // Raised with isSelected false when nothing was found; if the walk throws, the
            // exception propagates after finally and this event is not raised.
            GoToArchivePathSelectingDone?.Invoke(this, result);
            return Task.FromResult(result);
        }

        #endregion

        #region Selection

        public void SelectArchiveEntry(ArchiveEntryViewModel archiveEntryToSelect, bool setFocusOnView = true)
        {
            // The previous single and marked selections are kept before anything changes.
            PreviousSelectedArchiveEntry = _selectedArchiveEntry;
            PreviousMarkedSelectedArchiveEntries = Copy(SelectedArchiveEntries);
            _selectedArchiveEntry = archiveEntryToSelect;
            if (!IsMultiSelectionActive)
            {
                // The entry being selected is skipped, so its IsSelected flag is not set false and
                // back to true.
                foreach (var entry in SelectedArchiveEntries.Where(e => e != archiveEntryToSelect))
                {
                    entry.IsSelected = false;
                }
                SelectedArchiveEntries.Clear();
            }
            if (archiveEntryToSelect != null)
            {
                archiveEntryToSelect.IsSelected = true;
                SelectedArchiveEntries.Add(archiveEntryToSelect);
                // In the OnSelectingArchiveEntry mode, selecting a folder loads its sub entries
                // without expanding it; the mode is tested as a bit flag.
                if (archiveEntryToSelect is ArchiveEntryFolderViewModel folder
                    && (ArchiveFolderSubEntriesLoadingMode & ArchiveFolderEntriesLoadingModes.OnSelectingArchiveEntry) != 0)
                {
                    folder.LoadSubEntries();
                }
                if (setFocusOnView)
                {
                    // Only this line sets IsFocused, and only to true.
                    IsFocused = true;
                }
            }
            // Raised also when null was selected, which clears the single selection.
            OnSelectionChanged();
        }

        public void MarkArchiveEntries(IEnumerable<ArchiveEntryViewModel> entries, bool asSelected)
        {
            // The single selected entry is left as it is; only the marked set and the IsSelected
            // flags change.
            PreviousMarkedSelectedArchiveEntries = Copy(SelectedArchiveEntries);
            // The snapshot lets a caller pass the marked set itself, which this loop modifies.
            foreach (var entry in entries.ToList())
            {
                entry.IsSelected = asSelected;
                if (asSelected)
                {
                    SelectedArchiveEntries.Add(entry);
                }
                else
                {
                    SelectedArchiveEntries.Remove(entry);
                }
            }
            OnSelectionChanged();
        }

        public void DeselectSelectedArchiveEntries()
        {
            // A copy is passed because the loop removes each entry from the set it came from.
            MarkArchiveEntries(SelectedArchiveEntries.ToList(), false);
        }

        #endregion

        #region Filter

        public bool IsMatching(ArchiveEntryViewModel archiveEntryViewModel)
        {
            bool ignored;
            return IsMatching(archiveEntryViewModel, out ignored);
        }

        /// <summary>
        /// An entry matches unless the active filtering service of folders and documents hides it.
        /// </summary>
        public bool IsMatching(ArchiveEntryViewModel archiveEntryViewModel, out bool isMatchingArchiveTypeFilterConditions)
        {
            var filteringService = BusinessLayer?.FoldersAndDocumentsFilteringService;
            // The out value and the result are the same: an entry matches when no service exists,
            // the service is inactive, or its Filter accepts the Core under the current type
            // filter mode.
            isMatchingArchiveTypeFilterConditions = filteringService == null || !filteringService.IsActive
                || filteringService.Filter(archiveEntryViewModel.Core, filteringService.TypeFilterMode);
            return isMatchingArchiveTypeFilterConditions;
        }

        #endregion

        #region IArchiveEntriesCommonBase

        public void Register(ArchiveEntryViewModel loadedArchiveEntry)
        {
            List<ArchiveEntryViewModel> entries;
            // Runs from the base node constructor, before the subclass constructor body, so Core
            // must already be set and non-null.
            if (!_loadedEntries.TryGetValue(loadedArchiveEntry.Core.Id, out entries))
            {
                _loadedEntries[loadedArchiveEntry.Core.Id] = entries = new List<ArchiveEntryViewModel>();
            }
            entries.Add(loadedArchiveEntry);
        }

        public void UnRegister(ArchiveEntryViewModel archiveEntry)
        {
            List<ArchiveEntryViewModel> entries;
            if (_loadedEntries.TryGetValue(archiveEntry.Core.Id, out entries))
            {
                // Removes only this instance; other nodes with the same id stay, and an emptied
                // list stays in the dictionary.
                entries.Remove(archiveEntry);
            }
            // Recurses through the loaded subtree, so dropping a folder removes all its
            // descendants from the index and the marked set; the folder's SubEntries collection
            // itself is left unchanged.
            if (archiveEntry is ArchiveEntryFolderViewModel folder)
            {
                foreach (var subEntry in folder.SubEntries)
                {
                    UnRegister(subEntry);
                }
            }
            // The single selected entry is not touched here.
            SelectedArchiveEntries.Remove(archiveEntry);
        }

        /// <summary>
        /// Called by a node's IsExpanded setter only after the value has actually changed.
        /// </summary>
        public void NotifyExpandedChanged(ArchiveEntryViewModel archiveEntry)
        {
            ArchiveEntryExpandedChanged?.Invoke(this, new ArchiveEntryViewModelEventArgs(archiveEntry));
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // A second call does nothing.
            if (IsDisposed)
            {
                return;
            }
            // Cancels work tied to this tree's token before the tree is torn down.
            GlobalCancellationTokenSource.Cancel();
            var filteringService = BusinessLayer?.FoldersAndDocumentsFilteringService;
            if (filteringService != null)
            {
                filteringService.FilterConditionsChanged -= FilteringService_FilterConditionsChanged;
            }
            Clear();
            ArchiveTreeDragAndDropManager?.Dispose();
            _dropedExternalDataProcessor?.Dispose();
            // Set last, so the drop-finished handler skips refreshing only once the teardown is
            // complete.
            IsDisposed = true;
        }

        #endregion

        #region Private methods

        private IEnumerable<ArchiveEntryViewModel> Loaded(int archiveEntryId)
        {
            List<ArchiveEntryViewModel> entries;
            // Returns the live list; callers that may change the index take a copy with ToList.
            return _loadedEntries.TryGetValue(archiveEntryId, out entries) ? entries : Enumerable.Empty<ArchiveEntryViewModel>();
        }

        /// <summary>
        /// Follows the path from the root folder; the root's own id may lead the path or not.
        /// </summary>
        private ArchiveEntryViewModel Walk(IdPath path, bool expand)
        {
            // Builds the tree on demand, so GoTo works before LoadArchiveEntries has been called.
            if (RootFolderArchiveEntryViewModel == null)
            {
                LoadArchiveEntries();
            }
            ArchiveEntryViewModel current = RootFolderArchiveEntryViewModel;
            foreach (int id in path)
            {
                // The root id is skipped only while the walk is still at the root, so both [1, 5,
                // 9] and [5, 9] reach node 9 under root 1.
                if (id == current.Core.Id && current == RootFolderArchiveEntryViewModel)
                {
                    continue;
                }
                var folder = current as ArchiveEntryFolderViewModel;
                if (folder == null)
                {
                    // A document in the middle of the path ends the walk.
                    return null;
                }
                if (expand)
                {
                    // Expanding also loads the sub entries; without expanding, GetSubEntry still
                    // loads them.
                    folder.IsExpanded = true;
                }
                // Takes the first sub entry with the id; null ends the walk.
                current = folder.GetSubEntry(id);
                if (current == null)
                {
                    return null;
                }
            }
            // An empty path gives the root.
            return current;
        }

        private void OnSelectionChanged()
        {
            // The single-entry event comes first, then the set event, then property changes for
            // the three selection views.
            ArchiveEntrySelectionChanged?.Invoke(this, new ArchiveEntryViewModelEventArgs(_selectedArchiveEntry));
            ArchiveEntriesSelectionChanged?.Invoke(this, new ArchiveEntriesSelectionEventArgs(this));
            OnPropertyChanged(nameof(SelectedArchiveEntry));
            OnPropertyChanged(nameof(SelectedArchiveFolder));
            OnPropertyChanged(nameof(SelectedArchiveDocument));
        }

        private void FilteringService_FilterConditionsChanged(object sender, EventArgs e)
        {
            // Listeners are told about the change in every case; the tree reloads only when its
            // loading applies the filter.
            FilterConditionChanged?.Invoke(this, EventArgs.Empty);
            if (!IgnoreFilteredFoldersAndDocs)
            {
                Refresh();
            }
        }

        /// <summary>
        /// The folder under the mouse, the destination of dropped data.
        /// </summary>
        private static ArchiveEntryFolderViewModel GetDropTargetFolder(DragEventArgs e)
        {
            // Climbs from the element under the mouse to its tree item; a document item or empty
            // space gives null.
            var item = VisualTreeHelperEx.FindVisualParent<RadTreeViewItem>(e.OriginalSource as Visual);
            return item?.DataContext as ArchiveEntryFolderViewModel;
        }

        private void ArchiveTree_DragOver(RadTreeView treeView, DragEventArgs e)
        {
            // Copy is offered only over a folder, and the event is marked handled either way.
            e.Effects = GetDropTargetFolder(e) != null ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        private void ArchiveTree_Drop(RadTreeView treeView, DragEventArgs e)
        {
            var folder = GetDropTargetFolder(e);
            if (folder != null)
            {
                // A drop outside a folder is left unhandled for other handlers.
                e.Handled = true;
                _dropedExternalDataProcessor.BeginLoadingDataIntoArchive(folder, e.Data);
            }
        }

        private void DropedExternalDataProcessor_LoadingDataIntoArchive(object sender, ArchivingDropedDataRoutedEventArgs e)
        {
            // Forwards the processor's start notice to listeners of the tree.
            LoadingDataIntoArchive?.Invoke(this, e);
        }

        // The destination folder shows the new entries.
        private void DropedExternalDataProcessor_LoadingDataIntoArchiveFinished(object sender, ArchivingDropedDataCompletedRoutedEventArgs e)
        {
            // Reloads the destination folder and its sub entries so the filed items appear;
            // skipped once the tree is disposed, while the completion event is still raised.
            if (e.DestinationFolder != null && !IsDisposed)
            {
                RefreshArchiveEntry(e.DestinationFolder.Id, true);
            }
            LoadedDataIntoArchive?.Invoke(this, e);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static OrderedHashSet<ArchiveEntryViewModel> Copy(OrderedHashSet<ArchiveEntryViewModel> entries)
        {
            // A new set in the same order, so later changes to the marked set do not alter the
            // snapshot.
            var copy = new OrderedHashSet<ArchiveEntryViewModel>();
            foreach (var entry in entries)
            {
                copy.Add(entry);
            }
            return copy;
        }

        #endregion
    }
}
