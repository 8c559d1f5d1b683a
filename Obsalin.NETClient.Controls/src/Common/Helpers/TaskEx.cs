/*
 * Builds awaitables that move the rest of an async method onto a chosen synchronization context: a
 * WPF dispatcher, any given context, or a plain background context.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Controls.Common.Helpers.Threading;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    public static class TaskEx
    {
        public static SwitchContextAwaitable SwitchTo([NotNull] Dispatcher dispatcher,
            DispatcherPriority priority = DispatcherPriority.Normal)
        {
            if (dispatcher == null)
            {
                throw new ArgumentNullException("dispatcher");
            }

            // When the caller is already on the dispatcher's thread, a null context is passed
            // instead of posting through the dispatcher.
            if (dispatcher.CheckAccess())
            {
                return new SwitchContextAwaitable(null);
            }
            return SwitchTo(new DispatcherSynchronizationContext(dispatcher, priority));
        }

        public static SwitchContextAwaitable SwitchTo([NotNull] SynchronizationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            return new SwitchContextAwaitable(context);
        }

        public static SwitchContextAwaitable SwitchToBackground()
        {
            // Uses a new base SynchronizationContext, whose Post queues work to the thread pool.
            return new SwitchContextAwaitable(new SynchronizationContext());
        }
    }
}
