/*
 * Stores an FWDocument as Core with the kind and time of its last access. File and Refresh pass
 * through to Core and do nothing harmful while Core is null. Dispose only drops Core and sets
 * IsDisposed.
 */
using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Documents;

namespace Obsalin.NETClient.Common.Wrapper
{
    /// <summary>
    /// A recently used archive document with the time and kind of the last access.
    /// </summary>
    public class ArchiveDocument : ILastAccessedDocument
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public FWDocument Core { get; set; }
        public DocumentAction LastActionOnDocument { get; set; }
        public DateTime LastAccessTime { get; set; }
        public bool IsDisposed { get; private set; }

        public string File
        {
            get { return Core?.LocalFile; }
        }

        public void Refresh()
        {
            Core?.Refresh();
            // A null property name tells bound views that every property may have changed after
            // the refresh.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        public void Dispose()
        {
            Core = null;
            IsDisposed = true;
        }
    }
}
