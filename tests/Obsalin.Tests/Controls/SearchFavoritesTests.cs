/*
 * Each test fills a SearchFavoriteManager and drives SearchFavoriteManagementViewModel through
 * selection, moving, deleting and renaming. It then compares the manager's names before and after
 * SaveValues, or after a second view model has been opened over the same manager.
 */
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common.Search;
using Obsalin.NETClient.Controls.ViewModels;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // Managing the search favourites: the dialog edits a working list that is saved on OK only.
    public class SearchFavoritesTests
    {
        /// <summary>
        /// The name is passed as every string argument of the RecentSearch, so each favourite's
        /// Name is the given letter.
        /// </summary>
        static SearchFavorite Favorite(string name) => new SearchFavorite(new RecentSearch(name, name, SearchType.DirectSearch, name));

        [Fact]
        public void RenamesDeletesAndReordersOnlyWhenSaved()
        {
            var manager = new SearchFavoriteManager();
            var a = Favorite("A");
            var b = Favorite("B");
            var c = Favorite("C");
            manager.Add(a, false);
            manager.Add(b, false);
            manager.Add(c, false);

            var vm = new SearchFavoriteManagementViewModel(manager);
            vm.SelectedSearchFavorite = c;
            // Moving C by -2 takes it from index 2 to index 0, giving C, A, B; deleting B and
            // renaming A then leaves C, Renamed.
            vm.MoveSelected(-2);
            vm.SelectedSearchFavorite = b;
            vm.DeleteSelected();
            vm.SelectedSearchFavorite = a;
            vm.IsEditing = true;
            a.EditedName = "Renamed";

            // Until SaveValues runs, the manager still holds the original order and names.
            Assert.Equal(new[] { "A", "B", "C" }, manager.SearchFavorites.Select(f => f.Name));

            vm.SaveValues();

            Assert.Equal(new[] { "C", "Renamed" }, manager.SearchFavorites.Select(f => f.Name));
        }

        [Fact]
        public void AnUnsavedRenameIsForgottenWhenTheDialogOpensAgain()
        {
            var manager = new SearchFavoriteManager();
            var a = Favorite("A");
            manager.Add(a, false);

            // This view model is discarded without saving, and the next one takes its list from
            // the manager again, so saving writes back the name A.
            new SearchFavoriteManagementViewModel(manager).SearchFavorites[0].EditedName = "Cancelled";
            new SearchFavoriteManagementViewModel(manager).SaveValues();

            Assert.Equal("A", manager.SearchFavorites.Single().Name);
        }
    }
}
