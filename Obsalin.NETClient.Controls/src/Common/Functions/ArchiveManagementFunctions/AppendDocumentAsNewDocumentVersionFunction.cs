/*
 * Lets the user pick a local file and store it as a new work version of the document selected in
 * the archive. InternalCanExecute enables the command only for one selected, non-deleted, unlocked
 * document, and only when the IX connection, document services and user-right services are
 * available and the AddDocVersion right is granted. InternalExecute repeats the guards, then runs
 * a chain of modal steps: file picker, in-use check, a confirmation when the content is identical,
 * a password prompt for encrypted documents, index-data validation and the check-in comment
 * dialog. It then hands the file to DocumentServices.AddFileAsWorkVersionTo. Any step can end the
 * run with an early return, and exceptions are logged and shown in a message box instead of
 * propagating. In every case the finally block raises OnExecuted.
 */
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
using Obsalin.NETClient.StaticData;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
   public class AppendDocumentAsNewDocumentVersionFunction : Function
   {
      /// <summary>
      /// Fixed identifier for this function, assigned to GUID in the constructor so other code can
      /// refer to the function without an instance.
      /// </summary>
      public static readonly Guid FUNCTION_GUID = new Guid("3CADFEEC-718D-4CEE-8387-6D9AFDA16E53");
      public AppendDocumentAsNewDocumentVersionFunction()
      {
         // AddDocVersion is also the right that InternalCanExecute asks UserRightServices about,
         // so the command and the rights check stay tied to the same function.
         ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.AddDocVersion;
         Name        = Messages.LoadNewDocumentVersion;
         GUID        = FUNCTION_GUID;
         ToolTip     = string.Empty;
         Command     = ArchiveManagementCommands.AppendDocumentAsNewDocumentVersion;
      }

      /// <summary>
      /// Lazily loads the icon: while the icon field is still null, the image is assigned through
      /// the Icon property and the field is then returned, so later reads reuse the stored value.
      /// </summary>
      public override ImageSource Icon
      {
         get
         {
            if (icon == null)
            {
               Icon = StaticData.Images.CmdNewVersion16;
            }

            return icon;
         }
      }

      /// <summary>
      /// Uses args when it is an IFunctionExecutionDataProvider and falls back to the function's
      /// own provider otherwise. If neither is present, the result stays false.
      /// </summary>
      protected override bool InternalCanExecute(object args)
      {
         bool executable = false;

         var functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
         if (functionExecutionDataProvider == null)
         {
            functionExecutionDataProvider = FunctionExecutionDataProvider;
         }

         if (functionExecutionDataProvider != null)
         {
            // check if an archive document is selected
            var selectedSords = functionExecutionDataProvider.SelectedArchiveEntriesProvider?.GetSelectedSords();
            var businessLayer = functionExecutionDataProvider.BusinessLayer;
            // Exactly one non-null entry is required, so a multiple selection disables the command
            // even though InternalExecute would only use the first entry.
            bool isSelectedSordsValid = selectedSords?.Count == 1 && selectedSords[0] != null;
            bool isBusinessLayerValid = businessLayer != null;
            bool isIxConnectionValid = businessLayer?.DataBase?.IXConnection != null;
            bool isDocumentServicesValid = businessLayer?.DocumentServices != null;
            bool isUserRightToUserRightServicesValid = businessLayer?.UserRightServices != null;

            // check if the document is checked in
            bool isDocumentToCheckinEnabled = false;
            // The user-right services must exist before HasUserRightToExecuteFunctionFor is called
            // on them, which is why this block depends on isUserRightToUserRightServicesValid.
            if (isSelectedSordsValid && isUserRightToUserRightServicesValid)
            {
               var selectedSord = selectedSords[0];
               if (selectedSord.IsDocument() &&
                   selectedSord.Core.deleted == false &&
                   selectedSord.LockId == -1 && // -1 means unlocked (checked-in)
                   businessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(selectedSord, Obsalin.NETClient.Common.Helpers.Functions.AddDocVersion))
               {
                  isDocumentToCheckinEnabled = true;
               }
            }

            // Every condition must hold. For example, a valid unlocked document with a null
            // DocumentServices still leaves executable false.
            if (isDocumentToCheckinEnabled &&
                isIxConnectionValid &&
                isBusinessLayerValid &&
                isDocumentServicesValid)
            {
               executable = true;
            }
         }

         return executable;
      }

      /// <summary>
      /// Runs the whole version-adding flow on the calling thread with modal dialogs. Each cancel
      /// or failed check returns early, and the finally block still fires OnExecuted.
      /// </summary>
      protected override void InternalExecute(object args)
      {
         // Both are declared outside the try block: password is filled only for encrypted
         // documents, and fwFolderOrDoc is read in finally, where it stays null unless the version
         // was actually added.
         string password                 = null;
         FWSord fwFolderOrDoc            = null;

         try
         {
            var functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            if (functionExecutionDataProvider == null)
            {
               functionExecutionDataProvider = FunctionExecutionDataProvider;
            }

            // businessLayer is read with the null-conditional operator before the provider check,
            // so each missing reference gets its own exception message in the order provider,
            // business layer, IX connection.
            var businessLayer = functionExecutionDataProvider?.BusinessLayer;
            if (functionExecutionDataProvider == null)
            {
               throw new InvalidOperationException("Appending document as a new document version failed. Reference to function execution data provider is null.");
            }

            if (businessLayer == null)
            {
               throw new InvalidOperationException("Appending document as a new document version failed. Reference to business layer is null.");
            }

            // These exceptions are caught by the catch block below, so the user sees the generic
            // failure message while the specific text goes only to the log.
            if (businessLayer.DataBase?.IXConnection == null)
            {
               throw new InvalidOperationException("Appending document as a new document version failed. Reference to ix connection is not available.");
            }

            // Unlike InternalCanExecute, this takes the first of any number of selected entries
            // and requires it to be an FWDocument. If it is not, or it is deleted or locked, the
            // method ends silently without any message.
            var selectedSords = functionExecutionDataProvider.SelectedArchiveEntriesProvider?.GetSelectedSords();
            FWDocument selectedArchiveDocument = null;
            if (selectedSords != null && selectedSords.Count > 0)
            {
               selectedArchiveDocument = selectedSords[0] as FWDocument;
            }

            // check if the document is not deleted and if it is checked in (ready to check out)
            if (selectedArchiveDocument != null && selectedArchiveDocument.Core.deleted == false && selectedArchiveDocument.LockId == -1)
            {
               // Only one file can be chosen, and it must exist. Cancelling the dialog skips
               // everything and falls through to the final return.
               var dialog = new OpenFileDialog()
               {
                  Multiselect = false,
                  CheckFileExists = true,
                  Title = Messages.LoadNewDocumentVersion,
               };

               if (dialog.ShowDialog() == true)
               {
                  string pathToSelectedFile = dialog.FileName;

                  // Stays 0 for unencrypted documents and is copied into the check-in properties
                  // at the end in either branch.
                  int? encryptionSet = 0; // default to 0 (no encryption)

                  // check if the selected file is in use first (prevent copy error)
                  if(businessLayer.DocumentServices.IsDocumentInUse(pathToSelectedFile) == true)
                  {
                     // A file held open by another program is reported with an information box,
                     // and nothing is stored.
                     string messageFileIsInUse = Messages.FileIsAlreadyOpenedInAnotherProgramPleaseCloseItToLoadFileAsNewDocVersion;
                     CustomMessageBoxWindow.Show(Messages.LoadNewDocumentVersion, Messages.FileCouldNotBeLoaded, messageFileIsInUse, MessageBoxImage.Asterisk);
                  }
                  else
                  {
                     // Compares the stored work version of the document, looked up by its Id, with
                     // the chosen file. Only when they are equal is the user asked whether to
                     // continue.
                     bool isSameDocumentToBeStoredAsNewVersion = businessLayer.DocumentServices.CompareDocWordVersionOf(selectedArchiveDocument.Id, pathToSelectedFile);
                     if (isSameDocumentToBeStoredAsNewVersion)
                     {
                        var userHasDecidedToStoreDocument = IsSameDocumentToBeStoredAsNewVersion(businessLayer);
                        if (!userHasDecidedToStoreDocument)
                        {
                           this.LogDebug("User decided to not load document as a new version because the current version and the new one are equal.");
                           return;
                        }
                        else
                        {
                           this.LogDebug("User decided to store document as a new version despite of the current version and the new one are equal.");
                        }
                     }

                     // For an encrypted document, its encryption set replaces the default 0 and
                     // the user must enter a password. Cancelling returns without storing, and the
                     // entered password is later passed in the check-in properties.
                     if (businessLayer.DocumentServices.ProoveIfDocumentIsEncrypted(selectedArchiveDocument))
                     {
                        encryptionSet = selectedArchiveDocument.Core.details.encryptionSet;
                        string encryptionMessage = string.Format(Messages.DocumentIsEncryptedPleaseEnterPaswordForDecryptionOfIt, selectedArchiveDocument.Name, encryptionSet);
                        var encryptionWindow = new EncryptionDocumentWindow(businessLayer.DataBase.IXConnection, Messages.LoadNewDocumentVersion, Messages.EncryptedDocument, encryptionMessage, encryptionSet.Value);

                        // The window is registered only when a window state manager exists and is
                        // initialized. The owner is set in every case before the dialog is shown.
                        if(businessLayer.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
                        {
                           businessLayer.WindowStateManager.Register(encryptionWindow);
                        }
                        CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(encryptionWindow);
                        if (encryptionWindow.ShowDialog() != true)
                        {
                           return;
                        }
                        else
                        {
                           password = encryptionWindow.Password;
                        }
                     }

                     // load and validate index data from word document
                     bool abortAppendingVersion;
                     // Returns the validated index data, or an empty dictionary when the file has
                     // none or loading failed. The out flag is true only when the user chose to
                     // abort because of validation errors.
                     var newObjKeyData = LoadAndValidateIndexDataFromDocument(businessLayer, pathToSelectedFile, selectedArchiveDocument, out abortAppendingVersion);

                     // abort process, if user decided not to checkin
                     if (abortAppendingVersion)
                     {
                        return;
                     }

                     // The proposed next version string for the document, used as the default when
                     // no dialog is shown.
                     string currentDocumentVersion = businessLayer.DocumentServices.IncreaseDocVersion(selectedArchiveDocument);
                     // try to truncate new version (if we can ignore it means that the version is too big)
                     bool versionTruncatable = businessLayer.DataBase.IXConnection.Truncate(currentDocumentVersion, businessLayer.DataBase.IXConnection.CONST.DOC_VERSION.lnVersion) == currentDocumentVersion;
                     CheckInProperties checkInComment = null;
                     // The dialog appears either because the user option asks for it or because
                     // the proposed version does not fit; otherwise default properties are built
                     // without any window.
                     if (businessLayer.OptionsServices.OptionValue.ShowCommentDlgOnCheckInOfCheckedOutDocument || versionTruncatable == false)
                     {
                        // if the showDialog option is set or if the version is not truncatble we must ask for new comment data (shorter and/or new version).
                        CheckInCommentWindow checkInCommentWindow = new CheckInCommentWindow(selectedArchiveDocument.Name, selectedArchiveDocument.Version.Version,
                           currentDocumentVersion, businessLayer.OptionsServices.OptionValue.AjustDocDateOnCheckIn,
                           businessLayer, true);

                        if(businessLayer.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
                        {
                           businessLayer.WindowStateManager.Register(checkInCommentWindow);
                        }

                        CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(checkInCommentWindow);

                        // A DialogResult of null, as when the window is closed without a choice,
                        // counts as cancel in the same way as false.
                        checkInCommentWindow.ShowDialog();
                        bool dialogResult = checkInCommentWindow.DialogResult.HasValue && checkInCommentWindow.DialogResult.Value;
                        if (!dialogResult)
                        {
                           // user hit cancel
                           return;
                        }
                        else
                        {
                           // Writes the dialog's "show again" choice back into the options, so it
                           // decides whether the dialog appears on later check-ins.
                           businessLayer.OptionsServices.OptionValue.ShowCommentDlgOnCheckInOfCheckedOutDocument = checkInCommentWindow.CheckInDocCommentUCtrl.ShowDialogAgain;
                           // Version, comment, date adjustment and milestone flag come from the
                           // user's input. IsDocumentFileModified is true because a new file is
                           // being stored, not just index data.
                           checkInComment = new CheckInProperties
                           {
                              Version = checkInCommentWindow.CheckInDocCommentUCtrl.Version,
                              AdjustDocDate = checkInCommentWindow.CheckInDocCommentUCtrl.AdjustDocDateToToday,
                              Comment = checkInCommentWindow.CheckInDocCommentUCtrl.Comment,
                              IsMileStone = checkInCommentWindow.CheckInDocCommentUCtrl.IsNonDeleteableDocVersion,
                              IsDocumentFileModified = true,
                              OnlyIndexDataCheckIn = false,
                              ObjKeyData = newObjKeyData
                           };
                        }
                     }
                     else
                     {
                        // no window shown
                        checkInComment = new CheckInProperties
                        {
                           AdjustDocDate = businessLayer.OptionsServices.OptionValue.AjustDocDateOnCheckIn,
                           IsMileStone = false,
                           IsAutomaticallyCheckIn = false,
                           Comment = string.Empty,
                           Version = currentDocumentVersion,
                           OnlyIndexDataCheckIn = false,
                           IsDocumentFileModified = true,
                           ObjKeyData = newObjKeyData
                        };
                     }
                     // Set after both branches so that encrypted and unencrypted documents alike
                     // carry the encryption set and password, which is null when none was asked
                     // for.
                     checkInComment.EncryptionSet = encryptionSet;
                     checkInComment.EncryptionPassword = password;

                     // fwFolderOrDoc is assigned only after this call returns, so OnExecuted
                     // reports the document only when storing did not throw.
                     businessLayer.DocumentServices.AddFileAsWorkVersionTo(selectedArchiveDocument, pathToSelectedFile, checkInComment, true);
                     fwFolderOrDoc = selectedArchiveDocument;
                  }
               }
            }

            // Returning inside the try block still runs the finally block, so OnExecuted fires
            // here too.
            return;
         }
         catch (Exception ex)
         {
            // Catches both the guard exceptions above and failures from any service call or
            // dialog, and shows the user one generic error message.
            this.LogError("While appending selected document as a new document version to a selected archive document an exception has occured.", ex);

            // show information message if selecting document failed
            string message = String.Format(Messages.LoadingNewVersionOfDocumentFailedDueToAnUnknownError);
            CustomMessageBoxWindow.Show(Messages.LoadNewDocumentVersion, Messages.LoadingNewDocumentVersionFailed, message, MessageBoxImage.Hand);
         }
         finally
         {
            // Raised on every path: success, cancel, early return and error. The document argument
            // is null unless the version was added.
            OnExecuted(new FunctionEventArgs(this, fwFolderOrDoc));
         }
      }

      /// <summary>
      /// Only marks the instance as disposed; repeated calls do nothing further.
      /// </summary>
      protected override void Dispose(bool isDisposing)
      {
         if (!IsDisposed)
         {
            IsDisposed = true;
         }
      }

      /// <summary>
      /// Asks the user what to do when the chosen file equals the current work version. Button 1
      /// aborts and button 2 stores anyway.
      /// </summary>
      private bool IsSameDocumentToBeStoredAsNewVersion(IBusinessLayer businessLayer)
      {
         var taskOptionsWindow = new TaskOptionsWindow();
         taskOptionsWindow.BusinessLayer = businessLayer;
         taskOptionsWindow.WindowTitle = Messages.LoadNewDocumentVersion;
         taskOptionsWindow.MainIconType = DialogIconType.Question;
         taskOptionsWindow.MainInstruction = Messages.IdenticallyDocumentVersion;
         taskOptionsWindow.MainInstructionDetails = string.Format(Messages.SelectedDocumentFileIsTheSameAsActuallyDocumentWorkVersion);

         ImageSource abortDocumentFileIcon = StaticData.Images.CmdAbortInsertNewVersion32;
         taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.AbortLoadingNewVersion, null, abortDocumentFileIcon));

         ImageSource insertNewDocumentFileVersionIcon = StaticData.Images.CmdAppendNewVersion32;
         taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(2, Messages.StoreNewVersionDespiteOfIdenticalDocument, null, insertNewDocumentFileVersionIcon));

         if(businessLayer?.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
         {
            businessLayer.WindowStateManager.Register(taskOptionsWindow);
         }
         CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskOptionsWindow);
         taskOptionsWindow.ShowDialog();
         // Returns true only when button 2 was chosen. Closing the window without a choice leaves
         // Result null and yields false, so not storing is the default.
         return taskOptionsWindow.Result?.CommandButton?.Id == 2;
      }

      /// <summary>
      /// Reads index data from the Word file and validates it against the destination document.
      /// When some lines are invalid, the user decides whether to abort or continue. Exceptions are
      /// only logged: the out flag then stays false and the returned dictionary stays empty unless
      /// validation had already produced data, so the caller continues without aborting.
      /// </summary>
      protected virtual Dictionary<string, string[]> LoadAndValidateIndexDataFromDocument(
         IBusinessLayer businessLayer,
         string pathToSelectedFile,
         FWDocument destinationDocument,
         out bool abortAppendingVersion)
      {
         Dictionary<string, string[]> newObjKeyData = new Dictionary<string, string[]>();
         List<ValidationResult> invalidLines;
         bool abortProcess;

         // The out parameter must be set before any return or exception path, and it defaults to
         // continuing.
         abortAppendingVersion = false;

         try
         {
            this.LogDebug("Loading index data from document before appending version.");
            var loadedIndexData = IndexDataSynchronizationHelper.LoadIndexDataFromWordDocument(businessLayer, pathToSelectedFile, true);

            // Null or empty loaded data skips validation entirely, so the initial empty dictionary
            // is returned.
            if (loadedIndexData.IsNullOrEmpty() == false)
            {
               this.LogDebug("Got index data, starting validation...");
               newObjKeyData = IndexDataSynchronizationHelper.GetValidatedObjKeyData(businessLayer, destinationDocument, loadedIndexData, out invalidLines);

               if (invalidLines.IsNullOrEmpty() == false)
               {
                  this.LogDebug("There were validation errors. Asking user how to handle them.");
                  // Initialized before the lambda captures it. If showing the dialog throws, the
                  // inner catch leaves it false and the check-in proceeds.
                  abortProcess = false;
                  // use UI thread to display window properly
                  DispatcherHelper.CheckInvokeOnUI(() => {
                     try
                     {
                        // show new TaskOptions window with a custom ExpansionContent
                        // declare custom template
                        var formFieldsTemplate = IndexDataSynchronizationHelper.GetFormFieldValidationResultDataTemplate();

                        // The invalid validation lines are shown as expanded, scrollable content
                        // using the template from the helper, so the user can see which fields are
                        // affected.
                        var taskOptionsWindow = new TaskOptionsWindow
                           {
                              MainIconType = DialogIconType.Warning,
                              Title = Messages.FormFields_CheckInTransfer_Title,
                              MainInstruction = Messages.FormFields_CheckInTransfer_Header,
                              MainInstructionDetails = Messages.FormFields_CheckInTransfer_Message,
                              ExpansionContent = invalidLines,
                              ExpansionContentDataTemplate = formFieldsTemplate,
                              ExpansionBtnContent = Messages.FormFields_ConcernedFields,
                              IsExpanderScrollViewerEnabled = true,
                              IsExpansionExpanded = true,
                              ShowExpansion = true
                           };

                        // Button 0 aborts the check-in and button 1 continues anyway. These ids
                        // are what the decision below checks.
                        taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(0, Messages.FormFields_NewVersionTransfer_AbortCheckIn_Header, Messages.FormFields_NewVersionTransfer_AbortCheckIn_Message));

                        taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.Messages_FormFields_NewVersionTransfer_CheckInAnyway_Header, Messages.FormFields_NewVersionTransfer_CheckInAnyway_Message));

                        CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskOptionsWindow);

                        taskOptionsWindow.ShowDialog();
                        // A window closed without a choice has no result and counts as abort. Only
                        // an explicit choice of button 1 lets the check-in continue.
                        abortProcess = !taskOptionsWindow.HasResult ||
                              taskOptionsWindow.Result.CommandButton.Id == 0;
                        this.LogDebug($"User decided to {(abortProcess ? "" : "not ")}abort checkin.");
                     }
                     catch(Exception ex)
                     {
                        this.LogError("An error occured while showing invalid index lines dialog: ", ex);
                     }
                  });

                  // The decision made inside the dispatcher callback reaches the caller through
                  // the captured abortProcess variable.
                  abortAppendingVersion = abortProcess;
               }
            }
         }
         catch (Exception ex)
         {
            this.LogError("An error occured while loading and validating index data from document.", ex);
         }
         // Returns the validated data even when the user chose to abort. The caller checks the out
         // flag first and then discards it.
         return newObjKeyData;
      }
   }
}
