/*
 * Carries an action, and the outcome of running it, to event handlers. The one-argument
 * constructor reports success with no exception.
 */
using System;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.UndoFramework.Common
{
    public class ActionEventArgs : EventArgs
    {
        public ActionEventArgs(IAction action)
            : this(action, true, null)
        {
        }

        /// <summary>
        /// Success and Exception are stored as given. Nothing ties an exception to a false success.
        /// </summary>
        public ActionEventArgs(IAction action, bool success, Exception exception)
        {
            this.Action = action;
            this.Success = success;
            this.Exception = exception;
        }

        public IAction Action { get; private set; }

        public bool Success { get; private set; }

        public Exception Exception { get; private set; }
    }
}
