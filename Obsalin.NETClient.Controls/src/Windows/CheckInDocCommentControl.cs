using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// The input of a check-in: version label and comment of the new version, whether it is a milestone (not deleteable),
    /// whether the document date becomes today and whether the dialog is shown again.
    /// </summary>
    public class CheckInDocCommentControl : UserControl
    {
        private readonly TextBox _versionTextBox;
        private readonly TextBox _commentTextBox;
        private readonly CheckBox _adjustDocDateCheckBox;
        private readonly CheckBox _nonDeleteableCheckBox;
        private readonly CheckBox _showDialogAgainCheckBox;

        public CheckInDocCommentControl(string lastVersion, string version, bool adjustDocDateToToday, int maxVersionLength, int maxCommentLength, bool isShowDialogAgainVisible)
        {
            _versionTextBox = new TextBox { Text = version, MaxLength = maxVersionLength > 0 ? maxVersionLength : 0, Margin = new Thickness(0, 2, 0, 8) };
            _commentTextBox = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 80, MaxLength = maxCommentLength > 0 ? maxCommentLength : 0, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Margin = new Thickness(0, 2, 0, 8) };
            _adjustDocDateCheckBox = new CheckBox { Content = StaticData.Messages.AdjustDocDateToToday, IsChecked = adjustDocDateToToday, Margin = new Thickness(0, 2, 0, 2) };
            _nonDeleteableCheckBox = new CheckBox { Content = StaticData.Messages.Not_Deleteable_Milestone_Version, Margin = new Thickness(0, 2, 0, 2) };
            _showDialogAgainCheckBox = new CheckBox { Content = StaticData.Messages.Options_ShowCommentDlgOnCheckIn, IsChecked = true, Margin = new Thickness(0, 2, 0, 2), Visibility = isShowDialogAgainVisible ? Visibility.Visible : Visibility.Collapsed };

            var panel = new StackPanel { MinWidth = 350 };
            if (!string.IsNullOrEmpty(lastVersion))
            {
                panel.Children.Add(new TextBlock { Text = StaticData.Messages.LastVersionInArchive + ": " + lastVersion, Margin = new Thickness(0, 0, 0, 8) });
            }
            panel.Children.Add(new TextBlock { Text = StaticData.Messages.Version });
            panel.Children.Add(_versionTextBox);
            panel.Children.Add(new TextBlock { Text = StaticData.Messages.Comment });
            panel.Children.Add(_commentTextBox);
            panel.Children.Add(_adjustDocDateCheckBox);
            panel.Children.Add(_nonDeleteableCheckBox);
            panel.Children.Add(_showDialogAgainCheckBox);
            Content = panel;
        }

        public string Version
        {
            get { return _versionTextBox.Text; }
        }

        public string Comment
        {
            get { return _commentTextBox.Text; }
        }

        public bool AdjustDocDateToToday
        {
            get { return _adjustDocDateCheckBox.IsChecked == true; }
        }

        public bool IsNonDeleteableDocVersion
        {
            get { return _nonDeleteableCheckBox.IsChecked == true; }
        }

        public bool ShowDialogAgain
        {
            get { return _showDialogAgainCheckBox.IsChecked == true; }
        }
    }
}
