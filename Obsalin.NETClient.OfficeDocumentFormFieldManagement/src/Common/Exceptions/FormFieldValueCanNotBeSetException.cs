/*
 * Thrown when a value can not be written into a form field, or does not read back as written.
 * Header is a short title for the failure, the message its explanation.
 */
using System;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Exceptions
{
	public class FormFieldValueCanNotBeSetException : Exception
	{
		public FormFieldValueCanNotBeSetException(OfficeFormFieldType formFieldType, string formFieldName, string value, string header, string message)
			: base(message)
		{
			FormFieldType = formFieldType;
			FormFieldName = formFieldName;
			Value = value;
			Header = header;
		}

		public OfficeFormFieldType FormFieldType { get; private set; }
		public string FormFieldName { get; private set; }
		public string Value { get; private set; }
		public string Header { get; private set; }
	}
}
