/*
 * Filters MailEntry rows in a list by text columns (SenderName, To, Subject, InFolder) and by the
 * ReceivedOn date. InternalFilterMethod ANDs the result of every active text or date filter and
 * stops at the first rejection. The value checks themselves are done by the base class's
 * ApplyTextFilterOnValue and ApplyDateTimeFilterOnValue. Items that are not MailEntry are visible.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using System;
using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Filter
{
    /// <summary>
    /// MailEntriesFilter.
    /// </summary>
    public class MailEntriesFilter : ListViewItemCustomFilterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MailEntriesFilter"/> class.
        /// </summary>
        public MailEntriesFilter()
        {
        }

        #region Methodes

        /// <summary>
        /// The cast happens inside the dispatcher call, and mailEntry is read right after it
        /// returns, so the assignment must be done by then. A non-MailEntry item yields null and
        /// stays visible.
        /// </summary>
        protected override bool InternalFilterMethod(object itemToFilter)
        {
            bool isItemVisible = true;
            MailEntry mailEntry = null;

            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                mailEntry = itemToFilter as MailEntry;
            });

            if (mailEntry != null)
            {
                foreach (IListViewClmnValuesFilter filterToApplyOnProperty in this.FiltersToApply)
                {
                    // get text value filter and check which filter method should be used
                    IListViewClmnTextValuesFilter textValueFilter = filterToApplyOnProperty as IListViewClmnTextValuesFilter;

                    IListViewClmnDateValuesFilter dateValueFilter = filterToApplyOnProperty as IListViewClmnDateValuesFilter;

                    // Text filters are tried first, then date filters; filters of any other type
                    // and NoFilter conditions do not change the result.
                    if (textValueFilter != null)
                    {
                        if (textValueFilter.Condition != FilterConditions.NoFilter)
                        {
                            isItemVisible = isItemVisible && this.FilterTextViewType(textValueFilter, mailEntry);
                        }
                    }
                    else if (dateValueFilter != null)
                    {
                        if (dateValueFilter.Condition != FilterConditions.NoFilter)
                        {
                            isItemVisible = isItemVisible && this.FilterDateViewType(dateValueFilter, mailEntry);
                        }
                    }

                    // Stops at the first rejecting filter.
                    if (isItemVisible == false)
                    {
                        break;
                    }
                }
            }

            return isItemVisible;
        }

        /// <summary>
        /// Filters the text mail entry view type.
        /// </summary>
        /// <param name="textValuesFilter">Text values filter to apply.t.</param>
        /// <param name="mailToFilter">The mail entry to filter.</param>
        /// <returns><see langword="true"/> if the object should be filtered.</returns>
        protected virtual bool FilterTextViewType(IListViewClmnTextValuesFilter textValuesFilter, MailEntry mailToFilter)
        {
            // Unlike the archive filter, a null filter or mail entry leaves the result true, so
            // the item is not hidden by this filter.
            string valueToCompare;

            bool applyResult = true;

            try
            {
                if (textValuesFilter != null && mailToFilter != null)
                {
                    // Empty filter text with a condition other than IsEmpty skips the check and
                    // passes.
                    if (!string.IsNullOrEmpty(textValuesFilter.FilterText) || textValuesFilter.Condition == FilterConditions.IsEmpty)
                    {
                        valueToCompare = null;

                        DispatcherHelper.CheckInvokeOnUI(() =>
                        {
                            // Property names must match exactly; an unknown name leaves
                            // valueToCompare null, which the base class rejects unless the
                            // condition is IsEmpty.
                            if (textValuesFilter.ObjectPropertyToApplyFilterOn == "SenderName")
                            {
                                valueToCompare = mailToFilter.SenderName;
                            }
                            else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "To")
                            {
                                valueToCompare = mailToFilter.To;
                            }
                            else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "Subject")
                            {
                                valueToCompare = mailToFilter.Subject;
                            }
                            else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "InFolder")
                            {
                                valueToCompare = mailToFilter.InFolder;
                            }
                        });

                        // Any exception while reading the mail entry's properties reaches the
                        // outer catch and keeps the item visible.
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
        /// Filters the date mail entry view type.
        /// </summary>
        /// <param name="dateValuesFilter">Date values filter to apply.</param>
        /// <param name="mailToFilter">The mail entry to filter.</param>
        /// <returns><see langword="true"/> if the object should be filtered.</returns>
        protected virtual bool FilterDateViewType(IListViewClmnDateValuesFilter dateValuesFilter, MailEntry mailToFilter)
        {
            // Reads ReceivedOn directly, without the dispatcher call used by the text method. A
            // filter on any other property returns false and hides the entry, while null inputs or
            // NoFilter return true.
            bool applyResult = true;

            try
            {
                if (dateValuesFilter != null && mailToFilter != null && dateValuesFilter.Condition != FilterConditions.NoFilter)
                {
                    DateTime? valueToCompare = new DateTime?();

                    if (dateValuesFilter.ObjectPropertyToApplyFilterOn == "ReceivedOn")
                    {
                        valueToCompare = (mailToFilter.ReceivedOn);
                    }
                    else
                    { return false; }

                    // Exceptions here or in the property read are caught below and keep the item
                    // visible.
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
