/*
 * Loads every user and every group from the index server once, when the view model is built,
 * sorted by display text, and keeps them as master lists. Users and Groups are the bound copies;
 * setting a list of search terms refills them from the master lists, so clearing a filter brings
 * every entry back. The caller supplies Globals, and the search terms never filter them. The
 * select and deselect commands take the list of items handed in as the command parameter and add
 * them to or remove them from SelectedUsers; Ok and Cancel close the window with true or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Users, groups and globals to choose from, filtered by search terms, and the chosen ones.
    /// </summary>
    public class ExtendedUserSelectionViewModel
    {
        /// <summary>
        /// Never changed after construction; every refill of Users starts again from this full,
        /// sorted list.
        /// </summary>
        private readonly List<UserNameViewModel> _allUsers;
        private readonly List<UserNameViewModel> _allGroups;
        /// <summary>
        /// Null means no filter, because MatchesSearchTerms accepts every name when the term list
        /// is null.
        /// </summary>
        private IList<string> _userFilterSearchTerms;
        private IList<string> _groupFilterSearchTerms;

        /// <summary>
        /// Loads the users and groups of the archive; the globals are given by the caller.
        /// </summary>
        public ExtendedUserSelectionViewModel(IBusinessLayer businessLayer, IEnumerable<UserNameViewModel> globals = null)
        {
            BusinessLayer = businessLayer;
            var ix = businessLayer.DataBase.IXConnection.Ix;
            // Both server reads happen in the constructor without locking, so if a read throws,
            // the view model is not created.
            _allUsers = ix.checkoutUsers(null, CheckoutUsersC.ALL_USERS, LockC.NO).Select(u => new UserNameViewModel(u)).OrderBy(u => u.Text).ToList();
            _allGroups = ix.checkoutUsers(null, CheckoutUsersC.ALL_GROUPS, LockC.NO).Select(u => new UserNameViewModel(u)).OrderBy(u => u.Text).ToList();

            Users = new ObservableCollection<UserNameViewModel>(_allUsers);
            Groups = new ObservableCollection<UserNameViewModel>(_allGroups);
            // A null argument gives an empty list, so bindings never see a null collection.
            Globals = new ObservableCollection<UserNameViewModel>(globals ?? Enumerable.Empty<UserNameViewModel>());
            SelectedUsers = new ObservableCollection<UserNameViewModel>();

            CommandBindings = new List<CommandBinding>
            {
                new CommandBinding(WindowCommandsBase.Ok, Ok_Executed),
                new CommandBinding(WindowCommandsBase.Cancel, Cancel_Executed),
                new CommandBinding(ExtendedUserSelectionCommands.SelectUser, SelectUser_Executed, (s, e) => e.CanExecute = e.Parameter is IList),
                new CommandBinding(ExtendedUserSelectionCommands.DeselectUser, DeselectUser_Executed, (s, e) => e.CanExecute = e.Parameter is IList),
            };
        }

        public IBusinessLayer BusinessLayer { get; }

        public List<CommandBinding> CommandBindings { get; }

        public ObservableCollection<UserNameViewModel> Users { get; }

        public ObservableCollection<UserNameViewModel> Groups { get; }

        public ObservableCollection<UserNameViewModel> Globals { get; }

        public ObservableCollection<UserNameViewModel> SelectedUsers { get; }

        public IList<string> UserFilterSearchTerms
        {
            get { return _userFilterSearchTerms; }
            set
            {
                _userFilterSearchTerms = value;
                // Refill clears the bound collection and adds back each match, so the view sees a
                // reset followed by one add per entry.
                Refill(Users, _allUsers, value);
            }
        }

        public IList<string> GroupFilterSearchTerms
        {
            get { return _groupFilterSearchTerms; }
            set
            {
                _groupFilterSearchTerms = value;
                Refill(Groups, _allGroups, value);
            }
        }

        /// <summary>
        /// True if the name holds every search term (case is ignored).
        /// </summary>
        public static bool MatchesSearchTerms(string name, IList<string> searchTerms)
        {
            // Example: "Anna Berg" with terms "an" and "BERG" gives true, since both are found
            // regardless of case. An empty term list gives true, because All over no items is
            // true. A null name is searched as an empty string, so it matches only if every term
            // is empty.
            return searchTerms == null || searchTerms.All(t => (name ?? string.Empty).IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private void Refill(ObservableCollection<UserNameViewModel> target, IEnumerable<UserNameViewModel> source, IList<string> searchTerms)
        {
            target.Clear();
            foreach (var entry in source.Where(e => MatchesSearchTerms(e.Text, searchTerms)))
            {
                target.Add(entry);
            }
        }

        private void SelectUser_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // OfType skips items that are not UserNameViewModel, and ToList copies the items
            // before SelectedUsers changes.
            foreach (var entry in ((IList)e.Parameter).OfType<UserNameViewModel>().ToList())
            {
                // Duplicates are judged by the pair of Id and Type, so a user and a group that
                // share an Id can both be chosen.
                if (SelectedUsers.All(s => s.Id != entry.Id || s.Type != entry.Type))
                {
                    SelectedUsers.Add(entry);
                }
            }
        }

        private void DeselectUser_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var entry in ((IList)e.Parameter).OfType<UserNameViewModel>().ToList())
            {
                // Remove returns false for items not in the list, and those are passed over.
                SelectedUsers.Remove(entry);
            }
        }

        private void Ok_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Ok hands true and Cancel hands false, together with the sender, to
            // CommandTargetWindow.Close.
            CommandTargetWindow.Close(sender, true);
        }

        private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CommandTargetWindow.Close(sender, false);
        }
    }
}
