/*
 * Decides whether an archive entry (FWSord) stays visible in a filtered list. The base class's
 * FilterMethod calls InternalFilterMethod, which walks FiltersToApply and sends each active text
 * or date filter to a per-filter method. That method reads one value from the entry and passes it
 * to the base class's ApplyTextFilterOnValue or ApplyDateTimeFilterOnValue. The value is chosen by
 * the filter's property path, which may be a fixed name with or without a "Core." prefix, a "#"
 * map-key reference, or a "!" priority-field number. An entry must pass every active filter to
 * stay visible, and any exception inside a filter method keeps it visible.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using EloixClient.IndexServer;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using System;
using System.Globalization;


namespace Obsalin.NETClient.Controls.Common.Filter
{
    /// <summary>
    /// ArchiveEntryFilter.
    /// </summary>
    public class ArchiveEntryFilter : ListViewItemCustomFilterBase
    {
        // Property backing fields.
        protected FWSordToArcPathAsStringConverter arcPathConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveEntryFilter"/> class.
        /// </summary>
        public ArchiveEntryFilter()
        {
            // One converter instance is created per filter and reused for every "ArcPathString"
            // comparison.
            this.arcPathConverter = new FWSordToArcPathAsStringConverter();
        }

        #region Methodes

        /// <summary>
        /// Forwards to FilterItem, so a subclass can override either method to change how entries
        /// are tested.
        /// </summary>
        protected override bool InternalFilterMethod(object itemToFilter)
        {
            return FilterItem(itemToFilter);
        }

        /// <summary>
        /// Starts from visible and ANDs in the result of each active filter. Items that are not
        /// FWSord, and filters that are neither text nor date filters, leave the result unchanged,
        /// so such items stay visible.
        /// </summary>
        protected virtual bool FilterItem(object itemToFilter)
        {
            bool isItemVisible = true;

            FWSord fwSord = itemToFilter as FWSord;

            if (fwSord != null)
            {
                foreach (IListViewClmnValuesFilter filterToApplyOnProperty in this.FiltersToApply)
                {
                    // get text value filter and check which filter method should be used
                    IListViewClmnTextValuesFilter textValueFilter = filterToApplyOnProperty as IListViewClmnTextValuesFilter;

                    // A filter is tried as a text filter first; the date branch below runs only
                    // when the text cast fails.
                    IListViewClmnDateValuesFilter dateValueFilter = filterToApplyOnProperty as IListViewClmnDateValuesFilter;

                    if (textValueFilter != null)
                    {
                        // Filters set to NoFilter are skipped entirely, so they can neither hide
                        // nor show an entry.
                        if (textValueFilter.Condition != FilterConditions.NoFilter)
                        {
                            isItemVisible = isItemVisible && this.FilterArchiveEntryByTextFilter(textValueFilter, fwSord);
                        }
                    }
                    else if (dateValueFilter != null)
                    {
                        if (dateValueFilter.Condition != FilterConditions.NoFilter)
                        {
                            isItemVisible = isItemVisible && this.FilterArchiveEntryByDateFilter(dateValueFilter, fwSord);
                        }
                    }

                    // The first rejecting filter ends the loop, because the AND above can no
                    // longer become true.
                    if (isItemVisible == false)
                    {
                        break;
                    }
                }
            }

            return isItemVisible;
        }

        /// <summary>
        /// Returns true when the entry passes. A null filter or entry returns false and hides the
        /// item. When the filter text is empty and the condition is not IsEmpty, no value is read
        /// and the result stays true. Any exception outside the inner lambda also yields true.
        /// </summary>
        protected virtual bool FilterArchiveEntryByTextFilter(IListViewClmnTextValuesFilter textFilter, FWSord objectToFilter)
        {
            string valueToCompare;

            bool applyResult = true;

            try
            {
                if (textFilter == null || objectToFilter == null)
                {
                    applyResult = false;
                }
                else if (!string.IsNullOrEmpty(textFilter.FilterText) || textFilter.Condition == FilterConditions.IsEmpty)
                {
                    valueToCompare = null;

                    // The lambda only assigns valueToCompare, and the code reads it right after
                    // this call, so the value must be set by the time the call returns. If no
                    // branch matches, valueToCompare stays null, and ApplyTextFilterOnValue then
                    // rejects it unless the condition is IsEmpty.
                    DispatcherHelper.CheckInvokeOnUI(() =>
                    {
                        try
                        {
                            // Uses the overridable lookup from the base class, so a subclass can
                            // remap which property path a column filter targets.
                            string propertyToFilterOn = this.GetPropertyToApplyFilterOn(textFilter);
                            if (propertyToFilterOn == "Name" || propertyToFilterOn == "Core.Name")
                            {
                                valueToCompare = objectToFilter.Name;
                            }
                            else if (propertyToFilterOn == "XDate" || propertyToFilterOn == "Core.XDate")
                            {
                                // A date whose day part is year 1, January 1 is treated as unset
                                // and compared as an empty string. With a Contains filter such as
                                // "05", IndexOf on "" returns -1 and the entry is hidden, while
                                // IsEmpty accepts it.
                                if (objectToFilter.XDate.Date.Equals(new DateTime(1, 1, 1)))
                                {
                                    valueToCompare = string.Empty;
                                }
                                else
                                {
                                    // Formatting with the invariant culture gives the fixed
                                    // "MM/dd/yyyy HH:mm:ss" pattern, so text filters match the
                                    // same digits whatever the user's locale is.
                                    valueToCompare = objectToFilter.XDate.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                            else if (propertyToFilterOn == "IDate" || propertyToFilterOn == "Core.IDate")
                            {
                                if (objectToFilter.IDate.Date.Equals(new DateTime(1, 1, 1)))
                                {
                                    valueToCompare = string.Empty;
                                }
                                else
                                {
                                    valueToCompare = objectToFilter.IDate.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                            else if (propertyToFilterOn == "OwnerName" || propertyToFilterOn == "Core.OwnerName")
                            {
                                valueToCompare = objectToFilter.OwnerName;
                            }
                            else if (propertyToFilterOn == "LockName" || propertyToFilterOn == "Core.LockName")
                            {
                                valueToCompare = objectToFilter.LockName;
                            }
                            else if (propertyToFilterOn == "ArcPathString" || propertyToFilterOn == "Core.ArcPathString")
                            {
                                // The archive path is produced by the converter, not read from a
                                // property, so the text being matched is whatever string the
                                // converter returns.
                                valueToCompare = (this.arcPathConverter.Convert(objectToFilter, typeof(string), null, CultureInfo.CurrentCulture)) as string;
                            }
                            else if (propertyToFilterOn == "Core.maskName" || propertyToFilterOn == "Core.Core.maskName")
                            {
                                valueToCompare = objectToFilter.Core.maskName;
                            }
                            else if (propertyToFilterOn.StartsWith("#"))
                            {
                                // The key after "#" is matched by numeric id or by name. For
                                // example, "#7" matches an ObjKey with id 7, while "#INVNO" fails
                                // TryParse, so idAsInt becomes -1 and only a key named "INVNO" can
                                // match.
                                string id = propertyToFilterOn.Substring(1);
                                // When the entry has no ObjKeys or no Items, valueToCompare stays
                                // null rather than empty, so only an IsEmpty filter can accept it.
                                Boolean hasFWSordObjKeys = (objectToFilter.ObjKeys != null) && (objectToFilter.ObjKeys.Items != null);
                                if (hasFWSordObjKeys == true)
                                {
                                    int idAsInt;
                                    if (Int32.TryParse(id, out idAsInt) == false)
                                    {
                                        idAsInt = -1;
                                    }

                                    // An entry that has keys but none matching compares as an
                                    // empty string, and the first matching key wins.
                                    valueToCompare = String.Empty;
                                    foreach (ObjKey objKeyToProcees in objectToFilter.ObjKeys.Items)
                                    {
                                        if (idAsInt == objKeyToProcees.id || (id.Equals(objKeyToProcees.name)))
                                        {
                                            valueToCompare = objKeyToProcees.GetValueAsString();
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (propertyToFilterOn.StartsWith("!"))
                            {
                                // "!" is followed by a number handed to GetPriorityFieldContent. A
                                // non-numeric suffix makes Parse throw; the catch below logs it
                                // and valueToCompare stays null.
                                int idAsInt = Int32.Parse(propertyToFilterOn.Substring(1));
                                valueToCompare = objectToFilter.GetPriorityFieldContent(idAsInt);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.LogError("An unexpected error has occured.", ex);
                        }
                    });

                    // Evaluated outside the lambda, so a logged lookup error still reaches the
                    // comparison, with a null value.
                    applyResult = (this.ApplyTextFilterOnValue(textFilter, valueToCompare));
                }
            }
            catch
            {
                // Any failure here keeps the entry visible rather than hiding it.
                applyResult = true;
            }

            return applyResult;
        }

        /// <summary>
        /// Same shape as the text method, but only XDate and IDate are supported. Any other
        /// property path leaves valueToCompare without a value, and ApplyDateTimeFilterOnValue
        /// decides what that means.
        /// </summary>
        protected virtual bool FilterArchiveEntryByDateFilter(IListViewClmnDateValuesFilter dateFilter, FWSord objectToFilter)
        {
            DateTime? valueToCompare;

            bool applyResult = true;

            try
            {
                if (dateFilter == null || objectToFilter == null)
                {
                    applyResult = false;
                }
                else if (dateFilter.Condition != FilterConditions.NoFilter)
                {
                    valueToCompare = new DateTime?();

                    DispatcherHelper.CheckInvokeOnUI(() =>
                    {
                        try
                        {
                            string propertyToFilterOn = this.GetPropertyToApplyFilterOn(dateFilter);
                            if (propertyToFilterOn == "XDate" || propertyToFilterOn == "Core.XDate")
                            {
                                // The same year-1 sentinel as in the text method means "no date"
                                // here, so the nullable stays empty and an IsEmpty date filter can
                                // match it.
                                if (objectToFilter.XDate.Date.Equals(new DateTime(1, 1, 1)) == false)
                                {
                                    valueToCompare = (objectToFilter.XDate);
                                }
                            }
                            else if (propertyToFilterOn == "IDate" || propertyToFilterOn == "Core.IDate")
                            {
                                if (objectToFilter.IDate.Date.Equals(new DateTime(1, 1, 1)) == false)
                                {
                                    valueToCompare = (objectToFilter.IDate);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.LogError("An unexpected error has occured.", ex);
                        }
                    });

                    // Null inputs return false above, and exceptions outside the lambda return
                    // true.
                    applyResult = (this.ApplyDateTimeFilterOnValue(dateFilter, valueToCompare));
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
