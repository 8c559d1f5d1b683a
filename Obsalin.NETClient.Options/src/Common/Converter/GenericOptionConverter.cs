/*
 * Converts simple option strings into an int, a bool or the unchanged string for WPF bindings, and
 * turns such values back into option strings. Convert tries int first, then bool, and otherwise
 * returns the text itself. ConvertBack formats a bool, int, decimal or string and returns null for
 * any other type or an empty result.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common.Converter
{
    /// <summary>
    /// Converts and parse option value into generic option datatype like bool or int.
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    [ValueConversion(typeof(string), typeof(int))]
    [ValueConversion(typeof(string), typeof(string))]
    public class GenericOptionConverter : IValueConverter
    {
        #region methods

        /// <summary>
        /// Converts and parse option values for simple generic datatype like true|false into datatype boolean.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object convertedValue = null;
            bool bOptionValueAvailable = (value is string);
            try
            {
                if (bOptionValueAvailable == true)
                {
                    var optionValue = value as string;
                    int valueInt = -1;
                    bool valueBool = false;
                    // int is tried first, so "1" becomes the int 1, not true; "True" or "false"
                    // fail as int and become a bool; any other text, including "", is returned as
                    // the string.
                    if (int.TryParse(optionValue, out valueInt) == true)
                    {
                        convertedValue = valueInt;
                    }
                    else if (bool.TryParse(optionValue, out valueBool) == true)
                    {
                        convertedValue = valueBool;
                    }
                    else
                    {
                        convertedValue = optionValue;
                    }
                }
            }
            catch (Exception e)
            {
                this.LogError($"Converting option value into bool/int datatype failed.", e);
            }

            return convertedValue;
        }

        /// <summary>
        /// Convert and create new or changed option value for simple option setting into an option value string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convertedValue = null;
            try
            {
                // Null input leaves the result null.
                if (value != null)
                {
                    string valueToConvertBack = string.Empty;
                    if (value is bool)
                    {
                        valueToConvertBack = ((bool)value).ToString();
                    }
                    else if (value is int)
                    {
                        valueToConvertBack = ((int)value).ToString();
                    }
                    else if (value is decimal)
                    {
                        // int and decimal use ToString without a culture, so the current culture
                        // decides the format; a decimal such as 1.5 may be written with a comma,
                        // and Convert reads decimal text back only as a string.
                        valueToConvertBack = ((decimal)value).ToString();
                    }
                    else if (value is string)
                    {
                        valueToConvertBack = value as string;
                    }

                    // Types other than the four above leave valueToConvertBack empty, and an empty
                    // string input ends the same way, so both return null.
                    if (string.IsNullOrEmpty(valueToConvertBack) == false)
                    {
                        convertedValue = valueToConvertBack;
                    }
                }
            }
            catch (Exception e)
            {
                this.LogError($"Converting back option value into option value string failed.", e);
            }

            return convertedValue;
        }

        #endregion
    }
}
