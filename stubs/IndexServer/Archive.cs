// Stand-in for the index server itself: one in-memory archive per URL (users, sessions, rights, reports), set up by tests and the start example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using byps;

namespace EloixClient.IndexServer
{
    internal class IXSession
    {
        public IndexServerArchive Archive;
        public UserInfo User;
        public LoginResult LoginResult;
        public bool Alive = true;
        public readonly Dictionary<string, IndexServerArchive.SearchState> Searches = new Dictionary<string, IndexServerArchive.SearchState>();
        public readonly HashSet<int> CryptSets = new HashSet<int>();
    }

    public partial class IndexServerArchive : IDisposable
    {
        public const int ADMIN_ID = 0, ROOT_ID = 1, EVERYONE_ID = 9999;
        public const int TYPE_GROUP = 0, TYPE_USER = 1, FLAG_LOCKED_USER = 0x08000000;
        public const int ACCESS_READ = 1, ACCESS_WRITE = 2, ACCESS_DELETE = 4, ACCESS_EDIT = 8, ACCESS_EDIT_FOLDER = 16, ACCESS_ALL = 63;
        public const int ERR_ACCESS = 2001, ERR_NOT_FOUND = 2002, ERR_LOCKED = 2003, ERR_CRYPT_NO_PASSWORD = 2004, ERR_INVALID = 2005,
            ERR_LOGIN = 2006, ERR_SESSION = 2007, ERR_FUNCTION = 2008;
        static readonly string[] ActionNames = { "", "Created", "Changed", "Version checked in", "Locked", "Unlocked", "Deleted", "Restored",
            "Reference created", "Moved", "Reference removed", "Copied", "Deleted finally" };

        static readonly Dictionary<string, IndexServerArchive> Registry = new Dictionary<string, IndexServerArchive>(StringComparer.OrdinalIgnoreCase);
        internal readonly object Sync = new object();
        class Account { public UserInfo Info; public string Password; }
        readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
        readonly Dictionary<string, IXSession> sessions = new Dictionary<string, IXSession>();
        readonly Dictionary<string, Func<UserInfo, Any, Any>> functions = new Dictionary<string, Func<UserInfo, Any, Any>>();
        readonly List<ReportInfo> reports = new List<ReportInfo>();
        int nextUserId = 1;

