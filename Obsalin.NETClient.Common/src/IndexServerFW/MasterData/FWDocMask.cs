/*
 * A document mask and a filtered view on the mask cache. FWDocMaskAccessor gives only masks whose
 * entry in the mask name list is marked for documents, folders or searches, as the view was built.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using EloixClient.IndexServer;

    public class FWDocMask : FWMasterDataBase
    {
        protected DocMask coreVal;

        public FWDocMask(FWMasterDataInterface ifc, DocMask docMask) : base(ifc)
        {
            this.coreVal = docMask;
        }

        public DocMask Core =>
            this.coreVal;

        public int Id =>
            this.coreVal.id;

        public string Name =>
            this.coreVal.name;
    }

    public class FWDocMaskAccessor
    {
        private readonly FWDocMasks _masks;
        private readonly bool _documents;
        private readonly bool _folders;
        private readonly bool _search;

        public FWDocMaskAccessor(FWDocMasks masks, bool documents, bool folders, bool search)
        {
            this._masks = masks;
            this._documents = documents;
            this._folders = folders;
            this._search = search;
        }

        private bool Contains(int id) =>
            this._masks.TryGetMaskName(id, out MaskName name) && ((this._documents && name.documentMask) || (this._folders && name.folderMask) || (this._search && name.searchMask));

        public bool TryGetValue(int id, out FWDocMask mask)
        {
            mask = null;
            return this.Contains(id) && this._masks.TryGetValue(id, out mask);
        }
    }
}
