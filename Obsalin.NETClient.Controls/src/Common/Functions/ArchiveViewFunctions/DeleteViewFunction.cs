/*
 * Deletes an archive view after the user confirms. The argument may be either an
 * ArchiveViewViewModel or an ArchiveView. For a view model, only user-defined views can be
 * deleted, and the matching stored view is found by name and root folder id. The view is removed
 * from the options list, and the list is then assigned back to the options property.
 */
using System;
using System.Linq;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels.ArchiveViews;
using Obsalin.NETClient.StaticData;
using Image = System.Windows.Controls.Image;
using ImageSource = System.Windows.Media.ImageSource;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveViewFunctions
{
    /// <summary>
    /// The function for deleting archive view.
    /// </summary>
    public class DeleteViewFunction : Function
    {
        #region Public Fields

        /// <summary>
        /// The GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = Guid.Parse("552CB944-F6FB-4577-9FFF-F416EB4FC89A");

        #endregion Public Fields

        #region Public Constructors

        /// <summary>
        /// Registers the delete identifier, label, direct-delete command and delete icon. No
        /// tooltip is set.
        /// </summary>
        public DeleteViewFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.ArchiveViewDelete;
            Name = Messages.DeleteArchiveView;
            GUID = FUNCTION_GUID;
            Command = ArchiveViewCommands.DirectDeleteArchiveViewCommand;
            icon = StaticData.Images.Loeschen16;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool InternalCanExecute(object args)
        {
            // A view-model parameter takes precedence, and only then is IsUserDefined checked, so
            // built-in views passed as view models stay disabled.
            var viewModel = this.GetParameter<ArchiveViewViewModel>(args);
            if (viewModel != null)
            {
                return viewModel.IsUserDefined;
            }

            // A raw ArchiveView parameter enables deletion whenever it is present, without
            // checking whether the view is user-defined.
            var view = this.GetParameter<ArchiveView>(args);
            return view != null;
        }

        protected override void InternalExecute(object args)
        {
            try
            {
                IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);
                var viewModel = this.GetParameter<ArchiveViewViewModel>(args);
                var views = dataProvider?.BusinessLayer?.OptionsServices.OptionValue.ArchiveViews;
                // For a view model, the first stored view with the same Name and RootSordId is
                // used, so two views sharing both values resolve to the first. Otherwise the raw
                // ArchiveView parameter is used as given.
                var view = viewModel == null ? this.GetParameter<ArchiveView>(args) : views?.FirstOrDefault(v => v.Name == viewModel.Name && v.RootSordId == viewModel.RootSordId);

                if (view != null)
                {
                    var messageBoxResult = CustomMessageBoxWindow.Show(Messages.Delete, Messages.DeleteArchiveView,
                        string.Format(Messages.DoYouWantToDeleteTheArchiveView, view.Name),
                        System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxButton.YesNo, false);

                    // Only an explicit Yes (true) deletes; No or closing the box leaves the view
                    // in place. Removal also needs the stored list, so a raw ArchiveView with no
                    // stored list is not deleted.
                    if (messageBoxResult == true && views != null)
                    {
                        // anwenden
                        views.Remove(view);
                        // Reassigning the property runs its setter with the changed list, which an
                        // in-place Remove alone would not do.
                        dataProvider.BusinessLayer.OptionsServices.OptionValue.ArchiveViews = views;
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are only logged.
                this.LogError("An exception was thrown while deleting an archive view.", exception);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
        }

        #endregion Protected Methods
    }
}
