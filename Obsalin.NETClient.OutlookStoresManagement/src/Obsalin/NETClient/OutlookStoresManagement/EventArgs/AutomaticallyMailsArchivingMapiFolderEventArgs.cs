/*
 * Names the Outlook folder and the archive folder of an automatic mails archiving that was
 * activated, deactivated, started or stopped.
 */
namespace Obsalin.NETClient.OutlookStoresManagement.EventArgs
{
    public class AutomaticallyMailsArchivingMapiFolderEventArgs : System.EventArgs
    {
        public AutomaticallyMailsArchivingMapiFolderEventArgs(string mapiFolderEntryId, int archiveFolderId)
        {
            MapiFolderEntryId = mapiFolderEntryId;
            ArchiveFolderId = archiveFolderId;
        }

        public string MapiFolderEntryId { get; private set; }
        public int ArchiveFolderId { get; private set; }
    }
}
