/*
 * A search filter on the document owner, built on the user search filter base. It sets its own
 * labels and filter type, and queries the fixed field sord.vownerid instead of a connection
 * constant, so the connection argument is not used.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    public class OwnerSearchFilter : AbstractUserSearchFilter
    {
        public OwnerSearchFilter()
        {
            Name = Messages.SearchFilter_Owner;
            FilterType = DirectSearchFilterType.Owner;
            FilterTerm = Messages.SearchFilter_Owner_Term;
            DefaultFilterString = Messages.SearchFilter_Owner_TermValue;
        }

        protected override string GetDataBaseFieldName(FWConnection ixConnection)
        {
            return "sord.vownerid";
        }
    }
}
