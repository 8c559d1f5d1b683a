/*
 * Supplies the commands for managing index servers and logging in to them as static properties.
 * Each command is created on first read and cached for every later read. Each getter passes a
 * private CommandId to EnsureCommand, which indexes a static array sized to the enum in the static
 * constructor and, under a lock, fills an empty slot with a new ExtendedRoutedUICommand. Every
 * command's text comes from a Messages entry chosen by GetCommandText. Its name comes from an
 * explicit string table in GetCommandName rather than from the enum member name.
 */
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    public class UserLogInDataManagementCommands
    {
        public static ExtendedRoutedUICommand AddIXServer
        {
            get
            {
                return EnsureCommand(CommandId.AddIXServer);
            }
        }
        public static ExtendedRoutedUICommand EditIXServer
        {
            get
            {
                return EnsureCommand(CommandId.EditIXServer);
            }
        }
        public static ExtendedRoutedUICommand DeleteIXServer
        {
            get
            {
                return EnsureCommand(CommandId.DeleteIXServer);
            }
        }

        public static ExtendedRoutedUICommand SSOLogIn
        {
            get
            {
                return EnsureCommand(CommandId.SSOLogIn);
            }
        }
        public static ExtendedRoutedUICommand BeginSSOLogIn
        {
            get
            {
                return EnsureCommand(CommandId.BeginSSOLogIn);
            }
        }

        public static ExtendedRoutedUICommand LogIn
        {
            get
            {
                return EnsureCommand(CommandId.LogIn);
            }
        }
        public static ExtendedRoutedUICommand BeginLogIn
        {
            get
            {
                return EnsureCommand(CommandId.BeginLogIn);
            }
        }

        public static ExtendedRoutedUICommand TestServerAccessibility
        {
            get
            {
                return EnsureCommand(CommandId.TestServerAccessibility);
            }
        }
        public static ExtendedRoutedUICommand BeginTestServerAccessibility
        {
            get
            {
                return EnsureCommand(CommandId.BeginTestServerAccessibility);
            }
        }

        public static ExtendedRoutedUICommand CloseConnection
        {
            get
            {
                return EnsureCommand(CommandId.CloseConnection);
            }
        }

        /// <summary>
        /// The property is named OpenIndexServerManagementDialog but uses
        /// CommandId.OpenIXServerManagementDialog, whose command name is
        /// "OpenIXServerManagementDialog".
        /// </summary>
        public static ExtendedRoutedUICommand OpenIndexServerManagementDialog
        {
            get
            {
                return EnsureCommand(CommandId.OpenIXServerManagementDialog);
            }
        }

        /// <summary>
        /// Member values double as array indices, so they must stay consecutive from zero. The enum
        /// order differs from the property order; for example, EditIXServer is last and so uses
        /// slot 10 of 11.
        /// </summary>
        private enum CommandId
        {
            AddIXServer,
            DeleteIXServer,
            SSOLogIn,
            LogIn,
            TestServerAccessibility,
            BeginSSOLogIn,
            BeginLogIn,
            BeginTestServerAccessibility,
            CloseConnection,
            OpenIXServerManagementDialog,
            EditIXServer
        }

        /// <summary>
        /// Each of the 11 members has a case, so the empty default is reached only for an integer
        /// cast to CommandId that names no member.
        /// </summary>
        private static string GetCommandText(CommandId commandId)
        {
            string text = string.Empty;

            switch (commandId)
            {
                case CommandId.AddIXServer:
                    return Messages.Command_Text_AddNewIXServer;
                case CommandId.EditIXServer:
                    return Messages.Command_Text_EditIXServer;
                case CommandId.DeleteIXServer:
                    return Messages.Command_Text_DeleteIXServer;
                case CommandId.LogIn:
                    return Messages.Command_Text_UserLogin;
                case CommandId.SSOLogIn:
                    return Messages.Command_Text_SSOLogin;
                case CommandId.TestServerAccessibility:
                    return Messages.Command_Text_ProoveIfIxServerIsAccessible;
                case CommandId.BeginSSOLogIn:
                    return Messages.Command_Text_ExecutesAnAsynchronousSSOLogIn;
                case CommandId.BeginLogIn:
                    return Messages.Command_Text_ExecutesAnAsynchronousLogInOnIndexserver;
                case CommandId.BeginTestServerAccessibility:
                    return Messages.Command_Text_ExecutesAnAsynchronousTestToVerifyAccessibilityOfSpecificIndexserver;
                case CommandId.CloseConnection:
                    return Messages.Command_Text_ClosesConnectionToIndexserver;
                case CommandId.OpenIXServerManagementDialog:
                    return Messages.OpensADialogOverWhichIndexServerCanBeManaged;
                default:
                    return text;
            }
        }

        /// <summary>
        /// Names are written out rather than taken from ToString, and two differ from the member
        /// names: DeleteIXServer is named "RemoveIXServer" and SSOLogIn is named "SsoLogIn". A new
        /// member added without a case here would get an empty name.
        /// </summary>
        private static string GetCommandName(CommandId idCommand)
        {
            string text = string.Empty;

            switch (idCommand)
            {
                case CommandId.AddIXServer:
                    return "AddIXServer";
                case CommandId.EditIXServer:
                    return "EditIXServer";
                case CommandId.DeleteIXServer:
                    return "RemoveIXServer";
                case CommandId.LogIn:
                    return "LogIn";
                case CommandId.SSOLogIn:
                    return "SsoLogIn";
                case CommandId.TestServerAccessibility:
                    return "TestServerAccessibility";
                case CommandId.BeginSSOLogIn:
                    return "BeginSSOLogIn";
                case CommandId.BeginLogIn:
                    return "BeginLogIn";
                case CommandId.BeginTestServerAccessibility:
                    return "BeginTestServerAccessibility";
                case CommandId.CloseConnection:
                    return "CloseConnection";
                case CommandId.OpenIXServerManagementDialog:
                    return "OpenIXServerManagementDialog";
                default:
                    return text;
            }
        }

        /// <summary>
        /// Holds one slot per CommandId, null until first requested; the readonly array also
        /// provides the SyncRoot used as the lock.
        /// </summary>
        private static readonly ExtendedRoutedUICommand[] _internalCommands;
        static UserLogInDataManagementCommands()
        {
            var size = System.Enum.GetValues(typeof(CommandId)).Length;
            _internalCommands = new ExtendedRoutedUICommand[size];
        }

        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            // The check and the creation happen under the lock, so concurrent first reads of the
            // same id produce one stored instance.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {
                    _internalCommands[(int)commandId] = new ExtendedRoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(UserLogInDataManagementCommands));
                }
            }
            // The slot is read after the lock is released. Once filled, a slot is never set back
            // to null in this class, so every read of an id after its creation returns the same
            // object.
            return _internalCommands[(int)commandId];
        }
    }
}
