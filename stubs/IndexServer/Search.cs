// Stand-in for the index server's searches: entries by parent, name, mask, index fields or a direct query, users, tasks and reports, paged by search id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace EloixClient.IndexServer
{
    public partial class IndexServerArchive
    {
        internal class SearchState { public char Kind; public List<object> Items; }

        internal FindResult FindFirst(IXSession s, SearchState state, int max)
        {
            var id = Guid.NewGuid().ToString("N");
            s.Searches[id] = state;
            return Page(s, id, state, 0, max);
        }

        internal FindResult FindNext(IXSession s, string searchId, int idx, int max) =>
            Page(s, searchId, searchId != null && s.Searches.TryGetValue(searchId, out var st) ? st : throw Fail(ERR_NOT_FOUND, "Search not found", searchId), idx, max);

        FindResult Page(IXSession s, string searchId, SearchState st, int idx, int max)
        {
            idx = Math.Max(idx, 0);
            var slice = st.Items.Skip(idx).Take(max > 0 ? max : int.MaxValue).ToList();
            // estimatedCount is always the exact number of hits in this stub, where the index
            // server may report an estimate, and breakTimeout is never set, so no search here
            // reports stopping on a timeout.
            var r = new FindResult { searchId = searchId, count = st.Items.Count, estimatedCount = st.Items.Count, moreResults = idx + slice.Count < st.Items.Count };
            switch (st.Kind)
            {
                case 's':
                    r.sords = slice.Select(o => entries.TryGetValue((int)o, out var e) ? ToClient(s, e) : null).Where(x => x != null).ToArray();
                    r.ids = r.sords.Select(x => x.id.ToString()).ToArray();
                    break;
                case 't': r.tasks = slice.Select(o => Copy((UserTask)o)).ToArray(); break;
                case 'u':
                    r.userNames = slice.Select(o => Copy((UserName)o)).ToArray();
                    r.ids = r.userNames.Select(x => x.id.ToString()).ToArray();
                    break;
                case 'r': r.reportInfos = slice.Select(o => Copy((ReportInfo)o)).ToArray(); break;
            }
            return r;
        }

        internal SearchState FindSords(IXSession s, FindInfo info)
        {
            info = info ?? new FindInfo();
            var fc = info.findChildren;
            IEnumerable<Entry> found = fc != null ? Children(Resolve(fc.parentId), fc.endLevel, fc.mainParent) : entries.Values.Where(e => e.Sord.id != ROOT_ID).OrderBy(e => e.Sord.id);
            var fi = info.findByIndex;
            var mask = string.IsNullOrEmpty(fi?.maskId) ? null : ResolveMask(fi.maskId);
            // A direct query is parsed here and then tested against each entry in memory, not
            // answered from a search index as the index server does, so word splitting and
            // matching can differ from the server's.
            var query = string.IsNullOrEmpty(info.findDirect?.query) ? null : new Query(this, info.findDirect.query).Parse();
            var deleted = info.findOptions?.inclDeleted == true;
            var items = found.Where(e => (deleted || !e.Sord.deleted) && (AccessOf(s, e.Sord.aclItems) & ACCESS_READ) != 0
                    && (fi == null || Like(e.Sord.name, fi.name) && (mask == null || e.Sord.mask == mask.id) && (fi.objKeys ?? new ObjKey[0]).All(k => KeyMatches(e, k)))
                    && (query == null || query(e)))
                .Select(e => (object)e.Sord.id).Distinct().ToList();
            return new SearchState { Kind = 's', Items = items };
        }

        static bool KeyMatches(Entry e, ObjKey k)
        {
            var pattern = k.data?.FirstOrDefault();
            if (string.IsNullOrEmpty(pattern)) return true;
            var ok = e.Sord.objKeys?.FirstOrDefault(x => string.IsNullOrEmpty(k.name) ? x.id == k.id : string.Equals(x.name, k.name, StringComparison.OrdinalIgnoreCase));
            return ok?.data?.Any(d => Like(d, pattern)) == true;
        }

        // Children (and references) level by level; endLevel below 0 means all levels. Each level follows its folder's sort order.
        List<Entry> Children(Entry parent, int endLevel, bool mainParentOnly)
        {
            var result = new List<Entry>();
            var seen = new HashSet<int> { parent.Sord.id };
            var level = new List<Entry> { parent };
            for (int depth = 0; level.Count > 0 && (endLevel < 0 || depth < Math.Max(endLevel, 1)); depth++)
            {
                var next = new List<Entry>();
                foreach (var p in level)
                    next.AddRange(Sorted(p, entries.Values.Where(e => e.Sord.id != ROOT_ID && (e.Sord.parentId == p.Sord.id || !mainParentOnly && e.Refs.Contains(p.Sord.id)))).Where(e => seen.Add(e.Sord.id)));
                result.AddRange(next);
                level = next;
            }
            return result;
        }

        static IEnumerable<Entry> Sorted(Entry folder, IEnumerable<Entry> list)
        {
            var o = list.OrderBy(e => e.IsDocument);
            var byName = StringComparer.CurrentCultureIgnoreCase;
            switch (folder.Sord.details?.sortOrder ?? 0)
            {
                case 1000: return o.ThenBy(e => e.Sord.id);
                case 1002: return o.ThenBy(e => e.Sord.XDateIso).ThenBy(e => e.Sord.id);
                case 1003: return o.ThenBy(e => e.Sord.IDateIso).ThenBy(e => e.Sord.id);
                case 1004: return o.ThenByDescending(e => e.Sord.XDateIso).ThenByDescending(e => e.Sord.id);
                case 1005: return o.ThenByDescending(e => e.Sord.IDateIso).ThenByDescending(e => e.Sord.id);
                case 1006: return o.ThenByDescending(e => e.Sord.name, byName);
                default: return o.ThenBy(e => e.Sord.name, byName);
            }
        }

        internal SearchState FindUsers(FindUserInfo info)
        {
            bool users = info == null || info.inclUsers || !info.inclGroups, groups = info == null || info.inclGroups || !info.inclUsers;
            return new SearchState
            {
                Kind = 'u',
                Items = accounts.Values.Select(a => a.Info).Where(u => (u.type == TYPE_USER ? users : groups) && Like(u.name, info?.userName))
                    .OrderBy(u => u.name, StringComparer.CurrentCultureIgnoreCase).Select(u => (object)new UserName { id = u.id, name = u.name, type = u.type, flags = u.flags }).ToList()
            };
        }

        // Reports of one entry, or of all entries the user may read; optionally only those of one user.
        internal SearchState FindReports(IXSession s, FindReportInfo info)
        {
            var objId = string.IsNullOrEmpty(info?.objId) ? (int?)null : Need(s, Resolve(info.objId), ACCESS_READ).Sord.id;
            var items = reports.Where(r => (objId == null ? entries.TryGetValue(r.objId, out var e) && (AccessOf(s, e.Sord.aclItems) & ACCESS_READ) != 0 : r.objId == objId)
                && (info == null || info.userId < 0 || r.userId == info.userId)).Select(r => (object)r).ToList();
            return new SearchState { Kind = 'r', Items = items };
        }

        // Direct queries: field:word, field:(words), field:"phrase", field:[from TO to], bare words, AND / OR / NOT and brackets.
        // Fields: sord.name, sord.desc, sord.idate, sord.xdate, sord.mask, sord.vownerid, sord.type, okey./okeytok./okeydate./okeynum. followed by an index line's key
        // (* for every line), doc.comment, doc.filename and doc.fulltext of the live versions (the text of the work version's file), and note.<type> (no notes are kept).
        class Query
        {
            readonly List<KeyValuePair<char, string>> t = new List<KeyValuePair<char, string>>();
            readonly IndexServerArchive archive;
            int pos;

            public Query(IndexServerArchive archive, string q)
            {
                this.archive = archive;
                for (int i = 0; i < q.Length;)
                {
                    char c = q[i];
                    if (char.IsWhiteSpace(c)) { i++; continue; }
                    if (c == '(' || c == ')') { Add(c, ""); i++; continue; }
                    if (c == '"' || c == '[')
                    {
                        int j = q.IndexOf(c == '"' ? '"' : ']', i + 1);
                        if (j < 0) j = q.Length;
                        Add(c, q.Substring(i + 1, j - i - 1).Replace("\\", ""));
                        i = j + 1;
                        continue;
                    }
                    var sb = new StringBuilder();
                    var kind = 'w';
                    for (; i < q.Length && !char.IsWhiteSpace(q[i]) && "()\"[".IndexOf(q[i]) < 0; i++)
                    {
                        if (q[i] == '\\' && i + 1 < q.Length) i++;
                        else if (q[i] == ':') { kind = 'f'; i++; break; }
                        sb.Append(q[i]);
                    }
                    Add(kind, sb.ToString());
                }
            }

            void Add(char kind, string text) => t.Add(new KeyValuePair<char, string>(kind, text));
            bool Is(char kind, string text = null) => pos < t.Count && t[pos].Key == kind && (text == null || t[pos].Value == text);

            public Func<Entry, bool> Parse()
            {
                var f = Or();
                if (pos < t.Count) throw Fail(ERR_INVALID, "Invalid query", "position " + pos);
                return f;
            }

            Func<Entry, bool> Or()
            {
                var f = And();
                while (Is('w', "OR")) { pos++; var a = f; var b = And(); f = e => a(e) || b(e); }
                return f;
            }

            Func<Entry, bool> And()
            {
                var f = Unary();
                while (pos < t.Count && !Is(')') && !Is('w', "OR"))
                {
                    if (Is('w', "AND")) pos++;
                    var a = f; var b = Unary(); f = e => a(e) && b(e);
                }
                return f;
            }

            Func<Entry, bool> Unary()
            {
                if (pos >= t.Count) throw Fail(ERR_INVALID, "Invalid query", "end");
                if (Is('w', "NOT")) { pos++; var a = Unary(); return e => !a(e); }
                if (Is('(')) { pos++; var a = Or(); if (!Is(')')) throw Fail(ERR_INVALID, "Missing bracket", "position " + pos); pos++; return a; }
                if (Is('f')) { var field = t[pos++].Value; return Value(e => FieldValues(e, field), !field.StartsWith("okey.", StringComparison.OrdinalIgnoreCase)); }
                return Value(e => new[] { e.Sord.name }.Concat((e.Sord.objKeys ?? new ObjKey[0]).SelectMany(k => k.data ?? new string[0])), true);
            }

            Func<Entry, bool> Value(Func<Entry, IEnumerable<string>> values, bool tokenized)
            {
                if (pos >= t.Count) throw Fail(ERR_INVALID, "Missing value", "end");
                var tok = t[pos++];
                if (tok.Key == '(')
                {
                    var parts = new List<KeyValuePair<char, string>>();
                    while (pos < t.Count && !Is(')')) parts.Add(t[pos++]);
                    pos++;
                    return e => parts.All(p => values(e).Any(v => Matches(v, p, tokenized)));
                }
                return e => values(e).Any(v => Matches(v, tok, tokenized));
            }

            static bool Matches(string v, KeyValuePair<char, string> p, bool tokenized)
            {
                v = v ?? "";
                if (p.Key == '[')
                {
                    var r = p.Value.Split(new[] { " TO " }, StringSplitOptions.None);
                    return r.Length == 2 && (r[0].Trim() == "*" || Compare(v, r[0].Trim(), '0') >= 0) && (r[1].Trim() == "*" || Compare(v, r[1].Trim(), '9') <= 0);
                }
                if (p.Key == '"') return Like(v, p.Value) || tokenized && v.IndexOf(p.Value, StringComparison.OrdinalIgnoreCase) >= 0;
                return Like(v, p.Value) || tokenized && v.Split(' ', ',', ';', '.', '-', '/', '@', '¶', '\t', '\r', '\n').Any(w => Like(w, p.Value));
            }

            // Numbers compare as numbers; ISO dates compare as text, a short bound padded to a full timestamp.
            static int Compare(string v, string bound, char pad)
            {
                if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && double.TryParse(bound, NumberStyles.Float, CultureInfo.InvariantCulture, out var y) && v.Length != 14)
                    return x.CompareTo(y);
                return string.CompareOrdinal(v, bound.All(char.IsDigit) && bound.Length < 14 ? bound.PadRight(14, pad) : bound);
            }

            IEnumerable<string> FieldValues(Entry e, string field)
            {
                var f = field.ToLowerInvariant();
                var dot = f.IndexOf('.');
                var versions = (e.Versions ?? new List<DocVersion>()).Where(v => !v.deleted);
                switch (f)
                {
                    case "sord.name": return new[] { e.Sord.name };
                    case "sord.desc": return new[] { e.Sord.desc };
                    case "doc.comment": return versions.Select(v => v.comment);
                    case "doc.filename": return versions.Select(v => e.Sord.name + (string.IsNullOrEmpty(v.ext) ? "" : "." + v.ext));
                    case "doc.fulltext": return versions.Where(v => v.workVersion && archive.files.ContainsKey(v.id)).Select(v => System.IO.File.ReadAllText(archive.files[v.id]));
                    case "sord.idate": return new[] { e.Sord.IDateIso };
                    case "sord.xdate": return new[] { e.Sord.XDateIso };
                    case "sord.mask": return new[] { e.Sord.mask.ToString(), e.Sord.maskName };
                    case "sord.vownerid": return new[] { e.Sord.ownerId.ToString(), e.Sord.ownerName };
                    case "sord.type": return new[] { e.Sord.type.ToString() };
                }
                if (dot > 0 && f.StartsWith("okey"))
                {
                    var key = field.Substring(dot + 1);
                    return (e.Sord.objKeys ?? new ObjKey[0]).Where(k => key == "*" || string.Equals(k.name, key, StringComparison.OrdinalIgnoreCase)).SelectMany(k => k.data ?? new string[0]);
                }
                if (f.StartsWith("note.")) return new string[0];
                throw Fail(ERR_INVALID, "Unknown search field", field);
            }
        }
    }
}
