/*
 * Holds the data of an ecd link file: its file name, the archive entry's id and guid, link guids,
 * and the archive and profile names. Only the file name can change after construction.
 */
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Data of an ecd link file pointing to an archive entry.
    /// </summary>
    public class ECDFile
    {
        public ECDFile(string ecdLinkFileName, string objId, string objGuid, List<string> linkGuids, string archiveName, string profileName)
        {
            this.ECDLinkFileName = ecdLinkFileName;
            this.ObjId = objId;
            this.ObjGuid = objGuid;
            // The caller's list is kept by reference, so later changes to it show through
            // LinkGuids.
            this.LinkGuids = linkGuids;
            this.ArchiveName = archiveName;
            this.ProfileName = profileName;
        }

        public string ECDLinkFileName { get; set; }
        public string ObjId { get; private set; }
        public string ObjGuid { get; private set; }
        public List<string> LinkGuids { get; private set; }
        public string ArchiveName { get; private set; }
        public string ProfileName { get; private set; }
    }
}
