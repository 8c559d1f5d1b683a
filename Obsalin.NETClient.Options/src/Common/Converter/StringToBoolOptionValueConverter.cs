/*
 * Maps "1"/"0" option text to a bool and back for WPF bindings; input of the wrong type gives null
 * in both directions.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    #region Usings

    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Obsalin.NETClient.Common.Extensions;

    #endregion

    /// <summary>
    ///     Converts various string values into bool values and vice versa.
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    [ValueConversion(typeof(bool), typeof(string))]
    public class StringToBoolOptionValueConverter : IValueConverter
    {
        #region Public methods and operators

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = null;

            if (value is string)
            {
                try
                {
                    // This is an ordinal match against "1" only, so "0", "true", " 1" and the
                    // empty string all give false.
                    result = string.Equals((string)value, "1");
                }
                catch (Exception ex)
                {
                    this.LogError($"Converting string value {value} to bool failed due to following error.", ex);
                }
            }

            return result;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = null;
            bool isValueTypeSuitable = value is bool;

            try
            {
                if (isValueTypeSuitable)
                {
                    // true becomes "1" and false becomes "0", which Convert reads back to the same
                    // bool.
                    result = (bool)value == true ? "1" : "0";
                }
            }
            catch (Exception ex)
            {
                this.LogError("Converting bool value to List<KeyValue> data type failed due to following error.", ex);
            }

            return result;
        }

        #endregion
    }
}
