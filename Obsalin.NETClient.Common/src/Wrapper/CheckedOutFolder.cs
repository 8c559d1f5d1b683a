/*
 * Pairs a checked-out FWFolder with its directory path, source and the documents checked out in
 * it. The PropertyChanged event is declared but nothing in the class raises it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Interfaces.Documents.Sources;

namespace Obsalin.NETClient.Common.Wrapper
{
    /// <summary>
    /// A folder checked out into a source (a sub directory) with the documents checked out in it.
    /// </summary>
    public class CheckedOutFolder : ICheckedOutFolder
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public FWFolder Core { get; set; }

        /// <summary>
        /// The same folder seen as an FWSord through ICheckedOutEntry.
        /// </summary>
        FWSord ICheckedOutEntry.Core
        {
            get { return Core; }
        }

        public string Path { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add without a null check unless a setter
        /// replaces it.
        /// </summary>
        public IList<ICheckedOutDocument> Documents { get; set; } = new List<ICheckedOutDocument>();

        public ICheckedOutDocumentsSource ComesFromSource { get; set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Core = null;
            // Documents is not cleared, so the documents keep their own references.
            ComesFromSource = null;
            IsDisposed = true;
        }
    }
}
