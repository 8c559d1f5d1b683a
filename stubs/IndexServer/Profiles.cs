// Stand-in for the index server's user profiles: key/value options kept per user or group id, read by anyone, written by the owner or the administrator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EloixClient.IndexServer
{
    public class UserProfile
    {
        public int userId { get; set; }
        public KeyValue[] options { get; set; }
    }

    public partial class IndexServerArchive
    {
        readonly Dictionary<int, Dictionary<string, string>> profiles = new Dictionary<int, Dictionary<string, string>>();

        internal UserProfile CheckoutUserProfile(IXSession s, UserProfile profile)
        {
            var id = profile?.userId ?? s.User.id;
            profiles.TryGetValue(id, out var map);
            return new UserProfile { userId = id, options = (map ?? new Dictionary<string, string>()).Select(kv => new KeyValue { key = kv.Key, value = kv.Value }).ToArray() };
        }

        // An option whose value is null is removed from the profile.
        internal void CheckinUserProfile(IXSession s, UserProfile profile)
        {
            if (profile == null) throw Fail(ERR_INVALID, "No profile", null);
            if (profile.userId != s.User.id && s.User.id != ADMIN_ID) throw Fail(ERR_ACCESS, "Only the owner or the administrator may write a profile", profile.userId.ToString());
            if (!profiles.TryGetValue(profile.userId, out var map)) profiles[profile.userId] = map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in profile.options ?? new KeyValue[0])
                if (kv.value == null) map.Remove(kv.key); else map[kv.key] = kv.value;
        }
    }
}
