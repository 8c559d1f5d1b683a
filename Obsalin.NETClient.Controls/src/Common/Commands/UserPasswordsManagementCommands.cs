/*
 * Supplies the commands for deleting a saved password and for showing the saved-password overview.
 * Each command is created on first read and cached in a static array indexed by a private
 * CommandId. EnsureCommand builds a missing command under a lock, with its text from Messages and
 * its name from GetCommandName, then stores it in the slot.
 */
using System.Windows.Input;
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    public class UserPasswordsManagementCommands
    {
        public static ExtendedRoutedUICommand DeleteSavedPassword
        {
            get
            {
                return EnsureCommand(CommandId.DeleteSavedPassword);
            }
        }

        public static ExtendedRoutedUICommand ShowSavedPasswordsOverview
        {
            get
            {
                return EnsureCommand(CommandId.ShowSavedPasswordsOverview);
            }
        }
        
        /// <summary>
        /// Values are array indices: DeleteSavedPassword uses slot 0 and ShowSavedPasswordsOverview
        /// uses slot 1, so the two members must keep their default values.
        /// </summary>
        private enum CommandId
        {
            DeleteSavedPassword,
            ShowSavedPasswordsOverview
        }

        private static string GetCommandText(CommandId commandId)
        {
            string text = string.Empty;

            switch (commandId)
            {
                case CommandId.DeleteSavedPassword:
                    return Messages.DeletesSelectedPassword;
                
                case CommandId.ShowSavedPasswordsOverview:
                    return Messages.ShowsOverviewOfSavedPasswords;
                default:
                    return text;
            }
        }

        /// <summary>
        /// Both names equal the member names; an id without a case here gets an empty name.
        /// </summary>
        private static string GetCommandName(CommandId idCommand)
        {
            string text = string.Empty;

            switch (idCommand)
            {
                case CommandId.DeleteSavedPassword:
                    return "DeleteSavedPassword";
                
                case CommandId.ShowSavedPasswordsOverview:
                    return "ShowSavedPasswordsOverview";
                default:
                    return text;
            }
        }

        private static KeyGesture GetCommandKeyGesture(CommandId idCommand)
        {
            KeyGesture keyGesture = null;

            keyGesture = null;

            return keyGesture;
        }

        private static readonly ExtendedRoutedUICommand[] _internalCommands;
        static UserPasswordsManagementCommands()
        {
            var size = System.Enum.GetValues(typeof(CommandId)).Length;
            _internalCommands = new ExtendedRoutedUICommand[size];
        }

        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {
                    var cmd = new ExtendedRoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(UserPasswordsManagementCommands));

                    var keyGesture = GetCommandKeyGesture(commandId);

                    if (keyGesture != null
                        && !cmd.InputGestures.Contains(keyGesture))
                    {
                        cmd.InputGestures.Add(keyGesture);
                    }

                    // The command is put in the slot only after construction and setup finish, so
                    // the instance returned by later reads is the configured one.
                    _internalCommands[(int)commandId] = cmd;
                }
            }
            // Read after the lock is released. A filled slot is never cleared in this class, so
            // each later read of an id returns the same instance.
            return _internalCommands[(int)commandId];
        }
    }
}
