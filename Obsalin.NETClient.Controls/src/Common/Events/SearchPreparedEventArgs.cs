/*
 * Event data telling handlers which kind of search was prepared and whether it is shown in the
 * compact view.
 */
using System;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Events
{
    public class SearchPreparedEventArgs : EventArgs
    {
        public SearchPreparedEventArgs(SearchType searchType, bool isCompactView)
        {
            this.SearchType = searchType;
            this.IsCompactView = isCompactView;
        }

        public SearchType SearchType
        {
            get;
            // Setters are protected, so only this class or a subclass can change the values after
            // construction.
            protected set;
        }

        public bool IsCompactView
        {
            get;
            protected set;
        }
    }
}
