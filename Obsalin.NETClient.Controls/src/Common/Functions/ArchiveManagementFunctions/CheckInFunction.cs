/*
 * Checks in archive documents and folders that the user has checked out and reports each outcome
 * through events. InternalCanExecute decides whether the function is enabled. InternalExecute
 * takes the selected entries and the business layer either from a tuple argument or from the
 * function execution data provider, and passes each entry to CheckinDocument or CheckinFolder. A
 * folder check-in first verifies all of its checked-out documents, then checks each one in through
 * CheckinDocument, then loads new files from the checkout directory into the archive, and only
 * then checks in the folder itself. A document check-in runs a fixed series of steps: refresh and
 * verify, lock handling, decryption, in-use and unmodified checks, index data validation, a
 * version and comment dialog, and finally the manager's CheckIn. The virtual hooks let subclasses
 * replace single steps without changing that order.
 */
using Obsalin.NETClient.Common.Interfaces.Business;
using System.Windows.Media;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.StaticData;
using System.Linq.Expressions;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Common;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
using byps;
using System.Security.Permissions;
using System.Windows.Interop;
using System.Security.Principal;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Common.Helpers.Office;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    public class CheckInFunction : Function
    {
        #region Const
        /// <summary>
        /// Constant identity that the constructor assigns to GUID. Because it is static, code can
        /// refer to this function without creating an instance.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("8DD2F9B4-E48C-437E-917D-A0080F89C957");
        #endregion

        #region Ctor

        /// <summary>
        /// Binds the function to its Obsalin function value, display name and routed command. The
        /// tooltip is left empty.
        /// </summary>
        public CheckInFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.CheckIn;
            Name = Messages.CheckIn;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = Obsalin.NETClient.Controls.Common.Commands.ArchiveManagementCommands.CheckIn;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Loads the icon lazily on the first read. The getter then returns the icon field, so it
        /// relies on the inherited setter to store the value there.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                if (this.icon == null)
                {
                    this.Icon = StaticData.Images.Einchecken16;
                }
                return this.icon;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised just before the checked-out documents manager is asked to check in a single
        /// document, with that document as the Result.
        /// </summary>
        public event EventHandler<FunctionEventArgs> DocumentCheckIn;

        /// <summary>
        /// Raised after a document's check-in call. Inside a folder check-in it is also raised when
        /// the checkout of an unmodified document is discarded instead of checked in.
        /// </summary>
        public event EventHandler<FunctionEventArgs> DocumentCheckedIn;

        /// <summary>
        /// Raised on each path where the user or a check stops a check-in. Result is the document
        /// or the folder, or nothing when the user aborts the prompt about a document that belongs
        /// to a checked-out folder.
        /// </summary>
        public event EventHandler<FunctionEventArgs> CheckInCanceled;

        public event EventHandler<FunctionEventArgs> DocumentInUseVerifying;
        #endregion
        #region Protected methods

        /// <summary>
        /// Returns true only when at least one selected entry passes VerifyCheckInPossibilityFor,
        /// no deleted entry was met during the scan, and the business layer has a database
        /// connection, document services and initialized options services. Example: with a document
        /// that fails verification followed by a folder that passes, the result is true. If the
        /// first entry is deleted, the result is false no matter what comes after it.
        /// </summary>
        protected override bool InternalCanExecute(object args)
        {
            var retVal = false;
            var functionDataProvider = this.GetFunctionExecutionDataProvider(args);
            // A caller may pass the selection and business layer directly as a tuple. That tuple
            // wins over the data provider here. Any other argument type gives null.
            var tupleArgsDoubleParam = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer>;


            ObservableCollection<FWSord> selectedSords = null;
            IBusinessLayer businessLayer = null;

            if (tupleArgsDoubleParam != null)
            {
                selectedSords = tupleArgsDoubleParam.Item1;
                businessLayer = tupleArgsDoubleParam.Item2;
            }
            else if (functionDataProvider != null)
            {
                businessLayer = functionDataProvider.BusinessLayer;
                if (functionDataProvider.SelectedArchiveEntriesProvider != null)
                {
                    selectedSords = functionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                }
            }

            // Each flag checks only what it needs, so a null business layer makes all of them
            // false without throwing.
            var selectedEntriesAvailable = selectedSords != null && selectedSords.Count > 0;
            var dbFrameworkAvailable = businessLayer != null && businessLayer.DataBase != null && businessLayer.DataBase.IXConnection != null;
            var businessLayerAvailable = businessLayer != null;
            var documentServicesAvailable = businessLayer != null && businessLayer.DocumentServices != null;
            var optionsServicesAvailable = businessLayer != null && businessLayer.OptionsServices != null && businessLayer.OptionsServices.IsInitialized;

            var hasDeletedEntry = false;
            var hasAtLeastOneValidEntry = false;
            // Without document services, the scan is skipped and hasAtLeastOneValidEntry stays
            // false, which disables the function.
            if (selectedEntriesAvailable && documentServicesAvailable)
            {
                // Once a valid entry is found, the loop only looks for deleted entries. The first
                // deleted entry ends the loop.
                foreach (var archiveEntry in selectedSords)
                {
                    if (archiveEntry.Core.deleted)
                    {
                        hasDeletedEntry = true;
                        break;
                    }
                    if (!hasAtLeastOneValidEntry)
                    {
                        // For a document, the verification result alone decides. The continue
                        // keeps documents out of the folder branch below.
                        if (archiveEntry.IsDocument())
                        {
                            if (businessLayer.DocumentServices.VerifyCheckInPossibilityFor(archiveEntry as FWDocument))
                            {
                                hasAtLeastOneValidEntry = true;
                            }
                            continue;
                        }
                        //Is folder
                        var fwFolder = archiveEntry as FWFolder;
                        // Any entry that is not a document is treated as a folder here.
                        if (businessLayer.DocumentServices.VerifyCheckInPossibilityFor(fwFolder))
                        {
                            hasAtLeastOneValidEntry = true;

                            var checkedOutFolder = businessLayer.CheckedOutDocumentsManager.GetCheckedOutFolder(fwFolder);
                            if (checkedOutFolder != null)
                            {
                                foreach (var checkedOutDocument in checkedOutFolder.Documents)
                                {
                                    businessLayer.DocumentServices.VerifyCheckInPossibilityFor(checkedOutDocument.Core);
                                }
                            }
                        }
                    }
                }
            }

            // All conditions must hold together. One deleted entry disables the function even when
            // other entries are valid.
            if (hasAtLeastOneValidEntry && dbFrameworkAvailable && businessLayerAvailable && documentServicesAvailable && optionsServicesAvailable && !hasDeletedEntry)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Reads the data provider first and then lets a tuple argument replace the selection and
        /// business layer. The archive management view model comes only from the provider, so it
        /// stays null when there is none.
        /// </summary>
        protected override void InternalExecute(object args)
        {
            var functionDataProvider = this.GetFunctionExecutionDataProvider(args);
            var tupleArgsDoubleParam = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer>;

            ObservableCollection<FWSord> selectedSords = null;
            IBusinessLayer businessLayer = null;
            var managementViewModel = default(ArchivManagementViewModel);
            if (functionDataProvider != null)
            {
                businessLayer = functionDataProvider.BusinessLayer;
                managementViewModel = functionDataProvider.ArchiveManagementViewModel;
                if (functionDataProvider.SelectedArchiveEntriesProvider != null)
                {
                    selectedSords = functionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                }
            }

            // The tuple overrides only the entries and the business layer, not the management view
            // model taken above.
            if (tupleArgsDoubleParam != null)
            {
                selectedSords = tupleArgsDoubleParam.Item1;
                businessLayer = tupleArgsDoubleParam.Item2;
            }

            try
            {
                if (selectedSords != null)
                {
                    // Entries are handled in selection order. Both helpers catch their own
                    // failures. Only an exception that still escapes ends the loop, and then the
                    // remaining entries are not processed.
                    foreach (var selectedSord in selectedSords)
                    {
                        // Both type tests run for each entry. An entry that is neither a document
                        // nor a folder is skipped without any message.
                        if (selectedSord is FWDocument)
                        {
                            this.CheckinDocument(businessLayer, managementViewModel, (FWDocument)selectedSord);
                        }
                        if (selectedSord is FWFolder)
                        {
                            this.CheckinFolder(businessLayer,managementViewModel, (FWFolder)selectedSord);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception that escapes the loop is logged and shown to the user with its
                // message text.
                this.LogError("While checkin of selected documents an error has occured.", e);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckInFailed, String.Format(Messages.CheckInOfDocumentFailedBecauseOfFollowingFailure, e.Message), MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Non-virtual entry point, used both by InternalExecute and by CheckinDocument when the
        /// user chooses to check in the whole folder.
        /// </summary>
        protected void CheckinFolder(IBusinessLayer businessLayer, ArchivManagementViewModel managementViewModel, FWFolder folder)
        {
            //Special case: There may exist some user implementations overriding CheckinFolderOverride 
            //and access the ArchiveManagementViewModel. 
            //So we push the model so that it makes no difference, if the implementation for backwards compatibility wants to use the property 
            //or if it requires this additional argument.
            CheckinFolderOverride(businessLayer, managementViewModel, folder);
        }

        /// <summary>
        /// Works in four phases: verify every document, check the documents in one by one, load new
        /// files from the checkout directory, then check in the folder. An early return in any
        /// phase skips the later ones. The finally block refreshes the folder on every path.
        /// </summary>
        protected virtual void CheckinFolderOverride(IBusinessLayer businessLayer, ArchivManagementViewModel managementViewModel, FWFolder folder)
        {
            try
            {
                this.LogInfo($"Starting folder checkin of {folder.Name} (id = {folder.Id})");

                // A null result means the folder is not checked out. That case is only logged at
                // the end.
                var chkoutFolder = businessLayer.CheckedOutDocumentsManager.GetCheckedOutFolder(folder);
                if (chkoutFolder != null)
                {
                    var checkedOutDocumentsToCheckin = new List<ICheckedOutDocument>();
                    // This pre-check checks nothing in. Deleted documents are left out. The first
                    // document that fails verification or is still in use shows a message, raises
                    // CheckInCanceled with the folder and ends the folder check-in.
                    foreach (var chkoutDoc in chkoutFolder.Documents)
                    {
                        if (chkoutDoc.Core.Core.deleted)
                        {
                            continue;
                        }

                        if (!businessLayer.DocumentServices.VerifyCheckInPossibilityFor(chkoutDoc.Core))
                        {
                            CustomMessageBoxWindow.Show(Messages.CheckIn, Messages.CannotCheckinFolder, Messages.CheckInNotPossible, MessageBoxImage.Hand);
                            this.OnCheckInCanceled(new FunctionEventArgs(this, folder));
                            return;
                        }
                        // IsDocumentUsed is virtual, so subclasses can change how "in use" is
                        // decided for each checked-out file.
                        if (this.IsDocumentUsed(businessLayer, chkoutDoc))
                        {
                            CustomMessageBoxWindow.Show(Messages.CheckIn, Messages.CannotCheckinFolder, String.Format(Messages.CannotCheckinFolderDocumentIsStillInUse, folder.Name), MessageBoxImage.Hand);
                            this.OnCheckInCanceled(new FunctionEventArgs(this, folder));
                            return;
                        }
                        checkedOutDocumentsToCheckin.Add(chkoutDoc);
                    }

                    // ### Checkin documents first without checking in the folder, as this could result in version conflicts ###

                    var checkInSuccessful = true;
                    // Documents are checked in with partOfFolderCheckin set. This skips the
                    // "belongs to a folder" prompt and discards unmodified documents without
                    // asking. The loop stops at the first failure, and documents checked in before
                    // it stay checked in.
                    foreach (var checkedOutDocument in checkedOutDocumentsToCheckin)
                    {
                        // CheckinDocument reports success only when the manager no longer lists
                        // the document as checked out afterwards.
                        checkInSuccessful = this.CheckinDocument(businessLayer, managementViewModel, checkedOutDocument.Core, true);
                        if (!checkInSuccessful)
                        {
                            break;
                        }
                    }

                    // Example: with three documents where the user cancels the second, the first
                    // is already checked in. The loop breaks, and the folder check-in ends before
                    // any new files are loaded.
                    if (!checkInSuccessful)
                    {
                        /**
                         * Checkin has been aborted.
                         * That might either because the user could not or not want to fix some issue with the document, or because some verification has failed.
                         * In either case we clean up and leave folder checkin ...
                         */
                        this.LogInfo("Checkin aborted.");
                        return;
                    }

                    // Load the documents from the file system into the current archive folder

                    var loadFileSystemEntriesIntoArchiveFunction = managementViewModel.FunctionsManager.GetFunction<LoadFileSystemEntriesIntoArchiveFunction>();
                    // Scans only the top level of the checkout directory. Files with the ES8
                    // extension are skipped, and so are files that have a companion file named as
                    // their full path plus that extension. Only files without such a companion are
                    // collected. The extension comparison is ordinal and case-sensitive.
                    var directoryName = chkoutFolder.Path;
                    var fileSystemEntries = new List<FileSystemEntryViewModel>();
                    try
                    {
                        foreach (var filePath in Directory.EnumerateFiles(directoryName))
                        {
                            var fileExtension = Path.GetExtension(filePath);
                            if (string.Equals(fileExtension, Obsalin.NETClient.Common.IndexServerFW.Common.Constants.ES8_FILE_EXTENSION))
                            {
                                continue;
                            }

                            var metadataFilePath = filePath + Obsalin.NETClient.Common.IndexServerFW.Common.Constants.ES8_FILE_EXTENSION;
                            if (File.Exists(metadataFilePath))
                            {
                                continue;
                            }

                            fileSystemEntries.Add(new FileSystemEntryViewModel { Path = filePath });
                        }
                    }
                    catch (DirectoryNotFoundException)
                    {
                        // A checkout directory that has been removed ends the folder check-in with
                        // only a log entry. No message and no cancel event follow, but the finally
                        // block still refreshes the folder.
                        this.LogInfo($"Directory of checked out folder has been removed during checkin. Aborting checkin...");
                        return;
                    }

                    try
                    {
                        // The load function is called only when new files were found. It receives
                        // the business layer, the target folder and the files as one tuple.
                        if (fileSystemEntries.Count > 0)
                        {
                            loadFileSystemEntriesIntoArchiveFunction.Execute(Tuple.Create<IBusinessLayer, FWSord, IEnumerable<FileSystemEntryViewModel>>(businessLayer, folder, fileSystemEntries));
                        }
                    }
                    catch (Exception e)
                    {
                        // If loading fails, the folder itself is not checked in. The documents
                        // already checked in above stay checked in.
                        this.LogError($"Could not load new documents from {chkoutFolder.Path}.", e);
                        CustomMessageBoxWindow.Show(Messages.CheckIn, Messages.CouldNotCheckinFolder, Messages.CouldNotCheckinFolderUnknownCause, MessageBoxImage.Hand);
                        this.OnCheckInCanceled(new FunctionEventArgs(this, folder));
                        return;
                    }

                    /**
                     * when checking in a folder, the modified documents should be checked in automatically, even if we got no modified date.
                     * Otherwise the version would remain the same which may cause later confusion.
                     */

                    var checkInProperties = new CheckInProperties();
                    // The folder is checked in with default CheckInProperties. A false result only
                    // shows a message; it raises no cancel event.
                    if (!businessLayer.CheckedOutDocumentsManager.CheckIn(checkInProperties, chkoutFolder, true, false))
                    {
                        CustomMessageBoxWindow.Show(Messages.CheckIn, Messages.CouldNotCheckinFolder, Messages.CouldNotCheckinFolderUnknownCause, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    // A folder that is not checked out is logged as an error, and the user sees
                    // nothing.
                    this.LogError("Folder is not checked out.");
                }
            }
            catch (Exception e)
            {
                this.LogError($"Folder checkin of {folder.Id} failed.", e);
                // Any unexpected failure in the phases above is logged and shown as a generic
                // folder check-in error.
                CustomMessageBoxWindow.Show(Messages.CheckIn, Messages.CouldNotCheckinFolder, Messages.CouldNotCheckinFolderUnknownCause, MessageBoxImage.Hand);
            }
            finally
            {
                // Runs after every return and exception above, so the folder object always shows
                // the archive's current state afterwards.
                folder.Refresh();
            }
        }

        /// <summary>
        /// Asks the document services whether the checked-out local file is in use. Subclasses can
        /// replace this test for folder check-ins.
        /// </summary>
        protected virtual bool IsDocumentUsed(IBusinessLayer businessLayer, ICheckedOutDocument checkedOutDocument)
        {
            return businessLayer.DocumentServices.IsDocumentInUse(checkedOutDocument.File);
        }

        /// <summary>
        /// True only when the check-in verification passes and the checked-out file is not in use.
        /// </summary>
        protected virtual bool VerifyCanCheckin(IBusinessLayer businessLayer, ICheckedOutDocument document)
        {
            return businessLayer.DocumentServices.VerifyCheckInPossibilityFor(document.Core) && !businessLayer.DocumentServices.IsDocumentInUse(document.File);
        }

        /// <summary>
        /// This override serves to allow subclasses to override the check in mechanism.
        /// </summary>
        protected virtual void CheckinDocumentOverride(IBusinessLayer businessLayer, FWDocument document, bool partOfFolderCheckin = false)
        {
            // Filled by exactly one of the two branches further down: the comment dialog or the
            // option defaults.
            CheckInProperties checkInProperties = null;

            // Also serves as the Result of the OnExecuted event raised in the finally block. It
            // stays null on every early return except after re-locking, after a discarded
            // checkout, and after the check-in call.
            FWDocument lockedAndRefreshedDocument = null; //delegate checkin fail handling to caller if not null
            try
            {
                //refresh actual document state
                document.Refresh();

                // Verification runs after the refresh so that it sees the server's current state.
                // If it fails, or no checked-out record exists, an info message is shown and the
                // method returns without a cancel event.
                var verified = businessLayer.DocumentServices.VerifyCheckInPossibilityFor(document);
                var checkedOutDocument = businessLayer.CheckedOutDocumentsManager.GetCheckedOutDocument(document);

                if (!verified || checkedOutDocument == null)
                {
                    var formattedFallbackMessage = string.Format(Messages.CheckInOfDocumentNotPossibleNoRightsDocumentIsNotCheckedOutOrItsNoArchiveElement, document.Name);
                    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckInNotPossible, formattedFallbackMessage);
                    return;
                }
                // A source locked by another application ends the check-in silently unless the
                // user chooses to force the unlock.
                if (!UnlockCheckedOutDocsSourceIfLockedByAnotherApp(businessLayer))
                {
                    return;
                }

                // Only documents with a file are decrypted. If Decrypt returns null, a message is
                // shown and nothing is checked in. Otherwise the returned path becomes the
                // document's LocalFile for the steps that follow.
                if (document.HasFile)
                {
                    var decryptedFilePath = document.Decrypt(businessLayer);
                    if (decryptedFilePath == null)
                    {
                        var formattedFallbackMessage = string.Format(Messages.Message_CheckInOfDocNotPossibleDocIsEncrypted, document.Name);
                        CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckInNotPossible, formattedFallbackMessage);
                        return;
                    }
                    document.LocalFile = decryptedFilePath;
                }

                // When lockId is -1, the user is asked whether to lock the document again. Yes
                // locks it through the connection; No cancels the check-in.
                if (document.Core.lockId == -1)
                {
                    var msg = string.Format(Messages.Message_DocumentIsNotLockedLockAgain, document.Name);
                    // A dialog closed without an answer returns null, and the null-coalescing
                    // makes that count as No.
                    var result = CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.ActualizeLock, msg, MessageBoxImage.Question, MessageBoxButton.YesNo) ?? false;
                    if (result)
                    {
                        businessLayer.DataBase.IXConnection.Content.LockDocument(document.Id);
                        lockedAndRefreshedDocument = document;
                    }
                    else
                    {
                        this.OnCheckInCanceled(new FunctionEventArgs(this, document));
                        return;
                    }
                }

                // Checked before the modification test, so a file that is still open always stops
                // the check-in with a message and a cancel event.
                if (businessLayer.CheckedOutDocumentsManager.IsCheckedOutDocumentInUse(document))
                {
                    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.EditingDocument, string.Format(Messages.Message_CheckInFailed_DocumentInUse, document.Name));
                    this.OnCheckInCanceled(new FunctionEventArgs(this, document));
                    return;
                }

                // A modified file goes straight on to the check-in. An unmodified file with a
                // version Id other than 0 is handled below. With a version Id of 0, the unmodified
                // file is checked in like a modified one.
                if (businessLayer.DocumentServices.IsCheckedOutFileModified(document))
                {
                    this.LogDebug($"Checked out file modified - if version conflict occurs, just switch to view document version and compare to your local version assuming you have no ES8 files created for the document.");
                }
                else if (document.Version.Id != 0)
                {
                    if (!partOfFolderCheckin)
                    {
                        // The window offers button 0x01 to check in the unchanged document and
                        // button 0x02 to delete the checkout. Closing it without a choice cancels.
                        // Choosing 0x01 falls through to the normal check-in.
                        var commandWindow = this.GetCommandWindowForUnmodifiedCheckedOutDocument(businessLayer, document);
                        commandWindow.ShowDialog();

                        //Abort check in
                        if(commandWindow.Result.CommandButton == null)
                        {
                            this.OnCheckInCanceled(new FunctionEventArgs(this, document));
                            return;
                        }

                        //This means user chose not to checkin the unchanged document and undo the check out.
                        if (commandWindow.Result.CommandButton.Id == 0x02)
                        {
                            // Discards the checkout and deletes the checked-out document, so the
                            // archive versions stay unchanged. This is still reported as a cancel.
                            businessLayer.CheckedOutDocumentsManager.DiscardChanges(checkedOutDocument, deleteCheckedOutDocument: true);
                            lockedAndRefreshedDocument = document;
                            this.OnCheckInCanceled(new FunctionEventArgs(this, document));
                            return;
                        }
                    }
                    else
                    {
                        // Inside a folder check-in, an unmodified document is discarded without
                        // asking and reported as checked in. CheckinDocument then counts it as a
                        // success, provided the manager no longer lists it, so the folder check-in
                        // continues.
                        businessLayer.CheckedOutDocumentsManager.DiscardChanges(checkedOutDocument, deleteCheckedOutDocument: true);
                        lockedAndRefreshedDocument = document;
                        this.OnDocumentCheckedIn(new FunctionEventArgs(this, document));
                        return;
                    }
                }

                bool abortCheckin;
                // Invalid index data in the document file can make the user abort. Otherwise the
                // validated data is passed on as ObjKeyData.
                var objKeyData = this.LoadAndValidateIndexDataFromDocument(businessLayer, document, out abortCheckin);
                if (abortCheckin)
                {
                    this.OnCheckInCanceled(new FunctionEventArgs(this, document));
                    return;
                }

                // The next version string is cut to the server's version field length. If cutting
                // changes it, ajustDocDateApplicable is false and the comment dialog is shown even
                // when the option turns it off, so the user can enter an accepted version.
                string nextVersionInformationString = businessLayer.DocumentServices.IncreaseDocVersion(document);
                var versionNumber = businessLayer.DataBase.IXConnection.Truncate(nextVersionInformationString, businessLayer.DataBase.IXConnection.CONST.DOC_VERSION.lnVersion);
                var ajustDocDateApplicable = (versionNumber == nextVersionInformationString);

                if (businessLayer.OptionsServices.OptionValue.ShowCommentDlgOnCheckInOfCheckedOutDocument || !ajustDocDateApplicable)
                {
                    var checkInDocCommentWindow = new CheckInCommentWindow(document.Name, document.Version.Version, nextVersionInformationString, businessLayer.OptionsServices.OptionValue.AjustDocDateOnCheckIn, businessLayer, true);
                    // The dialog is registered with the window state manager only when that
                    // manager exists and is initialized.
                    if (businessLayer.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
                    {
                        businessLayer.WindowStateManager.Register(checkInDocCommentWindow);
                    }

                    CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(checkInDocCommentWindow);

                    checkInDocCommentWindow.ShowDialog();
                    // A DialogResult of null or false counts as cancel.
                    var checkInDocCommentWindowResult = checkInDocCommentWindow.DialogResult.HasValue && checkInDocCommentWindow.DialogResult.Value;
                    if (checkInDocCommentWindowResult)
                    {
                        // Stores the user's "show this dialog again" choice back into the options
                        // before the properties are built.
                        businessLayer.OptionsServices.OptionValue.ShowCommentDlgOnCheckInOfCheckedOutDocument = checkInDocCommentWindow.CheckInDocCommentUCtrl.ShowDialogAgain;
                        checkInProperties = new CheckInProperties
                        {
                            Version = checkInDocCommentWindow.CheckInDocCommentUCtrl.Version,
                            AdjustDocDate = checkInDocCommentWindow.CheckInDocCommentUCtrl.AdjustDocDateToToday,
                            Comment = checkInDocCommentWindow.CheckInDocCommentUCtrl.Comment,
                            IsMileStone = checkInDocCommentWindow.CheckInDocCommentUCtrl.IsNonDeleteableDocVersion,
                            IsDocumentFileModified = true,
                            OnlyIndexDataCheckIn = false,
                            ObjKeyData = objKeyData
                        };

                    }
                    else
                    {
                        // Canceling the comment dialog shows a message and raises CheckInCanceled,
                        // and nothing is checked in.
                        var messageBoxMsg = string.Format(Messages.Message_CheckInCanceled, document.Name);

                        CommonServiceManager.Instance.MessageBoxService.Show(owner: null,
                                                                             caption: Messages.InfoMessage_Title,
                                                                             instruction: Messages.CheckInCanceled, 
                                                                             details: messageBoxMsg);
                        this.OnCheckInCanceled(new FunctionEventArgs(this, document));
                        return;
                    }
                }
                else
                {//No user interaction and Adjust Doc Date always has been chosen
                    // Without the dialog, the date adjustment comes from the options and the
                    // version from the computed next version string.
                    checkInProperties = new CheckInProperties
                    {
                        AdjustDocDate = businessLayer.OptionsServices.OptionValue.AjustDocDateOnCheckIn,
                        IsMileStone = false,
                        IsAutomaticallyCheckIn = false,
                        Comment = string.Empty,
                        Version = nextVersionInformationString,
                        OnlyIndexDataCheckIn = false,
                        IsDocumentFileModified = true,
                        ObjKeyData = objKeyData
                    };
                }
                
                // DocumentCheckIn is raised just before the manager call and DocumentCheckedIn
                // just after it, with the same document.
                this.OnDocumentCheckIn(new FunctionEventArgs(this, document));

                businessLayer.CheckedOutDocumentsManager.CheckIn(checkInProperties, checkedOutDocument, true, false);
                this.OnDocumentCheckedIn(new FunctionEventArgs(this, document));
                lockedAndRefreshedDocument = document;
            }
            catch (Exception exception)
            {
                // Any failure during the steps above is logged with the document's name and id and
                // then shown to the user, so nothing escapes to CheckinDocument.
                this.LogError($"While checkin of {document.Name} document with {document.Id} id an error has occured.", exception);
                var failureMsg = string.Format(Messages.CheckInOfDocumentNameFailedBecauseOfFollowingFailure, document.Name, exception.Message);
                {//Special case for checking in empty documents on earlier server versions
                    var bException = exception as BException;
                    // When the exception is a BException that matches this code and these details,
                    // the shown reason is replaced by the file-is-empty text.
                    if (bException != null && bException.Code == 1000 && bException.Details.StartsWith("de.obsalin.dm.data.DMException") && bException.Details.EndsWith("202"))
                    {
                        failureMsg = string.Format(Messages.CheckInOfDocumentNameFailedBecauseOfFollowingFailure, document.Name, Messages.FileIsEmpty);
                    }
                }

                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CheckInFailed, failureMsg, MessageBoxImage.Hand);
            }
            finally
            {
                // Raised exactly once per call on every path, including early returns and caught
                // exceptions. Result is null unless lockedAndRefreshedDocument was set.
                this.OnExecuted(new FunctionEventArgs(this, lockedAndRefreshedDocument));
            }
        }

        /// <summary>
        /// Returns true only when the document is no longer checked out after the override has run.
        /// A cancel, a failure or a redirect to the folder check-in gives false. Folder check-in
        /// uses this to stop at the first failed document.
        /// </summary>
        protected bool CheckinDocument(IBusinessLayer businessLayer, ArchivManagementViewModel managementViewModel, FWDocument document, bool partOfFolderCheckin = false)
        {
            try
            {
                //verify that a folder checkin is not required
                var checkedOutDocument = businessLayer.CheckedOutDocumentsManager.GetCheckedOutDocument(document);

                // This applies only to standalone calls. If the checked-out record of the document
                // has a parent folder, the document cannot be checked in alone and the user has to
                // choose what to do.
                if (!partOfFolderCheckin && checkedOutDocument != null && checkedOutDocument.Parent != null)
                {
                    //This means we got a check out document contained in a checked out folder which has been restored otherwise we got null
                    //as the document does not reside in a checked out folder. In the former case we ask the user how to handle this.
                    var commandWindow = new TaskOptionsWindow
                    {
                        Title = Messages.CheckIn,
                        MainInstruction = Messages.CheckinDocumentFromFolder,
                        MainInstructionDetails = Messages.DocumentCanOnlyBeCheckedInWithFolder,
                        MainIconType = DialogIconType.Warning,
                    };

                    commandWindow.CommandButtons.Add(new TaskOptionsWindowButton(0, Messages.AbortCheckin, Messages.ActionWillBeAbortedAllDocumentsStayCheckedOut));
                    commandWindow.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.CheckInWholeFolder, Messages.CheckinFolderInsteadOfDocument));

                    CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(commandWindow);

                    commandWindow.ShowDialog();

                    // Closing the window or choosing Abort raises CheckInCanceled with empty
                    // arguments and checks nothing in.
                    if (commandWindow.Result.CommandButton == null || commandWindow.Result.CommandButton.Id == 0)
                    {
                        this.OnCheckInCanceled(new FunctionEventArgs());
                        return false;
                    }

                    // Choosing the whole folder checks in the parent folder instead. The method
                    // still returns false, because this document was not handled on its own.
                    if (commandWindow.Result.CommandButton.Id == 1)
                    {
                        this.CheckinFolder(businessLayer,managementViewModel, checkedOutDocument.Parent.Core);
                        return false;
                    }
                }

                //Special case: There may exist some user implementations overriding CheckinDocumentOverride 
                //and access the ArchiveManagementViewModel. 
                //So we push the model so that it makes no difference, if the implementation for backwards compatibility wants to use the property 
                //or if it requires this additional argument.
                this.CheckinDocumentOverride(businessLayer, document, partOfFolderCheckin);
                // The override catches its own failures and returns on a cancel, so only a document
                // that is no longer checked out has been checked in.
                return businessLayer.CheckedOutDocumentsManager.GetCheckedOutDocument(document) == null;
            }
            catch (Exception exception)
            {
                // Exceptions from this method, such as from the lookups above, are logged and
                // turned into false. Only an override that throws reaches this point.
                this.LogError($"Could not checkin document {document.Name} (id = {document.Id})", exception);
                return false;
            }
        }

        /// <summary>
        /// This steps handles the index data synchronization (es8 data check-in transfer dialog) aspects of the check-in process.
        /// The values are grouped by their SyncRelevant property and validated against the respective mask validations.
        /// </summary>
        /// <param name="businessLayer">Am opened instance of class BusinessLayer</param>
        /// <param name="document">The IX document to retrieve the index data from</param>
        /// <returns>A dictionary containing the valid index data</returns>
        protected virtual Dictionary<string, string[]> LoadAndValidateIndexDataFromDocument(IBusinessLayer businessLayer,
                                                                                            FWDocument document,
                                                                                            out bool abortCheckin)
        {
            // Starts as an empty dictionary, so a file without index data or a failed load returns
            // an empty result. Load errors never set abortCheckin, so they do not stop the
            // check-in.
            var es8DataToTransfer = new Dictionary<string, string[]>();
            abortCheckin = false;

            try
            {
                this.LogDebug($"Loading index data from document before checkin.");

                // Reads the index data from the document's checked-out file.
                var indexDataFromDocument = IndexDataSynchronizationHelper.LoadIndexDataFromWordDocument(businessLayer, document.CheckedoutFile, true);

                if (!indexDataFromDocument.IsNullOrEmpty())
                {
                    this.LogDebug($"Got index data, starting validation...");

                    List<ValidationResult> invalidLines;
                    // Returns the validated index data and lists the lines that failed validation.
                    // The check-in can go on with the validated data when the user accepts.
                    es8DataToTransfer = IndexDataSynchronizationHelper.GetValidatedObjKeyData(businessLayer, document, indexDataFromDocument, out invalidLines);

                    if (!invalidLines.IsNullOrEmpty())
                    {
                        this.LogDebug($"There were validation errors. Asking user how to handle them.");

                        var abortProcess = false;
                        // The dialog is shown on the UI thread. abortProcess is captured by the
                        // lambda and read after it returns. If showing the dialog throws,
                        // abortProcess stays false and the check-in continues.
                        DispatcherHelper.CheckInvokeOnUI(() =>
                        {
                            try
                            {
                                var invalidLinesTemplate = IndexDataSynchronizationHelper.GetFormFieldValidationResultDataTemplate();
                                var taskOptionsWindow = new TaskOptionsWindow
                                {
                                    MainIconType = DialogIconType.Warning,
                                    Title = Messages.FormFields_CheckInTransfer_Title,
                                    MainInstruction = Messages.FormFields_CheckInTransfer_Header,
                                    MainInstructionDetails = Messages.FormFields_CheckInTransfer_Message,
                                    ExpansionContent = invalidLines,
                                    ExpansionContentDataTemplate = invalidLinesTemplate,
                                    ExpansionBtnContent = Messages.FormFields_ConcernedFields,
                                    IsExpanderScrollViewerEnabled = true,
                                    IsExpansionExpanded = true,
                                    ShowExpansion = true,
                                };
                                taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(0, Messages.FormFields_CheckInTransfer_AbortCheckIn_Header, Messages.FormFields_CheckInTransfer_AbortCheckIn_Message));
                                taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.FormFields_CheckInTransfer_CheckInAnyway_Header, Messages.FormFields_CheckInTransfer_CheckInAnyway_Message));

                                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskOptionsWindow);

                                taskOptionsWindow.ShowDialog();

                                // Aborts when the window has no result or the user chose button 0.
                                // Button 1 continues with only the validated data.
                                abortProcess = !taskOptionsWindow.HasResult || taskOptionsWindow.Result.CommandButton.Id == 0;
                                this.LogDebug($"User decided to {(abortProcess ? "" : "not ")}abort checkin.");
                            }
                            catch (Exception ex)
                            {
                                this.LogError($"An error occured while showing invalid index lines dialog: ", ex);
                            }
                        });

                        abortCheckin = abortProcess;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError($"An error occured while loading index data from document file: ", ex);
            }

            return es8DataToTransfer;
        }

        /// <summary>
        /// Should be overriden by subclasses for customisation reasons.
        /// </summary>
        protected virtual TaskOptionsWindow GetCommandWindowForUnmodifiedCheckedOutDocument(IBusinessLayer businessLayer, FWSord archiveEntry)
        {
            // Builds the window but does not show it; CheckinDocumentOverride shows it. The button
            // ids 0x01 and 0x02 are the values that method compares, so an override has to keep id
            // 0x02 for discarding the checkout.
            TaskOptionsWindow taskOptionsWindow = null;
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            taskOptionsWindow = new TaskOptionsWindow();

            if (businessLayer.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
            {
                businessLayer.WindowStateManager.Register(taskOptionsWindow);
            }

            taskOptionsWindow.BusinessLayer = businessLayer;
            taskOptionsWindow.WindowTitle = Messages.CheckIn;
            taskOptionsWindow.MainIconType = DialogIconType.Question;
            taskOptionsWindow.MainInstruction = Messages.DocumentNotChanged;
            taskOptionsWindow.MainInstructionDetails = String.Format(Messages.DocumentNotChangedAfterCheckOutWhatDoYouWantToDoWithIt, archiveEntry.Name);
            taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(0x01, Messages.CheckInUnchangedDocument, Messages.AnNewUnchangedDocumentVersionWillBeCreatedInArchive));
            taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(0x02, Messages.DeleteCheckedOutDocument, Messages.DeletesCheckedOutDocumentAndDocumentVersionsStayUnchanged));

            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskOptionsWindow);

            return taskOptionsWindow;
        }

        /// <summary>
        /// Returns true when the main checked-out documents source is not locked by another
        /// application. It also returns true when the user chooses button 0x02 to force the unlock.
        /// Button 0x01 or closing the window returns false. A null business layer or an
        /// uninitialized manager throws, and CheckinDocumentOverride catches that and reports a
        /// failure.
        /// </summary>
        protected virtual bool UnlockCheckedOutDocsSourceIfLockedByAnotherApp(IBusinessLayer businessLayer)
        {
            bool retVal = false;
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
                var taskOptionsWindow = new TaskOptionsWindow();
                taskOptionsWindow.BusinessLayer = businessLayer;
                taskOptionsWindow.WindowTitle = Messages.CheckIn;
                taskOptionsWindow.MainIconType = DialogIconType.Warning;
                taskOptionsWindow.MainInstruction = Messages.CheckInOfDocumentIsActuallyNotPossible;
                taskOptionsWindow.MainInstructionDetails = Messages.ProoveIfCheckInOrCheckOutIsActuallyExecutingByAnotherApplication;

                if (businessLayer.WindowStateManager != null && businessLayer.WindowStateManager.IsInitialized)
                {
                    businessLayer.WindowStateManager.Register(taskOptionsWindow);
                }
                var activeProcessImage = StaticData.Images.CmdCancelCheckInOut32;
                taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(0x01, Messages.CheckInOrCheckOutIsActuallyExecutingByAnotherApplication, Messages.DocumentWillNotBeCheckedInYouCanCheckInItWhenOtherProcessIsFinished, activeProcessImage));

                var noActiveProcessImage = StaticData.Images.CmdForceCheckInOut32;
                taskOptionsWindow.CommandButtons.Add(new TaskOptionsWindowButton(0x02, Messages.NoOtherProcessIsActive, Messages.CheckInWillBeForcedAttentionDataCanBeLostIfAnotherProcessIsStllRunning, noActiveProcessImage));
                taskOptionsWindow.ShowDialog();

                if (taskOptionsWindow.Result.CommandButton != null && taskOptionsWindow.Result.CommandButton.Id == 0x02)
                {
                    // The forced unlock goes through the business layer of
                    // FunctionExecutionDataProvider, which must therefore be set when this branch
                    // runs.
                    FunctionExecutionDataProvider.BusinessLayer.CheckedOutDocumentsManager.MainCheckedOutDocumentsSource.ForceUnLock();
                    retVal = true;
                }
            }
            else
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Each raiser copies no handler list. It checks the event for null and then invokes it,
        /// and it is virtual so subclasses can react or suppress.
        /// </summary>
        protected virtual void OnDocumentCheckIn(FunctionEventArgs e)
        {
            if (this.DocumentCheckIn != null)
            {
                this.DocumentCheckIn(this, e);
            }
        }

        protected virtual void OnDocumentCheckedIn(FunctionEventArgs e)
        {
            if (this.DocumentCheckedIn != null)
            {
                this.DocumentCheckedIn(this, e);
            }
        }

        protected virtual void OnCheckInCanceled(FunctionEventArgs e)
        {
            if (this.CheckInCanceled != null)
            {
                this.CheckInCanceled(this, e);
            }
        }

        protected virtual void OnDocumentInUseVerifying(FunctionEventArgs e)
        {
            if (this.DocumentInUseVerifying != null)
            {
                this.DocumentInUseVerifying(this, e);
            }
        }

        /// <summary>
        /// Marks the function as disposed by setting IsDisposed and does nothing else. Event
        /// subscribers stay attached.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }
        #endregion
    }
}
