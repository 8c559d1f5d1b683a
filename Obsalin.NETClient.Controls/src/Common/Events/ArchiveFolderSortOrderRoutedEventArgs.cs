using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Carries the sort order chosen for an archive folder.
    /// </summary>
    public class ArchiveFolderSortOrderRoutedEventArgs : RoutedEventArgs
    {
        public ArchiveFolderSortOrderRoutedEventArgs(ArchiveFolderSortOrder newArchiveFolderSortOrder)
        {
            NewArchiveFolderSortOrder = newArchiveFolderSortOrder;
        }

        public ArchiveFolderSortOrder NewArchiveFolderSortOrder { get; private set; }
    }
}
