/*
 * Immutable snapshot of one document field: its kind, name, current value and two integer
 * positions, all fixed at construction. The manager orders lists of these by StartPositionInDoc.
 */
namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common
{
	public class OfficeFormField
	{
		public OfficeFormField(OfficeFormFieldType type, string name, string value, int indexInFormFieldCollection, int startPositionInDoc)
		{
			Type = type;
			Name = name;
			Value = value;
			IndexInFormFieldCollection = indexInFormFieldCollection;
			StartPositionInDoc = startPositionInDoc;
		}

		public OfficeFormFieldType Type { get; private set; }
		public string Name { get; private set; }
		public string Value { get; private set; }
		public int IndexInFormFieldCollection { get; private set; }
		public int StartPositionInDoc { get; private set; }
	}
}
