using System.Collections;
using System.Collections.Generic;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// A set that keeps its items in the order they were added (an item added again keeps its first place).
    /// </summary>
    /// <typeparam name="T">type of the items</typeparam>
    public class OrderedHashSet<T> : ICollection<T>
    {
        private readonly Dictionary<T, LinkedListNode<T>> _nodes;
        private readonly LinkedList<T> _items = new LinkedList<T>();

        public OrderedHashSet() : this(EqualityComparer<T>.Default)
        {
        }

        public OrderedHashSet(IEqualityComparer<T> comparer)
        {
            _nodes = new Dictionary<T, LinkedListNode<T>>(comparer);
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        /// <summary>
        /// Adds the item at the end, unless the set holds it already.
        /// </summary>
        /// <returns>true if the item was added</returns>
        public bool Add(T item)
        {
            if (_nodes.ContainsKey(item))
            {
                return false;
            }

            _nodes.Add(item, _items.AddLast(item));
            return true;
        }

        public bool Remove(T item)
        {
            LinkedListNode<T> node;
            if (!_nodes.TryGetValue(item, out node))
            {
                return false;
            }

            _nodes.Remove(item);
            _items.Remove(node);
            return true;
        }

        public void Clear()
        {
            _nodes.Clear();
            _items.Clear();
        }

        public bool Contains(T item)
        {
            return _nodes.ContainsKey(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
