/*
 * Filters entries by document date: it sets the captions and default term and names the
 * connection's FIELD_XDATE field, while the date handling comes from AbstractDateSearchFilter.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Filter by the document date of the entries.
    /// </summary>
    public class DateSearchFilter : AbstractDateSearchFilter
    {
        public DateSearchFilter()
        {
            Name = Messages.SearchFilter_Date;
            FilterTerm = Messages.SearchFilter_Date_Term;
            FilterType = DirectSearchFilterType.Date;
            DefaultFilterString = Messages.SearchFilter_Date_TermValue;
        }

        protected override string GetDataBaseFieldName(FWConnection ixConnection)
        {
            // Without a connection the field name is empty.
            return ixConnection?.CONST.FIND_DIRECT.FIELD_XDATE ?? String.Empty;
        }
    }
}
