/*
 * Formats the bound value with the parameter as a composite format string; for example, "{0:N2}"
 * and 3.5 give "3.50" under the current culture. A missing parameter gives an empty string.
 */
using System;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    public class StringFormatterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string stringFormat = (parameter as string) ?? string.Empty;
            return string.Format(stringFormat, value);
        }

        [Obsolete]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
