/*
 * Filters archived mails by recipient: with the keyword "to" the base class builds Outlook queries
 * as to:(text), and the recipient's index key, leading '#' removed, names the tokenized index
 * field searched in the archive.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Constants;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Filter by the recipients of archived mails.
    /// </summary>
    public class MailToSearchFilter : AbstractMailAddressSearchFilter
    {
        public MailToSearchFilter()
        {
            Name = Messages.SearchFilter_MailTo;
            FilterType = DirectSearchFilterType.MailTo;
            FilterTerm = Messages.SearchFilter_MailTo_Term;
            DefaultFilterString = Messages.SearchFilter_MailTo_TermValue;
            OutlookSearchKeyword = "to";
            IndexFieldKey = MailDocMaskIndexFieldsKeys.MAIL_INDEXFIELD_TO;
        }
    }
}
