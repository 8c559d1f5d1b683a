using System.Windows;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Edits the index data of an archive entry; OK checks the input, writes it into the entry and closes with DialogResult true.
    /// </summary>
    public class IndexDataManagementWindow : Window
    {
        public IndexDataManagementWindow()
        {
            Title = Messages.IndexDataManagementWindowTitle;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            IndexDataManagementControl = new IndexDataManagementControl();
            Content = DialogContent.CreateLayout(null, IndexDataManagementControl, DialogContent.CreateOkCancelButtons(this, Accept));
        }

        public IndexDataManagementControl IndexDataManagementControl { get; private set; }

        private bool Accept()
        {
            var viewModel = IndexDataManagementControl.IndexDataManagementViewModel;
            if (viewModel == null)
            {
                return false;
            }

            string invalidInput = viewModel.GetFirstValidationError();
            if (invalidInput != null)
            {
                CustomMessageBoxWindow.Show(Title, Messages.IndexDataManagementWindowTitle, string.Format(Messages.IndexDataOfFieldIsNotValid, invalidInput), MessageBoxImage.Warning, MessageBoxButton.OK, false, this);
                return false;
            }

            viewModel.ApplyIndexData();
            return true;
        }
    }
}
