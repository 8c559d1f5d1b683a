/*
 * Tree node for a document entry: it keeps no state beyond the base node and answers IsDocument
 * with true.
 */
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Interfaces;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveTree
{
    /// <summary>
    /// A document of the archive tree.
    /// </summary>
    public class ArchiveEntryDocumentViewModel : ArchiveEntryViewModel
    {
        public ArchiveEntryDocumentViewModel(FWSord core, ArchiveEntryFolderViewModel parent, IArchiveEntriesCommonBase owner)
            : base(core, parent, owner)
        {
        }

        /// <summary>
        /// Null when the wrapped entry is not an FWDocument.
        /// </summary>
        public FWDocument Document => base.Core as FWDocument;

        public override bool IsDocument => true;
    }
}
