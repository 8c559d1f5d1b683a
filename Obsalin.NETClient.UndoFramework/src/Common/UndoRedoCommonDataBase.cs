/*
 * Owns the shared undo/redo state: an actions history and a contexts storage, both created by
 * Initialize and disposed by Dispose. Both properties are null until Initialize runs and null
 * again after Dispose. After Dispose, Initialize throws ObjectDisposedException. One lock object
 * guards the flags and the create and dispose steps. Because Monitor is reentrant, the property
 * setters can take the lock again while Dispose or Initialize already hold it.
 */
using System;
using System.Threading;
using System.ComponentModel;
using Obsalin.NETClient.UndoFramework.Interfaces;
using Obsalin.NETClient.UndoFramework;

namespace Obsalin.NETClient.UndoFramework.Common
{
    /// <summary>
    /// Handles undoRedo framework common functionalities like actions recording, other undoRedo functionalities.
    /// </summary>
    public class UndoRedoCommonDataBase : IDisposable, INotifyPropertyChanged
    {


        #region Private fields

        /// <summary>
        /// Read and written only under locker, through IsDisposed.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Read and written only under locker, through IsInitialized.
        /// </summary>
        private bool _isInitialized;

        #endregion

        #region Protected fields

        /// <summary>
        /// The single lock for all state in this class; it is protected, so subclasses can lock on
        /// it to join the same critical sections.
        /// </summary>
        protected object locker = new object();

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedoCommonDataBase"/> class.
        /// </summary>
        public UndoRedoCommonDataBase()
        { }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Dispose(true) runs while the lock is held, so it cannot interleave with
                // Initialize on another thread.
                Monitor.Enter(locker);
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                Monitor.Exit(locker);
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsDisposed
        {
            get
            {
                try
                {
                    // Taking the lock for a single read gives a value that is current with respect
                    // to the last locked write.
                    Monitor.Enter(locker);
                    return _isDisposed;
                }
                finally
                {
                    Monitor.Exit(locker);
                }
            }
            private set
            {
                try
                {
                    Monitor.Enter(locker);
                    _isDisposed = value;
                }
                finally
                {
                    Monitor.Exit(locker);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public bool IsInitialized
        {
            get
            {
                try
                {
                    Monitor.Enter(locker);
                    return _isInitialized;
                }
                finally
                {
                    Monitor.Exit(locker);
                }
            }
            private set
            {
                try
                {
                    Monitor.Enter(locker);
                    _isInitialized = value;
                }
                finally
                {
                    Monitor.Exit(locker);
                }
            }
        }

        /// <summary>
        /// Gets the recorded undoRedo actions history.
        /// </summary>
        /// <value>
        /// The undoRedo actions history.
        /// </value>
        public IUndoRedoActionsHistory UndoRedoActionsHistory
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the undoRedo contextes storage.
        /// </summary>
        /// <value>
        /// The undoRedo contextes storage.
        /// </value>
        public IUndoRedoContextesStorage UndoRedoContextesStorage
        {
            get;
            private set;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">Cannot initialize disposed instance.</exception>
        /// <exception cref="System.InvalidOperationException">Undo redo common data base is already initialized., Storage for undoRedo contextes is already initialized.</exception>
        public void Initialize()
        {
            // These are quick checks outside the lock. Both checks are repeated under the lock
            // because another thread can finish Initialize or Dispose between the two checks.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }
            if (IsInitialized)
            {
                throw new InvalidOperationException("Undo redo common data base is already initialized.");
            }

            try
            {
                Monitor.Enter(locker);

                if (IsDisposed)
                {
                    throw new ObjectDisposedException(this.GetType().FullName);
                }
                if (IsInitialized)
                {
                    throw new InvalidOperationException("Undo redo common data base is already initialized.");
                }

                // Fresh instances are created, so references obtained before a Dispose still point
                // to the old, disposed instances.
                UndoRedoActionsHistory = new UndoRedoActionsHistory();
                UndoRedoContextesStorage = new UndoRedoContextesStorage();

                // The flag is set last, so if either constructor throws, the instance stays
                // uninitialized.
                IsInitialized = true;
            }
            finally
            {
                Monitor.Exit(locker);
            }
        }

        #endregion

        #region Protected methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Free any other managed objects here.
                if (UndoRedoContextesStorage is UndoRedoContextesStorage)
                {
                    ((UndoRedoContextesStorage)UndoRedoContextesStorage).Dispose();
                }
                // As with the storage above, the history is disposed only when it is the concrete
                // type Initialize creates. A null property fails the type test, so Dispose before
                // Initialize, or a second Dispose, skips this.
                if (UndoRedoActionsHistory is UndoRedoActionsHistory)
                {
                    ((UndoRedoActionsHistory)UndoRedoActionsHistory).Dispose();
                }

                // Clearing both properties keeps the disposed instances from being reached through
                // this object.
                UndoRedoContextesStorage = null;
                UndoRedoActionsHistory = null;

                // IsInitialized is reset, but the IsDisposed set below still makes Initialize
                // throw.
                IsInitialized = false;
            }
            // IsDisposed is set even when isDisposing is false.
            IsDisposed = true;
        }

        #endregion
    }
}
