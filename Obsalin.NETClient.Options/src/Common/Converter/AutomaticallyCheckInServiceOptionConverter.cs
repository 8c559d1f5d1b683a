/*
 * Translates the automatic check-in service option, stored as "enabled,minutes" text such as
 * "1,15", into a Dictionary for the view model, and back again. The dictionary holds two entries
 * whose keys come from OptionsDictionaryKeysList.EnsureDictionaryKeyFor: an enabled flag as a bool
 * and the minute count as an int. Convert and ConvertBack must use the same keys for the round
 * trip to work. Failures are logged and give null.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows.Data;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;

    #endregion

    /// <summary>
    /// Converts AutomaticallyCheckIn-Value into a custom object, vice versa.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Dictionary<string, object>))]
    public class AutomaticallyCheckInServiceOptionConverter : IValueConverter
    {
        /// <summary>
        /// Regex.Match is not anchored, so the pattern only has to match somewhere in the text; the
        /// split and int.Parse below do the remaining checks.
        /// </summary>
        private const string REGEX_FOR_AUTOMATICALLYCHECKINSERVICE_OPT_VALUE = @"[0,1](,)[0-9]*";
        #region Public methods and operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object convertedValue = null;
                       
            if (value is string)
            {
                try
                {
                    string paramValue = value as string;
                    Regex regEx = new Regex(REGEX_FOR_AUTOMATICALLYCHECKINSERVICE_OPT_VALUE);

                    if (regEx.Match(paramValue).Success)
                    {
                        // For example, "1,15" splits into "1" and "15", which gives enabled true
                        // and 15 minutes; any parts after the second are ignored.
                        string[] valueSettings = paramValue.Split(',');
                        if (valueSettings != null
                            && valueSettings.Length >= 2)
                        {
                            Dictionary<string, object> viewModelData = new Dictionary<string, object>();

                            // Only an exact "1" turns the service on; "0" or any other first part
                            // gives false.
                            if (valueSettings[0] == "1")
                            {
                                viewModelData[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.AutomaticallyCheckInServiceEnabled)] = true;
                            }
                            else
                            {
                                viewModelData[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.AutomaticallyCheckInServiceEnabled)] = false;
                            }

                            // A minute part that is not a valid int, such as the empty string left
                            // by "1,", makes int.Parse throw, so the catch logs it and the result
                            // stays null.
                            viewModelData[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.NumberOfMinutesUntilAutomaticallyCheckInIsPerformed)] = int.Parse(valueSettings[1]);

                            convertedValue = viewModelData;
                        }
                    }
                }
                catch (Exception exc)
                {
                    this.LogError("While converting settings for option 'automatic checkin service settings' into collection Dictionary<string,object> an error has occured.", exc);
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convertedValue = null;

            try
            {
                if (value is Dictionary<string, object>)
                {
                    Dictionary<string, object> optionSettings = value as Dictionary<string, object>;
                    string autoCheckInServiceEnabled = "0";

                    // Both keys must be present and the enabled entry must hold a bool; a missing
                    // key or a different type throws, and the catch returns null.
                    if ((bool)optionSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.AutomaticallyCheckInServiceEnabled)])
                    {
                        autoCheckInServiceEnabled = "1";
                    }

                    // The minute entry is read through ToString and parsed again, so it may be
                    // stored either as an int or as numeric text.
                    int numberOfMinutesUntilAutoCheckInStart = int.Parse(optionSettings[OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.NumberOfMinutesUntilAutomaticallyCheckInIsPerformed)].ToString());

                    // For example, enabled false with 30 minutes gives "0,30", which Convert reads
                    // back into the same two entries.
                    convertedValue = string.Concat(autoCheckInServiceEnabled, ",", numberOfMinutesUntilAutoCheckInStart);
                }
            }
            catch (Exception exc)
            {
                this.LogError("While converting option 'automatic checkin service settings' into option value string an error has occured.", exc);
            }

            return convertedValue;
        }

        #endregion
    }
}
