using System;
using System.Collections.ObjectModel;
using System.Linq;
using Obsalin.NETClient.Common.Search;

namespace Obsalin.NETClient.Controls.Common.Search
{
    /// <summary>
    /// The search favourites of the user, by unique name, in the user's order.
    /// </summary>
    public class SearchFavoriteManager
    {
        public SearchFavoriteManager()
        {
            SearchFavorites = new ObservableCollection<SearchFavorite>();
        }

        public ObservableCollection<SearchFavorite> SearchFavorites { get; private set; }

        public bool Contains(string name)
        {
            return SearchFavorites.Any(f => string.Equals(f.Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Adds a favourite; one with the same name is replaced in its place if allowed.
        /// </summary>
        /// <exception cref="InvalidOperationException">a favourite of that name exists and may not be replaced</exception>
        public void Add(SearchFavorite searchFavorite, bool canNameBeOverwritten)
        {
            if (searchFavorite == null)
            {
                throw new ArgumentNullException(nameof(searchFavorite));
            }

            var existing = SearchFavorites.FirstOrDefault(f => string.Equals(f.Name, searchFavorite.Name, StringComparison.CurrentCultureIgnoreCase));
            if (existing == null)
            {
                SearchFavorites.Add(searchFavorite);
            }
            else if (canNameBeOverwritten)
            {
                SearchFavorites[SearchFavorites.IndexOf(existing)] = searchFavorite;
            }
            else
            {
                throw new InvalidOperationException("A search favorite named \"" + searchFavorite.Name + "\" exists already.");
            }
        }

        public bool Remove(SearchFavorite searchFavorite)
        {
            return SearchFavorites.Remove(searchFavorite);
        }

        /// <summary>
        /// Moves a favourite up (negative offset) or down in the list.
        /// </summary>
        public void Move(SearchFavorite searchFavorite, int offset)
        {
            var index = SearchFavorites.IndexOf(searchFavorite);
            var newIndex = index + offset;
            if (index >= 0 && newIndex >= 0 && newIndex < SearchFavorites.Count)
            {
                SearchFavorites.Move(index, newIndex);
            }
        }
    }
}
