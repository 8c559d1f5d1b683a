using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.UControls
{
    /// <summary>
    /// Shows a log file; the other log files of the log directory can be chosen. The file is read
    /// while the logger may still write to it.
    /// </summary>
    public class LogViewer : UserControl
    {
        private readonly ComboBox _logFilesComboBox = new ComboBox { Margin = new Thickness(0, 0, 0, 4) };
        private readonly TextBox _logTextBox = new TextBox
        {
            IsReadOnly = true,
            FontFamily = new FontFamily("Consolas"),
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };
        private string _logFilesDirectory;

        public LogViewer()
        {
            _logFilesComboBox.SelectionChanged += (s, e) =>
            {
                if (_logFilesComboBox.SelectedItem is string file)
                {
                    ShowFile(Path.Combine(LogFilesDirectory ?? string.Empty, file));
                }
            };
            var panel = new DockPanel();
            DockPanel.SetDock(_logFilesComboBox, Dock.Top);
            panel.Children.Add(_logFilesComboBox);
            panel.Children.Add(_logTextBox);
            Content = panel;
        }

        public IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// Directory whose log files can be chosen.
        /// </summary>
        public string LogFilesDirectory
        {
            get { return _logFilesDirectory; }
            set
            {
                _logFilesDirectory = value;
                _logFilesComboBox.ItemsSource = Directory.Exists(value)
                    ? Directory.GetFiles(value, "*.log*").Select(Path.GetFileName).OrderBy(f => f).ToList()
                    : null;
            }
        }

        public void LoadLogFile(string logFile)
        {
            var name = Path.GetFileName(logFile ?? string.Empty);
            if (_logFilesComboBox.ItemsSource != null && _logFilesComboBox.Items.Contains(name))
            {
                _logFilesComboBox.SelectedItem = name;
            }
            else
            {
                ShowFile(logFile);
            }
        }

        private void ShowFile(string logFile)
        {
            try
            {
                if (string.IsNullOrEmpty(logFile) || !File.Exists(logFile))
                {
                    _logTextBox.Text = string.Empty;
                    return;
                }
                using (var stream = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var reader = new StreamReader(stream))
                {
                    _logTextBox.Text = reader.ReadToEnd();
                }
                _logTextBox.ScrollToEnd();
            }
            catch (Exception ex)
            {
                this.LogError("Reading the log file failed.", ex);
                _logTextBox.Text = ex.Message;
            }
        }
    }
}
