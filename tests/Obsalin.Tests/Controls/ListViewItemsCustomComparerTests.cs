/*
 * Sorts rows through ArrayList.Sort with ListViewItemsCustomComparer, which reads the named
 * properties of each row and compares them column by column, in the order the columns were added
 * with AddSortBy. ListViewItemsOrderType switches how names that contain numbers are ordered.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Comparer;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // Sorting the rows of a list view by the properties of its sorted columns.
    public class ListViewItemsCustomComparerTests
    {
        /// <summary>
        /// Its public properties Name and Size are the columns named in AddSortBy.
        /// </summary>
        class Row
        {
            public string Name { get; set; }
            public int Size { get; set; }
        }

        static string[] Sort(ListViewItemsCustomComparer comparer, params Row[] rows)
        {
            var list = new ArrayList(rows);
            list.Sort(comparer);
            // A row without a name shows as "-" so the expected arrays can name it.
            return list.Cast<Row>().Select(r => r.Name ?? "-").ToArray();
        }

        [Fact]
        public void SortsByTheColumnsInTurnAndNumbersInNamesLikeTheExplorer()
        {
            var rows = new[] { new Row { Name = "Doc 10", Size = 1 }, new Row { Name = "doc 2", Size = 2 }, new Row { Name = "Doc 1", Size = 2 }, new Row { Size = 1 } };
            var comparer = new ListViewItemsCustomComparer();

            comparer.AddSortBy("Name", ListSortDirection.Ascending);
            // The row without a name comes first. Names are otherwise compared character by
            // character without regard to case, so "Doc 10" sorts before "doc 2".
            Assert.Equal(new[] { "-", "Doc 1", "Doc 10", "doc 2" }, Sort(comparer, rows));

            comparer.ListViewItemsOrderType = ListViewItemsOrderType.ItemsOrderLikeInWindowsExplorer;
            // In explorer order, digit runs compare as numbers: 1, 2, 10.
            Assert.Equal(new[] { "-", "Doc 1", "doc 2", "Doc 10" }, Sort(comparer, rows));

            comparer.ClearSort();
            comparer.AddSortBy("Size", ListSortDirection.Descending);
            comparer.AddSortBy("Name", ListSortDirection.Ascending);
            // Size descending puts the two size-2 rows first, ordered by name. The size-1 rows
            // follow, with the nameless row before "Doc 10".
            Assert.Equal(new[] { "Doc 1", "doc 2", "-", "Doc 10" }, Sort(comparer, rows));
        }
    }
}
