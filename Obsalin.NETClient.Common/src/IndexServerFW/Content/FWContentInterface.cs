/*
 * The content functions of a connection: reading, locking and creating archive entries, the root
 * folder, searches, and moving document files between the server and local files. Entries are read
 * with their document part, so documents come with their versions. The access modes decide the
 * lock that is taken; the Try functions give null where the server refuses, unless MustExist is set.
 */
using System;
using System.Globalization;
using byps;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Utils;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWContentInterface
    {
        private FWFolder _rootFolder;

        public FWContentInterface(FWConnection conn)
        {
            Conn = conn;
            ClassFactory = new FWContentClassFactory(this);
            DownloadManager = new FWDownloadManager(this);
        }

        #region Properties

        public FWConnection Conn { get; }

        public FWContentClassFactory ClassFactory { get; }

        public FWDownloadManager DownloadManager { get; }

        /// <summary>
        /// Read once per connection.
        /// </summary>
        public FWFolder RootFolder => _rootFolder ?? (_rootFolder = GetFolder(1));

        #endregion

        #region Entries

        public FWSord GetSord(string objId)
        {
            return GetSord(objId, FWAccessModes.Nothing);
        }

        public FWSord GetSord(int objId)
        {
            return GetSord(objId.ToString());
        }

        public virtual FWSord GetSord(string objId, FWAccessModes accessModes)
        {
            // Trivial and mbSord reads leave the document part out.
            EditInfoZ editInfoZ = (accessModes & FWAccessModes.Trivial) != 0 ? EditInfoC.mbSordLean
                : (accessModes & FWAccessModes.mbSord) != 0 ? EditInfoC.mbSord : EditInfoC.mbSordDocAtt;
            EditInfo editInfo = Conn.Ix.checkoutSord(objId, editInfoZ, FWLockMode.MakeLockZ(accessModes));
            return ClassFactory.NewSord(editInfo.sord, editInfo.document);
        }

        public FWSord TryGetSord(string objId)
        {
            return TryGetSord(objId, FWAccessModes.Nothing);
        }

        public FWSord TryGetSord(string objId, FWAccessModes accessModes)
        {
            try
            {
                return GetSord(objId, accessModes);
            }
            catch (BException) when ((accessModes & FWAccessModes.MustExist) == 0)
            {
                return null;
            }
        }

        public FWDocument GetDocument(string objId)
        {
            return AsDocument(GetSord(objId), objId);
        }

        public FWDocument GetDocument(int objId)
        {
            return GetDocument(objId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Null also when the entry is a folder.
        /// </summary>
        public FWDocument TryGetDocument(string objId, FWAccessModes accessModes)
        {
            return TryGetSord(objId, accessModes) as FWDocument;
        }

        public FWFolder GetFolder(string objId)
        {
            FWFolder folder = GetSord(objId) as FWFolder;
            if (folder == null)
            {
                throw new InvalidOperationException($"The archive entry {objId} is no folder.");
            }
            return folder;
        }

        public FWFolder GetFolder(int objId)
        {
            return GetFolder(objId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Locks the entry for the current user; the server refuses while another user holds the lock.
        /// </summary>
        public FWSord LockSord(int objId)
        {
            return GetSord(objId.ToString(CultureInfo.InvariantCulture), FWAccessModes.Lock);
        }

        public FWDocument LockDocument(int objId)
        {
            return AsDocument(LockSord(objId), objId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A new document in the given folder, not yet stored: its Checkin stores it.
        /// </summary>
        public FWDocument CreateDocument(int parentId, int maskId)
        {
            EditInfo editInfo = Conn.Ix.createDoc(parentId.ToString(CultureInfo.InvariantCulture), maskId.ToString(CultureInfo.InvariantCulture), null, EditInfoC.mbSordDocAtt);
            return ClassFactory.NewDocument(editInfo.sord);
        }

        public FWFindSordsCache<FWSord> FindSords(FindInfo findInfo)
        {
            return new FWFindSordsCache<FWSord>(this, findInfo);
        }

        private static FWDocument AsDocument(FWSord sord, string objId)
        {
            FWDocument document = sord as FWDocument;
            if (document == null)
            {
                throw new InvalidOperationException($"The archive entry {objId} is no document.");
            }
            return document;
        }

        #endregion

        #region Files

        /// <summary>
        /// Copies the file behind a version URL to the given local file.
        /// </summary>
        public void Download(string url, string file)
        {
            Conn.internalConnection.IxConnection.Download(url, file);
        }

        /// <summary>
        /// Sends a local file to an upload URL of checkinDocBegin; the result goes into the
        /// version's uploadResult.
        /// </summary>
        internal string Upload(string url, string file)
        {
            return Conn.internalConnection.IxConnection.Upload(url, file);
        }

        #endregion
    }
}
