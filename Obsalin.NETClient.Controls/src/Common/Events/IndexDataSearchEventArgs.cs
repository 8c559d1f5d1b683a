/*
 * Carries the index-data search view model with an event; the value is fixed at construction and
 * read-only afterwards.
 */
using System;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Events
{
    public class IndexDataSearchEventArgs : EventArgs
    {
        public IndexDataSearchEventArgs(IndexDataSearchViewModel indexDataSearch)
        {
            IndexDataSearch = indexDataSearch;
        }

        public IndexDataSearchViewModel IndexDataSearch
        {
            get;
        }
    }
}
