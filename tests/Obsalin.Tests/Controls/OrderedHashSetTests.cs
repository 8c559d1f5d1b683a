/*
 * Checks that OrderedHashSet enumerates its items in the order they were first added, returns
 * false for a duplicate, and puts an item that is removed and added again at the end.
 */
using Obsalin.NETClient.Controls.Common.Helpers;
using Xunit;

namespace Obsalin.Tests.Controls
{
    public class OrderedHashSetTests
    {
        [Fact]
        public void KeepsTheOrderOfFirstAdding()
        {
            var set = new OrderedHashSet<string> { "c", "a", "b" };

            Assert.False(set.Add("a"));
            Assert.Equal(new[] { "c", "a", "b" }, set);

            Assert.True(set.Remove("c"));
            Assert.True(set.Add("c"));
            Assert.Equal(new[] { "a", "b", "c" }, set);
            Assert.Equal(3, set.Count);
        }
    }
}
