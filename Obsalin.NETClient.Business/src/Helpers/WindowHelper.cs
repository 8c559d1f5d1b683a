using System;
using System.Windows;
using System.Windows.Threading;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Shows the progress window of a longer action on the UI thread and closes it from the worker,
    /// not before the given time, so that it does not flicker.
    /// </summary>
    public static class WindowHelper
    {
        public static ProgressWindow CreateProgressWindow(string message, IBusinessLayer businessLayer = null)
        {
            Func<ProgressWindow> create = () => new ProgressWindow { Message = message, BusinessLayer = businessLayer };
            var dispatcher = Application.Current?.Dispatcher;
            return dispatcher == null || dispatcher.CheckAccess() ? create() : dispatcher.Invoke(create);
        }

        public static void ShowWindowDialog(Window window)
        {
            if (window == null)
            {
                return;
            }
            window.Dispatcher.Invoke(() =>
            {
                // The worker may have closed the window before it was shown.
                if (!(window.Tag is bool closed && closed))
                {
                    window.ShowDialog();
                }
            });
        }

        public static void CloseWindowAt(Window window, DateTime closeTime)
        {
            if (window == null)
            {
                return;
            }
            var wait = closeTime - DateTime.Now;
            if (wait > TimeSpan.Zero)
            {
                System.Threading.Thread.Sleep(wait);
            }
            window.Dispatcher.BeginInvoke(new Action(() =>
            {
                window.Tag = true;
                if (window.IsVisible)
                {
                    window.Close();
                }
            }), DispatcherPriority.Normal);
        }
    }
}
