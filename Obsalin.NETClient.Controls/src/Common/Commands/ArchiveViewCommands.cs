/*
 * Exposes three archive view commands as static properties, each created on first access and
 * returned as the same instance afterwards. Each property passes its CommandId to EnsureCommand,
 * which uses the enum value as an index into a cached array. EnsureCommand builds the command from
 * the localized text that GetCommandText gives, with the enum member name as the command name and
 * this class as owner type.
 */
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    public class ArchiveViewCommands
    {
        #region commands

        public static ExtendedRoutedUICommand CreateArchiveViewFromFolderCommand
        {
            get
            {
                return EnsureCommand(CommandId.CreateArchiveViewFromFolder);
            }
        }

        public static ExtendedRoutedUICommand DirectDeleteArchiveViewCommand
        {
            get
            {
                return EnsureCommand(CommandId.DirectDeleteArchiveView);
            }
        }

        public static ExtendedRoutedUICommand ManageArchiveViewsCommand
        {
            get
            {
                return EnsureCommand(CommandId.ManageArchiveViews);
            }
        }

        #endregion

        #region CommandId enum

        /// <summary>
        /// The numeric value of each member is its slot in _internalCommands, so members must keep
        /// the default numbering from zero without gaps. A new member grows the array by itself but
        /// needs its own case in GetCommandText.
        /// </summary>
        private enum CommandId
        {
            CreateArchiveViewFromFolder,
            DirectDeleteArchiveView,
            ManageArchiveViews
        }

        #endregion

        #region methods

        /// <summary>
        /// Sized from the count of CommandId members; a slot stays null until its command is first
        /// requested.
        /// </summary>
        private static readonly ExtendedRoutedUICommand[] _internalCommands = new ExtendedRoutedUICommand[System.Enum.GetValues(typeof(CommandId)).Length];

        private static string GetCommandText(CommandId commandId)
        {
            switch (commandId)
            {
                case CommandId.CreateArchiveViewFromFolder:
                    return Messages.AddView;
                case CommandId.DirectDeleteArchiveView:
                    return Messages.DeleteArchiveView;
                case CommandId.ManageArchiveViews:
                    return Messages.ManageViews;
                // An id with no case here gets an empty text rather than an exception.
                default:
                    return string.Empty;
            }
        }

        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            // The lock makes concurrent first requests for the same id create only one command.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {
                    _internalCommands[(int)commandId] = new ExtendedRoutedUICommand(GetCommandText(commandId), commandId.ToString(), typeof(ArchiveViewCommands), null);
                }
            }

            return _internalCommands[(int)commandId];
        }

        #endregion
    }
}
