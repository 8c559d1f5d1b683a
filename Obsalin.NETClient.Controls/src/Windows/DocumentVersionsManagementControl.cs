using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Shows the versions of a <see cref="DocumentVersionsManagementViewModel"/> with the actions on the selected one.
    /// </summary>
    public class DocumentVersionsManagementControl : UserControl
    {
        private DocumentVersionsManagementViewModel _documentVersionsManagementViewModel;

        public DocumentVersionsManagementViewModel DocumentVersionsManagementViewModel
        {
            get { return _documentVersionsManagementViewModel; }
            set
            {
                _documentVersionsManagementViewModel = value;
                DataContext = value;
                Content = value != null ? CreateContent(value) : null;
            }
        }

        private static UIElement CreateContent(DocumentVersionsManagementViewModel viewModel)
        {
            var gridView = new GridView();
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Version, DisplayMemberBinding = new Binding(nameof(FWDocVersion.Version)), Width = 80 });
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Comment, DisplayMemberBinding = new Binding(nameof(FWDocVersion.Comment)), Width = 220 });
            gridView.Columns.Add(new GridViewColumn { Header = Messages.WorkVersion, DisplayMemberBinding = new Binding(nameof(FWDocVersion.WorkVersion)), Width = 80 });
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Not_Deleteable_Milestone_Version, DisplayMemberBinding = new Binding(nameof(FWDocVersion.Milestone)), Width = 80 });

            var list = new ListView { View = gridView, ItemsSource = viewModel.Versions, Margin = new Thickness(0, 0, 0, 8) };
            list.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(nameof(DocumentVersionsManagementViewModel.SelectedVersion)) { Mode = BindingMode.TwoWay });
            list.MouseDoubleClick += (s, e) => viewModel.OpenSelectedVersion();

            var versionTextBox = new TextBox { Width = 80, Margin = new Thickness(0, 0, 8, 0), IsEnabled = !viewModel.IsReadOnly };
            versionTextBox.SetBinding(TextBox.TextProperty, new Binding(nameof(DocumentVersionsManagementViewModel.SelectedVersion) + "." + nameof(FWDocVersion.Version)) { Mode = BindingMode.OneWay });
            var commentTextBox = new TextBox { Width = 220, Margin = new Thickness(0, 0, 8, 0), IsEnabled = !viewModel.IsReadOnly };
            commentTextBox.SetBinding(TextBox.TextProperty, new Binding(nameof(DocumentVersionsManagementViewModel.SelectedVersion) + "." + nameof(FWDocVersion.Comment)) { Mode = BindingMode.OneWay });

            var open = new Button { Content = Messages.Open, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            open.Click += (s, e) => viewModel.OpenSelectedVersion();
            var change = new Button { Content = Messages.Edit, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0), IsEnabled = !viewModel.IsReadOnly };
            change.Click += (s, e) =>
            {
                viewModel.ChangeSelectedVersion(versionTextBox.Text, commentTextBox.Text);
                list.Items.Refresh();
            };
            var workVersion = new Button { Content = Messages.WorkVersion, MinWidth = 75, IsEnabled = !viewModel.IsReadOnly };
            workVersion.Click += (s, e) =>
            {
                viewModel.SetSelectedVersionAsWorkVersion();
                list.Items.Refresh();
            };

            var actions = new StackPanel { Orientation = Orientation.Horizontal };
            actions.Children.Add(versionTextBox);
            actions.Children.Add(commentTextBox);
            actions.Children.Add(change);
            actions.Children.Add(open);
            actions.Children.Add(workVersion);

            var root = new DockPanel();
            DockPanel.SetDock(actions, Dock.Bottom);
            root.Children.Add(actions);
            root.Children.Add(list);
            return root;
        }
    }
}
