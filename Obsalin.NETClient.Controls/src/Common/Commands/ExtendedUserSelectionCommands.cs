using System.Windows.Input;

namespace Obsalin.NETClient.Controls.Common.Commands
{
    /// <summary>
    /// Commands of the extended user selection: move the given users, groups or globals into the
    /// selected list or out of it. The parameter is the list of entries.
    /// </summary>
    public static class ExtendedUserSelectionCommands
    {
        public static readonly RoutedCommand SelectUser = new RoutedCommand("SelectUser", typeof(ExtendedUserSelectionCommands));

        public static readonly RoutedCommand DeselectUser = new RoutedCommand("DeselectUser", typeof(ExtendedUserSelectionCommands));
    }
}
