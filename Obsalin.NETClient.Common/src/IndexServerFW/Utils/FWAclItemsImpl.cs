/*
 * Holds access-control entries as a plain array behind the base class's Items property.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
    public class FWAclItemsImpl : FWAclItems
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private AclItem[] _items = new AclItem[0];

        public FWAclItemsImpl(FWConnection conn)
            : base(conn) { }

        public override AclItem[] Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
