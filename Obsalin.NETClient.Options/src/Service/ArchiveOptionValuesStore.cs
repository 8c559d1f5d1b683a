/*
 * Reads and writes option values as key/value entries of the index server user profile whose id is
 * the table's UserOptGroupId. The table must therefore carry an id for either call.
 */
using System.Collections.Generic;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Options.Service
{
    /// <summary>
    /// Keeps option values on the index server, in the profile of the table's user or group
    /// (the global values in the profile of <see cref="Obsalin.NETClient.Common.Helpers.Constants.Constants.USER_ID_GLOBAL_OPTION_VALUES"/>).
    /// </summary>
    internal class ArchiveOptionValuesStore : IOptionValuesStore
    {
        private readonly FWConnection _connection;

        public ArchiveOptionValuesStore(FWConnection connection)
        {
            _connection = connection;
        }

        public IDictionary<string, string> Read(IOptionValuesTable table, IEnumerable<string> optionKeys)
        {
            // Read checks out the whole profile and keeps only the entries whose key was asked
            // for; a missing profile or option list gives an empty dictionary.
            var keys = new HashSet<string>(optionKeys);
            var profile = _connection.Ix.checkoutUserProfile(new UserProfile { userId = table.UserOptGroupId.Value }, LockC.NO);
            return (profile?.options ?? new KeyValue[0])
                .Where(kv => keys.Contains(kv.key))
                .ToDictionary(kv => kv.key, kv => kv.value);
        }

        public void Write(IOptionValuesTable table, IDictionary<string, string> values)
        {
            // Write sends only the given pairs, each as one KeyValue entry of the checked-in
            // profile.
            var options = values.Select(pair => new KeyValue { key = pair.Key, value = pair.Value }).ToArray();
            _connection.Ix.checkinUserProfile(new UserProfile { userId = table.UserOptGroupId.Value, options = options }, LockC.NO);
        }
    }
}
