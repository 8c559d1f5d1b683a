/*
 * Gives a WPF WeakEventManager subclass static AddHandler and RemoveHandler methods that register
 * an IWeakEventListener for a source on one manager per TManager type. That manager is looked up
 * by its type and is created and registered on first use. StartListening and StopListening, the
 * hooks WeakEventManager uses to attach to and detach from a source, are passed on to
 * StartListeningTo and StopListeningTo with the source cast to TSource.
 */
using System;
using System.Windows;

namespace Obsalin.NETClient.Common.Manager.WeakEvents
{
    public abstract class WeakEventManagerBase<TManager, TSource> : WeakEventManager
        where TManager : WeakEventManagerBase<TManager, TSource>, new()
        where TSource : class
    {
        /// <summary>
        /// Gets the manager of this type, creating and registering it on first use.
        /// </summary>
        private static TManager CurrentManager
        {
            get
            {
                var managerType = typeof(TManager);
                // GetCurrentManager gives null when no manager is registered for this type, so the
                // cast yields null and the branch below creates one.
                var manager = (TManager)GetCurrentManager(managerType);
                if (manager == null)
                {
                    manager = new TManager();
                    // Registering under typeof(TManager) makes later lookups return this same
                    // instance.
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }

        public static void AddHandler(object source, IWeakEventListener listener)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (listener == null)
                throw new ArgumentNullException(nameof(listener));

            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveHandler(object source, IWeakEventListener listener)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (listener == null)
                throw new ArgumentNullException(nameof(listener));

            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            // AddHandler takes any object, so the source must really be a TSource or this cast
            // throws InvalidCastException.
            StartListeningTo((TSource)source);
        }

        protected override void StopListening(object source)
        {
            StopListeningTo((TSource)source);
        }

        protected abstract void StartListeningTo(TSource source);
        protected abstract void StopListeningTo(TSource source);
    }
}
