using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Obsalin.NETClient.Common.Annotations;

namespace Obsalin.NETClient.Common.Manager.WeakEvents
{
    public abstract class ThreadedWeakEventManager
    {
        /* Based on https://referencesource.microsoft.com/PresentationCore/MS/Internal/HandlerLists/WeakEventManager.cs */

        /// <summary>
        /// This class creates and looks up the HandlerList objects of the sources.
        /// </summary>
        private class HandlerTable
        {
            [NotNull]
            private readonly ThreadedWeakEventManager _weakEventManager;
            [NotNull]
            private readonly Dictionary<Key, HandlerList> _listeners = new Dictionary<Key, HandlerList>();
            [NotNull]
            private readonly object _syncLock = new object();

            public HandlerTable([NotNull] ThreadedWeakEventManager threadedWeakEventManager)
            {
                if (threadedWeakEventManager == null)
                    throw new ArgumentNullException(nameof(threadedWeakEventManager));
                _weakEventManager = threadedWeakEventManager;
            }

            [NotNull]
            public HandlerList GetList([NotNull] object source)
            {
                if (source == null)
                    throw new ArgumentNullException(nameof(source));

                var key = new Key(source, useWeakRef: false);
                lock (_syncLock)
                {
                    HandlerList list;
                    if (_listeners.TryGetValue(key, out list))
                        return list;

                    foreach (var deadKey in _listeners.Keys.Where(k => k.IsDead).ToList())
                        _listeners.Remove(deadKey);

                    list = _weakEventManager.CreateHandlerList();
                    _listeners.Add(new Key(source, useWeakRef: true), list);
                    return list;
                }
            }

            public bool TryGetList(object source, out HandlerList? list)
            {
                lock (_syncLock)
                {
                    return _listeners.TryGetValue(new Key(source, false), out list);
                }
            }

            public void RemoveList([NotNull] object source)
            {
                if (source == null)
                    throw new ArgumentNullException(nameof(source));
                lock (_syncLock)
                {
                    _listeners.Remove(new Key(source));
                }
            }

            // This struct is used only for _listeners hashtable; Structs can be put into the hashtable without boxing.
            private struct Key : IEquatable<Key>
            {
                public Key(object source, bool useWeakRef = false)
                {
                    if (useWeakRef)
                        _source = new WeakReference<object>(source);
                    else
                        _source = source;
                    _hashCode = RuntimeHelpers.GetHashCode(source);
                }

                public bool Equals(Key other)
                {
                    if (_hashCode != other._hashCode)
                        return false;
                    if (ReferenceEquals(_source, other._source))
                        return true;
                    object source, otherSource;
                    if (_source is WeakReference<object> weakRef)
                    {
                        if (!weakRef.TryGetTarget(out source!))
                            return false;
                    }
                    else
                        source = _source;
                    if (other._source is WeakReference<object> otherWeakRef)
                    {
                        if (!otherWeakRef.TryGetTarget(out otherSource!))
                            return false;
                    }
                    else
                        otherSource = other._source;
                    // Do a reference comparison of the wrapped objects
                    return source == otherSource;
                }

                public override bool Equals(object? obj)
                {
                    if (obj == null)
                        return false;
                    return obj is Key key && Equals(key);
                }

                public override int GetHashCode()
                {
                    return _hashCode;
                }

                public bool IsDead => _source is WeakReference<object> weakRef && !weakRef.TryGetTarget(out _);

                // This can either be a WeakReference or the source object itself
                private readonly object _source;

                // We cache the hashcode here to handle objects with wacky hashcode
                // implementations as well as the normal case.  If the hashcode were to
                // change, we want to respect what the source was when the key was
                // created.
                private readonly int _hashCode;
            }
        }

