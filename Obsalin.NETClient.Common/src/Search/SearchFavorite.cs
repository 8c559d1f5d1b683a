using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Obsalin.NETClient.Common.Search
{
  /// <summary>
  /// A search the user keeps under a name. The name is edited in EditedName and taken over by SaveValues.
  /// </summary>
  public class SearchFavorite : RecentSearch, INotifyPropertyChanged
  {
    private string _name;
    private string _editedName;

    /// <summary>
    /// Creates a favourite of the given search, named after its title.
    /// </summary>
    public SearchFavorite(RecentSearch recentSearch)
      : base(recentSearch.Title, recentSearch.ToolTip, recentSearch.SearchType, recentSearch.SearchString)
    {
      _name = recentSearch.Title;
      _editedName = recentSearch.Title;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Name of the favourite.
    /// </summary>
    public string Name
    {
      get { return _name; }
      private set { SetField(ref _name, value); }
    }

    /// <summary>
    /// Name as the user is editing it.
    /// </summary>
    public string EditedName
    {
      get { return _editedName; }
      set { SetField(ref _editedName, value); }
    }

    /// <summary>
    /// Takes over the edited values.
    /// </summary>
    public void SaveValues()
    {
      Name = string.IsNullOrWhiteSpace(EditedName) ? Name : EditedName.Trim();
      EditedName = Name;
    }

    private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      if (!Equals(field, value))
      {
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
