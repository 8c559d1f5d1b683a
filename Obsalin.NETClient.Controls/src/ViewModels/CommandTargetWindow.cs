using System.Windows;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Closes the window that holds the command bindings of a view model (the sender of the command).
    /// </summary>
    internal static class CommandTargetWindow
    {
        public static void Close(object sender, bool dialogResult)
        {
            var window = sender as Window ?? (sender is DependencyObject element ? Window.GetWindow(element) : null);
            if (window != null)
            {
                window.DialogResult = dialogResult;
            }
        }
    }
}
