using System.Windows;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;

namespace Obsalin.NETClient.Controls.Common.Events
{
    /// <summary>
    /// Carries the column filter whose input changed or whose popup opens.
    /// </summary>
    public class FilterRoutedEventArgs : RoutedEventArgs
    {
        public FilterRoutedEventArgs(IListViewClmnValuesFilter filter)
        {
            Filter = filter;
        }

        public IListViewClmnValuesFilter Filter { get; private set; }
    }
}
