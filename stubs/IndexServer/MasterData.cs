// Stand-in for the index server's master data: document masks, keyword lists, colours, counters, map values, sord types and user lists.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EloixClient.IndexServer
{
    public partial class IndexServerArchive
    {
        /// <summary>
        /// Master data lives only in these in-memory collections of one archive object, unlike the
        /// index server, which keeps it in its database, so nothing stored here outlives the
        /// object.
        /// </summary>
        readonly Dictionary<int, DocMask> masks = new Dictionary<int, DocMask>();
        readonly Dictionary<string, int> listLocks = new Dictionary<string, int>();
        readonly Dictionary<string, Keyword> keywordLists = new Dictionary<string, Keyword>(StringComparer.OrdinalIgnoreCase);
        readonly List<ColorData> colors = new List<ColorData>();
        readonly Dictionary<string, long> counters = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Dictionary<string, string>> maps = new Dictionary<string, Dictionary<string, string>>();
        readonly List<SordType> sordTypes = new List<SordType>();
        int keywordCounter;

        // Adds a document mask; its lines get the ids 0, 1, 2, ... in the given order. Returns a copy of the stored mask.
        public DocMask AddMask(string name, DocMaskLine[] lines = null, bool documentMask = true, bool folderMask = true, bool searchMask = true, string guid = null)
        {
            lock (Sync)
            {
                var m = new DocMask { id = masks.Keys.Max() + 1, name = name, guid = guid ?? NewGuid(), lines = Copy(lines) ?? new DocMaskLine[0],
                    details = new DocMaskDetails { documentMask = documentMask, folderMask = folderMask, searchMask = searchMask } };
                for (int i = 0; i < m.lines.Length; i++) m.lines[i].id = i;
                masks[m.id] = m;
                return Copy(m);
            }
        }

        public void AddSordType(int id, string name, params string[] extensions) { lock (Sync) sordTypes.Add(new SordType { id = id, name = name, extensions = extensions }); }

        DocMask ResolveMask(string maskId)
        {
            var s = (maskId ?? "").Trim();
            DocMask m = null;
            if (int.TryParse(s, out var id)) masks.TryGetValue(id, out m);
            else m = masks.Values.FirstOrDefault(x => string.Equals(x.guid, s, StringComparison.OrdinalIgnoreCase) || string.Equals(x.name, s, StringComparison.OrdinalIgnoreCase));
            return m ?? throw Fail(ERR_NOT_FOUND, "Document mask not found", maskId);
        }

        MaskName[] MaskNames() => masks.Values.OrderBy(m => m.id).Select(m => new MaskName(m.details?.documentMask ?? false, m.id, m.name,
            m.details?.searchMask ?? false, m.details?.folderMask ?? false, m.guid, ACCESS_ALL, m.barcode != null, m.nameTranslationKey)).ToArray();

        // Locks on lists (masks, colours, keyword lists): LockC.YES/IF_FREE/FORCE take the lock, a check-in with YES/FORCE releases it.
        void LockList(IXSession s, string key, LockZ lockZ)
        {
            var mode = lockZ?.bset ?? 0;
            if (mode == 0) return;
            CheckList(s, key, lockZ);
            listLocks[key] = s.User.id;
        }

        void CheckList(IXSession s, string key, LockZ lockZ)
        {
            if (listLocks.TryGetValue(key, out var owner) && owner != s.User.id && lockZ?.bset != LockC.FORCE.bset)
                throw Fail(ERR_LOCKED, "Locked by " + accounts[owner].Info.name, key);
        }

        void UnlockList(IXSession s, string key, LockZ unlockZ)
        {
            if (unlockZ?.bset == LockC.YES.bset || unlockZ?.bset == LockC.FORCE.bset) listLocks.Remove(key);
        }

        internal DocMask CheckoutDocMask(IXSession s, string maskId, LockZ lockZ)
        {
            LockList(s, "docmasks", lockZ);
            return maskId == null ? null : Copy(ResolveMask(maskId));
        }

        internal int CheckinDocMask(IXSession s, DocMask docMask, LockZ unlockZ)
        {
            CheckList(s, "docmasks", unlockZ);
            var id = -1;
            if (docMask != null)
            {
                if (s.User.id != ADMIN_ID) throw Fail(ERR_ACCESS, "Only the administrator may change document masks", docMask.name);
                var m = Copy(docMask);
                if (m.id < 0 || !masks.ContainsKey(m.id)) m.id = masks.Keys.Max() + 1;
                m.guid = m.guid ?? NewGuid();
                masks[id = m.id] = m;
            }
            UnlockList(s, "docmasks", unlockZ);
            return id;
        }

        internal ColorData[] CheckoutColors(IXSession s, LockZ lockZ)
        {
            LockList(s, "colors", lockZ);
            return Copy(colors.ToArray());
        }

        internal void CheckinColors(IXSession s, ColorData[] data, LockZ unlockZ)
        {
            CheckList(s, "colors", unlockZ);
            if (data != null)
            {
                var list = Copy(data).Where(c => c != null).ToList();
                foreach (var c in list.Where(c => c.id < 0 || list.Count(x => x.id == c.id) > 1))
                    c.id = list.Max(x => x.id) + 1;
                foreach (var c in list.Where(c => string.IsNullOrEmpty(c.guid))) c.guid = NewGuid();
                colors.Clear();
                colors.AddRange(list);
            }
            UnlockList(s, "colors", unlockZ);
        }

        // Keyword lists are trees whose root id is the list's key; checkoutKeywords returns the children of the given ids,
        // filled down to max levels (-1: all levels; below that level children stay null).
        internal Keyword[] CheckoutKeywords(IXSession s, string[] ids, int max, LockZ lockZ)
        {
            var result = new List<Keyword>();
            foreach (var id in ids ?? new string[0])
            {
                var k = FindKeyword(id);
                if (k == null) continue;
                LockList(s, "keywords:" + RootKey(id), lockZ);
                result.AddRange((k.children ?? new Keyword[0]).Select(c => CopyKeyword(c, max < 0 ? -1 : max - 1)));
            }
            return result.ToArray();
        }

        internal void CheckinKeywords(IXSession s, Keyword[] keywords, LockZ unlockZ)
        {
            foreach (var kw in keywords ?? new Keyword[0])
            {
                if (string.IsNullOrEmpty(kw?.id)) throw Fail(ERR_INVALID, "A keyword needs an id", "id");
                var key = RootKey(kw.id);
                CheckList(s, "keywords:" + key, unlockZ);
                var k = FindKeyword(kw.id) ?? (keywordLists[key] = new Keyword { id = key });
                k.text = kw.text; k.raw = kw.raw; k.enabled = kw.enabled; k.add = kw.add;
                if (kw.children != null) k.children = kw.children.Select(c => StoreKeyword(c, k.id)).ToArray();
                UnlockList(s, "keywords:" + key, unlockZ);
            }
        }

        static string RootKey(string id) => id.Split('.')[0];

        Keyword FindKeyword(string id)
        {
            if (id == null || !keywordLists.TryGetValue(RootKey(id), out var k)) return null;
            var todo = new Stack<Keyword>(new[] { k });
            while (todo.Count > 0)
            {
                var x = todo.Pop();
                if (string.Equals(x.id, id, StringComparison.OrdinalIgnoreCase)) return x;
                foreach (var c in x.children ?? new Keyword[0]) todo.Push(c);
            }
            return null;
        }

        Keyword StoreKeyword(Keyword k, string parentId)
        {
            var id = string.IsNullOrEmpty(k.id) || !k.id.StartsWith(parentId + ".", StringComparison.OrdinalIgnoreCase) ? parentId + "." + ++keywordCounter : k.id;
            return new Keyword { id = id, text = k.text, raw = k.raw, enabled = k.enabled, add = k.add,
                children = (k.children ?? new Keyword[0]).Select(c => StoreKeyword(c, id)).ToArray() };
        }

        static Keyword CopyKeyword(Keyword k, int levels) => new Keyword
        {
            id = k.id, text = k.text, raw = k.raw, enabled = k.enabled, add = k.add,
            children = levels == 0 ? null : (k.children ?? new Keyword[0]).Select(c => CopyKeyword(c, levels - 1)).ToArray()
        };

        internal CounterInfo[] CheckoutCounters(IXSession s, string[] names, bool increment) => (names ?? new string[0]).Select(n =>
        {
            if (!counters.TryGetValue(n, out var v)) throw Fail(ERR_NOT_FOUND, "Counter not found", n);
            if (increment) counters[n] = ++v;
            return new CounterInfo { name = n, value = v };
        }).ToArray();

        internal void CheckinCounters(IXSession s, CounterInfo[] values)
        {
            foreach (var c in values ?? new CounterInfo[0]) counters[c.name] = c.value;
        }

        internal MapDomainData CheckoutMap(IXSession s, string domainName, string objId, string[] keyNames)
        {
            var e = Need(s, Resolve(objId), ACCESS_READ);
            maps.TryGetValue(domainName + "/" + e.Sord.id, out var map);
            var items = (map ?? new Dictionary<string, string>()).Where(kv => keyNames == null || keyNames.Contains(kv.Key, StringComparer.OrdinalIgnoreCase));
            return new MapDomainData { domainName = domainName, id = e.Sord.id.ToString(), items = items.Select(kv => new KeyValue { key = kv.Key, value = kv.Value }).ToArray() };
        }

        internal void CheckinMap(IXSession s, string domainName, string objId, KeyValue[] items)
        {
            var e = Need(s, Resolve(objId), ACCESS_WRITE);
            var key = domainName + "/" + e.Sord.id;
            if (!maps.TryGetValue(key, out var map)) maps[key] = map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in items ?? new KeyValue[0])
                if (kv.value == null) map.Remove(kv.key); else map[kv.key] = kv.value;
        }

        internal SordType[] CheckoutSordTypes() => Copy(sordTypes.ToArray());

        // Users by id or name ("-1": the session's user), or all users (CheckoutUsersC.ALL_USERS) or all groups (ALL_GROUPS).
        internal UserInfo[] CheckoutUsers(IXSession s, string[] ids, CheckoutUsersZ z)
        {
            if (z?.bset == CheckoutUsersC.ALL_USERS.bset || z?.bset == CheckoutUsersC.ALL_GROUPS.bset)
            {
                var type = z.bset == CheckoutUsersC.ALL_USERS.bset ? TYPE_USER : TYPE_GROUP;
                return accounts.Values.Where(a => a.Info.type == type).OrderBy(a => a.Info.id).Select(a => Copy(a.Info)).ToArray();
            }
            return (ids ?? new string[0]).Select(id => Copy((id == "-1" ? accounts[s.User.id] : FindAccount(id) ?? throw Fail(ERR_NOT_FOUND, "User not found", id)).Info)).ToArray();
        }
    }
}
