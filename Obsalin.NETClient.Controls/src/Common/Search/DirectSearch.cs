/*
 * Converts a direct search model into a key/value search string and back. GetSearchString writes,
 * after the preamble for this search type, the term, the scope, one flag per search option, the
 * outlook flag and one Filter entry per filter. LoadFromSearchString reads back the pairs that
 * SearchStringHelper parses, so the two methods must agree on the keys and formats declared at the
 * top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;

namespace Obsalin.NETClient.Controls.Common.Search
{
    /// <summary>
    /// A direct search as it is kept: the search text, where to search, which parts of the entries are searched, the filters
    /// (type and stored value) and whether outlook is searched too.
    /// </summary>
    public class DirectSearch : ISearchModel
    {
        private const string KEY_SEARCH_TERM = "SearchTerm";
        private const string KEY_SCOPE = "Scope";
        private const string KEY_OUTLOOK = "IsOutlookInstantSearchActivated";
        private const string KEY_FILTER = "Filter";
        /// <summary>
        /// Separates a filter's type name from its value inside one Filter entry. Only the first
        /// comma splits, so the value itself may contain commas.
        /// </summary>
        private const char FILTER_TYPE_DELIMITER = ',';

        public DirectSearch()
        {
            SearchTerm = string.Empty;
            Scope = SearchScope.Archive;
            // Every option starts as true, so an option missing from a search string stays set.
            Options = Enum.GetValues(typeof(DirectSearchOption)).Cast<DirectSearchOption>().ToDictionary(o => o, o => true);
            FilterList = new List<Tuple<DirectSearchFilterType, string>>();
        }

        /// <exception cref="FormatException">the string is no direct search string</exception>
        public DirectSearch(string searchString) : this()
        {
            LoadFromSearchString(searchString);
        }

        public SearchType SearchType
        {
            get { return SearchType.DirectSearch; }
        }

        /// <summary>
        /// The search text without the filter terms.
        /// </summary>
        public string SearchTerm { get; set; }

        public SearchScope Scope { get; set; }

        /// <summary>
        /// Which parts of the entries are searched (all five are set).
        /// </summary>
        public Dictionary<DirectSearchOption, bool> Options { get; private set; }

        public List<Tuple<DirectSearchFilterType, string>> FilterList { get; set; }

        public bool IsOutlookInstantSearchActivated { get; set; }

        public string GetSearchString()
        {
            var builder = new StringBuilder(SearchStringHelper.GetSearchStringPreamble(SearchType));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(KEY_SEARCH_TERM, SearchTerm));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(KEY_SCOPE, Scope.ToString()));
            foreach (var option in Options)
            {
                // Option keys are the enum member names, and the values are written as True or
                // False, which bool.TryParse in LoadFromSearchString reads back.
                builder.Append(SearchStringHelper.GetKeyValueSearchString(option.Key.ToString(), option.Value.ToString(CultureInfo.InvariantCulture)));
            }
            builder.Append(SearchStringHelper.GetKeyValueSearchString(KEY_OUTLOOK, IsOutlookInstantSearchActivated.ToString(CultureInfo.InvariantCulture)));
            // A null FilterList writes no filter entries.
            foreach (var filter in FilterList ?? new List<Tuple<DirectSearchFilterType, string>>())
            {
                // The Filter key repeats once per filter; each value is the filter type name, a
                // comma, then the stored value.
                builder.Append(SearchStringHelper.GetKeyValueSearchString(KEY_FILTER, filter.Item1 + FILTER_TYPE_DELIMITER.ToString() + filter.Item2));
            }
            return builder.ToString();
        }

        public void LoadFromSearchString(string searchString)
        {
            // Filters are collected fresh and replace FilterList at the end, so loading always
            // discards earlier filters. Other properties keep their values when their key is
            // missing or doesn't parse.
            var filters = new List<Tuple<DirectSearchFilterType, string>>();
            foreach (var pair in SearchStringHelper.ParseSearchString(searchString, SearchType))
            {
                DirectSearchOption option;
                SearchScope scope;
                bool flag;
                if (pair.Key == KEY_SEARCH_TERM)
                {
                    SearchTerm = pair.Value;
                }
                else if (pair.Key == KEY_SCOPE && Enum.TryParse(pair.Value, out scope))
                {
                    Scope = scope;
                }
                else if (pair.Key == KEY_OUTLOOK && bool.TryParse(pair.Value, out flag))
                {
                    IsOutlookInstantSearchActivated = flag;
                }
                else if (pair.Key == KEY_FILTER)
                {
                    var delimiter = pair.Value.IndexOf(FILTER_TYPE_DELIMITER);
                    DirectSearchFilterType filterType;
                    // Requiring delimiter > 0 rejects an empty type name. Entries with no comma or
                    // an unknown type are dropped.
                    if (delimiter > 0 && Enum.TryParse(pair.Value.Substring(0, delimiter), out filterType))
                        filters.Add(Tuple.Create(filterType, pair.Value.Substring(delimiter + 1)));
                }
                else if (Enum.TryParse(pair.Key, out option) && bool.TryParse(pair.Value, out flag))
                {
                    // Any remaining key that names a DirectSearchOption and carries a boolean
                    // value sets that option; all other pairs are ignored.
                    Options[option] = flag;
                }
            }
            FilterList = filters;
        }
    }
}
