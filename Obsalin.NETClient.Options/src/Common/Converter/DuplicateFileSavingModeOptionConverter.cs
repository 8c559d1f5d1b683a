using System;
using System.Text.RegularExpressions;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common.Converter
{
    /// <summary>
    /// Converts and parse option value into DuplicateSavingMode datatype.
    /// </summary>
    [ValueConversion(typeof(string), typeof(DuplicateFileSavingMode))]
    public class DuplicateFileSavingModeOptionConverter : IValueConverter
    {
        #region constants

        // regex for option value of duplicate handling
        private const string REGEX_FOR_DUBLETTE_OPT_VALUE = @"(D)[0,1](:R)[0,1](:ND)[0,1]";
        protected const string DUBLETTE_SETTINGS_SHOWDIALOG = "D1:R0:ND0";
        protected const string DUBLETTE_SETTINGS_CREATE_DOC_REFERENCE = "D0:R1:ND0";
        protected const string DUBLETTE_SETTINGS_CREATE_NEW_DOCUMENT = "D0:R0:ND1";

        #endregion constants

        #region methods

        /// <summary>
        /// Convert and parse option value into DuplicateSavingMode datatype.
        /// Values and their specific interpretation:
        /// D:0/1 = show dialog to handle new/duplicate files
        /// R:0/1 = reference to the original file (prevent duplicating files in the document base) when saving a duplicate document to the arciv within the outlook add-in
        /// ND:0/1 = allow new document creation regardless of the existence of a document
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool bValueAvailable = (value is string);
            DuplicateFileSavingMode duplicateFlagsValue = DuplicateFileSavingMode.ShowDialog; // default MODE 1 - Dialog

            if (bValueAvailable == true)
            {
                try
                {
                    var optionValue = value as string;
                    Regex regexForDubletteOptValue = new Regex(REGEX_FOR_DUBLETTE_OPT_VALUE);
                    if (regexForDubletteOptValue.Match(optionValue).Success == true)
                    {
                        if (string.Compare(optionValue, DUBLETTE_SETTINGS_SHOWDIALOG, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            duplicateFlagsValue = DuplicateFileSavingMode.ShowDialog;
                        }
                        else if (string.Compare(optionValue, DUBLETTE_SETTINGS_CREATE_DOC_REFERENCE) == 0)
                        {
                            duplicateFlagsValue = DuplicateFileSavingMode.CreateOnlyADocReference;
                        }
                        else if (string.Compare(optionValue, DUBLETTE_SETTINGS_CREATE_NEW_DOCUMENT) == 0)
                        {
                            duplicateFlagsValue = DuplicateFileSavingMode.CreateNewDocument;
                        }
                        else
                        {
                            duplicateFlagsValue = DuplicateFileSavingMode.ShowDialog;
                        }
                    }
                }
                catch (Exception e)
                {
                    this.LogError("Converting value of option 'duplicate file saving mode' into DuplicateSavingMode datatype failed.", e);
                }
            }

            return duplicateFlagsValue;
        }

        /// <summary>
        /// Convert new or changed duplicate file saving mode value into required option value string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedDuplicateFileSavingModeOptValue = null;

            try
            {
                // check if default value string of option is available at all for converting
                if (value is DuplicateFileSavingMode)
                {
                    DuplicateFileSavingMode settingModeValue = (DuplicateFileSavingMode)value;
                    string optionValueDValue = "1";
                    string optionValueRValue = "0";
                    string optionValueNDValue = "0";

                    if (settingModeValue != DuplicateFileSavingMode.ShowDialog)
                    {
                        optionValueDValue = "0";
                    }
                    if (settingModeValue == DuplicateFileSavingMode.CreateOnlyADocReference)
                    {
                        optionValueRValue = "1";
                    }
                    if (settingModeValue == DuplicateFileSavingMode.CreateNewDocument)
                    {
                        optionValueNDValue = "1";
                    }

                    convertedDuplicateFileSavingModeOptValue = $"D{optionValueDValue}:R{optionValueRValue}:ND{optionValueNDValue}";
                }
            }
            catch (Exception e)
            {
                this.LogError("Converting back value of option 'duplicate file saving mode' into option value string failed.", e);
            }

            return convertedDuplicateFileSavingModeOptValue;
        }

        #endregion
    }
}
