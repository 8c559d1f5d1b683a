/*
 * Base for monitors that watch one UI control and record its changes as undoable actions in a
 * shared actions history. The constructor checks and stores the history and context, then
 * subscribes to the history's four undo/redo start and done events. The handlers for those events
 * keep a flag and the current action, so subclasses can tell whether a change comes from an undo
 * or redo. Subclasses attach to a control in Monitor and detach in Dispose(bool), which the public
 * Dispose reaches through InternalDispose after the history events are unsubscribed. CheckAccess
 * runs work on the dispatcher thread that owns this DependencyObject.
 */
using System;
using Obsalin.NETClient.UndoFramework.Interfaces;
using System.ComponentModel;
using Obsalin.NETClient.UndoFramework.Common;
using System.Windows.Threading;
using System.Threading;
using System.Windows;
using Obsalin.NETClient.UndoFramework.Common.Events;

namespace Obsalin.NETClient.UndoFramework.Monitors
{
    /// <summary>
    /// Abstract undoRedo monitor base class
    /// </summary>
    public abstract class ControlBaseUndoRedoMonitor : DependencyObject, INotifyPropertyChanged, IDisposable
    {
        #region Protected fields

        /// <summary>
        /// Backing field of UndoRedoActionsHistory; InternalDispose sets it to null.
        /// </summary>
        protected IUndoRedoActionsHistory undoRedoActionsHistory;

        /// <summary>
        /// Backing field of MonitoringUndoRedoContext; InternalDispose also sets it to null.
        /// </summary>
        protected IUndoRedoContext monitoringUndoRedoContext;

        /// <summary>
        /// Backing field of Control; typed as object, so subclasses cast it to the control type
        /// their Monitor accepts.
        /// </summary>
        protected object monitoringControl;

        #endregion

        #region Abstract methods

        /// <summary>
        /// Starts specific undoRedo monitor defined method. Supposed to be realized in inherited class.
        /// </summary>
        /// <param name="control"></param>
        public abstract void Monitor(object control);

