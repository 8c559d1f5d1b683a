using System.Windows.Input;

namespace Obsalin.NETClient.Common.Controls.Commands
{
    public static class HelpServicesCommands
    {
        /// <summary>
        /// Shows the context help; the parameter is the id of the help topic.
        /// </summary>
        public static readonly RoutedUICommand ShowContextHelp = new RoutedUICommand("Show context help", "ShowContextHelp", typeof(HelpServicesCommands));
    }
}
