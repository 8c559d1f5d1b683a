/*
 * Locates and realizes TreeViewItem containers in a virtualized archive tree. SearchForItem walks
 * a stack of entry ids from the root down, calling GetItemOfSubEntry at each level to expand the
 * parent, build its template and bring the child's index into view so that its container exists.
 * GetTreeViewItem instead searches every container depth-first for a given data item, expanding as
 * it goes and collapsing branches that did not contain it. GetDepth counts TreeViewItem ancestors
 * through GetParent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Panels;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class TreeViewExtension
    {
        /// <summary>
        /// Returns the container of contentOfSubTreeViewItem under parentItemsCtrl, found by the
        /// view model's Index. The items panel must be a VirtualizingStackPanelEx, whose
        /// BringIntoView realizes that index before ContainerFromIndex is asked for it.
        /// </summary>
        public static TreeViewItem GetItemOfSubEntry(
            this TreeView archiveTree, ItemsControl parentItemsCtrl,
            ArchiveEntryViewModel contentOfSubTreeViewItem)
        {
            if (parentItemsCtrl == null)
            {
                throw new ArgumentNullException("parentItemsCtrl");
            }
            if (contentOfSubTreeViewItem == null)
            {
                return null;
            }
            
            // Brings the UI item in line with a folder view model that is already expanded, since
            // a collapsed item has no generated children to return.
            if ((parentItemsCtrl is TreeViewItem) &&
                (parentItemsCtrl.DataContext is ArchiveEntryFolderViewModel) &&
                ((ArchiveEntryFolderViewModel) parentItemsCtrl.DataContext).IsExpanded &&
                !((TreeViewItem) parentItemsCtrl).IsExpanded)
            {
                ((TreeViewItem) parentItemsCtrl).IsExpanded = true;
            }

            // Applying the templates builds the visual tree now, so the ItemsHost part and its
            // panel can be found without waiting for layout.
            parentItemsCtrl.ApplyTemplate();
            var itemsPresenter =
                parentItemsCtrl.Template.FindName("ItemsHost", parentItemsCtrl) as ItemsPresenter;
            // Falls back to a visual-tree search when the template has no part named ItemsHost.
            if (itemsPresenter == null)
            {
                itemsPresenter = VisualTreeHelperEx.FindVisualChild<ItemsPresenter>(parentItemsCtrl);
            }
            itemsPresenter.ApplyTemplate();
            var objVirtualizingStackPanelEx = VisualTreeHelper.GetChild(itemsPresenter, 0) as Panel;
            var uiElements = objVirtualizingStackPanelEx.Children;
            (objVirtualizingStackPanelEx as VirtualizingStackPanelEx).BringIntoView(
                contentOfSubTreeViewItem.Index);
            return parentItemsCtrl.ItemContainerGenerator.ContainerFromIndex(
                contentOfSubTreeViewItem.Index) as TreeViewItem;
        }

        /// <summary>
        /// pathToEntryToFind holds entry ids with the outermost on top; the stack is popped until
        /// empty. Example: top-to-bottom [root id, 17, 42] returns the container of entry 42 inside
        /// 17 inside the root.
        /// </summary>
        public static TreeViewItem SearchForItem(
            this TreeView archiveTree, ArchiveEntryViewModel archiveRootFolder,
            Stack<int> pathToEntryToFind)
        {
            if (archiveRootFolder == null)
            {
                throw new ArgumentNullException("archiveRootFolder");
            }
            if (archiveRootFolder.Core == null)
            {
                throw new ArgumentException("Core missing for the archive root folder.");
            }
            if (pathToEntryToFind == null || pathToEntryToFind.Count == 0)
            {
                return null;
            }
            var currentContent = archiveRootFolder;
            ItemsControl parentItemsCtrl = archiveTree;
            while (pathToEntryToFind.Count != 0)
            {
                int entryIdToFind = pathToEntryToFind.Pop();
                // The root id resets to the root view model; any other id is looked up among the
                // current folder's sub-entries, which requires the current entry to be a folder.
                if (entryIdToFind == archiveRootFolder.Core.Id)
                {
                    currentContent = archiveRootFolder;
                }
                else
                {
                    currentContent =
                        ((ArchiveEntryFolderViewModel) currentContent).GetSubEntry(
                            entryIdToFind);
                }
                // Each level's container becomes the parent for the next id, and a missing
                // container at any level ends the search with null.
                parentItemsCtrl = GetItemOfSubEntry(archiveTree, parentItemsCtrl, currentContent);
                if (parentItemsCtrl == null)
                {
                    return null;
                }
            }
            return parentItemsCtrl as TreeViewItem;
        }

        /// <summary>
        /// Counts TreeViewItem ancestors recursively, so a top-level item has depth 0 and its child
        /// has depth 1; the while loop returns on its first pass and acts as an if.
        /// </summary>
        public static int GetDepth(this TreeViewItem item)
        {
            TreeViewItem parent;

            while ((parent = GetParent(item)) != null)
            {
                int depth = GetDepth(parent) + 1;
                return depth;
            }

            return 0;
        }

        /// <summary>
        /// Depth-first search for the container whose DataContext is the same object as item,
        /// compared by reference; returns null when no container matches.
        /// </summary>
        public static TreeViewItem GetTreeViewItem(this ItemsControl container, object item)
        {
            if (container != null)
            {
                if (container.DataContext == item)
                {
                    return container as TreeViewItem;
                }

                // Expand the current container
                if ((container is TreeViewItem) && !((TreeViewItem) container).IsExpanded)
                {
                    container.SetValue(TreeViewItem.IsExpandedProperty, true);
                }

                container.ApplyTemplate();
                var itemsPresenter =
                    (ItemsPresenter) container.Template.FindName("ItemsHost", container);
                if (itemsPresenter != null)
                {
                    itemsPresenter.ApplyTemplate();
                }
                else
                {
                    itemsPresenter = VisualTreeHelperEx.FindVisualChild<ItemsPresenter>(container);
                    if (itemsPresenter == null)
                    {
                        // Forcing a layout pass creates the template's visuals when neither the
                        // named part nor a presenter exists yet.
                        container.UpdateLayout();

                        itemsPresenter = VisualTreeHelperEx.FindVisualChild<ItemsPresenter>(container);
                    }
                }

                var itemsHostPanel = (Panel) VisualTreeHelper.GetChild(itemsPresenter, 0);

                UIElementCollection uiElements = itemsHostPanel.Children;

                for (int i = 0, count = container.Items.Count; i < count; i++)
                {
                    var subContainer =
                        (TreeViewItem) container.ItemContainerGenerator.ContainerFromIndex(i);

                    // Bringing each child into view lets a virtualizing panel realize the
                    // containers that follow; children without a container are skipped.
                    subContainer?.BringIntoView();

                    if (subContainer != null)
                    {
                        TreeViewItem resultContainer = GetTreeViewItem(subContainer, item);
                        if (resultContainer != null)
                        {
                            return resultContainer;
                        }
                        // Branches that did not contain the item are collapsed again, so the
                        // search does not leave them expanded.
                        subContainer.IsExpanded = false;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Climbs the visual tree to the nearest TreeViewItem or TreeView and returns null when the
        /// TreeView comes first, which marks a top-level item; the item must sit inside a TreeView.
        /// </summary>
        private static TreeViewItem GetParent(TreeViewItem item)
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(item);
            while (!(parentObject is TreeViewItem) && !(parentObject is TreeView))
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
            }

            return parentObject as TreeViewItem;
        }
    }
}
