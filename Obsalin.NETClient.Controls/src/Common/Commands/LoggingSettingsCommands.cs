using System;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Controls.Commands;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    /// <summary>
    /// The logging settings commands.
    /// </summary>
    public class LoggingSettingsCommands 
	{

        #region CommandId enum

        /// <summary>
        /// The command id.
        /// </summary>
        private enum CommandId
        {
            /// <summary>
            /// The select log files destination directory.
            /// </summary>
            SelectLogFilesDestinationDirectory,

        }

		#endregion
		
		#region Private fields

        /// <summary>
        /// The _commands.
        /// </summary>
        private static ExtendedRoutedUICommand[] _internalCommands;
		

		#endregion

        #region   

        static LoggingSettingsCommands()
        {
            int arrayLength = Enum.GetValues(typeof(CommandId)).Length;
            _internalCommands = new ExtendedRoutedUICommand[arrayLength];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the select directory for the destination of log files.
        /// </summary> 
        public static ExtendedRoutedUICommand SelectLogFilesDestinationDirectory
        {
            get
            {
                return (LoggingSettingsCommands.EnsureCommand(CommandId.SelectLogFilesDestinationDirectory));
            }
        }
        
        #endregion

        #region Private methods

        private static String GetCommandText(CommandId commandId)
        {
            String result = String.Empty;

            if (commandId == CommandId.SelectLogFilesDestinationDirectory)
            {
                return Messages.Command_Text_OpenLogPathDialog;
            }

            return result;
        }

        private static String GetCommandName(CommandId idCommand)
        {
            String result = String.Empty;

            if (idCommand == CommandId.SelectLogFilesDestinationDirectory)
            {
                return "SelectLogFilesDestinationDirectory";
            }

            return result;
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
                if (_internalCommands[(int)commandId] == null)
                {
                    _internalCommands[(int)commandId] = new ExtendedRoutedUICommand(
                        GetCommandText(commandId), GetCommandName(commandId), typeof(LoggingSettingsCommands), null);
                }

            }
            return _internalCommands[(int)commandId];
        }

        #endregion
    }
}
