/*
 * Holds the hits of an index-server search and fetches them block by block as they are read: an
 * index beyond the cached hits fetches further blocks until it is covered or the search is
 * exhausted, and Count, Sort and full enumeration fetch all of them. Subclasses start the search,
 * continue it and turn a FindResult into items. The server search is closed once exhausted or
 * when the cache is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Common
{
    public interface IResultCache
    {
        int Count { get; }
    }

    public abstract class FindResultCache<TItem, TFindInfo> : IResultCache<TItem>
    {
        protected IXConnIXServicePortIF_2 ix;
        protected TFindInfo findInfo;
        private readonly List<TItem> _items = new List<TItem>();
        private string _searchId;
        private bool _moreResults = true;

        protected FindResultCache(IXConnIXServicePortIF_2 ix, TFindInfo findInfo)
        {
            this.ix = ix;
            this.findInfo = findInfo;
        }

        /// <summary>
        /// Number of hits asked for per server call.
        /// </summary>
        public int BlockSize { get; set; } = 100;

        protected abstract TItem[] GetItemsFromResult(FindResult fr);

        protected abstract FindResult FindFirst(TFindInfo findInfo, int max);

        protected abstract FindResult FindNext(string searchId, int idx, int max);

        public TItem this[int idx]
        {
            get
            {
                if (idx < 0 || !Fetch(idx))
                {
                    throw new ArgumentOutOfRangeException("idx");
                }
                return _items[idx];
            }
        }

        public int Count
        {
            get
            {
                Fetch(int.MaxValue);
                return _items.Count;
            }
        }

        public void Sort(IComparer<TItem> comparer)
        {
            Fetch(int.MaxValue);
            _items.Sort(comparer);
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            for (int i = 0; Fetch(i); i++)
            {
                yield return _items[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            _moreResults = false;
            Close();
        }

        /// <summary>
        /// Fetches blocks until the index is cached or no hits are left; true when it is cached.
        /// </summary>
        protected bool Fetch(int idx)
        {
            while (idx >= _items.Count && _moreResults)
            {
                FindResult fr = _searchId == null ? FindFirst(findInfo, BlockSize) : FindNext(_searchId, _items.Count, BlockSize);
                if (fr == null)
                {
                    _moreResults = false;
                    break;
                }
                _searchId = fr.searchId;
                TItem[] items = GetItemsFromResult(fr);
                _items.AddRange(items);
                _moreResults = fr.moreResults && items.Length > 0;
                if (!_moreResults)
                {
                    Close();
                }
            }
            return idx < _items.Count;
        }

        private void Close()
        {
            if (_searchId != null)
            {
                ix.findClose(_searchId);
                _searchId = null;
            }
        }
    }
}
