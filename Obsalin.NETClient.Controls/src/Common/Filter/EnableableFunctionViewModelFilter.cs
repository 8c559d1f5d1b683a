using System.Linq;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;

namespace Obsalin.NETClient.Controls.Common.Filter
{
    /// <summary>
    /// Filter of the list of functions that can be enabled or disabled (options window): an item stays visible
    /// when the text of each column filter matches the item's value of the filtered property.
    /// </summary>
    public class EnableableFunctionViewModelFilter : ListViewItemCustomFilterBase
    {
        protected override bool InternalFilterMethod(object itemToFilter)
        {
            if (itemToFilter == null || FiltersToApply == null)
            {
                return true;
            }

            foreach (var textFilter in FiltersToApply.OfType<IListViewClmnTextValuesFilter>())
            {
                var property = itemToFilter.GetType().GetProperty(GetPropertyToApplyFilterOn(textFilter) ?? string.Empty);
                if (property == null)
                {
                    continue;
                }
                if (!ApplyTextFilterOnValue(textFilter, property.GetValue(itemToFilter)?.ToString()))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
