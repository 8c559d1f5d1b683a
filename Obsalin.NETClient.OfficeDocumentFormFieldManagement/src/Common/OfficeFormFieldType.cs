/*
 * The three kinds of Word form fields; each kind has its own wrapper.
 */
namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common
{
	public enum OfficeFormFieldType
	{
		ContentControl,
		FormField,
		ActiveX
	}
}
