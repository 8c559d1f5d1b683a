/*
 * The hits of an entry search as folders and documents, fetched block by block while they are read.
 * Every hit must be a T: a folder hit of an FWFindSordsCache<FWDocument> throws InvalidCastException.
 */
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Common;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWFindSordsCache<T> : FindResultCache<T, FindInfo> where T : FWSord
    {
        protected FWContentInterface ifc;

        public FWFindSordsCache(FWContentInterface ifc, FindInfo findInfo)
            : base(ifc.Conn.Ix, findInfo)
        {
            this.ifc = ifc;
        }

        protected override T[] GetItemsFromResult(FindResult fr)
        {
            return (fr.sords ?? new Sord[0]).Select(s => (T)ifc.ClassFactory.NewSord(s)).ToArray();
        }

        protected override FindResult FindFirst(FindInfo findInfo, int max)
        {
            return ifc.Conn.Ix.findFirstSords(findInfo, max, SordC.mbAll);
        }

        protected override FindResult FindNext(string searchId, int idx, int max)
        {
            return ifc.Conn.Ix.findNextSords(searchId, idx, max, SordC.mbAll);
        }
    }
}
