/*
 * Wraps one archive entry (Sord) of a connection. The properties read and write the wrapped Sord;
 * ObjKeys and AclItems are views on its index data and access list, so changes through them are
 * stored by Checkin. Checkin stores the entry (a new one gets its id from the server) and releases
 * the current user's lock, Refresh reads the entry again, Unlock only releases the lock and Delete
 * marks the entry as deleted on the server.
 */
using System;
using System.Globalization;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Utils;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWSord
    {
        protected FWContentInterface ifc;
        protected Sord coreVal;
        private FWObjKeys _objKeys;
        private FWAclItems _aclItems;

        public FWSord(FWContentInterface ifc, Sord sord)
        {
            if (ifc == null)
            {
                throw new ArgumentNullException("ifc");
            }
            if (sord == null)
            {
                throw new ArgumentNullException("sord");
            }
            this.ifc = ifc;
            this.coreVal = sord;
        }

        #region Properties

        public FWConnection Conn => ifc.Conn;

        public virtual Sord Core => coreVal;

        public int Id => coreVal.id;

        public string Guid => coreVal.guid;

        public virtual string Name
        {
            get { return coreVal.name; }
            set { coreVal.name = value; }
        }

        public int ParentId => coreVal.parentId;

        public int MaskId => coreVal.mask;

        public virtual int Type
        {
            get { return coreVal.type; }
            set { coreVal.type = value; }
        }

        /// <summary>
        /// -1 while the entry is not locked.
        /// </summary>
        public int LockId => coreVal.lockId;

        public string LockName => coreVal.lockName;

        public string OwnerName => coreVal.ownerName;

        /// <summary>
        /// Filing date; DateTime.MinValue when the entry has none.
        /// </summary>
        public DateTime IDate => Conn.IsoToDate(coreVal.IDateIso) ?? DateTime.MinValue;

        /// <summary>
        /// Document date; DateTime.MinValue when the entry has none.
        /// </summary>
        public DateTime XDate
        {
            get { return Conn.IsoToDate(coreVal.XDateIso) ?? DateTime.MinValue; }
            set { coreVal.XDateIso = Conn.DateToIso(value); }
        }

        /// <summary>
        /// The folder paths the entry is filed under: its main parent first, then its references.
        /// </summary>
        public ArcPath[] RefPaths => coreVal.refPaths ?? new ArcPath[0];

        public string ArcPathString => RefPaths.Length > 0 ? RefPaths[0].pathAsString : string.Empty;

        /// <summary>
        /// True when the entry is filed in more than one folder.
        /// </summary>
        public bool IsLinked => RefPaths.Length > 1;

        public FWObjKeys ObjKeys => _objKeys ?? (_objKeys = new SordObjKeys(this));

        public FWAclItems AclItems => _aclItems ?? (_aclItems = new SordAclItems(this));

        public virtual string LocalFile { get; set; }

        #endregion

        #region Methods

        public bool IsDocument()
        {
            return !FWContentClassFactory.IsFolder(coreVal);
        }

        public virtual void Refresh()
        {
            EditInfo editInfo = Conn.Ix.checkoutSord(Id.ToString(CultureInfo.InvariantCulture), EditInfoC.mbSordDocAtt, LockC.NO);
            Load(editInfo.sord, editInfo.document);
        }

        public virtual void Checkin()
        {
            int id = Conn.Ix.checkinSord(coreVal, SordC.mbAll, LockC.YES);
            if (coreVal.id <= 0)
            {
                coreVal.id = id;
            }
            Refresh();
        }

        public virtual void Unlock()
        {
            // A fresh copy is sent, so unsaved changes of this object stay local.
            Sord current = Conn.Ix.checkoutSord(Id.ToString(CultureInfo.InvariantCulture), EditInfoC.mbSord, LockC.NO).sord;
            Conn.Ix.checkinSord(current, SordC.mbOnlyId, LockC.YES);
            coreVal.lockId = Helpers.LockSpecialValues.NOT_LOCKED;
            coreVal.lockName = null;
        }

        public virtual void Delete()
        {
            Conn.Ix.deleteSord(null, Id.ToString(CultureInfo.InvariantCulture), LockC.NO, null);
            coreVal.deleted = true;
        }

        /// <summary>
        /// Takes the data read from the server; documents also take the document part.
        /// </summary>
        protected internal virtual void Load(Sord sord, Document document)
        {
            coreVal = sord;
        }

        #endregion

        private class SordObjKeys : FWObjKeys
        {
            private readonly FWSord _sord;

            public SordObjKeys(FWSord sord)
                : base(sord.Conn, sord.MaskId.ToString(CultureInfo.InvariantCulture))
            {
                _sord = sord;
            }

            public override ObjKey[] Items
            {
                get { return _sord.coreVal.objKeys ?? (_sord.coreVal.objKeys = new ObjKey[0]); }
                set { _sord.coreVal.objKeys = value; }
            }
        }

        private class SordAclItems : FWAclItems
        {
            private readonly FWSord _sord;

            public SordAclItems(FWSord sord)
                : base(sord.Conn)
            {
                _sord = sord;
            }

            public override AclItem[] Items
            {
                get { return _sord.coreVal.aclItems ?? (_sord.coreVal.aclItems = new AclItem[0]); }
                set { _sord.coreVal.aclItems = value; }
            }
        }
    }
}
