/*
 * Attached property that lets a UIElement's command bindings be assigned as one collection, for
 * example from XAML or a style. On each change the callback removes every binding of the old
 * collection from the element's CommandBindings, then adds each non-null binding of the new one,
 * so assigning a new collection swaps the whole set. Adding to or removing from the same
 * collection after it is assigned raises no change callback and does not reach the element.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;


namespace Obsalin.NETClient.Controls.Common.AttachedProperties
{
	public class CommandBindings
	{
		public static readonly DependencyProperty BindingsProperty = DependencyProperty.RegisterAttached(
		  "Bindings",
		  typeof(ICollection<CommandBinding>),
		  typeof(CommandBindings),
		  new PropertyMetadata(null, CommandBindings_Changed));

		public static ICollection<CommandBinding> GetBindings(UIElement element)
		{
			return (ICollection<CommandBinding>)element.GetValue(BindingsProperty);
		}

		public static void SetBindings(UIElement element, ICollection<CommandBinding> value)
		{
			element.SetValue(BindingsProperty, value);
		}

		private static void CommandBindings_Changed(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = dpObject as UIElement;

			// Targets that are not UIElements are ignored, since only they expose CommandBindings.
			if (element != null)
			{
				ICollection<CommandBinding> oldBindings = e.OldValue as ICollection<CommandBinding>;

				if (oldBindings != null)
				{
					foreach (CommandBinding commandBinding in oldBindings)
					{
						element.CommandBindings.Remove(commandBinding);
					}
				}

				ICollection<CommandBinding> newBindings = e.NewValue as ICollection<CommandBinding>;

				if (newBindings != null)
				{
					foreach (CommandBinding commandBinding in newBindings)
					{
						if (commandBinding != null)
						{
							element.CommandBindings.Add(commandBinding);
						}
					}
				}
			}
		}
	}
}
