using System;
using System.Windows.Threading;

namespace Obsalin.NETClient.Workflows.Extensions
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action at once on the dispatcher's thread, else invokes it there and waits.
        /// </summary>
        public static void CheckInvoke( this Dispatcher dispatcher, Action action )
        {
            if ( dispatcher == null || action == null )
                return;

            if ( dispatcher.CheckAccess() )
                action();
            else
                dispatcher.Invoke( action );
        }
    }
}
