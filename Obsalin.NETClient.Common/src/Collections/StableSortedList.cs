using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Annotations;

namespace Obsalin.NETClient.Common.Collections
{
	/// <summary>
	/// List kept sorted by a comparer, largest item first; items that compare equal keep the
	/// order in which they were added, so TryPopMax hands out the oldest of the largest items.
	/// </summary>
	public class StableSortedList <T>
	{
		private readonly List<T> _items = new List<T>();
		private readonly IComparer<T> _comparer;

		public StableSortedList([NotNull] IComparer<T> comparer)
		{
			if (comparer == null)
				throw new ArgumentNullException("comparer");
			_comparer = comparer;
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public void Add(T item)
		{
			// first position whose item is smaller than the new one (behind all larger or equal items)
			int low = 0, high = _items.Count;
			while (low < high)
			{
				int middle = (low + high) / 2;
				if (_comparer.Compare(_items[middle], item) >= 0)
					low = middle + 1;
				else
					high = middle;
			}
			_items.Insert(low, item);
		}

		public bool TryPopMax(out T item)
		{
			if (_items.Count == 0)
			{
				item = default(T);
				return false;
			}
			item = _items[0];
			_items.RemoveAt(0);
			return true;
		}
	}
}
