using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Interfaces.View;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Lets the user pick an entry (e.g. a folder) in the archive tree of the given view model.
    /// OK is possible once an entry is selected; the choice is the view model's selected entry.
    /// </summary>
    public partial class ArchiveEntrySelectionWindow : Window
    {
        public static readonly DependencyProperty WindowTitleProperty =
            DependencyProperty.Register("WindowTitle", typeof(string), typeof(ArchiveEntrySelectionWindow));

        public static readonly DependencyProperty AdditionalHeaderProperty =
            DependencyProperty.Register("AdditionalHeader", typeof(string), typeof(ArchiveEntrySelectionWindow));

        public ArchiveEntrySelectionWindow()
        {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(WindowCommandsBase.Ok, (s, e) => DialogResult = true,
                (s, e) => e.CanExecute = ArchiveTreeViewModel?.SelectedArchiveEntry != null));
            CommandBindings.Add(new CommandBinding(WindowCommandsBase.Cancel, (s, e) => DialogResult = false));
            Closing += ArchiveEntrySelectionWindow_Closing;
        }

        public IBusinessLayer BusinessLayer { get; set; }

        public string WindowTitle
        {
            get { return (string)GetValue(WindowTitleProperty); }
            set { SetValue(WindowTitleProperty, value); }
        }

        public string AdditionalHeader
        {
            get { return (string)GetValue(AdditionalHeaderProperty); }
            set { SetValue(AdditionalHeaderProperty, value); }
        }

        public IArchiveTreeView ArchiveTreeViewModel
        {
            get { return ArchiveTreeViewCtrl.ArchiveTreeViewModel; }
            set { ArchiveTreeViewCtrl.ArchiveTreeViewModel = value; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            try
            {
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);
                }
                if (Background == null)
                {
                    Background = System.Windows.Media.Brushes.White;
                }
            }
            catch (Exception ex)
            {
                this.LogError("While initialization of window an error has occured.", ex);
            }
        }

        private void ArchiveEntrySelectionWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                {
                    BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(Resources);
                }
            }
            catch (Exception ex)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", ex);
            }
        }
    }
}
