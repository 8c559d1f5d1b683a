/*
 * Carries the direct-search view model with an event, so handlers get the search the sender
 * prepared.
 */
using System;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Events
{
    public class DirectSearchEventArgs : EventArgs
    {
        public DirectSearchEventArgs(DirectSearchViewModel directSearch)
        {
            DirectSearch = directSearch;
        }

        public DirectSearchViewModel DirectSearch
        {
            get;
        }
    }
}
