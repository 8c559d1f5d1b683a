/*
 * Decides whether folder and document items pass a set of pluggable type filters, and tells
 * listeners when results may have changed. Initialize must run before Activate or DeActivate. It
 * stores the caller's filter list, subscribes to each filter's change event and records the mode
 * flags. Filter accepts everything unless the service is initialized, active and has filters; in
 * that case every enabled filter that can handle the item must accept it. Changes in activation,
 * and filter changes while active, raise FilterConditionsChanged so views can run Filter again,
 * while the property setters raise PropertyChanged only on a real change.
 */
namespace Obsalin.NETClient.Business.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.Interfaces.Business.Services;
    using Obsalin.NETClient.Common.Interfaces.Filter;

    /// <summary>
    /// The folders and documents filter service provides filter capabilities (filter identifier or types).
    /// </summary>
    public class FoldersAndDocumentsFilteringService : IFoldersAndDocumentsFilteringService
    {
        #region Fields

        /// <summary>
        /// Holds the list instance passed to Initialize, not a copy. It is null until then and is
        /// reset to null by Dispose.
        /// </summary>
        private List<ITypeFilter> _typeFilter;

        private bool _isInitialized;

        private bool _isDisposed;

        private bool _isActive;

        /// <summary>
        /// These flags are ANDed with the mode passed to Filter. The default zero value shares no
        /// bit with any mode, so until it is set every item passes.
        /// </summary>
        private TypeFilterModes _typeFilterMode;

        #endregion

        #region Constructors

        /// <summary>
        /// A new instance is uninitialized, inactive and has no filters, so Initialize must come
        /// before Activate.
        /// </summary>
        public FoldersAndDocumentsFilteringService()
        {
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Explicit Members

        /// <summary>
        /// Disposes this <see cref="IFoldersAndDocumentsFilteringService"/> filter service instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Implementation of IFoldersAndDocumentsFilteringService

        /// <summary>
        /// Occurs when filter conditions changed and the filter needs refresh.
        /// </summary>
        public event EventHandler<EventArgs> FilterConditionsChanged;

        /// <summary>
        /// Gets current initialization state of the <see cref="IFoldersAndDocumentsFilteringService"/> filter service.
        /// </summary>
        /// <value>
        /// Returns <c>true</c> when this instance is initialized, otherwise and by default <c>false</c>.
        /// </value>
        public virtual bool IsInitialized
        {
            get
            {
                return this._isInitialized;
            }

            // The setter raises PropertyChanged only when the value changes. Initialize's
            // false-then-true sequence therefore sends two notifications, and setting the same
            // value sends none.
            private set
            {
                if (this._isInitialized != value)
                {
                    this._isInitialized = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets current disposing state of the <see cref="IFoldersAndDocumentsFilteringService"/> filter service.
        /// </summary>
        /// <value>
        /// Returns <c>true</c> when this instance is disposed, otherwise <c>false</c>.
        /// </value>
        public virtual bool IsDisposed
        {
            get
            {
                return this._isDisposed;
            }

            // Dispose clears PropertyChanged before setting this to true, so that change normally
            // reaches no listener.
            private set
            {
                if (this._isDisposed != value)
                {
                    this._isDisposed = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the current activation state of the <see cref="IFoldersAndDocumentsFilteringService"/> filter service.
        /// </summary>
        /// <value>
        /// The <c>True</c> value of <c>IsActive</c> indicates that the <see cref="IFoldersAndDocumentsFilteringService"/> filter service is active. When instance is active the filtering will be active.
        /// </value>
        /// <seealso cref="IFoldersAndDocumentsFilteringService.Filter"/>
        /// <seealso cref="IFoldersAndDocumentsFilteringService.Activate"/>
        /// <seealso cref="IFoldersAndDocumentsFilteringService.DeActivate"/>
        public bool IsActive
        {
            get
            {
                return this._isActive;
            }

            private set
            {
                if (this._isActive != value)
                {
                    this._isActive = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type filter mode.
        /// </summary>
        /// <value>
        /// A combination of <see cref="TypeFilterModes"/> flags.
        /// </value>
        /// <seealso cref="IFoldersAndDocumentsFilteringService.Filter"/>
        /// <seealso cref="IFoldersAndDocumentsFilteringService.Activate"/>
        /// <seealso cref="IFoldersAndDocumentsFilteringService.DeActivate"/>
        public TypeFilterModes TypeFilterMode
        {
            get
            {
                return this._typeFilterMode;
            }

            // Changing the mode raises PropertyChanged but not FilterConditionsChanged. Listeners
            // to the latter learn of a new mode only through a later activation or filter change.
            set
            {
                if (this._typeFilterMode != value)
                {
                    this._typeFilterMode = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Activates the <see cref="IFoldersAndDocumentsFilteringService"/> filter service. The <see cref="IFoldersAndDocumentsFilteringService"/> instance must have been initialized.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// Attempt to activate a disposed <see cref="IFoldersAndDocumentsFilteringService" /> filter service.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Attempt to activate an uninitialized <see cref="IFoldersAndDocumentsFilteringService" /> filter service.
        /// </exception>
        public virtual void Activate()
        {
            // Disposal is checked before initialization. The event below is raised even if the
            // service was already active, so calling Activate again forces a refresh.
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!this.IsInitialized)
            {
                throw new InvalidOperationException("Service is not initialized.");
            }

            this.IsActive = true;

            // Supply up-2-date filter conditions
            this.OnFilterConditionsChanged(new EventArgs());
        }

        /// <summary>
        /// DeActivates this <see cref="IFoldersAndDocumentsFilteringService"/> filter service instance.
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// Attempt to deactivate a disposed <see cref="IFoldersAndDocumentsFilteringService" /> filter service.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Attempt to deactivate an uninitialized <see cref="IFoldersAndDocumentsFilteringService" /> filter service.
        /// </exception>
        public virtual void DeActivate()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (!this.IsInitialized)
            {
                throw new InvalidOperationException("Service is not initialized.");
            }

            // IsActive is cleared before the event fires, so handlers that call Filter in response
            // see every item accepted.
            this.IsActive = false;

            // Supply up-2-date filter conditions
            this.OnFilterConditionsChanged(new EventArgs());
        }

        /// <summary>
        /// Initializes this <see cref="IFoldersAndDocumentsFilteringService" /> filter service instance with the specified parameters.
        /// </summary>
        /// <param name="typeFilter">The type filters.</param>
        /// <param name="typeFilterMode">The type filter mode. </param>
        /// <exception cref="ObjectDisposedException">
        /// Attempt to initialize a disposed <see cref="IFoldersAndDocumentsFilteringService" /> filter service.
        /// </exception>
        public virtual void Initialize(
            List<ITypeFilter> typeFilter,
            TypeFilterModes typeFilterMode)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // IsInitialize = false more as once
            this.IsInitialized = false;

            #region Unregister from 'FilterConditionsChange' notification

            // Detaching from the previous list first lets Initialize be called repeatedly without
            // leaving old filters wired to this service.
            if (this._typeFilter != null)
            {
                foreach (var filter in this._typeFilter)
                {
                    if (filter != null)
                    {
                        filter.FilterConditionsChanged -= this.TypeFilter_FilterConditionsChanged;
                    }
                }
            }

            #endregion

            #region Register to 'FilterConditionsChange' notification

            this._typeFilter = typeFilter;
            if (typeFilter != null)
            {
                foreach (var filter in typeFilter)
                {
                    if (filter != null)
                    {
                        // Triggered when type filter conditions changed.
                        filter.FilterConditionsChanged -= this.TypeFilter_FilterConditionsChanged;
                        // Together with the removal just above, this leaves exactly one
                        // subscription per filter, even when a filter was in the previous list or
                        // appears twice in this one.
                        filter.FilterConditionsChanged += this.TypeFilter_FilterConditionsChanged;
                    }
                }
            }

            #endregion

            // Type filter settings
            this.TypeFilterMode = typeFilterMode;

            // Indicate: IsInitialize = true
            this.IsInitialized = true;
        }

        #region Filters

        /// <summary>
        /// Is item compliant or matches the filter definition.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="typeFilterMode">The type filter mode.</param>
        /// <returns>
        /// <c>true</c> if the item is accepted (matches the filter conditions), otherwise <c>false</c>.
        /// </returns>
        /// <seealso cref="ITypeFilter.CanFilter"/>
        public virtual bool Filter(
            object item,
            TypeFilterModes typeFilterMode)
        {
            // Every item is accepted while the service is disposed, uninitialized, inactive or
            // without filters, so an unconfigured service hides nothing.
            if (this.IsDisposed
                || !this.IsInitialized
                || !this.IsActive
                || this._typeFilter == null || this._typeFilter.Count == 0)
            {
                return true;
            }

            var result = true;
            // If the call's mode shares no flag with the service's mode, no filter is consulted
            // and the item passes. Otherwise the filters act as a logical AND in list order.
            // Example: filter A accepts, B cannot handle the item and C rejects it; B is skipped,
            // C sets false and the loop stops. An item that no enabled filter can handle passes.
            if (((typeFilterMode & this.TypeFilterMode) != 0))
            {
                foreach (var typeFilter in this._typeFilter)
                {
                    // Type filter instance not null and filter setting is enabled (true) and type filter can handle item (filter it).
                    if (typeFilter != null
                        && typeFilter.IsEnabled
                        && typeFilter.CanFilter(item))
                    {
                        result = typeFilter.Filter(item);
                        if (!result)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #endregion

        #region Event Triggers

        /// <summary>
        /// Triggered when type filter conditions changed and recalculate is needed. 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void TypeFilter_FilterConditionsChanged(
            object sender,
            EventArgs e)
        {
            // A filter's change is forwarded only while the service is active and not disposed. An
            // inactive service accepts everything, so a change cannot alter results and no refresh
            // is signalled.
            if (!this.IsDisposed && this.IsActive)
            {
                this.OnFilterConditionsChanged(e);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:FilterConditionsChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected virtual void OnFilterConditionsChanged(
            EventArgs e)
        {
            // Reading the event into a local once means the null check and the call use the same
            // delegate.
            var handler = this.FilterConditionsChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(
            // Method or constructor parameter.
            // Type: string
            // The name of the property (property calling this method or constructor).
            // Use with:
            // [CallerMemberName][CallerFilePath][CallerLineNumber]
            // Supplied passively by compiler. (Default value can be overridden and can ignore passively).
            [CallerMemberName] string propertyName = "")
        {
            // With CallerMemberName, calls from the property setters pass the property's own name,
            // for example "IsActive" from the IsActive setter.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Deactivate the filter service and unregister (reset).
        /// </summary>
        /// <param name="isDisposing">if set to <c>true</c> method was called via Dispose, otherwise by the finalizer.</param>
        protected virtual void Dispose(
            bool isDisposing)
        {
            // Only the first call with isDisposing true does the cleanup. If the service is
            // initialized it deactivates, which raises FilterConditionsChanged a last time so
            // listeners refresh, and any exception from that is swallowed so disposal completes. A
            // call with isDisposing false skips all of this and only marks the instance disposed.
            if (isDisposing && !this.IsDisposed)
            {
                try
                {
                    if (this.IsInitialized)
                    {
                        this.DeActivate();
                    }
                }
                catch
                {
                }

                if (this._typeFilter != null)
                {
                    foreach (var filter in this._typeFilter)
                    {
                        if (filter != null)
                        {
                            filter.FilterConditionsChanged -= this.TypeFilter_FilterConditionsChanged;
                        }
                    }
                }

                // The events are cleared before IsInitialized and IsDisposed change, so those last
                // property changes are not reported.
                this.PropertyChanged = null;
                this.FilterConditionsChanged = null;
                this._typeFilter = null;
                this.IsInitialized = false;
            }

            // Every path sets this flag. From then on, Activate, DeActivate and Initialize throw
            // ObjectDisposedException, Filter accepts everything and forwarded filter changes are
            // ignored.
            this.IsDisposed = true;
        }

        #endregion
    }
}
