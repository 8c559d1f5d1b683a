using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.CustomListView.View
{
    /// <summary>
    /// Item container of the <see cref="SfgListView"/>; styled by the list view's item container style.
    /// </summary>
    public class CustomListViewItem : ListViewItem
    {
    }
}
