namespace Obsalin.NETClient.Options.Common.Converter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// Converts the mail archiving settings ("separateEmailAttCheckIn=False;showQueryDialog=False")
    /// into a dictionary of the named flags and back.
    /// </summary>
    public class MailArchivingSettingsOptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var setting = value as string;
            if (setting == null)
            {
                return null;
            }

            var result = new Dictionary<string, bool>();
            foreach (var part in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split('=');
                bool flag;
                if (pair.Length == 2 && bool.TryParse(pair[1], out flag))
                {
                    result[pair[0].Trim()] = flag;
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var settings = value as IDictionary<string, bool>;
            return settings == null ? null : string.Join(";", settings.Select(s => s.Key + "=" + s.Value));
        }
    }
}
