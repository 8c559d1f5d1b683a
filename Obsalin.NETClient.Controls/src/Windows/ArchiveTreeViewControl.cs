using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Telerik.Windows.Controls;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Tree of the archive entries of an archive tree view model; folders load their sub entries
    /// when expanded. Selecting an entry raises Selected, a double click ArchiveEntryDoubleClicked.
    /// </summary>
    public class ArchiveTreeViewControl : UserControl
    {
        private readonly RadTreeView _treeView;
        private IArchiveTreeView _archiveTreeViewModel;

        public ArchiveTreeViewControl()
        {
            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            var template = new HierarchicalDataTemplate(typeof(ArchiveEntryViewModel)) { VisualTree = name, ItemsSource = new Binding("SubEntries") };

            var itemStyle = new Style(typeof(RadTreeViewItem));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay }));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay }));

            _treeView = new RadTreeView { ItemTemplate = template, ItemContainerStyle = itemStyle };
            _treeView.SelectedItemChanged += TreeView_SelectedItemChanged;
            _treeView.MouseDoubleClick += TreeView_MouseDoubleClick;
            Content = _treeView;
        }

        public event EventHandler<ArchiveEntriesProviderRoutedEventArgs> Selected;

        public event EventHandler<ArchiveEntryRoutedEventArgs> ArchiveEntryDoubleClicked;

        public IArchiveTreeView ArchiveTreeViewModel
        {
            get { return _archiveTreeViewModel; }
            set
            {
                _archiveTreeViewModel = value;
                if (value != null)
                {
                    value.ArchiveEntriesTreeView = _treeView;
                }
                _treeView.ItemsSource = value?.ArchiveEntries;
            }
        }

        public ObservableCollection<FWSord> GetSelectedSords()
        {
            var result = new ObservableCollection<FWSord>();
            if (_treeView.SelectedItem is ArchiveEntryViewModel entry)
            {
                result.Add(entry.Core);
            }
            return result;
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_archiveTreeViewModel != null && e.NewValue is ArchiveEntryViewModel entry)
            {
                _archiveTreeViewModel.SelectArchiveEntry(entry, false);
            }
            Selected?.Invoke(this, new ArchiveEntriesProviderRoutedEventArgs(_archiveTreeViewModel));
        }

        private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_treeView.SelectedItem is ArchiveEntryDocumentViewModel document)
            {
                ArchiveEntryDoubleClicked?.Invoke(this, new ArchiveEntryRoutedEventArgs(document.Core));
            }
        }
    }
}
