/*
 * Lets a non-generic IComparer serve where an IComparer<T> is required; value-type arguments are
 * boxed on each comparison.
 */
using System.Collections;
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
  public class CastComparer<T> : IComparer<T>
  {
    private IComparer innerComp;

    public CastComparer(IComparer innerComp)
    {
      this.innerComp = innerComp;
    }

    public int Compare(T o1, T o2)
    {
      // Cast to IComparer.Compare.
      return innerComp.Compare(o1, o2);
    }
  }
}
