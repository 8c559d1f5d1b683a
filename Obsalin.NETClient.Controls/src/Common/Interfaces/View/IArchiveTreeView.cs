/*
 * Declares the archive tree view, combining provider, filter, undo/redo context and disposal
 * roles. It exposes the entry collection, the Telerik RadTreeView, a drag-and-drop manager,
 * selection state and display flags. It supports loading, refreshing, clearing, sorting, lookup by
 * path or id, selection, marking entries, and asynchronous selection along a path. Events report
 * selection, expansion, refresh requests, go-to-path progress, dropped data loading and dropped
 * files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Filter;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Telerik.Windows.Controls;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    /// <summary>
    /// Because it inherits IArchiveEntriesProvider and IArchiveEntryViewModelFilter, an
    /// implementation can be passed wherever either of those interfaces is expected.
    /// </summary>
    public interface IArchiveTreeView : IDisposable, IArchiveEntriesProvider, INotifyPropertyChanged, IArchiveEntryViewModelFilter, IUndoRedoContext
    {
        event EventHandler<ArchiveEntryViewModelEventArgs> ArchiveEntrySelectionChanged;
        event EventHandler<ArchiveEntryRoutedEventArgs> ArchiveEntryWithoutExpanderMouseDown;
        event EventHandler<SelectingArchivePathRoutedEventArgs> GoToArchivePathSelectingDone;
        event EventHandler<SelectingArchivePathRoutedEventArgs> GoToArchivePathSelectingStarted;
        event EventHandler<ArchivingDropedDataCompletedRoutedEventArgs> LoadedDataIntoArchive;
        event EventHandler<ArchivingDropedDataRoutedEventArgs> LoadingDataIntoArchive;
        /// <summary>
        /// This event has the same name and argument type as the one on IArchiveEntriesCommonBase,
        /// but this interface does not inherit that one, so an implementer of both must satisfy
        /// both declarations.
        /// </summary>
        event EventHandler<ArchiveEntryViewModelEventArgs> ArchiveEntryExpandedChanged;
        event EventHandler<RefreshArchiveEntryEventArgs> RefreshRequested;

        /// <summary>
        /// Get and set here, while IArchiveEntriesCommonBase declares a property of the same name
        /// as read-only.
        /// </summary>
        bool IgnoreFilteredFoldersAndDocs { get; set; }

        ObservableCollection<ArchiveEntryViewModel> ArchiveEntries { get; }
        /// <summary>
        /// Settable, so the Telerik tree control instance can be replaced from outside.
        /// </summary>
        RadTreeView ArchiveEntriesTreeView { get; set; }
        ArchiveFolderEntriesLoadingModes ArchiveFolderSubEntriesLoadingMode { get; }

        TreeViewDragAndDropManager ArchiveTreeDragAndDropManager { get; }

        IBusinessLayer BusinessLayer { get; }

        bool IndependentOfDocumentShowSettingLoadDocuments { get; set; }

        bool IsArchiveFolderSubEntriesViewFocused { get; }

        bool IsLoadingGoToPath { get; }

        bool IsMultiSelectionActive { get; set; }

        FWSord RootFolder { get; }

        ArchiveEntryFolderViewModel RootFolderArchiveEntryViewModel { get; }

        ArchiveEntryDocumentViewModel SelectedArchiveDocument { get; }

        ArchiveEntryViewModel SelectedArchiveEntry { get; }

        ArchiveEntryFolderViewModel SelectedArchiveFolder { get; }

        string SelectedArchivePath { get; }

        IArchiveFolderSubEntriesView SelectedFolderSubEntriesView { get; set; }

        bool ShowDeletedArchiveEntries { get; set; }

        bool ShowDocuments { get; set; }

        /// <summary>
        /// The new modifier hides any same-named member from the base interfaces, so this
        /// declaration, including its setter, is the one callers reach through IArchiveTreeView.
        /// </summary>
        new IUndoRedoActionsHistory UndoRedoActionsHistory { get; set; }

        /// <summary>
        /// Both sets are read-only properties, so callers receive the implementer's instances and
        /// cannot replace them.
        /// </summary>
        OrderedHashSet<ArchiveEntryViewModel> SelectedArchiveEntries { get; }

        OrderedHashSet<ArchiveEntryViewModel> PreviousMarkedSelectedArchiveEntries { get; }

        ArchiveEntryViewModel PreviousSelectedArchiveEntry { get; }

        List<CommandBinding> CommandBindings { get; }

        /// <summary>
        /// The two overloads differ only in the target: a folder view model or an FWSord.
        /// </summary>
        void ApplySortOrderOn(ArchiveFolderSortOrder sortOrder, ArchiveEntryFolderViewModel archiveFolderEntryViewModel);

        void ApplySortOrderOn(ArchiveFolderSortOrder sortOrder, FWSord archiveFolderToApplySortOrderOn);

        void Clear();

        /// <summary>
        /// Two lookups exist: one takes a path string and the other takes an integer id.
        /// </summary>
        ArchiveEntryViewModel GetArchiveEntry(string pathToArchiveEntry);

        ArchiveEntryViewModel GetArchiveEntry(int archiveEntryId);

        void LoadArchiveEntries();

        void Refresh();

        void RefreshArchiveEntry(int archiveEntryId, bool refreshSubEntriesOfArchiveEntry);

        /// <summary>
        /// setFocusOnView defaults to true, so a call without it also moves focus.
        /// </summary>
        void SelectArchiveEntry(ArchiveEntryViewModel archiveEntryToSelect, bool setFocusOnView = true);

        /// <summary>
        /// Takes the CancellationTokenSource itself instead of a token, and returns the args type
        /// used by the GoToArchivePath events.
        /// </summary>
        Task<SelectingArchivePathRoutedEventArgs> SelectArchiveEntryInFolderSubEntriesViewAsync(IdPath pathToDestArchiveFolder, ArchiveEntryViewModel archiveEntryToSelect, CancellationTokenSource cancellationTokenSource, bool setFocusOnView);
        /// <summary>
        /// Uses the custom ArchiveTreeViewEventHandler delegate rather than EventHandler&lt;T&gt;.
        /// </summary>
        event ArchiveTreeViewEventHandler ECDFilesDroped;
        /// <summary>
        /// One method handles both directions: asSelected chooses whether the given entries are
        /// marked or unmarked.
        /// </summary>
        void MarkArchiveEntries(IEnumerable<ArchiveEntryViewModel> entries, bool asSelected);
        void DeselectSelectedArchiveEntries();
    }
}
