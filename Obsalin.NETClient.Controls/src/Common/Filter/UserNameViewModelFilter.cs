/*
 * Filters UserNameViewModel rows in a list by the Text, Id and Type columns using text filters
 * only; date filters in FiltersToApply have no effect. Each value is read through the dispatcher
 * call, and the Type is first turned into its description by a converter, then compared by the
 * base class's ApplyTextFilterOnValue. Every active filter must pass, and non-UserNameViewModel
 * items are visible.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.Controls.ViewModels;
using System;

namespace Obsalin.NETClient.Controls.Common.Filter
{
    /// <summary>
    /// UserNameViewModelFilter.
    /// </summary>
    public class UserNameViewModelFilter : ListViewItemCustomFilterBase
    {
        // Property backing fields.
        private UserTypeToUserTypeDescriptionConverter userTpyeToStringConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserNameViewModelFilter"/> class.
        /// </summary>
        public UserNameViewModelFilter() : base()
        {
            // One converter instance is reused for every Type comparison.
            this.userTpyeToStringConverter = new UserTypeToUserTypeDescriptionConverter();
        }

        #region Methodes

        protected override bool InternalFilterMethod(object itemToFilter)
        {
            bool isItemVisible = true;
            UserNameViewModel userToFilter = null;

            // The cast runs through the dispatcher, and userToFilter is read right after the call
            // returns.
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                userToFilter = itemToFilter as UserNameViewModel;
            });

            if (userToFilter != null)
            {
                // Only text filters are checked; any other filter type falls through to the
                // early-exit check with the result unchanged.
                foreach (IListViewClmnValuesFilter filterToApplyOnProperty in this.FiltersToApply)
                {
                    // get text value filter and check which filter method should be used
                    IListViewClmnTextValuesFilter textValueFilter = filterToApplyOnProperty as IListViewClmnTextValuesFilter;

                    if (textValueFilter != null)
                    {
                        if (textValueFilter.Condition != FilterConditions.NoFilter)
                        {
                            isItemVisible = isItemVisible && this.FilterTextViewType(textValueFilter, userToFilter);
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
        /// Filters the text user entry view type.
        /// </summary>
        /// <param name="textValuesFilter">Text values filter to apply.</param>
        /// <param name="userToFilter">The user to filter.</param>
        /// <returns><see langword="true"/> if the object should be filtered.</returns>
        public virtual bool FilterTextViewType(IListViewClmnTextValuesFilter textValuesFilter, UserNameViewModel userToFilter)
        {
            string valueToCompare;

            bool applyResult = true;

            try
            {
                // A null user or filter hides the item. Empty filter text under a condition other
                // than IsEmpty skips the check and returns true.
                if (userToFilter == null || textValuesFilter == null)
                {
                    applyResult = false;
                }
                else if (!string.IsNullOrEmpty(textValuesFilter.FilterText) || textValuesFilter.Condition == FilterConditions.IsEmpty)
                {
                    valueToCompare = null;

                    DispatcherHelper.CheckInvokeOnUI(() =>
                    {
                        try
                        {
                            if (textValuesFilter.ObjectPropertyToApplyFilterOn == "Text")
                            {
                                valueToCompare = userToFilter.Text;
                            }
                            else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "Id")
                            {
                                // Id is matched as text, so a StartsWith "4" filter matches an Id
                                // of 42.
                                valueToCompare = userToFilter.Id.ToString();
                            }
                            else if (textValuesFilter.ObjectPropertyToApplyFilterOn == "Type")
                            {
                                // The filter matches the converter's description string, not the
                                // raw Type value. The parameter and culture are passed as null.
                                valueToCompare = this.userTpyeToStringConverter.Convert(userToFilter.Type, typeof(String), null, null) as string;
                            }
                        }
                        catch (Exception ex)
                        {
                            this.LogError("An unexpected error has occured.", ex);
                        }
                    });

                    // A logged read error, or a property name outside Text, Id and Type, reaches
                    // here with a null value, which only IsEmpty accepts.
                    applyResult = (this.ApplyTextFilterOnValue(textValuesFilter, valueToCompare));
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
