/*
 * The text place holders a dynamic archive path may hold: parts of the current date, the user
 * name and the mail address (or its domain) of the mail being archived.
 */
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Common.Text
{
    public static class TextPlaceHolders
    {
        public static readonly TextPlaceHolderInfo MailAddressDomain = new TextPlaceHolderInfo(Messages.MailDomainVariable, "%MAILDOMAIN%");
        public static readonly TextPlaceHolderInfo MailAddress = new TextPlaceHolderInfo(Messages.MailAddressVariable, "%MAILADDRESS%");
        public static readonly TextPlaceHolderInfo DayNumberWithoutLeadingZeroTextPlaceHolder = new TextPlaceHolderInfo(Messages.DayNumberWithoutLeadingZeroVariable, "%D%");
        public static readonly TextPlaceHolderInfo DayNumberWithLeadingZeroTextPlaceHolder = new TextPlaceHolderInfo(Messages.DayNumberWithLeadingZeroVariable, "%DD%");
        public static readonly TextPlaceHolderInfo DayNameTextPlaceHolder = new TextPlaceHolderInfo(Messages.DayOfWeekNameVariable, "%DDDD%");
        public static readonly TextPlaceHolderInfo MonthNumberWithoutLeadingZeroTextPlaceHolder = new TextPlaceHolderInfo(Messages.MonthNumberWithoutLeadingZeroVariable, "%M%");
        public static readonly TextPlaceHolderInfo MonthNumberWithLeadingZeroTextPlaceHolder = new TextPlaceHolderInfo(Messages.MonthNumberWithLeadingZeroVariable, "%MM%");
        public static readonly TextPlaceHolderInfo MonthNameTextPlaceHolder = new TextPlaceHolderInfo(Messages.MonthNameVariable, "%MMMM%");
        public static readonly TextPlaceHolderInfo YearTextPlaceHolder = new TextPlaceHolderInfo(Messages.YearVariable, "%YYYY%");
        public static readonly TextPlaceHolderInfo ObsalinUserNameTextPlaceHolder = new TextPlaceHolderInfo(Messages.ObsalinUserNameVariable, "%USERNAME%");

        /// <summary>
        /// Fills the place holders of the mail address and its domain (the part after the @) from the sender of the mail.
        /// </summary>
        public static string ReplaceMailPlaceHolders(string text, MailItem mail)
        {
            if (string.IsNullOrEmpty(text) || mail == null)
            {
                return text;
            }

            string address = mail.SenderEmailAddress ?? string.Empty;
            int at = address.LastIndexOf('@');
            return text.Replace(MailAddressDomain.Value, at < 0 ? string.Empty : address.Substring(at + 1)).Replace(MailAddress.Value, address);
        }
    }
}
