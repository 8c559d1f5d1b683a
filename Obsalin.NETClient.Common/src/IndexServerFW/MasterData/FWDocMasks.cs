/*
 * Caches the server's document, folder and search masks and loads each one on demand by id or
 * name. A full list of MaskName entries is fetched up front. Loaded masks go into two concurrent
 * maps, one from id to mask and one from name to id. Readers first check these maps without a
 * lock; a miss takes _updateLock, checks again and then loads from the server. That way two
 * threads never load the same mask twice. _maskNames is guarded by locking the dictionary itself.
 * When both locks are needed, _updateLock is always taken first.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using EloixClient.IndexServer;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class FWDocMasks : FWMasterDataBase, ICollection<FWDocMask>, IEnumerable<FWDocMask>, IEnumerable
    {
        /// <summary>
        /// Plain Dictionary, so every access must hold a lock on this same object.
        /// </summary>
        private readonly Dictionary<int, MaskName> _maskNames = new Dictionary<int, MaskName>();
        private readonly ConcurrentDictionary<int, FWDocMask> _masks = new ConcurrentDictionary<int, FWDocMask>();
        private readonly ConcurrentDictionary<string, int> _nameToIdLookup = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Serializes server loads and cache clearing. Callers of LoadMask and
        /// AddMaskUnsynchronized hold it.
        /// </summary>
        private readonly object _updateLock = new object();

        public FWDocMasks(FWMasterDataInterface ifc) : base(ifc)
        {
            this.LoadMaskNames();
        }

        public void Add(FWDocMask item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            lock (this._updateLock)
            {
                this.AddMaskUnsynchronized(item);
            }
        }

        public void AddMask(FWDocMask mask)
        {
            lock (this._updateLock)
            {
                this.AddMaskUnsynchronized(mask);
            }
        }

        /// <summary>
        /// Overwrites any entry with the same id or name. The caller must hold _updateLock.
        /// </summary>
        protected void AddMaskUnsynchronized(FWDocMask mask)
        {
            this._masks.AddOrUpdate(mask.Id, mask, (o, fwDocMask) => mask);
            this._nameToIdLookup.AddOrUpdate(mask.Name, mask.Id, (s, i) => mask.Id);
        }

        public void Clear()
        {
            lock (this._updateLock)
            {
                this._masks.Clear();
                this._nameToIdLookup.Clear();
            }
        }

        /// <summary>
        /// Checks only the id of the item, not whether the cached instance is the same object.
        /// </summary>
        public bool Contains(FWDocMask item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            return this._masks.ContainsKey(item.Id);
        }

        protected FWDocMask CreateWrapper(DocMask coreObj) => 
            ClassFactory.NewFWDocMask(coreObj);

        public void CopyTo(FWDocMask[] array, int arrayIndex)
        {
            this._masks.Values.CopyTo(array, arrayIndex);
        }

        public IEnumerator<FWDocMask> GetEnumerator() =>
            this._masks.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() =>
            this.GetEnumerator();

        /// <summary>
        /// Server errors from LoadMask propagate out of this method, unlike TryGetValue.
        /// </summary>
        public FWDocMask GetMask(int id)
        {
            if (id < 0)
            {
                throw new ArgumentException($"The id {id} is invalid.");
            }
            if (this._masks.TryGetValue(id, out FWDocMask mask))
            {
                return mask;
            }
            lock (this._updateLock)
            {
                if (this._masks.TryGetValue(id, out mask))
                {
                    return mask;
                }
                this.LoadMask(id.ToString());
                // The indexer throws if the server returned a mask whose id differs from the one
                // requested.
                return this._masks[id];
            }
        }

        public FWDocMask GetMask(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            // A name that is still in the lookup after Invalidate goes through GetMask(int), which
            // reloads the mask by its id.
            if (this._nameToIdLookup.TryGetValue(name, out int maskId))
            {
                return this.GetMask(maskId);
            }
            lock (this._updateLock)
            {
                if (this._nameToIdLookup.TryGetValue(name, out maskId))
                {
                    return this.GetMask(maskId);
                }
                this.LoadMask(name);
                // The loaded mask is stored under the name the server returned, so this lookup
                // succeeds only when that name equals the argument exactly or the argument is the id text.
                if (this._nameToIdLookup.TryGetValue(name, out maskId) || !int.TryParse(name, out maskId))
                {
                    return this._masks[this._nameToIdLookup[name]];
                }
                return this._masks[maskId];
            }
        }

        public MaskName GetMaskName(int id)
        {
            MaskName name;
            Dictionary<int, MaskName> maskNames = this._maskNames;
            lock (maskNames)
            {
                // Throws KeyNotFoundException for an id missing from the list; TryGetMaskName
                // avoids this.
                name = this._maskNames[id];
            }
            return name;
        }

        /// <summary>
        /// Clears only the masks. Names stay in _nameToIdLookup and _maskNames, so later lookups by
        /// name reload by id.
        /// </summary>
        public void Invalidate()
        {
            lock (this._updateLock)
            {
                this._masks.Clear();
            }
        }

        public void Lock()
        {
            ((IXServicePortIFAuth) base.Conn.Ix).checkoutDocMask(null, DocMaskC.mbOnlyLock, LockC.IF_FREE);
        }

        protected void LoadMask(string objId)
        {
            // Any id or name string is passed unchanged to the server. The mask is fetched with
            // all its data and without a lock.
            DocMask coreObj = ((IXServicePortIFAuth) base.ifc.Conn.Ix).checkoutDocMask(objId, DocMaskC.mbAll, LockC.NO);
            lock (this._maskNames)
            {
                // An unknown id causes the whole name list to be fetched again once.
                if (!this._maskNames.TryGetValue(coreObj.id, out MaskName name))
                {
                    this.LoadMaskNames();
                }
                if (!this._maskNames.ContainsKey(coreObj.id))
                {
                    // If the id is still missing after the refresh, an entry is built from the
                    // loaded mask. A null details object makes all three type flags false.
                    this._maskNames[coreObj.id] = new MaskName(((coreObj.details != null) && coreObj.details.documentMask), coreObj.id, coreObj.name, ((coreObj.details != null) && coreObj.details.searchMask), ((coreObj.details != null) && coreObj.details.folderMask), coreObj.guid, 1, coreObj.barcode != null, coreObj.nameTranslationKey);
                }
            }
            FWDocMask mask = this.CreateWrapper(coreObj);
            this.AddMaskUnsynchronized(mask);
        }

        protected void LoadMaskNames()
        {
            // Clears the list first, so a null reply or null maskNames leaves it empty.
            lock (this._maskNames)
            {
                this._maskNames.Clear();
                SordZ sordZ = new SordZ(0L);
                EditInfoZ es = new EditInfoZ(1L, sordZ);
                // The list is read from the maskNames of the EditInfo returned by createSord.
                EditInfo info = ((IXServicePortIFAuth) base.ifc.Conn.Ix).createSord("", "", es);
                MaskName[] maskNames = info?.maskNames;
                if (maskNames != null)
                {
                    for (int i = 0; i < maskNames.Length; i++)
                    {
                        this._maskNames[maskNames[i].id] = maskNames[i];
                    }
                }
            }
        }

        public bool Remove(FWDocMask item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Removes the mask from the id map only. Its name stays in _nameToIdLookup, so a later
            // lookup by name loads the mask again.
            return this._masks.TryRemove(item.Id, out FWDocMask _);
        }

        public void Refresh()
        {
            lock (this._updateLock)
            {
                // Clears all masks, then reloads every mask named in _maskNames, with one server
                // call each.
                this.Invalidate();
                foreach (MaskName name in this._maskNames.Values)
                {
                    this.LoadMask(name.id.ToString());
                }
            }
        }

        public bool TryGetMaskName(int id, out MaskName name)
        {
            lock (this._maskNames)
            {
                return this._maskNames.TryGetValue(id, out name);
            }
        }

        /// <summary>
        /// Negative ids still throw, but any exception from the server load returns false instead.
        /// </summary>
        public bool TryGetValue(int id, out FWDocMask mask)
        {
            if (id < 0)
            {
                throw new ArgumentException($"The id {id} is invalid.");
            }
            if (this._masks.TryGetValue(id, out mask))
            {
                return true;
            }
            lock (this._updateLock)
            {
                if (this._masks.TryGetValue(id, out mask))
                {
                    return true;
                }
                try
                {
                    this.LoadMask(id.ToString());
                }
                catch (Exception)
                {
                    mask = null;
                    return false;
                }
                return this._masks.TryGetValue(id, out mask);
            }
        }

        public bool TryGetValue(string name, out FWDocMask mask)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (this._nameToIdLookup.TryGetValue(name, out int maskId))
            {
                return this.TryGetValue(maskId, out mask);
            }
            lock (this._updateLock)
            {
                if (this._nameToIdLookup.TryGetValue(name, out maskId))
                {
                    return this.TryGetValue(maskId, out mask);
                }
                try
                {
                    this.LoadMask(name);
                }
                catch (Exception)
                {
                    mask = null;
                    return false;
                }
                // Returns false when the loaded mask was stored under a different name than the
                // one requested and the argument is not the id text.
                if (!this._nameToIdLookup.TryGetValue(name, out maskId) && !int.TryParse(name, out maskId))
                {
                    mask = null;
                    return false;
                }
                return this._masks.TryGetValue(maskId, out mask);
            }
        }

        public void Unlock()
        {
            ((IXServicePortIFAuth) base.Conn.Ix).checkinDocMask(null, DocMaskC.mbOnlyLock, LockC.YES);
        }

        /// <summary>
        /// Counts only the masks loaded so far, not every entry in MaskNames.
        /// </summary>
        public int Count =>
            this._masks.Count;

        bool ICollection<FWDocMask>.IsReadOnly =>
            false;

        public FWDocMask this[int id] =>
            this.GetMask(id);

        public FWDocMask this[string nameOrId] =>
            this.GetMask(nameOrId);

        /// <summary>
        /// Each access builds a new accessor over this collection. The three flags, in the order
        /// used by these properties, select document, folder or search masks.
        /// </summary>
        public FWDocMaskAccessor DocumentMasks =>
            new FWDocMaskAccessor(this, true, false, false);

        public FWDocMaskAccessor FolderMasks =>
            new FWDocMaskAccessor(this, false, true, false);

        /// <summary>
        /// Returns a copy of the values of _maskNames taken under its lock, so a later
        /// LoadMaskNames does not change what this copy shows.
        /// </summary>
        public IReadOnlyCollection<MaskName> MaskNames
        {
            get
            {
                lock (this._maskNames)
                {
                    return new List<MaskName>(this._maskNames.Values);
                }
            }
        }

        public FWDocMaskAccessor SearchMasks =>
            new FWDocMaskAccessor(this, false, false, true);
    }
}
