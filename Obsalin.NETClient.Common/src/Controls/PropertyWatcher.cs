/*
 * Mirrors one dependency property of another object into its own Value property through a one-way
 * binding. WPF change notification then runs the static callback, which raises ValueChanged with
 * the old and new values. The source and the watched property are not kept in fields; they are
 * read back from the stored binding. Disposing clears that binding, which stops further updates.
 */
using System.Windows;
using System.Windows.Data;

namespace Obsalin.NETClient.Common.Controls
{
    public class PropertyWatcher : DependencyObject, System.IDisposable
    {
        #region Construction

        public PropertyWatcher(DependencyObject dpObject, DependencyProperty property)
        {
            var binding = new Binding
            {
                Source = dpObject,
                Path = new PropertyPath(property),
                Mode = BindingMode.OneWay
            };
            // Attaching the binding can already push the source's current value and fire the
            // callback, but no handler can be subscribed yet, so that first change is never
            // reported.
            BindingOperations.SetBinding(this, ValueProperty, binding);
        }

        #endregion

        #region Public Events

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        #endregion

        #region Public Properties

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; private set; }

        public bool HasObservers => ValueChanged != null;

        public DependencyProperty DependencyProperty
        {
            get
            {
                var binding = BindingOperations.GetBinding(this, ValueProperty);
                // PathParameters[0] is the DependencyProperty given to PropertyPath in the
                // constructor; after Dispose no binding remains and this yields null.
                return (DependencyProperty)binding?.Path?.PathParameters?[0];
            }
        }

        public DependencyObject Source
        {
            get
            {
                var binding = BindingOperations.GetBinding(this, ValueProperty);
                return (DependencyObject)binding?.Source;
            }
        }

        public object Value => GetValue(ValueProperty);

        #endregion

        #region Protected Methods

        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            ValueChanged?.Invoke(this, e);
        }

        #endregion

        #region Public Constants

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(object),
                typeof(PropertyWatcher),
                new PropertyMetadata(
                    Value_PropertyChangedCallback)
            );
        #endregion

        #region Private Methods

        private static void Value_PropertyChangedCallback(DependencyObject dpObject,
            DependencyPropertyChangedEventArgs e)
        {
            var watcher = dpObject as PropertyWatcher;
            // The callback is static because registration takes a static delegate, so the owner is
            // recovered by casting; a non-watcher owner is ignored.
            watcher?.OnValueChanged(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue));
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the binding is cleared at most once.
            if (IsDisposed) return;
            IsDisposed = true;
            if (disposing)
                BindingOperations.ClearBinding(this, ValueProperty);
        }

        #endregion
    }
}
