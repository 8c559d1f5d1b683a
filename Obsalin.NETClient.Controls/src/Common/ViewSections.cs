/*
 * Explicitly numbered view sections, with Unknown as zero and the default.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum ViewSections
	{
		Unknown = 0,
		ArchiveTree = 1,
		SelectedFolderItems = 2
	}
}
