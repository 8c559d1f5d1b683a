using System.Windows;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Carries the archive entry that was clicked or double clicked.
    /// </summary>
    public class ArchiveEntryRoutedEventArgs : RoutedEventArgs
    {
        public ArchiveEntryRoutedEventArgs(FWSord archiveEntry)
        {
            ArchiveEntry = archiveEntry;
        }

        public FWSord ArchiveEntry { get; private set; }
    }
}
