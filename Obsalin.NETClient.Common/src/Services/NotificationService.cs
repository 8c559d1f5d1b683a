/*
 * Shows one pop-up notice at a time near the system tray and closes it when a one-shot timer runs
 * out. ShowNotification moves itself onto the control's dispatcher and closes any open notice. It
 * then wraps the control in a Popup placed at the tray location divided by the screen scaling
 * factors, raises a showing event and arms the timer. The timer callback,
 * ResetNotificationCloseTimer and CloseNotification all act on the shared NotificationPopup while
 * holding a lock on the instance. CloseNotification raises a closing event, and a handler that
 * marks it handled keeps the popup open.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using Obsalin.NETClient.Common.Controls;
using Obsalin.NETClient.Common.Controls.UControls;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Exceptions;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using Obsalin.NETClient.Common.Wrapper;

using log4net;

using Point = System.Drawing.Point;

namespace Obsalin.NETClient.Common.Services
{
    public class NotificationService : INotificationService, IDisposable
    {
        /// <summary>
        /// NaN marks the scaling factors as not yet read; GetDeviceCoordinates fetches them once
        /// and reuses them for every later notice.
        /// </summary>
        private double _scalingX = double.NaN;
        private double _scalingY = double.NaN;
        /// <summary>
        /// Holds the last timeout passed to ShowNotification, so ResetNotificationCloseTimer(true)
        /// can restart the full countdown.
        /// </summary>
        private int _timeout;
        private Timer _notificationCloseTimer;

        public NotificationService()
        {
            // The timer is created with no due time, so it stays idle until ShowNotification calls
            // Change.
            _notificationCloseTimer = new Timer(NotificationCloseTimerCallback);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; private set; }

        public void ShowNotification(UIElement notificationControl, int timeout = 4000)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            // These checks run before the dispatcher hop, so bad arguments throw on the caller's
            // own thread.
            if (notificationControl == null)
            {
                throw new ArgumentNullException("notificationControl");
            }

            if (timeout < 500)
            {
                throw new ArgumentOutOfRangeException("timeout", String.Format("Invalid timeout of {0} milliseconds. Timeout must be at least 500 ms", timeout));
            }

            var dispatcher = notificationControl.Dispatcher;
            // From a background thread the call is run again synchronously on the control's
            // dispatcher, and any exception it throws there is caught and thrown again here so the
            // caller still sees it.
            if (!dispatcher.CheckAccess())
            {
                Exception ex = null;

                Action a =
                    delegate
                    {
                        try
                        {
                            ShowNotification(notificationControl, timeout);
                        }
                        catch (Exception e)
                        {
                            ex = e;
                        }
                    };

                dispatcher.Invoke(DispatcherPriority.Normal, a);

                if (ex != null)
                {
                    throw ex;
                }

                return;
            }

            lock (this)
            {
                // Only one notice is kept: any open one is closed before the new popup replaces
                // the reference.
                CloseNotification();
            }

            var popup = new Popup
                        {
                            AllowsTransparency = true,
                            Placement = PlacementMode.AbsolutePoint,
                            StaysOpen = true,
                            Child = notificationControl
                        };

            var location = WindowsApi.GetTrayLocation();

            // correction of coordinates
            location = GetDeviceCoordinates(location);

            // Example: tray point (2880, 1620) at scaling 1.5 becomes (1920, 1080), and the popup
            // is then placed at (1919, 1079).
            popup.HorizontalOffset = location.X - 1;
            popup.VerticalOffset = location.Y - 1;
            lock (this)
            {
                NotificationPopup = popup;
            }

            // Raised before the popup opens, with the service as the event source.
            var routedEventArgs = new RoutedEventArgs(Controls.AttachedEvents.NotificationRoutedAttachedEvents.NotificationShowingEvent, this);
            notificationControl.RaiseEvent(routedEventArgs);

            _timeout = timeout;
            popup.IsOpen = true;
            // Period Infinite makes the timer fire once, timeout ms from now; the null-conditional
            // skips a timer already cleared by Dispose.
            _notificationCloseTimer?.Change(timeout, Timeout.Infinite);
        }

        public void ShowNotificationText(string text, int timeout = 4000)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (String.IsNullOrEmpty(text))
            {
                throw new ArgumentException("Text is null or empty.", "text");
            }

            if (timeout < 500)
            {
                throw new ArgumentOutOfRangeException("timeout", String.Format("Invalid timeout of {0} milliseconds. Timeout must be at least 500 ms", timeout));
            }
            
            // Unlike ShowNotification, failures while building or showing the control are logged
            // and not thrown to the caller.
            DispatcherHelper.CheckInvokeOnUI(
                delegate
                {
                    try
                    {
                        var notificationControl
                            = new NotificationControl
                              {
                                  Message = text,
                              };

                        ShowNotification(notificationControl, timeout);
                    }
                    catch (Exception ex)
                    {
                        this.LogError(FormattableStringFactory.Create("An error occured while showing notification text '{0}'. ", text), ex);
                    }
                });
        }

        /// <summary>
        /// Passing false stops the countdown, so the notice stays open until it is closed or reset
        /// again; passing true restarts it with the full last timeout from now, not with the time
        /// that was left.
        /// </summary>
        public void ResetNotificationCloseTimer(bool toLastTime = false)
        {
            if (IsDisposed)
            {
                return;
            }

            lock (this)
            {
                _notificationCloseTimer.Change(toLastTime ? _timeout : Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void CloseNotification()
        {
            if (IsDisposed || NotificationPopup == null)
            {
                return;
            }

            var dispatcher = NotificationPopup.Dispatcher;
            // Same marshalling as ShowNotification: the close runs synchronously on the popup's
            // dispatcher and its exception is thrown again on the calling thread.
            if (!dispatcher.CheckAccess())
            {
                Exception ex = null;

                Action a =
                    delegate
                    {
                        try
                        {
                            CloseNotification();
                        }
                        catch (Exception e)
                        {
                            ex = e;
                        }
                    };

                dispatcher.Invoke(DispatcherPriority.Normal, a);

                if (ex != null)
                {
                    throw ex;
                }

                return;
            }

            lock (this)
            {
                // Stops the countdown so it cannot fire again for this notice.
                _notificationCloseTimer.Change(Timeout.Infinite, Timeout.Infinite);

                var notificationPopup = NotificationPopup;
                if (notificationPopup != null)
                {
                    var control = notificationPopup.Child;
                    var routedEventArgs = new RoutedEventArgs(Controls.AttachedEvents.NotificationRoutedAttachedEvents.NotificationClosingEvent, this);
                    control.RaiseEvent(routedEventArgs);

                    // If a handler marks the closing event handled, the popup stays open with its
                    // child attached, but the reference is still cleared, so the service no longer
                    // tracks or closes it.
                    if (routedEventArgs.Handled != true)
                    {
                        notificationPopup.IsOpen = false;
                        notificationPopup.Child = null;
                    }

                    NotificationPopup = null;
                }
            }
        }

        private Popup NotificationPopup { get; set; }

        private Point GetDeviceCoordinates(Point point)
        {
            if (double.IsNaN(_scalingX) || double.IsNaN(_scalingY))
            {
                var factors = WindowsApi.GetScalingFactors();
                _scalingX = factors.Item1;
                _scalingY = factors.Item2;
            }

            // Factors near 1 skip the conversion; otherwise each coordinate is divided and
            // truncated, e.g. 1001 / 1.25 = 800.8, which gives 800.
            if (Math.Abs(_scalingX - 1d) < 0.0000001 && Math.Abs(_scalingY - 1d) < 0.0000001)
            {
                return point;
            }

            return new Point
                   {
                       X = (int)(point.X / _scalingX),
                       Y = (int)(point.Y / _scalingY)
                   };
        }

        private void NotificationCloseTimerCallback(object state)
        {
            // Runs on a thread-pool thread; it reads the popup once and closes it synchronously
            // through that popup's dispatcher, and logs any failure at debug level because no
            // caller could catch it here.
            if (IsDisposed)
            {
                return;
            }

            Action action = delegate
                            {
                                try
                                {
                                    CloseNotification();
                                }
                                catch (Exception ex)
                                {
                                    this.LogDebug("An error occured while closing notification popup.", ex);
                                }
                            };

            var notificationPopup = NotificationPopup;
            if (notificationPopup == null)
            {
                return;
            }

            notificationPopup.Dispatcher.Invoke(action);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (!IsDisposed)
            {
                // Only managed disposal releases the timer; IsDisposed is set either way, so the
                // show methods then throw and the close and reset methods return at once.
                if (isDisposing)
                {
                    CloseNotification();
                    _notificationCloseTimer.Dispose();
                    _notificationCloseTimer = null;
                }

                IsDisposed = true;
            }
        }
    }
}
