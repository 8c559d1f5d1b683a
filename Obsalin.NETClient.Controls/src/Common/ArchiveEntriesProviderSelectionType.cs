namespace Obsalin.NETClient.Controls.Common
{
	/// <summary>
	/// Provides information what triggered the selection change.
	/// </summary>
	public enum ArchiveEntriesProviderSelectionType
	{
		/// <summary>
		/// The selection change was triggered by a viewModeSelection change.
		/// </summary>
		ByTabSwitch,
		/// <summary>
		/// The selection change was triggered by a mouse click.
		/// </summary>
		ByMouseKlick,
		/// <summary>
		/// The selection change was triggered by code.
		/// </summary>
		ByCodeBehind,
		/// <summary>
		/// The selection was set on a targetItem (SetFocusOn).
		/// </summary>
		BySetingFocusOn
	}
}
