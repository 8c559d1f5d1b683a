/*
 * Supplies six general window commands (Ok, Cancel, SelectUser, Add, Remove and Apply) as static
 * properties, each built on first read and then shared. The getters pass a private CommandId to
 * EnsureCommand, which indexes a static array sized to the enum. It creates a missing
 * ExtendedRoutedUICommand under a lock, with text from Messages and a name from GetCommandName,
 * and returns the cached instance.
 */
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    public class WindowCommandsBase
    {
        public static ExtendedRoutedUICommand Ok
        {
            get
            {
                return EnsureCommand(CommandId.Ok);
            }
        }
        public static ExtendedRoutedUICommand Cancel
        {
            get
            {
                return EnsureCommand(CommandId.Cancel);
            }
        }

        public static ExtendedRoutedUICommand SelectUser
        {
            get
            {
                return EnsureCommand(CommandId.SelectUser);
            }
        }

        public static ExtendedRoutedUICommand Add
        {
            get
            {
                return EnsureCommand(CommandId.Add);
            }
        }
        public static ExtendedRoutedUICommand Remove
        {
            get
            {
                return EnsureCommand(CommandId.Remove);
            }
        }

        public static ExtendedRoutedUICommand Apply
        {
            get
            {
                return EnsureCommand(CommandId.Apply);
            }
        }

        /// <summary>
        /// Each member's value is its slot in the array, Ok at 0 through Apply at 5, so the default
        /// consecutive values must be kept.
        /// </summary>
        private enum CommandId
        {
            Ok,
            Cancel,
            SelectUser,
            Add,
            Remove,
            Apply
        }

        /// <summary>
        /// Every member has a case; the empty default only serves integers cast to CommandId that
        /// match no member.
        /// </summary>
        private static string GetCommandText(CommandId commandId)
        {
            string text = string.Empty;

            switch (commandId)
            {
                case CommandId.Add:
                    return Messages.Command_Text_Add;
                case CommandId.Remove:
                    return Messages.Command_Text_Remove;
                case CommandId.Cancel:
                    return Messages.Command_Text_CancelChangesAndCloseWindow;
                case CommandId.Ok:
                    return Messages.Command_Text_SaveSettingsAndCloseWindow;
                case CommandId.SelectUser:
                    return Messages.Command_Text_SelectUser;
                case CommandId.Apply:
                    return Messages.Command_Text_Apply;
                default:
                    return text;
            }
        }

        /// <summary>
        /// Each name equals its member's name; for example, CommandId.Apply gives "Apply". A member
        /// added without a case here would get an empty name.
        /// </summary>
        private static string GetCommandName(CommandId idCommand)
        {
            string text = string.Empty;

            switch (idCommand)
            {
                
                case CommandId.Add:
                    return "Add";
                case CommandId.Remove:
                    return "Remove";
                case CommandId.Cancel:
                    return "Cancel";
                case CommandId.Ok:
                    return "Ok";
                case CommandId.SelectUser:
                    return "SelectUser";
                case CommandId.Apply:
                    return "Apply";
                default:
                    return text;
            }
        }

        /// <summary>
        /// Holds six slots, null until first requested; the readonly array also supplies the
        /// SyncRoot lock object.
        /// </summary>
        private static readonly ExtendedRoutedUICommand[] _internalCommands;
        static WindowCommandsBase()
        {
            var size = System.Enum.GetValues(typeof(CommandId)).Length;
            _internalCommands = new ExtendedRoutedUICommand[size];
        }

        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            // The lock makes the null check and the creation one step, so concurrent first reads
            // of an id store a single instance.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {
                    _internalCommands[(int)commandId] = new ExtendedRoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(WindowCommandsBase));
                }
            }
            // Read outside the lock. Slots are never cleared in this class, so later reads return
            // the instance created first.
            return _internalCommands[(int)commandId];
        }
    }
}
