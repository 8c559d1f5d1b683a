/*
 * Base for sortable comparers: subclasses supply the raw ordering, and Compare flips it for
 * descending order.
 */
using System.Collections;

namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{

    public abstract class FWCompareObject : IComparer
	{
		private bool ascendingVal = true;
		public bool Ascending
		{
			get
			{
				return ascendingVal;
			}
			set
			{
				ascendingVal = value;
			}
		}
		
		protected abstract int internalCompare(object o1, object o2);
		
		public virtual int Compare(object o1, object o2)
		{
			// Negating reverses the order, so subclasses always implement ascending order.
			int result = internalCompare(o1, o2);
			if (!Ascending)
				return -result;
			else
				return result;
		}

		/// <summary>
		/// Empty or null strings sort after non-empty ones: ("a", "") gives -1, and ("", null)
		/// gives 0.
		/// </summary>
		public static int CompareString(string s1, string s2)
		{
			bool haveS1 = s1 != null && s1.Length > 0;
			bool haveS2 = s2 != null && s2.Length > 0;
			if (haveS1  &&  haveS2)
				return string.Compare(s1, s2);
			if (haveS1  &&  !haveS2)
				return -1;
			if (!haveS1  &&  haveS2)
				return 1;
			return 0;
		}
	}
}
