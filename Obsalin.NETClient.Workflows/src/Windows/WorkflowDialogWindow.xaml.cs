/*
 * Hosts a browser control and wires it to the WorkflowDialogViewModel given as DataContext. Each
 * DataContext change unhooks the previous view model, hooks the new one, creates or retargets a
 * single WfCommunicationHandler over the browser, and navigates to the current Url. Url changes
 * and close requests are sent to the UI thread through the Dispatcher, and Dispose releases the
 * handler and the browser once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Obsalin.NETClient.Common.Interfaces.Controls;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Workflows.Communication;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Dialog that shows the web form of its <see cref="WorkflowDialogViewModel"/> and passes the form's messages to it.
    /// </summary>
    public partial class WorkflowDialogWindow : Window, ICustomIdWindow, IDisposable
    {
        private WfCommunicationHandler _communicationHandler;
        private WorkflowDialogViewModel _viewModel;

        public WorkflowDialogWindow()
        {
            InitializeComponent();
            DataContextChanged += WorkflowDialogWindow_DataContextChanged;
        }

        public string WindowId { get; set; }

        public bool IsDisposed { get; private set; }

        private void WorkflowDialogWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhooking first means a replaced view model can no longer close this window or make
            // it navigate.
            DetachViewModel();

            _viewModel = e.NewValue as WorkflowDialogViewModel;
            if (_viewModel == null)
                return;

            _viewModel.CloseRequested += ViewModel_CloseRequested;
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;

            // The window keeps one handler; later view models only replace the handler's message
            // target.
            if (_communicationHandler == null)
                _communicationHandler = new WfCommunicationHandler(Browser, _viewModel);
            else
                _communicationHandler.UpdateMessageHandler(_viewModel);

            NavigateToForm();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WorkflowDialogViewModel.Url))
                Dispatcher.Invoke(NavigateToForm);
        }

        private void ViewModel_CloseRequested(object sender, bool dialogResult)
        {
            // the form's messages arrive on a worker thread
            Dispatcher.Invoke(() =>
            {
                // Setting DialogResult closes the window, and the visibility check skips requests
                // that arrive after the window is no longer shown.
                if (IsVisible)
                    DialogResult = dialogResult;
            });
        }

        private void NavigateToForm()
        {
            // An empty url leaves the browser where it is; a relative or malformed url makes the
            // Uri constructor throw.
            if (!string.IsNullOrEmpty(_viewModel?.Url))
                Browser.Source = new Uri(_viewModel.Url);
        }

        private void DetachViewModel()
        {
            if (_viewModel == null)
                return;

            _viewModel.CloseRequested -= ViewModel_CloseRequested;
            _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            _viewModel = null;
        }

        public void Dispose()
        {
            // A second Dispose call does nothing.
            if (IsDisposed)
                return;

            DetachViewModel();
            _communicationHandler?.Dispose();
            _communicationHandler = null;
            Browser.Dispose();

            IsDisposed = true;
        }
    }
}
