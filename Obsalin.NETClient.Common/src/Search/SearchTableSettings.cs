using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Search
{
  /// <summary>
  /// Class containing the sort settings of search result tables.
  /// </summary>
  public class SearchTableSettings
  {
    /// <summary>
    /// Column the search results are sorted by.
    /// </summary>
    public string SortColumn { get; set; }

    /// <summary>
    /// Sort direction for search results; ascending or descending. 
    /// </summary>
    public SortDirection SortDirection { get; set; }

    /// <summary>
    /// Column the search results in the mail client (Microsoft Outlook) are sorted by.
    /// </summary>
    public string OutlookSortColumn { get; set; }

    /// <summary>
    /// Sort direction for search results in the mail client (Microsoft Outlook); ascending or descending.
    /// </summary>
    public SortDirection OutlookSortDirection { get; set; }
  }
}
