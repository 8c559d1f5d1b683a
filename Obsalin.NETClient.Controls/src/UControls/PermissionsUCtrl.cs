using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.UControls
{
    /// <summary>
    /// Edits the ACL lines of an archive entry: one row per user or group, one check box per right.
    /// </summary>
    public class PermissionsUCtrl : UserControl
    {
        private PermissionsManagementViewModel _permissionsManagementViewModel;

        public PermissionsUCtrl()
        {
            var gridView = new GridView();
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Name, DisplayMemberBinding = new Binding("Name") });
            gridView.Columns.Add(CheckBoxColumn(Messages.Read, "CanRead"));
            gridView.Columns.Add(CheckBoxColumn(Messages.Write, "CanWrite"));
            gridView.Columns.Add(CheckBoxColumn(Messages.Delete, "CanDelete"));
            gridView.Columns.Add(CheckBoxColumn(Messages.Edit, "CanEdit"));
            var listView = new ListView { View = gridView };
            listView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("AclItems"));
            listView.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedAclItem"));
            listView.SetBinding(IsEnabledProperty, new Binding("IsReadonly") { Converter = new InverseBooleanConverter() });
            Content = listView;
        }

        public PermissionsManagementViewModel PermissionsManagementViewModel
        {
            get { return _permissionsManagementViewModel; }
            set
            {
                _permissionsManagementViewModel = value;
                DataContext = value;
            }
        }

        private static GridViewColumn CheckBoxColumn(string header, string property)
        {
            var factory = new FrameworkElementFactory(typeof(CheckBox));
            factory.SetBinding(ToggleButton.IsCheckedProperty, new Binding(property) { Mode = BindingMode.TwoWay });
            return new GridViewColumn { Header = header, CellTemplate = new DataTemplate { VisualTree = factory } };
        }

        private sealed class InverseBooleanConverter : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is bool b && b);

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(value is bool b && b);
        }
    }
}
