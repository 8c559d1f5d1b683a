using System;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Carries the archive entry view model whose selection or expansion changed.
    /// </summary>
    public class ArchiveEntryViewModelEventArgs : EventArgs
    {
        public ArchiveEntryViewModelEventArgs(ArchiveEntryViewModel archiveEntry)
        {
            ArchiveEntry = archiveEntry;
        }

        public ArchiveEntryViewModel ArchiveEntry { get; private set; }
    }
}
