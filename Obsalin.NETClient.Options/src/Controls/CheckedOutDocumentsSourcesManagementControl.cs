/*
 * Hosts a checked out documents sources view model in a templated control whose look comes from
 * its default style. When the view model property changes, the control moves the view model's
 * command bindings onto itself and makes the view model its DataContext. Commands raised from
 * inside the template are then handled by the current view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obsalin.NETClient.Options.ViewModels.OptionControls;

namespace Obsalin.NETClient.Options.Controls
{
    /// <summary>
    /// Lookless control listing the checked out documents sources of its view model, with their commands.
    /// </summary>
    public class CheckedOutDocumentsSourcesManagementControl : Control
    {
        static CheckedOutDocumentsSourcesManagementControl()
        {
            // Makes WPF look up the default style keyed by this type instead of the base Control
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckedOutDocumentsSourcesManagementControl), new FrameworkPropertyMetadata(typeof(CheckedOutDocumentsSourcesManagementControl)));
        }

        public static readonly DependencyProperty CheckedOutDocumentsSourcesManagementViewModelProperty =
            DependencyProperty.Register("CheckedOutDocumentsSourcesManagementViewModel", typeof(CheckedOutDocumentsSourcesManagementViewModel), typeof(CheckedOutDocumentsSourcesManagementControl),
                new PropertyMetadata(null, OnViewModelChanged));

        public CheckedOutDocumentsSourcesManagementViewModel CheckedOutDocumentsSourcesManagementViewModel
        {
            get { return (CheckedOutDocumentsSourcesManagementViewModel)GetValue(CheckedOutDocumentsSourcesManagementViewModelProperty); }
            set { SetValue(CheckedOutDocumentsSourcesManagementViewModelProperty, value); }
        }

        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (CheckedOutDocumentsSourcesManagementControl)d;
            var oldViewModel = e.OldValue as CheckedOutDocumentsSourcesManagementViewModel;
            var newViewModel = e.NewValue as CheckedOutDocumentsSourcesManagementViewModel;
            if (oldViewModel != null)
            {
                // Removing the old bindings first keeps a replaced view model from still handling
                // commands raised in this control.
                foreach (CommandBinding binding in oldViewModel.CommandBindings)
                {
                    control.CommandBindings.Remove(binding);
                }
            }
            if (newViewModel != null)
            {
                foreach (CommandBinding binding in newViewModel.CommandBindings)
                {
                    control.CommandBindings.Add(binding);
                }
            }
            // This is set on every change, so a null view model sets a local DataContext of null
            // rather than letting an inherited one show through.
            control.DataContext = newViewModel;
        }
    }
}
