/*
 * Filters archived mails by sender: with the keyword "from" the base class builds Outlook queries
 * as from:(text), and the sender's index key, leading '#' removed, names the tokenized index field
 * searched in the archive.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Constants;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Filter by the sender of archived mails.
    /// </summary>
    public class MailFromSearchFilter : AbstractMailAddressSearchFilter
    {
        public MailFromSearchFilter()
        {
            Name = Messages.SearchFilter_MailFrom;
            FilterType = DirectSearchFilterType.MailFrom;
            FilterTerm = Messages.SearchFilter_MailFrom_Term;
            DefaultFilterString = Messages.SearchFilter_MailFrom_TermValue;
            OutlookSearchKeyword = "from";
            IndexFieldKey = MailDocMaskIndexFieldsKeys.MAIL_INDEXFIELD_FROM;
        }
    }
}
