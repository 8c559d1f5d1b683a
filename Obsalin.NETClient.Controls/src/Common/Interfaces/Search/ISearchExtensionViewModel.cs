/*
 * Declares a search extension view model. It exposes a SearchType, a SearchWorker, a title and a
 * tooltip, and it executes a search that returns a bool and can produce a RecentSearch. Its search
 * data provider and extension context are both settable, so the owner supplies them after
 * construction.
 */
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Worker;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Search
{
    using Obsalin.NETClient.Common.Helpers;

    public interface ISearchExtensionViewModel
    {
        SearchType SearchType { get; }

        SearchWorker SearchWorker { get; }

        /// <summary>
        /// Get and set, so the provider can be replaced at any time.
        /// </summary>
        ISearchDataProvider SearchDataProvider { get; set; }

        ISearchExtensionContext SearchExtensionContext { get; set; }

        string SearchTitle { get; }

        string SearchToolTip { get; }

        bool ExecuteSearch();

        RecentSearch GetRecentSearch();
    }
}
