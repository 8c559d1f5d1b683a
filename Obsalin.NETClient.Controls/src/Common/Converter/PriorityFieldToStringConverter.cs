using System;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Extensions;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Gives the content of a priority field of an archive entry; the parameter is the index of the priority field.
    /// </summary>
    [ValueConversion(typeof(FWSord), typeof(string))]
    public class PriorityFieldToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sord = value as FWSord;
            if (sord == null || parameter == null)
            {
                return string.Empty;
            }

            return sord.GetPriorityFieldContent(System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
