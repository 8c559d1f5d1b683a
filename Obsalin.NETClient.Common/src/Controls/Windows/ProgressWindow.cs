using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Common.Controls.Windows
{
    /// <summary>
    /// Small window showing a message and a running progress bar while a longer action works.
    /// </summary>
    public class ProgressWindow : Window
    {
        private readonly TextBlock _message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };

        public ProgressWindow()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStyle = WindowStyle.ToolWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            Content = new StackPanel { Margin = new Thickness(12), Children = { _message, new ProgressBar { IsIndeterminate = true, Height = 16 } } };
        }

        public IBusinessLayer BusinessLayer { get; set; }

        public string Message
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }
    }
}
