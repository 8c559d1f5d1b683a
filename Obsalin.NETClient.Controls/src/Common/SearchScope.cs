/*
 * Search range choices; Archive is zero and therefore the default.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum SearchScope : int
	{
		Archive,
		CurrentFolder,
		Subfolders
	}
}
