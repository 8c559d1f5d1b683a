/*
 * Shows a permissions management control for one archive entry, with a save button and a cancel
 * button, and can be opened read-only. The constructor builds a PermissionsManagementViewModel for
 * the entry, copies the read-only flag into it and gives it to the embedded control. When the
 * template is applied, the window hooks its Closing handler and registers theme styles, which the
 * Closing handler unregisters again. Save and cancel only set the dialog result; this class does
 * no saving itself.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Controls.ViewModels;
using System.ComponentModel;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for PermissionsManagementWindow.xaml
    /// </summary>
    public partial class PermissionsManagementWindow
    {
        #region Fields

        /// <summary>
        /// Backing field of OpenWindowAsReadOnly; assign the property instead, because the setter
        /// also disables the save button.
        /// </summary>
        protected bool openWindowAsReadOnly;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new <see cref="PermissionsManagementWindow"/> instance.
        /// </summary>
        /// <param name="archiveEntry">The <see cref="FWSord"/> containing the permissions to show.</param>
        /// <param name="businessLayer">The current set <see cref="IBusinessLayer"/></param>
        /// <param name="openWindowAsReadOnly">Set to true to open the window as read-only.</param>
        public PermissionsManagementWindow([NotNull] FWSord archiveEntry, [NotNull] IBusinessLayer businessLayer, bool openWindowAsReadOnly)
        {
            // Both arguments are checked before any UI is built, so a null argument fails without
            // creating the control tree.
            if (archiveEntry == null) throw new ArgumentNullException("archiveEntry");
            if (businessLayer == null) throw new ArgumentNullException("businessLayer");

            // Must run before OpenWindowAsReadOnly is set, because its setter uses
            // PART_cmbSavePermissions from the XAML.
            InitializeComponent();

            BusinessLayer = businessLayer;

            OpenWindowAsReadOnly = openWindowAsReadOnly;

            // Build up the view model
            var permissionsManagementViewModel = new PermissionsManagementViewModel();
            // The view model is initialized with the entry and the business layer before the
            // read-only flag is copied into it.
            permissionsManagementViewModel.Initialize(archiveEntry, BusinessLayer);
            permissionsManagementViewModel.IsReadonly = OpenWindowAsReadOnly;
            // Exposes the same view model instance the control uses, so callers can read its state
            // after the dialog closes.
            PermissionManagementViewModel = permissionsManagementViewModel;

            // Apply the view model
            PermissionsManagementCtrl.PermissionsManagementViewModel = permissionsManagementViewModel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// If set to true the window is opened as read-only.
        /// </summary>
        public bool OpenWindowAsReadOnly
        {
            get
            {
                return openWindowAsReadOnly;
            }
            set
            {
                openWindowAsReadOnly = value;

                // Setting the flag to false does not enable the button again; it only disables it
                // when true.
                if (openWindowAsReadOnly)
                    PART_cmbSavePermissions.IsEnabled = false;
            }
        }

        /// <summary>
        /// Gets the view model of the permissions management window.
        /// </summary>
        public PermissionsManagementViewModel PermissionManagementViewModel { get; protected set; }

        /// <summary>
        /// Gets or sets the current set <see cref="IBusinessLayer"/>.
        /// </summary>
        public IBusinessLayer BusinessLayer { get; set; }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // OnApplyTemplate can run more than once, so Initialize removes its handler before
            // adding it again.
            Initialize();
        }

        protected virtual void Initialize()
        {
            try
            {
                Closing -= PermissionsManagementWindow_Closing;
                Closing += PermissionsManagementWindow_Closing;

                // Registered only while the theme manager is initialized; the Closing handler
                // checks the same condition before unregistering.
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);

                // Falls back to white when neither the theme nor the XAML set a background.
                if (Background == null)
                    Background = System.Windows.Media.Brushes.White;
            }
            catch (Exception ex)
            {
                this.LogError("While initialization of permissions management window an error has occured.", ex);
            }

        }

        #endregion

        #region Eventhandling

        #region Button

        protected virtual void PART_cmbSavePermissions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the dialog result is set here; the caller acts on a true result. WPF throws
                // if the window was not shown with ShowDialog, and the catch then just closes it.
                DialogResult = true;
            }
            catch
            {
                Close();
            }
        }

        protected virtual void PART_cmbCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same fallback as the save button, with false as the result.
                DialogResult = false;
            }
            catch
            {
                Close();
            }
        }

        #endregion

        protected virtual void PermissionsManagementWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Mirrors the registration in Initialize.
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                    BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(Resources);
            }
            catch (Exception ex)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", ex);
            }
        }

        #endregion
    }
}
