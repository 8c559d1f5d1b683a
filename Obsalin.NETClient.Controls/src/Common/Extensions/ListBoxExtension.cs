/*
 * Tells whether a WPF element, such as a click's source, lies inside a ListBoxItem of the given
 * list box rather than elsewhere in the control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class ListBoxExtension
    {
        public static bool IsListBoxItemClicked(this ListBox listBox, DependencyObject dpObject)
        {
            ListBoxItem itemCliecked = null;
            // A null element counts as not being inside an item.
            if (dpObject != null)
            {
                itemCliecked = listBox.ContainerFromElement(dpObject) as ListBoxItem;
            }
            return itemCliecked != null;
        }
    }
}