        /// <summary>
        /// A HandlerList is simply a list of targets to deliver to; consequently, its safety characteristics
        /// are that of List&lt;T&gt;.
        ///
        /// Internally the list can exist in a state where it is being read and a separate thread comes
        /// in to write to it.  This thread then has to copy the current list of targets to another list.
        ///
        /// The atomicity of the methods is as follows:  Add and Remove can appear atomic due
        /// to the internal writer locks.  The other methods are used by the Manager to do delivery and
        /// are not multi-thread safe and for performance reasons do not attempt to do anything about that.
        /// </summary>
        protected class HandlerList
        {
            [NotNull]
            private readonly object _syncLock = new object();
            private int _version;
            private int _users;
            private int _cleanups;
            [NotNull]
            private readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, object> _cwt = new System.Runtime.CompilerServices.ConditionalWeakTable<object, object>();
            [NotNull]
            private List<Handler> _handlers = new List<Handler>();

            public bool Add([NotNull] object target, [NotNull] Delegate @delegate)
            {
                if (target == null)
                    throw new ArgumentNullException("target");
                if (@delegate == null)
                    throw new ArgumentNullException("delegate");

                lock (_syncLock)
                {
                    if (_users > 0)
                        _handlers = new List<Handler>(_handlers);
                    _handlers.Add(new Handler(target, @delegate));
                    AddDelegateToCwt(target, @delegate);
                    _version++;
                    return _handlers.Count == 1;
                }
            }

            public bool Add([NotNull] IWeakEventListener listener)
            {
                if (listener == null)
                    throw new ArgumentNullException("listener");

                lock (_syncLock)
                {
                    if (_users > 0)
                        _handlers = new List<Handler>(_handlers);
                    _handlers.Add(new Handler(listener));
                    _version++;
                    return _handlers.Count == 1;
                }
            }

            public bool Remove([NotNull] object target, [NotNull] Delegate @delegate)
            {
                if (target == null)
                    throw new ArgumentNullException("target");
                if (@delegate == null)
                    throw new ArgumentNullException("delegate");

                lock (_syncLock)
                {
                    if (_users > 0)
                        _handlers = new List<Handler>(_handlers);
                    _handlers.RemoveAll((handler) => handler.Matches(target, @delegate));
                    _version++;
                    RemoveDelegateFromCwt(target, @delegate);
                    return _handlers.Count == 0;
                }
            }

            public bool Remove([NotNull] IWeakEventListener listener)
            {
                if (listener == null)
                    throw new ArgumentNullException("listener");
                lock (_syncLock)
                {
                    if (_users > 0)
                        _handlers = new List<Handler>(_handlers);
                    _handlers.RemoveAll((handler) => handler.Matches(listener));
                    _version++;
                    return _handlers.Count == 0;
                }
            }

            public void DeliverEvent(object sender, EventArgs eventArgs, [NotNull] Type managerType)
            {
                Interlocked.Increment(ref _users);
                try
                {
                    bool needCleanup = false;
                    int versionWhileIterating;
                    List<Handler> handlersWhileIterating;
                    lock (_syncLock)
                    {
                        versionWhileIterating = _version;
                        handlersWhileIterating = _handlers;
                    }
                    for (int i = 0; i < handlersWhileIterating.Count; i++)
                    {
                        // Get the next Handler; it has the target and delegate
                        Handler handler = handlersWhileIterating[i];
                        if (!DeliverEvent(handler, sender, eventArgs, managerType))
                            needCleanup = true;

                        // here's the deal: we might be out of sync.  That means that
                        // our copy of the list is old.
                        if (versionWhileIterating != _version)
                        {
                            // Search for the "next" handler to run.  This is the first
                            // unsent handler whose target and delegate are both still in this HandlerList.
                            List<Handler> newHandlers;
                            lock (_syncLock)
                            {
                                versionWhileIterating = _version;
                                newHandlers = new List<Handler>(_handlers);
                            }

                            for (int j = 0; j <= i; j++)
                            {
                                newHandlers.Remove(handlersWhileIterating[j]);
                            }

                            handlersWhileIterating = newHandlers;

                            // prime 'i' for the next time around; it will be incremented by the For statement.
                            // it is pointing to the last index that we ran, that way after we increment the next
                            // time through the loop, we'll be pointing to a new one.
                            i = -1;
                        }
                    }
                    if (needCleanup)
                    {
                        ScheduleCleanup(sender, managerType);
                    }
                }
                finally
                {
                    Interlocked.Decrement(ref _users);
                }
            }

