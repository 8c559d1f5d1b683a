/*
 * Thrown when another form field of the document already has the name a field is to take.
 */
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions
{
	public class FormFieldNameAlreadyInUseException : FormFieldNameCanNotBeSetException
	{
		public FormFieldNameAlreadyInUseException(OfficeFormFieldType formFieldType, string formFieldName)
			: base(formFieldType, formFieldName, Messages.Office_FormFields_SetNameOfFormFieldFailed,
				string.Format(Messages.Office_FormFields_NameAlreadyInUse_Message, formFieldName), null)
		{
		}
	}
}
