/*
 * Routes the client's logging through log4net into one rolling file. Initialize resolves the
 * application name, file name, directory and log level from the settings and per-user registry
 * values, then Configure installs the file appender on the root logger. SelectedLogLevel and
 * ChangeLogFilesDirectoryTo write to the registry and rebuild the appender only after Initialize;
 * before it they just change state that Initialize may overwrite. EnsureLogger wraps log4net
 * loggers in LogEx, and Dispose shuts log4net down.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Common.Interfaces.Common.Services;

namespace Obsalin.NETClient.Common.Services.LoggingServices
{
    /// <summary>
    /// Keys of the settings passed to LoggingService.Initialize.
    /// </summary>
    public static class LoggingServiceSettingsKeys
    {
        public const string INITIAL_LOG_FILES_DIRECTORY_SETTINGS_KEY = "InitialLogFilesDirectory";
        public const string LOG_FILE_NAME_SETTINGS_KEY = "LogFileName";
        public const string APPLICATION_NAME = "ApplicationName";
        /// <summary>
        /// Sub key path below HKEY_CURRENT_USER; when it is missing or empty the registry helpers
        /// read null and write nothing.
        /// </summary>
        public const string LOG_SETTINGS_REGISTRY_KEY_SETTINGS_KEY = "LogSettingsRegistryKey";
    }

    /// <summary>
    /// Logging over log4net: Initialize writes the log into a rolling file (LogFilesDirectory\LogFileName.log) at the
    /// log level saved in the registry (HKCU\{LogSettingsRegistryKey}, value LogLevel, default Error). Loggers handed out
    /// before Initialize log nowhere.
    /// </summary>
    public class LoggingService : ILoggingService
    {
        /// <summary>
        /// The fixed name lets each Configure call find and replace the appender of the previous
        /// call instead of adding a second one.
        /// </summary>
        private const string APPENDER_NAME = "ObsalinLogFileAppender";
        private const string LOG_LEVEL_REGISTRY_VALUE = "LogLevel";
        private const string LOG_FILES_DIRECTORY_REGISTRY_VALUE = "LogFilesDirectory";

        /// <summary>
        /// Error until Initialize finds a saved level or the setter assigns one.
        /// </summary>
        private LogLevel _selectedLogLevel = LogLevel.Error;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsInitialized { get; private set; }
        public string LogFile { get; private set; }
        public string LogFilesDirectory { get; private set; }
        /// <summary>
        /// Kept from Initialize; the registry helpers read the registry key path from it, so they
        /// do nothing before Initialize.
        /// </summary>
        public Properties<object> ActuallyServiceSettings { get; private set; }

        /// <summary>
        /// Lists every LogLevel member, while ToLevel maps any member it does not name to Error.
        /// </summary>
        public ObservableCollection<LogLevel> SupportedLogLevels { get; } =
            new ObservableCollection<LogLevel>((LogLevel[])Enum.GetValues(typeof(LogLevel)));

        public LogLevel SelectedLogLevel
        {
            get { return _selectedLogLevel; }
            set
            {
                // Before Initialize only the field changes, and a level saved in the registry
                // replaces it when Initialize runs.
                _selectedLogLevel = value;
                if (IsInitialized)
                {
                    // Saved as the enum name, which Enum.TryParse in Initialize reads back.
                    SaveInRegistry(LOG_LEVEL_REGISTRY_VALUE, value.ToString());
                    Configure();
                }
                OnPropertyChanged();
            }
        }

        public void Initialize(Properties<object> settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            ActuallyServiceSettings = settings;
            // A missing or non-string setting falls back, so the name defaults to "Obsalin" and
            // the file name to the application name.
            string applicationName = settings[LoggingServiceSettingsKeys.APPLICATION_NAME] as string ?? "Obsalin";
            string fileName = settings[LoggingServiceSettingsKeys.LOG_FILE_NAME_SETTINGS_KEY] as string ?? applicationName;
            // The registry value beats the setting, which beats the default; e.g. application
            // "MyApp" with neither gives %LOCALAPPDATA%\MyApp\Logs\MyApp.log. The registry is read
            // through ActuallyServiceSettings, hence it is assigned above first.
            string directory = LoadFromRegistry(LOG_FILES_DIRECTORY_REGISTRY_VALUE)
                               ?? settings[LoggingServiceSettingsKeys.INITIAL_LOG_FILES_DIRECTORY_SETTINGS_KEY] as string
                               ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), applicationName, "Logs");

            LogLevel savedLevel;
            // A missing or unknown name fails to parse and keeps the current level.
            if (Enum.TryParse(LoadFromRegistry(LOG_LEVEL_REGISTRY_VALUE), out savedLevel))
            {
                _selectedLogLevel = savedLevel;
            }

            LogFilesDirectory = directory;
            LogFile = Path.Combine(directory, fileName + ".log");
            // IsInitialized turns true only after Configure returns, so a failure there, e.g. a
            // directory that cannot be created, leaves the service uninitialized.
            Configure();
            IsInitialized = true;
            OnPropertyChanged(nameof(IsInitialized));
        }

        public void ChangeLogFilesDirectoryTo(string newLogFilesDestinationDirectory)
        {
            if (string.IsNullOrEmpty(newLogFilesDestinationDirectory))
            {
                throw new ArgumentException("The log files directory is null or empty.", nameof(newLogFilesDestinationDirectory));
            }

            LogFilesDirectory = newLogFilesDestinationDirectory;
            // Keeps the current file name, or "Obsalin.log" before Initialize; Initialize later
            // recomputes both directory and file, so a change made before it does not last.
            LogFile = Path.Combine(newLogFilesDestinationDirectory, Path.GetFileName(LogFile ?? "Obsalin.log"));
            if (IsInitialized)
            {
                SaveInRegistry(LOG_FILES_DIRECTORY_REGISTRY_VALUE, newLogFilesDestinationDirectory);
                Configure();
            }
            OnPropertyChanged(nameof(LogFilesDirectory));
        }

        ILogEx ILoggingService.EnsureLogger(Type typeOfClass)
        {
            // With LogEx as the boundary, log4net location data skips the LogEx frames and names
            // the caller.
            return EnsureLogger(typeOfClass, typeof(LogEx));
        }

        public ILogEx EnsureLogger(Type typeOfClass, Type stackBoundary)
        {
            // A new wrapper on each call; a null boundary defaults to LogEx.
            return new LogEx(LogManager.GetLogger(typeOfClass).Logger, stackBoundary ?? typeof(LogEx));
        }

        public void Dispose()
        {
            // IsInitialized false makes the level and directory setters stop writing the registry
            // and reconfiguring.
            LogManager.Shutdown();
            IsInitialized = false;
        }

        private void Configure()
        {
            // Creates every missing folder of the path and throws when it cannot.
            Directory.CreateDirectory(LogFilesDirectory);
            // Time, thread, level padded to five characters, logger name, message, then any
            // exception.
            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
            layout.ActivateOptions();
            // Rolls by size: at 5 MB the file is renamed to a numbered backup, at most five are
            // kept and writing goes on under the same name. MinimalLock holds the file only while
            // writing.
            var appender = new RollingFileAppender
            {
                Name = APPENDER_NAME,
                File = LogFile,
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 5,
                MaximumFileSize = "5MB",
                StaticLogFileName = true,
                LockingModel = new FileAppender.MinimalLock(),
                Layout = layout
            };
            appender.ActivateOptions();

            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(LoggingService).Assembly);
            // Closing the removed appender frees its file before the new appender writes to it; on
            // the first call nothing is found and nothing is closed.
            hierarchy.Root.RemoveAppender(APPENDER_NAME)?.Close();
            hierarchy.Root.AddAppender(appender);
            // The root level filters every logger that does not set its own level.
            hierarchy.Root.Level = ToLevel(_selectedLogLevel);
            hierarchy.Configured = true;
            hierarchy.RaiseConfigurationChanged(EventArgs.Empty);
        }

        private static Level ToLevel(LogLevel logLevel)
        {
            // Error is returned for LogLevel.Error and for every member not listed.
            switch (logLevel)
            {
                case LogLevel.Off: return Level.Off;
                case LogLevel.Info: return Level.Info;
                case LogLevel.Debug: return Level.Debug;
                case LogLevel.All: return Level.All;
                default: return Level.Error;
            }
        }

        private string LoadFromRegistry(string valueName)
        {
            string key = ActuallyServiceSettings?[LoggingServiceSettingsKeys.LOG_SETTINGS_REGISTRY_KEY_SETTINGS_KEY] as string;
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key))
            {
                // Only string values count; a value of another registry type reads as null.
                return registryKey?.GetValue(valueName) as string;
            }
        }

        private void SaveInRegistry(string valueName, string value)
        {
            string key = ActuallyServiceSettings?[LoggingServiceSettingsKeys.LOG_SETTINGS_REGISTRY_KEY_SETTINGS_KEY] as string;
            if (!string.IsNullOrEmpty(key))
            {
                // Creates the key when it does not exist yet.
                using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
                {
                    registryKey.SetValue(valueName, value);
                }
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Logger of one class; the stack boundary makes log4net report the caller of the logging extension methods.
        /// </summary>
        private class LogEx : ILogEx
        {
            private readonly ILogger _logger;
            private readonly Type _stackBoundary;

            public LogEx(ILogger logger, Type stackBoundary)
            {
                _logger = logger;
                _stackBoundary = stackBoundary;
            }

            public void Info(object msg, Exception exception = null) => Log(Level.Info, msg, exception);
            public void Info(FormattableString msg, Exception exception = null) => Log(Level.Info, msg, exception);
            public void Debug(object msg, Exception exception = null) => Log(Level.Debug, msg, exception);
            public void Debug(FormattableString msg, Exception exception = null) => Log(Level.Debug, msg, exception);
            public void Error(object msg, Exception exception = null) => Log(Level.Error, msg, exception);
            public void Error(FormattableString msg, Exception exception = null) => Log(Level.Error, msg, exception);

            private void Log(Level level, object msg, Exception exception)
            {
                // Checking the level first skips formatting for disabled levels.
                if (_logger.IsEnabledFor(level))
                {
                    // A FormattableString is formatted here in the current culture; other messages
                    // go to log4net as objects and are rendered there.
                    _logger.Log(_stackBoundary, level, msg is FormattableString ? msg.ToString() : msg, exception);
                }
            }
        }
    }
}
