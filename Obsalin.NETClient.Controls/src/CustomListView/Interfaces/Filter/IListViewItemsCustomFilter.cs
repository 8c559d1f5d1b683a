/*
 * Item-level list view filter that is given a collection of column filters, with a per-item
 * FilterMethod and a cancel flag.
 */
using System.Collections.ObjectModel;

namespace Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter
{
  public interface IListViewItemsCustomFilter
  {
    bool CancelFiltering { get; set; }
    ObservableCollection<IListViewClmnValuesFilter> FiltersToApply { set; }

    bool FilterMethod(object itemToFilter);
  }
}
