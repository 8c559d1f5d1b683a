using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Obsalin.NETClient.Controls.UControls
{
    /// <summary>
    /// A text that turns into a text box while IsInEditMode is set. Enter or leaving the box ends
    /// the edit and keeps the text, Escape ends it and restores the text; either raises EditModeLeft.
    /// </summary>
    public class EditableTextBlock : ContentControl
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EditableTextBlock),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsInEditMode_Changed));

        public static readonly RoutedEvent EditModeLeftEvent =
            EventManager.RegisterRoutedEvent("EditModeLeft", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EditableTextBlock));

        private readonly TextBlock _textBlock;
        private readonly TextBox _textBox;
        private string _textBeforeEdit;

        public EditableTextBlock()
        {
            _textBlock = new TextBlock();
            _textBlock.SetBinding(TextBlock.TextProperty, new Binding(nameof(Text)) { Source = this });
            _textBox = new TextBox();
            _textBox.SetBinding(TextBox.TextProperty, new Binding(nameof(Text)) { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            _textBox.KeyDown += TextBox_KeyDown;
            _textBox.LostKeyboardFocus += (s, e) => LeaveEditMode(false);
            Content = _textBlock;
        }

        public event RoutedEventHandler EditModeLeft
        {
            add { AddHandler(EditModeLeftEvent, value); }
            remove { RemoveHandler(EditModeLeftEvent, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        private static void IsInEditMode_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (EditableTextBlock)d;
            if ((bool)e.NewValue)
            {
                control._textBeforeEdit = control.Text;
                control.Content = control._textBox;
                control.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    control._textBox.Focus();
                    control._textBox.SelectAll();
                }));
            }
            else
            {
                control.Content = control._textBlock;
                control.RaiseEvent(new RoutedEventArgs(EditModeLeftEvent, control));
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                LeaveEditMode(e.Key == Key.Escape);
                e.Handled = true;
            }
        }

        private void LeaveEditMode(bool restoreText)
        {
            if (!IsInEditMode)
            {
                return;
            }
            if (restoreText)
            {
                Text = _textBeforeEdit;
            }
            IsInEditMode = false;
        }
    }
}
