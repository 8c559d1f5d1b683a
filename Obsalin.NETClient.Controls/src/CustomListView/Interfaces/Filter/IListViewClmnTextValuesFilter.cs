/*
 * Text column filter that adds filter text to the common column filter contract.
 */
namespace Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter
{
  public interface IListViewClmnTextValuesFilter : IListViewClmnValuesFilter
  {
    string FilterText { get; }
  }
}
