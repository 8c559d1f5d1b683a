/*
 * Lookless control that carries its view model's command bindings. Whenever DataContext changes,
 * the bindings of the old AutomaticDocumentCheckinOptionViewModel are removed and those of the new
 * one are added. Commands raised inside the template therefore reach only the current view model's
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Options.ViewModels.OptionControls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    public class AutomaticDocumentCheckinOptionControl : Control
    {
        static AutomaticDocumentCheckinOptionControl()
        {
          DefaultStyleKeyProperty.OverrideMetadata(typeof(AutomaticDocumentCheckinOptionControl), new FrameworkPropertyMetadata(typeof(AutomaticDocumentCheckinOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(AutomaticDocumentCheckinOptionControl), new FrameworkPropertyMetadata(false));
        }

        public AutomaticDocumentCheckinOptionControl()
        {
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// A DataContext of any other type is ignored on its side, so switching to or from such an
        /// object only adds or only removes bindings.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.OldValue as AutomaticDocumentCheckinOptionViewModel;
            var newViewModel = e.NewValue as AutomaticDocumentCheckinOptionViewModel;
            if (viewModel != null)
            {
                foreach (var commandBinding in viewModel.CommandBindings)
                {
                    CommandBindings.Remove(commandBinding);
                }
            }

            if (newViewModel != null)
            {
                foreach (var commandBinding in newViewModel.CommandBindings)
                {
                    CommandBindings.Add(commandBinding);
                }
            }
        }
    }
}
