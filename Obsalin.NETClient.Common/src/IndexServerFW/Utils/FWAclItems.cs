/*
 * Base of an access list; subclasses say where the AclItem array lives.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
    public abstract class FWAclItems
    {
        protected FWAclItems(FWConnection conn)
        {
            Conn = conn;
        }

        public FWConnection Conn { get; }

        public abstract AclItem[] Items { get; set; }
    }
}
