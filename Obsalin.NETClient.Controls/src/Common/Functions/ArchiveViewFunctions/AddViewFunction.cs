/*
 * Creates a user-defined archive view rooted at the one selected archive folder.
 * InternalCanExecute enables the function only when there is an open connection, the options are
 * initialized and exactly one entry is selected that is neither deleted nor a document.
 * InternalExecute reads the selection again and checks the limit on user-defined views. It then
 * derives a unique name, lets the user edit the draft in the view management dialog, saves it and
 * switches the archive multi-view to the result. Any exception during execution is logged and
 * swallowed.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels.ArchiveViews;
using Obsalin.NETClient.StaticData;
using MessageBoxImage = System.Windows.MessageBoxImage;
using Image = System.Windows.Controls.Image;
using ImageSource = System.Windows.Media.ImageSource;
using MessageBoxButton = System.Windows.MessageBoxButton;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveViewFunctions
{
    /// <summary>
    /// The function for adding new archive views.
    /// </summary>
    public class AddViewFunction : Function
    {
        #region Public Fields

        /// <summary>
        /// The GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = Guid.Parse("C454A3F4-2CF2-4FBE-9EBD-8E53233D226B");

        #endregion Public Fields

        #region Public Constructors

        /// <summary>
        /// Wires the function to the archive-view add identifier, its labels, the command that
        /// triggers it and its icon. The GUID comes from the static field, so every instance
        /// reports the same identifier.
        /// </summary>
        public AddViewFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.ArchiveViewAdd;
            Name = Messages.AddView;
            ToolTip = Messages.AddView_Tooltip;
            GUID = FUNCTION_GUID;
            Command = ArchiveViewCommands.CreateArchiveViewFromFolderCommand;
            icon = StaticData.Images.FctIconAddView16;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool InternalCanExecute(object args)
        {
            IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);

            // Both conditions short-circuit on null, so a missing provider, database layer,
            // business layer or options service yields false rather than throwing.
            if (dataProvider?.DataBaseLayer?.IXConnection != null
                && dataProvider.BusinessLayer?.OptionsServices?.IsInitialized == true)
            {
                var selectedSords = dataProvider.SelectedArchiveEntriesProvider?.GetSelectedSords();

                // The function is disabled by a multi-selection, by an empty selection, or by a
                // null entry in the single slot.
                if (selectedSords != null && selectedSords.Count == 1)
                {
                    var selectedSord = selectedSords[0];
                    return selectedSord != null
                            && !selectedSord.Core.deleted
                            && !selectedSord.IsDocument();
                }
            }

            return false;
        }

        protected override void InternalExecute(object args)
        {
            try
            {
                IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);
                Obsalin.NETClient.Common.Interfaces.Business.IBusinessLayer businessLayer = dataProvider?.BusinessLayer;
                var selectedSords = dataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords();

                if (selectedSords != null
                    && selectedSords.Count == 1) // we only support one selected item
                {
                    var selectedSord = selectedSords[0];
                    if (selectedSord == null)
                    {
                        return;
                    }

                    var currentViews = businessLayer.OptionsServices.OptionValue.ArchiveViews;
                    // The copy is used only for counting and for name checks, so nothing below
                    // alters the stored option list. A null list is treated as empty.
                    var views = currentViews == null ? new System.Collections.Generic.List<ArchiveView>() : new System.Collections.Generic.List<ArchiveView>(currentViews);

                    // Only user-defined views count toward the limit, so built-in views never
                    // block creation. Once the limit is reached, an information message is shown
                    // instead.
                    if (views.Count(it => it.IsUserDefined) < ArchiveView.MaximumArchiveViewCount)
                    {
                        string viewName = selectedSord.Name;
                        int i = 0;
                        // Appends an increasing counter until the name is unused. With "Invoices"
                        // and "Invoices (1)" present, the loop runs twice and yields "Invoices
                        // (2)". The comparison is ordinal and case-sensitive, so "invoices" does
                        // not clash.
                        while (views.Any(it => string.Equals(it.Name, viewName)))
                        {
                            ++i;
                            viewName = $"{selectedSord.Name} ({i})";
                        }

                        var newView = new ArchiveView(isUserDefined: true)
                        {
                            Name = viewName,
                            RootSordId = selectedSord.Id
                        };

                        var viewManagementViewModel = new ViewManagementViewModel(businessLayer);
                        // The new view is only a proposal that the user edits in the dialog. A
                        // null result skips both saving and switching.
                        var changedView = viewManagementViewModel.CreateArchiveViewDialog(newView);

                        if (changedView != null)
                        {
                            // Changes are saved before the switch, so the view handed to the
                            // multi-view has already gone through SaveChanges. If no multi-view
                            // model is available, the switch is skipped and the saved view
                            // remains.
                            viewManagementViewModel.SaveChanges();

                            // Switch to the new view.
                            var multiViewModel = FunctionExecutionDataProvider?.ArchiveMultiViewModel;
                            multiViewModel?.ChangeView(changedView);
                        }
                    }
                    else
                    {
                        CustomMessageBoxWindow.Show(Messages.NewArchiveView, Messages.ReachedMaximumNoOfViews,
                           Messages.YouCantCreateMoreThanXViews, MessageBoxImage.Information,
                            MessageBoxButton.OK, false);
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are only logged; the user sees no message.
                this.LogError(FormattableStringFactory.Create("An exception was thrown while adding a new view."), exception);
            }
        }

        /// <summary>
        /// The function holds nothing that needs releasing.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
        }

        #endregion Protected Methods
    }
}
