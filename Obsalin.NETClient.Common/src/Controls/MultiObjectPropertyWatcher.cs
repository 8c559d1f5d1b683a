/*
 * Keeps at most one PropertyWatcher per DependencyObject, each watching one property and passing
 * its changes to the handler given at registration. Register and TryRegister differ only when the
 * object is already registered: Register throws and TryRegister returns false. Both call
 * VerifyAccess, so they must run on the object's dispatcher thread. Unregister disposes the
 * watcher and drops the entry.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Obsalin.NETClient.Common.Annotations;

namespace Obsalin.NETClient.Common.Controls
{
   public class MultiObjectPropertyWatcher
   {
      #region Member variables

      /// <summary>
      /// ConditionalWeakTable holds its keys weakly, so an entry disappears once its object is
      /// collected, and Dispose is not called on that watcher.
      /// </summary>
      readonly ConditionalWeakTable<DependencyObject, PropertyWatcher> _watchers = 
         new ConditionalWeakTable<DependencyObject, PropertyWatcher>();

      #endregion // Member variables

      public void Register([NotNull] DependencyObject dpObject, DependencyProperty property, RoutedPropertyChangedEventHandler<object> handler)
      {
         if (dpObject == null) { throw new ArgumentNullException("dpObject"); }
         if (_watchers.TryGetValue(dpObject, out var _)) { throw new ArgumentException("A watcher for dpObject has already been registered.", "dpObject"); }

         dpObject.VerifyAccess();

         var watcher = new PropertyWatcher(dpObject, property);
         try
         {
            // Add throws ArgumentException if the key appeared after the check above. The new
            // watcher is then disposed, the call returns quietly, and no handler is attached.
            _watchers.Add(dpObject, watcher);
            watcher.ValueChanged += handler;
         }
         catch (ArgumentException)
         {
            watcher.Dispose();
         }
      }

      public bool TryRegister([NotNull] DependencyObject dpObject, DependencyProperty property, RoutedPropertyChangedEventHandler<object> handler)
      {
         if (dpObject == null) { throw new ArgumentNullException("dpObject"); }

         if (_watchers.TryGetValue(dpObject, out _)) { return false; }

         dpObject.VerifyAccess();
         PropertyWatcher watcher = new PropertyWatcher(dpObject, property);
         _watchers.Add(dpObject, watcher);
         watcher.ValueChanged += handler;
         return true;
      }

      public void Unregister([NotNull] DependencyObject dpObject)
      {
         if (dpObject == null) { throw new ArgumentNullException("dpObject"); }

         if (_watchers.TryGetValue(dpObject, out var watcher))
         {
            watcher.Dispose();
            _watchers.Remove(dpObject);
         }
      }
   }
}
