/*
 * Three boolean attached properties stored on Function objects, each with a typed getter and
 * setter. Every property defaults to true, so a Function on which nothing was set reads as enabled
 * by user right, enabled by option and disableable by option. The metadata registers no change
 * callbacks, so setting a value only stores it for readers of these accessors or bindings.
 */
using System.Windows;
using Obsalin.NETClient.Controls.Common.Functions;


namespace Obsalin.NETClient.Controls.Common.AttachedProperties
{
	public static class FunctionAttachedProperties
	{
		#region is....

		public static readonly DependencyProperty IsEnabledByUserRightProperty = DependencyProperty.RegisterAttached("IsEnabledByUserRight",
		typeof(bool), typeof(FunctionAttachedProperties), new PropertyMetadata(true));

		/// <summary>
		/// Function must be a DependencyObject here, since the value is read through GetValue.
		/// </summary>
		public static bool GetIsEnabledByUserRight(Function function)
		{
			return (bool)function.GetValue(IsEnabledByUserRightProperty);
		}

		public static void SetIsEnabledByUserRight(Function function, bool value)
		{
			function.SetValue(IsEnabledByUserRightProperty, value);
		}



		public static readonly DependencyProperty IsEnabledByOptionProperty = DependencyProperty.RegisterAttached("IsEnabledByOption",
		typeof(bool), typeof(FunctionAttachedProperties), new PropertyMetadata(true));

		public static bool GetIsEnabledByOption(Function function)
		{
			return (bool)function.GetValue(IsEnabledByOptionProperty);
		}

		public static void SetIsEnabledByOption(Function function, bool value)
		{
			function.SetValue(IsEnabledByOptionProperty, value);
		}

		/// <summary>
		/// Independent of IsEnabledByOption; nothing in this class links the two values.
		/// </summary>
		public static readonly DependencyProperty IsDisableableByOptionProperty = DependencyProperty.RegisterAttached("IsDisableableByOption",
		typeof(bool), typeof(FunctionAttachedProperties), new PropertyMetadata(true));

		public static bool GetIsDisableableByOption(Function function)
		{
			return (bool)function.GetValue(IsDisableableByOptionProperty);
		}

		public static void SetIsDisableableByOption(Function function, bool value)
		{
			function.SetValue(IsDisableableByOptionProperty, value);
		}
		#endregion //is

	}
}
