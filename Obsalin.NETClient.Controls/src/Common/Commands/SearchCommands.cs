/*
 * Supplies the client's search commands as static properties. Each command is built on its first
 * read and then shared by every later caller. Every getter hands a private CommandId to
 * EnsureCommand. EnsureCommand uses the enum value as an index into a static array that the static
 * constructor sizes to the enum's member count. An empty slot is filled under a lock with a new
 * ExtendedRoutedUICommand, whose name is the enum member's name, whose text comes from
 * GetCommandText and whose owner type is SearchCommands; a filled slot is returned as it is. Only
 * four commands get a localized text, and the rest carry an empty one.
 */
using System.Windows.Input;
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    /// <summary>
    /// Holds no instance state; all members are static, so every binding that reads one of the
    /// properties gets the same command object.
    /// </summary>
    public class SearchCommands
    {
        /// <summary>
        /// Reading this twice returns the same instance, because EnsureCommand caches it in slot 1
        /// of the array, StartIndexDataSearch being the second enum member. A CommandBinding
        /// registered for it therefore matches the command used in markup or code elsewhere.
        /// </summary>
        public static ExtendedRoutedUICommand StartIndexDataSearch
        {
            get
            {
                return EnsureCommand(CommandId.StartIndexDataSearch);
            }
        }
        public static ExtendedRoutedUICommand StartDirectSearch
        {
            get
            {
                return EnsureCommand(CommandId.StartDirectSearch);
            }
        }
        public static ExtendedRoutedUICommand ChangeSearchOptions
        {
            get
            {
                return EnsureCommand(CommandId.ChangeSearchOptions);
            }
        }
        public static ExtendedRoutedUICommand RemoveSearch
        {
            get
            {
                return EnsureCommand(CommandId.RemoveSearch);
            }
        }
        public static ExtendedRoutedUICommand ResetDirectSearch
        {
            get
            {
                return EnsureCommand(CommandId.ResetDirectSearch);
            }
        }

        /// <summary>
        /// The Filter...Term commands, like the Filter...UI ones below, each map to their own enum
        /// member. None of them has a case in GetCommandText, so their text is empty and their name
        /// is the member name, for example "FilterDateTerm".
        /// </summary>
        public static ExtendedRoutedUICommand FilterDateTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterDateTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterMaskTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterMaskTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterObjectTypeTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterObjectTypeTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterFiledByTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterFiledByTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterOwnerTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterOwnerTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterFilingDateTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterFilingDateTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterIndexFieldTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterIndexFieldTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterMailFromTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterMailFromTerm);
            }
        }
        public static ExtendedRoutedUICommand FilterMailToTerm
        {
            get
            {
                return EnsureCommand(CommandId.FilterMailToTerm);
            }
        }

        /// <summary>
        /// Each Filter...UI command is a separate instance from its Filter...Term counterpart,
        /// since the two use different enum members and so different array slots.
        /// </summary>
        public static ExtendedRoutedUICommand FilterDateUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterDateUI);
            }
        }
        public static ExtendedRoutedUICommand FilterMaskUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterMaskUI);
            }
        }
        public static ExtendedRoutedUICommand FilterObjectTypeUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterObjectTypeUI);
            }
        }
        public static ExtendedRoutedUICommand FilterFiledByUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterFiledByUI);
            }
        }
        public static ExtendedRoutedUICommand FilterOwnerUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterOwnerUI);
            }
        }
        public static ExtendedRoutedUICommand FilterFilingDateUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterFilingDateUI);
            }
        }
        public static ExtendedRoutedUICommand FilterIndexFieldUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterIndexFieldUI);
            }
        }
        public static ExtendedRoutedUICommand FilterMailFromUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterMailFromUI);
            }
        }
        public static ExtendedRoutedUICommand FilterMailToUI
        {
            get
            {
                return EnsureCommand(CommandId.FilterMailToUI);
            }
        }

        public static ExtendedRoutedUICommand RemoveFilterUI
        {
            get
            {
                return EnsureCommand(CommandId.RemoveFilterUI);
            }
        }

        /// <summary>
        /// The property name and the command name differ: this uses CommandId.CloseDirectSearch, so
        /// GetCommandName yields "CloseDirectSearch", not "CloseSearchView".
        /// </summary>
        public static ExtendedRoutedUICommand CloseSearchView
        {
            get
            {
                return EnsureCommand(CommandId.CloseDirectSearch);
            }
        }

        public static ExtendedRoutedUICommand ToggleIsOutlookSearchEnabled
        {
            get
            {
                return EnsureCommand(CommandId.ToggleIsOutlookSearchEnabled);
            }
        }

        public static ExtendedRoutedUICommand FocusDirectSearchTextBox
        {
            get
            {
                return EnsureCommand(CommandId.FocusDirectSearchTextBox);
            }
        }

        public static ExtendedRoutedUICommand LoadMoreDirectSearchResults
        {
            get
            {
                return EnsureCommand(CommandId.LoadMoreDirectSearchResults);
            }
        }
        public static ExtendedRoutedUICommand LoadMoreOutlookSearchResults
        {
            get
            {
                return EnsureCommand(CommandId.LoadMoreOutlookSearchResults);
            }
        }
        public static ExtendedRoutedUICommand LoadMoreIndexDataSearchResults
        {
            get
            {
                return EnsureCommand(CommandId.LoadMoreIndexDataSearchResults);
            }
        }

        public static ExtendedRoutedUICommand AddSearch
        {
            get
            {
                return EnsureCommand(CommandId.AddSearch);
            }
        }
        public static ExtendedRoutedUICommand ChangeSearchScope
        {
            get
            {
                return EnsureCommand(CommandId.ChangeSearchScope);
            }
        }

        public static ExtendedRoutedUICommand RefineIndexDataSearch
        {
            get
            {
                return EnsureCommand(CommandId.RefineIndexDataSearch);
            }
        }

        public static ExtendedRoutedUICommand DeleteDirectSearch
        {
            get
            {
                return EnsureCommand(CommandId.DeleteDirectSearch);
            }
        }

        public static ExtendedRoutedUICommand DeleteIndexDataSearch
        {
            get
            {
                return EnsureCommand(CommandId.DeleteIndexDataSearch);
            }
        }

        /// <summary>
        /// From here on the properties are typed as RoutedCommand, yet EnsureCommand still returns
        /// the cached ExtendedRoutedUICommand. Callers see only the base type while the object is
        /// of the same kind as the others.
        /// </summary>
        public static RoutedCommand ExecuteRecentSearch
        {
            get
            {
                return EnsureCommand(CommandId.ExecuteRecentSearch);
            }
        }

        public static RoutedCommand ShowSearchApplicationConfiguration
        {
            get
            {
                return EnsureCommand(CommandId.ShowSearchApplicationConfiguration);
            }
        }

        public static RoutedCommand ToggleSearchFilterVisibility
        {
            get
            {
                return EnsureCommand(CommandId.ToggleSearchFilterVisibility);
            }
        }

        public static RoutedCommand AddSearchFavorite
        {
            get
            {
                return EnsureCommand(CommandId.AddSearchFavorite);
            }
        }

        public static RoutedCommand RemoveSearchFavorite
        {
            get
            {
                return EnsureCommand(CommandId.RemoveSearchFavorite);
            }
        }

        public static RoutedCommand ManageSearchFavorites
        {
            get
            {
                return EnsureCommand(CommandId.ManageSearchFavorites);
            }
        }

        public static RoutedCommand MoveSearchFavoritesUp
        {
            get
            {
                return EnsureCommand(CommandId.MoveSearchFavoritesUp);
            }
        }

        public static RoutedCommand MoveSearchFavoritesDown
        {
            get
            {
                return EnsureCommand(CommandId.MoveSearchFavoritesDown);
            }
        }

        public static RoutedCommand ToggleEditingOfSearchFavorite
        {
            get
            {
                return EnsureCommand(CommandId.ToggleEditingOfSearchFavorite);
            }
        }

        public static RoutedCommand ResetEditingOfSearchFavorite
        {
            get
            {
                return EnsureCommand(CommandId.ResetEditingOfSearchFavorite);
            }
        }

        public static RoutedCommand ExecuteSearchFavorite
        {
            get
            {
                return EnsureCommand(CommandId.ExecuteSearchFavorite);
            }
        }
        
        /// <summary>
        /// Each member's integer value is its array index in EnsureCommand, so members must keep
        /// the default consecutive values from zero. An explicit value at or above the member count
        /// would make its lookup throw IndexOutOfRangeException. The member name is also the
        /// command name, so renaming a member changes the Name of its command. Member order only
        /// fixes slot numbers and need not match property order.
        /// </summary>
        private enum CommandId
        {
            StartDirectSearch,
            StartIndexDataSearch,
            ChangeSearchOptions,
            RemoveSearch,
            ResetDirectSearch,
            FocusDirectSearchTextBox,

            FilterDateUI,
            FilterMaskUI,
            FilterObjectTypeUI,
            FilterFiledByUI,
            FilterOwnerUI,
            FilterFilingDateUI,
            FilterIndexFieldUI,
            FilterDateTerm,
            FilterMaskTerm,
            FilterObjectTypeTerm,
            FilterFiledByTerm,
            FilterOwnerTerm,
            FilterFilingDateTerm,
            FilterIndexFieldTerm,
            FilterMailFromUI,
            FilterMailFromTerm,
            FilterMailToUI,
            FilterMailToTerm,
            RemoveFilterUI,

            CloseDirectSearch,
            ToggleIsOutlookSearchEnabled,

            LoadMoreDirectSearchResults,
            LoadMoreOutlookSearchResults,
            LoadMoreIndexDataSearchResults,

            AddSearch,
            ChangeSearchScope,

            RefineIndexDataSearch,

            DeleteDirectSearch,
            DeleteIndexDataSearch,

            ExecuteRecentSearch,

            ShowSearchApplicationConfiguration,

            ToggleSearchFilterVisibility,

            AddSearchFavorite,
            RemoveSearchFavorite,
            ManageSearchFavorites,
            MoveSearchFavoritesUp,
            MoveSearchFavoritesDown,
            ToggleEditingOfSearchFavorite,
            ResetEditingOfSearchFavorite,
            ExecuteSearchFavorite
        }

        /// <summary>
        /// Maps an id to the command's display text. The four ids with a case get a string from
        /// Messages, and every other id falls to the default branch and gets string.Empty.
        /// </summary>
        private static string GetCommandText(CommandId commandId)
        {
            // Returned only by the default branch; the cases return directly.
            string text = string.Empty;

            switch (commandId)
            {
                case CommandId.StartDirectSearch:
                    return Messages.Command_Text_ExecuteSearch;
                case CommandId.StartIndexDataSearch:
                    return Messages.Command_Text_MakeExtendedSearch;
                case CommandId.ChangeSearchOptions:
                    return Messages.LoadsSearchSettingsForExecutionOfNewSearch;
                case CommandId.RemoveSearch:
                    return Messages.Command_Text_DeleteSearch;
                default:
                    return text;
            }
        }

        /// <summary>
        /// Uses the enum member's name, so CommandId.RemoveSearch yields "RemoveSearch". Because
        /// every member has a distinct name, every command in this class has a distinct Name.
        /// </summary>
        private static string GetCommandName(CommandId idCommand)
        {
            return idCommand.ToString();
        }

        /// <summary>
        /// Holds one slot per CommandId, null until EnsureCommand first builds that command. The
        /// field is readonly, so the same array, and its SyncRoot, serves as the lock for all
        /// calls.
        /// </summary>
        private static readonly ExtendedRoutedUICommand[] _internalCommands;
        static SearchCommands()
        {
            // Enum.GetValues returns one entry per member, giving 46 here. Valid indices therefore
            // run from 0 to 45 and match the member values.
            var size = System.Enum.GetValues(typeof(CommandId)).Length;
            _internalCommands = new ExtendedRoutedUICommand[size];
        }

        /// <summary>
        /// Returns the one shared command for an id, creating it on the first request.
        /// GetCommandText and GetCommandName are only called on that first request.
        /// </summary>
        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            ExtendedRoutedUICommand returnValue = null;

            // The lock makes the null check and the creation one step, so two threads asking for
            // the same id at once still end with one instance in the slot.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {
                    // typeof(SearchCommands) is passed as the owner type of the routed command.
                    _internalCommands[(int)commandId] = new ExtendedRoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(SearchCommands));
                }

                // The slot is read again inside the lock, so the value returned is the one stored,
                // whether this call created it or an earlier one did.
                returnValue = _internalCommands[(int)commandId];
            }
            return returnValue;
        }
    }
}
