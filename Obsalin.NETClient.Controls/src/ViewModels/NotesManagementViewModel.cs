using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Data context of a notes management control: the archive entry whose notes it shows.
    /// Only named by the control's interface; no control of this part shows notes.
    /// </summary>
    public class NotesManagementViewModel
    {
        public NotesManagementViewModel(FWSord archiveEntry, IBusinessLayer businessLayer)
        {
            ArchiveEntry = archiveEntry;
            BusinessLayer = businessLayer;
        }

        public FWSord ArchiveEntry { get; }

        public IBusinessLayer BusinessLayer { get; }
    }
}
