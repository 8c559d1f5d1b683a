using System.Linq;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Controls.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Base of the filters by a mail address or name: the text is searched for in the mail field's index line (wildcards kept) and, in outlook's instant search, in the given mail field.
    /// </summary>
    public abstract class AbstractMailAddressSearchFilter : AbstractDirectSearchFilter
    {
        /// <summary>
        /// The keyword of outlook's instant search for the mail field (from, to).
        /// </summary>
        protected string OutlookSearchKeyword { get; set; }

        public override bool IsFilterApplyingForOutlook
        {
            get { return true; }
        }

        public override string GetOutlookFilterQuery()
        {
            var parts = GetAllFilters().Where(f => !string.IsNullOrEmpty(f.FilterString)).Select(f => OutlookSearchKeyword + ":(" + f.FilterString.Trim() + ")").ToList();
            return parts.Count == 0 ? string.Empty : " " + string.Join(" OR ", parts);
        }

        protected override string GetQueryRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            var text = filterViewModel?.FilterString?.Trim();
            return string.IsNullOrEmpty(text) ? string.Empty : "(" + SearchTermHelper.EscapeSearchTerm(text) + ")";
        }

        protected override string GetSearchStringRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            return filterViewModel?.FilterString?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// The key of the mail mask's index line that holds the mail field (MailDocMaskIndexFieldsKeys).
        /// </summary>
        protected string IndexFieldKey { get; set; }

        /// <summary>
        /// The archive keeps the mail addresses in the index data of the mails: they are searched for in the mail field's index line.
        /// </summary>
        protected override string GetDataBaseFieldName(FWConnection ixConnection)
        {
            return ixConnection == null ? string.Empty : ixConnection.CONST.FIND_DIRECT.FIELD_OBJ_KEY_TOKENIZED + IndexFieldKey.TrimStart('#');
        }
    }
}
