/*
 * Maps numeric option text to a nullable int and back, with null standing for text that is not a
 * whole number.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    #region Usings

    using System;
    using System.Globalization;
    using System.Windows.Data;

    #endregion

    /// <summary>
    ///     Converter class used for converting string option values into nullable int values and back.
    /// </summary>
    [ValueConversion(typeof(string), typeof(int?))]
    public class StringToNullableIntOptionConverter : IValueConverter
    {
        #region Public methods and operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;
            int intValue;
            // TryParse uses the current culture and rejects empty, non-numeric or out-of-range
            // text, so "abc" and "99999999999" both give null.
            if (stringValue != null && int.TryParse(stringValue, out intValue))
            {
                return intValue;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                return ((int)value).ToString();
            }
            // A null int? arrives as null rather than a boxed int, so clearing the value stores an
            // empty string.
            return "";
        }

        #endregion
    }
}
