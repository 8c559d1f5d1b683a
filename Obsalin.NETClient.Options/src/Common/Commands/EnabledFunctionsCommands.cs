using System.Windows.Input;

namespace Obsalin.NETClient.Options.Common.Commands
{
    /// <summary>
    /// Commands of the option that enables or disables the functions of the application.
    /// </summary>
    public static class EnabledFunctionsCommands
    {
        public static readonly RoutedUICommand EnableAllFunctions = new RoutedUICommand("Enable all functions", "EnableAllFunctions", typeof(EnabledFunctionsCommands));

        public static readonly RoutedUICommand DisableAllFunctions = new RoutedUICommand("Disable all functions", "DisableAllFunctions", typeof(EnabledFunctionsCommands));
    }
}
