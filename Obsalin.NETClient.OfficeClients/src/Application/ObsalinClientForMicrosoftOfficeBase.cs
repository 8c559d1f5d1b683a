using System;
using System.IO;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Interfaces.Provider;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Services.LoggingServices;

namespace Obsalin.NETClient.OfficeClients.Application
{
    /// <summary>
    /// The start of every Office client: its configuration and its logging.
    /// </summary>
    public abstract class ObsalinClientForMicrosoftOfficeBase
    {
        /// <summary>
        /// Wraps the client's configuration data base in the application's configuration (ApplicationConfiguration.Instance).
        /// </summary>
        public static ApplicationConfiguration InitializeMainAppConfigurationClass(IApplicationConfigurationDataProvider configDataBase)
        {
            return new ApplicationConfiguration(configDataBase);
        }

        /// <summary>
        /// Starts logging into the client's log files directory, once.
        /// </summary>
        public static void InitializeLoggingService(ApplicationConfiguration appConfiguration)
        {
            if (appConfiguration == null)
            {
                throw new ArgumentNullException(nameof(appConfiguration));
            }

            if (CommonServiceManager.Instance.LoggingService.IsInitialized)
            {
                return;
            }

            IApplicationConfigurationDataProvider configuration = appConfiguration.DataProvider;
            Properties<object> settings = new Properties<object>();
            settings[LoggingServiceSettingsKeys.INITIAL_LOG_FILES_DIRECTORY_SETTINGS_KEY] = Path.Combine(GetApplicationFilesRootDirectory(configuration), configuration.LogFilesDirectoryName);
            settings[LoggingServiceSettingsKeys.LOG_FILE_NAME_SETTINGS_KEY] = configuration.LimitedApplicationName;
            settings[LoggingServiceSettingsKeys.APPLICATION_NAME] = configuration.ApplicationName;
            settings[LoggingServiceSettingsKeys.LOG_SETTINGS_REGISTRY_KEY_SETTINGS_KEY] = configuration.MainRootRegistryKey;
            CommonServiceManager.Instance.LoggingService.Initialize(settings);
        }

        /// <summary>
        /// The folder of the client's files (%APPDATA%\company\application); the configuration names the folders within.
        /// </summary>
        internal static string GetApplicationFilesRootDirectory(IApplicationConfigurationDataProvider configuration)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), configuration.CompanyName, configuration.ApplicationName);
        }
    }
}
