/*
 * Wraps one server counter by its CounterInfo and exposes its name.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using EloixClient.IndexServer;

    public class FWCounter : FWMasterDataBase
    {
        protected CounterInfo coreVal;

        public FWCounter(FWMasterDataInterface ifc, CounterInfo coreVal) : base(ifc)
        {
            this.coreVal = coreVal;
        }

        public virtual void Checkin()
        {
        }

        public CounterInfo Core =>
            this.coreVal;

        public virtual string Name
        {
            get => 
                this.Core.name;
            // Writes straight into the wrapped CounterInfo returned by Core; nothing is sent to
            // the server.
            set
            {
                this.Core.name = value;
            }
        }
    }
}
