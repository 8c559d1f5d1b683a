/*
 * Holds a shared property-name constant for the form-field code.
 */
namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common
{
	public class Constants
	{
		public const string OBSALIN_DOCUMENT_DOC_MASK_ID_PROPERTY_NAME = "OBSALINDocMaskId";
	}
}
