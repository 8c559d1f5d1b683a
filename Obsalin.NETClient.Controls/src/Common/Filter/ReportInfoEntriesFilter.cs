/*
 * Filters ReportInfo rows, the entries of a report list, by user, object id, action number, action
 * text and comment, and by the action time. InternalFilterMethod casts the item, then ANDs each
 * active text or date filter until one rejects. Text values are read through the dispatcher call
 * and compared by the base class. The action time is an ISO string that is converted to a date
 * through BusinessLayer's IndexServer connection before the date comparison. Items that are not
 * ReportInfo are visible.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using EloixClient.IndexServer;
using System;
using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Filter
{
    /// <summary>
    /// ReportInfoEntriesFilter.
    /// </summary>
    public class ReportInfoEntriesFilter : ListViewItemCustomFilterBase
    {
        public ReportInfoEntriesFilter()
        {
        }

        #region Methodes

        #region Properties

        /// <summary>
        /// Must be set before a date filter on "actTimeISO" runs; otherwise the dereference throws
        /// and the catch in FilterDateViewType keeps the item visible.
        /// </summary>
        public IBusinessLayer BusinessLayer { get; set; }

        #endregion Properties

        /// <summary>
        /// Same AND-with-early-exit loop as the other list filters; NoFilter conditions and filters
        /// that are neither text nor date filters are ignored.
        /// </summary>
        protected override bool InternalFilterMethod(object itemToFilter)
        {
            bool isItemVisible = true;
            ReportInfo reportInfoToFilter = null;

            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                // The cast is done through the dispatcher, and reportInfoToFilter is read right
                // after the call, so the assignment must be done by then.
                reportInfoToFilter = itemToFilter as ReportInfo;
            });

            if (reportInfoToFilter != null)
            {
                foreach (IListViewClmnValuesFilter filterToApplyOnProperty in this.FiltersToApply)
                {
                    // get text value filter and check which filter method should be used
                    IListViewClmnTextValuesFilter textValueFilter = filterToApplyOnProperty as IListViewClmnTextValuesFilter;

                    IListViewClmnDateValuesFilter dateValueFilter = filterToApplyOnProperty as IListViewClmnDateValuesFilter;

                    if (textValueFilter != null)
                    {
                        if (textValueFilter.Condition != FilterConditions.NoFilter)
                        {
                            isItemVisible = isItemVisible && this.FilterTextViewType(textValueFilter, reportInfoToFilter);
                        }
                    }
                    else if (dateValueFilter != null)
                    {
                        if (dateValueFilter.Condition != FilterConditions.NoFilter)
                        {
                            isItemVisible = isItemVisible && this.FilterDateViewType(dateValueFilter, reportInfoToFilter);
                        }
                    }

                    if (isItemVisible == false)
                    {
                        break;
                    }
                }
            }

            return isItemVisible;
        }

        /// <summary>
        /// Filters the text report entry view type.
        /// </summary>
        /// <param name="textValuesFilter">Text values filter to apply.t.</param>
        /// <param name="reportInfoToFilter">The report entry to filter.</param>
        /// <returns><see langword="true"/> if the object should be filtered.</returns>
        protected virtual bool FilterTextViewType(IListViewClmnTextValuesFilter textValuesFilter, ReportInfo reportInfoToFilter)
        {
            // Null inputs, or empty filter text under a condition other than IsEmpty, leave the
            // result true. An unknown property name leaves the value null, which only IsEmpty
            // accepts.
            string valueToCompare;

            bool applyResult = true;

            try
            {
                if (textValuesFilter != null && reportInfoToFilter != null)
                {
                    if (!string.IsNullOrEmpty(textValuesFilter.FilterText) || textValuesFilter.Condition == FilterConditions.IsEmpty)
                    {
                        valueToCompare = null;

                        // Errors while reading fields are logged and swallowed, leaving
                        // valueToCompare null.
                        DispatcherHelper.CheckInvokeOnUI(() =>
                        {
                            try
                            {
                                if (textValuesFilter.ObjectPropertyToApplyFilterOn == "userName")
                                {
                                    valueToCompare = reportInfoToFilter.userName;
                                }
                                else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "objId")
                                {
                                    // Numeric-looking fields are matched as text, so Contains "12"
                                    // matches an objId of 3120 and StartsWith "31" matches it too.
                                    valueToCompare = reportInfoToFilter.objId.ToString();
                                }
                                else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "actionNo")
                                {
                                    valueToCompare = reportInfoToFilter.actionNo.ToString();
                                }
                                else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "action")
                                {
                                    valueToCompare = reportInfoToFilter.action;
                                }
                                else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "comment")
                                {
                                    valueToCompare = reportInfoToFilter.comment;
                                }
                            }
                            catch (Exception ex)
                            {
                                this.LogError("An unexpected error has occured.", ex);
                            }
                        });

                        // Runs after the lambda, so a logged read error still reaches the
                        // comparison, with a null value.
                        applyResult = (this.ApplyTextFilterOnValue(textValuesFilter, valueToCompare));
                    }
                }
            }
            catch
            {
                applyResult = true;
            }

            return applyResult;
        }

        /// <summary>
        /// Filters the date report entry view type.
        /// </summary>
        /// <param name="dateValuesFilter">Date values filter to apply.</param>
        /// <param name="reportInfoToFilter">The report entry to filter.</param>
        /// <returns><see langword="true"/> if the object should be filtered.</returns>
        protected virtual bool FilterDateViewType(IListViewClmnDateValuesFilter dateValuesFilter, ReportInfo reportInfoToFilter)
        {
            // Only "actTimeISO" is supported; any other property returns false and hides the item,
            // while null inputs or NoFilter return true.
            bool applyResult = true;

            try
            {
                if (dateValuesFilter != null && reportInfoToFilter != null && dateValuesFilter.Condition != FilterConditions.NoFilter)
                {
                    DateTime? valueToCompare = new DateTime?();

                    if (dateValuesFilter.ObjectPropertyToApplyFilterOn == "actTimeISO")
                    {
                        // Both the ISO string conversion and the BusinessLayer chain run inside
                        // the try, so a failure in either keeps the item visible.
                        valueToCompare = (BusinessLayer.DataBase.IXConnection.IsoToDate(reportInfoToFilter.actTimeISO));
                    }
                    else
                    { return false; }

                    // The date comparison works on the converted value's date part only.
                    applyResult = (this.ApplyDateTimeFilterOnValue(dateValuesFilter, valueToCompare));
                }
            }
            catch
            {
                applyResult = true;
            }

            return applyResult;
        }

        #endregion Methodes
    }
}
