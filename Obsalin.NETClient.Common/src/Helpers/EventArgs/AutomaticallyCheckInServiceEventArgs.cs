/*
 * Event data that carries the document that was checked in. The parameterless constructor leaves
 * CheckedInDocument null.
 */
namespace Obsalin.NETClient.Common.Helpers.EventArgs
{
    using Common.IndexServerFW.Content;
    using System;

    public class AutomaticallyCheckInServiceEventArgs : EventArgs
    {
        public AutomaticallyCheckInServiceEventArgs() { }

        public AutomaticallyCheckInServiceEventArgs(FWDocument checkedInDocument) {
            CheckedInDocument = checkedInDocument;
        }

        /// <summary>
        /// Derived classes may replace the document after construction.
        /// </summary>
        public FWDocument CheckedInDocument { get; protected set; }
    }
}
