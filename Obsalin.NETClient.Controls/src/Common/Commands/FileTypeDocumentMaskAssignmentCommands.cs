using System;
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    /// <summary>
    /// The file type document mask assignment commands.
    /// </summary>
    public class FileTypeDocumentMaskAssignmentCommands
    {

        #region CommandId enum

        /// <summary>
        /// The command id.
        /// </summary>
        private enum CommandId
        {
            /// <summary>
            /// The save file type doc mask assignment.
            /// </summary>
            SaveFileTypeDocMaskAssignment,

            /// <summary>
            /// The remove file type doc mask assignment.
            /// </summary>
            RemoveFileTypeDocMaskAssignment,

            /// <summary>
            /// The edit file type doc mask assignment.
            /// </summary>
            EditFileTypeDocMaskAssignment
        }

        #endregion

        #region Private fields

        /// <summary>
        /// The _commands.
        /// </summary>
        private static ExtendedRoutedUICommand[] _internalCommands;


        #endregion

        #region

        static FileTypeDocumentMaskAssignmentCommands()
        {
            int arrayLength = Enum.GetValues(typeof(CommandId)).Length;
            _internalCommands = new ExtendedRoutedUICommand[arrayLength];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the save assignment.
        /// </summary>
        public static ExtendedRoutedUICommand SaveAssignment
        {
            get
            {
                return (FileTypeDocumentMaskAssignmentCommands.EnsureCommand(CommandId.SaveFileTypeDocMaskAssignment));
            }
        }

        /// <summary>
        /// Gets the remove assignment.
        /// </summary>
        public static ExtendedRoutedUICommand RemoveAssignment
        {
            get
            {
                return (FileTypeDocumentMaskAssignmentCommands.EnsureCommand(CommandId.RemoveFileTypeDocMaskAssignment));
            }
        }

        /// <summary>
        /// Gets the edit assignment.
        /// </summary>
        public static ExtendedRoutedUICommand EditAssignment
        {
            get
            {
                return (FileTypeDocumentMaskAssignmentCommands.EnsureCommand(CommandId.EditFileTypeDocMaskAssignment));
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the RoutedUI command with the specified Id
        /// </summary>
        /// <param name="commandId">The Id of the command to return</param>
        /// <returns>The command identified by Id</returns>
        private static ExtendedRoutedUICommand EnsureCommand(CommandId commandId)
        {
            lock (_internalCommands.SyncRoot)
            {
                if (_internalCommands[(int) commandId] == null)
                {
                    _internalCommands[(int) commandId] = new ExtendedRoutedUICommand(
                        GetCommandText(commandId), GetCommandName(commandId), typeof (FileTypeDocumentMaskAssignmentCommands), null);
                }

            }
            return _internalCommands[(int) commandId];
        }

        private static String GetCommandName(CommandId idCommand)
        {
            String result = String.Empty;
            switch (idCommand)
            {
                case CommandId.SaveFileTypeDocMaskAssignment:
                    return "SaveAssignment";
                case CommandId.RemoveFileTypeDocMaskAssignment:
                    return "RemoveAssignment";
                case CommandId.EditFileTypeDocMaskAssignment:
                    return "EditAssignment";
                default:
                    return result;
            }
        }

        private static String GetCommandText(CommandId commandId)
        {
            String result = String.Empty;
            switch (commandId)
            {
                case CommandId.SaveFileTypeDocMaskAssignment:
                    return Messages.Command_Text_AddAssignment;
                case CommandId.RemoveFileTypeDocMaskAssignment:
                    return Messages.Command_Text_RemoveAssignment;
                default:
                    return result;
            }
        }

        #endregion
    }
}
