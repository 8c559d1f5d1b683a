/*
 * Hosts a link management control in a dialog, passing it the source document, the entries
 * provider, the read-only flag and the business layer, and closes through Ok or Cancel buttons. Ok
 * asks the control to save its links, and Cancel disposes the control. While the window is open it
 * listens to the provider's selection changes so that WPF re-evaluates command availability. Theme
 * styles are registered when the template is applied and unregistered when the window closes, and
 * closing also detaches the provider. The outcome is reported through the WPF DialogResult when
 * shown modally, and otherwise through ShowWindowDialogResult.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels;
using System.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Events;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for LinkManagementWindow.xaml
    /// </summary>
    public partial class LinkManagementWindow: Window
    {
        #region Member

        /// <summary>
        /// Backing field for ArchiveEntriesProvider; assign through the property so the
        /// selection-changed subscription moves with it.
        /// </summary>
        protected IArchiveEntriesProvider archiveEntriesProvider;

        #endregion


        #region Constructor

        /// <summary>
        /// Creates a new link management window.
        /// </summary>
        public LinkManagementWindow(FWSord sourceLinkDocument, IArchiveEntriesProvider archiveElementsProvider, bool isReadOnly, IBusinessLayer businessLayer)
        {
            // Must run first, because the constructor uses PART_LinkManagementControl, which only
            // exists after the XAML is loaded.
            InitializeComponent();

            BusinessLayer = businessLayer;
            IsReadOnly = isReadOnly;

            // Starts as Cancel, so a window closed from the title bar or by code, without either
            // button, reports Cancel.
            ShowWindowDialogResult = Common.DialogResult.Cancel;

            // The control receives the same provider, read-only flag and business layer as the
            // window, so both react to the same data.
            PART_LinkManagementControl.Initialize(sourceLinkDocument, archiveElementsProvider, isReadOnly, businessLayer);

            // Set through the property so the window subscribes to the provider's
            // selection-changed event.
            ArchiveEntriesProvider = archiveElementsProvider;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the current set <see cref="IBusinessLayer"/>
        /// </summary>
        public IBusinessLayer BusinessLayer { get; set; }

        public bool IsReadOnly { get; set; }
        public DialogResult ShowWindowDialogResult { get; protected set; }

        #endregion

        #region IArchiveEntriesProvider

        protected IArchiveEntriesProvider ArchiveEntriesProvider
        {
            get
            {
                return archiveEntriesProvider;
            }
            set
            {
                // Reassigning the same instance is ignored, so the handler is never attached
                // twice.
                if (value != archiveEntriesProvider)
                {
                    // Detaches from the old provider first, so a replaced provider no longer holds
                    // a reference to this window.
                    if (archiveEntriesProvider != null)
                        archiveEntriesProvider.ArchiveEntriesSelectionChanged -= ArchiveEntriesProviderOnArchiveEntriesSelectionChanged;

                    archiveEntriesProvider = value;

                    if (archiveEntriesProvider != null)
                        archiveEntriesProvider.ArchiveEntriesSelectionChanged += ArchiveEntriesProviderOnArchiveEntriesSelectionChanged;
                }
            }
        }

        protected virtual void ArchiveEntriesProviderOnArchiveEntriesSelectionChanged(object source, ArchiveEntriesSelectionEventArgs e)
        {
            // Makes WPF query CanExecute again for all commands, so command-bound buttons follow
            // the new selection at once.
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // OnApplyTemplate can run more than once, so Initialize must be safe to repeat.
            Initialize();
        }

        protected virtual void Initialize()
        {
            try
            {
                // Removing before adding keeps exactly one Closing subscription even when
                // Initialize runs again.
                Closing -= LinkManagementWindow_Closing;
                Closing += LinkManagementWindow_Closing;

                // In read-only mode Ok stays disabled, so links can't be saved; Cancel still
                // works.
                if (IsReadOnly)
                    PART_OkBtn.IsEnabled = false;

                // Registration happens only while the theme manager is initialized; the Closing
                // handler checks the same condition before unregistering.
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);

                // Falls back to white when neither the theme nor the XAML set a background.
                if (Background == null)
                    Background = System.Windows.Media.Brushes.White;
            }
            catch (Exception ex)
            {
                this.LogError("While initialization of archive entries links management window an error has occured.", ex);
            }

        }

        #endregion

        #region Eventhandling

        #region Button

        protected virtual void PART_OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // Links are saved before the window closes, and this call is outside the try, so an
            // exception here leaves the window open.
            PART_LinkManagementControl.SaveLinks();

            try
            {
                // WPF throws when DialogResult is set on a window not shown with ShowDialog; the
                // catch handles that case.
                DialogResult = true;
            }
            catch
            {
                // Only when shown modelessly is Ok recorded here; a modal caller reads the bool
                // returned by ShowDialog.
                ShowWindowDialogResult = Common.DialogResult.Ok;
                Close();
            }
        }

        protected virtual void PART_CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Cancel disposes the link control before closing, which Ok does not do.
            PART_LinkManagementControl.Dispose();

            try
            {
                DialogResult = false;
            }
            catch
            {
                ShowWindowDialogResult = Common.DialogResult.Cancel;
                Close();
            }
        }

        #endregion

        protected virtual void LinkManagementWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Same condition as in Initialize, so only a dictionary that was registered is
                // unregistered.
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                    BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(Resources);

                // Going through the property setter unsubscribes from the provider's
                // selection-changed event.
                ArchiveEntriesProvider = null;
            }
            catch (Exception ex)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", ex);
            }
        }

        #endregion

    }
}
