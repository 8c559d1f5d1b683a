using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Exceptions
{
    /// <summary>
    /// Thrown when the value a user entered for a search filter can not be turned into a query.
    /// </summary>
    public class SearchFilterValueNotValidException : Exception
    {
        public SearchFilterValueNotValidException(DirectSearchFilterType filterType, string filterTerm, string filterValue)
            : base(string.Format(Messages.SearchFilterValueNotValid, filterTerm, filterValue))
        {
            FilterType = filterType;
            FilterTerm = filterTerm;
            FilterValue = filterValue;
        }

        public DirectSearchFilterType FilterType { get; private set; }

        public string FilterTerm { get; private set; }

        public string FilterValue { get; private set; }
    }
}
