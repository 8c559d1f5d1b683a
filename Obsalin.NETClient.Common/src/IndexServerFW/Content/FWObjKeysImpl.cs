/*
 * Keeps a keyword list as a plain array for an FWObjKeys subclass. Items starts as an empty array,
 * not null, and its setter stores the given array as it is.
 */
using EloixClient.IndexServer;
using System.Xml.Serialization;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWObjKeysImpl : FWObjKeys
    {
        private ObjKey[] _items = new ObjKey[0];
        public FWObjKeysImpl(FWConnection conn, string maskId) : base(conn, maskId) { }

        public override ObjKey[] Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }
    }
}
