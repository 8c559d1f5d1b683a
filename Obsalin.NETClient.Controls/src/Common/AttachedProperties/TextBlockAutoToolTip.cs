/*
 * Attached flag that gives a TextBlock a tooltip showing its full text, visible only while that
 * text is trimmed. Enabling it creates a named ToolTip whose Visibility and Content are bound to
 * its PlacementTarget, the TextBlock it opens for, and a private converter measures the text to
 * decide visibility. Disabling removes only a tooltip carrying that name, so tooltips assigned
 * some other way are left alone.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;


namespace Obsalin.NETClient.Controls.Common.AttachedProperties
{
	public class TextBlockAutoToolTip
	{
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
		typeof(TextBlockAutoToolTip), new FrameworkPropertyMetadata(OnAutoToolTipEnabledChanged));

		private static readonly TrimmedTextBlockVisibilityConverter _trimmedTextBlockVisibilityConverter = new TrimmedTextBlockVisibilityConverter();
		/// <summary>
		/// Marks tooltips created here; disabling compares against it before clearing.
		/// </summary>
		private const string TOOL_TIP_NAME = "TextBlockAutoToolTip";

		public static void SetIsEnabled(TextBlock textBlock, bool isEnabled)
		{
			textBlock.SetValue(IsEnabledProperty, isEnabled);
		}

		private static void OnAutoToolTipEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			if (!(dependencyObject is TextBlock textBlock)) return;
			var newValue = (bool)args.NewValue;
			if (newValue)
			{
				// An existing tooltip is kept, and no automatic one is added on top of it.
				if (textBlock.ToolTip != null) return;

				var toolTip = new ToolTip
				{
					Name = TOOL_TIP_NAME
				};
				toolTip.SetBinding(UIElement.VisibilityProperty, new Binding
				{
					RelativeSource = new RelativeSource(RelativeSourceMode.Self),
					Path = new PropertyPath("PlacementTarget"),
					Converter = _trimmedTextBlockVisibilityConverter
				});
				toolTip.SetBinding(ContentControl.ContentProperty, new Binding
				{
					RelativeSource = new RelativeSource(RelativeSourceMode.Self),
					Path = new PropertyPath("PlacementTarget.Text")
				});
				textBlock.ToolTip = toolTip;
				return;
			}

			// The auto tooltip is turned off. Let's clear the tooltip itself:
			if (textBlock.ToolTip is ToolTip toolTip1 && string.Equals(toolTip1.Name, TOOL_TIP_NAME))
			{
				textBlock.ToolTip = null;
			}
		}

		private class TrimmedTextBlockVisibilityConverter : IValueConverter
		{
			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				var textBlock = value as TextBlock;
				// Without trimming nothing is cut off, so the tooltip stays collapsed.
				if (textBlock == null || textBlock.TextTrimming == TextTrimming.None) return Visibility.Collapsed;

				// Adds one pixel of slack to each dimension when layout rounding is on, so
				// rounding alone does not count as trimming.
				var actualWidth = textBlock.ActualWidth + (textBlock.UseLayoutRounding ? 1 : 0);
				var actualHeight = textBlock.ActualHeight + (textBlock.UseLayoutRounding ? 1 : 0);
				var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
				var formattedText = new FormattedText(textBlock.Text, Thread.CurrentThread.CurrentCulture,
				textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground)
				{
					MaxTextWidth = actualWidth
				};
				// The text counts as trimmed if it wraps taller than the block or its widest
				// unbreakable run exceeds the width; for example, a 120-pixel word in a 100-pixel
				// block with rounding gives MinWidth 120 > 101.
				var isEllipsisApplied = formattedText.Height > actualHeight || formattedText.MinWidth > formattedText.MaxTextWidth;
				return isEllipsisApplied ? Visibility.Visible : Visibility.Collapsed;
			}

			[Obsolete]
			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return null;
			}
		}
	}
}
