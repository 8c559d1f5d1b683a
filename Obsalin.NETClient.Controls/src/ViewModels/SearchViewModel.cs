/*
 * Coordinates the search area: one active direct search, a list of index data searches with one
 * selected, the recent searches and a favourite manager. ActiveSearchType decides which kind
 * ExecuteActiveSearch runs, and only a run that succeeds is put first in RecentSearches. Setting
 * SearchDataProvider passes it to the direct search and to each open index data search, and
 * searches opened later get it when created, so all of them share one provider. Recent searches
 * and favourites come back through LoadSearch, which opens a new index data search or reloads the
 * one direct search. Filter calls go to the active direct search's filter for the given type.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.Common.Search.Filters;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// The search area: the active direct search, the open index data searches, the recent searches and the favourites.
    /// </summary>
    public class SearchViewModel : INotifyPropertyChanged, IDisposable
    {
        #region private fields

        private ISearchDataProvider _searchDataProvider;
        private DirectSearchViewModel _activeDirectSearch;
        private IndexDataSearchViewModel _selectedIndexDataSearch;
        /// <summary>
        /// Starts on the direct search, matching the direct search the constructor creates.
        /// </summary>
        private SearchType _activeSearchType = SearchType.DirectSearch;
        private bool _isCompactView;
        private bool _isSearchTextBoxKeyboardFocused;
        private bool _isSearchViewOpen = true;

        #endregion

        #region c'tors

        public SearchViewModel()
        {
            RecentSearches = new ObservableCollection<RecentSearch>();
            IndexDataSearches = new ObservableCollection<IndexDataSearchViewModel>();
            SearchFavoriteManager = new SearchFavoriteManager();
            // Set through the property so the new search gets the current provider (still null
            // here) and the change is raised.
            ActiveDirectSearch = new DirectSearchViewModel();
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region public properties

        public ISearchDataProvider SearchDataProvider
        {
            get { return _searchDataProvider; }
            set
            {
                // Setting the same provider again returns early: nothing is handed on and nothing
                // is raised.
                if (_searchDataProvider == value)
                {
                    return;
                }

                _searchDataProvider = value;
                if (ActiveDirectSearch != null)
                {
                    ActiveDirectSearch.SearchDataProvider = value;
                }
                // Covers the searches open now; OpenNewIndexDataSearch hands the provider to those
                // opened later.
                foreach (var indexDataSearch in IndexDataSearches)
                {
                    indexDataSearch.SearchDataProvider = value;
                }
                OnPropertyChanged();
            }
        }

        public DirectSearchViewModel ActiveDirectSearch
        {
            get { return _activeDirectSearch; }
            set
            {
                _activeDirectSearch = value;
                if (value != null)
                {
                    value.SearchDataProvider = SearchDataProvider;
                }
                OnPropertyChanged();
                // IsOutlookInstantSearchActivated is read from the active direct search, so it is
                // raised whenever that search is replaced.
                OnPropertyChanged(nameof(IsOutlookInstantSearchActivated));
            }
        }

        public ObservableCollection<IndexDataSearchViewModel> IndexDataSearches { get; private set; }

        public IndexDataSearchViewModel SelectedIndexDataSearch
        {
            get { return _selectedIndexDataSearch; }
            set
            {
                _selectedIndexDataSearch = value;
                OnPropertyChanged();
            }
        }

        public SearchType ActiveSearchType
        {
            get { return _activeSearchType; }
            set
            {
                _activeSearchType = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<RecentSearch> RecentSearches { get; private set; }

        public SearchFavoriteManager SearchFavoriteManager { get; private set; }

        public bool IsCompactView
        {
            get { return _isCompactView; }
            set
            {
                _isCompactView = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets whether the search view is shown (a compact search view can be closed).
        /// </summary>
        public bool IsSearchViewOpen
        {
            get { return _isSearchViewOpen; }
            set
            {
                _isSearchViewOpen = value;
                OnPropertyChanged();
            }
        }

        public bool IsSearchTextBoxKeyboardFocused
        {
            get { return _isSearchTextBoxKeyboardFocused; }
            set
            {
                _isSearchTextBoxKeyboardFocused = value;
                OnPropertyChanged();
            }
        }

        public bool IsOutlookInstantSearchActivated
        {
            // False while there is no active direct search.
            get { return ActiveDirectSearch?.IsOutlookInstantSearchActivated ?? false; }
        }

        #endregion

        #region public methods

        public void AddTermFilterToActiveDirectSearch(DirectSearchFilterType filterType, object parameter)
        {
            ActiveDirectSearch?.AddTermFilter(filterType, parameter);
            // Focus goes back to the search text box even when there is no active direct search to
            // add the filter to.
            IsSearchTextBoxKeyboardFocused = true;
        }

        public void AddUIFilter(DirectSearchFilterType filterType, string parameter)
        {
            IDirectSearchFilter filter;
            // A filter type missing from the active search's dictionary is ignored.
            if (ActiveDirectSearch != null && ActiveDirectSearch.SearchFilterDictionary.TryGetValue(filterType, out filter))
            {
                filter.AddUIFilter(parameter);
            }
        }

        public void RemoveUIFilter(DirectSearchFilterViewModel filterViewModel)
        {
            GetFilterOf(filterViewModel)?.RemoveUIFilter(filterViewModel);
        }

        public void ResetUIFilter(DirectSearchFilterViewModel filterViewModel)
        {
            GetFilterOf(filterViewModel)?.ResetUIFilter(filterViewModel);
        }

        /// <summary>
        /// Gets whether the filter bar of the active direct search shows filters of the given type.
        /// </summary>
        public bool IsFilterVisible(DirectSearchFilterType filterType)
        {
            IDirectSearchFilter filter;
            // False when the type has no filter or its filter has no UI filters yet.
            return ActiveDirectSearch != null && ActiveDirectSearch.SearchFilterDictionary.TryGetValue(filterType, out filter) && filter.UIFilters.Count > 0;
        }

        public bool IsMaxNumberOfFiltersReachedFor(DirectSearchFilterType filterType)
        {
            return ActiveDirectSearch != null && ActiveDirectSearch.IsMaxNumberOfFiltersReachedFor(filterType);
        }

        public void ChangeSearchScopeOfActiveDirectSearch(SearchScope scope)
        {
            if (ActiveDirectSearch != null)
            {
                ActiveDirectSearch.Scope = scope;
            }
        }

        public void SetIsOutlookInstantSearchActivatedForActiveDirectSearch(bool isActivated)
        {
            if (ActiveDirectSearch != null)
            {
                ActiveDirectSearch.IsOutlookInstantSearchActivated = isActivated;
            }
            // Raised even without an active direct search, so bound views read false again.
            OnPropertyChanged(nameof(IsOutlookInstantSearchActivated));
        }

        /// <summary>
        /// Runs the active search and puts it first in the recent searches (at most as many as the data provider allows).
        /// </summary>
        public bool ExecuteActiveSearch()
        {
            // The cast gives both branches one type. With index data search active and none
            // selected, search is null and the call gives false.
            ISearchExtensionViewModel search = ActiveSearchType == SearchType.IndexDataSearch ? (ISearchExtensionViewModel)SelectedIndexDataSearch : ActiveDirectSearch;
            if (search == null || !search.ExecuteSearch())
            {
                return false;
            }

            // Only successful runs are recorded; a null recent search from GetRecentSearch is
            // ignored by AddRecentSearch.
            AddRecentSearch(search.GetRecentSearch());
            return true;
        }

        public void ExecuteRecentSearch(int index)
        {
            // An index outside the list throws instead of being ignored, as in
            // PrepareSearchFavorite.
            if (index < 0 || index >= RecentSearches.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            LoadSearch(RecentSearches[index]);
            // The result is not checked: after a failed run the loaded search stays active and the
            // recent list is unchanged.
            ExecuteActiveSearch();
        }

        /// <summary>
        /// Opens the favourite with the given index as the active search, ready to be run.
        /// </summary>
        public void PrepareSearchFavorite(int index)
        {
            if (index < 0 || index >= SearchFavoriteManager.SearchFavorites.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            // Loads the favourite but does not run it, unlike ExecuteRecentSearch.
            LoadSearch(SearchFavoriteManager.SearchFavorites[index]);
            IsSearchTextBoxKeyboardFocused = true;
        }

        public IndexDataSearchViewModel OpenNewIndexDataSearch()
        {
            // Each call adds a new search, selects it and switches the active type to it, even
            // when an equal search is already open.
            var indexDataSearch = new IndexDataSearchViewModel { SearchDataProvider = SearchDataProvider };
            IndexDataSearches.Add(indexDataSearch);
            SelectedIndexDataSearch = indexDataSearch;
            ActiveSearchType = SearchType.IndexDataSearch;
            return indexDataSearch;
        }

        public void CloseSearchView()
        {
            IsSearchViewOpen = false;
        }

        public void Dispose()
        {
            ActiveDirectSearch?.Dispose();
        }

        #endregion

        #region protected methods

        protected virtual void AddRecentSearch(RecentSearch recentSearch)
        {
            if (recentSearch == null)
            {
                return;
            }

            // Entries count as the same by SearchString alone; the older one is removed, so
            // running B again on [A, B, C] gives [B, A, C].
            var same = RecentSearches.FirstOrDefault(r => r.SearchString == recentSearch.SearchString);
            if (same != null)
            {
                RecentSearches.Remove(same);
            }
            RecentSearches.Insert(0, recentSearch);

            // With no provider or a maximum of 0 the list is never trimmed; with a maximum of 3
            // and 4 entries the oldest, last one is removed.
            var max = SearchDataProvider?.MaxRecentSearchItems ?? 0;
            while (max > 0 && RecentSearches.Count > max)
            {
                RecentSearches.RemoveAt(RecentSearches.Count - 1);
            }
        }

        protected virtual void LoadSearch(RecentSearch search)
        {
            if (search.SearchType == SearchType.IndexDataSearch)
            {
                // Every loaded index data search opens as a new, selected search built from the
                // search string.
                var indexDataSearch = OpenNewIndexDataSearch();
                indexDataSearch.Model = new IndexDataSearch(search.SearchString);
            }
            else
            {
                // A direct search reuses the single active direct search instead of opening
                // another, so the flag is raised because the loaded search may change it.
                ActiveDirectSearch.LoadSearch(new DirectSearch(search.SearchString));
                ActiveSearchType = SearchType.DirectSearch;
                OnPropertyChanged(nameof(IsOutlookInstantSearchActivated));
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region private methods

        private IDirectSearchFilter GetFilterOf(DirectSearchFilterViewModel filterViewModel)
        {
            IDirectSearchFilter filter;
            // Null when no filter view model is given, there is no active direct search or its
            // type has no filter; callers use ?. so nothing happens then.
            return filterViewModel != null && ActiveDirectSearch != null && ActiveDirectSearch.SearchFilterDictionary.TryGetValue(filterViewModel.FilterType, out filter) ? filter : null;
        }

        #endregion
    }
}
