/*
 * Maps the stored mail archiving setting string to a MailArchivingModeType for binding, and maps
 * the mode back. Convert first accepts a plain mode name. Otherwise it reads semicolon-separated
 * name=bool pairs, where showQueryDialog wins over separateEmailAttCheckIn. ConvertBack writes the
 * two flags for the three modes they express and the bare name for any other mode, which Convert
 * then parses directly again.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;

    using Obsalin.NETClient.Common.Helpers;

    /// <summary>
    /// Converts the mail archiving settings ("separateEmailAttCheckIn=False;showQueryDialog=False")
    /// into the mail archiving mode and back. A mode that the two flags can't express is stored by its name.
    /// </summary>
    [ValueConversion(typeof(string), typeof(MailArchivingModeType))]
    public class MailArchivingSettingsOptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var setting = value as string;
            if (setting == null)
            {
                return null;
            }

            MailArchivingModeType mode;
            // IsDefined rejects numeric strings such as "42" that TryParse turns into an undefined
            // value, so those fall through to the flag parsing.
            if (Enum.TryParse(setting, out mode) && Enum.IsDefined(typeof(MailArchivingModeType), mode))
            {
                return mode;
            }

            var flags = new Dictionary<string, bool>();
            foreach (var part in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split('=');
                bool flag;
                // Parts without exactly one '=' or with a non-boolean value are skipped, and a
                // repeated key keeps its last value.
                if (pair.Length == 2 && bool.TryParse(pair[1], out flag))
                {
                    flags[pair[0].Trim()] = flag;
                }
            }

            bool isSet;
            // For example, "separateEmailAttCheckIn=True;showQueryDialog=True" gives
            // QueryByDialog, and with no flag set to true, or no flags at all, the result is
            // MailWithAttachments.
            if (flags.TryGetValue("showQueryDialog", out isSet) && isSet)
            {
                return MailArchivingModeType.QueryByDialog;
            }
            if (flags.TryGetValue("separateEmailAttCheckIn", out isSet) && isSet)
            {
                return MailArchivingModeType.MailAndAttachmentsSeparately;
            }
            return MailArchivingModeType.MailWithAttachments;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is MailArchivingModeType))
            {
                return null;
            }

            var mode = (MailArchivingModeType)value;
            switch (mode)
            {
                case MailArchivingModeType.QueryByDialog:
                case MailArchivingModeType.MailAndAttachmentsSeparately:
                case MailArchivingModeType.MailWithAttachments:
                    // A bool concatenates as "True" or "False", so QueryByDialog becomes
                    // "separateEmailAttCheckIn=False;showQueryDialog=True", which Convert reads
                    // back to the same mode.
                    return "separateEmailAttCheckIn=" + (mode == MailArchivingModeType.MailAndAttachmentsSeparately)
                        + ";showQueryDialog=" + (mode == MailArchivingModeType.QueryByDialog);
                default:
                    return mode.ToString();
            }
        }
    }
}
