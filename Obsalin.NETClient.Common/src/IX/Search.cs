namespace Obsalin.NETClient.Common.IX
{
    using System;
    using System.Collections.Generic;

    using Annotations;

    using byps;

    using EloixClient.IndexServer;

    /// <summary>
    /// Pages through an index server search block by block while the next block is fetched in the
    /// background. Subclasses start the search, request follow-up blocks through an asynchronous
    /// callback and report how many items a block holds. GetNext walks the items and swaps in the
    /// prefetched block when the current one runs out. The search id, current block, prefetch and
    /// positions persist across GetNext calls, so a later call continues where the previous one
    /// stopped. Close releases the search on the server and is only allowed once GetNext has
    /// started it.
    /// </summary>
    public abstract class Search<TFindInfo>
    {
        private readonly int _blockSize;
        [NotNull]
        private readonly TFindInfo _findInfo;
        /// <summary>
        /// Position inside the current block; _itemIndex counts items over the whole search.
        /// </summary>
        private int _blockIndex;
        private FindResult _currentBlock;
        private int _itemIndex;
        /// <summary>
        /// Pending request for the following block, or null when none is in flight.
        /// </summary>
        private AsyncResultCallback<FindResult> _nextBlock;
        private string _searchId;

        protected abstract int GetBlockSize(FindResult result);

        protected abstract void NextSearch(string searchId, int startIndex, int count, BAsyncResult<FindResult> callback);

        protected abstract FindResult StartSearch(TFindInfo findInfo, int count);

        [NotNull]
        public IXConnIXServicePortIF_2 Ix { get; }

        protected Search([NotNull] IXConnIXServicePortIF_2 ix, [NotNull] TFindInfo findInfo, int blockSize)
        {
            if (ix == null)
            {
                throw new ArgumentNullException(nameof(ix));
            }
            if (findInfo == null)
            {
                throw new ArgumentNullException(nameof(findInfo));
            }
            if (blockSize < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(blockSize), "Block size must be greater than 0.");
            }

            this.Ix = ix;
            this._findInfo = findInfo;
            this._blockSize = blockSize;
        }

        public int Count { get; private set; }

        public int EstimatedCount { get; private set; }

        public bool HasTimeout { get; private set; }

        /// <summary>
        /// True once the current block reports no more results, or when no block and no prefetch
        /// remain after the search has started.
        /// </summary>
        public bool IsFinished => (this._currentBlock == null && this._nextBlock == null && this._searchId != null) ||
                                 (this._currentBlock != null && !this._currentBlock.moreResults);

        public void Close()
        {
            if (this._searchId == null)
            {
                throw new InvalidOperationException("Search cannot be closed because it wasn't started.");
            }

            try
            {
                this.Ix.findClose(this._searchId);
            }
            finally
            {
                // The pending prefetch is disposed even when findClose throws.
                this._nextBlock?.Dispose();
            }
        }

        [NotNull]
        public IEnumerable<SearchResult> GetNext(int max = -1)
        {
            int returnedItems = 0;
            if (this._searchId == null)
            {
                // Example with block size 100: the first block holds items 0 to 99, and a request
                // for 100 items starting at index 100 is sent at once.
                this._currentBlock = this.StartSearch(this._findInfo, this._blockSize);

                this._searchId = this._currentBlock?.searchId;

                this._nextBlock = new AsyncResultCallback<FindResult>();
                this.NextSearch(this._searchId, this._blockSize, this._blockSize, new BAsyncResult<FindResult>(this._nextBlock.setAsyncResult));

                this._blockIndex = 0;
                this._itemIndex = 0;
                if (this._currentBlock == null)
                {
                    throw new InvalidOperationException("Index server didn't return any results.");
                }
                this.UpdateProperties();
            }

            // A max of zero or less means no limit; returnedItems counts only the items of this
            // call.
            while (this._currentBlock != null && (max <= 0 || returnedItems < max))
            {
                if (this._blockIndex == this.GetBlockSize(this._currentBlock))
                {
                    if (!this._currentBlock.moreResults)
                    {
                        yield break;
                    }

                    // Covers a block that ended while no prefetch was pending; this request starts
                    // at _itemIndex + 1.
                    if (this._nextBlock == null)
                    {
                        this._nextBlock = new AsyncResultCallback<FindResult>();
                        this.NextSearch(this._searchId, this._itemIndex + 1, this._blockSize, new BAsyncResult<FindResult>(this._nextBlock.setAsyncResult));
                    }

                    // The prefetched block becomes current, and its callback is disposed and
                    // cleared so a fresh prefetch can start for the block after it.
                    this._currentBlock = this._nextBlock.Result;

                    this._nextBlock.Dispose();
                    this._nextBlock = null;

                    this._blockIndex = 0;
                    if (this._currentBlock == null)
                    {
                        throw new InvalidOperationException("Index server didn't return any results.");
                    }
                    this.UpdateProperties();
                }

                // Continuing the example: after 100 items _itemIndex is 100, the block starting at
                // 100 becomes current, and this sends the request starting at index 200.
                if (this._nextBlock == null && this._currentBlock.moreResults)
                {
                    this._nextBlock = new AsyncResultCallback<FindResult>();
                    this.NextSearch(this._searchId, this._itemIndex + this._blockSize, this._blockSize, new BAsyncResult<FindResult>(this._nextBlock.setAsyncResult));
                }

                // The counters advance before yielding, so the result uses _blockIndex - 1, the
                // item just taken.
                this._blockIndex++;
                this._itemIndex++;
                returnedItems++;
                yield return new SearchResult(this._currentBlock, this._blockIndex - 1);
            }
        }

        protected void UpdateProperties()
        {
            // Refreshed from each new block, so the counts and the timeout flag reflect the latest
            // server reply.
            this.EstimatedCount = this._currentBlock.estimatedCount;
            this.Count = this._currentBlock.count;
            this.HasTimeout = this._currentBlock.breakTimeout;
        }
    }
}
