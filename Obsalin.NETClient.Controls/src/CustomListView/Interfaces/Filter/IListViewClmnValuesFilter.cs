/*
 * Common column filter contract. The filter raises events when its input changes or its popup
 * opens, names the item property it targets, and can be reset or have its data read and written.
 */
using System;

using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Events;

namespace Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter
{
  public interface IListViewClmnValuesFilter
  {
    event EventHandler<FilterRoutedEventArgs> FilterInputChanged;
    event EventHandler<FilterRoutedEventArgs> FilterPopupOpening;

    bool IsFilterEnabled { get; set; }

    FilterConditions Condition { get; }

    string ObjectPropertyToApplyFilterOn { get; set; }

    void Reset();

    object GetFilterData();
    
    bool SetFilterData(object o);
  }
}
