/*
 * Event data naming the option concerned; it is set once at construction and is not checked for
 * null.
 */
namespace Obsalin.NETClient.Common.Helpers.EventArgs
{
    using System;
    using Common.Interfaces.Options;

    public class OptionEventArgs : EventArgs
    {
        public OptionEventArgs(IOption option)
        {
            Option = option;
        }

        public IOption Option { get; private set; }
    }
}
