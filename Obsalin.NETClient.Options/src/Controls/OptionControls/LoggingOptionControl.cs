/*
 * Control that hosts a LogViewer part and feeds it from a LoggingOptionViewModel. After the
 * template is applied, and again on each DataContext change, the viewer receives the view model's
 * business layer. It also gets the log directory and current log file from the shared logging
 * service. A DataContext of another type only clears the viewer's business layer.
 */
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.UControls;
using Obsalin.NETClient.Options.ViewModels.OptionControls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    [TemplatePart(Name = "PART_LogViewer", Type = typeof(LogViewer))]
    public class LoggingOptionControl : Control
    {
        static LoggingOptionControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LoggingOptionControl), new FrameworkPropertyMetadata(typeof(LoggingOptionControl)));
            IsTabStopProperty.OverrideMetadata(typeof(LoggingOptionControl), new FrameworkPropertyMetadata(false));
        }

        public LoggingOptionControl()
        {
            DataContextChanged += OnDataContextChanged;
        }

        #region methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Initialize();
        }

        private void Initialize()
        {
            // A missing part, or one of another type, leaves _logViewer null, and UpdateLogViewer
            // then does nothing.
            _logViewer = Template.FindName("PART_LogViewer", this) as LogViewer;
            if (DataContext != null)
            {
                UpdateLogViewer();
            }
        }

        /// <summary>
        /// This can run before the template is applied, when DataContext is set first. The viewer
        /// is then still null, and Initialize does the work later.
        /// </summary>
        private void UpdateLogViewer()
        {
            // Interpreting DataContext ( Option ViewModel) ...
            var viewModel = DataContext as LoggingOptionViewModel;
            // ... and filling control content
            if (_logViewer != null)
            {
                if (viewModel != null)
                {
                    _logViewer.BusinessLayer = viewModel.BusinessLayer;
                    _logViewer.LogFilesDirectory =
                        CommonServiceManager.Instance.LoggingService.LogFilesDirectory;
                    // The log file is loaded again on every call, so each DataContext change to a
                    // LoggingOptionViewModel triggers a fresh load.
                    _logViewer.LoadLogFile(CommonServiceManager.Instance.LoggingService.LogFile);
                }
                else
                {
                    _logViewer.BusinessLayer = null;
                }
            }
        }

        #endregion

        #region event-handler

        /// <summary>
        ///     Event handler responding on data context change
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateLogViewer();
        }

        #endregion

        private LogViewer _logViewer;
    }
}