        /// <summary>
        /// Called by InternalDispose only on the first disposal, after the history events are
        /// unsubscribed and the history and context are set to null; subclasses detach from their
        /// control here.
        /// </summary>
        protected abstract void Dispose(bool isDisposing);

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlBaseUndoRedoMonitor" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="undoRedoActionsHistory">The undoRedo actions history.</param>
        /// <exception cref="System.ArgumentNullException">undoRedoActionsHistory or context is null</exception>
        public ControlBaseUndoRedoMonitor(IUndoRedoContext context, IUndoRedoActionsHistory undoRedoActionsHistory)
        {
            // Both arguments are checked before any state is set, so a failed construction leaves
            // no subscription on the history.
            if (undoRedoActionsHistory == null)
            {
                throw new ArgumentNullException("undoRedoActionsHistory");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Monitoring starts enabled; subclasses read this flag before recording, so clearing
            // it pauses recording without detaching from the control.
            IsMonitoringEnabled = true;
            UndoRedoActionsHistory = undoRedoActionsHistory;
            MonitoringUndoRedoContext = context;

            // The history keeps a reference to this monitor through these handlers until Dispose
            // unsubscribes them. The handlers only set IsActionUndoingRedoing and
            // ActuallyUndoingRedoingAction.
            UndoRedoActionsHistory.UndoingAction += new EventHandler<ActionEventArgs>(UndoRedoActionsHistory_UndoingAction);
            UndoRedoActionsHistory.UndoingActionDone += new EventHandler<ActionEventArgs>(UndoRedoActionsHistory_UndoingActionDone);
            UndoRedoActionsHistory.RedoingAction += new EventHandler<ActionEventArgs>(UndoRedoActionsHistory_RedoingAction);
            UndoRedoActionsHistory.RedoingActionDone += new EventHandler<ActionEventArgs>(UndoRedoActionsHistory_RedoingActionDone);
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // InternalDispose checks IsDisposed, so a second Dispose call skips the cleanup.
            InternalDispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether monitoring on this instance is enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if monitoring is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsMonitoringEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the undoRedo context under monitoring.
        /// </summary>
        /// <value>
        /// The undoRedo context under monitoring.
        /// </value>
        public IUndoRedoContext MonitoringUndoRedoContext
        {
            get
            {
                return monitoringUndoRedoContext;
            }
            // PropertyChanged is raised only when the reference differs, so assigning the same
            // context again raises nothing.
            protected set
            {
                // Reference check
                if (monitoringUndoRedoContext != value)
                {
                    monitoringUndoRedoContext = value;
                    OnPropertyChanged("MonitoringUndoRedoContext");
                }
            }
        }

        /// <summary>
        /// Gets or sets the recorded undoRedo actions history.
        /// </summary>
        /// <value>
        /// The undoRedo actions history.
        /// </value>
        public IUndoRedoActionsHistory UndoRedoActionsHistory
        {
            get
            {
                return undoRedoActionsHistory;
            }
            protected set
            {
                // Reference check
                if (undoRedoActionsHistory != value)
                {
                    undoRedoActionsHistory = value;
                    OnPropertyChanged("UndoRedoActionsHistory");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether some undoRedo action is actually redoing or undoing.
        /// </summary>
        /// <value>
        /// <c>true</c> if some undoRedo action is actually redoing or undoing; otherwise, <c>false</c>.
        /// </value>
        public bool IsActionUndoingRedoing
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets actually undoing or redoing action.
        /// </summary>
        /// <value>
        /// The actually undoing or redoing action.
        /// </value>
        public IAction ActuallyUndoingRedoingAction
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether some undoRedo action is actually redoing or undoing in monitoring undoRedo context (MonitoringUndoRedoContext).
        /// </summary>
        /// <value>
        /// <c>true</c> if some undoRedo action is actually redoing or undoing in monitoring undoRedo context; otherwise, <c>false</c>.
        /// </value>
        public bool IsActionUndoingRedoingInMonitoringContext
        {
            get
            {
                // The && short-circuits, so ActuallyUndoingRedoingAction, which is null outside an
                // undo or redo, is dereferenced only while the flag is set. Example: during an
                // undo of an action bound to another context this returns false, so this monitor
                // does not treat that undo as one in its own context.
                return IsActionUndoingRedoing && ActuallyUndoingRedoingAction.IsBoundToContext(MonitoringUndoRedoContext);
            }
        }

        /// <summary>
        /// Gets or sets control.
        /// </summary>
        /// <value>
        /// Control.
        /// </value>
        public object Control
        {
            get
            {
                return monitoringControl;
            }
            protected set
            {
                // This is a reference comparison, so reassigning the same control raises no
                // PropertyChanged.
                if (monitoringControl != value)
                {
                    monitoringControl = value;
                    OnPropertyChanged("Control");
                }
            }
        }

        #region Protected methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Checks access permissions to the given action and realize that action (if access is granted).
        /// </summary>
        /// <param name="action">The action.</param>
        protected virtual void CheckAccess(Action action)
        {
            // A null action is ignored rather than rejected.
            if (action == null)
            {
                return;
            }
            // If underlying object is accessed form another thread - UI thread dispatch will be performed
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                // Already on the dispatcher thread, so the action runs inline.
                action();
            }
            else
            {
                // Dispatcher.Invoke blocks the calling thread until the action has run on the
                // dispatcher thread, so its effects are visible when CheckAccess returns.
                Dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }

        #endregion

        #region Private methods

        private void InternalDispose(bool isDisposing)
        {
            // The cleanup runs only when isDisposing is true and this is the first disposal;
            // IsDisposed is set afterwards in either case.
            if (isDisposing && !IsDisposed)
            {
                if (UndoRedoActionsHistory != null)
                {
                    UndoRedoActionsHistory.UndoingAction -= UndoRedoActionsHistory_UndoingAction;
                    UndoRedoActionsHistory.UndoingActionDone -= UndoRedoActionsHistory_UndoingActionDone;
                    UndoRedoActionsHistory.RedoingAction -= UndoRedoActionsHistory_RedoingAction;
                    UndoRedoActionsHistory.RedoingActionDone -= UndoRedoActionsHistory_RedoingActionDone;
                }

                // These are cleared before the subclass Dispose runs, so subclass cleanup cannot
                // reach the history or context.
                UndoRedoActionsHistory = null;
                MonitoringUndoRedoContext = null;
                // IsDisposed is still false here, so a subclass guard on !IsDisposed lets its
                // cleanup run.
                Dispose(isDisposing);
            }
            IsDisposed = true;
        }

        #region UndoRedoActionsHistory event handlers

        /// <summary>
        /// Handles the UndoingAction event of the UndoRedoActionsHistory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">ActionEventArgs.</param>
        private void UndoRedoActionsHistory_UndoingAction(object sender, ActionEventArgs e)
        {
            // Undo and redo share one flag and one action slot rather than a counter, so any done
            // event clears both.
            IsActionUndoingRedoing = true;
            ActuallyUndoingRedoingAction = e.Action;
        }

        /// <summary>
        /// Handles the UndoingActionDone event of the UndoRedoActionsHistory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">ActionEventArgs.</param>
        private void UndoRedoActionsHistory_UndoingActionDone(object sender, ActionEventArgs e)
        {
            // Clearing the action keeps IsActionUndoingRedoingInMonitoringContext false until the
            // next undo or redo starts.
            IsActionUndoingRedoing = false;
            ActuallyUndoingRedoingAction = null;
        }

        /// <summary>
        /// Handles the RedoingAction event of the UndoRedoActionsHistory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">ActionEventArgs.</param>
        private void UndoRedoActionsHistory_RedoingAction(object sender, ActionEventArgs e)
        {
            // Same state as an undo start, so subclasses treat undo and redo alike.
            IsActionUndoingRedoing = true;
            ActuallyUndoingRedoingAction = e.Action;
        }

        /// <summary>
        /// Handles the RedoingActionDone event of the UndoRedoActionsHistory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">ActionEventArgs.</param>
        private void UndoRedoActionsHistory_RedoingActionDone(object sender, ActionEventArgs e)
        {
            // Mirrors the undo done handler.
            IsActionUndoingRedoing = false;
            ActuallyUndoingRedoingAction = null;
        }

        #endregion

        #endregion
    }
}
