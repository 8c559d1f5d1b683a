/*
 * Declares a direct search filter of one DirectSearchFilterType. It is initialized from an
 * ISearchFilterDataProvider and holds an observable collection of UI filter view models. Term and
 * UI filters can be added, reset and removed, and filter strings can be produced for the index
 * search and for Outlook. It also returns active filters as term strings and matching value
 * strings with wildcard options, and it can update context terms from a FindInfo. It raises
 * FilterConditionsChanged, notifies property changes and is disposable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Search.Filters;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Search
{
    public interface IDirectSearchFilter : INotifyPropertyChanged, IDisposable
    {
        event EventHandler FilterConditionsChanged;

        DirectSearchFilterType FilterType { get; }

        string Name { get; }

        /// <summary>
        /// Get the Term for search to filter by this filter Type
        /// </summary>
        string FilterTerm { get; }

        /// <summary>
        /// An integer cap on the number of filters.
        /// </summary>
        int MaxNumberOfFilters { get; }

        bool IsFilterApplyingForOutlook { get; }

        ObservableCollection<DirectSearchFilterViewModel> UIFilters { get; }

        void Initialize(ISearchFilterDataProvider searchFilterDataProvider);

        /// <summary>
        /// The parameter is optional and defaults to null, so a caller may call it with no
        /// arguments.
        /// </summary>
        string GetFilterString(object parameter = null);

        /// <summary>
        /// Returns the created view model, while AddUIFilter below takes a string and returns a
        /// string.
        /// </summary>
        DirectSearchFilterViewModel AddTermFilter(string enteredString);

        string AddUIFilter(string parameter);

        void ResetTermFilters();

        void ResetUIFilter(DirectSearchFilterViewModel filterViewModelToReset);

        void RemoveUIFilter(DirectSearchFilterViewModel filterViewModelToRemove);

        /// <summary>
        /// Takes an untyped object parameter and returns a string.
        /// </summary>
        string RemoveFilterFromUI(object parameter);

        void ResetAllFilters();

        List<DirectSearchFilterViewModel> GetAllFilters();

        string GetISearchFilterQuery();

        string GetOutlookFilterQuery();

        void UpdateContextTerms(EloixClient.IndexServer.FindInfo findInfo);

        string GetActiveFiltersAsTermString();

        string GetActiveUIFiltersAsTermString();

        /// <summary>
        /// The two flags choose separately whether a wildcard is applied at the start and at the
        /// end of the entered string.
        /// </summary>
        List<string> GetMatchingValueStringRepresentations(string enteredString, bool wildCardAtBeginning, bool wildCardAtEnd);

        string GetFilterTermFromSearchString(string searchTerm);

        /// <summary>
        /// Each tuple pairs a DirectSearchFilterType with a string.
        /// </summary>
        IEnumerable<Tuple<DirectSearchFilterType, string>> GetModelFilterList();
    }
}
