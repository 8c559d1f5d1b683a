/*
 * Base of master data kept as a list of server objects, e.g. the colours. Subclasses say where the
 * server objects come from, how one is looked up by key and how it is wrapped; a key without a
 * server object gives the subclass's default value named after the key.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using System.Linq;

    public abstract class FWMasterDataMap<TWrapper, TCore> : FWMasterDataBase
    {
        protected FWMasterDataMap(FWMasterDataInterface ifc) : base(ifc)
        {
        }

        internal abstract TWrapper CreateWrapper(TCore coreObj);

        internal abstract bool TryGetCoreObject(string key, out TCore v);

        internal abstract TCore[] CoreItems { get; }

        public abstract TWrapper GetDefaultValue(string name, int id, string guid);

        public abstract void Invalidate();

        public abstract void Lock();

        public abstract void Unlock();

        public TWrapper[] Items =>
            this.CoreItems.Select(this.CreateWrapper).ToArray();

        public TWrapper this[string key] =>
            this.TryGetValue(key, out TWrapper value) ? value : this.GetDefaultValue(key, -1, null);

        public bool TryGetValue(string key, out TWrapper value)
        {
            bool found = this.TryGetCoreObject(key, out TCore core);
            value = found ? this.CreateWrapper(core) : default(TWrapper);
            return found;
        }
    }
}
