/*
 * Modal dialog around the assignment control: Ok closes it with true once an Outlook folder and a
 * destination archive folder are chosen and the dynamic archive path is valid; Cancel closes it
 * with false.
 */
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.OutlookStoresManagement.Commands;
using Obsalin.NETClient.OutlookStoresManagement.Controls;

namespace Obsalin.NETClient.OutlookStoresManagement.Windows
{
    public partial class MAPIFolderToArchiveFolderAssignmentDialog : Window
    {
        public MAPIFolderToArchiveFolderAssignmentDialog()
        {
            InitializeComponent();

            CommandBindings.Add(new CommandBinding(WindowCommands.Ok, OkCommand_Executed, CanExecute_OkCommand));
            CommandBindings.Add(new CommandBinding(WindowCommands.Cancel, CancelCommand_Executed));
        }

        public MAPIFolderToArchiveFolderAssignmentControl MapiFolderToArchiveFolderAssignmentControl
        {
            get { return AssignmentControl; }
        }

        private void CanExecute_OkCommand(object source, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = AssignmentControl.SelectedMAPIFolder != null
                           && AssignmentControl.DestinationArchiveFolderForMailsToArchive != null
                           && AssignmentControl.IsDynamicArchivePathValid;
        }

        private void OkCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
