/*
 * A one-way value converter that shows the archive path text of an archive entry; converting back
 * throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Gives the archive path of an archive entry as text.
    /// </summary>
    [ValueConversion(typeof(FWSord), typeof(string))]
    public class FWSordToArcPathAsStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sord = value as FWSord;
            // Any value that is not an archive entry, null included, shows as an empty text rather
            // than failing the binding.
            return sord != null ? sord.ArcPathString : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
