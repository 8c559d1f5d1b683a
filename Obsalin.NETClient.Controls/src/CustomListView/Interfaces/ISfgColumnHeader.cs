/*
 * Column header contract that pairs display content, a name and a tooltip with the column's
 * filter, and reports property changes.
 */
using System.ComponentModel;

using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;

namespace Obsalin.NETClient.Controls.CustomListView.Interfaces
{
  public interface ISfgColumnHeader : INotifyPropertyChanged
  {
    IListViewClmnValuesFilter Filter { get; }

    object Content { get; set; }

    string ColumnName { get; set; }

    object ToolTip { get; set; }
  }
}
