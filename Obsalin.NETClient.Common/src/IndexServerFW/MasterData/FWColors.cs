/*
 * Maps colour names or keys to FWColor wrappers, with the ColorData values held in the
 * connection's ColorDataCache. Lookups and item lists read that cache, and Invalidate clears it.
 * Lock and Unlock take and release the server-side lock on the colour list without changing any
 * data.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using Obsalin.NETClient.Common.IndexServerFW;
    using EloixClient.IndexServer;

    public class FWColors : FWMasterDataMap<FWColor, ColorData>
    {
        public FWColors(FWMasterDataInterface ifc) : base(ifc)
        {
        }

        internal override FWColor CreateWrapper(ColorData coreObj) =>
            ClassFactory.NewFWColor(coreObj);

        /// <summary>
        /// Builds a colour that is not stored on the server. Its RGB keeps the default of 0, so its
        /// RGBColor comes from FromArgb(0).
        /// </summary>
        public override FWColor GetDefaultValue(string name, int id, string guid)
        {
            ColorData colorData = new ColorData {
                id = id,
                name = name,
                guid = guid
            };
            return new FWColor(this.ifc, colorData);
        }

        public override void Invalidate()
        {
            base.Conn.internalConnection.ColorDataCache.Invalidate();
        }

        public override void Lock()
        {
            // The checked-out array is discarded; the only purpose of this call is to take the
            // lock when it is free.
            ColorData[] dataArray = ((IXServicePortIFAuth) base.Conn.Ix).checkoutColors(LockC.IF_FREE);
        }

        internal override bool TryGetCoreObject(string key, out ColorData v) => 
            base.Conn.internalConnection.ColorDataCache.TryGetValue(key, out v);

        public override void Unlock()
        {
            ((IXServicePortIFAuth) base.Conn.Ix).checkinColors(null, LockC.YES);
        }

        internal override ColorData[] CoreItems =>
            base.Conn.internalConnection.ColorDataCache.Items;
    }
}
