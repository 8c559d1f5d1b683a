using System.Windows.Controls;
using System.Windows.Input;

namespace Obsalin.NETClient.Controls.CustomListView.View
{
    /// <summary>
    /// Item of a list view that keeps the multi selection when one of the selected items is pressed
    /// (a drag of all selected items may follow); releasing the button without a drag selects this
    /// item alone.
    /// </summary>
    public class CustomListViewItem : ListViewItem
    {
        private bool _isSelectionDeferred;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var listView = ItemsControl.ItemsControlFromItemContainer(this) as ListView;
            if (IsSelected && listView != null && listView.SelectedItems.Count > 1 && Keyboard.Modifiers == ModifierKeys.None)
            {
                _isSelectionDeferred = true;
                Focus();
                e.Handled = true;
                return;
            }
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (_isSelectionDeferred)
            {
                _isSelectionDeferred = false;
                var listView = ItemsControl.ItemsControlFromItemContainer(this) as ListView;
                if (listView != null)
                {
                    listView.SelectedItems.Clear();
                    IsSelected = true;
                }
            }
            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving the item with the button pressed starts a drag: the selection stays.
            _isSelectionDeferred = false;
            base.OnMouseLeave(e);
        }
    }
}
