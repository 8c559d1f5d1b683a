/*
 * Shared base for the list filters in this namespace; a list view calls FilterMethod once per item
 * to decide whether the item is shown. FilterMethod first lets an optional callback swap the item,
 * then, unless filtering is cancelled or there are no filters, hands the item to the subclass's
 * InternalFilterMethod. Subclasses pull one value per column filter from the item and pass it to
 * ApplyTextFilterOnValue or ApplyDateTimeFilterOnValue, which evaluate the filter's condition.
 * Errors at every level resolve to "visible", so a faulty filter shows items rather than hiding
 * them. The filter list and the cancel flag are read and replaced under a shared lock object.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Filter
{
    /// <summary>
    /// Base helper class for filtering items of a <see cref="ListBox"/>, <see cref="ListView"/>, <see cref="DataGrid"/> etc.
    /// </summary>
    public abstract class ListViewItemCustomFilterBase : DependencyObject, IListViewItemsCustomFilter
    {
        #region CallBack/Delegate

        /// <summary>
        /// The item is passed by ref, so the callback can replace it, for example with a wrapped or
        /// unwrapped object, before any filter sees it.
        /// </summary>
        public delegate void PrepareItemForFilteringDelegate(ref object itemToFilter);

        #endregion CallBack/Delegate

        #region Fields

        /// <summary>
        /// Backing field of CancelFiltering; while true, FilterMethod skips all filters and every
        /// item is visible.
        /// </summary>
        protected bool isFilteringCanceled;
        /// <summary>
        /// Backing field of FiltersToApply; subclasses iterate it through the property, not this
        /// field.
        /// </summary>
        protected ObservableCollection<IListViewClmnValuesFilter> filtersToApply;
        protected PrepareItemForFilteringDelegate preperingDataForFilteringallBack;

        #endregion Fields

        #region Abstract methods

        /// <summary>
        /// Called by FilterMethod only when FiltersToApply is non-null, filtering is not cancelled
        /// and the item is non-null. Returns true to keep the item visible.
        /// </summary>
        protected abstract bool InternalFilterMethod(object itemToFilter);

        #endregion Abstract methods

        #region Properties

        /// <summary>
        /// Shared by the FiltersToApply and CancelFiltering accessors. The lock covers only reading
        /// or replacing the field, not iteration over the collection it returns.
        /// </summary>
        protected object locker = new object();

        /// <summary>
        /// Gets or sets the complete List of filter used for filtering.
        /// </summary>
        public ObservableCollection<IListViewClmnValuesFilter> FiltersToApply
        {
            get
            {
                // Returns the collection reference itself, so changes made to it through this
                // reference are seen by the filter.
                lock (locker)
                {
                    return filtersToApply;
                }
            }
            set
            {
                lock (locker)
                {
                    filtersToApply = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets / cancel filtering function on [demand].
        /// </summary>
        public bool CancelFiltering
        {
            get
            {
                // Locked so that a flag set on one thread is read consistently by filtering on
                // another.
                lock (locker)
                {
                    return isFilteringCanceled;
                }
            }
            set
            {
                lock (locker)
                {
                    isFilteringCanceled = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets / set filter preparing delegate for preparing an item for filtering on [demand]
        /// Default is <see cref="NULL"/> (Not setted).
        /// </summary>
        public PrepareItemForFilteringDelegate PreparingDataForFilteringCallBack
        {
            // Unlike the two properties above, this accessor takes no lock.
            get { return preperingDataForFilteringallBack; }
            set { preperingDataForFilteringallBack = value; }
        }

        #endregion Properties

        #region logic msthods

        /// <summary>
        /// Filter method to check if <see cref="itemToFilter"/> should ve visible.
        /// </summary>
        /// <param name="itemToFilter">the item to check for filtering.</param>
        /// <returns><see cref="TRUE"/> if filtering should be visble[included]. <see cref="false"/> otherwiese.</returns>
        public bool FilterMethod(object itemToFilter)
        {
            // Visible is the default: it is returned when the callback leaves a null item, when
            // there are no filters, and when filtering is cancelled.
            bool isItemVisible = true;
            try
            {
                if (PreparingDataForFilteringCallBack != null)
                {
                    // Runs before the null check, so a callback that sets the item to null makes
                    // it visible without any filter being applied.
                    PreparingDataForFilteringCallBack(ref itemToFilter);
                }

                // Both properties are read under the lock, but separately, so each read takes the
                // lock on its own.
                if (FiltersToApply != null && !CancelFiltering && itemToFilter != null)
                {
                    isItemVisible = InternalFilterMethod(itemToFilter);
                }
            }
            catch
            {
                // Exceptions from the callback or a subclass keep the item visible.
                isItemVisible = true;
            }

            return isItemVisible;
        }

        #region Apply Filter methods

        /// <summary>
        /// Get property to filter on.
        /// </summary>
        /// <param name="filterToApplyOnProperties">The filter to apply on properties.</param>
        /// <returns>The name or path of the property.</returns>
        /// <exception cref="System.ArgumentNullException">filterToApplyOnProperties</exception>
        protected virtual string GetPropertyToApplyFilterOn(IListViewClmnValuesFilter filterToApplyOnProperties)
        {
            // Subclasses can override this to map a column filter to a different property path.
            // The derived filters here call it from inside their lambdas, whose catch blocks log
            // the exception.
            if (filterToApplyOnProperties == null)
            {
                throw new ArgumentNullException("filterToApplyOnProperties");
            }

            return filterToApplyOnProperties.ObjectPropertyToApplyFilterOn;
        }

        /// <summary>
        /// Applies the text filter on valueToFilter.
        /// <remarks>Main filter algorithm.</remarks>
        /// </summary>
        /// <param name="textValuesFilter">The text values filter.</param>
        /// <param name="valueToFilter">The value to filter.</param>
        /// <returns></returns>
        protected virtual bool ApplyTextFilterOnValue(IListViewClmnTextValuesFilter textValuesFilter, string valueToFilter)
        {
            // Returns true when the value passes. Every comparison ignores case and uses invariant
            // culture rules, and applyResult starts as true, so each case yields the result of its
            // own single condition. An empty FilterText turns the filter off unless the condition
            // is IsEmpty, and a condition with no case below rejects the value.
            bool applyResult = true;

            try
            {
                // A null value is rejected unless the filter exists and asks for IsEmpty. So a
                // null from an unknown property hides the item under Contains, yet passes IsEmpty.
                if (valueToFilter == null && (textValuesFilter == null || textValuesFilter.Condition != FilterConditions.IsEmpty))
                {
                    applyResult = false;
                }
                else if (textValuesFilter != null)
                {
                    // With empty FilterText and any condition other than IsEmpty, nothing is
                    // checked and the value passes.
                    if (!string.IsNullOrEmpty(textValuesFilter.FilterText) || textValuesFilter.Condition == FilterConditions.IsEmpty)
                    {
                        switch (textValuesFilter.Condition)
                        {
                            case FilterConditions.Equals:
                                // The ToString call on a string returns the same text. For
                                // example, "Invoice" equals the filter text "INVOICE" here.
                                applyResult = applyResult && (valueToFilter.ToString(CultureInfo.InvariantCulture).Equals((textValuesFilter.FilterText), StringComparison.InvariantCultureIgnoreCase));

                                break;

                            case FilterConditions.NotEquals:
                                applyResult = applyResult && !(valueToFilter.ToString(CultureInfo.InvariantCulture).Equals((textValuesFilter.FilterText), StringComparison.InvariantCultureIgnoreCase));

                                break;

                            case FilterConditions.Contains:
                                // IndexOf returns the match position or -1. For "Invoice" with the
                                // filter text "VOI" it returns 2, so the value passes; with "xyz"
                                // it returns -1 and the value is rejected.
                                int textPosIsContained = valueToFilter.ToString(CultureInfo.InvariantCulture).IndexOf(textValuesFilter.FilterText, StringComparison.InvariantCultureIgnoreCase);

                                if (textPosIsContained >= 0)
                                {
                                    applyResult = applyResult;
                                }
                                else // -1 not found
                                {
                                    applyResult = false;
                                }
                                break;

                            case FilterConditions.DoesNotContain:
                                // The inverse of Contains: any match at position 0 or later
                                // rejects the value.
                                int textPosDoesNotContained = valueToFilter.ToString(CultureInfo.InvariantCulture).IndexOf(textValuesFilter.FilterText, StringComparison.InvariantCultureIgnoreCase);

                                // if word is contained in string
                                if (textPosDoesNotContained >= 0)
                                {
                                    applyResult = false;
                                }
                                else // -1 not found
                                {
                                    applyResult = applyResult;
                                }
                                break;

                            case FilterConditions.StartsWidth:
                                // Prefix test. "Invoice" with the filter text "inv" passes,
                                // "voice" does not.
                                applyResult = applyResult && (valueToFilter.ToString(CultureInfo.InvariantCulture).StartsWith(textValuesFilter.FilterText, StringComparison.InvariantCultureIgnoreCase));

                                break;

                            case FilterConditions.EndsWidth:
                                applyResult = applyResult && (valueToFilter.ToString(CultureInfo.InvariantCulture).EndsWith(textValuesFilter.FilterText, StringComparison.InvariantCultureIgnoreCase));

                                break;

                            // Both null and "" count as empty, which is why the caller's year-1
                            // dates are turned into "".
                            case FilterConditions.IsEmpty:
                                if (string.IsNullOrEmpty(valueToFilter))
                                {
                                    applyResult = applyResult;
                                }
                                else
                                {
                                    applyResult = false;
                                }
                                break;

                            // Conditions with no text meaning, such as GreaterThan, reject every
                            // value.
                            default:
                                applyResult = false;
                                break;
                        }
                    }
                }
            }
            catch
            {
                // Any exception keeps the item visible.
                applyResult = true;
            }

            return applyResult;
        }

        /// <summary>
        /// Returns true when the value passes. Conditions are checked only when
        /// IsFilteringByConditionsSelected is true; otherwise every value, present or not, passes.
        /// Comparisons use only the .Date part of each side, so the time of day is ignored.
        /// </summary>
        protected virtual bool ApplyDateTimeFilterOnValue(IListViewClmnDateValuesFilter dateValuesFilter, DateTime? valueToFilter)
        {
            bool applyResult = true;

            try
            {
                if (dateValuesFilter != null)
                {
                    // A missing value is checked only when condition filtering is selected, so
                    // that IsEmpty can accept it. Without that flag, a missing value passes.
                    if (valueToFilter.HasValue || dateValuesFilter.IsFilteringByConditionsSelected == true)
                    {
                        if (dateValuesFilter.Condition != FilterConditions.NoFilter)
                        {
                            // The copy into valueDateToFilter does not change any result; the
                            // cases below read this copy rather than valueToFilter.
                            DateTime? valueDateToFilter = new DateTime?();
                            valueDateToFilter = valueToFilter;

                            if (dateValuesFilter.IsFilteringByConditionsSelected == true)
                            {
                                switch (dateValuesFilter.Condition)
                                {
                                    case FilterConditions.Equals:
                                        if (dateValuesFilter.Value != null && valueDateToFilter != null)
                                        {
                                            // Only the days are compared. For example, a value on
                                            // day D at 14:30 equals a filter Value on day D at
                                            // 00:00, so Equals passes and NotEquals fails. A
                                            // missing value or a missing filter Value rejects the
                                            // item.
                                            applyResult = (applyResult) && (DateTime.Compare((valueDateToFilter.Value.Date), (dateValuesFilter.Value.Value.Date)) == 0);
                                        }
                                        else
                                        {
                                            applyResult = false;
                                        }

                                        break;

                                    case FilterConditions.NotEquals:
                                        if (dateValuesFilter.Value != null && valueDateToFilter != null)
                                        {
                                            applyResult = (applyResult) && (DateTime.Compare((valueDateToFilter.Value.Date), (dateValuesFilter.Value.Value.Date)) != 0);
                                        }
                                        else
                                        {
                                            applyResult = false;
                                        }

                                        break;

                                    case FilterConditions.GreaterThan:
                                        if (dateValuesFilter.Value != null && valueDateToFilter != null)
                                        {
                                            // Strictly later day: a value on day D+1 passes a
                                            // filter on day D, while a value later on day D itself
                                            // does not.
                                            applyResult = (applyResult) && (valueDateToFilter.Value.Date.CompareTo(dateValuesFilter.Value.Value.Date) > 0);
                                        }
                                        else
                                        {
                                            applyResult = false;
                                        }

                                        break;

                                    case FilterConditions.GreaterThanOrEqualTo:
                                        if (dateValuesFilter.Value != null && valueDateToFilter != null)
                                        {
                                            applyResult = (applyResult) && (valueDateToFilter.Value.Date.CompareTo(dateValuesFilter.Value.Value.Date) >= 0);
                                        }
                                        else
                                        {
                                            applyResult = false;
                                        }

                                        break;

                                    case FilterConditions.LessThan:
                                        if (dateValuesFilter.Value != null && valueDateToFilter != null)
                                        {
                                            // Strictly earlier day, with the same day-only rule;
                                            // the OrEqualTo variants also accept the same day.
                                            applyResult = (applyResult) && (valueDateToFilter.Value.Date.CompareTo(dateValuesFilter.Value.Value.Date) < 0);
                                        }
                                        else
                                        {
                                            applyResult = false;
                                        }

                                        break;

                                    case FilterConditions.LessThanOrEqualTo:
                                        if (dateValuesFilter.Value != null && valueDateToFilter != null)
                                        {
                                            applyResult = (applyResult) && (valueDateToFilter.Value.Date.CompareTo(dateValuesFilter.Value.Value.Date) <= 0);
                                        }
                                        else
                                        {
                                            applyResult = false;
                                        }

                                        break;

                                    case FilterConditions.IsEmpty:
                                        // Passes only when the item has no date, which includes
                                        // the year-1 dates the archive filter leaves unset.
                                        if (!valueDateToFilter.HasValue)
                                        {
                                            applyResult = applyResult;
                                        }
                                        else
                                        {
                                            applyResult = false;
                                        }
                                        break;

                                    // Text-only conditions such as Contains reject every date.
                                    default:
                                        applyResult = false;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception keeps the item visible.
                applyResult = true;
            }

            return applyResult;
        }

        #endregion Apply Filter methods

        #endregion logic msthods
    }
}
