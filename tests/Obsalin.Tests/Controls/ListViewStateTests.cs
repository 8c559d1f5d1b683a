/*
 * Writes SfgData, which holds a list view's per-column sort directions, groupings and filters,
 * with DataContractSerializer and reads it back. It then checks that the read copy still changes
 * and raises PropertyChanged. A second test changes entries inside DeferPropertyChanged and
 * expects the notifications only after the scope ends, then checks how a None direction,
 * ungrouping and ClearGrouping remove entries. The last test checks the Added and Removed lists of
 * Changeset.Create.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Obsalin.NETClient.Common.Collections;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Filter;
using Obsalin.NETClient.Controls.CustomListView.Helpers;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // The state of the sortable/filterable/groupable list view and the column changes it applies.
    public class ListViewStateTests
    {
        [Fact]
        public void SfgDataIsWrittenAndReadBack()
        {
            var data = new SfgData();
            data.SetSortDirection("Name", SortDirection.Ascending);
            // Column names such as "#3" are stored as they stand, next to ordinary names.
            data.SetSortDirection("#3", SortDirection.Descending);
            data.SetGrouping("Type", true);
            data.SetFilterData("Name", new TextFilterData { Condition = FilterConditions.StartsWith, Text = "Inv" });

            var serializer = new DataContractSerializer(typeof(SfgData));
            SfgData read;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, data);
                // The stream is rewound so ReadObject starts at the data WriteObject just wrote.
                stream.Position = 0;
                read = (SfgData)serializer.ReadObject(stream);
            }

            // Sort entries come back in the order they were set, since that order decides the
            // sort.
            Assert.Equal(new[] { ("Name", SortDirection.Ascending), ("#3", SortDirection.Descending) },
                         read.SortDirections.Select(s => (s.ColumnName, s.SortDirection)));
            Assert.Equal("Type", read.GroupInfos.Single().ColumnName);
            var filter = (TextFilterData)read.FilterInfos.Single().FilterData;
            Assert.Equal(FilterConditions.StartsWith, filter.Condition);
            Assert.Equal("Inv", filter.Text);

            // The read copy still changes and notifies like a new one.
            var changed = new List<string>();
            read.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Setting a column's filter to null removes its entry and raises exactly one
            // FilterInfos notification.
            read.SetFilterData("Name", null);
            Assert.Empty(read.FilterInfos);
            Assert.Equal(new[] { nameof(SfgData.FilterInfos) }, changed);
        }

        [Fact]
        public void SfgDataReplacesAndRemovesEntriesAndDefersNotifications()
        {
            var data = new SfgData();
            var changed = new List<string>();
            data.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // No notification is raised inside the defer scope. When the scope is disposed, each
            // changed property is reported once, so four calls give one SortDirections and one
            // GroupInfos notification.
            using (data.DeferPropertyChanged())
            {
                data.SetSortDirection("Name", SortDirection.Ascending);
                // A second direction for the same column replaces the first, leaving a single
                // Descending entry.
                data.SetSortDirection("Name", SortDirection.Descending);
                data.SetGrouping("Name", true);
                // Grouping the same column twice keeps a single group entry.
                data.SetGrouping("Name", true);
                Assert.Empty(changed);
            }
            Assert.Equal(new[] { nameof(SfgData.SortDirections), nameof(SfgData.GroupInfos) }, changed);
            Assert.Equal(SortDirection.Descending, data.SortDirections.Single().SortDirection);
            Assert.Single(data.GroupInfos);

            changed.Clear();
            // None removes the column's sort entry. The four calls below leave both lists empty
            // and raise exactly one SortDirections and one GroupInfos notification.
            data.SetSortDirection("Name", SortDirection.None);
            data.SetSortDirection("Other", SortDirection.None);
            data.SetGrouping("Name", false);
            data.ClearGrouping();
            Assert.Empty(data.SortDirections);
            Assert.Empty(data.GroupInfos);
            Assert.Equal(new[] { nameof(SfgData.SortDirections), nameof(SfgData.GroupInfos) }, changed);
        }

        [Fact]
        public void ChangesetGivesAddedAndRemovedInTheirOrder()
        {
            var kept = new object();
            var removed1 = new object();
            var removed2 = new object();
            var added = new object();

            // Added lists the items that are only in the second sequence, in its order. Removed
            // lists the items that are only in the first, in its order. An item in both appears in
            // neither.
            var changes = Changeset.Create(new[] { removed1, kept, removed2 }, new[] { added, kept });

            Assert.Equal(new[] { added }, changes.Added);
            Assert.Equal(new[] { removed1, removed2 }, changes.Removed);
        }
    }
}
