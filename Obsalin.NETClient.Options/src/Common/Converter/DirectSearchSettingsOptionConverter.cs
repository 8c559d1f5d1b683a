/*
 * Translates the direct search option between its stored text form and a Dictionary<string, bool>
 * for WPF bindings. The text holds ten 0/1 flags in the layout
 * d=;f=;m=;i=;n=;v=#u=;l10d=;l100d=;fromto=, and the dictionary keys come from
 * OptionsDictionaryKeysList.EnsureDictionaryKeyFor. Convert first checks the whole layout with a
 * regular expression and only then reads each flag by searching for its "key=1" token. ConvertBack
 * reads the same ten keys from the dictionary and writes them in the fixed order, so its output
 * passes Convert's check again, and both directions log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common.Converter
{
    /// <summary>
    /// Converts and parse option value from string into a useful dictionary with specific keys and values for direct search settings.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Dictionary<string, bool>))]
    public class DirectSearchSettingsOptionConverter : IValueConverter
    {
        #region constants

        /// <summary>
        /// Lists the ten flags in stored order with their separators; the pattern is not anchored,
        /// so Convert accepts any string that contains this sequence somewhere.
        /// </summary>
        private const string REGEX_FOR_DIRECTSEARCH_OPT_VALUE = @"(d=)[0,1](;f=)[0,1](;m=)[0,1](;i=)[0,1](;n=)[0,1](;v=)[0,1](#u=)[0,1](;l10d=)[0,1](;l100d=)[0,1](;fromto=)[0,1]";

        #endregion constants

        #region methods

        /// <summary>
        /// Convert and parse option value from string into a useful dictionary with specific keys and values for direct search settings.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool bValueAvailable = (value is string);
            // Stays null for input that is not a string or a string that fails the pattern, so the
            // binding then receives null instead of a dictionary.
            Dictionary<string, bool> directSearchOptSettings = null;

            if (bValueAvailable == true)
            {
                try
                {
                    // A new Regex is built on each call; this match only gates the parsing, and
                    // the individual flags are read separately below.
                    Regex regexForDirectSearchOptValue = new Regex(REGEX_FOR_DIRECTSEARCH_OPT_VALUE);
                    string setting = value as string;

                    if (regexForDirectSearchOptValue.Match(setting).Success == true)
                    {
                        // Created only after the layout check, so a dictionary that gets through
                        // this block holds all ten keys, each false unless its token carries a 1.
                        // The d flag is tested with a regex that requires the start of the string,
                        // ';' or '#' before it, because a plain search for "d=1;" would also hit
                        // "l10d=1;" and "l100d=1;".
                        directSearchOptSettings = new Dictionary<string, bool>();

                        // set directory search settings in dictionary
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchForDocMasks)] = Regex.IsMatch(setting, "(^|[;#])d=1;");
                        // The remaining flags are found by plain substring search for the key, a 1
                        // and the separator that follows that key in the stored layout; f, m, i, n
                        // and u are each followed by ';'.
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchForFolders)] = setting.Contains("f=1;");
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchForIds)] = setting.Contains("m=1;");
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchInContent)] = setting.Contains("i=1;");
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchNameFieldsDocFolder)] = setting.Contains("n=1;");
                        // v is the last flag of the first part, so its token is followed by '#'
                        // rather than ';'.
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchInVersions)] = setting.Contains("v=1#");
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchInternetStyle)] = setting.Contains("u=1;");
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchTerms10DaysOld)] = setting.Contains("l10d=1;");
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchTerms100DaysOld)] = setting.Contains("l100d=1;");
                        // fromto closes the string and has no separator after it, so only
                        // "fromto=1" is searched.
                        directSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchMetaDataFromTo)] = setting.Contains("fromto=1");
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and the method returns whatever
                    // directSearchOptSettings holds at this point.
                    this.LogError("Converting value of option 'direct search' into datatype Dictionary<string,bool> failed.", e);
                }
            }

            return directSearchOptSettings;
        }

        /// <summary>
        /// Convert and create option value for direct search settings from dictionary with specific keys and values.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null when value is not a Dictionary<string, bool> or when reading it fails.
            string convertedValue = null;

            try
            {
                if (value is Dictionary<string, bool>)
                {
                    Dictionary<string, bool> dSearchOptSettings = value as Dictionary<string, bool>;

                    // convert back first part of value string, .e.g. "d=0;f=1;m=1;i=0;n=0;v=1#"
                    string intD = "0";
                    // The indexer throws KeyNotFoundException if any of the ten keys is missing;
                    // that is caught below and gives null, so the dictionary must carry every key
                    // that Convert creates.
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchForDocMasks)] == true)
                    {
                        intD = "1";
                    }

                    string intF = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchForFolders)] == true)
                    {
                        intF = "1";
                    }

                    string intM = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchForIds)] == true)
                    {
                        intM = "1";
                    }

                    string intI = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchInContent)] == true)
                    {
                        intI = "1";
                    }

                    string intN = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchNameFieldsDocFolder)] == true)
                    {
                        intN = "1";
                    }

                    string intV = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchInVersions)] == true)
                    {
                        intV = "1";
                    }

                    // Each flag is written as "0" or "1"; this first part holds the six flags up
                    // to v, without the '#' that joins it to the second part.
                    string sPart1 = $"d={intD};f={intF};m={intM};i={intI};n={intN};v={intV}";

                    // convert back second part of value string, .e.g. "u=1;l10d=0;l100d=0;fromto=1"
                    string intU = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchSearchInternetStyle)] == true)
                    {
                        intU = "1";
                    }

                    string intL10d = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchTerms10DaysOld)] == true)
                    {
                        intL10d = "1";
                    }

                    string intL100d = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchTerms100DaysOld)] == true)
                    {
                        intL100d = "1";
                    }

                    string fromto = "0";
                    if (dSearchOptSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.DirectSearchMetaDataFromTo)] == true)
                    {
                        fromto = "1";
                    }

                    // The four remaining flags; fromto ends the string with no separator, which
                    // matches how Convert reads it.
                    string sPart2 = $"u={intU};l10d={intL10d};l100d={intL100d};fromto={fromto}";

                    // create and set "complete" value as string, e.g. d=0;f=1;m=1;i=0;n=0;v=1#u=0;l10d=1;l100d=0;fromto=1
                    convertedValue = sPart1 + "#" + sPart2;
                }
            }
            catch (Exception e)
            {
                // On failure the error is logged and null is returned, leaving the caller with no
                // option string.
                this.LogError("Converting back value of option 'direct search' into option value string failed.", e);
            }

            return convertedValue;
        }

        #endregion methods
    }
}
