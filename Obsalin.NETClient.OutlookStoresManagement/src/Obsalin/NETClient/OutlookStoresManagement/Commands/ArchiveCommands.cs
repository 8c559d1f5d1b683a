/*
 * Supplies the archive routed commands as static properties. Each getter goes through
 * EnsureCommand, which creates a command on its first request and stores it in an array indexed by
 * CommandId, so later requests return the same instance.
 */
using System;
using System.Windows.Input;

namespace Obsalin.NETClient.OutlookStoresManagement.Commands
{
    public  class ArchiveCommands
    {
        protected enum CommandId
        {
            Browse = 1,
            DeleteArchiveFolder,
            CreateArchiveFolder
        }

        /// <summary>
        /// Indexed by the CommandId value; slot 0 stays empty because the ids start at 1.
        /// </summary>
        static private RoutedUICommand[] _internalCommands;

        static ArchiveCommands()
        {
            // Sized from the last id: CreateArchiveFolder is 3, so the array has length 4 and
            // slots 1 to 3 are used; a new id added after it needs this size changed too.
            _internalCommands = new RoutedUICommand[(int)CommandId.CreateArchiveFolder + 1];
        }

        public static RoutedUICommand Browse
        {
            get
            {
                return EnsureCommand(CommandId.Browse);
            }
        }

        public static RoutedUICommand DeleteArchiveFolder
        {
            get
            {
                return EnsureCommand(CommandId.DeleteArchiveFolder);
            }
        }

        public static RoutedUICommand CreateArchiveFolder
        {
            get
            {
                return EnsureCommand(CommandId.CreateArchiveFolder);
            }
        }

        static private String GetCommandText(CommandId commandId)
        {
            return String.Empty;
        }

        protected static String GetCommandName(CommandId idCommand)
        {
            String strCommandName = String.Empty;

            switch (idCommand)
            {
                case CommandId.Browse:
                    return "Browse";

                case CommandId.DeleteArchiveFolder:
                    return "DeleteArchiveFolder"; ;

                case CommandId.CreateArchiveFolder:
                    return "CreateArchiveFolder";

            }

            // Reached only for an id without a case, which then gets an empty name.
            return strCommandName;
        }

        protected static KeyGesture GetCommandKeyGesture(CommandId idCommand)
        {
            return null;
        }

        protected static RoutedUICommand EnsureCommand(CommandId commandId)
        {
            // Locking the array's SyncRoot means concurrent first requests for one id create a
            // single command.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {

                    // The text is always empty here, and the owner type ties the command to this
                    // class.
                    RoutedUICommand command = new RoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(ArchiveCommands));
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