            protected virtual void DeliverEventTo([NotNull] Delegate @delegate, object? sender, EventArgs args)
            {
                @delegate.DynamicInvoke(sender, args);
            }

            private void AddDelegateToCwt([NotNull] object target, [NotNull] Delegate @delegate)
            {
                object value;
                if (!_cwt.TryGetValue(target, out value))
                {
                    _cwt.Add(target, @delegate);
                }
                else
                {
                    var list = value as List<Delegate>;
                    if (list != null)
                    {
                        // multiple delegates hooked up
                        list.Add(@delegate);
                    }
                    else
                    {
                        // move once delegate up to a list
                        list = new List<Delegate>();
                        list.Add((Delegate)value);
                        list.Add(@delegate);
                        _cwt.Remove(target);
                        _cwt.Add(target, list);
                    }
                }
            }

            private void RemoveDelegateFromCwt([NotNull] object target, [NotNull] Delegate @delegate)
            {
                object value;
                if (!_cwt.TryGetValue(target, out value))
                    return;
                var targetList = value as List<Delegate>;
                if (targetList != null)
                {
                    targetList.Remove(@delegate);
                    if (targetList.Count == 0)
                        _cwt.Remove(target);
                }
                else
                {
                    _cwt.Remove(target);
                }
            }

            private bool DeliverEvent(Handler handler, object sender, EventArgs e, [NotNull] Type managerType)
            {
                if (handler.TryGetDelegate(out var @delegate))
                {
                    DeliverEventTo(@delegate, sender, e);
                    return true;
                }
                if (handler.TryGetListener(out var listener))
                {
                    DeliverEventTo(listener, sender, e, managerType);
                    return true;
                }

                return false;
            }


            private void DeliverEventTo([NotNull] IWeakEventListener listener, object? sender, EventArgs args, [NotNull] Type managerType)
            {
                listener.ReceiveWeakEvent(managerType, sender, args);
            }

            private void ScheduleCleanup(object source, Type managerType)
            {
                Task.Run(() =>
                {
                    if (Interlocked.CompareExchange(ref _cleanups, 1, 0) != 0)
                        return;

                    try
                    {
                        var manager = GetCurrentManager(managerType);

                        int version;
                        List<Handler> handlersWhileIterating;
                        lock (_syncLock)
                        {
                            version = _version;
                            handlersWhileIterating = new List<Handler>(_handlers);
                        }

                        for (int i = handlersWhileIterating.Count - 1; i >= 0; i--)
                        {
                            if (handlersWhileIterating[i].IsDead)
                                handlersWhileIterating.RemoveAt(i);
                        }

                        lock (_syncLock)
                        {
                            if (_version == version)
                            {
                                _handlers = handlersWhileIterating;

                                if (_handlers.Count == 0)
                                    manager?.StopListening(source);
                            }
                        }
                    }
                    finally
                    {
                        Interlocked.Exchange(ref _cleanups, 0);
                    }
                });
            }
        }

        /// <summary>
        /// Special class used in the case where TEventHandler is EventHandler.  This version invokes the
        /// delegate directly as an EventHandler instead of using DynamicInvoke.
        /// </summary>
        protected class EventHandlerList : HandlerList
        {
            protected override void DeliverEventTo(Delegate @delegate, object? sender, EventArgs args)
            {
                var eventHandler = (EventHandler)@delegate;
                eventHandler(sender, args);
            }
        }

        /// <summary>
        /// Holds a weak reference to a target and its delegate, or to an IWeakEventListener.
        /// </summary>
        private struct Handler
        {
            /// <summary>
            /// Constructor.
            /// <param name="target"> The target.</param>
            /// <param name="delegate">The delegate method that is its target.  There is always a delegate.</param>
            /// </summary>
            public Handler(object target, [NotNull] Delegate @delegate)
            {
                if (@delegate == null)
                    throw new ArgumentNullException("delegate");

                _target = new WeakReference<object>(target);
                _delegate = new WeakReference<Delegate>(@delegate);
            }

