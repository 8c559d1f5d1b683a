using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Controls.Settings;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.UControls
{
    /// <summary>
    /// Edits which columns of a list view are visible, and in which order: a column moves between
    /// the visible and the hidden list, and up or down within the visible list. Columns that are
    /// always visible can not be hidden.
    /// </summary>
    public class SfgListViewSettingUControl : UserControl
    {
        private readonly ListBox _visibleListBox = new ListBox { DisplayMemberPath = "Header", MinWidth = 180, MinHeight = 200 };
        private readonly ListBox _hiddenListBox = new ListBox { DisplayMemberPath = "Header", MinWidth = 180, MinHeight = 200 };
        private SfgListViewSetting _setting;

        public SfgListViewSettingUControl()
        {
            var buttons = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8) };
            buttons.Children.Add(NewButton(">", (s, e) => Move(_visibleListBox, _hiddenListBox)));
            buttons.Children.Add(NewButton("<", (s, e) => Move(_hiddenListBox, _visibleListBox)));
            buttons.Children.Add(NewButton("\u2191", (s, e) => MoveVisible(-1)));
            buttons.Children.Add(NewButton("\u2193", (s, e) => MoveVisible(1)));

            var grid = new Grid { Margin = new Thickness(8) };
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.Children.Add(WithHeader(Messages.VisibleColumns, _visibleListBox, 0));
            Grid.SetColumn(buttons, 1);
            grid.Children.Add(buttons);
            grid.Children.Add(WithHeader(Messages.HiddenColumns, _hiddenListBox, 2));
            Content = grid;
        }

        /// <summary>
        /// The setting shown; reading it gives the setting with the lists as edited, ordered anew.
        /// </summary>
        public SfgListViewSetting Setting
        {
            get
            {
                if (_setting == null)
                {
                    return null;
                }
                _setting.GridViewColumnSettings.Clear();
                _setting.HiddenColumnsSettings.Clear();
                int order = 0;
                foreach (GridViewColumnSetting column in _visibleListBox.Items)
                {
                    column.Order = order++;
                    _setting.GridViewColumnSettings.Add(column);
                }
                order = 0;
                foreach (GridViewColumnSetting column in _hiddenListBox.Items)
                {
                    column.Order = order++;
                    _setting.HiddenColumnsSettings.Add(column);
                }
                return _setting;
            }
            set
            {
                _setting = value;
                _visibleListBox.Items.Clear();
                _hiddenListBox.Items.Clear();
                if (value == null)
                {
                    return;
                }
                foreach (var column in value.GridViewColumnSettings.OrderBy(c => c.Order))
                {
                    _visibleListBox.Items.Add(column);
                }
                foreach (var column in value.HiddenColumnsSettings.OrderBy(c => c.Order))
                {
                    _hiddenListBox.Items.Add(column);
                }
            }
        }

        private static void Move(ListBox from, ListBox to)
        {
            foreach (GridViewColumnSetting column in from.SelectedItems.Cast<GridViewColumnSetting>().ToList())
            {
                if (IsHiddenList(to) && column is SfgColumnSetting sfg && sfg.AlwaysVisible)
                {
                    continue;
                }
                from.Items.Remove(column);
                to.Items.Add(column);
            }
        }

        private static bool IsHiddenList(ListBox listBox) => listBox.Tag as string == "hidden";

        private void MoveVisible(int offset)
        {
            var column = _visibleListBox.SelectedItem;
            int index = _visibleListBox.SelectedIndex;
            int newIndex = index + offset;
            if (column == null || newIndex < 0 || newIndex >= _visibleListBox.Items.Count)
            {
                return;
            }
            _visibleListBox.Items.RemoveAt(index);
            _visibleListBox.Items.Insert(newIndex, column);
            _visibleListBox.SelectedIndex = newIndex;
        }

        private static Button NewButton(string text, RoutedEventHandler click)
        {
            var button = new Button { Content = text, MinWidth = 32, Margin = new Thickness(0, 2, 0, 2) };
            button.Click += click;
            return button;
        }

        private UIElement WithHeader(string header, ListBox listBox, int column)
        {
            listBox.SelectionMode = SelectionMode.Extended;
            if (listBox == _hiddenListBox)
            {
                listBox.Tag = "hidden";
            }
            var panel = new DockPanel();
            var text = new TextBlock { Text = header };
            DockPanel.SetDock(text, Dock.Top);
            panel.Children.Add(text);
            panel.Children.Add(listBox);
            Grid.SetColumn(panel, column);
            return panel;
        }
    }
}
