/*
 * Checks out archive documents for editing. InternalCanExecute enables the command when a
 * connected business layer reports that at least one selected document can be checked out and no
 * selected entry is deleted. InternalExecute then handles each selected entry in turn: refresh,
 * recheck, resolve a foreign lock on the checked-out documents source, decrypt, check out, close
 * an Office preview, write index data into the file and open it. Selection and business layer come
 * from a tuple argument or else from the function execution data provider. Each entry raises
 * Executed once, whether it succeeded, was skipped or failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Preview.Handler.Controls;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    public class CheckOutFunction : Function
    {
        #region Private and protected fields ...

        /// <summary>
        /// Fixed identity of this function; the constructor copies it into GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("D9A4430B-0DEC-4700-9256-6B2BB73A22DC");

        #endregion

        #region Constructors ...

        /// <summary>
        /// Binds the function to the CheckOut function id, the localized check-out-and-edit caption
        /// and ArchiveManagementCommands.CheckOut, with an empty tooltip.
        /// </summary>
        public CheckOutFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.CheckOut;
            Name = Obsalin.NETClient.StaticData.Messages.CheckOutAndEdit;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ArchiveManagementCommands.CheckOut;
        }

        #endregion

        #region Properties ...

        public override ImageSource Icon
        {
            // Loads the icon lazily: while the backing field is null, Auschecken16 is assigned
            // through the setter, and the field is then returned.
            get
            {
                if (icon == null)
                {
                    Icon = StaticData.Images.Auschecken16;
                }

                return icon;
            }
        }

        /// <summary>
        /// Preview control that is cleared before a checked-out Office file is opened; when it is
        /// null, the preview steps are skipped.
        /// </summary>
        public Obsalin.NETClient.Controls.Common.Interfaces.View.IPreviewControl Preview { get; set; }

        #endregion

        #region Methods ...

        /// <summary>
        /// Returns true only when the IX connection, business layer and document services exist, at
        /// least one selected entry is a document that VerifyCheckOutPossibilityFor accepts, and no
        /// selected entry is deleted. Example: with three entries where the second can be checked
        /// out and the third is deleted, the loop sets the possibility flag on the second, breaks
        /// on the third, and the result is false.
        /// </summary>
        protected override Boolean InternalCanExecute(Object args)
        {
            Boolean retVal = false;

            IFunctionExecutionDataProvider funcExeProvider = this.GetFunctionExecutionDataProvider(args);

            // A tuple of selection and business layer takes precedence over the provider; when
            // neither is present, both stay null and the result is false.
            Tuple<ObservableCollection<FWSord>, IBusinessLayer> tupleParam = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer>;

            ObservableCollection<FWSord> selectedArchiveEntries = null;
            IBusinessLayer businessLayer = null;

            if (tupleParam != null)
            {
                selectedArchiveEntries = tupleParam.Item1;
                businessLayer = tupleParam.Item2;
            }
            else if (funcExeProvider != null)
            {
                businessLayer = funcExeProvider.BusinessLayer;
                if (funcExeProvider.SelectedArchiveEntriesProvider != null)
                {
                    selectedArchiveEntries = funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                }
            }

            Boolean atLeastOneArchiveEntrieIsSelected = selectedArchiveEntries != null && selectedArchiveEntries.Count > 0;

            Boolean isConnectedToIndexServerDB = businessLayer != null && businessLayer.DataBase != null && businessLayer.DataBase.IXConnection != null;
            Boolean isCheckedOutDocManagementComponentAvailable = businessLayer != null;
            Boolean isDocumentServiceAvailable = businessLayer != null && businessLayer.DocumentServices != null;
            // This flag reads the provider's selection even when the tuple supplied the entries,
            // so it holds only when a provider exists whose first selected entry is not deleted.
            Boolean isASelectedSordAvailable = funcExeProvider != null && funcExeProvider.SelectedArchiveEntriesProvider != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0 && !funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].Core.deleted;

            Boolean selectedSordsAreDeleted = false;
            Boolean oneOrMoreDocumentsWithCheckOutPossibility = false;
            if (atLeastOneArchiveEntrieIsSelected && isDocumentServiceAvailable && isASelectedSordAvailable)
            {
                // A single entry counts only if it is a document that can be checked out; a
                // selected folder leaves the possibility flag false.
                if (selectedArchiveEntries.Count == 1)
                {
                    Boolean isSelectedSordADocument = selectedArchiveEntries[0].IsDocument();

                    if (isSelectedSordADocument)
                    {
                        oneOrMoreDocumentsWithCheckOutPossibility = businessLayer.DocumentServices.VerifyCheckOutPossibilityFor((selectedArchiveEntries[0] as FWDocument));
                    }

                    if (selectedArchiveEntries[0].Core.deleted)
                    {
                        selectedSordsAreDeleted = true;
                    }
                }
                else
                {
                    // Several entries: the scan stops at the first deleted entry, and
                    // VerifyCheckOutPossibilityFor is called only until one document passes, after
                    // which later entries are only tested for deletion.
                    foreach (FWSord selectedSord in selectedArchiveEntries)
                    {
                        if (selectedSord.Core.deleted)
                        {
                            selectedSordsAreDeleted = true;
                            break;
                        }

                        if (!oneOrMoreDocumentsWithCheckOutPossibility && selectedSord.IsDocument())
                        {
                            if (businessLayer.DocumentServices.VerifyCheckOutPossibilityFor((selectedSord as FWDocument)))
                            {
                                oneOrMoreDocumentsWithCheckOutPossibility = true;
                                continue;
                            }
                        }
                    }
                }
            }

            // isCheckedOutDocManagementComponentAvailable only tests that the business layer
            // exists.
            if (isConnectedToIndexServerDB && isCheckedOutDocManagementComponentAvailable && oneOrMoreDocumentsWithCheckOutPossibility && isDocumentServiceAvailable && !selectedSordsAreDeleted)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Each entry is handled inside its own try block, so a failure on one entry shows an error
        /// and the loop moves on to the next; the outer catch covers failures outside that block,
        /// such as while iterating the selection.
        /// </summary>
        protected override void InternalExecute(Object args)
        {
            IFunctionExecutionDataProvider funcExeProvider = this.GetFunctionExecutionDataProvider(args);

            Tuple<ObservableCollection<FWSord>, IBusinessLayer> tupleParam = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer>;

            ObservableCollection<FWSord> selectedArchiveEntries = null;
            IBusinessLayer businessLayer = null;

            if (tupleParam != null)
            {
                selectedArchiveEntries = tupleParam.Item1;
                businessLayer = tupleParam.Item2;
            }
            else if (funcExeProvider != null)
            {
                businessLayer = funcExeProvider.BusinessLayer;
                if (funcExeProvider.SelectedArchiveEntriesProvider != null)
                {
                    selectedArchiveEntries = funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                }
            }

            try
            {
                if (selectedArchiveEntries != null)
                {
                    foreach (FWSord selectedArchiveEntry in selectedArchiveEntries)
                    {
                        FWDocument checkedOutDocument = null;

                        try
                        {
                            // The entry is refreshed before the possibility check is repeated,
                            // since its state may have changed since CanExecute ran.
                            selectedArchiveEntry.Refresh();


                            // First check rights for check in and verify if checkout for document is general possible
                            FWDocument fwDocument = selectedArchiveEntry as FWDocument;
                            // The check is repeated per entry because CanExecute needed only one
                            // checkable document; entries that fail get an info message and are
                            // skipped.
                            Boolean isCheckOutPossible = businessLayer.DocumentServices.VerifyCheckOutPossibilityFor(fwDocument);
                            if (!isCheckOutPossible)
                            {
                                string stringForMessageText = string.Format(Messages.CheckOutOfDocumentNotPossibleNoDocumentSelectedNoRightsOrDocumentIsLocked, selectedArchiveEntry.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckOutNotPossible, stringForMessageText, MessageBoxImage.Asterisk);
                                continue;
                            }

                            // A false result means the user did not force the lock open; because
                            // the continue stays inside the try block, the finally block still
                            // raises Executed for this entry.
                            if (!this.UnlockCheckedOutDocsSourceIfLockedByAnotherApp(businessLayer))
                            {
                                // checkin or check out is possible...
                                // ...so abort check out, because user maybe don't want increase version of "current" document.
                                continue;
                            }

                            // Decrypt if neccessary ...
                            String decryptedDocPath = fwDocument.Decrypt(businessLayer);
                            // Decrypt returning null is treated as an encrypted document that
                            // cannot be checked out; the entry is skipped with an info message.
                            if (decryptedDocPath == null)
                            {
                                string stringForMessageText = string.Format(Messages.Message_CheckOutOfDocNotPossibleDocIsEncrypted, fwDocument.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckOutNotPossible, stringForMessageText, MessageBoxImage.Asterisk);
                                continue;
                            }

                            // LocalFile is set to the decrypted path before CheckOut is called;
                            // the Core of the returned object is kept in checkedOutDocument, which
                            // the finally block passes to Executed.
                            fwDocument.LocalFile = decryptedDocPath;
                            checkedOutDocument = businessLayer.CheckedOutDocumentsManager.CheckOut(fwDocument).Core;
                            // The check-out counts as done only when CheckedoutFile is set and
                            // that file exists on disk; otherwise preview handling and the index
                            // data update are skipped, while OpenDocument is still called below.
                            Boolean fileWasCheckedOut = !String.IsNullOrEmpty(checkedOutDocument.CheckedoutFile) && System.IO.File.Exists(checkedOutDocument.CheckedoutFile);

                            if (fileWasCheckedOut)
                            {
                                // Only files that an Office application other than LibreOffice can
                                // open cause the preview to be cleared and the Office preview
                                // handler to be closed.
                                OfficeApplication canBeOpenedBy = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(checkedOutDocument.CheckedoutFile);
                                switch (canBeOpenedBy)
                                {
                                    case OfficeApplication.Undefined:
                                    case OfficeApplication.LibreOffice:
                                        // Nothing to do for LO office files or files which cann't be open by office app, othererwise
                                        // the Preview for Libre Office files could be accidentally terminate, because the file changes 
                                        // during the checkout creates new file system monitoring item, which is 
                                        // recognized as Library Office file, and thus initiate the termination of Libre Office Window.
                                        break;
                                    default:
                                        if (Preview != null)
                                        {
                                            // The two closing steps have separate catches, so a
                                            // failure while clearing the preview does not prevent
                                            // the Office handler from being closed, and neither
                                            // one stops the check-out.
                                            try
                                            {
                                                Preview.ClearDocumentPreview();
                                            }
                                            catch (Exception ex)
                                            {
                                                this.LogError("While closing preview an error has occured.", ex);
                                            }

                                            try
                                            {
                                                OfficeDocumentsPreviewHandler previewHandler = Preview.GetDocumentPreviewHandler<OfficeDocumentsPreviewHandler>();
                                                if (previewHandler != null)
                                                {
                                                    previewHandler.ClosePreview();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                this.LogDebug("While closing office document preview an error has occured.", ex);
                                            }
                                        }
                                        break;
                                }


                                // Writes the entry's index data into the checked-out file; any
                                // returned ValidationResult entries are listed to the user as form
                                // fields that were not transferred, and the check-out continues.
                                List<ValidationResult> vResults = businessLayer.DocumentServices.UpdateDocumentFromIndexData(checkedOutDocument.CheckedoutFile, checkedOutDocument);
                                if (!vResults.IsNullOrEmpty())
                                {
                                    this.ShowFailedFormFieldTransferMessage(vResults); ;
                                }
                            }

                            // Open after data base update, because the update could couse copy of a new file which can be locked.
                            businessLayer.DocumentServices.OpenDocument(checkedOutDocument.CheckedoutFile, true);
                        }
                        catch (Exception ex)
                        {
                            // Any exception for this entry is logged with its name and id and
                            // shown as an error; checkedOutDocument may still be null here and is
                            // passed to Executed that way.
                            this.LogError(FormattableStringFactory.Create("While checkout of {0} document with {1} id, an error has occured.", selectedArchiveEntry.Name, selectedArchiveEntry.Id), ex);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckOutFailed, string.Format(Messages.Message_CheckOutForDocumentHasFailed, selectedArchiveEntry.Name), MessageBoxImage.Error);
                        }
                        finally
                        {
                            // Publish Executed event even if an error has occured, to remove busy state for example.
                            this.OnExecuted(new FunctionEventArgs(this, checkedOutDocument));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only for failures outside the per-entry try block; the exception message
                // is shown to the user.
                this.LogError("Check out of selected documents failed.", ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckOutFailed, string.Format(Messages.CheckOutOfDocumentFailedBecauseOfFollowingFailure, ex.Message), MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Collects the PropertyName of each failed result into a list and shows it in a warning
        /// window, dispatched through DispatcherHelper.CheckInvokeOnUI.
        /// </summary>
        protected virtual void ShowFailedFormFieldTransferMessage(IEnumerable<ValidationResult> failedValidationResults)
        {
            MessageBoxListItemCollection failedFormFields = new MessageBoxListItemCollection();
            foreach (ValidationResult result in failedValidationResults)
            {
                failedFormFields.Add(result.PropertyName);
            }

            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                CustomMessageBoxWindow.Show(Messages.FormFields_TransferToDocument_NotAllSuccessful_Title, Messages.FormFields_TransferToDocument_NotAllSuccessful_Header, Messages.FormFields_TransferToDocument_NotAllSuccessful_Message, MessageBoxImage.Warning, MessageBoxButton.OK, Messages.FormFields_ShowFailedValidationResults, failedFormFields);
            });
        }

        /// <summary>
        /// Returns true when the main checked-out documents source is not locked by another
        /// application, or when the user chooses to force it open. Throws for a null business layer
        /// or for a missing or uninitialized manager; in InternalExecute that exception lands in
        /// the per-entry catch and is shown as a failed check-out.
        /// </summary>
        protected virtual Boolean UnlockCheckedOutDocsSourceIfLockedByAnotherApp(IBusinessLayer businessLayer)
        {
            Boolean wasSourceUnlockedOrNoUnlockNecesseary = false;

            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            if (businessLayer.CheckedOutDocumentsManager == null || !businessLayer.CheckedOutDocumentsManager.IsInitialized)
            {
                throw new ArgumentException("Reference to checked out documents management component in business layer is null or component is not initialized.");
            }

            if (businessLayer.CheckedOutDocumentsManager.IsMainCheckedOutDocumentsSourceLockedByAnotherApplication)
            {
                TaskOptionsWindow taskOptionsWindow = new TaskOptionsWindow();
                taskOptionsWindow.BusinessLayer = businessLayer;
                taskOptionsWindow.WindowTitle = Messages.CheckOutAndEdit;

                taskOptionsWindow.MainIconType = DialogIconType.Warning;
                taskOptionsWindow.MainInstruction = Messages.CheckOutOfDocumentIsActuallyNotPossible;
                taskOptionsWindow.MainInstructionDetails = Messages.ProoveIfCheckInOrCheckOutIsActuallyExecutingByAnotherApplication;

                // The window is registered with the window state manager only when one exists and
                // is initialized; the dialog is shown either way.
                if (businessLayer.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
                {
                    businessLayer.WindowStateManager.Register(taskOptionsWindow);
                }

                ImageSource CancelOptionIcon = StaticData.Images.CmdCancelCheckInOut32;
                // Two choices: id 1 cancels and leaves the source locked, id 2 forces the lock
                // open; only id 2 changes the result from false to true after the dialog closes.
                taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.CheckInOrCheckOutIsActuallyExecutingByAnotherApplication, Messages.DocumentWillNotBeCheckedOutYouCanCheckOutItWhenOtherProcessIsFinished, CancelOptionIcon));

                ImageSource ForceCheckInOrCOOptionIcon = StaticData.Images.CmdForceCheckInOut32;
                taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(2, Messages.NoOtherProcessIsActive, Messages.CheckOutWillBeForcedAttentionDataCanBeLostIfAnotherProcessIsStllRunning, ForceCheckInOrCOOptionIcon));

                taskOptionsWindow.ShowDialog();

                if (taskOptionsWindow.Result.CommandButton.Id == 2)
                {
                    businessLayer.CheckedOutDocumentsManager.MainCheckedOutDocumentsSource.ForceUnLock();
                    wasSourceUnlockedOrNoUnlockNecesseary = true;
                }
            }
            else
            {
                wasSourceUnlockedOrNoUnlockNecesseary = true;
            }

            return wasSourceUnlockedOrNoUnlockNecesseary;
        }

        /// <summary>
        /// Only marks the function disposed; the Preview reference is left as it is.
        /// </summary>
        protected override void Dispose(Boolean isDisposing)
        {
            this.IsDisposed = true;
        }
        #endregion
    }
}
