using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common;
using Image = System.Windows.Controls.Image;

namespace Obsalin.NETClient.Controls.Windows.TaskOptionsWindow
{
    /// <summary>
    /// A dialog that asks the user to choose one of several command buttons, with a main instruction, details,
    /// an optional expandable content and an optional verification check box ("don't ask again").
    /// </summary>
    public class TaskOptionsWindow : Window
    {
        public TaskOptionsWindow()
        {
            CommandButtons = new ObservableCollection<TaskOptionsWindowButton>();
            Result = new TaskOptionsWindowResult(null, false);
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            MinWidth = 400;
            MaxWidth = 700;
        }

        #region properties

        public IBusinessLayer BusinessLayer { get; set; }

        public string WindowTitle
        {
            get { return Title; }
            set { Title = value; }
        }

        public DialogIconType MainIconType { get; set; }

        public string MainInstruction { get; set; }

        public string MainInstructionDetails { get; set; }

        public ObservableCollection<TaskOptionsWindowButton> CommandButtons { get; private set; }

        public bool ShowExpansion { get; set; }

        public string ExpansionBtnContent { get; set; }

        public object ExpansionContent { get; set; }

        public DataTemplate ExpansionContentDataTemplate { get; set; }

        public bool IsExpansionExpanded { get; set; }

        public bool IsExpanderScrollViewerEnabled { get; set; }

        public bool ShowVerification { get; set; }

        public string VerificationHeader { get; set; }

        public string VerificationDetails { get; set; }

        public bool? IsVerificationChecked { get; set; }

        /// <summary>
        /// The choice of the user; its command button is null as long as none was chosen.
        /// </summary>
        public TaskOptionsWindowResult Result { get; private set; }

        public bool HasResult
        {
            get { return Result != null && Result.CommandButton != null; }
        }

        #endregion

        #region methods

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            Content = CreateContent();
        }

        protected virtual UIElement CreateContent()
        {
            var root = new StackPanel { Margin = new Thickness(12) };

            var header = new DockPanel { Margin = new Thickness(0, 0, 0, 12) };
            ImageSource mainIcon = GetMainIcon(MainIconType);
            if (mainIcon != null)
            {
                var icon = new Image { Source = mainIcon, Width = 32, Height = 32, Margin = new Thickness(0, 0, 12, 0), VerticalAlignment = VerticalAlignment.Top };
                DockPanel.SetDock(icon, Dock.Left);
                header.Children.Add(icon);
            }

            var texts = new StackPanel();
            texts.Children.Add(new TextBlock { Text = MainInstruction, FontSize = 14, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
            if (!string.IsNullOrEmpty(MainInstructionDetails))
            {
                texts.Children.Add(new TextBlock { Text = MainInstructionDetails, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0) });
            }
            header.Children.Add(texts);
            root.Children.Add(header);

            foreach (TaskOptionsWindowButton commandButton in CommandButtons)
            {
                root.Children.Add(CreateButton(commandButton));
            }

            if (ShowExpansion)
            {
                var expansionContent = new ContentControl { Content = ExpansionContent, ContentTemplate = ExpansionContentDataTemplate };
                var expander = new Expander
                {
                    Header = ExpansionBtnContent,
                    IsExpanded = IsExpansionExpanded,
                    Margin = new Thickness(0, 12, 0, 0),
                    Content = IsExpanderScrollViewerEnabled
                        ? (object)new ScrollViewer { Content = expansionContent, MaxHeight = 300, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }
                        : expansionContent
                };
                root.Children.Add(expander);
            }

            if (ShowVerification)
            {
                var verification = new CheckBox
                {
                    Content = VerificationHeader,
                    ToolTip = VerificationDetails,
                    IsChecked = IsVerificationChecked ?? false,
                    Margin = new Thickness(0, 12, 0, 0)
                };
                verification.Checked += (s, e) => IsVerificationChecked = true;
                verification.Unchecked += (s, e) => IsVerificationChecked = false;
                root.Children.Add(verification);

                if (!string.IsNullOrEmpty(VerificationDetails))
                {
                    root.Children.Add(new TextBlock { Text = VerificationDetails, TextWrapping = TextWrapping.Wrap, Foreground = System.Windows.Media.Brushes.Gray, Margin = new Thickness(20, 2, 0, 0) });
                }
            }

            return root;
        }

        protected virtual Button CreateButton(TaskOptionsWindowButton commandButton)
        {
            var panel = new DockPanel();
            if (commandButton.Image != null)
            {
                var image = new Image { Source = commandButton.Image, Width = 32, Height = 32, Margin = new Thickness(0, 0, 8, 0), VerticalAlignment = VerticalAlignment.Top };
                DockPanel.SetDock(image, Dock.Left);
                panel.Children.Add(image);
            }

            var texts = new StackPanel();
            texts.Children.Add(new TextBlock { Text = commandButton.Text, FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap });
            if (!string.IsNullOrEmpty(commandButton.Details))
            {
                texts.Children.Add(new TextBlock { Text = commandButton.Details, TextWrapping = TextWrapping.Wrap });
            }
            panel.Children.Add(texts);

            var button = new Button
            {
                Content = panel,
                IsDefault = commandButton.IsDefault,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                Padding = new Thickness(8),
                Margin = new Thickness(0, 2, 0, 2)
            };
            button.Click += (s, e) =>
            {
                Result = new TaskOptionsWindowResult(commandButton, IsVerificationChecked == true);
                DialogResult = true;
            };

            return button;
        }

        private static ImageSource GetMainIcon(DialogIconType iconType)
        {
            Icon icon;
            switch (iconType)
            {
                case DialogIconType.Warning:
                    icon = SystemIcons.Warning;
                    break;
                case DialogIconType.Information:
                    icon = SystemIcons.Information;
                    break;
                case DialogIconType.Error:
                    icon = SystemIcons.Error;
                    break;
                case DialogIconType.Question:
                    icon = SystemIcons.Question;
                    break;
                case DialogIconType.Shield:
                    icon = SystemIcons.Shield;
                    break;
                default:
                    return null;
            }

            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        #endregion
    }
}
