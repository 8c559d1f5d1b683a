/*
 * Modal dialog that lists the offered solution types and enables OK only while one is selected. It
 * closes with a true dialog result on OK or on a double-click with a type selected, and the caller
 * reads SelectedSolutionType afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.BusinessSolutions.ActionExecution;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.BusinessSolutions.Windows
{
    /// <summary>
    /// Lets the user choose the solution type an action works with.
    /// </summary>
    public partial class SolutionTypeSelectionWindow : Window
    {
        public SolutionTypeSelectionWindow(IList<SolutionType> solutionTypes, ActionDefinitionLocale locale)
        {
            InitializeComponent();

            // Only the title has a fallback; without a locale, the header and description get no
            // text.
            Title = locale?.TypesDialogTitle ?? Messages.SelectSolutionType;
            HeaderText.Text = locale?.TypesDialogHeader;
            DescriptionText.Text = locale?.TypesDialogText;
            OkButton.Content = Messages.Ok;
            CancelButton.Content = Messages.Cancel;
            SolutionTypesList.ItemsSource = solutionTypes;
        }

        /// <summary>
        /// Null while nothing is selected, so the caller also gets null when the list is empty.
        /// </summary>
        public SolutionType SelectedSolutionType => SolutionTypesList.SelectedItem as SolutionType;

        private void SolutionTypesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            OkButton.IsEnabled = SelectedSolutionType != null;
        }

        private void SolutionTypesList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click while nothing is selected does not close the dialog.
            if (SelectedSolutionType != null)
                DialogResult = true;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
