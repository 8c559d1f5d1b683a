/*
 * Fetches search hits from the index server block by block. The first GetBlock call starts the
 * search through StartSearch and keeps the returned search id, and later calls pass that id to
 * FetchBlock. HasMoreResults follows the latest block. Disposal runs once and asks the server to
 * close the search without waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using byps;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Common.IndexServerFW;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IX
{
    /// <summary>
    /// Async version of <see cref="SearchSession"/> (fka. <see cref="SearchBlocks"/>) which allows to asynchronously
    /// fetch <see cref="FindResult"/>s from index server.
    /// </summary>
    public abstract class AsyncSearch : IDisposable
    {
        /// <summary>
        /// Holds 0 while live and 1 once disposed, and is changed only by the compare-exchange in
        /// Dispose(bool).
        /// </summary>
        private int _disposed;

        [NotNull]
        protected FWConnection Connection { get; }

        public bool HasMoreResults { get; private set; } = true;

        private string _searchId;

        protected AsyncSearch([NotNull] FWConnection connection)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            Connection = connection;
        }

        /// <inheritdoc cref="SearchSession.GetBlock"/>
        public async Task<FindResult> GetBlock(int index, int count)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(nameof(AsyncSearch));
            }

            if (_searchId == null)
            {
                var firstResult = await StartSearch(count).ConfigureAwait(false);
                _searchId = firstResult?.searchId;
                HasMoreResults = firstResult?.moreResults ?? false;
                // The first block already covers index 0, so it is returned directly. For a first
                // index of 50, the search starts with count, and then block 50 is fetched with the
                // new id.
                if (index == 0)
                {
                    return firstResult;
                }
            }

            var result = await FetchBlock(_searchId, index, count).ConfigureAwait(false);
            HasMoreResults = result?.moreResults ?? false;
            return result;
        }

        [NotNull]
        protected abstract Task<FindResult> FetchBlock(string searchId, int startIndex, int count);

        [NotNull]
        protected abstract Task<FindResult> StartSearch(int count);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed => _disposed > 0;

        protected void Dispose(bool disposing)
        {
            // Only the caller that switches the flag from 0 to 1 goes on, so DisposeCore runs once
            // even under concurrent Dispose calls.
            var disposed = Interlocked.CompareExchange(ref _disposed, 1, 0);
            if (disposed == 1)
            {
                return;
            }

            DisposeCore(disposing);
        }

        protected virtual void DisposeCore(bool disposing)
        {
            // The close callback ignores both its result and its error, so disposal does not wait
            // for the server.
            if (disposing)
            {
                // Don't wait for this one to complete - Redmine-32812
                Connection.Ix.findClose(_searchId, new BAsyncResult<object>((o, exception) => { }));
            }
        }
    }
}
