using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Search
{
  /// <summary>
  /// Entry of recent search.
  /// </summary>
  public class RecentSearch
  {
    /// <summary>
    /// Constructor setting all read only properties.
    /// </summary>
    /// <param name="title">Title of recent search.</param>
    /// <param name="tooltip">Tooltip for recent search.</param>
    /// <param name="searchType">Search type.</param>
    /// <param name="searchString">Search string.</param>
    public RecentSearch(string title, string tooltip, SearchType searchType, string searchString)
    {
      this.Title = title;
      this.ToolTip = tooltip;
      this.SearchType = searchType;
      this.SearchString = searchString;
    }

    /// <summary>
    /// Title.
    /// </summary>
    public string Title { get; protected set; }

    /// <summary>
    /// Tooltip.
    /// </summary>
    public string ToolTip { get; protected set; }

    /// <summary>
    /// SearchType.
    /// </summary>
    public SearchType SearchType { get; protected set; }

    /// <summary>
    /// SearchString.
    /// </summary>
    public string SearchString { get; protected set; }
  }
}
