/*
 * Hosts the form-field overview control in a window and keeps the window's command bindings in
 * step with its view model. When the DataContext changes, the bindings of an outgoing
 * OfficeFormFieldOverviewViewModel are removed and those of the incoming one are added. Disposing
 * detaches that handler and disposes the hosted control.
 */
using System;
using System.Windows;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.ViewModels;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Controls;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Windows
{
	/// <summary>
	/// Interaction logic for OfficeFormFieldOverviewWindow.xaml
	/// </summary>
	public partial class OfficeFormFieldOverviewWindow : Window, IDisposable
	{
		public OfficeFormFieldOverviewWindow()
		{
			InitializeComponent();

			DataContextChanged += OfficeFormFieldOverviewWindow_DataContextChanged;
		}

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

		#region Event Handler

		/// <summary>
		/// A DataContext that is not an OfficeFormFieldOverviewViewModel, including null, adds or
		/// removes nothing, so switching from a view model to null only removes its bindings.
		/// </summary>
		protected virtual void OfficeFormFieldOverviewWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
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

		/// <summary>
		/// The cleanup runs only once, because a second call finds IsDisposed already set.
		/// IsDisposed is set even when isDisposing is false.
		/// </summary>
		protected virtual void Dispose(bool isDisposing)
		{
			if (isDisposing && !IsDisposed)
			{
				DataContextChanged -= OfficeFormFieldOverviewWindow_DataContextChanged;
				OfficeFormFieldOverviewControl.Dispose();
			}
			IsDisposed = true;
		}

		#endregion
	}
}
