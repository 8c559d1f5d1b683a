using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Controls.Common.Constants;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Exceptions;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.StaticData;
using EloixClient.IndexServer;
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// abstract class for search filters that use a dates as filter.
    /// </summary>
    public abstract class AbstractDateSearchFilter : AbstractDirectSearchFilter
    {
        /// <summary>
        /// converter which will convert a enum value of a dateoption enum into a string (and vice versa)
        /// </summary>
        protected EnumValueToLocalizedStringConverter enumValueToLocalizedStringConverter;

        /// <summary>
        /// constructor of date search filter, will initialize the specific values of a date filter
        /// </summary>
        protected AbstractDateSearchFilter()
        {
            MaxNumberOfFilters = 1;
            enumValueToLocalizedStringConverter = new EnumValueToLocalizedStringConverter();
        }

        /// <summary>
        /// Will get the query (sord.Term...= ..x) for all filters and concat them
        /// In this case this was override because a date filter is just referring to one parameter sord.Term
        /// Also for this case not on all filters the "or" or earlier the "and" is used, but only the first one (of this type)
        /// </summary>
        /// <returns>the dates query</returns>
        public override string GetISearchFilterQuery()
        {
            var searchQuery = string.Empty;
            foreach (var filter in GetAllFilters())
            {
                searchQuery += GetQueryRepresentationOfFilterModel(filter);
                break;
            }

            return searchQuery;
        }

        /// <summary>
        /// for date filters no senseful command available yet
        /// </summary>
        /// <param name="findInfo">the current find info of the result list</param>
        public override void UpdateContextTerms(FindInfo findInfo)
        {
            //nothing to do here
        }


        /// <summary>
        /// get all possible choices for the date filter, (after the user clicks on the dropdown-button)
        /// these are all options possible using the dateoption's
        /// </summary>
        /// <returns>observable collection of date options</returns>
        protected override ObservableCollection<object> GetTypeValueList()
        {
            var valueList = new ObservableCollection<object>();

            foreach (DateOption item in Enum.GetValues(typeof (DateOption)))
            {
                if (item != DateOption.Custom)
                    valueList.Add(item);
            }
            return valueList;
        }


        /// <summary>
        /// get the query"-string for the given filter model
        /// the query string should be in the correct syntax expected by the eloix server
        /// </summary>
        /// <param name="filterViewModel">the model of the filter</param>
        /// <returns>the query string</returns>
        protected override string GetQueryRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            DateOption dateOption = GetDateOptionFromFilterViewModel(filterViewModel);

            var dateTimes = GetFromUntilDateTimes(dateOption, filterViewModel.FilterString);

            if (dateTimes == null)
                throw new SearchFilterValueNotValidException(FilterType, FilterTerm, filterViewModel.FilterString);

            FWConnection connection = businessLayer?.DataBase?.IXConnection;
            var fromUntilIsoStringTuple = DateTimeHelper.GetFromUntilIsoDateStrings(connection,dateTimes, true);
            var searchTerm = GetDateSearchFilterTerm(fromUntilIsoStringTuple);

            return searchTerm;
        }

        /// <summary>
        /// get the search string of the given filter model
        /// the querystring should be in format as used by the eloix
        /// this method is used to keep the search term up-to-date and
        /// be compatible while switching the editions
        /// </summary>
        /// <param name="filterViewModel">the model of the filter</param>
        /// <returns>string of the search query</returns>
        protected override string GetSearchStringRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            // Stores the searchquery
            var searchString = "";


            foreach (var list in GetAllFilters())
            {
                var dateFilterOption = GetDateOptionFromFilterViewModel(list);
                switch (dateFilterOption)
                {
                    case DateOption.NoFilter:
                        break;
                    case DateOption.Custom:
                        {
                            // Gets the string of the filter that should be converted
                            var dateString = list.FilterString.Trim();
                            bool parsedPeriod = false;
                            bool parsedMinusDays = false;
                            bool parsedDate = false;
                            Tuple<DateTime?, DateTime?> resultingDate = null;
                            // If the string can be read succesfully, we create the searchterm from the received date and add it to the output
                            if (DateTimeHelper.TryParseYear(dateString, out resultingDate) ||
                                DateTimeHelper.TryParseMonth(dateString, out resultingDate) ||
                                DateTimeHelper.TryParseDayAndMonth(dateString, out resultingDate) ||
                                DateTimeHelper.TryParseMonthAndYear(dateString, out resultingDate))
                            {
                                parsedPeriod = true;
                            }
                            else if (DateTimeHelper.TryParseDate(dateString, out resultingDate))
                            {
                                parsedDate = true;
                            }
                            else if (DateTimeHelper.TryParseMinusDays(dateString, out resultingDate))
                            {
                                parsedMinusDays = true;
                            }
                            else if (DateTimeHelper.TryParsePeriod(dateString, out resultingDate))
                            {
                                parsedPeriod = true;
                            }
                            if (resultingDate != null)
                            {
                                if (parsedMinusDays)
                                {
                                    searchString = list.FilterString;
                                    break;
                                }
                                else if (parsedDate | parsedPeriod)
                                {
                                    // The formatted date that should correspondent to the "Joker"-search.
                                    if (resultingDate.Item1.HasValue && resultingDate.Item2.HasValue)
                                    {
                                        var dateresultstring1 = resultingDate.Item1.Value.ToLocalTime().ToString("yyyyMMdd");
                                        resultingDate = new Tuple<DateTime?, DateTime?>(resultingDate.Item1.Value.ToLocalTime(), resultingDate.Item2.Value.AddDays(-1).ToLocalTime());
                                        var dateresultstring2 = resultingDate.Item2.Value.ToString("yyyyMMdd");
                                        // Adds the search term to the filter


                                        if (parsedPeriod)
                                        {
                                            searchString = $"{dateresultstring1}-{dateresultstring2}";
                                            break;
                                        }
                                        else if (parsedDate)
                                        {
                                            searchString = $"{dateresultstring1}";
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        break;
                    default:
                        {
                            searchString = dateFilterOption.ToString();
                            break;
                        }
                }
                break;
            }
            return searchString;
        }

        /// <summary>
        /// create a filter view model out of a search string
        /// not the oposit way of this.GetSearthRepresentationOfFilterModel(BaseFilterViewModel filterViewModel)
        /// </summary>
        /// <param name="searchString">the search string to create a filter view model from</param>
        /// <returns>the created filter view model</returns>
        protected override DirectSearchFilterViewModel CreateFilterViewModelFromSearchString(string searchString)
        {
            DateOption dateOption;
            bool parsedDateOption = Enum.TryParse(searchString, true, out dateOption);

            // VSNET-1426 start
            if ((int)dateOption < 0 || (int)dateOption >= Enum.GetValues(typeof(DateOption)).Length || !parsedDateOption)
            {
                dateOption = DateOption.Custom;
            }

            // VSNET-1426 end

            if (parsedDateOption && dateOption != DateOption.Custom)
            {
                string searchKeyword = enumValueToLocalizedStringConverter.Convert(dateOption, typeof(string), Messages.ResourceManager, CultureInfo.CurrentCulture) as string;
                return base.CreateFilterViewModelFromSearchString(searchKeyword);
            }
            if (dateOption == DateOption.Custom)
            {
                if (searchString.StartsWith("-") == false)
                {
                    if (searchString.Contains("-"))
                    {
                        string[] searchTerms = searchString.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        if (searchTerms.Length == 2)
                        {
                            DateTime? from;
                            DateTime? until = null;
                            var parsedDatePeriod = DateTimeHelper.TryParseFromSearchString(searchTerms[0], out from) &&
                                                   DateTimeHelper.TryParseFromSearchString(searchTerms[1], out until);
                            if (parsedDatePeriod && from.HasValue && until.HasValue)
                            {
                                if (from.Value != until.Value)
                                {
                                    searchString = $"{from.Value.ToShortDateString()} - {until.Value.ToShortDateString()}";
                                }
                                else
                                {
                                    searchString = from.Value.ToShortDateString();
                                }
                            }
                            else
                            {
                                searchString = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        DateTime? datePoint;
                        var parsedDate = DateTimeHelper.TryParseFromSearchString(searchString, out datePoint);
                        if (parsedDate && datePoint.HasValue)
                        {
                            searchString = datePoint.Value.ToShortDateString();
                        }
                        else
                        {
                            searchString = string.Empty;
                        }
                    }
                }
                return base.CreateFilterViewModelFromSearchString(searchString);
            }
            return null;
        }


        /// <summary>
        /// get the filter value of the given filter string
        /// </summary>
        /// <param name="filterString">the filter string to get the filter value of</param>
        /// <returns>the filter value (depending on filter type)</returns>
        protected override object GetFilterValueOfString(string filterString)
        {
            object value = null;
            DateOption dateOption = GetDateOptionFromFilterString(filterString);
            if (dateOption != DateOption.Custom)
            {
                value = dateOption;
            }
            else
            {
                value = filterString;
            }
            return value;
        }


        /// <summary>
        /// Get the string representation (localized) of the given value
        /// </summary>
        /// <param name="value">value of filter type</param>
        /// <returns>string representation of the value</returns>
        protected override string GetStringRepresentationOfValue(object value)
        {
            if (value is DateOption)
                return enumValueToLocalizedStringConverter.Convert((DateOption)value, typeof(string), Messages.ResourceManager, CultureInfo.CurrentCulture) as string;
            if (value is string)
                return (string)value;
            return string.Empty;
        }


        /// <summary>
        /// get a tuple of the type DateTime? from-until date of the given dateoption
        /// </summary>
        /// <param name="dateOption">the dateoption to get the date time for</param>
        /// <param name="filterString">in case of custom date option we need to parse the filter string for the date time</param>
        /// <returns></returns>
        protected virtual Tuple<DateTime?, DateTime?> GetFromUntilDateTimes(DateOption dateOption, string filterString)
        {
            var now = DateTime.Today;
            DateTime? fromDate = now;
            DateTime? untilDate = null;

            switch (dateOption)
            {
                case DateOption.NoFilter:
                    fromDate = null;
                    break;

                case DateOption.Today:
                    fromDate = now;
                    untilDate = now.AddDays(1);
                    break;

                case DateOption.Yesterday:
                    fromDate = now.AddDays(-1);
                    untilDate = now;
                    break;

                case DateOption.ThisWeek:
                    fromDate = now.StartOfWeek();
                    untilDate = fromDate.Value.AddDays(7);
                    break;

                case DateOption.LastWeek:
                    fromDate = now.StartOfWeek().AddDays(-7);
                    untilDate = fromDate.Value.AddDays(7);
                    break;

                case DateOption.ThisMonth:
                    fromDate = now.StartOfMonth();
                    untilDate = fromDate.Value.AddMonths(1);
                    break;

                case DateOption.LastMonth:
                    fromDate = now.StartOfMonth().AddMonths(-1);
                    untilDate = fromDate.Value.AddMonths(1);
                    break;

                case DateOption.ThisYear:
                    fromDate = now.StartOfYear();
                    untilDate = fromDate.Value.AddYears(1);
                    break;

                case DateOption.LastYear:
                    fromDate = now.StartOfYear().AddYears(-1);
                    untilDate = fromDate.Value.AddYears(1);
                    break;

                case DateOption.Custom:
                    var customDateTimes = DateTimeHelper.ParseDateFromString(filterString);
                    if (customDateTimes != null)
                    {
                        fromDate = customDateTimes.Item1;
                        untilDate = customDateTimes.Item2;
                    }
                    else
                    {
                        return null;
                    }
                    break;
            }

            //csbr-88567: subtract seconds so that the date.time of the until date will not be included in the search
            //(for example date.until = 28.02.2014 will end like: 2014-02-28T00:00:00(+01:00)  

            if (untilDate.HasValue)
                untilDate = untilDate.Value.AddSeconds(-1);

            return new Tuple<DateTime?, DateTime?>(fromDate, untilDate);
        }


        /// <summary>
        /// get date option of filter view model
        /// based on tha models filter value or the filter string
        /// </summary>
        /// <param name="filterViewModel">the filter view model to get the date option from</param>
        /// <returns>the date option</returns>
        protected virtual DateOption GetDateOptionFromFilterViewModel(DirectSearchFilterViewModel filterViewModel)
        {
            DateOption dateOption = DateOption.NoFilter;
            if (filterViewModel.FilterValue is DateOption)
            {
                dateOption = (DateOption)filterViewModel.FilterValue;
            }
            else if (!string.IsNullOrEmpty(filterViewModel.FilterString))
            {
                dateOption = GetDateOptionFromFilterString(filterViewModel.FilterString);
            }
            return dateOption;
        }

        /// <summary>
        /// get the date option from the filter string (that may have been entered by user)
        /// </summary>
        /// <param name="filterString">the filter string to get the date option from</param>
        /// <returns>the date option of the filter string</returns>
        protected virtual DateOption GetDateOptionFromFilterString(string filterString)
        {
            var dateOption = DateOption.NoFilter;
            var matchedOption = false;

            if (!string.IsNullOrEmpty(filterString))
            {
                filterString = filterString.Trim();

                // VSNET-1426 start
                foreach (DateOption option in Enum.GetValues(typeof(DateOption)))
                {
                    string optionString = enumValueToLocalizedStringConverter.Convert(option, typeof(string), Messages.ResourceManager, CultureInfo.CurrentCulture) as string;

                    if (string.Equals(filterString, optionString, StringComparison.InvariantCultureIgnoreCase))
                    {
                        dateOption = option;
                        matchedOption = true;
                        break;
                    }
                }

                // VSNET-1426 end
            }
            if (!matchedOption && dateOption == DateOption.NoFilter && !string.IsNullOrEmpty(filterString))
            {
                dateOption = DateOption.Custom;
            }

            return dateOption;
        }

        /// <summary>
        /// get the filter term for date filter
        /// </summary>
        /// <param name="fromUntilIsoStringTuple">from until tuple of iso dates</param>
        /// <returns>the date search filter term</returns>
        protected virtual string GetDateSearchFilterTerm(Tuple<string, string> fromUntilIsoStringTuple)
        {
            if ((businessLayer?.DataBase?.IXConnection == null) || string.IsNullOrEmpty(fromUntilIsoStringTuple?.Item1) || string.IsNullOrEmpty(fromUntilIsoStringTuple.Item2))
            {
                return string.Empty;
            }

            try
            {
                // Get the database field name for a date attribute
                var dataBaseFieldName = GetDataBaseFieldName(businessLayer.DataBase.IXConnection);
                // Return the corresponding date range string for the date-field
                var dateRangeQuery = DateTimeHelper.GetDateRangeForQuery(fromUntilIsoStringTuple);
                return " " + dataBaseFieldName + ":" + dateRangeQuery;
            }
            catch (Exception ex)
            {
                this.LogError("When creating the search term for the date filter, an error occured: ", ex);
            }
            return string.Empty;
        }
    }
}
