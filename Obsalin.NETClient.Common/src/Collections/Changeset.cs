using System.Collections.Generic;
using System.Linq;

namespace Obsalin.NETClient.Common.Collections
{
    /// <summary>
    /// Creates the difference between two states of a collection.
    /// </summary>
    public static class Changeset
    {
        /// <summary>
        /// Compares the old and the new items: items only in the new ones are added, items only in
        /// the old ones are removed. Both keep the order of their source.
        /// </summary>
        public static Changeset<T> Create<T>(IEnumerable<T> oldItems, IEnumerable<T> newItems)
        {
            var oldList = oldItems?.ToList() ?? new List<T>();
            var newList = newItems?.ToList() ?? new List<T>();
            var oldSet = new HashSet<T>(oldList);
            var newSet = new HashSet<T>(newList);

            return new Changeset<T>(newList.Where(i => !oldSet.Contains(i)).ToList(),
                                    oldList.Where(i => !newSet.Contains(i)).ToList());
        }
    }

    /// <summary>
    /// The items added to and removed from a collection.
    /// </summary>
    public class Changeset<T>
    {
        public Changeset(IReadOnlyList<T> added, IReadOnlyList<T> removed)
        {
            Added = added;
            Removed = removed;
        }

        public IReadOnlyList<T> Added { get; }

        public IReadOnlyList<T> Removed { get; }
    }
}
