// Stand-in for the index server's links between archive entries: links are kept in memory per archive and each sord read from it lists the links going out of it.
using System.Collections.Generic;
using System.Linq;

namespace EloixClient.IndexServer
{
    public class SordLink { public string id { get; set; } public int fromId { get; set; } public int toId { get; set; } }
    public class LinkSordZ { public long bset { get; set; } public LinkSordZ() { } public LinkSordZ(long bset) { this.bset = bset; } }
    public class UnlinkSordZ { public long bset { get; set; } public UnlinkSordZ() { } public UnlinkSordZ(long bset) { this.bset = bset; } }

    public partial class IndexServerArchive
    {
        readonly HashSet<KeyValuePair<int, int>> links = new HashSet<KeyValuePair<int, int>>();

        // Links both ways: an entry linked to another is linked from it as well.
        internal void LinkSords(IXSession s, string fromId, string[] toIds, bool link)
        {
            var from = Need(s, Resolve(fromId), ACCESS_WRITE).Sord.id;
            foreach (var toId in toIds ?? new string[0])
            {
                var to = Need(s, Resolve(toId), ACCESS_READ).Sord.id;
                if (to == from) continue;
                var pair = from < to ? new KeyValuePair<int, int>(from, to) : new KeyValuePair<int, int>(to, from);
                if (link) links.Add(pair); else links.Remove(pair);
            }
        }

        SordLink[] LinksOf(int id) =>
            links.Where(l => l.Key == id || l.Value == id)
                 .Select(l => new SordLink { id = l.Key + "-" + l.Value, fromId = id, toId = l.Key == id ? l.Value : l.Key })
                 .ToArray();
    }

    public static class IXServicePortLinks
    {
        public static void linkSords(this IXServicePortIFAuth ix, string fromId, string[] toIds, LinkSordZ linkSordZ) => Run(ix, true, fromId, toIds);

        public static void unlinkSords(this IXServicePortIFAuth ix, string fromId, string[] toIds, UnlinkSordZ unlinkSordZ) => Run(ix, false, fromId, toIds);

        static void Run(IXServicePortIFAuth ix, bool link, string fromId, string[] toIds)
        {
            var a = ix.S.Archive;
            lock (a.Sync) { a.CheckSession(ix.S); a.LinkSords(ix.S, fromId, toIds, link); }
        }
    }
}
