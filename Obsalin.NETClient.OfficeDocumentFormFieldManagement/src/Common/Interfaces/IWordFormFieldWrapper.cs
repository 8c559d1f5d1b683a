/*
 * Reads, selects, renames and fills the Word form fields of one kind.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Interfaces
{
	public interface IWordFormFieldWrapper
	{
		/// <summary>
		/// FormFieldWrapper stamps this kind on every OfficeFormField it creates and on each
		/// exception it throws.
		/// </summary>
		OfficeFormFieldType Type { get; }

		IEnumerable<OfficeFormField> GetFormFields(Document document);

		OfficeFormField GetSelectedFormField(_Application wordApplication);

		void SelectFormField(_Application wordApplication, OfficeFormField formFieldToSelect);

		void SelectFormFieldByName(_Application wordApplication, string name);

		/// <summary>
		/// The returned field describes the field after renaming, which may be a newly added field
		/// rather than the one passed in.
		/// </summary>
		OfficeFormField SetNameOfFormField(Document document, OfficeFormField formFieldToChange, string name);

		void SetValueOfFormField(Document document, OfficeFormField formFieldToChange, string value);
	}
}
