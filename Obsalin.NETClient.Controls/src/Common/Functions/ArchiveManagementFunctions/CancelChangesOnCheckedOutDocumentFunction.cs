/*
 * Discards the local changes on checked-out documents and folders among the selected archive
 * entries. InternalCanExecute enables the action only when the checked-out documents manager is
 * initialized, no selected entry is deleted and at least one is checked out. InternalExecute sends
 * each selected document or folder to a DiscardChanges overload. A document that belongs to a
 * checked-out folder is redirected to that folder, which asks once for confirmation and then
 * discards each contained document before the folder itself. Each document discard checks rights,
 * may offer to force-unlock a source locked by another application, and always raises OnExecuted.
 */
namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    using System;
    using System.Windows.Media;
    using Obsalin.NETClient.Common;
    using Obsalin.NETClient.Common.Controls.Windows;
    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.Common.Interfaces.Business;
    using Obsalin.NETClient.Common.Interfaces.Documents;
    using Obsalin.NETClient.Common.Services;
    using Obsalin.NETClient.Controls.Common.Commands;
    using Obsalin.NETClient.Controls.Common.Events;
    using Obsalin.NETClient.Controls.Common.Functions;
    using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
    using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
    using Obsalin.NETClient.StaticData;

    /// <summary>
    /// This function defines the action on the action invokation execution of which can
    /// be discarded changes made on locked document on inbox.
    /// </summary>
    public class CancelChangesOnCheckedOutDocumentFunction : Function
    {
        /// <summary>
        /// This field defines the function identification.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("636DF279-73A2-47D7-B593-09C4949088ED");

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelChangesOnCheckedOutDocumentFunction"/> class.
        /// </summary>
        public CancelChangesOnCheckedOutDocumentFunction()
        {
            // Ties this action to its function identifier, its display name and its command. The
            // tooltip is left empty.
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.CancelChangesOnCheckedOutDocumentFunction;
            this.Name = Messages.CancelDocumentChanges;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveManagementCommands.CancelDocumentChanges;
        }

        /// <summary>
        /// Gets the function icon.
        /// </summary>
        /// <value>
        /// The function icon.
        /// </value>
        public override ImageSource Icon
        {
            get
            {
                // The icon is loaded on first access. The getter then returns the icon field, so
                // the first call returns the image only if the Icon setter stores its value in
                // that field.
                if (this.icon == null)
                {
                    this.Icon = StaticData.Images.CancelChanges16;
                }

                return icon;
            }
        }

        /// <summary>
        /// Evaluates if the function can be executed.
        /// </summary>
        /// <param name="args">
        /// If not null this data provider data context defines the data
        /// on which should be function executed.
        /// </param>
        /// <returns>
        /// TRUE - The function can be executed.
        /// FALSE - The function can NOT be executed.
        /// </returns>
        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;

            // A provider derived from args takes precedence, and the function's own provider is
            // the fallback. InternalExecute resolves the provider in the same order, so both
            // methods look at the same data.
            IFunctionExecutionDataProvider functionExecData = this.GetFunctionExecutionDataProvider(args);

            if (functionExecData == null)
            {
                functionExecData = this.FunctionExecutionDataProvider;
            }

            // This is false when the provider, the selection provider or the selection list is
            // null, and also when the selection is empty.
            bool containsSelectedItems = functionExecData != null
                                         && functionExecData.SelectedArchiveEntriesProvider != null
                                         && functionExecData.SelectedArchiveEntriesProvider.GetSelectedSords() !=
                                         null
                                         && functionExecData.SelectedArchiveEntriesProvider.GetSelectedSords().Count
                                         > 0;

            // The manager must exist and report IsInitialized, because the loop below asks it for
            // checked-out entries.
            bool isCheckedOutDocumentsManInitialized = functionExecData != null
                                                       && functionExecData.BusinessLayer != null
                                                       && functionExecData.BusinessLayer.CheckedOutDocumentsManager
                                                       != null
                                                       && functionExecData.BusinessLayer.CheckedOutDocumentsManager
                                                           .IsInitialized;

            bool hasSelectedDocumentCheckedOutByUser = false;
            bool hasSelectedDocumentBeingDeleted = false;

            // The loop runs only when both conditions hold. Otherwise every flag stays false and
            // the action is disabled.
            if (containsSelectedItems && isCheckedOutDocumentsManInitialized)
            {
                // One deleted entry disables the action for the whole selection. A checked-out
                // entry does not stop the loop, so a later deleted entry is still found. Example:
                // for [checked-out document, deleted document], both flags end true and the result
                // is false.
                foreach (FWSord selectedSord in functionExecData.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    // Not supported for document being deleted.
                    if (selectedSord.Core.deleted)
                    {
                        hasSelectedDocumentBeingDeleted = true;
                        break;
                    }

                    // An entry counts as checked out by the user when the manager returns a
                    // checked-out entry for it.
                    bool isCheckedOutByUser = functionExecData.BusinessLayer.CheckedOutDocumentsManager.GetCheckedOutEntry(selectedSord) != null;

                    if (isCheckedOutByUser)
                    {
                        hasSelectedDocumentCheckedOutByUser = true;
                        continue;
                    }
                }
            }

            // Entries that are not checked out may sit beside checked-out ones. Example: for
            // [checked-out document, plain document], the result is true.
            if (hasSelectedDocumentCheckedOutByUser && isCheckedOutDocumentsManInitialized && !hasSelectedDocumentBeingDeleted)
            {
                canExecute = true;
            }

            return canExecute;
        }

        /// <summary>
        /// Executes the function for args.
        /// </summary>
        /// <param name="args">
        /// If not null this object defines the data on which should be function executed.
        /// </param>
        protected override void InternalExecute(object args)
        {
            IFunctionExecutionDataProvider functionExecData = this.GetFunctionExecutionDataProvider(args);

            if (functionExecData == null)
            {
                functionExecData = this.FunctionExecutionDataProvider;
            }

            try
            {
                // Inside the try, a null provider or a null selection provider throws here. The
                // catch below then reports the error to the user.
                var sords = functionExecData.SelectedArchiveEntriesProvider.GetSelectedSords();

                if (sords != null)
                {
                    foreach (var sord in sords)
                    {
                        bool cancelDiscard = false;

                        // Entries that are neither FWDocument nor FWFolder are skipped without a
                        // message.
                        if (sord is FWDocument)
                        {
                            cancelDiscard = DiscardChanges(args, (FWDocument)sord, functionExecData);
                        }
                        else if (sord is FWFolder)
                        {
                            cancelDiscard = DiscardChanges(args, (FWFolder)sord, functionExecData);
                        }
                            
                        // True means the user declined a folder confirmation. The remaining
                        // selected entries are left untouched.
                        if (cancelDiscard)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches errors that the override handlers do not catch, such as errors from
                // reading the selection or from the confirmation prompt. One such error ends the
                // loop for all remaining entries.
                this.LogError("While discarding changes on checked out documents an error has occured.", ex);

                CommonServiceManager.Instance.MessageBoxService.Show(
                    null,
                    Messages.InfoMessage_Title,
                    Messages.CancelingDocumentChangesFailed,
                    string.Format(Messages.CancelingChangesFailedBecauseOfFollowingFailure, ex.Message),
                    System.Windows.MessageBoxImage.Error,
                    false);
            }
        }

        /// <summary>
        /// Discards the changes.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="functionExecutionDataProvider">The function execution data provider.</param>
        /// <returns><c>True</c> is user canceles discard changes.</returns>
        protected bool DiscardChanges(object args, FWFolder folder, IFunctionExecutionDataProvider functionExecutionDataProvider)
        {
            this.LogInfo($"Ensuring that changes for {folder.Name} (Id={folder.Id}) should be discarded.");

            // GetValueOrDefault treats a null dialog result, for example a window closed without a
            // choice, the same as No.
            bool userWantsToDiscardChanges = CustomMessageBoxWindow.Show(
                    Messages.CancelingChanges,
                    Messages.DoYouWantToDiscardChanges,
                    Messages.ChangesMadeToDocumentsInsideOfFolderWillBeDiscarded,
                    System.Windows.MessageBoxImage.Question,
                    System.Windows.MessageBoxButton.YesNo).GetValueOrDefault();

            if (userWantsToDiscardChanges)
            {
                this.LogInfo($"Discarding changes of {folder.Name} and its documents.");
                this.DiscardChangesOverride(args, folder, functionExecutionDataProvider);
            }
            else
            {
                // Returning true tells InternalExecute to stop processing the rest of the
                // selection.
                this.LogInfo($"Changes for {folder.Name} are not discarded. Documents stay checked out.");

                // This means that cancel discard.
                return true;
            }

            // False is returned after a discard attempt even if the override only logged a
            // failure.
            return false;
        }

        /// <summary>
        /// Discards the changes.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="document">The document.</param>
        /// <param name="functionExecutionDataProvider">The function execution data provider.</param>
        /// <returns><c>True</c> is user cancels discard.</returns>
        protected bool DiscardChanges(object args, FWDocument document, IFunctionExecutionDataProvider functionExecutionDataProvider, bool partOfFolderDiscard = false)
        {
            var businessLayer = functionExecutionDataProvider.BusinessLayer;
            // This lookup is used only to find out whether the document was checked out as part of
            // a folder.
            var checkedOutDocument = businessLayer.CheckedOutDocumentsManager.GetCheckedOutDocument(document);

            // We need to show dialog only if document is not discarded as part of of folder.
            if (!partOfFolderDiscard && checkedOutDocument != null && checkedOutDocument.Parent != null)
            {
                // When the document belongs to a checked-out folder and this call does not come
                // from that folder's own discard, the whole folder is discarded instead. The user
                // is asked first, and then every document in the folder is discarded.
                this.LogInfo($"Document {document.Name} is part of folder checkout, showing discard dialog...");
                return DiscardChanges(args, checkedOutDocument.Parent.Core, functionExecutionDataProvider);
            }

            this.LogInfo($"Discarding changes for document {document.Name} (Id={document.Id})");
            // A standalone document is discarded without a confirmation prompt. The only dialogs
            // it can show come from the rights, checkout and lock checks in the override.
            this.DiscardChangesOverride(args, document, functionExecutionDataProvider, partOfFolderDiscard);
            return false;
        }

        /// <summary>
        /// Discards the changes of the folder and its documents.
        /// </summary>
        /// <param name="args">
        /// If not null this object defines the data on which should be function executed.
        /// </param>
        /// <param name="folder">
        /// Selected folder.
        /// </param>
        protected virtual void DiscardChangesOverride(
            object args,
            FWFolder folder,
            IFunctionExecutionDataProvider functionExecutionDataProvider)
        {
            var businessLayer = functionExecutionDataProvider.BusinessLayer;

            try
            {
                ICheckedOutFolder checkedOutFolder = businessLayer.CheckedOutDocumentsManager.GetCheckedOutFolder(folder);

                // A folder that is not checked out ends the method silently. No message is shown
                // and no OnExecuted is raised for the folder.
                if (checkedOutFolder == null)
                {
                    this.LogInfo($"Folder {folder.Name} has not been checked out.");
                    return;
                }

                // First discard of underlying documents...
                foreach (var doc in checkedOutFolder.Documents)
                {
                    // Documents are handled first, with partOfFolderDiscard true. This stops each
                    // document from redirecting back to this folder, which would otherwise loop,
                    // and it passes the flag on so the per-document list update is skipped. Each
                    // document still raises OnExecuted and may show its own message boxes.
                    this.DiscardChanges(args, doc.Core, functionExecutionDataProvider, partOfFolderDiscard: true);
                }

                // The folder entry is discarded only after its document loop ends. An exception
                // that escapes a document step skips this call.
                businessLayer.CheckedOutDocumentsManager.DiscardChanges(checkedOutFolder, false);
            }
            catch (Exception ex)
            {
                // Folder failures are only logged. The user sees no message box, and
                // InternalExecute goes on to the next selected entry.
                this.LogError($"Could not discard all changes for folder {folder.Name} (Id={folder.Id})", ex);
            }
        }

        /// <summary>
        /// Discards the changes of the document.
        /// </summary>
        /// <param name="args">
        /// If not null this object defines the data on which should be function executed.
        /// </param>
        /// <param name="document">
        /// Selected obsaLin document.
        /// </param>
        protected virtual void DiscardChangesOverride(
            object args,
            FWDocument document,
            IFunctionExecutionDataProvider functionExecutionDataProvider,
            bool partOfFolderDiscard)
        {
            // This stays null unless the discard succeeds, so OnExecuted carries the document only
            // for a successful discard.
            FWDocument arg = null;

            try
            {
                document.Refresh();
                bool hasUserRightToExecuteFunction = functionExecutionDataProvider.BusinessLayer
                    .UserRightServices.HasUserRightToExecuteFunctionFor(document, Obsalin.NETClient.Common.Helpers.Functions.CancelChangesOnCheckedOutDocumentFunction);

                var checkedOutDoc = functionExecutionDataProvider.BusinessLayer.CheckedOutDocumentsManager
                    .GetCheckedOutDocument(document);

                // A missing right and a missing checkout entry produce the same information box
                // naming the document. The method then returns through finally with a null
                // argument.
                if (!hasUserRightToExecuteFunction || checkedOutDoc == null)
                {
                    string message = string.Format(
                        Messages.CancelingDocumentChangesNotPossibleDocumentIsNotCheckedOutByActuallyUserOrIsNoDocument,
                        document.Name);

                    CommonServiceManager.Instance.MessageBoxService.Show(
                        null,
                        Messages.InfoMessage_Title,
                        Messages.CancelingDocumentChangesNotPossible,
                        message,
                        System.Windows.MessageBoxImage.Information,
                        false);

                    return;
                }

                // False means the user did not choose to force the unlock, so nothing is
                // discarded. Exceptions thrown by the checks in that method are caught below and
                // shown as a failure.
                if (!this.UnlockCheckedOutDocsSourceIfLockedByAnotherApp(functionExecutionDataProvider.BusinessLayer))
                {
                    return;
                }

                // The document list is updated only for a standalone document. During a folder
                // discard the flag turns the update off for each contained document.
                bool changesAreDiscarded = functionExecutionDataProvider.BusinessLayer
                    .CheckedOutDocumentsManager.DiscardChanges(checkedOutDoc, true, updateDocList: !partOfFolderDiscard);

                if (changesAreDiscarded)
                {
                    arg = document;
                }
            }
            catch (Exception ex)
            {
                this.LogError(
                    $"While canceling changes made to {document.Name} document with {document.Id} id , an error has occured.",
                    ex);

                CommonServiceManager.Instance.MessageBoxService.Show(
                    null,
                    Messages.InfoMessage_Title,
                    Messages.CancelingDocumentChangesFailed,
                    string.Format(Messages.CancelingDocumentChangesFailedBecauseOfFollowingFailure, document.Name, ex.Message),
                    System.Windows.MessageBoxImage.Error,
                    false);
            }
            finally
            {
                // The event is raised exactly once per document call, whatever the outcome,
                // including the early returns and exceptions above.
                this.OnExecuted(new FunctionEventArgs(this, arg));
            }
        }

        /// <summary>
        /// Unlocks the checked out documents source if locked by another application.
        /// </summary>
        /// <param name="businessLayer">The business layer.</param>
        /// <returns><c>True</c> if process should be continued.</returns>
        protected virtual bool UnlockCheckedOutDocsSourceIfLockedByAnotherApp(IBusinessLayer businessLayer)
        {
            bool continueProcess = false;

            // The argument checks throw instead of returning false. When called from the document
            // override, these exceptions are caught there and shown to the user as a failed
            // discard.
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            if (businessLayer.CheckedOutDocumentsManager == null
                || !businessLayer.CheckedOutDocumentsManager.IsInitialized)
            {
                throw new ArgumentException("Reference to checked out documents management component in business layer is null or component is not initialized.");
            }

            // When no other application holds the lock, the process continues without any dialog.
            if (businessLayer.CheckedOutDocumentsManager.IsMainCheckedOutDocumentsSourceLockedByAnotherApplication)
            {
                var taskOptionsDialog = new TaskOptionsWindow();

                taskOptionsDialog.BusinessLayer = businessLayer;
                taskOptionsDialog.WindowTitle = Messages.CancelDocumentChanges;
                taskOptionsDialog.MainIconType = DialogIconType.Warning;
                taskOptionsDialog.MainInstruction = Messages.DocumentChangesCanNotBeCanceledActually;
                taskOptionsDialog.MainInstructionDetails = Messages.ProoveIfCheckInOrCheckOutIsActuallyExecutingByAnotherApplication;

                if (businessLayer.WindowStateManager != null
                    && businessLayer.WindowStateManager.IsInitialized)
                {
                    // The dialog is registered with the window state manager only when that
                    // manager exists and is initialized.
                    businessLayer.WindowStateManager.Register(taskOptionsDialog);
                }

                var kickOutUserIcon = StaticData.Images.CmdCancelCheckInOut32;
                // Button 1 leaves the changes in place so they can be cancelled later. Only button
                // id 2 forces the unlock and lets the process continue.
                taskOptionsDialog.CommandButtons.Add(new TaskOptionsWindowButton(
                    1,
                    Messages.CheckInOrCheckOutIsActuallyExecutingByAnotherApplication,
                    Messages.DocumentChangesWillNotBeCanceledYouCanCancelItLaterWhenTheOtherProcessIsFinished,
                    kickOutUserIcon));

                var saveDocWithoutUserIcon = StaticData.Images.CmdForceCheckInOut32;
                taskOptionsDialog.CommandButtons.Add(new TaskOptionsWindowButton(
                    2,
                    Messages.NoOtherProcessIsActive,
                    Messages.DocumentChangesWillBeCanceldAttentionDataCanBeLostIfAnotherProcessIsStillRunning, saveDocWithoutUserIcon));

                taskOptionsDialog.ShowDialog();

                // Any result other than button 2 leaves continueProcess false, and the caller
                // returns without discarding.
                if (taskOptionsDialog.Result.CommandButton.Id == 2)
                {
                    // The lock is released before returning true, so the DiscardChanges call that
                    // follows can run on the source.
                    businessLayer.CheckedOutDocumentsManager.MainCheckedOutDocumentsSource.ForceUnLock();
                    continueProcess = true;
                }
            }
            else
            {
                continueProcess = true;
            }

            return continueProcess;
        }

        /// <summary>
        /// Dispose not native resources.
        /// </summary>
        /// <param name="isDisposing">The is diposing flag.</param>
        protected override void Dispose(bool isDisposing)
        {
            // This only marks the instance as disposed. Nothing else is released here.
            this.IsDisposed = true;
        }
    }
}
