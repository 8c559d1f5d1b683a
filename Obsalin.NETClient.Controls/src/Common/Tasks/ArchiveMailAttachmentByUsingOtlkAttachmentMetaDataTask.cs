/*
 * Archives a single attachment of an Outlook mail into an archive folder. The constructor checks
 * the identifiers and the business layer before anything runs. Execute finds the mail by entry id
 * through the Outlook session and picks the attachment by index. It then confirms that the
 * attachment's display name matches and builds a file name from the options. It saves the
 * attachment to the temporary directory and hands that file to an AddFileSystemEntryToArchiveTask,
 * whose state, result, cancel flag and description become this task's own. The finally block
 * releases the COM objects, clears the temporary directory and raises the executed event.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.StaticData;

using Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// Task object used for archiving attachment file of Outlook mail.
    /// </summary>
    public class ArchiveMailAttachmentByUsingOtlkAttachmentMetaDataTask : Task
    {
        #region Private fields
            /// <summary>
            /// Backing fields for the properties below, which are set once by the constructor.
            /// </summary>
            string                  _mailEntryID;
            int                     _attachmentIndex;
            string                  _attachmentDisplayName;

            /// <summary>
            /// Set from the constructor argument, but Execute replaces it with the parent task's
            /// folder id whenever a parent task exists.
            /// </summary>
            int                     _destinationArchiveFolder;
        #endregion

        #region Construction
            /// <summary>
            /// Rejects a destination id below 1, a negative attachment index, and an empty entry id
            /// or display name. It also rejects a business layer without initialized options,
            /// without an Outlook application, or whose temporary directory path is empty or
            /// missing, so Execute can rely on all of these from the start.
            /// </summary>
            public ArchiveMailAttachmentByUsingOtlkAttachmentMetaDataTask(
                int destinationArchiveFolder,
                string mailEntryID, int attachmentIndex, string attachmentDisplayName, 
                IBusinessLayer businessLayer) : base(businessLayer)
            {
                if (destinationArchiveFolder < 1)
                {
                    throw new ArgumentException("Initialization of archiving attachment task failed due to id of archive destination folder in which mail attachment have to be saved is invalid. It must be greater or equal to 1.");
                }
                if (string.IsNullOrEmpty(mailEntryID))
                {
                    throw new ArgumentException("Initialization of archiving attachment task failed due to entry id of mail from which attachment have to be archived is null or empty.");
                }
                if (attachmentIndex < 0)
                {
                    throw new ArgumentException("Initialization of archiving attachment task failed due to index of attachment is invalid. It must be greater or equal 0.");
                }
                if (string.IsNullOrEmpty(attachmentDisplayName))
                {
                    throw new ArgumentException("Initialization of archiving attachment task failed due to attachment display name is null or empty.");
                }

                if (businessLayer == null)
                {
                    throw new ArgumentNullException("businessLayer");
                }
                if (businessLayer.OptionsServices == null ||
                    !businessLayer.OptionsServices.IsInitialized)
                {
                    throw new ArgumentException("Initialization of archiving mail task failed due to options service layer is not available or not initialized.");
                }
                if (businessLayer.DataBase == null ||
                    businessLayer.DataBase.OutlookApp == null)
                {
                    throw new ArgumentException("Initialization of archiving attachment task failed due to reference to outlook application is null in database layer or database layer is not available.");
                }
                if (string.IsNullOrEmpty(businessLayer.DataBase.ApplicationTempFilesDirectory) ||
                    !Directory.Exists(businessLayer.DataBase.ApplicationTempFilesDirectory))
                {
                    throw new ArgumentException("Initialization of archiving attachment task failed due to defined path to temporary directory in database layer could not be found or does not exists.");
                }

                // Assigning through the private setters raises PropertyChanged for each value.
                DestinationArchiveFolder = destinationArchiveFolder;
                MailEntryID = mailEntryID;
                AttachmentIndex = attachmentIndex;
                AttachmentDisplayName = attachmentDisplayName;
            }
        #endregion

        #region Methods
            public override void Execute()
            {
                string            temporaryAttachmentFilePath;

                int               defaultFolderDocMask;
                int               defaultDocumentDocMask;

                // Declared outside the try so the finally block can release whichever COM objects
                // were actually obtained before a failure.
                MailItem          targetedItem     = null;
                Attachment        targetedAttachment = null;
                NameSpace         mapi =  null; 
                
                AddFileSystemEntryToArchiveTask archiveAttachmentTask = null;

                try
                {
                    // OnExecuting is raised before any check, and its counterpart OnExecuted in
                    // the finally block is raised on every exit path, including the early return
                    // below.
                    OnExecuting(new TaskRoutedEventArgs(this));
                    ExecutionState = ExecutionState.InProgress;

                    // A parent task is expected to have produced the destination FWFolder; if it
                    // is not Completed or its result is not an FWFolder, this task fails without
                    // touching Outlook.
                    if (this.ParentTask != null)
                    {
                        if (this.ParentTask.ExecutionState != ExecutionState.Completed ||
                            !(this.ParentTask.ExecutionResult is FWFolder))
                        {
                            this.ExecutionState = ExecutionState.Failed;
                            Description = Obsalin.NETClient.StaticData.Messages.ArchivingMailAttachmentFailedBecauseDestinationFolderForMailAttachmentCouldNotBeCreatedInArchive;
                            return;
                        }
                    }

                    if (this.ParentTask != null)
                    {
                        // The parent's folder id takes precedence over the id given to the
                        // constructor.
                        DestinationArchiveFolder = ((FWFolder)this.ParentTask.ExecutionResult).Id;
                    }

                    // The session, mail and attachment are each released in the finally block in
                    // reverse order of acquisition.
                    mapi = BusinessLayer.DataBase.OutlookApp.Session;
                    targetedItem = mapi.GetItemFromID(MailEntryID);
                    targetedAttachment = targetedItem.Attachments[AttachmentIndex];
                    // The index alone is not relied on: the attachment found at that index must
                    // carry exactly the display name given at construction (ordinal,
                    // case-sensitive comparison), otherwise the task fails with the not-found
                    // message.
                    if (targetedAttachment.DisplayName == AttachmentDisplayName)
                    {
                        // The folder is fetched only to show its name in the progress description.
                        FWFolder     destinationFolder = BusinessLayer.DataBase.IXConnection.Content.GetFolder(this.DestinationArchiveFolder);
                        Description = String.Format(Obsalin.NETClient.StaticData.Messages.AddingFileToDirectory,
                                                    AttachmentDisplayName, destinationFolder.Name);

                        // Both option values are unboxed to bool; a missing or non-bool value
                        // throws and ends in the catch block as a failed task.
                        bool    insertMailSenderMailAddress = (bool)BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.InsertMailSenderMailAddressInNameWhenArchiving);
                        bool    insertAtachmentIndicatorOption = (bool)BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.InsertAttachmentIndicatorWhenArchiving);

                        string  attachmentExtension = Path.GetExtension(targetedAttachment.DisplayName);
                        string  attachmentName      = Path.GetFileNameWithoutExtension(targetedAttachment.DisplayName);

                        // Prefixes the mail subject, shortened so the name stays within 255
                        // characters. For an attachment named "report" (6 characters) the limit is
                        // 255 - 6 - 8 = 241, so a longer subject is cut to 241 characters before
                        // "subject_report" is formed.
                        if (insertMailSenderMailAddress)
                        {
                            int attachmentNameAtEnd = 255 - attachmentName.Length - 8;
                            string  mailSubject = targetedItem.Subject;
                            if (mailSubject.Length > attachmentNameAtEnd)
                            {
                                mailSubject = mailSubject.Substring(0, attachmentNameAtEnd);
                            }

                            attachmentName = string.Format("{0}_{1}", mailSubject, attachmentName);
                        }
                        if (insertAtachmentIndicatorOption)
                        {
                            // Applied after the subject prefix, so the marker ends up leftmost,
                            // e.g. "[A] Invoice_report".
                            attachmentName = string.Format("{0} {1}", "[A]", attachmentName);
                        }
                        // Removes leading and trailing whitespace, such as spaces carried over
                        // from the subject.
                        attachmentName = attachmentName.Trim();

                        // These ids of the default document and structure masks are passed on to
                        // the child task that performs the actual archiving.
                        defaultDocumentDocMask = this.BusinessLayer.OptionsServices.OptionValue.DefaultDocumentDocMask.id;
                        defaultFolderDocMask = this.BusinessLayer.OptionsServices.OptionValue.DefaultStructureDocMask.id;

                        // The returned path is both where the attachment is written and the file
                        // the child task archives.
                        temporaryAttachmentFilePath = BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(
                                                        BusinessLayer.DataBase.ApplicationTempFilesDirectory,
                                                        attachmentName, attachmentExtension);

                        targetedAttachment.SaveAsFile(temporaryAttachmentFilePath);

                        // The child task is created inside the delegate. Execute below reads the
                        // variable assigned there, so the delegate must have run by the time
                        // CheckInvokeOnUI returns.
                        DispatcherHelper.CheckInvokeOnUI(() =>
                        {
                            archiveAttachmentTask = new AddFileSystemEntryToArchiveTask(temporaryAttachmentFilePath,
                                this.DestinationArchiveFolder, defaultFolderDocMask, defaultDocumentDocMask,
                                BusinessLayer);

                            //  Copying task meta data items to child task.
                            archiveAttachmentTask.MetaData = this.MetaData;
                        });

                        // Runs synchronously on the current thread; the temporary file must still
                        // exist at this point, which is why deletion waits for the finally block.
                        archiveAttachmentTask.Execute();

                        // This task mirrors the child's outcome instead of judging it, so a failed
                        // or canceled child makes this task failed or canceled too.
                        this.ExecutionState = archiveAttachmentTask.ExecutionState;
                        this.ExecutionResult = archiveAttachmentTask.ExecutionResult;
                        this.IsCanceled = archiveAttachmentTask.IsCanceled;
                        this.Description = archiveAttachmentTask.Description;
                    }
                    else
                    {
                        this.ExecutionState = ExecutionState.Failed;
                        Description = Obsalin.NETClient.StaticData.Messages.ArchivingMailAttachmentFailedGivenAttachmentCouldNotBeFoundInSpecifiedMail;
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception from COM calls, option casts or the child task lands here; it
                    // is logged with the identifying values, and the task is marked failed with
                    // the exception message in its description.
                    this.LogError($"While archiving attachment with index \"{AttachmentIndex}\" and display name \"{AttachmentDisplayName}\" from mail with entry id \"{MailEntryID}\" an error has occured.", ex);
                    Description = String.Format(Obsalin.NETClient.StaticData.Messages.ArchivingMailAttachmentFailedBecauseOFollowingError, ex.Message);
                    this.ExecutionState = ExecutionState.Failed;
                }
                finally
                {
                    #region Releasing of COM objects
                    // Null checks skip objects that were never obtained because an earlier step
                    // failed or returned early.
                    if (targetedAttachment != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(targetedAttachment);
                    }
                    if (targetedItem != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(targetedItem);
                    }
                    if (mapi != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(mapi);
                    }
                    #endregion

                    //  Delete temporary files.
                    if (BusinessLayer != null &&
                        BusinessLayer.DataBase != null &&
                        !string.IsNullOrEmpty(BusinessLayer.DataBase.ApplicationTempFilesDirectory) &&
                        Directory.Exists(BusinessLayer.DataBase.ApplicationTempFilesDirectory) &&
                        BusinessLayer.DocumentServices != null)
                    {
                        // The whole temporary directory is passed in rather than only the saved
                        // attachment file. The guards above repeat the constructor's checks
                        // because the directory could have vanished since construction.
                        BusinessLayer.DocumentServices.DeleteDirectoryEntries(BusinessLayer.DataBase.ApplicationTempFilesDirectory);
                    }

                    OnExecuted(new TaskRoutedEventArgs(this));
                }
            }
        #endregion

        #region Properties
            /// <summary>
            /// Entry ID of mail item from which attachment has to be archived.
            /// </summary>
            public string MailEntryID
            {
                get { return _mailEntryID; }
                // The setter raises PropertyChanged only when the value differs, so reassigning
                // the same entry id is silent.
                private set
                {
                    if (_mailEntryID != value)
                    {
                        _mailEntryID = value;
                        OnPropertyChanged("MailEntryID");
                    }
                }
            }

            /// <summary>
            /// Id of obsalin folder in which mail attachment have to be archived.
            /// </summary>
            public int DestinationArchiveFolder
            {
                get { return _destinationArchiveFolder; }
                // Besides the constructor, Execute uses this setter when it adopts the parent
                // task's folder id, which notifies listeners of the new destination.
                private set
                {
                    if (_destinationArchiveFolder != value)
                    {
                        _destinationArchiveFolder = value;
                        OnPropertyChanged("DestinationArchiveFolder");
                    }
                }
            }

            /// <summary>
            /// Index of attachment in attachment collection in mail.
            /// </summary>
            public int AttachmentIndex
            {
                get { return _attachmentIndex; }
                private set
                {
                    if (_attachmentIndex != value)
                    {
                        _attachmentIndex = value;
                        OnPropertyChanged("AttachmentIndex");
                    }
                }
            }

            /// <summary>
            /// Name of attachment. Have to be found in mail whith 
            /// a specified index in attachment collection.
            /// </summary>
            public string AttachmentDisplayName
            {
                get { return _attachmentDisplayName; }
                private set
                {
                    // Ordinal string comparison, matching the comparison Execute uses against the
                    // attachment's display name.
                    if (_attachmentDisplayName != value)
                    {
                        _attachmentDisplayName = value;
                        OnPropertyChanged("AttachmentDisplayName");
                    }
                }
            }
        #endregion
    }
}
