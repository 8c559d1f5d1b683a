using System;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Carries the files droped on an archive tree view (e.g. ECD links) and the archive entry they were droped on.
    /// </summary>
    public class ArcTreeViewEventArgs : EventArgs
    {
        public ArcTreeViewEventArgs(string[] files, FWSord targetArchiveEntry)
        {
            Files = files;
            TargetArchiveEntry = targetArchiveEntry;
        }

        public string[] Files { get; private set; }

        public FWSord TargetArchiveEntry { get; private set; }
    }
}
