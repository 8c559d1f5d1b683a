using System;
using Obsalin.NETClient.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Common.Helpers.Configuration
{
    /// <summary>
    /// Configuration of the running client application, read from its configuration data provider;
    /// the configuration created last is the one of the application (Instance).
    /// </summary>
    public class ApplicationConfiguration
    {
        public ApplicationConfiguration(IApplicationConfigurationDataProvider dataProvider)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException(nameof(dataProvider));
            }

            this.DataProvider = dataProvider;
            Instance = this;
        }

        public static ApplicationConfiguration Instance { get; private set; }

        public IApplicationConfigurationDataProvider DataProvider { get; private set; }

        public string ApplicationName => DataProvider.ApplicationName;

        public string WindowClassName => DataProvider.WindowClassName;
    }
}
