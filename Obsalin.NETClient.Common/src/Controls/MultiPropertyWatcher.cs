/*
 * Lets one owner watch several properties on several DependencyObjects, keeping a list of
 * PropertyWatcher instances per object. Add always creates a new watcher, so adding the same
 * property twice gives two watchers that both raise changes. Remove detaches the handler from
 * every watcher for that property and disposes any left with no observers. Dispose runs once,
 * disposes all watchers and empties the map; after that, Add and Remove throw
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace Obsalin.NETClient.Common.Controls
{
   public sealed class MultiPropertyWatcher : IDisposable
   {
      #region Member variables

      private int _disposed;

      #endregion // Member variables

      #region IDisposable Members

      public void Dispose()
      {
         // CompareExchange lets only the first caller, on any thread, flip the flag from 0 to 1
         // and run the cleanup.
         if (Interlocked.CompareExchange(ref _disposed, 1, 0) == 0)
         {
            Dispose(true);
         }
         GC.SuppressFinalize(this);
      }

      public bool IsDisposed => _disposed > 0;

      #endregion // IDisposable Members

      readonly Dictionary<DependencyObject, List<PropertyWatcher>> _watchers = 
         new Dictionary<DependencyObject, List<PropertyWatcher>>();

      public void Add(DependencyObject dependencyObject, DependencyProperty property, RoutedPropertyChangedEventHandler<object> eventHandler)
      {
         if (IsDisposed) { throw new ObjectDisposedException("MultiPropertyWatcher"); }

         var watchers = GetWatchers(dependencyObject, true);

         var pw = new PropertyWatcher(dependencyObject, property);
         pw.ValueChanged += eventHandler;
         watchers.Add(pw);
      }

      public void Remove(DependencyObject dependencyObject, DependencyProperty property, RoutedPropertyChangedEventHandler<object> eventHandler)
      {
         if (IsDisposed) { throw new ObjectDisposedException("MultiPropertyWatcher"); }

         var watchers = GetWatchers(dependencyObject);
         if (watchers == null) { return; }

         for (var i = 0; i < watchers.Count; i++)
         {
            var pw = watchers[i];
            if (pw.DependencyProperty != property) { continue; }

            pw.ValueChanged -= eventHandler;

            // if no handlers are registered then remove PropertyWatcher
            if (pw.HasObservers) { continue; }

            pw.Dispose();
            // Stepping i back keeps the loop on the element that slid into the removed slot. A
            // list emptied this way stays in the map.
            watchers.RemoveAt(i--);
         }
      }

      private void Dispose(bool disposing)
      {
         if (!disposing) { return; }

         foreach (var watchers in _watchers)
         {
            foreach (var pw in watchers.Value)
            {
               pw?.Dispose();
            }
         }

         _watchers.Clear();
      }

      List<PropertyWatcher> GetWatchers(DependencyObject dependencyObject, bool create = false)
      {
         if (_watchers.TryGetValue(dependencyObject, out var list))
         {
            return list;
         }

         if (!create) { return null; }

         // With create false, an unknown object returns null instead of adding an empty list.
         return _watchers[dependencyObject] = new List<PropertyWatcher>();
      }
   }
}
