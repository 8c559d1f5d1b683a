using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Shows the name, version and copyright of the application (the entry assembly, else this part).
    /// </summary>
    public class ApplicationInfoControl : UserControl
    {
        public ApplicationInfoControl()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var name = assembly.GetName();
            var copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;

            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = name.Name, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = name.Version?.ToString() });
            if (!string.IsNullOrEmpty(copyright))
            {
                panel.Children.Add(new TextBlock { Text = copyright });
            }
            Content = panel;
        }
    }
}
