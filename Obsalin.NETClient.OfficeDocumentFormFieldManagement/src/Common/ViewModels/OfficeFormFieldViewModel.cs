/*
 * One row of the form-field overview: a form field of the document with its kind, name and value.
 */
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.ViewModels
{
	public class OfficeFormFieldViewModel
	{
		public OfficeFormFieldViewModel(OfficeFormField formField)
		{
			FormField = formField;
		}

		public OfficeFormField FormField { get; private set; }

		public OfficeFormFieldType Type => FormField.Type;

		/// <summary>
		/// A field without a name shows the text for "no name".
		/// </summary>
		public string Name => string.IsNullOrEmpty(FormField.Name) ? Messages.Office_FormFieldOverview_NoName : FormField.Name;

		public string Value => FormField.Value;
	}
}
