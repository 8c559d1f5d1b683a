/*
 * Root folder state: Ok is zero and the default, otherwise Deleted or AccessDenied.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum RootFolderStatus
	{
		Ok,
		Deleted,
		AccessDenied
	}
}
