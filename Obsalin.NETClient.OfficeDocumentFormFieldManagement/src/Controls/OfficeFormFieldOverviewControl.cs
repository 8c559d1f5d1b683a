/*
 * Templated control that shows the overview's form fields in an SfgListView, which it finds in its
 * template under PART_FormFieldsListView. Once the template is applied, it gives that list the
 * filter and group-name converter created in the constructor and scrolls the current selection
 * into view. Like its hosting window, it copies the command bindings of an
 * OfficeFormFieldOverviewViewModel DataContext into its own CommandBindings and swaps them
 * whenever the DataContext changes. Dispose only detaches the DataContextChanged handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Controls.Common.Interfaces;
using Obsalin.NETClient.Controls.CustomListView;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Converter;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Filter;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.ViewModels;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Controls
{
	[TemplatePart(Name = "PART_FormFieldsListView", Type = typeof(SfgListView))]
	public class OfficeFormFieldOverviewControl : Control, IDisposable
	{
		#region Members
		#region Inner Controls

		protected SfgListView formFieldsSfgListView;

		#endregion

		protected IListViewItemsCustomFilter officeFormFieldVMFilter;
		protected IGroupNameConverter officeFormFieldVMGroupNameConverter;
		#endregion

		#region Constructors

		/// <summary>
		/// Points the default style key at this type so WPF looks up its template in the theme
		/// resources. It also turns off IsTabStop so that Tab moves past the control itself to its
		/// inner elements.
		/// </summary>
		static OfficeFormFieldOverviewControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(OfficeFormFieldOverviewControl), new FrameworkPropertyMetadata(typeof(OfficeFormFieldOverviewControl)));
			IsTabStopProperty.OverrideMetadata(typeof(OfficeFormFieldOverviewControl), new FrameworkPropertyMetadata(false));
		}

		public OfficeFormFieldOverviewControl()
		{
			DataContextChanged += OfficeFormFieldOverviewControl_DataContextChanged;
			officeFormFieldVMGroupNameConverter = new OfficeFormFieldViewModelGroupNameConverter();
			officeFormFieldVMFilter = new OfficeFormFieldViewModelListViewItemsCustomFilter();
		}

		#endregion

		#region Implementation of IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Properties

		public bool IsDisposed { get; protected set; }

		#endregion

		#region Overrides

		/// <summary>
		/// If the template has no element of that name, or that element is not an SfgListView, the
		/// field stays null and the list gets no filter or converter.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			GetInnerElementReferences();

			if (formFieldsSfgListView != null)
			{
				formFieldsSfgListView.CustomFilter = officeFormFieldVMFilter;
				// The explicit cast throws InvalidCastException if the converter does not also
				// implement IValueConverter.
				formFieldsSfgListView.GroupNamesConverter = officeFormFieldVMGroupNameConverter;
				
				try
				{
					// Any exception from scrolling is swallowed, so a failure here cannot stop the
					// template from being applied.
					if (formFieldsSfgListView.SelectedItem != null)
					{
						formFieldsSfgListView.ScrollIntoView(formFieldsSfgListView.SelectedItem);
					}
				}
				catch
				{
					// ignored
				}
			}
		}
		#endregion

		#region Methods

		protected virtual void GetInnerElementReferences()
		{
			if (Template != null)
			{
				formFieldsSfgListView = Template.FindName("PART_FormFieldsListView", this) as SfgListView;
			}
		}

		#endregion

		#region Event Handler

		protected virtual void OfficeFormFieldOverviewControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is OfficeFormFieldOverviewViewModel)
			{
				var oldValue = e.OldValue as OfficeFormFieldOverviewViewModel;
				foreach (var commandBinding in oldValue.CommandBindings)
				{
					CommandBindings.Remove(commandBinding);
				}
			}

			if (e.NewValue is OfficeFormFieldOverviewViewModel)
			{
				var newValue = e.NewValue as OfficeFormFieldOverviewViewModel;
				foreach (var commandBinding in newValue.CommandBindings)
				{
					CommandBindings.Add(commandBinding);
				}
			}
		}

		#endregion

		#region Private Method

		protected virtual void Dispose(bool isDisposing)
		{
			if (isDisposing && !IsDisposed)
			{
				DataContextChanged -= OfficeFormFieldOverviewControl_DataContextChanged;
			}
			IsDisposed = true;
		}

		#endregion
	}
}
