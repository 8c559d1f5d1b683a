/*
 * Opens the indexing data dialog for each selected archive entry, locking the entry for the edit
 * when the user has the right and does not already hold the lock. InternalCanExecute requires a
 * server connection and a non-empty selection whose first entry is not the root. It also needs a
 * business layer with user right services. InternalExecute refreshes the entry, tries the lock,
 * and shows IndexDataManagementWindow modally. On OK it checks the edited entry in, unlocking it
 * if the check-in fails. A lock the user held beforehand is taken again afterwards; a lock taken
 * here that check-in did not release is freed in the finally block.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    /// <summary>
    /// Editing of indexing data of a selected archive entry.
    /// </summary>
    public class EditIndexingDataFunction : Function
    {
        /// <summary>
        /// Function id.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("4E9A1FCC-7C5F-46E5-A609-3873389B4441");

        /// <summary>
        /// Creates a new instance of <see cref="EditIndexingDataFunction"/>.
        /// </summary>
        public EditIndexingDataFunction()
        {
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.Indexing;
            this.Name = Messages.Keywording;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveManagementCommands.ShowIndexingData;
        }

        /// <summary>
        /// See <see cref="IFunction.Icon"/>.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                // The image is assigned on the first read and the stored value is returned on
                // later reads.
                if(icon == null)
                {
                    this.Icon = StaticData.Images.Verschlagwortung16;
                }

                return icon;
            }
        }

        /// <summary>
        /// Checks whether the function can be executed.
        /// </summary>
        /// <param name="args">Function execution arguments containing <see cref="IFunctionExecutionDataProvider"/>.</param>
        /// <returns>True if the function can be executed, otherwise false.</returns>
        protected override bool InternalCanExecute(object args)
        {
            bool result = false;
            IFunctionExecutionDataProvider execDataProvider = this.GetFunctionExecutionDataProvider(args);

            bool isConnectedToServer = (execDataProvider?.DataBaseLayer?.IXConnection != null);
            // Count > 0 is needed because the root test below reads element [0] of the same
            // selection.
            bool isSelectionOfSordsPossible = execDataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords() != null &&
                (execDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0);
            bool isCheckOfUserRightsPossible = (execDataProvider?.BusinessLayer != null);

            // Only the first selected entry is compared with the root id, and the && keeps an
            // empty selection from being indexed.
            bool isRootSordSelected = isSelectionOfSordsPossible && 
                execDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Id == SordIdSpecialValues.ROOT;

            bool isUserRightServicesAvailable = (execDataProvider?.BusinessLayer?.UserRightServices != null);

            // Is user right verification allowed?
            if (isConnectedToServer && 
                isSelectionOfSordsPossible && 
                isCheckOfUserRightsPossible && 
                (isRootSordSelected == false) &&
                isUserRightServicesAvailable)
            {
                // All five conditions must hold. Example: a connected session with rights, whose
                // first selected entry is the root, still yields false.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="args">Function execution arguments containing <see cref="IFunctionExecutionDataProvider"/>.</param>
        protected override void InternalExecute(object args)
        {
            // The provider is not checked for null here; a null provider or selection source
            // throws inside the outer try and ends in its general error box.
            IFunctionExecutionDataProvider execDataProvider = this.GetFunctionExecutionDataProvider(args);

            try
            {
                ObservableCollection<FWSord> selectedArchiveEntries = execDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                if(selectedArchiveEntries != null)
                {
                    // So far only for one selected archive entry.

                    foreach(FWSord sord in selectedArchiveEntries)
                    {
                        // Passed to OnExecuted after each entry; it stays null unless the dialog
                        // was confirmed with OK.
                        FWSord archiveEntryToRelockAfterEdit = null;
                        // Marks a lock owned by this call, so the finally block releases only that
                        // lock and never one the user held before.
                        bool lockTakenHere = false;

                        try
                        {
                            sord.Refresh();

                            // Read before any lock attempt, so it records whether the user already
                            // held the lock when the function started.
                            bool lockedByUser = sord.LockId == execDataProvider.DataBaseLayer.IXConnection.Session.User.id;

                            // Determine whether the user has right to execute indexing data management function for the selected archive entry.
                            bool hasUserRightForIndexingDataManagement = execDataProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(
                                sord, Obsalin.NETClient.Common.Helpers.Functions.Indexing);

                            bool allowIndexingDataEdit = hasUserRightForIndexingDataManagement;

                            // User has right to edit indexing data and sord is not locked?
                            // Then lock the sord...
                            if (allowIndexingDataEdit && (lockedByUser == false))
                            {
                                // The result of TryLockSord is not read; whether the lock was
                                // taken is decided from LockId after the next refresh.
                                execDataProvider.BusinessLayer.DocumentServices.TryLockSord(sord);
                            }

                            sord.Refresh();

                            // Example: user id 7, no prior lock, right granted, and LockId 7 after
                            // the refresh gives true; if another user holds the lock, LockId
                            // differs and the finally block leaves it alone.
                            lockTakenHere = allowIndexingDataEdit && (lockedByUser == false) && sord.LockId == execDataProvider.DataBaseLayer.IXConnection.Session.User.id;

                            // Saving is left to the Checkin call after OK, and the expiry date
                            // warning starts from the stored option value.
                            IndexDataManagementViewModel indexDataManagementViewModel = new IndexDataManagementViewModel()
                            {
                                SaveIndexDataByViewModel = false,
                                WarningIfExpiryDateIsSet = execDataProvider.BusinessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData,
                                IsSelectionOfEncryptionCycleAllowed = false
                            };

                            // The dialog opens whether or not the lock was taken or the right
                            // granted; the view model receives the refreshed entry in update mode.
                            indexDataManagementViewModel.Initialize(IndexingDialogMode.UpdateIndexData, execDataProvider.BusinessLayer, sord);

                            IndexDataManagementWindow indexDataManagementWindow = new IndexDataManagementWindow();
                            if(execDataProvider.BusinessLayer.WindowStateManager != null && execDataProvider.BusinessLayer.WindowStateManager.IsInitialized)
                            {
                                execDataProvider.BusinessLayer.WindowStateManager.Register(indexDataManagementWindow);
                            }

                            indexDataManagementWindow.IndexDataManagementControl.IndexDataManagementViewModel = indexDataManagementViewModel;
                            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(indexDataManagementWindow);
                            indexDataManagementWindow.ShowDialog();

                            // Only a true DialogResult checks data in; a cancel or an unset result
                            // skips straight to the relock step.
                            if(indexDataManagementWindow.DialogResult.HasValue)
                            {
                                if(indexDataManagementWindow.DialogResult.Value == true)
                                {
                                    try
                                    {
                                        // Refresh...
                                        archiveEntryToRelockAfterEdit =indexDataManagementViewModel.ActSelectedSord;
                                        // lockTakenHere is cleared after Checkin, so the finally
                                        // block does not unlock the entry a second time.
                                        indexDataManagementViewModel.ActSelectedSord.Checkin();
                                        lockTakenHere = false;
                                        indexDataManagementViewModel.ActSelectedSord.Refresh();
                                    }
                                    catch(Exception ex)
                                    {
                                        this.LogError("Check in of entered new indexing data failed.", ex);
                                        // If check-in fails, the original entry is unlocked
                                        // instead, and it is still reported through OnExecuted.
                                        archiveEntryToRelockAfterEdit = sord;
                                        sord.Unlock();
                                        lockTakenHere = false;
                                        sord.Refresh();
                                    }

                                    // The user's choice about the expiry date warning is written
                                    // back only when the options service exists and is
                                    // initialized.
                                    if((execDataProvider.BusinessLayer.OptionsServices != null) && (execDataProvider.BusinessLayer.OptionsServices.IsInitialized))
                                    {
                                        execDataProvider.BusinessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData =
                                            indexDataManagementViewModel.WarningIfExpiryDateIsSet;
                                    }

                                }
                            }

                            try
                            {
                                // A lock the user held before the edit is requested again with
                                // LockSord; a failure here is logged but does not fail the entry.
                                if(lockedByUser)
                                {
                                    // The sord has been locked by user => Relock sord...
                                    execDataProvider.DataBaseLayer.IXConnection.Content.LockSord(sord.Id);
                                    sord.Refresh();
                                }
                            }
                            catch (Exception ex)
                            {
                                this.LogError($"Relock of archive entry {sord.Name} with {sord.Id} id after editing of indexing data failed.", ex);
                            }

                            OnExecuted(new FunctionEventArgs(this, archiveEntryToRelockAfterEdit));
                        }
                        catch(Exception ex)
                        {
                            // A failure is handled per entry: it is logged, reported through
                            // OnExecuted, shown in an error box, and the loop continues.
                            this.LogError($"While changing indexing data of {sord.Name} archive entry with {sord.Id} id an error has occured.", ex);
                            OnExecuted(new FunctionEventArgs(this, ex));
                            string msg = string.Format(Messages.ManagementOfIndexDataOfSelectedArchiveElementFailedBecauseOfFollowingFailure, sord.Name, ex.Message);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.IndexDataManagementFailed, msg, MessageBoxImage.Error, false);
                        }
                        finally
                        {
                            // Runs after both success and failure, freeing only a lock this call
                            // took and did not already release through check-in.
                            if (lockTakenHere)
                            {
                                try
                                {
                                    sord.Unlock();
                                    sord.Refresh();
                                }
                                catch (Exception ex)
                                {
                                    this.LogError($"Unlock of archive entry {sord.Name} with {sord.Id} id after editing of indexing data failed.", ex);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Catches failures outside the per-entry handling, such as fetching the selection,
                // and shows a general error box.
                this.LogError("While entering indexing data for selected archive entries, an error has occured.", ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.IndexDataManagementFailed, Messages.ManagementOfIndexDataFailedBecauseOfOneFailure, MessageBoxImage.Error, false);
            }
        }

        /// <summary>
        /// Checks if disposed.
        /// </summary>
        /// <param name="isDisposing">True means called from Dispose otherwise no.</param>
        protected override void Dispose(bool isDisposing)
        {
            // Only the flag is set; no other state is released here.
            IsDisposed = true;
        }
    }
}
