using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Exceptions;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Base of the direct search filters. A filter of one type holds the filters the user typed into the search text
    /// (term filters, written as <c>FilterTerm:(value)</c>) and those added to the filter bar (UI filters), turns them into the
    /// index server query, into the text of the search and into the strings stored with recent searches and favourites.
    /// </summary>
    public abstract class AbstractDirectSearchFilter : IDirectSearchFilter
    {
        #region constants

        protected const string AND = " AND ";
        protected const string OR = " OR ";
        protected const string TERM_VALUE_BEGIN = ":(";
        protected const string TERM_VALUE_END = ")";

        #endregion

        #region protected fields

        protected ISearchFilterDataProvider searchFilterDataProvider;
        protected IBusinessLayer businessLayer;
        protected ObservableCollection<DirectSearchFilterViewModel> uiFilters = new ObservableCollection<DirectSearchFilterViewModel>();
        protected ObservableCollection<DirectSearchFilterViewModel> termFilters = new ObservableCollection<DirectSearchFilterViewModel>();

        #endregion

        #region c'tors

        protected AbstractDirectSearchFilter()
        {
            MaxNumberOfFilters = int.MaxValue;
        }

        #endregion

        #region events

        public event EventHandler FilterConditionsChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region public properties

        public DirectSearchFilterType FilterType { get; protected set; }

        public string Name { get; protected set; }

        public string FilterTerm { get; protected set; }

        /// <summary>
        /// Gets the value a new term filter shows until the user enters one.
        /// </summary>
        public string DefaultFilterString { get; protected set; }

        public int MaxNumberOfFilters { get; protected set; }

        public virtual bool IsFilterApplyingForOutlook
        {
            get { return false; }
        }

        public ObservableCollection<DirectSearchFilterViewModel> UIFilters
        {
            get { return uiFilters; }
        }

        public bool IsDisposed { get; private set; }

        #endregion

        #region protected properties

        /// <summary>
        /// The values the user may choose from (users, masks, ...); null for filters that take any text.
        /// </summary>
        protected ObservableCollection<object> Values { get; set; }

        #endregion

        #region public methods

        public virtual void Initialize(ISearchFilterDataProvider searchFilterDataProvider)
        {
            if (this.searchFilterDataProvider != null)
            {
                this.searchFilterDataProvider.SearchFilterDataRefreshed -= SearchFilterDataProvider_SearchFilterDataRefreshed;
            }

            this.searchFilterDataProvider = searchFilterDataProvider;
            businessLayer = searchFilterDataProvider?.BusinessLayer;

            if (searchFilterDataProvider != null)
            {
                searchFilterDataProvider.SearchFilterDataRefreshed += SearchFilterDataProvider_SearchFilterDataRefreshed;
                TryInitializeValueList();
            }
        }

        /// <summary>
        /// Gets the text of a term filter of this type: the given value (or the default value) in the term syntax.
        /// </summary>
        public virtual string GetFilterString(object parameter = null)
        {
            var value = parameter as string;
            if (parameter != null && value == null)
            {
                value = GetStringRepresentationOfValue(parameter);
            }

            return FilterTerm + TERM_VALUE_BEGIN + (string.IsNullOrEmpty(value) ? DefaultFilterString : value) + TERM_VALUE_END;
        }

        /// <summary>
        /// Adds a filter for the value the user typed in the search text.
        /// </summary>
        public virtual DirectSearchFilterViewModel AddTermFilter(string enteredString)
        {
            if (enteredString == null || termFilters.Count + uiFilters.Count >= MaxNumberOfFilters)
            {
                return null;
            }

            var filterViewModel = CreateFilterViewModelFromFilterString(enteredString.Trim());
            if (filterViewModel != null)
            {
                termFilters.Add(filterViewModel);
                OnFilterConditionsChanged(EventArgs.Empty);
            }
            return filterViewModel;
        }

        /// <summary>
        /// Adds an empty filter to the filter bar, where the user chooses its value.
        /// </summary>
        /// <returns>the active filters of the filter bar as term text</returns>
        public virtual string AddUIFilter(string parameter)
        {
            if (termFilters.Count + uiFilters.Count < MaxNumberOfFilters)
            {
                var filterViewModel = new DirectSearchFilterViewModel
                {
                    FilterType = FilterType,
                    Parameter = parameter,
                    FilterString = string.Empty,
                    IsUIFilterRemovable = true
                };
                filterViewModel.PropertyChanged += UIFilter_PropertyChanged;
                uiFilters.Add(filterViewModel);
                UpdateUIFilterNamesAndToolTips();
                OnPropertyChanged(nameof(UIFilters));
            }
            return GetActiveUIFiltersAsTermString();
        }

        public virtual void ResetTermFilters()
        {
            if (termFilters.Count > 0)
            {
                termFilters.Clear();
                OnFilterConditionsChanged(EventArgs.Empty);
            }
        }

        public virtual void ResetUIFilter(DirectSearchFilterViewModel filterViewModelToReset)
        {
            if (filterViewModelToReset == null || !uiFilters.Contains(filterViewModelToReset))
            {
                return;
            }

            filterViewModelToReset.FilterValue = null;
            filterViewModelToReset.FilterString = string.Empty;
            OnFilterConditionsChanged(EventArgs.Empty);
        }

        public virtual void RemoveUIFilter(DirectSearchFilterViewModel filterViewModelToRemove)
        {
            if (filterViewModelToRemove == null || !uiFilters.Remove(filterViewModelToRemove))
            {
                return;
            }

            filterViewModelToRemove.PropertyChanged -= UIFilter_PropertyChanged;
            UpdateUIFilterNamesAndToolTips();
            OnPropertyChanged(nameof(UIFilters));
            OnFilterConditionsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Removes the given filter from the filter bar (a filter that may not be removed is reset).
        /// </summary>
        /// <returns>the active filters of the filter bar as term text</returns>
        public virtual string RemoveFilterFromUI(object parameter)
        {
            var filterViewModel = parameter as DirectSearchFilterViewModel;
            if (filterViewModel != null)
            {
                if (filterViewModel.IsUIFilterRemovable)
                {
                    RemoveUIFilter(filterViewModel);
                }
                else
                {
                    ResetUIFilter(filterViewModel);
                }
            }
            return GetActiveUIFiltersAsTermString();
        }

        public virtual void ResetAllFilters()
        {
            termFilters.Clear();
            foreach (var filterViewModel in uiFilters.ToList())
            {
                if (filterViewModel.IsUIFilterRemovable)
                {
                    filterViewModel.PropertyChanged -= UIFilter_PropertyChanged;
                    uiFilters.Remove(filterViewModel);
                }
                else
                {
                    filterViewModel.FilterValue = null;
                    filterViewModel.FilterString = string.Empty;
                }
            }
            UpdateUIFilterNamesAndToolTips();
            OnPropertyChanged(nameof(UIFilters));
            OnFilterConditionsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Gets the term filters followed by the filters of the filter bar.
        /// </summary>
        public virtual List<DirectSearchFilterViewModel> GetAllFilters()
        {
            return termFilters.Concat(uiFilters).ToList();
        }

        /// <summary>
        /// Gets the part of the index server query for all filters of this type: each filter as field:value, joined by OR.
        /// </summary>
        /// <exception cref="SearchFilterValueNotValidException">a filter's value can not be searched for</exception>
        public virtual string GetISearchFilterQuery()
        {
            var fieldName = GetDataBaseFieldName(businessLayer?.DataBase?.IXConnection ?? searchFilterDataProvider?.IXConnection);
            var parts = new List<string>();
            foreach (var filterViewModel in GetAllFilters())
            {
                var queryValue = GetQueryRepresentationOfFilterModel(filterViewModel);
                if (!string.IsNullOrEmpty(queryValue))
                {
                    parts.Add(string.IsNullOrEmpty(fieldName) ? queryValue : fieldName + ":" + queryValue);
                }
                else if (!string.IsNullOrEmpty(filterViewModel.FilterString))
                {
                    throw new SearchFilterValueNotValidException(FilterType, FilterTerm, filterViewModel.FilterString);
                }
            }
            return parts.Count == 0 ? string.Empty : " (" + string.Join(OR, parts) + ")";
        }

        /// <summary>
        /// Gets the part of the outlook instant search for the filters of this type; empty for filters that do not apply to outlook.
        /// </summary>
        public virtual string GetOutlookFilterQuery()
        {
            return string.Empty;
        }

        /// <summary>
        /// Asks the index server to count the values of this filter's field in the results.
        /// </summary>
        public virtual void UpdateContextTerms(FindInfo findInfo)
        {
            var fieldName = GetDataBaseFieldName(businessLayer?.DataBase?.IXConnection ?? searchFilterDataProvider?.IXConnection);
            if (findInfo == null || string.IsNullOrEmpty(fieldName))
            {
                return;
            }

            if (findInfo.findDirect == null)
            {
                findInfo.findDirect = new FindDirect();
            }

            var contextTerms = new List<ContextTerm>(findInfo.findDirect.contextTerms ?? new ContextTerm[0]);
            if (contextTerms.All(c => c.term != fieldName))
            {
                contextTerms.Add(new ContextTerm { term = fieldName, max = Values?.Count ?? 0 });
            }
            findInfo.findDirect.contextTerms = contextTerms.ToArray();
        }

        public virtual string GetActiveFiltersAsTermString()
        {
            return GetAsTermString(GetAllFilters());
        }

        public virtual string GetActiveUIFiltersAsTermString()
        {
            return GetAsTermString(uiFilters);
        }

        /// <summary>
        /// Gets the values whose text matches what the user typed so far (for completion).
        /// </summary>
        public virtual List<string> GetMatchingValueStringRepresentations(string enteredString, bool wildCardAtBeginning, bool wildCardAtEnd)
        {
            var result = new List<string>();
            if (Values == null)
            {
                return result;
            }

            enteredString = enteredString ?? string.Empty;
            foreach (var value in Values)
            {
                var text = GetStringRepresentationOfValue(value);
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                bool matches;
                if (enteredString.Length == 0 || (wildCardAtBeginning && wildCardAtEnd))
                {
                    matches = text.IndexOf(enteredString, StringComparison.CurrentCultureIgnoreCase) >= 0;
                }
                else if (wildCardAtEnd)
                {
                    matches = text.StartsWith(enteredString, StringComparison.CurrentCultureIgnoreCase);
                }
                else if (wildCardAtBeginning)
                {
                    matches = text.EndsWith(enteredString, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    matches = string.Equals(text, enteredString, StringComparison.CurrentCultureIgnoreCase);
                }

                if (matches && !result.Contains(text))
                {
                    result.Add(text);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the term text of a filter stored in a search string (recent search, favourite).
        /// </summary>
        public virtual string GetFilterTermFromSearchString(string searchTerm)
        {
            if (string.IsNullOrEmpty(searchTerm))
            {
                return string.Empty;
            }

            var filterViewModel = CreateFilterViewModelFromSearchString(searchTerm);
            return filterViewModel == null || string.IsNullOrEmpty(filterViewModel.FilterString)
                ? string.Empty
                : FilterTerm + TERM_VALUE_BEGIN + filterViewModel.FilterString + TERM_VALUE_END + " ";
        }

        /// <summary>
        /// Gets the active filters as they are stored in a search string.
        /// </summary>
        public virtual IEnumerable<Tuple<DirectSearchFilterType, string>> GetModelFilterList()
        {
            var result = new List<Tuple<DirectSearchFilterType, string>>();
            foreach (var filterViewModel in GetAllFilters())
            {
                if (string.IsNullOrEmpty(filterViewModel.FilterString))
                {
                    continue;
                }

                var searchString = GetSearchStringRepresentationOfFilterModel(filterViewModel);
                if (!string.IsNullOrEmpty(searchString))
                {
                    result.Add(Tuple.Create(FilterType, searchString));
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a filter stored in a search string (recent search, favourite) to the filter bar.
        /// </summary>
        public virtual DirectSearchFilterViewModel AddUIFilterFromSearchString(string searchString)
        {
            var filterViewModel = string.IsNullOrEmpty(searchString) ? null : CreateFilterViewModelFromSearchString(searchString);
            if (filterViewModel == null || termFilters.Count + uiFilters.Count >= MaxNumberOfFilters)
            {
                return null;
            }

            filterViewModel.IsUIFilterRemovable = true;
            filterViewModel.PropertyChanged += UIFilter_PropertyChanged;
            uiFilters.Add(filterViewModel);
            UpdateUIFilterNamesAndToolTips();
            OnPropertyChanged(nameof(UIFilters));
            OnFilterConditionsChanged(EventArgs.Empty);
            return filterViewModel;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Gets the values the user may choose from; null for filters that take any text.
        /// </summary>
        protected virtual ObservableCollection<object> GetTypeValueList()
        {
            return null;
        }

        /// <summary>
        /// Gets the value of a filter as the index server query expects it; empty if the filter has no value that can be searched for.
        /// </summary>
        protected virtual string GetQueryRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            return filterViewModel?.FilterValue == null ? string.Empty : GetStringRepresentationOfValue(filterViewModel.FilterValue);
        }

        /// <summary>
        /// Gets a filter as it is stored in a search string; by default its query value.
        /// </summary>
        protected virtual string GetSearchStringRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            return GetQueryRepresentationOfFilterModel(filterViewModel);
        }

        /// <summary>
        /// Creates a filter from the way it is stored in a search string; by default it is read like an entered text.
        /// </summary>
        protected virtual DirectSearchFilterViewModel CreateFilterViewModelFromSearchString(string searchString)
        {
            return CreateFilterViewModelFromFilterString(searchString);
        }

        /// <summary>
        /// Creates a filter from the text the user entered.
        /// </summary>
        protected virtual DirectSearchFilterViewModel CreateFilterViewModelFromFilterString(string enteredString)
        {
            return new DirectSearchFilterViewModel
            {
                FilterType = FilterType,
                FilterString = enteredString,
                FilterValue = GetFilterValueOfString(enteredString)
            };
        }

        protected virtual DirectSearchFilterViewModel CreateFilterViewModelFromValue(object value)
        {
            return new DirectSearchFilterViewModel
            {
                FilterType = FilterType,
                FilterValue = value,
                FilterString = GetStringRepresentationOfValue(value)
            };
        }

        /// <summary>
        /// Gets the value whose text is the given one; for filters without a value list the text itself.
        /// </summary>
        protected virtual object GetFilterValueOfString(string filterString)
        {
            if (string.IsNullOrEmpty(filterString))
            {
                return null;
            }

            if (Values == null)
            {
                return filterString;
            }

            return Values.FirstOrDefault(v => string.Equals(GetStringRepresentationOfValue(v), filterString.Trim(), StringComparison.CurrentCultureIgnoreCase));
        }

        protected virtual string GetStringRepresentationOfValue(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Gets the name of the index server field this filter searches in.
        /// </summary>
        protected abstract string GetDataBaseFieldName(FWConnection ixConnection);

        /// <summary>
        /// Takes the value list of this filter type from the data provider, or creates it there.
        /// </summary>
        /// <returns>true if the filter has its values</returns>
        protected virtual bool TryInitializeValueList()
        {
            if (searchFilterDataProvider == null || !searchFilterDataProvider.IsInitialized)
            {
                return false;
            }

            var values = searchFilterDataProvider.GetValuesForFilterType(FilterType);
            if (values == null)
            {
                values = GetTypeValueList();
                if (values != null)
                {
                    searchFilterDataProvider.SetValuesForFilterType(FilterType, values);
                }
            }
            Values = values;
            return values != null;
        }

        protected virtual void UpdateUIFilterNamesAndToolTips()
        {
            for (int i = 0; i < uiFilters.Count; i++)
            {
                uiFilters[i].FilterName = i == 0 ? Name : StaticData.Messages.SearchFilter_Or;
                uiFilters[i].FilterToolTip = Name;
            }
        }

        protected virtual void UIFilter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var filterViewModel = sender as DirectSearchFilterViewModel;
            if (filterViewModel != null && e.PropertyName == nameof(DirectSearchFilterViewModel.FilterValue))
            {
                filterViewModel.FilterString = GetStringRepresentationOfValue(filterViewModel.FilterValue);
                OnFilterConditionsChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnFilterConditionsChanged(EventArgs e)
        {
            FilterConditionsChanged?.Invoke(this, e);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (searchFilterDataProvider != null)
            {
                searchFilterDataProvider.SearchFilterDataRefreshed -= SearchFilterDataProvider_SearchFilterDataRefreshed;
            }
            foreach (var filterViewModel in uiFilters)
            {
                filterViewModel.PropertyChanged -= UIFilter_PropertyChanged;
            }

            searchFilterDataProvider = null;
            businessLayer = null;
            IsDisposed = true;
        }

        #endregion

        #region private methods

        private string GetAsTermString(IEnumerable<DirectSearchFilterViewModel> filters)
        {
            return string.Join(" ", filters.Where(f => !string.IsNullOrEmpty(f.FilterString)).Select(f => FilterTerm + TERM_VALUE_BEGIN + f.FilterString + TERM_VALUE_END));
        }

        private void SearchFilterDataProvider_SearchFilterDataRefreshed(object sender, EventArgs e)
        {
            TryInitializeValueList();
        }

        #endregion
    }
}
