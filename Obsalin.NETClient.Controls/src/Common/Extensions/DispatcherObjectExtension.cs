using System;
using System.Windows.Threading;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Extensions
{
    public static class DispatcherObjectExtension
    {
        /// <summary>
        /// Runs the action on the thread of the given object's dispatcher (the UI thread for objects that have none): directly when called there, else synchronously through the dispatcher.
        /// </summary>
        public static void CheckAccess(this object source, Action action)
        {
            if (action == null)
            {
                return;
            }

            var dispatcher = (source as DispatcherObject)?.Dispatcher;
            if (dispatcher == null)
            {
                DispatcherHelper.CheckInvokeOnUI(action);
            }
            else if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }
    }
}
