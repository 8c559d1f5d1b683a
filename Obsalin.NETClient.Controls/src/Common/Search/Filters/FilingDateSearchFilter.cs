/*
 * A date search filter for the filing date. It sets its display name, term, type and default text,
 * and names the index server's filing-date field. Everything else is inherited from
 * AbstractDateSearchFilter.
 */
using System;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    public class FilingDateSearchFilter : AbstractDateSearchFilter
    {
        public FilingDateSearchFilter()
        {
            Name = Messages.SearchFilter_FilingDate;
            FilterTerm = Messages.SearchFilter_FilingDate_Term;
            FilterType = DirectSearchFilterType.FilingDate;
            DefaultFilterString = Messages.SearchFilter_FilingDate_TermValue;
        }

        protected override string GetDataBaseFieldName(FWConnection ixConnection)
        {
            // A null connection gives an empty field name instead of throwing.
            return ixConnection?.CONST.FIND_DIRECT.FIELD_IDATE ?? String.Empty;
        }
    }
}
