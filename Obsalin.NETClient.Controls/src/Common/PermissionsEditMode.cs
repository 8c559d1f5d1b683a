namespace Obsalin.NETClient.Controls.Common
{
	public enum PermissionsEditMode
	{
		Folder,
		Document,
		Notes,
		/// <summary>
		/// sets the permission in the server stamp mode
		/// </summary>
		TextStamp,
		/// <summary>
		/// sets the permission in the server image stamp mode
		/// </summary>
		ImageStamp,
		Mask,
		IndexingField,
		WorkflowTemplate,
		Workflow
	}
}
