/*
 * Two boolean attached properties, IsSelected and IsExpanded, that can be set on any
 * DependencyObject and both default to false. Each accessor throws ArgumentNullException for a
 * null target before touching the value. No change callbacks are registered, so setting a value
 * only stores it for bindings or styles to read.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace Obsalin.NETClient.Controls.Common.AttachedProperties
{
	public class TreeViewItemAttachedProperties : DependencyObject
	{
		/// <summary>
		/// No metadata options are given, so the property neither binds two-way by default nor
		/// inherits down the tree.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =
		 DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(TreeViewItemAttachedProperties), new FrameworkPropertyMetadata(false));

		public static readonly DependencyProperty IsExpandedProperty =
		 DependencyProperty.RegisterAttached("IsExpanded", typeof(bool), typeof(TreeViewItemAttachedProperties), new FrameworkPropertyMetadata(false));

		public static void SetIsSelected(DependencyObject dpObject, bool isSelected)
		{
			if (dpObject == null)
			{
				throw new ArgumentNullException("dpObject");
			}

			dpObject.SetValue(IsSelectedProperty, isSelected);
		}

		public static void SetIsExpanded(DependencyObject dpObject, bool isExpanded)
		{
			if (dpObject == null)
			{
				throw new ArgumentNullException("dpObject");
			}

			dpObject.SetValue(IsExpandedProperty, isExpanded);
		}

		public static bool GetIsSelected(DependencyObject dpObject)
		{
			if (dpObject == null)
			{
				throw new ArgumentNullException("dpObject");
			}

			return (bool)dpObject.GetValue(IsSelectedProperty);
		}

		public static bool GetIsExpanded(DependencyObject dpObject)
		{
			if (dpObject == null)
			{
				throw new ArgumentNullException("dpObject");
			}

			return (bool)dpObject.GetValue(IsExpandedProperty);
		}
	}
}
