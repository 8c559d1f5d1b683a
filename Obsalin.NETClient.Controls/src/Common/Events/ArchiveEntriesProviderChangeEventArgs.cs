using System;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Tells that the selected archive entries provider is about to change.
    /// </summary>
    public class ArchiveEntriesProviderChangeEventArgs : EventArgs
    {
        public ArchiveEntriesProviderChangeEventArgs(IArchiveEntriesProvider oldProvider, IArchiveEntriesProvider newProvider)
        {
            OldProvider = oldProvider;
            NewProvider = newProvider;
        }

        public IArchiveEntriesProvider OldProvider { get; private set; }

        public IArchiveEntriesProvider NewProvider { get; private set; }
    }
}
