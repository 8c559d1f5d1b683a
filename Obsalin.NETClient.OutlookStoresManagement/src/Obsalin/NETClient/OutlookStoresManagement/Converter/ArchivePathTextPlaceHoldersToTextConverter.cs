/*
 * Turns the text place holders of a dynamic archive path into text: the date parts of today in the
 * given culture and the name of the user logged in through the business layer. The place holders
 * of the mail address and its domain name the sender of each archived mail; they stay in the text
 * for the mails archiving action, which knows the mail.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Text;

namespace Obsalin.NETClient.OutlookStoresManagement.Converter
{
    public class ArchivePathTextPlaceHoldersToTextConverter : IValueConverter
    {
        public IBusinessLayer BusinessLayer { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (String.IsNullOrEmpty(text))
            {
                return value;
            }

            var now = DateTime.Now;
            culture = culture ?? CultureInfo.CurrentCulture;

            // Longer tokens first, so %DD% is not read as %D% followed by D%.
            text = text.Replace(TextPlaceHolders.DayNameTextPlaceHolder.Value, now.ToString("dddd", culture))
                       .Replace(TextPlaceHolders.DayNumberWithLeadingZeroTextPlaceHolder.Value, now.ToString("dd", culture))
                       .Replace(TextPlaceHolders.DayNumberWithoutLeadingZeroTextPlaceHolder.Value, now.Day.ToString(culture))
                       .Replace(TextPlaceHolders.MonthNameTextPlaceHolder.Value, now.ToString("MMMM", culture))
                       .Replace(TextPlaceHolders.MonthNumberWithLeadingZeroTextPlaceHolder.Value, now.ToString("MM", culture))
                       .Replace(TextPlaceHolders.MonthNumberWithoutLeadingZeroTextPlaceHolder.Value, now.Month.ToString(culture))
                       .Replace(TextPlaceHolders.YearTextPlaceHolder.Value, now.ToString("yyyy", culture));

            var currentUser = BusinessLayer != null && BusinessLayer.UserService != null ? BusinessLayer.UserService.CurrentUser : null;
            if (currentUser != null)
            {
                text = text.Replace(TextPlaceHolders.ObsalinUserNameTextPlaceHolder.Value, currentUser.name);
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