        IndexServerArchive(string url, string name, string adminPassword)
        {
            Url = url;
            Name = name;
            FileStore = Path.Combine(Path.GetTempPath(), "IndexServerArchive_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(FileStore);
            accounts[ADMIN_ID] = new Account { Info = new UserInfo { id = ADMIN_ID, name = "Administrator", type = TYPE_USER, groupList = new int[0] }, Password = adminPassword };
            accounts[EVERYONE_ID] = new Account { Info = new UserInfo { id = EVERYONE_ID, name = "Everyone", type = TYPE_GROUP, groupList = new int[0] } };
            InitContent();
        }

        public string Url { get; }
        public string Name { get; }
        public string FileStore { get; }

        // Registers an archive under an index-server URL of this machine; IXConnFactory(url, ...) then reaches it.
        public static IndexServerArchive Create(string url, string archiveName = "Archive", string adminPassword = "admin")
        {
            var u = new Uri(url);
            // A real index server is reached over the network on whatever host runs it, but this
            // one answers only inside the process, so a URL that names another machine is refused.
            if (!u.IsLoopback && !string.Equals(u.Host, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The index-server URL must point at this machine: " + url);
            var a = new IndexServerArchive(url.TrimEnd('/'), archiveName, adminPassword);
            lock (Registry) Registry[a.Url] = a;
            return a;
        }

        public static IndexServerArchive Find(string url)
        {
            lock (Registry)
                if (url != null && Registry.TryGetValue(url.TrimEnd('/'), out var a)) return a;
            throw new InvalidOperationException("No index server answers at " + url + ".");
        }

        public void Dispose()
        {
            lock (Registry) if (Registry.TryGetValue(Url, out var a) && a == this) Registry.Remove(Url);
            lock (Sync) foreach (var s in sessions.Values) s.Alive = false;
            try { Directory.Delete(FileStore, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        public int AddUser(string name, string password, int flags = 0, int flags2 = 0, params int[] groupIds) => AddAccount(name, password, TYPE_USER, flags, flags2, groupIds);

        public int AddGroup(string name, params int[] parentGroupIds) => AddAccount(name, null, TYPE_GROUP, 0, 0, parentGroupIds);

        // An option group: a group flagged with the highest bit, whose option values lie between the global and its members' values.
        public int AddOptionGroup(string name) => AddAccount(name, null, TYPE_GROUP, int.MinValue, 0, null);

        int AddAccount(string name, string password, int type, int flags, int flags2, int[] groupIds)
        {
            lock (Sync)
            {
                if (accounts.Values.Any(x => string.Equals(x.Info.name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new ArgumentException("Name in use: " + name);
                foreach (var g in groupIds ?? new int[0])
                    if (!accounts.TryGetValue(g, out var ga) || ga.Info.type != TYPE_GROUP) throw new ArgumentException("No such group: " + g);
                while (accounts.ContainsKey(nextUserId)) nextUserId++;
                var info = new UserInfo { id = nextUserId, name = name, type = type, flags = flags, flags2 = flags2, groupList = groupIds ?? new int[0] };
                accounts[info.id] = new Account { Info = info, Password = password };
                return info.id;
            }
        }

        // A registered function gets the calling user and the argument and returns its result.
        public void RegisterFunction(string name, Func<UserInfo, Any, Any> function) { lock (Sync) functions[name] = function; }

        internal IXSession Login(string user, string password, string runAs, string computerName)
        {
            lock (Sync)
            {
                var acc = FindAccount(user);
                if (acc == null || acc.Info.type != TYPE_USER || acc.Password != password || (acc.Info.flags & FLAG_LOCKED_USER) != 0)
                    throw Fail(ERR_LOGIN, "Login failed", user);
                if (!string.IsNullOrEmpty(runAs))
                {
                    if (acc.Info.id != ADMIN_ID) throw Fail(ERR_ACCESS, "Only the administrator may run as another user", runAs);
                    acc = FindAccount(runAs);
                    if (acc == null || acc.Info.type != TYPE_USER) throw Fail(ERR_LOGIN, "Login failed", runAs);
                }
                return NewSession(acc.Info);
            }
        }

        internal IXSession Resume(string ticket)
        {
            lock (Sync)
            {
                if (ticket == null || !sessions.TryGetValue(ticket, out var s)) throw Fail(ERR_SESSION, "Invalid ticket", ticket);
                return NewSession(accounts[s.User.id].Info);
            }
        }

        IXSession NewSession(UserInfo user)
        {
            var s = new IXSession { Archive = this, User = Copy(user) };
            s.LoginResult = new LoginResult { clientInfo = new ClientInfo { ticket = Guid.NewGuid().ToString("N") }, user = Copy(user) };
            sessions[s.LoginResult.clientInfo.ticket] = s;
            return s;
        }

        internal void Logout(IXSession s)
        {
            lock (Sync) { s.Alive = false; sessions.Remove(s.LoginResult.clientInfo.ticket); }
        }

        internal void CheckSession(IXSession s)
        {
            if (!s.Alive) throw Fail(ERR_SESSION, "The session has ended", s.LoginResult.clientInfo.ticket);
        }

        Account FindAccount(string nameOrId) =>
            int.TryParse(nameOrId, out var id) && accounts.TryGetValue(id, out var a) ? a
            : accounts.Values.FirstOrDefault(x => string.Equals(x.Info.name, nameOrId, StringComparison.OrdinalIgnoreCase));

        // The user's own id, the ids of all groups it belongs to (recursively) and the everyone group.
        HashSet<int> MemberIds(int userId)
        {
            var ids = new HashSet<int> { userId, EVERYONE_ID };
            var todo = new Stack<int>(new[] { userId });
            while (todo.Count > 0)
                if (accounts.TryGetValue(todo.Pop(), out var a))
                    foreach (var g in a.Info.groupList ?? new int[0])
                        if (ids.Add(g)) todo.Push(g);
            return ids;
        }

        int AccessOf(IXSession s, AclItem[] acl)
        {
            if (s.User.id == ADMIN_ID) return ACCESS_ALL;
            var ids = MemberIds(s.User.id);
            return (acl ?? new AclItem[0]).Where(i => ids.Contains(i.id) && (i.andGroups == null || i.andGroups.All(g => ids.Contains(g.id))))
                .Aggregate(0, (acc, i) => acc | i.access);
        }

        internal Any ExecuteRegisteredFunction(IXSession s, string name, Any arg)
        {
            Func<UserInfo, Any, Any> f;
            UserInfo user;
            lock (Sync)
            {
                CheckSession(s);
                if (name == null || !functions.TryGetValue(name, out f)) throw Fail(ERR_FUNCTION, "No registered function of this name", name);
                user = Copy(s.User);
            }
            try { return f(user, arg); }
            catch (BException) { throw; }
            catch (Exception ex) { throw Fail(ERR_FUNCTION, ex.Message, name); }
        }

        void Log(IXSession s, int objId, int actionNo, string comment = null) =>
            reports.Add(new ReportInfo { objId = objId, userId = s.User.id, userName = s.User.name, actionNo = actionNo, action = ActionNames[actionNo], comment = comment, actTimeISO = Now() });

        internal static BException Fail(int type, string message, string details) =>
            new BException(BException.REMOTE_ERROR, "[ELOIX:" + type + "]" + message + "[" + details + "]", message + " (" + details + ")");

        internal static IXExceptionData ParseException(string message)
        {
            var m = Regex.Match(message ?? "", @"\[ELOIX:(\d+)\](.*?)\[(.*)\]", RegexOptions.Singleline);
            return m.Success ? new IXExceptionData { exceptionType = int.Parse(m.Groups[1].Value), message = m.Groups[2].Value, details = m.Groups[3].Value } : null;
        }

        internal static string EncodePassword(string password) => password == null ? null : "S-" + Convert.ToBase64String(Encoding.UTF8.GetBytes(password));

        static string Now() => IXConnection.StaticDateToIso(DateTime.Now);

        static string NewGuid() => "(" + Guid.NewGuid().ToString().ToUpperInvariant() + ")";

        static bool Like(string value, string pattern) =>
            string.IsNullOrEmpty(pattern) || Regex.IsMatch(value ?? "", "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        // Deep copy of the data classes, so that nothing a client holds is shared with the archive.
        internal static T Copy<T>(T o) => (T)CopyObject(o);

        static object CopyObject(object o)
        {
            if (o == null || o is string || o.GetType().IsValueType) return o;
            if (o is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyObject(a.GetValue(i)), i);
                return r;
            }
            var c = Activator.CreateInstance(o.GetType());
            foreach (var p in o.GetType().GetProperties())
                if (p.CanWrite && p.GetIndexParameters().Length == 0) p.SetValue(c, CopyObject(p.GetValue(o)));
            return c;
        }
    }
}
