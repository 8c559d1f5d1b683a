/*
 * Runs a user search on the index server through the connection held by the base class.
 * StartSearch sends the stored FindUserInfo criteria to findFirstUsers for a first block of count
 * users, and FetchBlock asks findNextUsers for further blocks by search id, start index and count.
 * Both wrap the callback-style calls in an IxTask: its SetAsyncResult is handed over as the
 * callback, and GetResult gives the task to await.
 */
using System;
using System.Threading.Tasks;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Common.IndexServerFW;

namespace Obsalin.NETClient.Common.IX
{
    public class AsyncUserSearch : AsyncSearch
    {
        [NotNull]
        private readonly FindUserInfo _info;

        public AsyncUserSearch([NotNull] FWConnection connection, [NotNull] FindUserInfo info) : base(connection)
        {
            // Rejecting null here means StartSearch never sends null criteria to findFirstUsers.
            if (info == null) throw new ArgumentNullException(nameof(info));
            _info = info;
        }

        protected override Task<FindResult> FetchBlock(string searchId, int startIndex, int count)
        {
            var task = new IxTask<FindResult>();
            Connection.Ix.findNextUsers(searchId, startIndex, count, task.SetAsyncResult);
            return task.GetResult();
        }

        protected override Task<FindResult> StartSearch(int count)
        {
            var task = new IxTask<FindResult>();
            Connection.Ix.findFirstUsers(_info, count, task.SetAsyncResult);
            return task.GetResult();
        }
    }
}
