/*
 * Writes the side file that marks a local file as belonging to an archive document: the file's
 * path plus ".es8", in INI form with the section GENERAL and the keys OBJID, GUID, DOCID, LOCKID
 * and USER. Es8File reads OBJID and DOCID back; the checkout sources read GUID and LOCKID.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWDownloadManager
    {
        private FWContentInterface ifc;

        public FWDownloadManager(FWContentInterface ifc)
        {
            this.ifc = ifc;
        }

        public string CreateEswFile(string file, string objId)
        {
            return CreateEswFile(file, objId, null);
        }

        /// <summary>
        /// Returns the path of the side file. Without a lock id the entry's current lock is written.
        /// </summary>
        public string CreateEswFile(string file, string objId, string lockId)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new ArgumentNullException("file");
            }
            FWSord sord = ifc.GetSord(objId);
            FWDocument document = sord as FWDocument;
            FWDocVersion version = document?.Version;

            StringBuilder text = new StringBuilder();
            text.AppendLine("[GENERAL]");
            text.AppendLine("OBJID=" + sord.Id.ToString(CultureInfo.InvariantCulture));
            text.AppendLine("GUID=" + sord.Guid);
            if (version != null)
            {
                text.AppendLine("DOCID=" + version.Id.ToString(CultureInfo.InvariantCulture));
            }
            text.AppendLine("LOCKID=" + (lockId ?? sord.LockId.ToString(CultureInfo.InvariantCulture)));
            text.AppendLine("USER=" + ifc.Conn.Session.User.id.ToString(CultureInfo.InvariantCulture));

            string sideFile = file + Common.Constants.ES8_FILE_EXTENSION;
            File.WriteAllText(sideFile, text.ToString());
            return sideFile;
        }
    }
}
