/*
 * An attached boolean property that, once set to true on a Selector, subscribes a KeyDown handler
 * that marks some arrow keys as handled. Up is handled on the first item, Down on the last, and
 * Left and Right in every case. A change from false to true subscribes the handler, and any other
 * change unsubscribes it.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Obsalin.NETClient.Controls.Common.Behaviors
{
    public class SelectorKeyboardNavigationAttachedBehavior
    {
        #region Properties

        public static readonly DependencyProperty FixElementHostKeyboardNavigationProperty = DependencyProperty.RegisterAttached("FixElementHostKeyboardNavigation", typeof(bool), typeof(SelectorKeyboardNavigationAttachedBehavior), new FrameworkPropertyMetadata(false, FixElementHostKeyboardNavigationChanged));

        #endregion

        #region EventHandler

        private static void FixElementHostKeyboardNavigationChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Non-Selector targets are ignored, so the value is stored but no handler is hooked.
            if (!(dependencyObject is Selector)) return;

            Selector selector = dependencyObject as Selector;

            // The handler is a static method, so unsubscribing works for any selector without
            // keeping per-instance state.
            if ((!(bool)dependencyPropertyChangedEventArgs.OldValue) && ((bool)dependencyPropertyChangedEventArgs.NewValue))
            {
                selector.KeyDown+=selector_KeyDown;
            }
            else
            {
                selector.KeyDown-=selector_KeyDown;
            }
        }

        private static void selector_KeyDown(object sender, KeyEventArgs e)
        {
            Selector selector = sender as Selector;
            if(selector==null)return;

            // SelectedIndex is -1 when nothing is selected, so Up is not handled then. With 5
            // items, Down is handled only at index 4, and an empty list has Count - 1 = -1, which
            // matches that unselected index.
            if (e.Key == Key.Up && selector.SelectedIndex == 0)
            {
                // Setting Handled means handlers that skip handled events, such as those on
                // ancestors along the bubbling route, do not act on this key.
                e.Handled = true;
            }
            else if (e.Key == Key.Down && selector.SelectedIndex == selector.Items.Count - 1)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Left || e.Key == Key.Right)
            {
                e.Handled = true;
            }
        }

        #endregion

        #region Public Methods

        public static void SetFixElementHostKeyboardNavigation(Selector selector, bool value)
        {
            selector.SetValue(FixElementHostKeyboardNavigationProperty, value);
        }

        public static bool GetFixElementHostKeyboardNavigation(Selector selector)
        {
            return (bool)selector.GetValue(FixElementHostKeyboardNavigationProperty);
        }

        #endregion
    }
}
