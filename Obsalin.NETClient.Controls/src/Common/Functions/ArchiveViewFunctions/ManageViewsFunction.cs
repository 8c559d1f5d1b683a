/*
 * Opens the modal view management window and can jump straight into editing one view.
 * InternalCanExecute only requires an open connection and initialized options. InternalExecute
 * takes the view to preselect from the arguments or from the routed command parameter, as either
 * an ArchiveViewViewModel or an ArchiveView. It builds a fresh ViewManagementViewModel on the
 * business layer, registers the window with the window state manager when possible, sets its owner
 * and shows it modally. Exceptions are logged.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels.ArchiveViews;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using Image = System.Windows.Controls.Image;
using ImageSource = System.Windows.Media.ImageSource;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveViewFunctions
{
    /// <summary>
    /// Function for gaining access to the view management.
    /// </summary>
    public class ManageViewsFunction : Function
    {
        #region Public Fields

        /// <summary>
        /// The GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = Guid.Parse("CABFD77F-53EF-42B3-B9B0-2F255CEB714B");

        #endregion Public Fields

        #region Public Constructors

        /// <summary>
        /// Binds the manage identifier, label, tooltip, command and icon.
        /// </summary>
        public ManageViewsFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.ArchiveViewManage;
            Name = Messages.ManageViews;
            ToolTip = Messages.ManageViews_Tooltip;
            GUID = FUNCTION_GUID;
            Command = ArchiveViewCommands.ManageArchiveViewsCommand;
            icon = StaticData.Images.FctIconManageViews16;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override void Dispose(bool isDisposing)
        {
        }

        protected override bool InternalCanExecute(object args)
        {
            IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);

            // Null-conditional access makes any missing layer evaluate to false rather than throw.
            if (dataProvider?.DataBaseLayer?.IXConnection != null
                && dataProvider.BusinessLayer?.OptionsServices?.IsInitialized == true)
            {
                return true;
            }
            return false;
        }

        protected override void InternalExecute(object args)
        {
            try
            {
                IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);
                // args is tried first, then the executed routed event's parameter. A value of any
                // other type leaves the result null.
                var viewModel = args as ArchiveViewViewModel ?? dataProvider?.CommandExecutedRoutedEventArgs?.Parameter as ArchiveViewViewModel;

                var view = args as Obsalin.NETClient.Common.Helpers.Archive.ArchiveView ?? dataProvider?.CommandExecutedRoutedEventArgs?.Parameter as Obsalin.NETClient.Common.Helpers.Archive.ArchiveView;

                var window = new ViewManagementWindow();
                window.DataContext = new ViewManagementViewModel(dataProvider.BusinessLayer);

                if (viewModel != null)
                {
                    // Matching is delegated to the view model's Matches, checked against each
                    // row's view. If nothing matches, SelectedView is null.
                    window.DataContext.SelectedView = window.DataContext.ArchiveViews.FirstOrDefault(
                        v => viewModel.Matches(v.View));
                }

                if (view != null)
                {
                    // This runs after the view-model match, so when both kinds of parameter are
                    // present the ArchiveView result wins. That includes replacing an already
                    // found row with null when this search finds nothing.
                    window.DataContext.SelectedView = window.DataContext.ArchiveViews.FirstOrDefault(
                           v => v.View.Matches(view));
                }

                // The edit dialog is attached to the Loaded event, so it opens once the management
                // window has been loaded rather than before ShowDialog.
                if (window.DataContext.SelectedView != null)
                {
                    // Open editing directly after window has been loaded.
                    window.Loaded += (object sender, RoutedEventArgs eventArgs) => window.DataContext.EditArchiveViewDialog(window.DataContext.SelectedView);
                }

                // Register in window state manager.
                if (dataProvider.BusinessLayer.WindowStateManager is { IsInitialized: true })
                {
                    // Registration happens only when the manager exists and is initialized; the
                    // property pattern is false for null.
                    dataProvider.BusinessLayer.WindowStateManager.Register(window);
                }

                // The owner is set before ShowDialog, which blocks until the window closes.
                Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                window.ShowDialog();
            }
            catch (Exception exception)
            {
                // Errors are only logged.
                this.LogError(FormattableStringFactory.Create("An exception was thrown during editing of the archive views."), exception);
            }
        }

        #endregion Protected Methods
    }
}
