using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Shows the file system as a tree with a check box on each entry (<see cref="FileSystemExplorerViewModel"/>).
    /// </summary>
    public class FileSystemExplorerControl : UserControl, IFileSystemEntriesrView
    {
        private FileSystemExplorerViewModel _fileSystemExplorerViewModel;

        public FileSystemExplorerControl()
        {
            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(FileSystemEntryViewModel.IsChecked)) { Mode = BindingMode.TwoWay });
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding(nameof(FileSystemEntryViewModel.Name)));

            var itemStyle = new Style(typeof(TreeViewItem));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding(nameof(FileSystemEntryViewModel.IsExpanded)) { Mode = BindingMode.TwoWay }));

            SystemEntriesTreeView = new TreeView
            {
                ItemTemplate = new HierarchicalDataTemplate(typeof(FileSystemEntryViewModel))
                {
                    ItemsSource = new Binding(nameof(FileSystemEntryViewModel.SubEntries)),
                    VisualTree = checkBox
                },
                ItemContainerStyle = itemStyle
            };
            Content = SystemEntriesTreeView;
        }

        public TreeView SystemEntriesTreeView { get; private set; }

        public FileSystemExplorerViewModel FileSystemExplorerViewModel
        {
            get { return _fileSystemExplorerViewModel; }
            set
            {
                _fileSystemExplorerViewModel = value;
                DataContext = value;
                SystemEntriesTreeView.ItemsSource = value != null ? value.RootEntries : null;
            }
        }
    }
}
