/*
 * Thrown when a form field can not take the given name. Header is a short title for the failure,
 * the message its explanation.
 */
using System;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions
{
	public class FormFieldNameCanNotBeSetException : Exception
	{
		public FormFieldNameCanNotBeSetException(OfficeFormFieldType formFieldType, string formFieldName, string header, string message, Exception innerException)
			: base(message, innerException)
		{
			FormFieldType = formFieldType;
			FormFieldName = formFieldName;
			Header = header;
		}

		public OfficeFormFieldType FormFieldType { get; private set; }
		public string FormFieldName { get; private set; }
		public string Header { get; private set; }
	}
}
