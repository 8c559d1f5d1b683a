/*
 * Event data for ecd link events; it carries no values.
 */
namespace Obsalin.NETClient.Common.Helpers.EventArgs
{
    using System;

    public class ECDLinkEventArgs : EventArgs
    {
    }
}
