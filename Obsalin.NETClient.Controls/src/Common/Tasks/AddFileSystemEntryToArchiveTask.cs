/*
 * Archives one local file or directory into a folder on the index server as a background task, and
 * reports progress through Description, ExecutionState and ExecutionResult. Execute first settles
 * the target folder id. When the constructor got -1, it takes the id from the FWFolder result of a
 * parent task that finished successfully. It then branches on whether the path is a directory or a
 * file on disk. A file passes a license check, a type filter, an in-use check and a duplicate
 * check, and may end as a reference to an existing entry before AddDocument runs its index data,
 * comment and encryption dialogs on the UI thread. AddFolder publishes the folder it creates as
 * ExecutionResult, so a child task queued with parent id -1 can add its entries into it.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.Interfaces.Validator.License;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
using Obsalin.NETClient.StaticData;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using ClientMessages = Obsalin.NETClient.StaticData.Messages;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// Each instance archives exactly one path, given at construction. Every dialog it opens is
    /// marshalled onto the UI thread through DispatcherHelper, so Execute itself can run off the UI
    /// thread.
    /// </summary>
    public class AddFileSystemEntryToArchiveTask : Task
    {
        /// <summary>
        /// Never null or empty, because the constructor rejects both.
        /// </summary>
        private string _fileSystemEntryToAdd;
        /// <summary>
        /// Set by Execute from the state of the disk at execution time, not at construction.
        /// </summary>
        private ArchiveElementType _archiveElementType;
        /// <summary>
        /// The value -1 means no document mask is available, and AddDocument then refuses to
        /// archive and reports an error.
        /// </summary>
        private int _defaultDocumentDocMaskId = -1;
        /// <summary>
        /// The value -1 means no folder mask is available, and AddFolder then ends with an error.
        /// </summary>
        private int _defaultFolderDocMaskId = -1;
        /// <summary>
        /// The value -1 means the id must come from the parent task's result. After Execute has
        /// run, the field holds the resolved id.
        /// </summary>
        private int _parentFolderId = -1;


        /// <summary>
        /// Only the path and the business layer are validated here. The folder and mask ids are
        /// accepted as given and are checked later, in Execute, AddFolder and AddDocument.
        /// </summary>
        public AddFileSystemEntryToArchiveTask(string pathToFileSystemEntry, int parentFolderId, int defaultFolderDocMaskId, int defaultDocumentDocMaskId, IBusinessLayer businessLayer) : base(businessLayer)
        {
            if (string.IsNullOrEmpty(pathToFileSystemEntry))
            {
                throw new ArgumentException("Given path to file system entry which have to be archived is null or empty.");
            }
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            _fileSystemEntryToAdd = pathToFileSystemEntry;
            _parentFolderId = parentFolderId;
            _defaultFolderDocMaskId = defaultFolderDocMaskId;
            _defaultDocumentDocMaskId = defaultDocumentDocMaskId;
        }

        /// <summary>
        /// Every failure is caught and turned into ExecutionState.Error with a localized
        /// Description, so the method does not throw to its caller. A skip leaves
        /// ExecutionState.Canceled, and a user cancel sets IsCanceled.
        /// </summary>
        public override void Execute()
        {
            bool isDuplicateFileCheckCanceled;
            EloixClient.IndexServer.Sord referenceToDuplicateSord;
            DuplicateFileSavingMode duplicateFileSavingMode;

            try
            {
                // Paired with OnExecuted in the finally block, so listeners get both events even
                // when an early return or an exception ends the run.
                this.OnExecuting(new TaskRoutedEventArgs(this));
                this.ExecutionState = ExecutionState.Running;

                #region try to detect id of parent folder if is not available

                // The value -1 is resolved only when a parent task exists and has succeeded. Any
                // other parent state fails the task with an exception instead of archiving into an
                // unknown folder.
                if (_parentFolderId == -1)
                {
                    if (ParentTask != null && ParentTask.ExecutionState == ExecutionState.Success)
                    {
                        // The cast yields null when the parent result is not a folder, for example
                        // a SkippedFileResult or an archived document.
                        var createdFolder = ParentTask.ExecutionResult as FWFolder;
                        if (createdFolder == null)
                        {
                            throw new Exception(
                                ClientMessages.
                                    Exception_IdOfParentFolderToWhichFileSystemEntryHaveToBeAddIsNotAvailable);
                        }
                        _parentFolderId = createdFolder.Id;
                    }
                    else
                    {
                        throw new Exception(
                            ClientMessages.
                                Exception_AddingFileSystemEntryToArchiveNotPossibleParentEntryWasNotCreatedSuccessfully);
                    }
                }

                #endregion

                // Catches ids that are 0, or negative but not -1, passed to the constructor,
                // because those skip the resolution block. It also catches resolved ids below 1.
                // For example, a task built with parent id 0 fails here.
                if (_parentFolderId < 1)
                {
                    throw new Exception(
                        ClientMessages.Exception_IdOfParentFolderToWhichFileSystemEntryHaveToBeAddIsNotAvailable);
                }

                #region detect type of file system entry

                // Runs against the disk at execution time. A path that no longer exists yields
                // Undefined and ends in the IOException below.
                _archiveElementType = this.DetectTypeOfFileSystemEntry(_fileSystemEntryToAdd);

                #endregion

                #region add file system entry as document into archive

                if (_archiveElementType == ArchiveElementType.Document)
                {
                    // The validator receives only the extension, for example ".pdf" for
                    // "C:\scan\a.pdf". When the license manager or the validator is null, the
                    // check is skipped. If Validate throws, the outer catch reports the error.
                    BusinessLayer.LicenseManager?.GetLicenseValidator<ILoadFilesIntoArchiveLicenseValidator>()?.Validate(Path.GetExtension(_fileSystemEntryToAdd), BusinessLayer);

                    #region filtering

                    // A false result is treated as a skip, not as a failure.
                    var isFilteringAllowed
                        = BusinessLayer.
                              FoldersAndDocumentsFilteringService.
                              Filter(_fileSystemEntryToAdd, TypeFilterModes.Files);

                    if (!isFilteringAllowed)
                    {
                        // Canceled together with a SkippedFileResult lets callers tell a filtered
                        // file from a failed one by the type of ExecutionResult.
                        ExecutionState = ExecutionState.Canceled;
                        ExecutionResult =
                            new SkippedFileResult(
                                _fileSystemEntryToAdd);
                        Description =
                            string.Format(
                                ClientMessages.
                                    FileCannotBeArchivedIsNotSupported,
                                Path.
                                    GetFileName(
                                        _fileSystemEntryToAdd));
                    }
                    else
                    {
                        #endregion

                        // Checked before the duplicate check, so a locked file never opens the
                        // duplicate dialog.
                        if (!this.
                                BusinessLayer.
                                DocumentServices.IsDocumentInUse(_fileSystemEntryToAdd))
                        {

                            #region check for duplicate file

                            referenceToDuplicateSord = null;

                            // Read from the options on every run. ShowDuplicateFileDialog can
                            // store a new mode, so later tasks in the same batch may skip the
                            // dialog.
                            duplicateFileSavingMode = BusinessLayer.OptionsServices.OptionValue.DuplicateFileSavingMode;
                            // The out reference stays null unless a duplicate is found, and it is
                            // used only inside the isDuplicateFileFound branch.
                            var isDuplicateFileFound =
                                            CheckForDuplicateFile(_fileSystemEntryToAdd,
                                                out referenceToDuplicateSord);

                            isDuplicateFileCheckCanceled = false;

                            if (isDuplicateFileFound)
                            {
                                if (duplicateFileSavingMode == DuplicateFileSavingMode.ShowTaskOptionsDialog)
                                {
                                    // The lambda writes the captured locals. If the dialog throws,
                                    // the error is only logged, isDuplicateFileCheckCanceled stays
                                    // false and the mode stays ShowTaskOptionsDialog. The flow
                                    // then skips the reference branch and creates a new document.
                                    DispatcherHelper
                                        .CheckInvokeOnUI(() =>
                                        {
                                            try
                                            {
                                                isDuplicateFileCheckCanceled =
                                                    !this.ShowDuplicateFileDialog(referenceToDuplicateSord, out duplicateFileSavingMode);
                                            }
                                            catch (Exception ex)
                                            {
                                                this.LogError("While archiving document and showing therefore dublete dialog an error has occured.", ex);
                                            }                                            
                                        });

                                    // Returning inside try still runs the finally block, so
                                    // OnExecuted is raised. Only IsCanceled marks the outcome, and
                                    // ExecutionState is left as set.
                                    if (isDuplicateFileCheckCanceled)
                                    {
                                        Description = ClientMessages.AddingDocumentToArchiveCanceled;
                                        this.IsCanceled = true;
                                        return;
                                    }
                                }

                                // Reached either from the stored option or from the user pressing
                                // the reference button, which ShowDuplicateFileDialog maps to this
                                // mode.
                                if (duplicateFileSavingMode == DuplicateFileSavingMode.JustCreateAReferenceAndDontShowChoiceDialog)
                                {
                                    ExecutionState = ExecutionState.Running;

                                    Description =
                                        string.Format(
                                            Messages.CreatingReferenceToDocument,
                                            referenceToDuplicateSord.name);

                                    // Creates a reference under the target folder to the already
                                    // archived entry, so no file is uploaded and AddDocument is
                                    // skipped. The last argument is passed as -1 as it stands.
                                    BusinessLayer
                                        .DataBase
                                        .IXConnection
                                        .Ix
                                        .refSord(
                                            null,
                                            _parentFolderId.ToString(),
                                            referenceToDuplicateSord.id.ToString(),
                                            -1);

                                    ExecutionState = ExecutionState.Success;
                                    return;
                                }

                                #endregion
                            }

                            #region create new docs in app temp folder dir and put into archive

                            // Reached when no duplicate was found or when the mode asks for a new
                            // file. AddDocument sets the final state and Description itself.
                            this.AddDocument(
                                _defaultDocumentDocMaskId,
                                _parentFolderId,
                                _fileSystemEntryToAdd,
                                BusinessLayer);

                            #endregion
                        }
                        else
                        {
                            // Ends in Error without an exception, so nothing is logged for a file
                            // that is in use.
                            Description =
                                string.Format(
                                    ClientMessages.CreatingDocumentWasNotPossibleItIsStillInUse);
                            ExecutionState = ExecutionState.Error;
                        }
                    }
                }

                #endregion

                #region add file system entry as folder into archive

                else if (_archiveElementType == ArchiveElementType.Folder)
                {
                    // AddFolder sets its own state and catches its own exceptions. Its success
                    // publishes the new folder as ExecutionResult for child tasks.
                    this.AddFolder(
                            _defaultFolderDocMaskId,
                            _parentFolderId,
                            _fileSystemEntryToAdd,
                            BusinessLayer);
                }
                else
                {
                    // The Undefined type lands here. The catch below turns it into
                    // ExecutionState.Error.
                    throw new IOException("File system entry does not exist or its type could not be determined.");
                }

                #endregion
            }
            catch (Exception exc)
            {
                // Collects failures from parent resolution, license validation, the in-use and
                // duplicate checks and refSord. The Description carries the path and the exception
                // message.
                this.LogError($"Adding a file system entry {_fileSystemEntryToAdd} to archive has failed.", exc);

                this.Description =
                    string.Format(
                        ClientMessages.AddingFileSystemEntryToArchiveFailsBecauseOfFollowingFailure,
                        _fileSystemEntryToAdd, exc.Message);
                this.ExecutionState = ExecutionState.Error;
            }
            finally
            {
                this.OnExecuted(new TaskRoutedEventArgs(this));
            }
        }

        #region public properties

        /// <summary>
        /// After Execute this returns the resolved parent id. Execute writes the field directly, so
        /// resolving the id raises no change notification. The private setter raises one only when
        /// the value actually differs.
        /// </summary>
        public int FolderIdToAddFileSystemEntryTo
        {
            get
            {
                return _parentFolderId;
            }
            private set
            {
                if (_parentFolderId != value)
                {
                    _parentFolderId = value;
                    this.OnPropertyChanged("FolderIdToAddFileSystemEntryTo");
                }
            }
        }

        /// <summary>
        /// Read-only view of the path given to the constructor.
        /// </summary>
        public string FileSystemEntryToAdd
        {
            get
            {
                return _fileSystemEntryToAdd;
            }
        }

        #endregion

        /// <summary>
        /// The directory test comes first, and a path that is neither a directory nor a file maps
        /// to Undefined. For example, an existing "C:\data\Reports" yields Folder, and a deleted
        /// file yields Undefined.
        /// </summary>
        protected virtual ArchiveElementType DetectTypeOfFileSystemEntry(string fileSystemEntry)
        {
            bool isDirectoryPath = !string.IsNullOrEmpty(fileSystemEntry) && Directory.Exists(fileSystemEntry);
            bool isFilePath = !string.IsNullOrEmpty(fileSystemEntry) && File.Exists(fileSystemEntry);
            ArchiveElementType type;

            if (isDirectoryPath)
            {
                type = ArchiveElementType.Folder;
            }
            else if (isFilePath)
            {
                type = ArchiveElementType.Document;
            }
            else
            {
                type = ArchiveElementType.Undefined;
            }

            return type;
        }

        /// <summary>
        /// DubletCheck returning a non-null EditInfo is the only signal of a duplicate, and its
        /// sord becomes the out reference. A null result leaves the reference null and returns
        /// false.
        /// </summary>
        protected virtual bool CheckForDuplicateFile(string pathToDocument, out EloixClient.IndexServer.Sord duplicateArchiveEntryRef)
        {
            bool isDublicateFound = false;
            duplicateArchiveEntryRef = null;

            EloixClient.IndexServer.EditInfo editInfo = BusinessLayer.DocumentServices.DubletCheck(BusinessLayer.DataBase.IXConnection, pathToDocument);

            if (editInfo != null)
            {
                isDublicateFound = true;
                duplicateArchiveEntryRef = editInfo.sord;
            }

            return isDublicateFound;
        }

        /// <summary>
        /// All four preconditions below must hold, otherwise the task ends in a generic Error
        /// without touching the server. Exceptions during creation are caught here and do not reach
        /// Execute's catch.
        /// </summary>
        protected virtual void AddFolder(int folderDocMaskId, int parentFolderId, string fileSystemEntryPath, IBusinessLayer businessLayer)
        {
            bool existsDirectory = !string.IsNullOrEmpty(fileSystemEntryPath) && Directory.Exists(fileSystemEntryPath);
            bool ixConnAvailable = businessLayer != null && businessLayer.DataBase != null && businessLayer.DataBase.IXConnection != null;
            // Only the -1 sentinel is rejected. Other negative mask ids pass this check.
            bool isDocMaskAvailable = folderDocMaskId != -1;
            bool doesParentFolderWithTheGivenIdExist = parentFolderId >= 1;
            bool dialogResult;

            this.LogDebug("Creating new folder in archive...");
            this.LogDebug($"Is ix server connection available for creating folder in archive: {ixConnAvailable}");
            this.LogDebug($"Is id of parent folder available in which new folder have to be created: {doesParentFolderWithTheGivenIdExist}");
            this.LogDebug($"Exists directory which have to be archived on disk: {existsDirectory}");
            this.LogDebug($"Is id of default docmask for new folders in archive available: {isDocMaskAvailable}");

            this.ExecutionState = ExecutionState.Running;

            if (existsDirectory && ixConnAvailable && isDocMaskAvailable && doesParentFolderWithTheGivenIdExist)
            {
                // Starts as true so that the path without a dialog proceeds straight to check-in.
                dialogResult = true;

                #region create new folder in archive

                // GetFileName on a directory path gives its last segment, for example "Reports"
                // for "C:\data\Reports". With a trailing separator, as in "C:\data\Reports\", it
                // gives an empty string.
                String folderName = Path.GetFileName(fileSystemEntryPath);

                var parentFolder = businessLayer.DataBase.IXConnection.Content.GetFolder(parentFolderId);

                // Shows the name before truncation and trimming.
                Description =
                    string.Format(ClientMessages.AddingFolderToParentFolder, folderName, parentFolder.Name);

                try
                {
                    // Cuts the name to the server's name length limit, then trims it, so
                    // whitespace left at either end after the cut is removed.
                    folderName = businessLayer.DataBase.IXConnection.Truncate(folderName, businessLayer.DataBase.IXConnection.CONST.SORD.lnName);
                    folderName = folderName.Trim();

                    // Start Creating of folder in archive
                    var newFolder =
                        businessLayer
                            .DocumentServices
                            .CreateNewFolder(parentFolder, folderDocMaskId, folderName);

                    // Set index data by index data management dialog
                    var indexDataManagementViewModel = new IndexDataManagementViewModel()
                    {
                        SaveIndexDataByViewModel = false,
                        WarningIfExpiryDateIsSet =
                            businessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData,
                        IsSelectionOfEncryptionCycleAllowed = false
                    };

                    // Folders are initialized in Creation mode without preloaded index data,
                    // unlike documents, which pass data read from the file.
                    indexDataManagementViewModel.Initialize(IndexingDialogMode.Creation, businessLayer, newFolder, null);

                    // The dialog opens when the option asks for it or when the prefilled index
                    // data is not valid. Otherwise the sord carrying the view model's index data
                    // is taken silently.
                    if (businessLayer.OptionsServices.OptionValue.ShowIndexingDialogOnDragDropInArchive
                        || !indexDataManagementViewModel.IsIndexDataValid())
                    {
                        // If the dialog throws, the error is only logged, dialogResult keeps its
                        // initial true and the unedited newFolder is checked in below.
                        DispatcherHelper
                            .CheckInvokeOnUI(() =>
                            {
                                try
                                {
                                    dialogResult = this.ShowIndexDataDialog(indexDataManagementViewModel);

                                    if (dialogResult)
                                    {
                                        newFolder = indexDataManagementViewModel.GetSordWithNewIndexData() as FWFolder;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("While archiving folder and showing therefore indexing data management dialog an error has occured.", ex);
                                }                                
                            });
                    }
                    else
                    {
                        newFolder = indexDataManagementViewModel.GetSordWithNewIndexData() as FWFolder;
                    }

                    // Checkin runs only after acceptance. On cancel, the folder returned by
                    // CreateNewFolder is not checked in and IsCanceled is set.
                    if (dialogResult)
                    {
                        newFolder.Checkin();

                        Description =
                            string.Format(ClientMessages.AddingDirectoryToArchiveSuccessfullyDone, folderName);
                        // Execute of a child task reads this value as FWFolder to find the id of
                        // the folder it must archive into.
                        ExecutionResult = newFolder;
                        ExecutionState = ExecutionState.Success;
                    }
                    else
                    {
                        Description =
                            string.Format(ClientMessages.AddingDirectoryIntoArchiveWasCanceled, folderName);
                        this.IsCanceled = true;
                    }

                    #endregion
                }
                catch (Exception exc)
                {
                    // Keeps folder failures inside the task. The message names the truncated
                    // folder name and the exception text.
                    this.LogError($"Adding a file system entry {fileSystemEntryPath} to archive has failed.", exc);

                    this.Description =
                        string.Format(
                            ClientMessages.Exception_AddingDirectoryToArchiveFailedBecauseOfFollowingFailure,
                                folderName, exc.Message);
                    this.ExecutionState = ExecutionState.Error;
                }
            }
            else
            {
                // One generic message covers all four failed preconditions. The debug log lines
                // above record which of them failed.
                Description =
                    string.Format(ClientMessages.AddingDirectoryToArchiveFailedPossibleCausesAreNoIxConnIdOfParentFolderNotExists);
                ExecutionState = ExecutionState.Error;
            }
        }

        /// <summary>
        /// Runs the document pipeline in a fixed order: name cleanup, creating the entry, the index
        /// data dialog, the comment dialog, the encryption dialog, then upload. Each dialog runs
        /// only when the previous one was accepted, and declining any of them falls through to the
        /// cancel lines at the end.
        /// </summary>
        protected virtual void AddDocument(int documentDocMaskId, int parentId, string fileSystemEntryPath, IBusinessLayer businessLayer)
        {
            bool existsFile = !string.IsNullOrEmpty(fileSystemEntryPath) && File.Exists(fileSystemEntryPath);
            bool ixConnAvailable = businessLayer != null && businessLayer.DataBase != null && businessLayer.DataBase.IXConnection != null;
            bool isDocMaskAvailable = documentDocMaskId != -1;
            bool doesParentFolderWithTheGivenIdExist = parentId >= 1;

            this.ExecutionState = ExecutionState.Running;

            this.LogDebug("Archiving document into archive...");
            this.LogDebug($"Is ix server connection available for archiving of document: {ixConnAvailable}");
            this.LogDebug($"Is id of parent folder available in which document have to be archived: {doesParentFolderWithTheGivenIdExist}");
            this.LogDebug($"Exists file which have to be archived on disk: {existsFile}");
            this.LogDebug($"Is id of default docmask for new documents in archive available: {isDocMaskAvailable}");

            if (existsFile && ixConnAvailable && isDocMaskAvailable && doesParentFolderWithTheGivenIdExist)
            {
                this.LogDebug($"Path to document which will be archived: {fileSystemEntryPath}");

                var documentName = string.Empty;
                // Shared by all three dialogs as the gate for the next step. It starts true so
                // that the steps without a dialog continue.
                bool dialogResult = true;

                #region Dlg-Parameters
                // These defaults are archived as they are when the comment dialog is not shown.
                // ShowCommentDialog overwrites them through ref when the user accepts.
                String docVersion = "1";
                String versionComment = string.Empty;
                bool adjustDocDate = false;
                bool isMileStone = false;
                #endregion

                try
                {
                    // A file name supplied in the task metadata overrides the name taken from the
                    // path.
                    if (this.MetaData != null && this.MetaData.Properties.Contains(PropertyKeys.FILENAME_WITHOUT_EXTENSION))
                    {
                        documentName = (String)this.MetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION];
                    }
                    else
                    {
                        documentName = Path.GetFileNameWithoutExtension(fileSystemEntryPath);
                    }

                    var parentFolder = businessLayer.DataBase.IXConnection.Content.GetFolder(parentId);

                    this.Description =
                        string.Format(ClientMessages.AddingFileToDirectory, documentName, parentFolder.Name);

                    // The name is truncated to the server's limit before cleanup, so the final
                    // name can be shorter than the limit.
                    documentName = businessLayer.DataBase.IXConnection.Truncate(documentName, businessLayer.DataBase.IXConnection.CONST.SORD.lnName);

                    if (!string.IsNullOrEmpty(documentName))
                    {
                        // Leading dots and spaces go first, then whitespace at both ends. For
                        // example, ". report " becomes "report " and then "report".
                        documentName = documentName.TrimStart('.', ' ');
                        documentName = documentName.Trim();
                    }

                    // Creates the new entry under the parent folder with the given mask. Both ids
                    // are passed as strings, for example "42" and "7".
                    var editInfo = businessLayer
                                        .DocumentServices
                                        .CreateNewDocInArchive(parentId.ToString(),
                                            fileSystemEntryPath, documentDocMaskId.ToString());

                    // Wraps the returned sord so that the cleaned name and, later, the local file
                    // can be set on it before upload.
                    FWDocument newCreatedDocument = new FWDocument(businessLayer.DataBase.IXConnection.Content, editInfo.sord);
                    newCreatedDocument.Name = documentName;

                    //Index-Daten holen, falls .doc-Datei
                    var indexData =
                            businessLayer
                                .DocumentServices
                                .LoadIndexDataFromDocFile(fileSystemEntryPath, false);

                    // Set index data by index data management dialog
                    var indexDataManagementViewModel = new IndexDataManagementViewModel()
                    {
                        SaveIndexDataByViewModel = false,
                        WarningIfExpiryDateIsSet =
                            businessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData,
                        IsSelectionOfEncryptionCycleAllowed = true
                    };

                    // The index data read from the file prefills the dialog, and IsIndexDataValid
                    // below judges the result.
                    indexDataManagementViewModel.Initialize(IndexingDialogMode.Creation, businessLayer, newCreatedDocument, indexData);

                    if (businessLayer.OptionsServices.OptionValue.ShowIndexingDialogOnDragDropInArchive
                        || !indexDataManagementViewModel.IsIndexDataValid())
                    {
                        // If the dialog throws, the error is only logged, dialogResult stays true
                        // and the document continues with the index data it was initialized with.
                        DispatcherHelper
                            .CheckInvokeOnUI(() =>
                            {
                                try
                                {
                                    dialogResult = this.ShowIndexDataDialog(indexDataManagementViewModel);

                                    if (dialogResult)
                                    {
                                        newCreatedDocument = indexDataManagementViewModel.GetSordWithNewIndexData() as FWDocument;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("While archiving document and showing indexing data management dialog an error has occured.", ex);
                                }
                            });
                    }
                    else
                    {
                        newCreatedDocument = indexDataManagementViewModel.GetSordWithNewIndexData() as FWDocument;
                    }

                    if (dialogResult)
                    {
                        // Each value is compared with its truncated form under the server's
                        // version and comment length limits. A mismatch forces the comment dialog,
                        // so the user can enter values that fit.
                        var docVersionIsEqualToTruncatedDocVersion = businessLayer.DataBase.IXConnection.Truncate(docVersion, businessLayer.DataBase.IXConnection.CONST.DOC_VERSION.lnVersion) == docVersion;
                        var versionCommentIsEqualToTruncatedVersionComment = businessLayer.DataBase.IXConnection.Truncate(versionComment, businessLayer.DataBase.IXConnection.CONST.DOC_VERSION.lnComment) == versionComment;

                        // Falls back to the cleaned name when the cast after the index dialog gave
                        // null.
                        string docName = newCreatedDocument != null ? newCreatedDocument.Name : documentName;

                        // Shown when the option asks for it or when the default version or comment
                        // would be cut by truncation.
                        if (businessLayer.OptionsServices.OptionValue.ShowCommentDlgOnCheckInOfCheckedOutDocument
                            || !versionCommentIsEqualToTruncatedVersionComment || !docVersionIsEqualToTruncatedDocVersion)
                        {
                            DispatcherHelper
                            .CheckInvokeOnUI(() =>
                            {
                                try
                                {
                                    dialogResult = this.ShowCommentDialog(docName, null, ref docVersion, ref versionComment, ref adjustDocDate, ref isMileStone);
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("While archiving document and showing therefore comment dialog an error has occured.", ex);
                                }                                
                            });
                        }

                        if (dialogResult)
                        {
                            var selectedEncryptionCycle = indexDataManagementViewModel.SelectedEncryptionCycle;

                            // Only a chosen cycle with an Id above 0 opens the password dialog.
                            // With none, dialogResult stays as the comment step left it.
                            if (selectedEncryptionCycle != null && selectedEncryptionCycle.Id > 0)
                            {
                                DispatcherHelper
                                    .CheckInvokeOnUI(() =>
                                    {
                                        try
                                        {
                                            // Receives the cleaned name, not the name possibly
                                            // edited in the index data dialog.
                                            dialogResult = this.ShowEncryptionCycleDialog(businessLayer.DataBase.IXConnection, documentName, selectedEncryptionCycle);
                                        }
                                        catch (Exception ex)
                                        {
                                            this.LogError("While archiving document and showing therefore encryption cycle dialog an error has occured.", ex);
                                        }
                                    });
                            }

                            if (dialogResult)
                            {
                                // The original path is used unless it is longer than 220
                                // characters.
                                String file = fileSystemEntryPath;

                                if (file.Length > 220) // temporary path length >= 260 => exception
                                {
                                    // Long paths are copied into the application's temp directory
                                    // under the document name and original extension, overwriting
                                    // any file of the same name. The source file is left
                                    // untouched.
                                    file = businessLayer.DocumentServices.VerifyDestinationPathForANewFile(businessLayer.DataBase.ApplicationTempFilesDirectory, documentName, Path.GetExtension(fileSystemEntryPath));
                                    File.Copy(fileSystemEntryPath, file, true);
                                }

                                // LocalFile points at the original file or at its temp copy, and
                                // that file is the one uploaded by the AddDocument call below.
                                newCreatedDocument.LocalFile = file;
                                newCreatedDocument.Download();

                                // Carries either the values accepted in the comment dialog or the
                                // defaults "1", an empty comment, false and false.
                                DocumentProperties docProps = new DocumentProperties()
                                {
                                    Version = docVersion,
                                    AdjustDocDate = adjustDocDate,
                                    DeleteFileOfDocument = false,
                                    Comment = versionComment,
                                    IsMileStone = isMileStone
                                };

                                var addElementTaskResult
                                    = businessLayer
                                        .DocumentServices
                                        .AddDocument(newCreatedDocument, docProps);

                                // On success, the archived element becomes ExecutionResult.
                                if (addElementTaskResult.IsElementAdded)
                                {
                                    this.Description =
                                        string.Format(Obsalin.NETClient.StaticData.Messages.AddingFileToArchiveSuccessfullyDone, documentName);
                                    this.ExecutionResult = addElementTaskResult.Element;
                                    this.ExecutionState = ExecutionState.Success;
                                }
                                else
                                {
                                    if (addElementTaskResult.Exception is byps.BException)
                                    {
                                        byps.BException bexc = addElementTaskResult.Exception as byps.BException;
                                        // A BException with code 1000 and details beginning with
                                        // the expected exception class name is checked further.
                                        // Details ending in "202", or an existing file of length
                                        // 0, are reported as an empty file. The file checked is
                                        // the uploaded one, which may be the temp copy.
                                        if (bexc.Code == 1000 && bexc.Details.StartsWith("de.obsalin.dm.data.DMException"))
                                        {
                                            FileInfo fileInfo = new FileInfo(file);
                                            if (bexc.Details.EndsWith("202") || (fileInfo.Exists && fileInfo.Length == 0))
                                            {
                                                this.Description = string.Format(Messages.AddingDocumentToArchiveFailedBecauseOfFollowingFailure, documentName, Messages.FileIsEmpty);
                                                this.ExecutionState = ExecutionState.Error;
                                                return;
                                            }
                                        }
                                    }

                                    // Every other failure reports the message of the exception
                                    // returned with the result.
                                    this.Description =
                                        string.Format(Messages.AddingDocumentToArchiveFailedBecauseOfFollowingFailure, documentName, addElementTaskResult.Exception.Message);
                                    this.ExecutionState = ExecutionState.Error;
                                }

                                // Both success and failure return here, so the cancel lines below
                                // are reached only when a dialog was declined.
                                return;
                            }
                        }
                    }

                    // Reached when the index data, comment or encryption dialog returned false.
                    // The entry created by CreateNewDocInArchive is not uploaded.
                    this.Description = Messages.AddingDocumentToArchiveCanceled;
                    this.IsCanceled = true;
                }
                catch (Exception exc)
                {
                    // Exceptions anywhere in the pipeline end here. documentName may still be
                    // empty if the failure came before it was set.
                    this.LogError($"Adding a file system entry {fileSystemEntryPath} to archive has failed.", exc);

                    this.Description =
                        string.Format(Obsalin.NETClient.StaticData.Messages.AddingDocumentToArchiveFailedBecauseOfFollowingFailure,
                            documentName, exc.Message);
                    this.ExecutionState = ExecutionState.Error;
                }
            }
            else
            {
                // A generic error covers all four failed preconditions. The debug log lines above
                // record which of them failed.
                this.Description =
                    string.Format(Obsalin.NETClient.StaticData.Messages.Exception_AddingFileToArchiveFailedNoIdOfParentFolderOrIxConnWasAvailable);
                this.ExecutionState = ExecutionState.Error;
            }
        }

        /// <summary>
        /// Returns true only when one of the two command buttons was pressed. The out mode then
        /// tells Execute whether to create a reference or a new document. The checks for missing
        /// layers throw inside Execute's lambda, where the exception is logged.
        /// </summary>
        protected virtual bool ShowDuplicateFileDialog(EloixClient.IndexServer.Sord sord,
                                                        out DuplicateFileSavingMode duplicateFileSavingMode)
        {
            if (this.BusinessLayer == null)
            {
                throw new System.InvalidOperationException("Showing duplicate file dialog failed. Reference to business layer is not available.");
            }
            if (this.BusinessLayer.DataBase == null)
            {
                throw new System.InvalidOperationException("Showing duplicate file dialog failed. Reference to database layer in business layer is not available.");
            }
            if (this.BusinessLayer.DataBase.IXConnection == null)
            {
                throw new System.InvalidOperationException("Showing duplicate file dialog failed. Reference to ix server connection in database layer is not available.");
            }

            // Loads the archived entry only to show its name next to the new file's name in the
            // dialog text.
            var fromDataBase = this.BusinessLayer.DataBase.IXConnection.Content.GetDocument(sord.id);
            var newFileName = Path.GetFileName(_fileSystemEntryToAdd);

            var dialogResult = false;
            var duplicateFileSavingModeAlwaysAsk = true;

            var window = new TaskOptionsWindow();

            if (this.BusinessLayer.WindowStateManager != null && this.BusinessLayer.WindowStateManager.IsInitialized)
            {
                this.BusinessLayer.WindowStateManager.Register(window);
            }

            window.BusinessLayer = this.BusinessLayer;

            window.WindowTitle = Obsalin.NETClient.StaticData.Messages.Dubletteproving;
            window.MainIconType = DialogIconType.Question;
            window.MainInstruction = Obsalin.NETClient.StaticData.Messages.DubletteFound;
            window.MainInstructionDetails = string.Format(Obsalin.NETClient.StaticData.Messages.Help_Text_DubletteFound, newFileName, fromDataBase.Name);

            window.ShowVerification = true;
            window.VerificationHeader = Obsalin.NETClient.StaticData.Messages.SaveAndDontShowDialogAgain;
            window.VerificationDetails = Obsalin.NETClient.StaticData.Messages.YouCanActivateThisDialogInConfiguration;

            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);

            // Add button to create a reference
            var createRefImg = Obsalin.NETClient.StaticData.Images.CmdCreateReference32;
            // Button ids matter. Id 1 maps to creating a reference, and any other pressed button
            // maps to creating a new file.
            window.CommandButtons.Add(new TaskOptionsWindowButton(
                                        1,
                                        Obsalin.NETClient.StaticData.Messages.Create_Reference,
                                        Obsalin.NETClient.StaticData.Messages.Help_Text_CreateReferenceToDocument,
                                        true, createRefImg));

            // Add button to create a new file
            var createDubImg = Obsalin.NETClient.StaticData.Images.CmdCreateDublette32;
            window.CommandButtons.Add(new TaskOptionsWindowButton(
                                        2,
                                        Obsalin.NETClient.StaticData.Messages.CheckInAgain,
                                        Obsalin.NETClient.StaticData.Messages.Help_Text_CreateDocumentAgain,
                                        createDubImg));

            // Modal, so the task's thread blocks in CheckInvokeOnUI until the user answers.
            window.ShowDialog();

            if (window.Result.CommandButton != null)
            {
                dialogResult = true;

                var refAsDuplicateFileSavingMode = window.Result.CommandButton.Id == 1;
                duplicateFileSavingMode
                    = refAsDuplicateFileSavingMode
                        ? DuplicateFileSavingMode.JustCreateAReferenceAndDontShowChoiceDialog
                        : DuplicateFileSavingMode.JustCreateANewFileAndDontShowChoiceDialog;

                // A null or unchecked verification box means the dialog keeps being shown. Only a
                // checked box stores the choice.
                duplicateFileSavingModeAlwaysAsk = !window.IsVerificationChecked.HasValue || !window.IsVerificationChecked.Value;

                if (BusinessLayer != null
                    && BusinessLayer.OptionsServices != null
                    && !duplicateFileSavingModeAlwaysAsk)
                {
                    // Storing the mode means later runs of Execute read a fixed mode at the option
                    // lookup and skip this dialog.
                    BusinessLayer
                        .OptionsServices
                        .OptionValue
                        .SetValue(ObsalinOptions.DuplicateFileSavingMode,
                                    duplicateFileSavingMode);
                }
            }
            else
            {
                // Closing without a button returns false with this mode, which Execute treats as a
                // cancel.
                duplicateFileSavingMode = DuplicateFileSavingMode.ShowTaskOptionsDialog;
            }

            return dialogResult;
        }

        /// <summary>
        /// On acceptance, the ref values are overwritten with the dialog's version, comment, date
        /// flag and milestone flag. On cancel they stay unchanged and false is returned.
        /// </summary>
        protected virtual bool ShowCommentDialog(string documentName, string lastVersion, ref string docVersion, ref string comment, ref bool adjustDocDate, ref bool isMileStone)
        {
            if (this.BusinessLayer == null)
            {
                throw new System.InvalidOperationException("Showing doublet dialog failed. Reference to business layer is not available.");
            }

            // No previous version exists for a new document, so AddDocument passes null for
            // lastVersion.
            var commentDialog = new CheckInCommentWindow(documentName, lastVersion, docVersion, adjustDocDate, BusinessLayer, false);

            if (this.BusinessLayer.WindowStateManager != null && this.BusinessLayer.WindowStateManager.IsInitialized)
            {
                this.BusinessLayer.WindowStateManager.Register(commentDialog);
            }
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(commentDialog);
            commentDialog.ShowDialog();

            // A null DialogResult, for example from closing the window, counts as not accepted.
            var booldlgResult = commentDialog.DialogResult.HasValue && commentDialog.DialogResult.Value;

            if (booldlgResult)
            {
                docVersion = commentDialog.CheckInDocCommentUCtrl.Version;
                comment = commentDialog.CheckInDocCommentUCtrl.Comment;
                adjustDocDate = commentDialog.CheckInDocCommentUCtrl.AdjustDocDateToToday;
                isMileStone = commentDialog.CheckInDocCommentUCtrl.IsNonDeleteableDocVersion;

                if (this.BusinessLayer != null && this.BusinessLayer.OptionsServices != null)
                {
                    // Stores the dialog's "show again" choice in the option that AddDocument reads
                    // to decide whether to show this dialog again.
                    this.BusinessLayer.OptionsServices.OptionValue.ShowCommentDlgOnCheckInOfCheckedOutDocument = commentDialog.CheckInDocCommentUCtrl.ShowDialogAgain;
                }
            }

            return booldlgResult;
        }

        /// <summary>
        /// Edits the given view model in place, and the caller reads the edited sord from it
        /// afterwards. Returns true only when the window was accepted.
        /// </summary>
        protected virtual bool ShowIndexDataDialog(
            IndexDataManagementViewModel indexDataManagementViewModel)
        {
            if (indexDataManagementViewModel == null)
            {
                throw new ArgumentNullException("indexDataManagementViewModel");
            }

            var indexDataManagementWindow = new IndexDataManagementWindow();
            if (this.BusinessLayer != null && this.BusinessLayer.WindowStateManager != null && this.BusinessLayer.WindowStateManager.IsInitialized)
            {
                this.BusinessLayer.WindowStateManager.Register(indexDataManagementWindow);
            }
            indexDataManagementWindow.IndexDataManagementControl.IndexDataManagementViewModel = indexDataManagementViewModel;
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(indexDataManagementWindow);
            indexDataManagementWindow.ShowDialog();

            var boolDlgResult = indexDataManagementWindow.DialogResult.HasValue
                && indexDataManagementWindow.DialogResult.Value;

            // On acceptance, the view model's expiry warning choice is copied back into the
            // options, so the next view model starts with it.
            if (boolDlgResult && this.BusinessLayer != null && this.BusinessLayer.OptionsServices != null)
            {
                this.BusinessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData =
                    indexDataManagementViewModel.WarningIfExpiryDateIsSet;
            }

            return boolDlgResult;
        }

        /// <summary>
        /// Asks for the password of the chosen encryption cycle. A window closed without a result
        /// returns false, which makes AddDocument cancel.
        /// </summary>
        protected virtual bool ShowEncryptionCycleDialog(FWConnection ixConn, String documentName, EncryptionCycle encryptionCycle)
        {
            if (ixConn == null)
            {
                throw new ArgumentNullException("ixConn");
            }
            if (encryptionCycle == null)
            {
                throw new ArgumentNullException("encryptionCycle");
            }
            if (this.BusinessLayer == null)
            {
                throw new System.InvalidOperationException("Showing doublet dialog failed. Reference to business layer is not available.");
            }

            var cycleDescription = string.Format(Messages.PleaseEnterPasswortForASpecificKeyCycleToEncryptADocument, documentName, encryptionCycle.Name);

            var window = new EncryptionDocumentWindow(ixConn, Messages.EncryptDocument, Messages.EncryptDocument, cycleDescription, encryptionCycle);
            window.BusinessLayer = this.BusinessLayer;

            if (this.BusinessLayer != null && this.BusinessLayer.WindowStateManager != null && this.BusinessLayer.WindowStateManager.IsInitialized)
            {
                this.BusinessLayer.WindowStateManager.Register(window);
            }

            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);

            window.ShowDialog();

            if (window.DialogResult.HasValue)
            {
                return window.DialogResult.Value;
            }
            return false;
        }

        #region Helpers

        /// <summary>
        /// Used as ExecutionResult when the type filter rejects a file, so callers can collect
        /// skipped paths apart from archived elements.
        /// </summary>
        public class SkippedFileResult
        {
            public SkippedFileResult(String path)
            {
                this.Path = path;
            }

            #region Properties

            public String Path { get; private set; }

            #endregion
        }

        #endregion
    }
}
