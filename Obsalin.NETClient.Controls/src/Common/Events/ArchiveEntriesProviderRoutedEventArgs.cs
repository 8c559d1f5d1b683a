using System.Windows;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Tells that an archive entries provider was selected or has imported a document.
    /// </summary>
    public class ArchiveEntriesProviderRoutedEventArgs : RoutedEventArgs
    {
        public ArchiveEntriesProviderRoutedEventArgs(IArchiveEntriesProvider archiveEntriesProvider)
        {
            ArchiveEntriesProvider = archiveEntriesProvider;
        }

        public IArchiveEntriesProvider ArchiveEntriesProvider { get; private set; }
    }
}
