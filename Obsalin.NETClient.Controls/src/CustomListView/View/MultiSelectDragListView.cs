using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.CustomListView.View
{
    /// <summary>
    /// List view whose multi selection survives a press on one of the selected items, so that all
    /// selected items can be dragged: its items are <see cref="CustomListViewItem"/>s.
    /// </summary>
    public class MultiSelectDragListView : ListView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CustomListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CustomListViewItem;
        }
    }
}
