/*
 * Maps a DocumentAction value to its localized label from Messages for display in bindings.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.StaticData;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(DocumentAction), typeof(string))]
    public class DocumentActionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result =  null;

            // Only ChangeMetaData, Create, Import and Open have labels. Any other action, a null,
            // or a non-DocumentAction input returns null.
            if (value != null && value is DocumentAction)
            {
                switch ((DocumentAction)value)
                {
                    case DocumentAction.ChangeMetaData:
                        result = Messages.Changed;
                        break;
                    case DocumentAction.Create:
                        result = Messages.Created;
                        break;
                    case DocumentAction.Import:
                        result = Messages.Imported;
                        break;
                    case DocumentAction.Open:
                        result = Messages.Open;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Display only; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
