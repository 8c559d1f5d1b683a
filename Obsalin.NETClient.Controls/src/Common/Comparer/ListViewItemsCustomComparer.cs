using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Comparer
{
    /// <summary>
    /// Comparer for the items of a list view: sorts by one or more properties (the object property names of the sorted columns), each ascending or descending.
    /// Subclasses compare the properties of their item types in their own way.
    /// </summary>
    public class ListViewItemsCustomComparer : IComparer
    {
        #region protected fields

        protected readonly List<Tuple<string, ListSortDirection>> sortByList = new List<Tuple<string, ListSortDirection>>();

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets how texts are ordered: like in the windows explorer (numbers inside the texts by their value) or plainly.
        /// </summary>
        public ListViewItemsOrderType ListViewItemsOrderType { get; set; }

        #endregion

        #region public methods

        public void ClearSort()
        {
            sortByList.Clear();
        }

        public void AddSortBy(string propertyName, ListSortDirection sortDirection)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            sortByList.RemoveAll(s => s.Item1 == propertyName);
            sortByList.Add(Tuple.Create(propertyName, sortDirection));
        }

        public List<Tuple<string, ListSortDirection>> GetSortByList()
        {
            return sortByList;
        }

        public virtual int Compare(object x, object y)
        {
            foreach (var sortBy in sortByList)
            {
                var result = CompareProperty(x, y, sortBy.Item1);
                if (result != 0)
                {
                    return sortBy.Item2 == ListSortDirection.Descending ? -result : result;
                }
            }
            return 0;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Compares the values of the given property (a property path like "Core.Name" is followed) of both items.
        /// </summary>
        protected virtual int CompareProperty(object x, object y, string propertyName)
        {
            return CompareValues(GetPropertyValue(x, propertyName), GetPropertyValue(y, propertyName));
        }

        protected virtual object GetPropertyValue(object item, string propertyName)
        {
            foreach (var name in propertyName.Split('.'))
            {
                if (item == null)
                {
                    return null;
                }

                var property = item.GetType().GetProperty(name);
                item = property?.GetValue(item, null);
            }
            return item;
        }

        /// <summary>
        /// Compares two values: empty values first, texts case insensitive, everything else by its own order.
        /// </summary>
        protected virtual int CompareValues(object x, object y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            var xText = x as string;
            var yText = y as string;
            if (xText != null && yText != null)
            {
                return ListViewItemsOrderType == ListViewItemsOrderType.ItemsOrderLikeInWindowsExplorer
                    ? CompareLogical(xText, yText)
                    : string.Compare(xText, yText, StringComparison.CurrentCultureIgnoreCase);
            }

            var comparable = x as IComparable;
            if (comparable != null && x.GetType() == y.GetType())
            {
                return comparable.CompareTo(y);
            }

            return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Compares two texts like the windows explorer does: runs of digits by their value, the rest case insensitive.
        /// </summary>
        protected static int CompareLogical(string x, string y)
        {
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    var numberX = x.Substring(startX, i - startX).TrimStart('0');
                    var numberY = y.Substring(startY, j - startY).TrimStart('0');
                    var result = numberX.Length != numberY.Length ? numberX.Length.CompareTo(numberY.Length) : string.CompareOrdinal(numberX, numberY);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    var result = string.Compare(x, i, y, j, 1, StringComparison.CurrentCultureIgnoreCase);
                    if (result != 0)
                    {
                        return result;
                    }
                    i++;
                    j++;
                }
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }

        #endregion
    }
}
