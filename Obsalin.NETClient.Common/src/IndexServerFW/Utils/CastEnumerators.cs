/*
 * Adapts a non-generic IEnumerable to IEnumerable<T> without copying. Each enumeration gets a
 * fresh inner enumerator, so the sequence can be walked as often as the inner collection allows.
 * Elements are cast to T only when Current is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
  public class CastEnumerable<T> : IEnumerable<T>
  {
    private IEnumerable innerEnumerable;

    public CastEnumerable(IEnumerable innerEnumerable)
    {
      this.innerEnumerable = innerEnumerable;
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      // Proxy to custom cast enumerator.
      return new CastEnumerator<T>(innerEnumerable.GetEnumerator());
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      // Inner enumerator doesn't require an adapter.
      return innerEnumerable.GetEnumerator();
    }
  }

  public class CastEnumerator<T>
    : IEnumerator<T>
  {
    private IEnumerator innerEnum;

    public CastEnumerator(IEnumerator innerEnum)
    {
      this.innerEnum = innerEnum;
    }

    object IEnumerator.Current
    {
      // Proxy to inner implementation.
      get { return innerEnum.Current; }
    }

    bool IEnumerator.MoveNext()
    {
      // Proxy to inner implementation.
      return innerEnum.MoveNext();
    }

    void IEnumerator.Reset()
    {
      // Proxy to inner implementation.
      innerEnum.Reset();
    }

    /// <summary>
    /// An element that is not a T throws InvalidCastException here, when it is read, not when the
    /// enumerable is built.
    /// </summary>
    T IEnumerator<T>.Current
    {
      // Cast to IEnumerator<T>.Current.
      get { return (T)innerEnum.Current; }
    }

    void IDisposable.Dispose()
    {
      // No acton needed here (IEnumerator doesn't derive from
      // IDisposable).
    }
  }
}
