/*
 * Runs a sord search against the index server in blocks and turns each returned Sord into a folder
 * or document object from the connection's content class factory. The base Search class handles
 * paging. This class supplies the first request, the follow-up requests and the number of items a
 * block holds. The same SordZ member selection goes with the first request and every later one, so
 * all blocks carry the same fields.
 */
namespace Obsalin.NETClient.Common.IX
{
    using System;
    using System.Collections.Generic;

    using Annotations;

    using byps;

    using EloixClient.IndexServer;

    using IndexServerFW;
    using IndexServerFW.Content;

    public class FindSordSearch
        : Search<FindInfo>
    {
        /// <summary>
        /// Member selection sent with every request; SordC.mbAll unless a constructor overload
        /// supplies another.
        /// </summary>
        private readonly SordZ _sordZ;

        public FindSordSearch([NotNull] FindInfo findInfo, [NotNull] FWConnection connection)
            : this(findInfo, 100, connection)
        {
        }

        public FindSordSearch([NotNull] FindInfo findInfo, int blockSize, [NotNull] FWConnection connection)
            : this(findInfo, blockSize, connection, SordC.mbAll)
        {
        }

        public FindSordSearch([NotNull] FindInfo findInfo, int blockSize, [NotNull] FWConnection connection, [NotNull] SordZ sordZ)
            : base(connection.Ix, findInfo, blockSize)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            if (sordZ == null)
            {
                throw new ArgumentNullException(nameof(sordZ));
            }
            this._sordZ = sordZ;

            this.Connection = connection;
        }

        [NotNull]
        public FWConnection Connection { get; }

        [NotNull]
        public IEnumerable<FWSord> GetNextSords(int max = -1)
        {
            foreach (SearchResult result in this.GetNext(max))
            {
                var sord = result.Sord;

                if (sord.id == Helpers.SordIdSpecialValues.ROOT || sord.type < FWContentClassFactory.FIRST_DOCUMENT_TYPE)
                {
                    yield return this.Connection.Content.ClassFactory.NewFolder(sord);
                }
                else
                {
                    yield return this.Connection.Content.ClassFactory.NewDocument(sord);
                }
            }
        }

        protected override int GetBlockSize(FindResult result)
        {
            // Counts the sords actually returned rather than the requested block size, so Search
            // switches blocks after the items really delivered.
            return result.sords.Length;
        }

        protected override void NextSearch(string searchId, int startIndex, int count, BAsyncResult<FindResult> callback)
        {
            this.Connection.Ix.findNextSords(searchId, startIndex, count, this._sordZ, callback);
        }

        protected override FindResult StartSearch(FindInfo findInfo, int count)
        {
            return this.Connection.Ix.findFirstSords(findInfo, count, this._sordZ);
        }
    }
}
