using System;
using System.Windows.Threading;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Runs actions on the UI thread, whose dispatcher is taken by Initialize (called on that thread).
    /// Without Initialize, or when called on the UI thread, actions run directly.
    /// </summary>
    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; private set; }

        public static void Initialize()
        {
            if (UIDispatcher == null || UIDispatcher.HasShutdownFinished)
            {
                UIDispatcher = Dispatcher.CurrentDispatcher;
            }
        }

        public static void CheckInvokeOnUI(Action action)
        {
            CheckInvokeOnUI(DispatcherPriority.Normal, action);
        }

        public static void CheckInvokeOnUI(DispatcherPriority priority, Action action)
        {
            if (action == null)
            {
                return;
            }

            if (UIDispatcher == null || UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                UIDispatcher.Invoke(priority, action);
            }
        }

        public static void CheckBeginInvokeOnUI(Action action)
        {
            if (action == null)
            {
                return;
            }

            if (UIDispatcher == null || UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                UIDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Processes all pending work items of the current dispatcher with a priority above Background.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }
    }
}
