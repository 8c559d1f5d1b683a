/*
 * Date column filter with flags for condition mode and time-period mode, plus nullable value, from
 * and until dates.
 */
using System;

namespace Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter
{
  public interface IListViewClmnDateValuesFilter : IListViewClmnValuesFilter
  {
    bool IsFilteringByConditionsSelected { get; }
    bool IsFilteringTimePeriodSelected { get; }
    DateTime? Value { get; }
    DateTime? From { get; }
    DateTime? Until { get; }
  }
}
