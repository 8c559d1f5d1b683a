/*
 * The keyword lists of the server, each read on first request and kept by its key. A list is an
 * FWKeyword without text whose children are the list's entries; a key without entries counts as
 * no list. FWKeywordChildren holds the child keywords of one keyword.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
    using System.Collections.Generic;
    using EloixClient.IndexServer;

    public class FWKeywords : FWMasterDataBase
    {
        private readonly Dictionary<string, FWKeyword> _lists = new Dictionary<string, FWKeyword>();

        public FWKeywords(FWMasterDataInterface ifc) : base(ifc)
        {
        }

        public bool TryGetList(string key, out FWKeyword list)
        {
            lock (this._lists)
            {
                if (!this._lists.TryGetValue(key, out list))
                {
                    Keyword[] entries = Conn.Ix.checkoutKeywords(new[] { key }, KeywordC.mbView, -1, LockC.NO);
                    if (entries == null || entries.Length == 0)
                    {
                        return false;
                    }
                    list = ClassFactory.NewFWKeyword(new Keyword { id = key, enabled = false, children = entries }, null);
                    this._lists[key] = list;
                }
                return true;
            }
        }
    }

    public class FWKeywordChildren : List<FWKeyword>
    {
        public FWKeywordChildren(FWKeyword parent)
        {
            Parent = parent;
        }

        public FWKeyword Parent { get; }
    }
}
