/*
 * Provides the logging settings page, which stores no option value of its own. InitializeCore
 * first makes sure the shared logging service is initialized. It passes the log directory, file
 * name, application name and registry key taken from the business layer's database, then reads the
 * group title from the option metadata. Loading, saving, deleting and GetCurrentValues touch no
 * option storage, and SearchTextCore matches against the metadata.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Common.Services.LoggingServices;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class LoggingOptionViewModel : OptionViewModel
    {
        #region public methods

        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            // Returns null, not an empty sequence.
            return null;
        }

        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
        }

		protected override void InitializeCore()
		{
            // If the shared logging service is already initialized, the settings below are not
            // applied.
            if (!CommonServiceManager.Instance.LoggingService.IsInitialized)
            {
                Properties<object> properties = new Properties<object>();
                // The four settings are taken from the business layer's database, two by property
                // key and two from its own properties.
                properties[LoggingServiceSettingsKeys.INITIAL_LOG_FILES_DIRECTORY_SETTINGS_KEY] = BusinessLayer.DataBase[PropertyKeys.INITIAL_LOG_FILES_DIRECTORY];
                properties[LoggingServiceSettingsKeys.LOG_FILE_NAME_SETTINGS_KEY] = BusinessLayer.DataBase[PropertyKeys.LOG_FILE_NAME_WITHOUT_EXT];
                properties[LoggingServiceSettingsKeys.APPLICATION_NAME] = BusinessLayer.DataBase.ApplicationName;
                properties[LoggingServiceSettingsKeys.LOG_SETTINGS_REGISTRY_KEY_SETTINGS_KEY] = BusinessLayer.DataBase.ApplicationMainRootRegistryKey;
                CommonServiceManager.Instance.LoggingService.Initialize(properties);
            }

            IPredefinedOptionDescriptor newOptionDescriptor = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.LoggingSettings);
			if (newOptionDescriptor == null)
				throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.LoggingSettings));
			GroupTitle = newOptionDescriptor.OptionTitle;
		}

		protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
		{
			// Nothing is read from the provider, and userId is ignored. The result carries a null
			// value and the text "Registry".
			return new Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue(null, "Registry");
		}

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
        }

        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            IPredefinedOptionDescriptor metaData = dataBase.GetMetaDataOfOption(ObsalinOptions.LoggingSettings);
            return metaData.Search(text);
        }
        #endregion
    }
}
