using System.Windows;

namespace Obsalin.NETClient.Common.Controls.AttachedEvents
{
    public static class NotificationRoutedAttachedEvents
    {
        /// <summary>
        /// Raised on the notification control before its notification is shown.
        /// </summary>
        public static readonly RoutedEvent NotificationShowingEvent =
            EventManager.RegisterRoutedEvent("NotificationShowing", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NotificationRoutedAttachedEvents));

        /// <summary>
        /// Raised on the notification control before its notification is closed; handling it keeps the notification open.
        /// </summary>
        public static readonly RoutedEvent NotificationClosingEvent =
            EventManager.RegisterRoutedEvent("NotificationClosing", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NotificationRoutedAttachedEvents));
    }
}
