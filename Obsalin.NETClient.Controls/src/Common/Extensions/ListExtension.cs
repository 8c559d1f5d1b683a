/*
 * List helpers: a binary-search insertion that keeps an already sorted IList sorted, null-or-empty
 * and index-range checks, an in-place bubble sort for non-generic lists, and a depth-first
 * flattening of task trees. The key-based AddSorted turns a key selector into a comparison and
 * hands it to the comparison-based overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.Annotations;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class ListExtension
    {
        public static void AddSorted<T, TKey>(this IList<T> list, T itemToAdd, Func<T, TKey> sortBy, bool reverse = false)
            where TKey : IComparable<TKey>
        {
            if (sortBy == null)
            {
                throw new ArgumentNullException("sortBy");
            }

            // Reverse swaps the compared keys, so the list is kept in descending order; the list
            // must already be sorted in that same direction.
            if (reverse)
            {
                AddSorted(list, itemToAdd, (o1, o2) => sortBy(o2).CompareTo(sortBy(o1)));
            }
            else
            {
                AddSorted(list, itemToAdd, (o1, o2) => sortBy(o1).CompareTo(sortBy(o2)));
            }
        }

        /// <summary>
        /// Finds the insertion point by binary search over the half-open range from firstIndex to
        /// lastIndex and inserts there, so the list must already be sorted by compareFunc. Example:
        /// inserting 4 into [1, 3, 5] probes 3 (go right), then 5 (go left), then 3 again, and
        /// inserts at index 2.
        /// </summary>
        public static void AddSorted<T>(this IList<T> list, T itemToAdd, Func<T, T, int> compareFunc)
        {
            if (compareFunc == null)
            {
                throw new ArgumentNullException("compareFunc");
            }

            var firstIndex = 0;
            var lastIndex = list.Count;

            while (firstIndex != lastIndex)
            {
                int middleIndex = (firstIndex + lastIndex)/2;
                T item = list[middleIndex];
                int result = compareFunc(itemToAdd, item);

                if (result < 0)
                {
                    lastIndex = middleIndex;
                }
                else if (result == 0)
                {
                    ++firstIndex;
                    // Go up one index so if multiple items are equal in comparison (i.e. if
                    // you sort by Artist name first and if there are multiple artists with 
                    // the same name), they'll all be stored after each other in the list in
                    // reverse order. If your reverse order is undesired, then you would replace
                    // the 'firstIndex++' above with 'firstIndex = middleIndex;'.
                }
                else
                {
                    // When firstIndex already equals middleIndex, setting it to middleIndex would
                    // make no progress, so the step goes one past it and the loop can end.
                    if (firstIndex == middleIndex)
                    {
                        firstIndex = middleIndex + 1;
                    }
                    else
                    {
                        firstIndex = middleIndex;
                    }
                }
            }

            list.Insert(firstIndex, itemToAdd);
        }

        public static bool IsNullOrEmpty<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static bool IsIndexInRange<T>(this IList<T> list, int index)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // Valid indexes run from 0 to Count - 1; a null list throws instead of returning
            // false.
            return ((index >= 0) && (index < list.Count));
        }

        /// <summary>
        /// Sorts ascending in place, and every element must implement IComparable. An out-of-order
        /// pair is swapped by removing the earlier element and inserting it one slot later, so each
        /// outer pass moves the largest remaining element to the end of the unsorted part.
        /// </summary>
        public static void BubbleSort(this IList list)
        {
            int i, j;
            for (i = list.Count - 1; i >= 0; i--)
            {
                for (j = 1; j <= i; j++)
                {
                    object o1 = list[j - 1];
                    object o2 = list[j];
                    if (((IComparable) o1).CompareTo(o2) > 0)
                    {
                        list.Remove(o1);
                        list.Insert(j, o1);
                    }
                }
            }
        }

        // ReSharper disable once AnnotateNotNullParameter
        [NotNull]
        public static ICollection<ITask> Flatten(this IEnumerable<ITask> tasks)
        {
            // Returns tasks in depth-first pre-order, each task followed by all its subtasks: A
            // with subtasks B (which has child C) and D yields A, B, C, D. A null sequence gives
            // an empty list.
            var flattened = new List<ITask>();
            FlattenInternal(tasks, flattened);
            return flattened;
        }

        private static void FlattenInternal(IEnumerable<ITask> tasks, ICollection<ITask> addTo)
        {
            // A null subtask list ends the recursion for that branch.
            if (tasks != null)
            {
                foreach (ITask task in tasks)
                {
                    addTo.Add(task);
                    FlattenInternal(task.SubTasks, addTo);
                }
            }
        }
    }
}
