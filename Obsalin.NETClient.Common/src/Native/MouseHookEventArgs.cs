/*
 * Event data for a mouse hook event; it adds no values to EventArgs.
 */
using System;

namespace Obsalin.NETClient.Common.Native
{
    public class MouseHookEventArgs : EventArgs
    {
    }
}
