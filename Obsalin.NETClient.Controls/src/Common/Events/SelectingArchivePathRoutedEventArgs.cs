using System.Windows;
using Obsalin.NETClient.Common.Helpers.Archive;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Tells about the selecting of an archive path (go to): the path and whether it could be selected.
    /// </summary>
    public class SelectingArchivePathRoutedEventArgs : RoutedEventArgs
    {
        public SelectingArchivePathRoutedEventArgs(IdPath archivePath, bool isSelected)
        {
            ArchivePath = archivePath;
            IsSelected = isSelected;
        }

        public IdPath ArchivePath { get; private set; }

        public bool IsSelected { get; private set; }
    }
}
