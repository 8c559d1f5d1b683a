using System;
using Obsalin.NETClient.Common.Controls.Commands;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    /// <summary>
    /// The file type automatically check in settings commands.
    /// </summary>
    public class FileTypeAutomaticallyCheckInSettingsCommands
    {

        #region CommandId enum

        /// <summary>
        /// The command id.
        /// </summary>
        private enum CommandId
        {
            /// <summary>
            /// The add file type to automatically check in file type list.
            /// </summary>
            AddFileTypeToAutomaticallyCheckInFileTypeList,

            /// <summary>
            /// The remove file type from automatically check in file type list.
            /// </summary>
            RemoveFileTypeFromAutomaticallyCheckInFileTypeList,

            /// <summary>
            /// The stop automatically check in service.
            /// </summary>
            StopAutomaticallyCheckInService,

            /// <summary>
            /// The start automatically check in service.
            /// </summary>
            StartAutomaticallyCheckInService
        }

        #endregion

        #region Private fields

        /// <summary>
        /// The _commands.
        /// </summary>
        private static ExtendedRoutedUICommand[] _internalCommands;


        #endregion

        #region

        static FileTypeAutomaticallyCheckInSettingsCommands()
        {
            int arrayLength = Enum.GetValues(typeof(CommandId)).Length;
            _internalCommands = new ExtendedRoutedUICommand[arrayLength];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the add file type.
        /// </summary>
        public static ExtendedRoutedUICommand AddFileType
        {
            get
            {
                return (FileTypeAutomaticallyCheckInSettingsCommands.EnsureCommand(CommandId.AddFileTypeToAutomaticallyCheckInFileTypeList));
            }
        }

        /// <summary>
        /// Gets the remove file type.
        /// </summary>
        public static ExtendedRoutedUICommand RemoveFileType
        {
            get
            {
                return (FileTypeAutomaticallyCheckInSettingsCommands.EnsureCommand(CommandId.RemoveFileTypeFromAutomaticallyCheckInFileTypeList));
            }
        }

        /// <summary>
        /// Gets the stop automatically check in.
        /// </summary>
        public static ExtendedRoutedUICommand StopAutomaticallyCheckIn
        {
            get
            {
                return (FileTypeAutomaticallyCheckInSettingsCommands.EnsureCommand(CommandId.StopAutomaticallyCheckInService));
            }
        }

        /// <summary>
        /// Gets the start automatically check in.
        /// </summary>
        public static ExtendedRoutedUICommand StartAutomaticallyCheckIn
        {
            get
            {
                return (FileTypeAutomaticallyCheckInSettingsCommands.EnsureCommand(CommandId.StartAutomaticallyCheckInService));
            }
        }

        #endregion

        #region Private methods

        private static String GetCommandText(CommandId commandId)
        {
            String result = String.Empty;
            switch (commandId)
            {
                case CommandId.AddFileTypeToAutomaticallyCheckInFileTypeList:
                    return Messages.Command_Text_ActivateAutomaticallyCheckInForDocument;
                case CommandId.RemoveFileTypeFromAutomaticallyCheckInFileTypeList:
                    return Messages.Command_Text_DeactivateAutomaticallyCheckInForDocument;
                case CommandId.StopAutomaticallyCheckInService:
                    return Messages.Command_Text_StopAutomaticallyCheckIn;
                case CommandId.StartAutomaticallyCheckInService:
                    return Messages.Command_Text_StartAutomaticallyCheckIn;
                default:
                    return result;
            }
        }

        private static String GetCommandName(CommandId idCommand)
        {
            String result = String.Empty;
            switch (idCommand)
            {
                case CommandId.AddFileTypeToAutomaticallyCheckInFileTypeList:
                    return "AddFileType";
                case CommandId.RemoveFileTypeFromAutomaticallyCheckInFileTypeList:
                    return "RemoveFileType";
                case CommandId.StopAutomaticallyCheckInService:
                    return "StopAutomaticallyCheckIn";
                case CommandId.StartAutomaticallyCheckInService:
                    return "StartAutomaticallyCheckIn";
                default:
                    return result;
            }
        }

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
                        GetCommandText(commandId), GetCommandName(commandId), typeof (FileTypeAutomaticallyCheckInSettingsCommands), null);
                }

            }
            return _internalCommands[(int) commandId];
        }

        #endregion
    }
}
