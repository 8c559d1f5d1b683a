/*
 * Supplies the routed commands for turning automatic mail archiving on or off for a folder,
 * starting or stopping it, and reloading the archiving log entries. Each property getter calls
 * EnsureCommand, which builds one RoutedUICommand per CommandId under a lock and caches it in a
 * static array, so every later call returns the same object. Command text is empty and no key
 * gesture is attached.
 */
using System;
using System.Windows.Input;

namespace Obsalin.NETClient.OutlookStoresManagement.Commands
{
    public class MailsAutoArchivingManagementCommands
    {
        protected enum CommandId
        {
            /// <summary>
            /// Ids start at 1 and are used directly as array indexes, so these ids leave slot 0
            /// empty.
            /// </summary>
            ActivateAutomaticallyMailsArchivingForMapiFolder = 1,
            DeactivateAutomaticallyMailsArchivingForMapiFolder,
            /// <summary>
            /// Stop is 3 and Start is 4, the reverse of the property order below; only the
            /// value-to-index mapping matters, so this order has no other effect.
            /// </summary>
            StopMapiFolderAutomaticallyMailsArchiving,
            StartMapiFolderAutomaticallyMailsArchiving,
            ReloadLogEntriesOfArchivingProcess

        }

        static private RoutedUICommand[] _internalCommands;

        static MailsAutoArchivingManagementCommands()
        {
            // ReloadLogEntriesOfArchivingProcess is 5, giving an array of length 6; this
            // expression must name the highest id, or a larger id would index past the end.
            _internalCommands = new RoutedUICommand[(int)CommandId.ReloadLogEntriesOfArchivingProcess + 1];
        }

        public static RoutedUICommand ActivateAutomaticallyMailsArchivingForMapiFolderCommand
        {
            get
            {
                return EnsureCommand(CommandId.ActivateAutomaticallyMailsArchivingForMapiFolder);
            }
        }

        public static RoutedUICommand DeactivateAutomaticallyMailsArchivingForMapiFolderCommand
        {
            get
            {
                return EnsureCommand(CommandId.DeactivateAutomaticallyMailsArchivingForMapiFolder);
            }
        }

        public static RoutedUICommand StartMapiFolderAutomaticallyMailsArchivingCommand
        {
            get
            {
                return EnsureCommand(CommandId.StartMapiFolderAutomaticallyMailsArchiving);
            }
        }

        public static RoutedUICommand StopMapiFolderAutomaticallyMailsArchivingCommand
        {
            get
            {
                return EnsureCommand(CommandId.StopMapiFolderAutomaticallyMailsArchiving);
            }
        }

        public static RoutedUICommand ReloadLogEntriesOfArchivingProcessCommand
        {
            get
            {
                return EnsureCommand(CommandId.ReloadLogEntriesOfArchivingProcess);
            }
        }

        static private String GetCommandText(CommandId commandId)
        {
            return String.Empty;
        }

        /// <summary>
        /// Returns the enum member's own name, which becomes the command's Name; an id with no case
        /// returns the empty string.
        /// </summary>
        protected static String GetCommandName(CommandId idCommand)
        {
            String strCommandName = String.Empty;

            switch (idCommand)
            {
                case CommandId.ActivateAutomaticallyMailsArchivingForMapiFolder:
                    return "ActivateAutomaticallyMailsArchivingForMapiFolder";

                case CommandId.DeactivateAutomaticallyMailsArchivingForMapiFolder:
                    return "DeactivateAutomaticallyMailsArchivingForMapiFolder";

                case CommandId.StartMapiFolderAutomaticallyMailsArchiving:
                    return "StartMapiFolderAutomaticallyMailsArchiving";

                case CommandId.StopMapiFolderAutomaticallyMailsArchiving:
                    return "StopMapiFolderAutomaticallyMailsArchiving";

                case CommandId.ReloadLogEntriesOfArchivingProcess:
                    return "ReloadLogEntriesOfArchivingProcess";

            }

            return strCommandName;
        }

        protected static KeyGesture GetCommandKeyGesture(CommandId idCommand)
        {
            return null;
        }

        protected static RoutedUICommand EnsureCommand(CommandId commandId)
        {
            // The lock makes the null check and the store one step, so two threads asking for the
            // same command at once cannot build two instances.
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int)commandId] == null)
                {

                    RoutedUICommand command = new RoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(MailsAutoArchivingManagementCommands));
                    KeyGesture keyGesture = GetCommandKeyGesture(commandId);
                    // GetCommandKeyGesture returns null for every id, so this branch does not run
                    // as written; a gesture returned there would be added only once.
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
