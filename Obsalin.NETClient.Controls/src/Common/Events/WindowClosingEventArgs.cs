/*
 * Event data passing the closing window's dialog result on to handlers.
 */
using System;

namespace Obsalin.NETClient.Controls.Common.Events
{
    public class WindowClosingEventArgs : EventArgs
    {
        public WindowClosingEventArgs(bool dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool DialogResult { get; private set; }
    }
}
