/*
 * Converts the enabled-functions option between a comma-separated list of name:bool pairs and a
 * Dictionary<Functions, bool> for WPF bindings. Convert splits the string, parses each pair into a
 * Functions value and a flag, and logs and skips any pair it cannot read. ConvertBack writes the
 * dictionary entries back in the same pair format. Both directions log their progress and return
 * null when the input has the wrong type or an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common.Converter
{
    using Functions = Obsalin.NETClient.Common.Helpers.Functions;
    /// <summary>
    /// Converts and parses option value into enabled functions of outlook add-in datatype.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Dictionary<Functions, bool>))]
    public class EnabledFunctionsOptionConverter : IValueConverter
    {
        #region methods

        /// <summary>
        /// Convert and parse option value into enabled functions of outlook add-in datatype.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool bValueAvailable = (value is string);
            object result = null;

            try
            {
                this.LogDebug("Converting data of option \"enabled functions settings\"...");
                this.LogDebug($"Is data for converting available: {bValueAvailable.ToString()}");

                if (bValueAvailable == true)
                {
                    Dictionary<Functions, bool> enabledFunctions = new Dictionary<Functions, bool>();
                    // The dictionary is assigned to result before parsing, so a string with no
                    // readable pairs, such as an empty string, still yields an empty dictionary
                    // rather than null.
                    result = enabledFunctions;

                    string optionValue = value as string;
                    this.LogDebug($"Converting option value: {optionValue}");
                    // format of option value: <function>:<enabled true|false>,<function>:<enabled true|false> e.g. "SaveDocCollectionDialog:True,ShowDocLifeCycleHist:False"
                    string[] funcAndEnabledArray = optionValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string funcAndEnabled in funcAndEnabledArray)
                    {
                        // Exactly two parts are required; a pair such as "A" or "A:True:x" is
                        // logged and skipped.
                        string[] funcArray = funcAndEnabled.Split(new char[] { ':' });
                        if (funcArray.Length == 2)
                        {
                            bool isFuncEnabled = false;
                            // An unreadable flag leaves isFuncEnabled false, because bool.TryParse
                            // sets its out value to false on failure; the parse ignores case, so
                            // "True" and "true" both enable the function.
                            bool.TryParse(funcArray[1], out isFuncEnabled);
                            Functions func = Functions.None;
                            // This overload of Enum.TryParse is case-sensitive, so a name must
                            // match the Functions member exactly; it also accepts numeric text.
                            if (Enum.TryParse(funcArray[0], out func) == true)
                            {
                                this.LogDebug($"Successfully converted part of \"enabled functions settings\": Function {func} is {(isFuncEnabled == true ? "enabled" : "not enabled")}...");
                                // Indexer assignment means a function listed twice keeps the flag
                                // of its last occurrence.
                                enabledFunctions[func] = isFuncEnabled;
                            }
                            else
                            {
                                this.LogDebug($"Converting function {funcArray[0]} of option \"enabled functions settings\" failed...");
                            }
                        }
                        else
                        {
                            this.LogDebug($"Converting function and value {funcAndEnabled} of option \"enabled functions settings\" failed...");
                        }
                    }
                }
                else
                {
                    this.LogDebug($"Converting data of option \"enabled functions settings\" could not be done. Data for converting was not available.");
                }
                this.LogDebug($"Converting data of option \"enabled functions settings\" done...");
            }
            catch (Exception e)
            {
                this.LogError($"While converting value of option \"enabled functions settings\" an error has occured.", e);
                // Any exception discards the partly filled dictionary, so callers get null rather
                // than an incomplete set.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Convert and create option value based on enabled functions settings.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool bValueAvailable = (value is Dictionary<Functions, bool>);

            string converteEnabledFunctionsValues = null;

            try
            {
                this.LogDebug($"Converting data of option \"enabled functions settings\"...");
                this.LogDebug($"Is data for conversion available: {bValueAvailable.ToString()}");

                if (bValueAvailable == true)
                {
                    // format of option value: <function>:<enabled true|false>,<function>:<enabled true|false> e.g. "SaveDocCollectionDialog:True,ShowDocLifeCycleHist:False"
                    Dictionary<Functions, bool> enabledFuncSettings = (Dictionary<Functions, bool>)value;
                    // Starts empty, so an empty dictionary converts to an empty string, not null.
                    string optionValue = string.Empty;
                    foreach (var enabledFunc in enabledFuncSettings)
                    {
                        // A bool is formatted as "True" or "False", which bool.TryParse in Convert
                        // reads back; enum keys are formatted as their member names when they
                        // match a defined member.
                        optionValue += string.Format("{0}:{1},", enabledFunc.Key, enabledFunc.Value);
                    }
                    // Each pair was written with a trailing comma; RemoveAtEnd is given that comma
                    // to take off the end of the finished string.
                    optionValue = optionValue.RemoveAtEnd(",");
                    converteEnabledFunctionsValues = optionValue;
                }
                else
                {
                    this.LogDebug("Converting data of option \"enabled functions settings\" could not be done. Data for converting was not available.");
                }
                this.LogDebug($"Converting data of option \"enabled functions settings\" done...");
            }
            catch (Exception e)
            {
                this.LogError($"While converting value of option \"enabled functions settings\" an error has occured.", e);
            }

            return converteEnabledFunctionsValues;
        }

        #endregion
    }
}
