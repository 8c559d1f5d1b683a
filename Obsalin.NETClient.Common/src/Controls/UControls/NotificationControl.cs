using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Obsalin.NETClient.Common.Controls.UControls
{
    /// <summary>
    /// Shows a notification text in a bordered box.
    /// </summary>
    public class NotificationControl : UserControl
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(NotificationControl), new PropertyMetadata(null));

        public NotificationControl()
        {
            var text = new TextBlock { Margin = new Thickness(12), TextWrapping = TextWrapping.Wrap, MaxWidth = 320 };
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Message)) { Source = this });
            Content = new Border
            {
                Background = SystemColors.InfoBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
                Child = text
            };
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
    }
}
