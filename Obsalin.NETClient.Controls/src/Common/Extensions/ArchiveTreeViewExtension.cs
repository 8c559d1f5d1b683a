using System.Windows.Controls;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class ArchiveTreeViewExtension
    {
        /// <summary>
        /// Finds the tree item that shows the given archive entry in the tree of the archive tree view (following its path from the root).
        /// </summary>
        public static TreeViewItem SearchForItem(this IArchiveTreeView archiveTreeView, ArchiveEntryViewModel archiveEntry)
        {
            if (archiveTreeView == null || archiveTreeView.ArchiveEntriesTreeView == null || archiveEntry == null)
            {
                return null;
            }

            return archiveTreeView.ArchiveEntriesTreeView.SearchForItem(archiveTreeView.RootFolderArchiveEntryViewModel, archiveEntry.GetPathToEntryWithSectionIds());
        }
    }
}
