// Stand-in for Telerik's RadTreeView / RadTreeViewItem: plain WPF tree view whose item containers are RadTreeViewItems.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTreeViewItem;
    }

    public class RadTreeViewItem : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride() => new RadTreeViewItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTreeViewItem;
    }
}
