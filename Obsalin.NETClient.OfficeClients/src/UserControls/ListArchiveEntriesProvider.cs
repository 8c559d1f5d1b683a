/*
 * Adapts a WPF ListView, whose items may be archive entries, checked-out entries or archive
 * documents, to the provider interface that the archive management reads selections from. The
 * constructor hooks three list events: selection change, preview mouse-down and double click.
 * These are passed on as ArchiveEntriesSelectionChanged, Selected and ArchiveEntryDoubleClicked,
 * and Dispose removes the same three handlers. SordOf is the single mapping from a list item to
 * its entry; the selection, GoTo and double-click paths all use it and skip items it cannot map.
 * Refresh only calls back to the owner's action.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Wrapper;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.View;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// The archive entries of a list view (checked-out documents, last used documents, search results) as the
    /// archive management's functions read them: its items are archive entries, checked-out entries or archive
    /// documents, and selecting or double clicking one is told on.
    /// </summary>
    public class ListArchiveEntriesProvider : IArchiveEntriesProvider
    {
        /// <summary>
        /// The list whose items and selection are read; its three event subscriptions stay in place
        /// until Dispose.
        /// </summary>
        private readonly ListView _listView;
        /// <summary>
        /// The owner's reload action, run by Refresh; when it is null, Refresh does nothing.
        /// </summary>
        private readonly Action _refresh;

        /// <summary>
        /// The list's events are hooked at once, so only Dispose detaches this provider from a list
        /// that outlives it.
        /// </summary>
        public ListArchiveEntriesProvider(ListView listView, ApplicationSections itemsOfSection, Action refresh)
        {
            _listView = listView;
            _refresh = refresh;
            ItemsOfSection = itemsOfSection;
            listView.SelectionChanged += ListView_SelectionChanged;
            listView.PreviewMouseDown += ListView_PreviewMouseDown;
            listView.MouseDoubleClick += ListView_MouseDoubleClick;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ArchiveEntriesProviderRoutedEventArgs> Selected;
        public event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChanged;
        public event EventHandler<ArchiveEntryRoutedEventArgs> ArchiveEntryDoubleClicked;
        // a list imports no documents
        public event EventHandler<ArchiveEntriesProviderRoutedEventArgs> DocumentImported { add { } remove { } }

        /// <summary>
        /// Set by Dispose, which also raises PropertyChanged for it.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public ApplicationSections ItemsOfSection { get; }

        /// <summary>
        /// The control of the presentation layer that shows the list.
        /// </summary>
        public IPresentationLayerControl PresentationLayerControl
        {
            get
            {
                DependencyObject element = _listView;
                // Recomputed on each read by walking up from the list. The logical parent comes
                // first, and the visual parent is used for elements outside the logical tree. The
                // walk stops at the first element implementing the interface, or gives null when
                // it runs out of parents.
                while (element != null && !(element is IPresentationLayerControl))
                {
                    element = LogicalTreeHelper.GetParent(element) ?? (element is Visual ? VisualTreeHelper.GetParent(element) : null);
                }

                return element as IPresentationLayerControl;
            }
        }

        public static FWSord SordOf(object item)
        {
            // The three item kinds are tried in order: an FWSord item is returned as it is, and
            // the other two give their Core. Any other item, or null, gives null.
            return item as FWSord ?? (item as ICheckedOutEntry)?.Core ?? (item as ArchiveDocument)?.Core;
        }

        public FWSord GetFolderOf(FWSord sord)
        {
            // A folder is its own folder; any other entry is looked up by its ParentId through its
            // connection's content. A null entry gives null.
            return sord is FWFolder ? sord : sord?.Conn.Content.GetFolder(sord.ParentId);
        }

        public void Refresh(RefreshingArchiveEntriesProviderArgs args)
        {
            // The arguments are ignored; the owner's action does the whole reload.
            _refresh?.Invoke();
        }

        public ObservableCollection<FWSord> GetSelectedSords()
        {
            // Selected items that map to no entry are dropped, so the result can be shorter than
            // the list's selection.
            return new ObservableCollection<FWSord>(_listView.SelectedItems.Cast<object>().Select(SordOf).Where(s => s != null));
        }

        public IReadOnlyList<IdPath> GetSelectedPaths()
        {
            // Each path is the one parsed from the entry's first reference path, with the entry's
            // id appended. For example, an entry with id 12 and no reference paths gives a path of
            // only 12.
            return GetSelectedSords().Select(s => s.RefPaths.Length > 0 ? IdPath.FromArcPath(s.RefPaths[0]).Append(s.Id) : new IdPath(s.Id)).ToList();
        }

        public bool GoTo(GoToRequest request)
        {
            // The request's entry id is used when it has an entry, and the path's EntryId
            // otherwise. Only the list's current items are searched, matched by id.
            int id = request.Sord?.Id ?? request.Path.EntryId;
            var item = _listView.Items.Cast<object>().FirstOrDefault(i => SordOf(i)?.Id == id);
            if (item == null)
            {
                // When no item matches, the selection stays as it was.
                return false;
            }

            // A changed selection raises the list's SelectionChanged and so
            // ArchiveEntriesSelectionChanged.
            _listView.SelectedItem = item;
            _listView.ScrollIntoView(item);
            return true;
        }

        /// <summary>
        /// Tells that this provider was selected, so that the archive management's functions work on its entries.
        /// </summary>
        public void RaiseSelected()
        {
            Selected?.Invoke(this, new ArchiveEntriesProviderRoutedEventArgs(this));
        }

        public void Dispose()
        {
            // Removes exactly the handlers the constructor added.
            _listView.SelectionChanged -= ListView_SelectionChanged;
            _listView.PreviewMouseDown -= ListView_PreviewMouseDown;
            _listView.MouseDoubleClick -= ListView_MouseDoubleClick;
            IsDisposed = true;
            // Listeners of IsDisposed learn of it here; this provider's own events keep their
            // subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsDisposed)));
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ArchiveEntriesSelectionChanged?.Invoke(this, new ArchiveEntriesSelectionEventArgs(this));
        }

        private void ListView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse button pressed in the list marks this provider as selected before the list
            // handles the press, so before the selection change the click may cause.
            RaiseSelected();
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Takes the selected item, not the element under the pointer; with no selection, or an
            // item that maps to no entry, nothing is raised.
            var sord = SordOf(_listView.SelectedItem);
            if (sord != null)
            {
                ArchiveEntryDoubleClicked?.Invoke(this, new ArchiveEntryRoutedEventArgs(sord));
            }
        }
    }
}
