using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Generic;

namespace Obsalin.NETClient.Common.Interfaces.Common.Services
{
   /// <summary>
   /// Service responsible for providing log functions used by all other services or OBSALIN.NETComponents in general. This is a wrapper class around log4net and will hold
   /// the interface to all parameters needed for log4net.
   /// </summary>
   public interface ILoggingService : IDisposable, INotifyPropertyChanged
   {
      #region Properties

      /// <summary>
      /// Gets a value indicating whether this instance is initialized.
      /// </summary>
      /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
      bool IsInitialized { get; }

      /// <summary>
      /// Gets the log file on which to write logging.
      /// </summary>
      /// <value>The log file on which the logging is written.</value>
      string LogFile { get; }


      /// <summary>
      /// Gets the log files directory.
      /// </summary>
      string LogFilesDirectory { get; }


      /// <summary>
      /// Gets a dynamic parameter categorized configurable settings.
      /// </summary>
      /// <value>The settings.</value>
      Properties<object> ActuallyServiceSettings { get; }


      /// <summary>
      /// Gets all supported log levels.
      /// </summary>
      /// <value>The supported log levels.</value>
      ObservableCollection<LogLevel> SupportedLogLevels { get; }


      /// <summary>
      /// Gets or sets the selected log level.
      /// </summary>
      /// <value>The selected log level.</value>
      LogLevel SelectedLogLevel { get; set; }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Initializes this instance with default or the already available settings via
      /// </summary>
      /// <param name="settings">The settings.</param>
      void Initialize(Properties<object> settings);


      /// <summary>
      /// Changes the log files directory to.
      /// </summary>
      /// <param name="newLogFilesDestinationDirectory">New name of the log files destination directory.</param>
      void ChangeLogFilesDirectoryTo(string newLogFilesDestinationDirectory);
      
      
      /// <summary>
      /// Returns a new log instance for a class specified by type.
      /// </summary>
      /// <param name="typeOfClass">The type of class.</param>
      /// <returns>ILogEx.</returns>
      [Obsolete("Use the LogError(), LogInfo() or LogDebug() extension methods instead", true)]
      ILogEx EnsureLogger(Type typeOfClass);


      /// <summary>
      /// Returns a new log instance for a class specified by type based on a specific stack boundary.
      /// </summary>
      /// <param name="typeOfClass">The type of class.</param>
      /// <param name="stackBoundary">The stackboundary used by log4net to indicate where the logging starts. This is normally automatically determinated, but this does not apply for extension methods</param>
      /// <returns>ILogs.</returns>
      ILogEx EnsureLogger(Type typeOfClass, Type stackBoundary);
      #endregion Methods
   }
}
