using System;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Raised when copied archive entries have been pasted into a folder.
    /// </summary>
    public class ArchiveEntryPasteEventArgs : EventArgs
    {
        public ArchiveEntryPasteEventArgs(FWFolder destinationFolder)
        {
            DestinationFolder = destinationFolder;
        }

        public FWFolder DestinationFolder { get; private set; }
    }
}