            public Handler([NotNull] IWeakEventListener listener)
            {
                if (listener == null)
                    throw new ArgumentNullException("listener");

                _target = new WeakReference<object>(listener);
                _delegate = null;
            }

            public bool IsDead
            {
                get
                {

                    return !TryGetTarget(out var _) && !TryGetDelegate(out var _);
                }
            }

            public bool Matches(IWeakEventListener listener)
            {
                return
                    TryGetListener(out var itemListener) &&
                    ReferenceEquals(listener, itemListener);
            }

            public bool Matches(object target, Delegate @delegate)
            {
                if (TryGetTarget(out var itemTarget) &&
                    ReferenceEquals(target, itemTarget) &&
                    TryGetDelegate(out var itemDelegate))
                {
                    return Equals(@delegate, itemDelegate);
                }
                return false;
            }

            public bool TryGetDelegate(out Delegate? @delegate)
            {
                if (_delegate == null)
                {
                    @delegate = null;
                    return false;
                }
                return _delegate.TryGetTarget(out @delegate);
            }

            public bool TryGetListener(out IWeakEventListener? listener)
            {
                if (_target != null && _target.TryGetTarget(out var item))
                {
                    if (item is IWeakEventListener weakEventListener)
                    {
                        listener = weakEventListener;
                        return true;
                    }
                }

                listener = null;
                return false;
            }

            public bool TryGetTarget(out object? target)
            {
                if (_target != null)
                {
                    return _target.TryGetTarget(out target);
                }

                target = null;
                return false;
            }

            private readonly WeakReference<object> _target;

            // If null, then target is an IWeakEventListener
            private readonly WeakReference<Delegate> _delegate;
        }

        [NotNull]
        protected static readonly object StaticSource = new object();

        [NotNull]
        private static readonly Dictionary<Type, ThreadedWeakEventManager> _eventManagers = new Dictionary<Type, ThreadedWeakEventManager>();
        [NotNull]
        private readonly HandlerTable _eventTable;
        [NotNull]
        private readonly object _syncLock = new object();
        [NotNull]
        private static readonly object _staticLock = new object();

        protected ThreadedWeakEventManager()
        {
            _eventTable = new HandlerTable(this);
            SetCurrentManager(this);
        }

        /// <summary>
        /// Gets the registered manager of the type T, or null if none is registered.
        /// </summary>
        public static T? GetCurrentManager<T>() where T : ThreadedWeakEventManager
        {
            lock (_staticLock)
            {
                if (_eventManagers.TryGetValue(typeof(T), out var currentManager))
                    return (T)currentManager;

                return null;
            }
        }

        /// <summary>
        /// Gets the registered manager of the given type, or null if none is registered.
        /// </summary>
        /// <param name="type">The Type of the Manager, can not be null.</param>
        public static ThreadedWeakEventManager? GetCurrentManager([NotNull] Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));

