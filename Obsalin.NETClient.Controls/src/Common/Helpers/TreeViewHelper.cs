using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    public static class TreeViewHelper
    {
        /// <summary>
        ///     Checks if the visual or one of his parents was clicked outside of a TreeViewItem's expander.
        ///     For example, a click on an image inside a TreeViewItem does count.
        /// </summary>
        /// <param name="visual">Visual where (parent) the expander button will be searched</param>
        /// <param name="doEvents">Do Events for Dispatcher</param>
        /// <returns>True if a visual without a parental TreeViewItem's "Expander" button was clicked.</returns>
        public static bool IsTreeViewItemWithoutExpanderClicked(Visual visual, bool doEvents = true)
        {
            if (visual == null)
            {
                throw new ArgumentNullException("visual");
            }
            // Check if there is a RadTreeViewItem at least
            var radItem = VisualTreeHelperEx.FindVisualParent<RadTreeViewItem>(visual);
            if (radItem != null)
            {
                // Check if a toggle button exists..
                var toggleButton = VisualTreeHelperEx.FindVisualParent<ToggleButton>(visual, radItem);
                return toggleButton == null;
            }
            // Or go with default ButtonBase, if no telerik item is the source
            var buttonBase = VisualTreeHelperEx.FindVisualParent<ButtonBase>(visual);
            TreeViewItem parent = null;
            if (buttonBase == null || !string.Equals(buttonBase.Name, "ExpanderButton"))
            {
                parent = VisualTreeHelperEx.GetTreeViewItemFromElement(visual, doEvents);
            }
            return parent != null;
        }
    }
}
