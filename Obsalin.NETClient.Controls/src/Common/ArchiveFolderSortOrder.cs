namespace Obsalin.NETClient.Controls.Common
{
	///<summary>
	/// Describes the possible sort orders of an archive folder.
	///</summary>
	public enum ArchiveFolderSortOrder : int
	{
		AlphabeticalBottomUp = 1001,
		AlphabeticalTopDown = 1006,
		InsertDateBottomUp = 1003,
		InsertDateTopDown = 1005,
		DateBottomUp = 1002,
		DateTopDown = 1004,
		Manually = 1000,
		None = 1999
	}
}
