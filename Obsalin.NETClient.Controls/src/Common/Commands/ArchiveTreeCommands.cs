/*
 * Creates the archive tree's routed UI commands lazily, one instance per CommandId, caching them
 * in a static array indexed by the enum value. Each command takes its localized text from
 * GetCommandText and the enum member name as its name.
 */
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    public class ArchiveTreeCommands
    {
        #region commands

        public static ExtendedRoutedUICommand ApplySortOrderOnArchiveFolderCommand
        {
            get
            {
                return EnsureCommand(CommandId.ApplySortOrderOnArchiveFolder);
            }
        }

        #endregion

        #region CommandId enum

        private enum CommandId
        {
            ApplySortOrderOnArchiveFolder
        }

        #endregion

        #region methods

        /// <summary>
        /// One slot per CommandId member; indexing by (int)commandId requires the enum values to
        /// run from zero without gaps.
        /// </summary>
        private static readonly ExtendedRoutedUICommand[] _internalCommands = new ExtendedRoutedUICommand[System.Enum.GetValues(typeof(CommandId)).Length];

        private static string GetCommandText(CommandId commandId)
        {
            switch (commandId)
            {
                case CommandId.ApplySortOrderOnArchiveFolder:
                    return Messages.ArchiveFolder_SortOrder;
                default:
                    // A CommandId without a case gets an empty text.
                    return string.Empty;
            }
        }

        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            // The lock makes concurrent first calls create a single command; every later call
            // returns that same instance.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {
                    _internalCommands[(int)commandId] = new ExtendedRoutedUICommand(GetCommandText(commandId), commandId.ToString(), typeof(ArchiveTreeCommands), null);
                }
            }

            return _internalCommands[(int)commandId];
        }

        #endregion
    }
}
