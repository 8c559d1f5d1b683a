/*
 * The user logged in to the index server and the group memberships of users, read from the server
 * through the connection in the business layer's data base and kept until ClearCaches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Looks up users and groups through the data base's connection and caches each result until
    /// ClearCaches runs. It also walks group memberships in both directions.
    /// </summary>
    public class UserService : IUserService
    {
        #region Felder
        /// <summary>
        /// The cache ignores case, and each user is stored twice, under the invariant id string and
        /// under the name, so one dictionary serves both kinds of lookup.
        /// </summary>
        private readonly Dictionary<string, UserInfo> _users = new Dictionary<string, UserInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The personal folder found by CurrentUserFolder; ClearCaches resets it.
        /// </summary>
        private FWFolder _currentUserFolder;
        #endregion

        #region Properties
        public IBusinessLayer BusinessLayer { get; private set; }

        /// <summary>
        /// Read on each use, so a connection newly placed in the data base is used right away,
        /// while the cached entries stay until ClearCaches.
        /// </summary>
        protected FWConnection Connection => BusinessLayer?.DataBase?.IXConnection;

        public UserInfo CurrentUser => Connection?.Session.User;

        public FWFolder CurrentUserFolder
        {
            get
            {
                // The server is queried again on every get for as long as no folder has been
                // found.
                if (_currentUserFolder == null && Connection != null && CurrentUser != null)
                {
                    // The personal folder is the folder below the archive root named after the user.
                    var find = new FindInfo { findChildren = new FindChildren { parentId = "1", endLevel = 1 }, findByIndex = new FindByIndex { name = CurrentUser.name } };
                    var result = Connection.Content.FindSords(find);
                    // The first result that is an FWFolder is taken; results of any other kind are
                    // skipped.
                    for (int i = 0; i < result.Count && _currentUserFolder == null; i++)
                    {
                        _currentUserFolder = result[i] as FWFolder;
                    }
                }
                return _currentUserFolder;
            }
        }
        #endregion

        #region Methoden
        public void Initialize(IBusinessLayer businessLayer)
        {
            // Clears the caches so that nothing from an earlier business layer remains.
            BusinessLayer = businessLayer ?? throw new ArgumentNullException(nameof(businessLayer));
            ClearCaches();
        }

        /// <summary>
        /// The id becomes its invariant string, for example 42 becomes "42", and goes through the
        /// same cache as names.
        /// </summary>
        public UserInfo GetUser(int id) => GetUser(id.ToString(CultureInfo.InvariantCulture));

        public UserInfo GetUser(string username)
        {
            lock (_users)
            {
                // On a miss, the key is sent to checkoutUsers. A found user is cached under both
                // id and name, so GetUser(42) and GetUser of the same user's name then hit the
                // cache. A user that is not found is not cached and is asked for again on the next
                // call.
                if (!_users.TryGetValue(username, out var user))
                {
                    user = Connection.Ix.checkoutUsers(new[] { username }, null, LockC.NO).FirstOrDefault();
                    if (user != null)
                    {
                        _users[user.id.ToString(CultureInfo.InvariantCulture)] = user;
                        _users[user.name] = user;
                    }
                }
                return user;
            }
        }

        public IReadOnlyList<int> GetGroupIdsRecursive(int id) => GetGroupsRecursive(id).Select(g => g.id).ToList();

        public IReadOnlyList<int> GetGroupIdsRecursive(UserInfo user) => GetGroupsRecursive(user).Select(g => g.id).ToList();

        public IReadOnlyList<UserInfo> GetGroupsRecursive(int id) => GetGroupsRecursive(GetUser(id));

        /// <summary>
        /// Breadth-first walk over groupList that also follows the groups of groups. Ids already
        /// collected are skipped, so cycles end. For example, a user in group 5, with 5 in 7 and 7
        /// in 5, gives [5, 7].
        /// </summary>
        public IReadOnlyList<UserInfo> GetGroupsRecursive(UserInfo user)
        {
            var groups = new List<UserInfo>();
            var pending = new Queue<int>(user?.groupList ?? new int[0]);
            while (pending.Count > 0)
            {
                int groupId = pending.Dequeue();
                if (groups.Any(g => g.id == groupId))
                {
                    continue;
                }
                var group = GetUser(groupId);
                // Ids the server does not resolve are skipped.
                if (group == null)
                {
                    continue;
                }
                groups.Add(group);
                foreach (int parentId in group.groupList ?? new int[0])
                {
                    pending.Enqueue(parentId);
                }
            }
            return groups;
        }

        /// <summary>
        /// Reads all users and all groups from the server and keeps those whose transitive groups
        /// contain groupId. The group itself is excluded.
        /// </summary>
        public IReadOnlyList<int> GetMemberIdsRecursive(int groupId)
        {
            var all = Connection.Ix.checkoutUsers(null, CheckoutUsersC.ALL_USERS, LockC.NO)
                .Concat(Connection.Ix.checkoutUsers(null, CheckoutUsersC.ALL_GROUPS, LockC.NO));
            return all.Where(u => u.id != groupId && GetGroupIdsRecursive(u).Contains(groupId)).Select(u => u.id).ToList();
        }

        public void ClearCaches()
        {
            lock (_users)
                _users.Clear();
            // Reset outside the lock, which guards only the dictionary.
            _currentUserFolder = null;
        }
        #endregion
    }
}
