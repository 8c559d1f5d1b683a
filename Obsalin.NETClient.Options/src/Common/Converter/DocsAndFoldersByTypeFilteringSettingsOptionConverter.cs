using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common.Converter
{
    /// <summary>
    /// Converts and parse option value from string into a usefull enumeration for filtering mode for showing docs and folders with specific document type in the client.
    /// </summary>
    [ValueConversion(typeof(string), typeof(DocsAndFoldersByTypeFilteringMode))]
    public class DocsAndFoldersByTypeFilteringSettingsOptionConverter : IValueConverter
    {
        #region methods

        /// <summary>
        /// Convert and parse option value from string into a usefull enumeration for filtering mode for showing docs and folders with specific document type in the client.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool bValueAvailable = (value is string);
            string parsedValueFromConvertedValueAsString = null;
            // default mode
            DocsAndFoldersByTypeFilteringMode settingModeValue = DocsAndFoldersByTypeFilteringMode.ShowAllDocsFolders;
            try
            {
                if (bValueAvailable == true)
                {
                    // try parsing option value string into the filtering mode enumeration
                    parsedValueFromConvertedValueAsString = value as string;
                    Enum.TryParse(parsedValueFromConvertedValueAsString, true, out settingModeValue);
                }
            }
            catch (Exception e)
            {
                this.LogError($"Converting string value {parsedValueFromConvertedValueAsString} into enumeration data type {typeof(DocsAndFoldersByTypeFilteringMode)} failed due to following error.", e);
            }

            return settingModeValue;
        }

        /// <summary>
        /// Convert enumeration for filtering mode for showing docs and folders with specific document type in the client into a usefull string value for option.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string defOptValueAsString = null;
            bool bValueAvailable = (value is DocsAndFoldersByTypeFilteringMode);

            try
            {
                this.LogDebug("Converting 'docs and folders by type filtering mode' into option value string to set new value in option...");
                this.LogDebug($"Are data for converting available: {bValueAvailable.ToString()}");
                if (bValueAvailable == true)
                {
                    // check if default value string of option is available at all for converting
                    DocsAndFoldersByTypeFilteringMode settingModeValue = (DocsAndFoldersByTypeFilteringMode)value;
                    defOptValueAsString = Enum.GetName(typeof(DocsAndFoldersByTypeFilteringMode), settingModeValue);

                    this.LogDebug("Converting 'docs and folders by type filtering mode' into option value string to set new value in option done successfully...");
                }
                else
                {
                    this.LogDebug("Converting 'docs and folders by type filtering mode' into option value string to set new value in option could not be done successfully. Value for converting is not available.");
                }
            }
            catch (Exception e)
            {
                this.LogError($"Converting value of {typeof(DocsAndFoldersByTypeFilteringMode)} data type into option value string failed due to following error.", e);
            }

            return defOptValueAsString;
        }

        #endregion methods
    }
}
