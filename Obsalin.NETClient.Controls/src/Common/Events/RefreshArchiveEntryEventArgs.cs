/*
 * Event data naming the archive entry to refresh by its id, and whether its children should be
 * refreshed as well.
 */
using System;

namespace Obsalin.NETClient.Controls.Common.Events
{
    public class RefreshArchiveEntryEventArgs : EventArgs
    {
        public RefreshArchiveEntryEventArgs(int id, bool refreshChildren)
        {
            Id = id;
            RefreshChildren = refreshChildren;
        }

        public int Id
        {
            get;
        }

        public bool RefreshChildren
        {
            get;
        }
    }
}
