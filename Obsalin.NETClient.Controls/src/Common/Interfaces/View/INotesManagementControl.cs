/*
 * Declares a notes control with a settable view model and Visibility, plus a method that updates
 * command bindings.
 */
using System.Windows;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface INotesManagementControl
    {
        NotesManagementViewModel NotesManagementViewModel { get; set; }

        Visibility Visibility { get; set; }

        void UpdateCommandBindings();
    }
}
