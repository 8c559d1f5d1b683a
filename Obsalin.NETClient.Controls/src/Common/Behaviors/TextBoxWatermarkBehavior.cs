/*
 * Watermark for a TextBox, built on the base behavior's adorner handling. The adorner shows only
 * while the box is empty, enabled and without keyboard focus, and either writable or allowed to
 * show when read-only. Text, focus-within and enabled changes trigger a re-check, and so does
 * IsReadOnly, which is observed through a PropertyWatcher created on each subscription.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Obsalin.NETClient.Common.Controls;

namespace Obsalin.NETClient.Controls.Common.Behaviors
{
	public class TextBoxWatermarkBehavior : WatermarkBaseBehavior<TextBox>
	{
		#region Properties

		/// <summary>
		/// Defaults to false, so a read-only box hides its watermark unless this is turned on.
		/// </summary>
		public static readonly DependencyProperty ShowIfReadOnlyProperty = DependencyProperty.Register("ShowIfReadOnly", typeof(bool), typeof(TextBoxWatermarkBehavior), new PropertyMetadata(false));

		public bool ShowIfReadOnly
		{
			get { return (bool)GetValue(ShowIfReadOnlyProperty); }
			set { SetValue(ShowIfReadOnlyProperty, value); }
		}

		#endregion
		private PropertyWatcher _isReadOnlyWatcher;

		#region Overrides

		protected override void AddEventHandlers()
		{
			if (AssociatedObject != null)
			{
				// Unsubscribing first keeps repeated calls from attaching the same handlers twice
				// and disposes any earlier watcher before a new one replaces it.
				RemoveEventHandlers();
				AssociatedObject.TextChanged += UpdateAdornerEventHandler;
				AssociatedObject.IsKeyboardFocusWithinChanged += UpdateAdornerPropertyChangedEventHandler;
				AssociatedObject.IsEnabledChanged += UpdateAdornerPropertyChangedEventHandler;
				_isReadOnlyWatcher = new PropertyWatcher(AssociatedObject, TextBoxBase.IsReadOnlyProperty);
				_isReadOnlyWatcher.ValueChanged += UpdateAdornerEventHandler;
				
            }
		}

		protected override void RemoveEventHandlers()
		{
			if (AssociatedObject != null)
			{
				AssociatedObject.TextChanged -= UpdateAdornerEventHandler;
				AssociatedObject.IsKeyboardFocusWithinChanged -= UpdateAdornerPropertyChangedEventHandler;
				AssociatedObject.IsEnabledChanged -= UpdateAdornerPropertyChangedEventHandler;
                // The field is null until AddEventHandlers has run with an element present.
                if (_isReadOnlyWatcher != null)
                {
                    _isReadOnlyWatcher.ValueChanged -= UpdateAdornerEventHandler;
                    _isReadOnlyWatcher.Dispose();
                }
			}
		}

		protected override void UpdateAdorner()
		{
			// Any one condition hides the watermark. For example, an empty, enabled, unfocused
			// read-only box shows it only when ShowIfReadOnly is true. DisplayedAdorner may still
			// be null before Loaded, and both AddAdorner and RemoveAdorner then do nothing.
			if (AssociatedObject.IsKeyboardFocusWithin || (!ShowIfReadOnly && AssociatedObject.IsReadOnly) || AssociatedObject.Text.Length > 0 || !AssociatedObject.IsEnabled)
			{
				RemoveAdorner(DisplayedAdorner);
			}
			else
			{
				AddAdorner(DisplayedAdorner);
			}
		}

		#endregion
	}
}
