/*
 * Holds one DirectSearch model and nine filters keyed by their filter type. UpdateTermFilters
 * splits the typed SearchText into the model's SearchTerm and the filters. ExecuteSearch combines
 * the term query, filter queries, scope and filter context into a FindInfo and starts a
 * SearchWorker; when activated, it also runs Outlook's instant search. Once a worker exists, every
 * filter change re-runs the search. _isUpdatingFilters blocks that re-run while filters are being
 * parsed or loaded. SearchDataProvider must be set for filters to be initialized and for searches
 * to run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.Common.Search.Filters;
using Obsalin.NETClient.Controls.Common.Worker;
using OlSearchScope = Microsoft.Office.Interop.Outlook.OlSearchScope;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// A direct search: the text the user types (with filter terms), the filters of all types, where and in which parts of the entries to search;
    /// builds the index server query from them and runs it, and with it, when activated, Outlook's instant search.
    /// </summary>
    public class DirectSearchViewModel : ISearchExtensionViewModel, INotifyPropertyChanged, IDisposable
    {
        #region private fields

        private ISearchDataProvider _searchDataProvider;
        private SearchWorker _searchWorker;
        private string _searchText = string.Empty;
        private string _obsalinNumberOfResultsTerm;
        private string _outlookNumberOfResultsTerm;
        /// <summary>
        /// True only inside UpdateTermFilters and the filter-loading part of LoadSearch; it stops
        /// the filter change events from starting a search midway.
        /// </summary>
        private bool _isUpdatingFilters;

        #endregion

        #region c'tors

        public DirectSearchViewModel()
        {
            DirectSearchModel = new DirectSearch();
            var filters = new IDirectSearchFilter[]
            {
                new DateSearchFilter(), new MaskSearchFilter(), new ObjectTypeSearchFilter(), new OwnerSearchFilter(), new FilingDateSearchFilter(),
                new FiledBySearchFilter(), new IndexFieldSearchFilter(), new MailFromSearchFilter(), new MailToSearchFilter()
            };
            // ToDictionary throws if two filters report the same FilterType, so each type maps to
            // exactly one filter.
            SearchFilterDictionary = filters.ToDictionary(f => f.FilterType);
            foreach (var filter in filters)
            {
                filter.FilterConditionsChanged += SearchFilter_FilterConditionsChanged;
            }
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region public properties

        public SearchType SearchType
        {
            get { return SearchType.DirectSearch; }
        }

        public DirectSearch DirectSearchModel { get; private set; }

        public Dictionary<DirectSearchFilterType, IDirectSearchFilter> SearchFilterDictionary { get; private set; }

        public Dictionary<DirectSearchOption, bool> SearchOptions
        {
            get { return DirectSearchModel.Options; }
        }

        public ISearchDataProvider SearchDataProvider
        {
            get { return _searchDataProvider; }
            set
            {
                // Assigning the same provider again does not reinitialize the filters; assigning
                // null initializes them with a null filter data provider.
                if (_searchDataProvider == value)
                {
                    return;
                }

                _searchDataProvider = value;
                foreach (var filter in SearchFilterDictionary.Values)
                {
                    filter.Initialize(value?.SearchFilterDataProvider);
                }
                OnPropertyChanged();
            }
        }

        public ISearchExtensionContext SearchExtensionContext { get; set; }

        public SearchWorker SearchWorker
        {
            get { return _searchWorker; }
            private set
            {
                _searchWorker = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The text the user entered, filter terms included.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Null becomes empty, so AddTermFilter and the parser never get a null text.
                _searchText = value ?? string.Empty;
                OnPropertyChanged();
            }
        }

        public SearchScope Scope
        {
            get { return DirectSearchModel.Scope; }
            set
            {
                DirectSearchModel.Scope = value;
                OnPropertyChanged();
            }
        }

        public bool IsOutlookInstantSearchActivated
        {
            get { return DirectSearchModel.IsOutlookInstantSearchActivated; }
            set
            {
                DirectSearchModel.IsOutlookInstantSearchActivated = value;
                OnPropertyChanged();
            }
        }

        public string OBSALINNumberOfResultsTerm
        {
            get { return _obsalinNumberOfResultsTerm; }
            set
            {
                _obsalinNumberOfResultsTerm = value;
                OnPropertyChanged();
            }
        }

        public string OutlookNumberOfResultsTerm
        {
            get { return _outlookNumberOfResultsTerm; }
            set
            {
                _outlookNumberOfResultsTerm = value;
                OnPropertyChanged();
            }
        }

        public string SearchTitle
        {
            // Without a settings converter, the title falls back to the model's current search
            // term.
            get { return SearchDataProvider?.SearchSettingsConverter?.GetTitle(this) ?? DirectSearchModel.SearchTerm; }
        }

        public string SearchToolTip
        {
            get { return SearchDataProvider?.SearchSettingsConverter?.GetToolTip(this) ?? string.Empty; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Reads the filter terms of the search text into the filters; the rest is the search term.
        /// </summary>
        public void UpdateTermFilters()
        {
            // Set before parsing so filters changed by the parser do not trigger a re-run of the
            // search.
            _isUpdatingFilters = true;
            try
            {
                var termAndFilters = SearchTermFilterHelper.ParseSearchTerm(SearchText, SearchFilterDictionary.Values);
                // Only the remaining term is kept from the result; the filters are handed to the
                // parser directly.
                DirectSearchModel.SearchTerm = termAndFilters.Item1;
            }
            finally
            {
                _isUpdatingFilters = false;
            }
        }

        /// <summary>
        /// Appends a term filter of the given type to the search text.
        /// </summary>
        public void AddTermFilter(DirectSearchFilterType filterType, object parameter)
        {
            IDirectSearchFilter filter;
            if (!SearchFilterDictionary.TryGetValue(filterType, out filter))
            {
                return;
            }

            // With SearchText "invoice  " and a filter string F, the text becomes "invoice F";
            // with an empty text, the outer Trim leaves just "F".
            SearchText = (SearchText.TrimEnd() + " " + filter.GetFilterString(parameter)).Trim();
            UpdateTermFilters();
        }

        public bool IsMaxNumberOfFiltersReachedFor(DirectSearchFilterType filterType)
        {
            IDirectSearchFilter filter;
            // An unknown filter type counts as not at its maximum.
            return SearchFilterDictionary.TryGetValue(filterType, out filter) && filter.GetAllFilters().Count >= filter.MaxNumberOfFilters;
        }

        /// <summary>
        /// Gets the index server query of the search: the search term in the searched parts, and every filter.
        /// </summary>
        public string GetISearchQuery()
        {
            // Parses first, so the query reflects the text as it stands now, not as of the last
            // parse.
            UpdateTermFilters();
            var query = GetSearchTermQuery();
            foreach (var filter in SearchFilterDictionary.Values)
            {
                var filterQuery = filter.GetISearchFilterQuery();
                if (!string.IsNullOrWhiteSpace(filterQuery))
                {
                    // No space is inserted after AND. A term query "(a)" and a filter query " x"
                    // give "(a) AND x". When the term is empty, the first filter query is taken as
                    // is, and the final Trim removes its leading space.
                    query += (query.Length > 0 ? " AND" : string.Empty) + filterQuery;
                }
            }
            return query.Trim();
        }

        /// <summary>
        /// Gets the instant search text for outlook: the search term and the filters that apply to outlook.
        /// </summary>
        public string GetOutlookQuery()
        {
            // Does not parse the text itself, so it uses the term from the last UpdateTermFilters
            // call. Term and filter queries are concatenated without separators.
            return (DirectSearchModel.SearchTerm + string.Concat(SearchFilterDictionary.Values.Where(f => f.IsFilterApplyingForOutlook).Select(f => f.GetOutlookFilterQuery()))).Trim();
        }

        public bool ExecuteSearch()
        {
            // Without a connection nothing is changed, and false is returned.
            var connection = SearchDataProvider?.IxConnection;
            if (connection == null)
            {
                return false;
            }

            var findInfo = new FindInfo { findDirect = new FindDirect { query = GetISearchQuery() } };
            // Archive searches everything; the other scopes search below the selected archive
            // folder, with endLevel -1 for Subfolders and 1 otherwise.
            if (Scope != SearchScope.Archive)
            {
                findInfo.findChildren = new FindChildren { parentId = SearchDataProvider.SelectedArchiveFolderId.ToString(), endLevel = Scope == SearchScope.Subfolders ? -1 : 1 };
            }
            foreach (var filter in SearchFilterDictionary.Values)
            {
                // The filters can extend findInfo after the query and scope have been set.
                filter.UpdateContextTerms(findInfo);
            }

            // The model's filter list is refreshed on every run, so the model reflects the filters
            // actually searched.
            DirectSearchModel.FilterList = SearchFilterDictionary.Values.SelectMany(f => f.GetModelFilterList()).ToList();

            var worker = new SearchWorker(connection, findInfo, SearchDataProvider.MaxSearchItems, SearchDataProvider.MaxNumberOfSearchResults);
            // With 50 results loaded and more pending, the term is " (50+)"; once finished, it is
            // " (50)".
            worker.ResultsLoaded += (sender, e) => OBSALINNumberOfResultsTerm = " (" + worker.Results.Count + (worker.IsFinished ? string.Empty : "+") + ")";
            // Assigned before loading starts. From now on a non-null worker lets filter changes
            // re-run the search; the previous worker is only replaced.
            SearchWorker = worker;
            worker.BeginLoadNextResults();

            // Outlook's instant search runs beside it in the active explorer
            if (IsOutlookInstantSearchActivated)
            {
                try
                {
                    // A failure here is logged and does not change the true result, since the
                    // index server search has already started.
                    SearchDataProvider.OutlookApplication?.ActiveExplorer()?.Search(GetOutlookQuery(), OlSearchScope.olSearchScopeAllFolders);
                }
                catch (Exception ex)
                {
                    this.LogError("While running outlook's instant search an error has occured.", ex);
                }
            }
            return true;
        }

        public RecentSearch GetRecentSearch()
        {
            // Parses and refreshes the filter list exactly as ExecuteSearch does, so the stored
            // string matches the current input.
            UpdateTermFilters();
            DirectSearchModel.FilterList = SearchFilterDictionary.Values.SelectMany(f => f.GetModelFilterList()).ToList();
            return new RecentSearch(SearchTitle, SearchToolTip, SearchType.DirectSearch, DirectSearchModel.GetSearchString());
        }

        /// <summary>
        /// Takes over a kept search: its term becomes the search text, its filters go to the filter bar.
        /// </summary>
        public void LoadSearch(DirectSearch directSearch)
        {
            // Resetting the filters and restoring the stored ones must not re-run a search that is
            // already in progress.
            _isUpdatingFilters = true;
            try
            {
                foreach (var filter in SearchFilterDictionary.Values)
                {
                    filter.ResetAllFilters();
                }

                // A null search loads a fresh model. SearchOptions and Scope now read from the new
                // model.
                DirectSearchModel = directSearch ?? new DirectSearch();
                foreach (var storedFilter in DirectSearchModel.FilterList)
                {
                    IDirectSearchFilter filter;
                    // Stored filters of a type with no entry are skipped, and only filters
                    // deriving from AbstractDirectSearchFilter receive their stored values.
                    if (SearchFilterDictionary.TryGetValue(storedFilter.Item1, out filter))
                    {
                        (filter as AbstractDirectSearchFilter)?.AddUIFilterFromSearchString(storedFilter.Item2);
                    }
                }
            }
            finally
            {
                _isUpdatingFilters = false;
            }
            // Set after the flag is cleared; setting SearchText only raises PropertyChanged and
            // does not parse.
            SearchText = DirectSearchModel.SearchTerm;
            // These properties read through to the model, which was replaced wholesale, so
            // bindings are told explicitly.
            OnPropertyChanged(nameof(Scope));
            OnPropertyChanged(nameof(IsOutlookInstantSearchActivated));
            OnPropertyChanged(nameof(SearchOptions));
        }

        public void Dispose()
        {
            foreach (var filter in SearchFilterDictionary.Values)
            {
                filter.Dispose();
            }
        }

        #endregion

        #region protected methods

        protected virtual string GetSearchTermQuery()
        {
            // Splits on single spaces and drops empty entries, so "a  b" yields the words "a" and
            // "b", each escaped.
            var words = (DirectSearchModel.SearchTerm ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(SearchTermHelper.EscapeSearchTerm).ToList();
            if (words.Count == 0)
            {
                return string.Empty;
            }

            // each searched part is its own index server field; the parts are joined by OR
            var terms = "(" + string.Join(" ", words) + ")";
            // Without a connection there are no field names, and the bare term group is returned.
            var fields = SearchDataProvider?.IxConnection?.CONST.FIND_DIRECT;
            // Only options switched on contribute a field. The index-field field gets "*"
            // appended. An option missing from SearchOptions throws KeyNotFoundException.
            var parts = fields == null ? new List<string>() : new Dictionary<DirectSearchOption, string>
            {
                { DirectSearchOption.IsShortNameSearched, fields.FIELD_NAME }, { DirectSearchOption.IsFullTextSearched, fields.FIELD_FULLTEXT },
                { DirectSearchOption.IsIndexFieldsSearched, fields.FIELD_OBJ_KEY_TOKENIZED + "*" }, { DirectSearchOption.IsExtraTextSearched, fields.FIELD_DESC },
                { DirectSearchOption.IsVersionCommentSearched, fields.FIELD_VERSION_COMMENT }
            }.Where(f => SearchOptions[f.Key]).Select(f => f.Value + ":" + terms).ToList();
            // With words "a b" and two fields N and T on, the result is "(N:(a b) OR T:(a b))";
            // with no option on, it is "(a b)".
            return parts.Count == 0 ? terms : "(" + string.Join(" OR ", parts) + ")";
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region private methods

        /// <summary>
        /// A filter of the filter bar was removed or took another value: a search that has been run runs again with it
        /// (not while the search itself reads its term filters or loads a kept search).
        /// </summary>
        private void SearchFilter_FilterConditionsChanged(object sender, EventArgs e)
        {
            // Nothing is re-run before the first ExecuteSearch, or while _isUpdatingFilters is
            // set.
            if (SearchWorker != null && !_isUpdatingFilters)
            {
                ExecuteSearch();
            }
        }

        #endregion
    }
}
