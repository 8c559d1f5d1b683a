/*
 * Converts between date strings and DateTime. The converter parameter is the format, and
 * "dd.MM.yyyy" is used when the parameter is missing or empty.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    public class StringToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var inputString = value as string;
            DateTime dateTime;
            var dateFormatString = parameter as string;
            // The exact format is tried first, then a general parse with the same culture as a
            // fallback. For example, "31.12.2020" matches the default format exactly. Null or
            // unparsable input fails both parses, is logged, and returns null.
            if (DateTime.TryParseExact(inputString, string.IsNullOrEmpty(dateFormatString) ? "dd.MM.yyyy" : dateFormatString, culture, DateTimeStyles.None, out dateTime)
                || DateTime.TryParse(inputString, culture, DateTimeStyles.None, out dateTime))
                return dateTime;
            else
            {
                this.LogDebug(FormattableStringFactory.Create("Couldn't parse {0} as a date value.", inputString));
                return null;
            }
        }

        /// <summary>
        /// Anything that is not a DateTime, or a format string that throws FormatException, gives
        /// an empty string.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value is DateTime)
                {
                    var date = (DateTime)value;
                    if (parameter is string && !string.IsNullOrEmpty(parameter as string))
                    {
                        var dateFormatString = (parameter as string);
                        return date.ToString(dateFormatString, culture);
                    }
                    else
                        return date.ToString("dd.MM.yyyy", culture);
                }
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
