using System;
using System.Windows;

namespace Obsalin.NETClient.Common.Interfaces.Common.Services
{
   public interface INotificationService : IDisposable
   {
      bool IsDisposed { get; }

      /// <summary>
      /// Shows the notification text.
      /// </summary>
      /// <param name="text">The text to show.</param>
      /// <param name="timeout">The time in ms the notification will be shown.</param>
      void ShowNotificationText(string text, int timeout = 4000);

      /// <summary>
      /// Shows the notification UI element.
      /// </summary>
      /// <param name="notificationControl">The notification control.</param>
      /// <param name="timeout">The time in ms the notification will be shown.</param>
      void ShowNotification(UIElement notificationControl, int timeout = 4000);

      /// <summary>
      /// Resets the notification close timer.
      /// </summary>
      /// <param name="toLastTime">if set to <c>true</c> [to last time].</param>
      void ResetNotificationCloseTimer(bool toLastTime = false);

      /// <summary>
      /// Closes the notification.
      /// </summary>
      void CloseNotification();
   }
}
