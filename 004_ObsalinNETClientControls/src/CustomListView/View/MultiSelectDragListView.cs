using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.CustomListView.View
{
    /// <summary>
    /// List view whose multi selection survives a press on one of the selected items, so that all
    /// selected items can be dragged. The press selects the single item only when the button is
    /// released without a drag.
    /// </summary>
    public class MultiSelectDragListView : ListView
    {
        private ListViewItem pressedSelectedItem;

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            pressedSelectedItem = null;
            var item = GetItemAt(e.OriginalSource as DependencyObject);
            if (item != null && item.IsSelected && SelectedItems.Count > 1 && Keyboard.Modifiers == ModifierKeys.None)
            {
                pressedSelectedItem = item;
                item.Focus();
                e.Handled = true;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (pressedSelectedItem != null && GetItemAt(e.OriginalSource as DependencyObject) == pressedSelectedItem)
            {
                var item = ItemContainerGenerator.ItemFromContainer(pressedSelectedItem);
                SelectedItems.Clear();
                SelectedItem = item;
            }
            pressedSelectedItem = null;
            base.OnPreviewMouseLeftButtonUp(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            pressedSelectedItem = null;
            base.OnMouseLeave(e);
        }

        private ListViewItem GetItemAt(DependencyObject element)
        {
            while (element != null && !(element is ListViewItem))
            {
                if (element == this)
                    return null;
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element as ListViewItem;
        }
    }
}
