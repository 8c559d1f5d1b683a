/*
 * Hands out routed UI commands for text editing. Each command is built once per command id, on
 * first request, and cached in a static array so every binding sees the same instance. Every
 * property goes through EnsureCommand, which takes the text, name and key gesture from the helper
 * methods.
 */
using System;
using System.Windows.Input;

namespace Obsalin.NETClient.OutlookStoresManagement.Commands
{
    public class TextManagementCommands
    {
        protected enum CommandId
        {
            InsertTextPlaceHolder = 1
        }

        static private RoutedUICommand[] _internalCommands;

        static TextManagementCommands()
        {
            // The array is indexed by the enum value, which starts at 1, so it has two slots and
            // slot 0 stays empty; a new id needs the size raised with it.
            _internalCommands = new RoutedUICommand[(int)CommandId.InsertTextPlaceHolder + 1];
        }

        public static RoutedUICommand InsertTextPlaceHolder
        {
            get
            {
                return EnsureCommand(CommandId.InsertTextPlaceHolder);
            }
        }

        static private String GetCommandText(CommandId commandId)
        {
            return String.Empty;
        }

        protected static String GetCommandName(CommandId idCommand)
        {

            String strCommandName = String.Empty;

            // Ids without a name here get an empty command name.
            if (idCommand == CommandId.InsertTextPlaceHolder)
            {
                return "InsertTextPlaceHolder"; ;
            }


            return strCommandName;
        }

        protected static KeyGesture GetCommandKeyGesture(CommandId idCommand)
        {
           return null;
        }

        protected static RoutedUICommand EnsureCommand(CommandId commandId)
        {
            // The lock makes concurrent first calls build only one command per id.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {

                    RoutedUICommand command = new RoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(TextManagementCommands));
                    KeyGesture keyGesture = GetCommandKeyGesture(commandId);
                    if (keyGesture != null && !command.InputGestures.Contains(keyGesture))
                    {
                        command.InputGestures.Add(keyGesture);
                    }

                    _internalCommands[(int)commandId] = command;
                }

            }

            return _internalCommands[(int)commandId];
        }
    }
}
