/*
 * Extends the non-generic result cache with typed access by index and sorting by a caller-supplied
 * comparer, and must be disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.IndexServerFW.Common;

public interface IResultCache<T> : IEnumerable<T>, IEnumerable, IResultCache, IDisposable
{
    T this[int idx] { get; }

    void Sort(IComparer<T> comparer);
}
