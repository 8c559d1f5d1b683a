// Stand-in for the index server's archive entries: folders and documents, locks, references, deletion, versions as files in a temporary folder, tree copy jobs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace EloixClient.IndexServer
{
    public partial class IndexServerArchive
    {
        class Entry
        {
            public Sord Sord;
            public readonly List<int> Refs = new List<int>();
            public List<DocVersion> Versions;
            public bool IsDocument => Sord.type >= 254;
        }

        readonly Dictionary<int, Entry> entries = new Dictionary<int, Entry>();
        readonly Dictionary<int, string> files = new Dictionary<int, string>();
        readonly HashSet<string> uploads = new HashSet<string>();
        readonly Dictionary<int, string> cryptPasswords = new Dictionary<int, string>();
        readonly Dictionary<string, KeyValuePair<JobState, Task>> jobs = new Dictionary<string, KeyValuePair<JobState, Task>>();
        int nextEntryId = ROOT_ID + 1, nextVersionId = 1;

        void InitContent()
        {
            masks[0] = new DocMask { id = 0, guid = NewGuid(), name = "Basic entry", lines = new DocMaskLine[0] };
            entries[ROOT_ID] = new Entry { Sord = new Sord { id = ROOT_ID, guid = NewGuid(), name = Name, type = 1, maskName = masks[0].name, lockId = -1,
                ownerId = ADMIN_ID, ownerName = "Administrator", IDateIso = Now(), objKeys = new ObjKey[0],
                aclItems = new[] { new AclItem { id = EVERYONE_ID, name = "Everyone", type = TYPE_GROUP, access = ACCESS_ALL } } } };
        }

        // Documents of this encryption set can be downloaded by sessions that provided the password.
        public void SetEncryptionPassword(int encryptionSet, string password) { lock (Sync) cryptPasswords[encryptionSet] = password; }

        /// <summary>
        /// This stub resolves only numeric ids, GUIDs and ids that start with MD5. The index server
        /// also accepts other forms, such as archive paths, which give ERR_NOT_FOUND here.
        /// </summary>
        Entry Resolve(string objId)
        {
            Entry e = null;
            var s = (objId ?? "").Trim();
            if (int.TryParse(s, out var id)) entries.TryGetValue(id, out e);
            else if (s.StartsWith("MD5", StringComparison.OrdinalIgnoreCase))
            {
                var md5 = s.Substring(3).TrimStart(':');
                e = entries.Values.FirstOrDefault(x => x.Versions != null && x.Versions.Any(v => !v.deleted && string.Equals(v.md5, md5, StringComparison.OrdinalIgnoreCase)));
            }
            else if (Guid.TryParse(s.Trim('(', ')', '{', '}'), out var g))
            {
                var guid = "(" + g.ToString().ToUpperInvariant() + ")";
                e = entries.Values.FirstOrDefault(x => x.Sord.guid == guid);
            }
            return e ?? throw Fail(ERR_NOT_FOUND, "Entry not found", objId);
        }

        Entry Need(IXSession s, Entry e, int access)
        {
            if ((AccessOf(s, e.Sord.aclItems) & access) != access) throw Fail(ERR_ACCESS, "Access denied", e.Sord.id.ToString());
            return e;
        }

        void TakeLock(IXSession s, Entry e, LockZ lockZ)
        {
            var mode = lockZ?.bset ?? 0;
            if (mode == 0) return;
            if (e.Sord.lockId != -1 && e.Sord.lockId != s.User.id && mode != LockC.FORCE.bset)
                throw Fail(ERR_LOCKED, "Locked by " + e.Sord.lockName, e.Sord.id.ToString());
            e.Sord.lockId = s.User.id;
            e.Sord.lockName = s.User.name;
            Log(s, e.Sord.id, 4);
        }

        void CheckNotLockedByOther(IXSession s, Entry e, LockZ lockZ)
        {
            if (e.Sord.lockId != -1 && e.Sord.lockId != s.User.id && lockZ?.bset != LockC.FORCE.bset)
                throw Fail(ERR_LOCKED, "Locked by " + e.Sord.lockName, e.Sord.id.ToString());
        }

        void ReleaseLock(IXSession s, Entry e, LockZ unlockZ)
        {
            var mode = unlockZ?.bset ?? 0;
            if ((mode == LockC.YES.bset || mode == LockC.FORCE.bset) && e.Sord.lockId != -1)
            {
                e.Sord.lockId = -1;
                e.Sord.lockName = null;
                Log(s, e.Sord.id, 5);
            }
        }

        Sord ToClient(IXSession s, Entry e)
        {
            var sord = Copy(e.Sord);
            sord.access = AccessOf(s, e.Sord.aclItems);
            sord.refPaths = e.Sord.id == ROOT_ID ? new ArcPath[0] : new[] { e.Sord.parentId }.Concat(e.Refs).Select(PathTo).ToArray();
            sord.linksGoOut = LinksOf(e.Sord.id);
            return sord;
        }

        // The path from below the root down to the given folder.
        ArcPath PathTo(int folderId)
        {
            var path = new List<IdName>();
            for (var id = folderId; id != ROOT_ID && entries.TryGetValue(id, out var f); id = f.Sord.parentId)
                path.Insert(0, new IdName { id = id, name = f.Sord.name, guid = f.Sord.guid });
            return new ArcPath { path = path.ToArray(), pathAsString = string.Concat(path.Select(p => "¶" + p.name)) };
        }

        Document DocOf(Entry e) => new Document
        {
            objId = e.Sord.id.ToString(),
            docs = (e.Versions ?? new List<DocVersion>()).OrderByDescending(v => v.workVersion).ThenByDescending(v => v.id)
                .Select(v => { var c = Copy(v); c.url = Url + "/readdoc/" + v.id; return c; }).ToArray()
        };

        // With a docId (checkoutDoc) the document holds just that version.
        internal EditInfo CheckoutSord(IXSession s, string objId, EditInfoZ z, LockZ lockZ, bool withDocument, string docId = null)
        {
            var e = Need(s, Resolve(objId), ACCESS_READ);
            var bits = z?.bset ?? 0;
            var document = withDocument || (bits & EditInfoC.mbDocument) != 0 ? DocOf(e) : null;
            if (document != null && !string.IsNullOrEmpty(docId))
            {
                document.docs = document.docs.Where(v => v.id.ToString() == docId).ToArray();
                if (document.docs.Length == 0) throw Fail(ERR_NOT_FOUND, "Document version not found", docId);
            }
            TakeLock(s, e, lockZ);
            return new EditInfo
            {
                sord = ToClient(s, e),
                document = document,
                maskNames = (bits & EditInfoC.mbMaskNames) != 0 ? MaskNames() : null,
                sordTypes = (bits & EditInfoC.mbSordTypes) != 0 ? Copy(sordTypes.ToArray()) : null
            };
        }

        internal EditInfo CreateSord(IXSession s, string parentId, string maskId, EditInfoZ z, bool document)
        {
            var parent = string.IsNullOrEmpty(parentId) ? null : Need(s, Resolve(parentId), ACCESS_READ);
            var mask = ResolveMask(string.IsNullOrEmpty(maskId) ? "0" : maskId);
            var bits = z?.bset ?? 0;
            var sord = new Sord
            {
                parentId = parent?.Sord.id ?? 0, mask = mask.id, maskName = mask.name, type = document ? 254 : 1,
                objKeys = (mask.lines ?? new DocMaskLine[0]).Select(l => new ObjKey { id = l.id, name = l.key, data = new string[0] }).ToArray(),
                aclItems = Copy(parent?.Sord.aclItems), ownerId = s.User.id, ownerName = s.User.name, IDateIso = Now(), XDateIso = document ? Now() : null
            };
            return new EditInfo
            {
                sord = sord, document = document ? new Document { docs = new DocVersion[0] } : null,
                maskNames = (bits & EditInfoC.mbMaskNames) != 0 ? MaskNames() : null,
                sordTypes = (bits & EditInfoC.mbSordTypes) != 0 ? Copy(sordTypes.ToArray()) : null
            };
        }

        internal int CheckinSord(IXSession s, Sord sord, LockZ unlockZ, bool document)
        {
            if (sord == null) throw Fail(ERR_INVALID, "No entry given", "sord");
            var mask = ResolveMask(sord.mask.ToString());
            Entry e;
            if (sord.id <= 0)
            {
                if (!entries.TryGetValue(sord.parentId, out var parent) || parent.IsDocument) throw Fail(ERR_NOT_FOUND, "Parent folder not found", sord.parentId.ToString());
                Need(s, parent, ACCESS_WRITE);
                var stored = Copy(sord);
                stored.id = nextEntryId++;
                stored.guid = string.IsNullOrEmpty(sord.guid) || entries.Values.Any(x => x.Sord.guid == sord.guid) ? NewGuid() : sord.guid;
                stored.ownerId = s.User.id;
                stored.ownerName = s.User.name;
                stored.IDateIso = Now();
                stored.lockId = -1;
                stored.lockName = null;
                stored.deleted = false;
                stored.refPaths = null;
                stored.aclItems = stored.aclItems ?? Copy(parent.Sord.aclItems);
                stored.details = stored.details ?? new SordDetails();
                if (document && stored.type < 254) stored.type = 254;
                e = entries[stored.id] = new Entry { Sord = stored };
                if (e.IsDocument) e.Versions = new List<DocVersion>();
                Log(s, stored.id, 1);
            }
            else
            {
                e = Need(s, Resolve(sord.id.ToString()), ACCESS_WRITE);
                CheckNotLockedByOther(s, e, unlockZ);
                if (sord.deleted && !e.Sord.deleted) MarkDeleted(s, Need(s, e, ACCESS_DELETE));
                else if (!sord.deleted && e.Sord.deleted) MarkRestored(s, Need(s, e, ACCESS_DELETE));
                var t = e.Sord;
                t.name = sord.name; t.desc = sord.desc; t.type = sord.type; t.XDateIso = sord.XDateIso;
                t.objKeys = Copy(sord.objKeys) ?? t.objKeys;
                t.aclItems = Copy(sord.aclItems) ?? t.aclItems;
                t.details = Copy(sord.details) ?? t.details;
                if (e.IsDocument && e.Versions == null) e.Versions = new List<DocVersion>();
                Log(s, t.id, 2);
            }
            e.Sord.mask = mask.id;
            e.Sord.maskName = mask.name;
            ReleaseLock(s, e, unlockZ);
            return e.Sord.id;
        }

        internal Document CheckinDocBegin(IXSession s, Document document)
        {
            var d = Copy(document) ?? new Document();
            foreach (var v in d.docs ?? new DocVersion[0])
                if (v.id <= 0 && string.IsNullOrEmpty(v.uploadResult))
                {
                    var token = Guid.NewGuid().ToString("N");
                    uploads.Add(token);
                    v.url = Url + "/upload/" + token;
                }
            return d;
        }

        internal string Upload(IXSession s, string url, string file)
        {
            lock (Sync)
            {
                CheckSession(s);
                var token = url?.Substring(url.LastIndexOf('/') + 1);
                if (token == null || !uploads.Contains(token)) throw Fail(ERR_INVALID, "Unknown upload URL", url);
                File.Copy(file, Path.Combine(FileStore, "up_" + token), true);
                return token;
            }
        }

        internal Document CheckinDocEnd(IXSession s, Sord sord, Document document, LockZ unlockZ)
        {
            var e = entries[CheckinSord(s, sord, LockC.NO, true)];
            var versions = e.Versions ?? throw Fail(ERR_INVALID, "Not a document", e.Sord.id.ToString());
            foreach (var v in document?.docs ?? new DocVersion[0])
            {
                if (v.id > 0)
                {
                    var old = versions.FirstOrDefault(x => x.id == v.id) ?? throw Fail(ERR_NOT_FOUND, "Version not found", v.id.ToString());
                    old.deleted = v.deleted; old.comment = v.comment; old.version = v.version; old.milestone = v.milestone;
                    if (v.workVersion) versions.ForEach(x => x.workVersion = x == old);
                    continue;
                }
                var upload = v.uploadResult == null ? null : Path.Combine(FileStore, "up_" + v.uploadResult);
                if (upload == null || !uploads.Remove(v.uploadResult) || !File.Exists(upload)) throw Fail(ERR_INVALID, "The version's file was not uploaded", v.uploadResult);
                var ext = (v.ext ?? "").TrimStart('.');
                var nv = new DocVersion
                {
                    id = nextVersionId++, objId = e.Sord.id, version = string.IsNullOrEmpty(v.version) ? (versions.Count + 1).ToString() : v.version,
                    comment = v.comment, ext = ext, milestone = v.milestone, workVersion = true, size = new FileInfo(upload).Length, md5 = Md5(upload),
                    createDateIso = Now(), ownerId = s.User.id, ownerName = s.User.name, encryptionSet = e.Sord.details?.encryptionSet ?? 0
                };
                var target = Path.Combine(FileStore, "v" + nv.id + (ext.Length > 0 ? "." + ext : ""));
                File.Move(upload, target);
                files[nv.id] = target;
                versions.ForEach(x => x.workVersion = false);
                versions.Add(nv);
                var st = sordTypes.FirstOrDefault(t => t.id >= 254 && (t.extensions ?? new string[0]).Any(x => string.Equals(x.TrimStart('.'), ext, StringComparison.OrdinalIgnoreCase)));
                if (st != null && e.Sord.type == 254) e.Sord.type = st.id;
                Log(s, e.Sord.id, 3, nv.comment);
            }
            ReleaseLock(s, e, unlockZ);
            return DocOf(e);
        }

        static string Md5(string file)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var f = File.OpenRead(file))
                return BitConverter.ToString(md5.ComputeHash(f)).Replace("-", "");
        }

        internal void Download(IXSession s, string url, string file)
        {
            string source;
            lock (Sync)
            {
                CheckSession(s);
                var idText = url?.Substring(url.LastIndexOf('/') + 1);
                if (!int.TryParse(idText, out var vid) || !files.TryGetValue(vid, out source)) throw Fail(ERR_NOT_FOUND, "Document file not found", url);
                var e = entries.Values.First(x => x.Versions != null && x.Versions.Any(v => v.id == vid));
                Need(s, e, ACCESS_READ);
                var set = e.Versions.First(v => v.id == vid).encryptionSet;
                if (set != 0 && !s.CryptSets.Contains(set)) throw Fail(ERR_CRYPT_NO_PASSWORD, "No password given for the encryption set", set.ToString());
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.Copy(source, file, true);
        }

        internal void ProvideCryptPassword(IXSession s, string encryptionSet, string encryptedPassword)
        {
            if (!int.TryParse(encryptionSet, out var set) || !cryptPasswords.TryGetValue(set, out var pwd) || EncodePassword(pwd) != encryptedPassword)
                throw Fail(ERR_CRYPT_NO_PASSWORD, "Wrong password for the encryption set", encryptionSet);
            s.CryptSets.Add(set);
        }

        IEnumerable<Entry> Subtree(Entry e) => new[] { e }.Concat(entries.Values.Where(x => x.Sord.parentId == e.Sord.id && x.Sord.id != e.Sord.id).ToList().SelectMany(Subtree));

        internal bool RefSord(IXSession s, string oldParentId, string newParentId, string objId)
        {
            var e = Resolve(objId);
            var np = Need(s, Resolve(newParentId), ACCESS_WRITE);
            if (np.IsDocument || Subtree(e).Contains(np)) throw Fail(ERR_INVALID, "Invalid target folder", newParentId);
            if (string.IsNullOrEmpty(oldParentId))
            {
                Need(s, e, ACCESS_READ);
                if (e.Sord.parentId == np.Sord.id || e.Refs.Contains(np.Sord.id)) return true;
                e.Refs.Add(np.Sord.id);
                Log(s, e.Sord.id, 8, np.Sord.name);
                return true;
            }
            var op = Resolve(oldParentId);
            Need(s, e, ACCESS_WRITE);
            CheckNotLockedByOther(s, e, LockC.NO);
            e.Refs.Remove(np.Sord.id);
            if (e.Sord.parentId == op.Sord.id) e.Sord.parentId = np.Sord.id;
            else if (e.Refs.Remove(op.Sord.id)) e.Refs.Add(np.Sord.id);
            else throw Fail(ERR_NOT_FOUND, "The entry is not in the given folder", oldParentId);
            Log(s, e.Sord.id, 9, np.Sord.name);
            return true;
        }

        void MarkDeleted(IXSession s, Entry e) { foreach (var x in Subtree(e)) x.Sord.deleted = true; Log(s, e.Sord.id, 6); }

        void MarkRestored(IXSession s, Entry e) { foreach (var x in Subtree(e)) x.Sord.deleted = false; Log(s, e.Sord.id, 7); }

        internal bool DeleteSord(IXSession s, string parentId, string objId, DeleteOptions options)
        {
            var e = Resolve(objId);
            if (e.Sord.id == ROOT_ID) throw Fail(ERR_INVALID, "The root folder cannot be deleted", objId);
            if (!string.IsNullOrEmpty(parentId) && int.TryParse(parentId, out var pid) && e.Refs.Contains(pid))
            {
                Need(s, Resolve(parentId), ACCESS_WRITE);
                e.Refs.Remove(pid);
                Log(s, e.Sord.id, 10);
                return true;
            }
            Need(s, e, ACCESS_DELETE);
            CheckNotLockedByOther(s, e, LockC.NO);
            if (options?.deleteFinally != true) { MarkDeleted(s, e); return true; }
            if (!e.Sord.deleted) throw Fail(ERR_INVALID, "Only deleted entries can be deleted finally", objId);
            foreach (var x in Subtree(e).ToList())
            {
                entries.Remove(x.Sord.id);
                foreach (var v in x.Versions ?? new List<DocVersion>())
                    if (files.TryGetValue(v.id, out var f)) { File.Delete(f); files.Remove(v.id); }
            }
            foreach (var x in entries.Values) x.Refs.RemoveAll(r => !entries.ContainsKey(r));
            Log(s, e.Sord.id, 12);
            return true;
        }

        internal bool RestoreSord(IXSession s, string objId, RestoreOptions options)
        {
            var e = Need(s, Resolve(objId), ACCESS_DELETE);
            if (!e.Sord.deleted) throw Fail(ERR_INVALID, "The entry is not deleted", objId);
            if (options?.singleObject == true) { e.Sord.deleted = false; Log(s, e.Sord.id, 7); }
            else MarkRestored(s, e);
            return true;
        }

        internal JobState ProcessTrees(IXSession s, NavigationInfo navigationInfo, ProcessInfo processInfo)
        {
            // This stub handles only the copy operation of a ProcessInfo and gives ERR_INVALID for
            // anything else. The index server's processTrees also runs other kinds of operations
            // over a tree.
            var copy = processInfo?.procCopyElements ?? throw Fail(ERR_INVALID, "Only tree copies are supported", "procCopyElements");
            var target = Need(s, Resolve(copy.targetParentId), ACCESS_WRITE);
            var state = new JobState { jobGuid = NewGuid(), jobRunning = true };
            var starts = navigationInfo?.startIDs ?? new string[0];
            var task = Task.Run(() =>
            {
                foreach (var id in starts)
                    lock (Sync)
                        try { CopyTree(s, Need(s, Resolve(id), ACCESS_READ), target, !copy.copyOnlyBaseElement, state); }
                        catch (Exception) { state.countErrors++; }
                lock (Sync) state.jobRunning = false;
            });
            jobs[state.jobGuid] = new KeyValuePair<JobState, Task>(state, task);
            return Copy(state);
        }

        void CopyTree(IXSession s, Entry source, Entry target, bool children, JobState state)
        {
            if (Subtree(source).Contains(target)) throw Fail(ERR_INVALID, "A folder cannot be copied into itself", target.Sord.id.ToString());
            var sord = Copy(source.Sord);
            sord.id = -1; sord.guid = null; sord.parentId = target.Sord.id;
            var e = entries[CheckinSord(s, sord, LockC.NO, source.IsDocument)];
            e.Sord.deleted = source.Sord.deleted;
            foreach (var v in source.Versions ?? new List<DocVersion>())
            {
                var nv = Copy(v);
                nv.id = nextVersionId++;
                nv.objId = e.Sord.id;
                files[nv.id] = Path.Combine(FileStore, "v" + nv.id + Path.GetExtension(files[v.id]));
                File.Copy(files[v.id], files[nv.id]);
                e.Versions.Add(nv);
            }
            Log(s, e.Sord.id, 11, source.Sord.id.ToString());
            state.countProcessed++;
            if (children)
                foreach (var c in entries.Values.Where(x => x.Sord.parentId == source.Sord.id).ToList())
                    if ((AccessOf(s, c.Sord.aclItems) & ACCESS_READ) != 0) CopyTree(s, c, e, true, state);
        }

        internal JobState QueryJobState(IXSession s, string jobGuid, bool waitForJob)
        {
            KeyValuePair<JobState, Task> job;
            lock (Sync)
            {
                CheckSession(s);
                if (jobGuid == null || !jobs.TryGetValue(jobGuid, out job)) throw Fail(ERR_NOT_FOUND, "Job not found", jobGuid);
            }
            if (waitForJob) job.Value.Wait();
            lock (Sync) return Copy(job.Key);
        }
    }
}
