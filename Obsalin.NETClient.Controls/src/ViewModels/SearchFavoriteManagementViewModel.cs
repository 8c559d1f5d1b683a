/*
 * Lets a dialog delete and reorder the manager's favourites on a separate working list and edit
 * their names through each favourite's EditedName, which the constructor seeds from Name. Deletes
 * and moves touch only the working list until SaveValues runs. SaveValues then removes from the
 * manager each favourite missing from the list, calls each remaining favourite's own SaveValues
 * and moves it into the list's order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common.Search;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Renames, deletes and orders the search favourites on a working list; SaveValues hands the
    /// result to the favourite manager.
    /// </summary>
    public class SearchFavoriteManagementViewModel : INotifyPropertyChanged
    {
        private readonly SearchFavoriteManager _searchFavoriteManager;
        private SearchFavorite _selectedSearchFavorite;
        private bool _isEditing;

        public SearchFavoriteManagementViewModel(SearchFavoriteManager searchFavoriteManager)
        {
            _searchFavoriteManager = searchFavoriteManager;
            foreach (var favorite in searchFavoriteManager.SearchFavorites)
            {
                favorite.EditedName = favorite.Name;
            }
            // A new collection holding the same favourite objects, so removing or moving here
            // leaves the manager's list as it is.
            SearchFavorites = new ObservableCollection<SearchFavorite>(searchFavoriteManager.SearchFavorites);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<SearchFavorite> SearchFavorites { get; }

        public SearchFavorite SelectedSearchFavorite
        {
            get { return _selectedSearchFavorite; }
            set
            {
                _selectedSearchFavorite = value;
                // Choosing another favourite ends any name edit in progress.
                IsEditing = false;
                OnPropertyChanged(nameof(SelectedSearchFavorite));
            }
        }

        /// <summary>
        /// True while the name of the selected favourite is edited.
        /// </summary>
        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                // Editing can only be switched on while a favourite is selected; setting true with
                // no selection leaves it false.
                _isEditing = value && _selectedSearchFavorite != null;
                OnPropertyChanged(nameof(IsEditing));
            }
        }

        public void DeleteSelected()
        {
            if (_selectedSearchFavorite != null)
            {
                SearchFavorites.Remove(_selectedSearchFavorite);
            }
        }

        public void MoveSelected(int offset)
        {
            // With no selection IndexOf gives -1 and nothing moves. With four favourites, index 0
            // and offset -1 gives -1, and index 3 and offset 1 gives 4; both are out of range and
            // ignored.
            int index = SearchFavorites.IndexOf(_selectedSearchFavorite);
            int newIndex = index + offset;
            if (index >= 0 && newIndex >= 0 && newIndex < SearchFavorites.Count)
            {
                SearchFavorites.Move(index, newIndex);
            }
        }

        /// <summary>
        /// Takes over the names, removes the deleted favourites and keeps the new order.
        /// </summary>
        public void SaveValues()
        {
            // ToList takes the difference before anything is removed, because Except reads the
            // manager's list lazily while Remove changes it.
            foreach (var removed in _searchFavoriteManager.SearchFavorites.Except(SearchFavorites).ToList())
            {
                _searchFavoriteManager.Remove(removed);
            }
            for (int i = 0; i < SearchFavorites.Count; i++)
            {
                SearchFavorites[i].SaveValues();
                // Passes the difference between the working position and the current position in
                // the manager: working index 1 and manager index 3 give -2. Going from index 0 up
                // puts the earlier slots in place first.
                _searchFavoriteManager.Move(SearchFavorites[i], i - _searchFavoriteManager.SearchFavorites.IndexOf(SearchFavorites[i]));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
