/*
 * The form-field overview of the active Word document: it lists the document's form fields in
 * document order, read when it is made, and through its command bindings selects a field in the
 * document (go to) or reads the fields again (refresh). A field that can not be selected is
 * reported in a message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Office.Interop.Word;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.ViewModels
{
	public class OfficeFormFieldOverviewViewModel : INotifyPropertyChanged
	{
		#region Members

		/// <summary>
		/// Static, so the view can bind buttons to it. It acts on the row passed as its parameter,
		/// or else on SelectedFormField.
		/// </summary>
		public static readonly RoutedUICommand GoToFormFieldCommand =
			new RoutedUICommand(Messages.ToolTip_OfficeFormFieldOverview_GoTo, "GoToFormField", typeof(OfficeFormFieldOverviewViewModel));

		private readonly _Application _wordApplication;
		private readonly IWordFormFieldManager _formFieldManager;
		private ObservableCollection<OfficeFormFieldViewModel> _formFields = new ObservableCollection<OfficeFormFieldViewModel>();
		private OfficeFormFieldViewModel _selectedFormField;

		#endregion

		#region Constructors

		public OfficeFormFieldOverviewViewModel(_Application wordApplication, IWordFormFieldManager formFieldManager)
		{
			_wordApplication = wordApplication ?? throw new ArgumentNullException(nameof(wordApplication));
			_formFieldManager = formFieldManager ?? throw new ArgumentNullException(nameof(formFieldManager));

			// These bindings are left for the view to attach. Refresh calls LoadFormFields, so the
			// list is read again from the active document.
			CommandBindings = new List<CommandBinding>
			{
				new CommandBinding(GoToFormFieldCommand, GoToFormField_Executed, GoToFormField_CanExecute),
				new CommandBinding(NavigationCommands.Refresh, (sender, e) => LoadFormFields())
			};

			// The fields are read at once, and an exception from the manager is not caught here,
			// so it leaves the constructor.
			LoadFormFields();
		}

		#endregion

		#region Properties

		public event PropertyChangedEventHandler PropertyChanged;

		public List<CommandBinding> CommandBindings { get; private set; }

		public ObservableCollection<OfficeFormFieldViewModel> FormFields
		{
			get { return _formFields; }
			// Private, and it raises PropertyChanged because LoadFormFields swaps in a whole new
			// collection rather than editing the bound one.
			private set
			{
				_formFields = value;
				OnPropertyChanged(nameof(FormFields));
			}
		}

		public OfficeFormFieldViewModel SelectedFormField
		{
			get { return _selectedFormField; }
			set
			{
				_selectedFormField = value;
				OnPropertyChanged(nameof(SelectedFormField));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds a new collection of rows on each call. SelectedFormField is left as it was, so it
		/// can still hold a row of the previous collection.
		/// </summary>
		public void LoadFormFields()
		{
			FormFields = new ObservableCollection<OfficeFormFieldViewModel>(
				_formFieldManager.GetFormFieldsOfActiveDocument(_wordApplication).Select(f => new OfficeFormFieldViewModel(f)));
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Event Handler

		private void GoToFormField_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// A row passed as parameter, for example by a button inside that row, wins over the
			// selected row. With neither, the command is disabled.
			e.CanExecute = (e.Parameter as OfficeFormFieldViewModel ?? SelectedFormField) != null;
		}

		private void GoToFormField_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The row is chosen the same way as in GoToFormField_CanExecute.
			var formField = e.Parameter as OfficeFormFieldViewModel ?? SelectedFormField;
			try
			{
				_formFieldManager.SelectFormField(_wordApplication, formField.FormField);
			}
			catch (Exception ex)
			{
				// Any failure is logged with the row's shown name and reported in an error box,
				// and it is not thrown further.
				this.LogError("Going to the form field " + formField.Name + " failed.", ex);
				CustomMessageBoxWindow.Show(Messages.Office_FormFieldOverview_Title, Messages.Office_FormFields_GoToFailed_Header,
					Messages.Office_FormFields_GoToFailed_Message, MessageBoxImage.Error);
			}
		}

		#endregion
	}
}
