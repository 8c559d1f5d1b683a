using System;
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
            if (DateTime.TryParse(inputString, out dateTime))
                return dateTime;
            else
            {
                this.LogDebug(FormattableStringFactory.Create("Couldn't parse {0} as a date value.", inputString));
                return null;
            }
        }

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
                        return date.ToString(dateFormatString);
                    }
                    else
                        return date.ToString("dd.MM.yyyy");
                }
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