            lock (_staticLock)
            {
                if (_eventManagers.TryGetValue(type, out var currentManager))
                    return currentManager;

                return null;
            }
        }

        /// <summary>
        /// Registers the manager for its type, replacing a previously registered one.
        /// </summary>
        /// <param name="manager">The manager to register, can not be null.</param>
        protected static void SetCurrentManager([NotNull] ThreadedWeakEventManager manager)
        {
            if (manager == null) throw new ArgumentNullException(nameof(manager));

            lock (_staticLock)
            {
                _eventManagers[manager.GetType()] = manager;
            }
        }

        /// <summary>
        /// Returns a HandlerList that holds all of the listeners for a particular (Type, object) pair.
        /// </summary>
        [NotNull]
        protected virtual HandlerList CreateHandlerList()
        {
            return new HandlerList();
        }

        /// <summary>
        /// Called for each object which subscribes to receive events handled by this manager.  Provides an
        /// opportunity for subclasses to hook-up to the event (that is, the CurrentChanged event on the current ICollectionView).
        /// </summary>
        protected abstract void StartListening(object source);

        /// <summary>
        /// Called by the manager the last time a listener STOPS listening for a particular object (Type, object) pair.
        /// Provides an opportunity for subclasses to detach from the event (that is, the CurrentChanged event on the 
        /// current ICollectionView for example).
        /// </summary>
        protected abstract void StopListening(object source);

        /// <summary>
        /// This method provides public access to the protected method AddListener.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        /// <param name="delegate">Delegate called (should close over its 'this' pointer).</param>
        protected void ProtectedAddHandler([CanBeNull] object? source, [NotNull] Delegate @delegate)
        {
            if (@delegate == null)
                throw new ArgumentNullException("delegate");

            InternalAddHandler(source ?? StaticSource, null, @delegate);
        }

        /// <summary>
        /// This method provides public access to the protected method AddListener.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        /// <param name="listener">Receiver of an event delivery.</param>
        protected void ProtectedAddListener([CanBeNull] object? source, [NotNull] IWeakEventListener listener)
        {
            if (listener == null)
                throw new ArgumentNullException("listener");

            InternalAddHandler(source ?? StaticSource, listener, null);
        }

        /// <summary>
        /// This method provides public access to the protected method RemoveListener.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        /// <param name="delegate">Delegate that was registered.</param>
        protected void ProtectedRemoveHandler([CanBeNull] object? source, [NotNull] Delegate @delegate)
        {
            if (@delegate == null)
                throw new ArgumentNullException("delegate");

            InternalRemoveHandler(source ?? StaticSource, null, @delegate);
        }

        /// <summary>
        /// This method provides public access to the protected method RemoveListener.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        /// <param name="listener">Receiver of an event delivery.</param>
        protected void ProtectedRemoveListener([CanBeNull] object? source, [NotNull] IWeakEventListener listener)
        {
            if (listener == null)
                throw new ArgumentNullException("listener");

            InternalRemoveHandler(source ?? StaticSource, listener, null);
        }

        /// <summary>
        /// This method is used to prime the Manager with a particular event delivery.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        /// <param name="e">The args to use for event delivery.</param>
        protected void DeliverEvent(object source, EventArgs e)
        {
            HandlerList list;
            lock (_syncLock)
            {
                if (!_eventTable.TryGetList(source, out list))
                    return;
            }

            list.DeliverEvent(source, e, this.GetType());
        }
        /// <summary>
        /// This method should adds this listener/delegate pair for a source.
        /// </summary>
        /// <param name="listener">
        /// Either this or the @delegate parameter should be passed in, not both.
        /// </param>
        private void InternalAddHandler([NotNull] object source, [CanBeNull] IWeakEventListener? listener, [CanBeNull] Delegate? @delegate)
        {
            HandlerList list;

            lock (_syncLock)
            {
                list = _eventTable.GetList(source);

                if (listener != null)
                {
                    if (list.Add(listener))
                    {
                        StartListening(source);
                    }
                }
                else if (@delegate != null)
                {
                    if (list.Add(@delegate.Target ?? StaticSource, @delegate))
                    {
                        StartListening(source);
                    }
                }
                else
                {
                    throw new ArgumentNullException("Either listener or delegate must be set.");
                }
            }

        }

        /// <summary>
        /// This method should remove this listener for this source.
        /// </summary>
        /// <param name="listener">
        /// Either this or the @delegate parameter should be passed in, not both.
        /// </param>
        private void InternalRemoveHandler(object source, [CanBeNull] IWeakEventListener? listener, [CanBeNull] Delegate? @delegate)
        {

            HandlerList? list;
            lock (_syncLock)
            {
                if (!_eventTable.TryGetList(source, out list))
                    return;


                // The _syncLock is held while we interact with the list so that
                // starting and stopping to listen stay ordered.
                if (listener != null)
                {
                    if (list!.Remove(listener))
                    {
                        StopListening(source);
                    }
                }
                else if (@delegate != null)
                {
                    if (list!.Remove(@delegate.Target ?? StaticSource, @delegate))
                    {
                        StopListening(source);
                    }
                }
                else
                {
                    throw new ArgumentNullException("Either listener or delegate must be set.");
                }
            }
        }
    }

    public abstract class ThreadedWeakEventManager<TSource, TEventHandler> : ThreadedWeakEventManager where TEventHandler : class, ICloneable, ISerializable
    {
        /// <summary>
        /// This method provides public access to the protected method RemoveListener.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        public void ProtectedRemoveHandler(TSource source, [NotNull] TEventHandler handler)
        {
            base.ProtectedRemoveHandler(source, (Delegate)(object)handler);
        }

        /// <summary>
        /// This method provides public access to the protected method AddHandler.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        protected void ProtectedAddHandler(TSource source, [NotNull] TEventHandler handler)
        {
            base.ProtectedAddHandler(source, (Delegate)(object)handler);
        }

        protected override HandlerList CreateHandlerList()
        {
            // This specialization helps the EventHandler case run faster
            if (typeof(TEventHandler) == typeof(EventHandler))
                return new EventHandlerList();
            return base.CreateHandlerList();
        }

        /// <summary>
        /// This method provides public access to the protected method AddListener.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        /// <param name="listener">Receiver of an event delivery.</param>
        protected void ProtectedAddListener(TSource source, [NotNull] IWeakEventListener listener)
        {
            base.ProtectedAddListener(source, listener);
        }

        /// <summary>
        /// This method provides public access to the protected method RemoveListener.
        /// </summary>
        /// <param name="source">Object to listen for that can trigger the event.</param>
        /// <param name="listener">Receiver of an event delivery.</param>
        protected void ProtectedRemoveListener(TSource source, [NotNull] IWeakEventListener listener)
        {
            base.ProtectedRemoveListener(source, listener);
        }

        protected sealed override void StartListening(object source)
        {
            StartListeningOverride((TSource)source);
        }

        protected sealed override void StopListening(object source)
        {
            StopListeningOverride((TSource)source);
        }


        protected abstract void StartListeningOverride(TSource source);
        protected abstract void StopListeningOverride(TSource source);
    }

    public abstract class ThreadedWeakEventManager<TManager, TSource, THandler> : ThreadedWeakEventManager<TSource, THandler>
          where TManager : ThreadedWeakEventManager<TManager, TSource, THandler>, new()
          where THandler : class, ICloneable, ISerializable
    {
		/// <summary>
		/// Static initializer that registers the manager instance
		/// </summary>
		static ThreadedWeakEventManager()
		{
            SetCurrentManager(new TManager());
		}

        /// <summary>
        /// Gets the registered manager instance.
        /// </summary>
        [NotNull]
        protected static TManager Instance
        {
            get
            {
                return GetCurrentManager<TManager>();
            }
        }

        #region Public Methods

        /// <summary>
        /// This method adds an event handler for this methodname/source pair.
        /// </summary>
        /// <param name="source">Source for which to listen for events thrown.</param>
        /// <param name="handler">Handler that will receive the events.</param>
        public static void AddHandler([NotNull] TSource source, [NotNull] THandler handler)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (handler == null)
                throw new ArgumentNullException(nameof(handler));

            Instance.ProtectedAddHandler(source, handler);
        }

        /// <summary>
        /// This method adds an IWeakEventListener handler for this eventName/source pair.
        /// </summary>
        /// <param name="source">Source for which to listen for events thrown.</param>
        /// <param name="listener">Listener that will receive the events.</param>
        /// <remarks>
        /// The Owner/Listener that was used to register the event.  The
        /// EventManager will keep a weak reference to this object.
        /// </remarks>
        public static void AddListener([NotNull] TSource source, [NotNull] IWeakEventListener listener)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (listener == null)
                throw new ArgumentNullException("listener");
            Instance.ProtectedAddListener(source, listener);
        }

        public static void RemoveHandler([NotNull] TSource source, [NotNull] THandler handler)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (handler == null)
                throw new ArgumentNullException("handler");
            Instance.ProtectedRemoveHandler(source, handler);
        }

        public static void RemoveListener([NotNull] TSource source, [NotNull] IWeakEventListener listener)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (listener == null)
                throw new ArgumentNullException("listener");

            Instance.ProtectedRemoveListener(source, listener);
        }

        #endregion
    }
}
