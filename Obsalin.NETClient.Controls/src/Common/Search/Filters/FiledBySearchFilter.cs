/*
 * Filters entries by the user who filed them, using the user list, id and lookup handling of
 * AbstractUserSearchFilter.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Filter by the user who filed the entries.
    /// </summary>
    public class FiledBySearchFilter : AbstractUserSearchFilter
    {
        public FiledBySearchFilter()
        {
            Name = Messages.SearchFilter_FiledBy;
            FilterType = DirectSearchFilterType.FiledBy;
            FilterTerm = Messages.SearchFilter_FiledBy_Term;
            DefaultFilterString = Messages.SearchFilter_FiledBy_TermValue;
        }

        protected override string GetDataBaseFieldName(FWConnection ixConnection)
        {
            // The field name is fixed, so unlike the other filters it is returned even when no
            // connection is given.
            return "sord.vownerid";
        }
    }
}
