/*
 * Holds one record of an archived mail: the source folder name, the mail subject, the destination
 * archive folder name and two times supplied by the caller. All values are set once in the
 * constructor and cannot be changed from outside the class.
 */
using System;

using Obsalin.NETClient.OutlookStoresManagement;

namespace Obsalin.NETClient.OutlookStoresManagement.Common
{
    public class ArchivedMailLogEntry
    {
        public ArchivedMailLogEntry(string mapiFolderName, string archivedMailSubject, string destArchiveFolderName, DateTime mailArchivingTime, DateTime timeStamp)
        {
            MapiFolderName = mapiFolderName;
            ArchiveMailSubject = archivedMailSubject;
            DestinationArchiveFolderName = destArchiveFolderName;
            MailArchivingTime = mailArchivingTime;
            TimeStamp = timeStamp;
        }

        #region public properties

        public string MapiFolderName { get; private set; }
        public string ArchiveMailSubject { get; private set; }
        public string DestinationArchiveFolderName { get; private set; }
        public DateTime MailArchivingTime { get; private set; }
        /// <summary>
        /// Set separately from MailArchivingTime; the class does not check how the two times
        /// relate.
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        #endregion 
    }
}
