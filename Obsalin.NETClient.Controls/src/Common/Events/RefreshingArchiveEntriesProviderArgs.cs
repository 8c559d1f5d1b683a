using System;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Tells an archive entries provider how to refresh.
    /// </summary>
    public class RefreshingArchiveEntriesProviderArgs : EventArgs
    {
        public RefreshingArchiveEntriesProviderArgs(bool refreshSubEntries)
        {
            RefreshSubEntries = refreshSubEntries;
        }

        public bool RefreshSubEntries { get; private set; }
    }
}
