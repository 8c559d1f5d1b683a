/*
 * The master data of a connection: document masks, colours, keyword lists and the images of the
 * sord types, each created on first use, and the factory that wraps their server objects.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using EloixClient.IndexServer;

    public class FWMasterDataInterface
    {
        /// <summary>
        /// Each field stays null until its property is first read; the property then creates the
        /// object with this interface and keeps it for every later read.
        /// </summary>
        private FWDocMasks _docMasks;
        private FWColors _colors;
        private FWKeywords _keywords;
        private FWImageList _imageList;

        public FWMasterDataInterface(FWConnection conn)
        {
            Conn = conn;
            // The factory keeps this interface and passes it to each wrapper it creates, so
            // FWDocMask, FWColor and FWKeyword objects reach Conn and the other master data
            // through it.
            ClassFactory = new FWMasterDataClassFactory(this);
        }

        public FWConnection Conn { get; }

        public FWMasterDataClassFactory ClassFactory { get; }

        public FWDocMasks DocMasks => _docMasks ?? (_docMasks = new FWDocMasks(this));

        public FWColors Colors => _colors ?? (_colors = new FWColors(this));

        public FWKeywords Keywords => _keywords ?? (_keywords = new FWKeywords(this));

        public FWImageList ImageList => _imageList ?? (_imageList = new FWImageList(this));
    }

    public class FWMasterDataClassFactory
    {
        private FWMasterDataInterface ifc;

        public FWMasterDataClassFactory(FWMasterDataInterface ifc)
        {
            this.ifc = ifc;
        }

        /// <summary>
        /// The New methods are virtual, so a subclass of the factory can return derived wrappers;
        /// FWKeywords.TryGetList, for one, builds its lists through ClassFactory.
        /// </summary>
        public virtual FWDocMask NewFWDocMask(DocMask docMask)
        {
            return new FWDocMask(ifc, docMask);
        }

        public virtual FWColor NewFWColor(ColorData colorData)
        {
            return new FWColor(ifc, colorData);
        }

        public virtual FWKeyword NewFWKeyword(Keyword keyword, FWKeyword parent)
        {
            return new FWKeyword(ifc, keyword, parent);
        }
    }
}
