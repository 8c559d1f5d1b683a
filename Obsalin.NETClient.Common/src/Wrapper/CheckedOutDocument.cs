/*
 * Pairs a checked-out FWDocument with its local file path, its source and the folder it sits in.
 * Core and File raise PropertyChanged when set; the other properties are plain and raise nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;

namespace Obsalin.NETClient.Common.Wrapper
{
    /// <summary>
    /// A document checked out into a source: the archive document and its local file.
    /// </summary>
    public class CheckedOutDocument : ICheckedOutDocument
    {
        private FWDocument _core;
        private string _file;

        public event PropertyChangedEventHandler PropertyChanged;

        public FWDocument Core
        {
            get { return _core; }
            set { _core = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The same document seen as an FWSord through ICheckedOutEntry, so a new Core shows
        /// through both views.
        /// </summary>
        FWSord ICheckedOutEntry.Core
        {
            get { return _core; }
        }

        public string File
        {
            get { return _file; }
            set { _file = value; OnPropertyChanged(); }
        }

        public ICheckedOutDocumentsSource ComesFromSource { get; set; }

        public ICheckedOutFolder Parent { get; set; }

        public bool IsAutomaticCheckinAllowed { get; set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            // Writing the field bypasses the Core setter, so Dispose raises no PropertyChanged.
            _core = null;
            ComesFromSource = null;
            // Drops the reference to the parent folder; the folder's own Documents list is left as
            // it is.
            Parent = null;
            IsDisposed = true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
