/*
 * Changes the sort order stored on a single selected archive folder and writes it back through the
 * index server connection. InternalCanExecute enables the function only when exactly one folder is
 * selected. That folder must not be the root entry, must not be locked by another user, and the
 * user must hold the ChangeSortOrder right for it. InternalExecute takes the requested order from
 * one of three argument shapes, updates the folder's core details, checks the whole sord in
 * without a lock, and clears the folder's loaded children. Errors are logged and shown in a
 * message box, and an Executed event is raised once on each path.
 */
using System;

using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    public class ApplySortOrderOnArchiveFolderFunction : Function
    {
        /// <summary>
        /// Fixed identifier assigned to GUID in the constructor, so every instance reports the same
        /// value.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("8046590A-0DA5-40D4-AAFE-1BAED00CA4EF");

        /// <summary>
        /// Binds this function to the ChangeSortOrder function key, which InternalCanExecute also
        /// passes to the user-right check, and to the archive tree command that triggers it.
        /// </summary>
        public ApplySortOrderOnArchiveFolderFunction()
        {
            this.ObsalinFunction = global::Obsalin.NETClient.Common.Helpers.Functions.ChangeSortOrder;
            this.Name = Messages.ArchiveFolder_SortOrder;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveTreeCommands.ApplySortOrderOnArchiveFolderCommand;
        }

        public override System.Windows.Media.ImageSource Icon
        {
            get
            {
                // Assigns the static image through Icon only on the first read, while icon is
                // still null.
                if (icon == null)
                {
                    Icon = StaticData.Images.FctIconChangeSortOrder16;
                }

                return icon;
            }
        }

        protected override bool InternalCanExecute(object args)
        {
            // This flag is true only when the single selected entry is the archive root, compared
            // by Core.id, and a true value blocks execution.
            bool isDeactivativatedArchiveFolderSelected = this.FunctionExecutionDataProvider != null 
                && this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider != null 
                && this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null 
                && this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count == 1
                && this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Core.id == SordIdSpecialValues.ROOT;
            // Needs exactly one selected entry, and it must be an FWFolder; a selected document,
            // an empty selection or a multiple selection leaves the function disabled.
            bool isOnlyOneSordSelected = this.FunctionExecutionDataProvider != null
                && this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider != null
                && this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null
                && this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count == 1
                && (this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0] is FWFolder);
            bool hasArchiveTreeViewModel = this.FunctionExecutionDataProvider != null && this.FunctionExecutionDataProvider.ArchiveTreeViewModel != null;
            bool dataBaseLayerExists = this.FunctionExecutionDataProvider != null && this.FunctionExecutionDataProvider.DataBaseLayer != null && this.FunctionExecutionDataProvider.DataBaseLayer.IXConnection != null;
            bool hasUserRightToExecuteFunction = false;
            bool selectedArchiveFolderIsNotLocked = false;

            // The right and lock checks need the folder instance, so they run only when exactly
            // one folder is selected; otherwise both flags stay false.
            if (isOnlyOneSordSelected)
            {
                var selectedArchiveFolder = this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0] as FWFolder;
                hasUserRightToExecuteFunction = this.FunctionExecutionDataProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(selectedArchiveFolder, global::Obsalin.NETClient.Common.Helpers.Functions.ChangeSortOrder);
                // The folder counts as editable when it carries no lock or when the lock holder id
                // equals the current session user's id; the second test needs the connection and
                // so also depends on dataBaseLayerExists.
                selectedArchiveFolderIsNotLocked = selectedArchiveFolder.LockId == LockSpecialValues.NOT_LOCKED || (dataBaseLayerExists && selectedArchiveFolder.LockId == this.FunctionExecutionDataProvider.DataBaseLayer.IXConnection.Session.User.id);
            }

            bool canExecute = !isDeactivativatedArchiveFolderSelected && isOnlyOneSordSelected && hasArchiveTreeViewModel && dataBaseLayerExists && hasUserRightToExecuteFunction && selectedArchiveFolderIsNotLocked;

            return canExecute;
        }

        /// <summary>
        /// Reads the first selected entry directly without repeating the checks, so it relies on
        /// the single-folder selection that InternalCanExecute verified.
        /// </summary>
        protected override void InternalExecute(object args)
        {
            FWSord changedArchiveFolder = null;
            // Records that Executed was already raised for the no-order case, so the finally block
            // does not raise it a second time.
            bool executedRaised = false;

            try
            {
                ArchiveFolderSortOrder newArchiveFolderSortOrder = ArchiveFolderSortOrder.None;
                // The order may arrive wrapped in FunctionExecutionEventArgs from the tree view,
                // as a bare routed event argument, or as the enum value itself; any other argument
                // leaves it at None.
                if (args is FunctionExecutionEventArgs)
                {
                    var eventArgsFromTreeView = args as FunctionExecutionEventArgs;

                    if (eventArgsFromTreeView.Parameter is ArchiveFolderSortOrderRoutedEventArgs)
                    {
                        newArchiveFolderSortOrder = (eventArgsFromTreeView.Parameter as ArchiveFolderSortOrderRoutedEventArgs).NewArchiveFolderSortOrder;
                    }
                }
                else if (args is ArchiveFolderSortOrderRoutedEventArgs)
                {
                    newArchiveFolderSortOrder = (args as ArchiveFolderSortOrderRoutedEventArgs).NewArchiveFolderSortOrder;                    
                }
                else if (args is ArchiveFolderSortOrder)
                {
                    newArchiveFolderSortOrder = (ArchiveFolderSortOrder)args;
                }

                // None means no order was supplied; the else branch then raises Executed with the
                // boolean form that the other functions here use when the user aborts.
                if (newArchiveFolderSortOrder != ArchiveFolderSortOrder.None)
                {
                    var selectedArchiveFolder = this.FunctionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0] as FWFolder;

                    int oldArchiveFolderSortOrder = selectedArchiveFolder.Core.details.sortOrder;

                    // Example: a folder whose sortOrder is 2 receiving order 2 is skipped
                    // entirely, nothing is checked in, and finally raises Executed with a null
                    // changed folder.
                    if (selectedArchiveFolder.Core.details.sortOrder != (int)newArchiveFolderSortOrder)
                    {
                        try
                        {
                            // The local value is set before checkinSord sends the whole core with
                            // mbAll and LockC.NO, so the write carries the new order.
                            selectedArchiveFolder.Core.details.sortOrder = (int)newArchiveFolderSortOrder;
                            this.FunctionExecutionDataProvider.DataBaseLayer.IXConnection.Ix.checkinSord(selectedArchiveFolder.Core, global::EloixClient.IndexServer.SordC.mbAll, global::EloixClient.IndexServer.LockC.NO);

                            changedArchiveFolder = selectedArchiveFolder;

                            // delete loaded children, otherwise order of archive folder children will be wrong, because they stay sorted like before
                            selectedArchiveFolder.ResetChildren();

                        }
                        catch
                        {
                            // Restores the previous value so the cached folder matches what it
                            // held before the failing step, then rethrows to the outer handler for
                            // logging and the message box.
                            selectedArchiveFolder.Core.details.sortOrder = oldArchiveFolderSortOrder;
                            throw;
                        }
                    }
                }
                else
                {
                    executedRaised = true;
                    this.OnExecuted(new FunctionEventArgs(this, true));
                }
            }
            catch (Exception ex)
            {
                // Every failure ends here, including the rethrown check-in error; when checkinSord
                // fails, changedArchiveFolder is still null, so finally reports no change.
                this.LogError("While applying sorting on selected archive folder an error has occured.", ex);

                var errorMessage = string.Format(Messages.ChangeArchiveSortOrder_ErrorMessage, ex.Message);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.CommonInfoMessage_Title, Messages.ChangeArchiveSortOrder_ErrorTitle, errorMessage, System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxButton.OK);
            }
            finally
            {
                // Raises Executed with the changed folder, or with null when nothing was written
                // or the write failed.
                if (!executedRaised)
                {
                    this.OnExecuted(new FunctionEventArgs(this, changedArchiveFolder));
                }
            }
        }

        /// <summary>
        /// Only marks the instance as disposed.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }
    }
}
