using System.ComponentModel;

namespace Obsalin.NETClient.Controls.Common.Comparer
{
    /// <summary>
    /// Sorts the list of functions that can be enabled or disabled (options window); by name unless a column says otherwise.
    /// </summary>
    public class EnableableFunctionViewModelCustomComparer : ListViewItemsCustomComparer
    {
        public EnableableFunctionViewModelCustomComparer()
        {
            AddSortBy("Name", ListSortDirection.Ascending);
        }
    }
}
