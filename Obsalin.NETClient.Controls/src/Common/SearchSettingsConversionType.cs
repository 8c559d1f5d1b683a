namespace Obsalin.NETClient.Controls.Common
{
	/// <summary>
	/// Describes the ways the SearchSettingsConverter processes Settings
	/// </summary>
	public enum SearchSettingsConversionType
	{
		/// <summary>
		/// Data Grid for Search in GridView
		/// </summary>
		Grid,
		/// <summary>
		/// Data Grid for Search in ShortView
		/// </summary>
		ShortGrid,
		/// <summary>
		/// Recent Search converted to the to a nice String
		/// </summary>
		RecentSearchToolTip,
		/// <summary>
		/// Recent Search converted to the to a nice String
		/// </summary>
		RecentSearchTitle
	}
}
