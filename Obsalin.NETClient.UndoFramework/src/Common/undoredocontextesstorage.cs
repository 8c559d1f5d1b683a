/*
 * Keeps registered undo/redo contexts keyed by Guid and tracks which one has focus by listening to
 * each context's GotFocus and LostFocus events. Register and UnRegister add or drop a context and
 * hook or unhook those handlers; the handlers and Register update ActuallyFocusedContext, which
 * raises PropertyChanged when the reference changes. Every member takes the same lock through
 * Monitor.Enter with a lockTaken flag. Dispose unhooks every context and empties the store;
 * afterwards Contextes returns null and Register, UnRegister and GetContext throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Obsalin.NETClient.UndoFramework.Common.Events;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.UndoFramework.Common
{
    public class UndoRedoContextesStorage : IUndoRedoContextesStorage
    {
        #region Fields

        private bool _isDisposed;

        /// <summary>
        /// Focused context or null; Register, UnRegister and LostFocus compare it by Guid, not
        /// reference, so a re-registered instance with the same Guid still counts as focused.
        /// </summary>
        private IUndoRedoContext _actuallyFocusedContext;

        /// <summary>
        /// One entry per Guid; registering another instance with a known Guid replaces the stored
        /// one.
        /// </summary>
        private Dictionary<Guid, IUndoRedoContext> _contextes;

        #endregion

        #region Constructor

        public UndoRedoContextesStorage()
        {
            _contextes = new Dictionary<Guid, IUndoRedoContext>();
        }

        #endregion

        #region IUndoRedoContextesStorage Members

        #region Events

        public event EventHandler<UndoRedoContextEventArgs> FocusedUndoRedoContextChanged;

        #endregion

        #region Properties

        public bool IsDisposed
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    // The lockTaken form of Monitor.Enter lets the finally release the lock only
                    // if Enter actually acquired it; the same pattern guards every member below.
                    System.Threading.Monitor.Enter(locker, ref lockTaken);
                    return _isDisposed;
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(locker);
                    }
                }
            }
            private set
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(locker, ref lockTaken);
                    _isDisposed = value;
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(locker);
                    }
                }
            }
        }

        public IUndoRedoContext ActuallyFocusedContext
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(locker, ref lockTaken);
                    return _actuallyFocusedContext;
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(locker);
                    }
                }
            }
            private set
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(locker, ref lockTaken);

                    // Compared by reference, so swapping in a new instance with the same Guid
                    // still raises PropertyChanged; the event fires while the lock is held.
                    if (!Object.ReferenceEquals(_actuallyFocusedContext, value))
                    {
                        _actuallyFocusedContext = value;
                        this.OnPropertyChanged("ActuallyFocusedContext");
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(locker);
                    }
                }
            }
        }

        public IReadOnlyCollection<IUndoRedoContext> Contextes
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(locker, ref lockTaken);

                    // After Dispose _contextes is null, so the getter returns null instead of
                    // throwing.
                    if (_isDisposed)
                    {
                        return null;
                    }

                    // Returns a copy of the values, so later Register or UnRegister calls do not
                    // change a collection a caller already holds; order follows the dictionary and
                    // is not guaranteed.
                    return new System.Collections.ObjectModel.ReadOnlyCollection<IUndoRedoContext>(_contextes.Values.ToList());
                }
                finally
                {
                    if (lockTaken)
                    {
                        System.Threading.Monitor.Exit(locker);
                    }
                }
            }
        }

        #endregion

        #region Methods

        #region Register

        /// <summary>
        /// Registers a given context instance.
        /// </summary>
        /// <param name="context">Context to register.</param>
        public void Register(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(locker, ref lockTaken);

                if (_isDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().FullName);
                }

                bool stateChange = false;

                // For a known Guid, the old instance's focus handlers are removed so it no longer
                // drives focus; the new instance then takes its slot and, if the old one was
                // focused, its place as the focused context.
                if (_contextes.ContainsKey(context.Guid))
                {
                    if (_contextes[context.Guid] != null)
                    {
                        _contextes[context.Guid].GotFocus -= this.UndoRedoContext_GotFocus;
                        _contextes[context.Guid].LostFocus -= this.UndoRedoContext_LostFocus;
                    }

                    _contextes[context.Guid] = context;

                    if (this.ActuallyFocusedContext != null && this.ActuallyFocusedContext.Guid == context.Guid)
                    {
                        this.ActuallyFocusedContext = context;
                    }
                }
                else
                {
                    _contextes.Add(context.Guid, context);
                }

                // Raised for both additions and replacements.
                this.OnPropertyChanged("Contextes");

                if (context.IsFocused)
                {
                    // The change is judged by Guid: re-registering a focused context under the
                    // same Guid updates the reference but raises no FocusedUndoRedoContextChanged,
                    // while a newly focused Guid does. A context registered without focus leaves
                    // the current focus as it is.
                    stateChange = (this.ActuallyFocusedContext == null) || (this.ActuallyFocusedContext.Guid != context.Guid);

                    this.ActuallyFocusedContext = context;

                    if (stateChange)
                    {
                        this.OnFocusedUndoRedoContextChanged(new UndoRedoContextEventArgs(context));
                    }
                }

                // Removing before adding keeps one subscription per handler when the same instance
                // is registered twice.
                context.GotFocus -= this.UndoRedoContext_GotFocus;
                context.GotFocus += this.UndoRedoContext_GotFocus;

                context.LostFocus -= this.UndoRedoContext_LostFocus;
                context.LostFocus += this.UndoRedoContext_LostFocus;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(locker);
                }
            }
        }

        #endregion

        #region UnRegister

        /// <summary>
        /// Unregisteres a given context instance.
        /// </summary>
        /// <param name="context">Context to registered.</param>
        public void UnRegister(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(locker, ref lockTaken);

                if (_isDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().FullName);
                }

                // Handlers are removed from the given instance even if its Guid is not stored, or
                // is stored with another instance.
                context.GotFocus -= this.UndoRedoContext_GotFocus;
                context.LostFocus -= this.UndoRedoContext_LostFocus;

                if (_contextes.ContainsKey(context.Guid))
                {
                    _contextes.Remove(context.Guid);
                    this.OnPropertyChanged("Contextes");
                }

                // Matched by Guid, so unregistering any instance carrying the focused context's
                // Guid clears focus; FocusedUndoRedoContextChanged is not raised for this.
                if (this.ActuallyFocusedContext != null && this.ActuallyFocusedContext.Guid == context.Guid)
                {
                    // currently no other context could be focused
                    this.ActuallyFocusedContext = null;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(locker);
                }
            }
        }

        #endregion

        #region GetContext

        /// <summary>
        /// Gets an undo/redo context by a given guid.
        /// </summary>
        /// <param name="contextGuid">Guid of the wanted undo/redo context.</param>
        /// <returns>Wanted undo/redo context instance or null if the requested context isn't registered.</returns>
        public IUndoRedoContext GetContext(Guid contextGuid)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            IUndoRedoContext result = null;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(locker, ref lockTaken);

                if (_isDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().FullName);
                }

                // Unknown Guids yield null rather than an exception.
                if (_contextes.ContainsKey(contextGuid))
                {
                    result = _contextes[contextGuid];
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(locker);
                }
            }

            return result;
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Invokes the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property, which changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region OnFocusedUndoRedoContextChanged

        /// <summary>
        /// Invokes the FocusedUndoRedoContextChanged event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected virtual void OnFocusedUndoRedoContextChanged(UndoRedoContextEventArgs e)
        {
            EventHandler<UndoRedoContextEventArgs> handler = this.FocusedUndoRedoContextChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region UndoRedoContext_LostFocus

        /// <summary>
        /// Handles the LostFocus event of the UndoRedoContext control.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data for the event.</param>
        protected virtual void UndoRedoContext_LostFocus(object sender, UndoRedoContextEventArgs e)
        {
            // Clears focus only when the context losing it is the one recorded; e.g. if A loses
            // focus after B's GotFocus has already set B, A's LostFocus leaves B in place.
            if (this.ActuallyFocusedContext != null && this.ActuallyFocusedContext.Guid == e.Context.Guid)
            {
                // currently no other context could be focused
                this.ActuallyFocusedContext = null;
            }
        }

        #endregion

        #region UndoRedoContext_GotFocus

        /// <summary>
        /// Handles the GotFocus event of the UndoRedoContext control.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event data for the event.</param>
        protected virtual void UndoRedoContext_GotFocus(object sender, UndoRedoContextEventArgs e)
        {
            // Sets focus from any subscribed context unconditionally; only the setter's
            // PropertyChanged reports it, since FocusedUndoRedoContextChanged is raised only by
            // Register.
            this.ActuallyFocusedContext = e.Context;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases used resources.
        /// </summary>
        public void Dispose()
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(locker, ref lockTaken);

                // Runs under the lock, so Register, UnRegister and the focus handlers cannot
                // change the store while it is emptied.
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(locker);
                }
            }
        }

        /// <summary>
        /// Performs the work of releasing used resources.
        /// </summary>
        /// <param name="isDisposing"><see cref="System.Boolean"/> to check wether the Dispose() has called the method. If this flag is set FALSE the destructor has called the Dispose.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // A second Dispose skips the cleanup, since the flag is already set and _contextes is
            // null.
            if (isDisposing && !_isDisposed)
            {
                if (_contextes != null)
                {
                    foreach (IUndoRedoContext context in _contextes.Values)
                    {
                        if (context != null)
                        {
                            // A new delegate over the same target and method equals the subscribed
                            // one, so this unhooks the handlers Register added.
                            context.GotFocus -= new EventHandler<UndoRedoContextEventArgs>(this.UndoRedoContext_GotFocus);
                            context.LostFocus -= new EventHandler<UndoRedoContextEventArgs>(this.UndoRedoContext_LostFocus);
                        }
                    }

                    _contextes.Clear();
                }

                _actuallyFocusedContext = null;
                // Null afterwards; Contextes checks _isDisposed first, and Register, UnRegister
                // and GetContext check the flag again under the lock and throw before touching it.
                _contextes = null;
            }

            _isDisposed = true;
        }

        #endregion

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property of the instance was changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Protected so subclasses can share this lock; IsDisposed and ActuallyFocusedContext take
        /// it too, which works inside Register and Dispose because Monitor locks are re-entrant.
        /// </summary>
        protected object locker = new object();

        #endregion
    }
}
