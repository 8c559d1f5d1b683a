/*
 * Reads, selects, renames and fills the form fields of a Word document, whatever their kind.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces
{
	/// <summary>
	/// These members cover fields of every kind, where IWordFormFieldWrapper handles one kind, so
	/// selecting by name takes the kind as well.
	/// </summary>
	public interface IWordFormFieldManager
	{
		/// <summary>
		/// The overview view model reads its rows from this when it is made and on each refresh.
		/// </summary>
		IEnumerable<OfficeFormField> GetFormFieldsOfActiveDocument(_Application wordApplication);

		IEnumerable<OfficeFormField> GetFormFields(Document document);

		Dictionary<string, OfficeFormField> GetFormFieldsAsDictionary(Document document);

		Dictionary<string, string> GetFormFieldsValuesAsDictionary(Document document);

		OfficeFormField GetSelectedFormField(_Application wordApplication);

		void SelectFormField(_Application wordApplication, OfficeFormField formFieldToSelect);

		/// <summary>
		/// Callers should keep the returned field, because FormFieldWrapper may add a new legacy
		/// field in place of the old one so it can take the name.
		/// </summary>
		OfficeFormField SetNameOfFormField(Document document, OfficeFormField formFieldToChange, string name);

		void SetValueOfFormField(Document document, OfficeFormField formFieldToChange, string value);

		void SelectFormFieldByName(_Application wordApplication, OfficeFormFieldType fieldType, string name);
	}
}
