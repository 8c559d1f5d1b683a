/*
 * Provides two routed commands, Ok and Cancel. It builds each command on first access, caches it
 * in a static array keyed by CommandId and returns that same instance afterwards. Everything
 * except the two properties is private, so no other code can reach the ids or the cache.
 */
using System;
using System.Windows.Input;

namespace Obsalin.NETClient.OutlookStoresManagement.Commands
{
    public static class WindowCommands
    {
        private enum CommandId
        {
            Ok = 1,
            Cancel
        }

        static private RoutedUICommand[] _internalCommands;

        static WindowCommands()
        {
            // Cancel is 2, so the array has length 3 and slot 0 is unused.
            _internalCommands = new RoutedUICommand[(int)CommandId.Cancel + 1];
        }

        public static RoutedUICommand Ok
        {
            get
            {
                return EnsureCommand(CommandId.Ok);
            }
        }

        public static RoutedUICommand Cancel
        {
            get
            {
                return EnsureCommand(CommandId.Cancel);
            }
        }

        static private String GetCommandText(CommandId commandId)
        {
            return String.Empty;
        }

        /// <summary>
        /// The name matches the enum member and becomes the command's Name; an unmatched id gives
        /// an empty string.
        /// </summary>
        static private String GetCommandName(CommandId idCommand)
        {
            String strCommandName = String.Empty;

            switch (idCommand)
            {
                case CommandId.Ok:
                    return "Ok";
                case CommandId.Cancel:
                    return "Cancel";
            }

            return strCommandName;
        }

        static private KeyGesture GetCommandKeyGesture(CommandId idCommand)
        {
            return null;
        }

        static private RoutedUICommand EnsureCommand(CommandId commandId)
        {
            // The lock keeps concurrent first accesses from creating two different Ok or Cancel
            // commands.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {

                    RoutedUICommand command = new RoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(WindowCommands));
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
