/*
 * Typed form of FWCompareObject: subclasses compare two T in ascending order, and the base turns
 * the order round when Ascending is false. It serves as IComparer and as IComparer<T>.
 */
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
    public abstract class FWCompareObject<T> : FWCompareObject, IComparer<T>
    {
        protected abstract int internalCompare(T o1, T o2);

        protected override int internalCompare(object o1, object o2)
        {
            return internalCompare((T)o1, (T)o2);
        }

        public int Compare(T o1, T o2)
        {
            return base.Compare(o1, o2);
        }
    }
}
