using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using EloixClient.IndexServer;
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.BusinessSolutions.Windows
{
    /// <summary>
    /// Lets the user choose an archive entry below a root folder, as an action's tree selection asks.
    /// </summary>
    public partial class ArchiveEntrySelectionWindow : Window
    {
        private readonly ActionDefinitionSelectTree _selectTree;

        public ArchiveEntrySelectionWindow(FWConnection ixConnection, ActionDefinitionSelectTree selectTree, string root, ActionDefinitionLocale locale)
        {
            InitializeComponent();

            _selectTree = selectTree;
            Title = locale?.TreeDialogTitle ?? Messages.SelectArchiveEntry;
            HeaderText.Text = locale?.TreeDialogHeader;
            OkButton.Content = Messages.Ok;
            CancelButton.Content = Messages.Cancel;

            var rootEntry = ixConnection.Content.GetSord(string.IsNullOrEmpty(root) ? "1" : root);
            var rootNode = new ArchiveEntryNode(ixConnection, rootEntry, selectTree.AreDocumentsSelectable, locale?.TreeDialogRootName) { IsExpanded = true };
            ArchiveTree.ItemsSource = new[] { rootNode };
        }

        public FWSord SelectedArchiveEntry => (ArchiveTree.SelectedItem as ArchiveEntryNode)?.ArchiveEntry;

        private void ArchiveTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var archiveEntry = SelectedArchiveEntry;
            OkButton.IsEnabled = archiveEntry != null
                                 && (archiveEntry.IsDocument() ? _selectTree.AreDocumentsSelectable : _selectTree.AreFoldersSelectable);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }

    /// <summary>
    /// An archive entry in the selection tree; its children are loaded when it is expanded.
    /// </summary>
    public class ArchiveEntryNode : INotifyPropertyChanged
    {
        private readonly FWConnection _ixConnection;
        private readonly bool _showDocuments;
        private bool _isExpanded;
        private bool _areChildrenLoaded;

        public ArchiveEntryNode(FWConnection ixConnection, FWSord archiveEntry, bool showDocuments, string name = null)
        {
            _ixConnection = ixConnection;
            _showDocuments = showDocuments;
            ArchiveEntry = archiveEntry;
            Name = name ?? archiveEntry.Name;
            Children = new ObservableCollection<ArchiveEntryNode>();
            _areChildrenLoaded = archiveEntry.IsDocument();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FWSord ArchiveEntry { get; }

        public string Name { get; }

        public ObservableCollection<ArchiveEntryNode> Children { get; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                if (_isExpanded)
                    LoadChildren();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
            }
        }

        private void LoadChildren()
        {
            if (_areChildrenLoaded)
                return;

            _areChildrenLoaded = true;
            try
            {
                var children = _ixConnection.Content.FindSords(new FindInfo { findChildren = new FindChildren { parentId = ArchiveEntry.Id.ToString() } });
                foreach (var child in children)
                {
                    if (_showDocuments || !child.IsDocument())
                        Children.Add(new ArchiveEntryNode(_ixConnection, child, _showDocuments));
                }
            }
            catch (System.Exception ex)
            {
                this.LogError($"Could not load the entries below '{ArchiveEntry.Name}'.", ex);
            }
        }
    }
}
