using System;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Tells that the selection of archive entries changed in a provider.
    /// </summary>
    public class ArchiveEntriesSelectionEventArgs : EventArgs
    {
        public ArchiveEntriesSelectionEventArgs(IArchiveEntriesProvider providerOfWithSelectedArchiveEntries)
        {
            ProviderOfWithSelectedArchiveEntries = providerOfWithSelectedArchiveEntries;
        }

        public IArchiveEntriesProvider ProviderOfWithSelectedArchiveEntries { get; private set; }
    }
}
