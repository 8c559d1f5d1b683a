using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Obsalin.NETClient.Controls.ViewModels.ArchiveViews;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Lists the archive views of the user; user defined views can be renamed and deleted. OK stores the changes.
    /// </summary>
    public class ViewManagementWindow : Window
    {
        public ViewManagementWindow()
        {
            Title = Messages.ManageViews;
            Width = 400;
            Height = 350;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = CreateContent();
        }

        public new ViewManagementViewModel DataContext
        {
            get { return base.DataContext as ViewManagementViewModel; }
            set { base.DataContext = value; }
        }

        /// <summary>
        /// Asks for the name of an archive view; returns null if canceled.
        /// </summary>
        internal static string AskForViewName(string title, string name, Func<string, bool> isNameValid)
        {
            var window = new Window
            {
                Title = title,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current?.Windows.Count > 0 ? Application.Current.MainWindow : null
            };

            var textBox = new TextBox { Text = name, Width = 300, Margin = new Thickness(0, 4, 0, 8) };
            var buttons = DialogContent.CreateOkCancelButtons(window, () => isNameValid(textBox.Text));

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = Messages.Name });
            panel.Children.Add(textBox);
            panel.Children.Add(buttons);
            window.Content = panel;
            window.Loaded += (s, e) => textBox.Focus();

            return window.ShowDialog() == true ? textBox.Text.Trim() : null;
        }

        private UIElement CreateContent()
        {
            var list = new ListBox { DisplayMemberPath = nameof(ArchiveViewViewModel.Name), Margin = new Thickness(0, 0, 0, 8) };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ViewManagementViewModel.ArchiveViews)));
            list.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(ViewManagementViewModel.SelectedView)) { Mode = BindingMode.TwoWay });
            list.MouseDoubleClick += (s, e) => DataContext?.EditArchiveViewDialog(DataContext.SelectedView);

            var edit = new Button { Content = Messages.Edit, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            edit.Click += (s, e) => DataContext?.EditArchiveViewDialog(DataContext.SelectedView);
            var delete = new Button { Content = Messages.Delete, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            delete.Click += (s, e) => DataContext?.DeleteArchiveView(DataContext.SelectedView);
            var buttons = DialogContent.CreateOkCancelButtons(this, () =>
            {
                DataContext?.SaveChanges();
                return true;
            });
            buttons.Children.Insert(0, delete);
            buttons.Children.Insert(0, edit);

            var root = DialogContent.CreateLayout(null, list, buttons);
            return root;
        }
    }
}
