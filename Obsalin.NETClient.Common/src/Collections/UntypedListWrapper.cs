/*
 * Adapts a generic list to the non-generic IList interface. Most members forward to WrappedList,
 * casting incoming objects to T on writes and skipping incompatible objects on lookups and
 * removals. The only state is the wrapped list, so a change made through either view shows in
 * both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Annotations;

namespace Obsalin.NETClient.Common.Collections
{
	/// <summary>
	/// Wraps a generic IList as non-generic IList by casting the
	/// items to the proper type before accessing the list. This
	/// enables e.g. handing over a List to a consumer that expects
	/// non-generic collections. 
	/// </summary>
	[global::System.Diagnostics.DebuggerDisplay("Count = {Count}")]
	public class UntypedListWrapper <T> : IList
	{
		public UntypedListWrapper([NotNull] IList<T> list)
		{
			if (list == null)
				throw new ArgumentNullException("list");

			WrappedList = list;
		}


		#region Implementation of ICollection

		public int Count
		{
			get { return WrappedList.Count; }
		}

		/// <summary>
		/// This lock object belongs to the wrapper alone and is not shared with the wrapped list.
		/// </summary>
		public object SyncRoot { get; } = new object();

		#endregion

		#region Implementation of IEnumerable

		public IEnumerator GetEnumerator()
		{
			return ((IEnumerable) WrappedList).GetEnumerator();
		}

		#endregion

		#region Implementation of IList

		public int Add(object value)
		{
			WrappedList.Add((T) value);
			// Assumes Add appends, so the new item's index is Count - 1; a two-item list reports
			// 2.
			return WrappedList.Count - 1;
		}

		public void Clear()
		{
			WrappedList.Clear();
		}

		public bool Contains(object value)
		{
			return IsCompatibleObject(value) && WrappedList.Contains((T) value);
		}

		public int IndexOf(object value)
		{
			return IsCompatibleObject(value) ? WrappedList.IndexOf((T) value) : -1;
		}

		private static bool IsCompatibleObject(object value)
		{
			// Null counts as compatible only when T accepts null (default(T) == null), so for int
			// a null never matches and Contains returns false.
			return value is T || (value == null && default(T) == null);
		}

		public void Insert(int index, object value)
		{
			// Unlike the lookups, writes cast directly, so a value of the wrong type throws.
			WrappedList.Insert(index, (T) value);
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsReadOnly
		{
			get { return WrappedList.IsReadOnly; }
		}

		public void Remove(object value)
		{
			if (IsCompatibleObject(value))
				WrappedList.Remove((T) value);
		}

		public void RemoveAt(int index)
		{
			WrappedList.RemoveAt(index);
		}

		public object this[int index]
		{
			get { return WrappedList[index]; }
			set { WrappedList[index] = (T) value; }
		}

		#endregion

		#region Implementation of ICollection

		public void CopyTo(Array array, int index)
		{
			// An exact T[] takes the typed copy; any other array, such as object[], is filled one
			// SetValue at a time.
			var typedArray = array as T[];
			if (typedArray != null)
			{
				WrappedList.CopyTo(typedArray, index);
				return;
			}

			foreach (var item in WrappedList)
				array.SetValue(item, index++);
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		#endregion

		public IList<T> WrappedList { get; }
	}
}
