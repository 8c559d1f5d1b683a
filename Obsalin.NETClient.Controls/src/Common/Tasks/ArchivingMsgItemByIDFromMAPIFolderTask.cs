using System;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Helpers.Tasks;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Utils;
using Microsoft.Office.Interop.Outlook;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// class which implements the task to archive a msg file by entry id, which is needed for a mail system file.
    /// </summary>
    public class ArchivingMsgItemByIDFromMAPIFolderTask : Obsalin.NETClient.Common.Helpers.TasksBase.Task
    {
        #region private fields
        private string _itemToArchiveEntryID;
        private int _destinationArchiveFolder;
        private bool _archiveMailWithoutAttachments;
        #endregion

        #region c'tors
        public ArchivingMsgItemByIDFromMAPIFolderTask(string itemToArchiveEntryID, int destinationArchiveFolder, bool archiveMailWithoutAttachments, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            if (string.IsNullOrEmpty(itemToArchiveEntryID))
            {
                throw new ArgumentException(
                    "Initialization of archiving msg file task failed due to entry id of the item which has to be archived is null or empty.");
            }

            if (destinationArchiveFolder < 1)
            {
                throw new ArgumentException(
                    "Initialization of archiving msg file task failed due to id of archive destination folder in which the item has to be saved is invalid. It must be greater or equal to 1.");
            }

            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            if (businessLayer.OptionsServices == null || !businessLayer.OptionsServices.IsInitialized)
            {
                throw new ArgumentException(
                    "Initialization of archiving msg file task failed due to options service layer is not available or not initialized.");
            }

            if (businessLayer.DataBase?.OutlookApp == null)
            {
                throw new ArgumentException(
                    "Initialization of archiving mail task failed due to reference to outlook application is null in database layer or database layer is not available.");
            }

            if (string.IsNullOrEmpty(businessLayer.DataBase.ApplicationTempFilesDirectory) ||
                !Directory.Exists(businessLayer.DataBase.ApplicationTempFilesDirectory))
            {
                throw new ArgumentException(
                    "Initialization of archiving attachment task failed due to defined path to temporary directory in database layer could not be found or does not exist.");
            }

            ArchiveMailWithoutAttachments = archiveMailWithoutAttachments;
            ItemToArchiveEntryID = itemToArchiveEntryID;
            DestinationArchiveFolder = destinationArchiveFolder;
        }
        #endregion

        #region public methods
        public override void Execute()
        {
            // ReSharper disable once JoinDeclarationAndInitializer
            AddFileSystemEntryToArchiveTask addMsgFileToArchiveTask;

            dynamic itemToSave = null;
            Microsoft.Office.Interop.Outlook.NameSpace mapiNameSpace = null;
            try
            {
                OnExecuting(new Obsalin.NETClient.Common.Helpers.EventArgs.TaskRoutedEventArgs(this));

                ExecutionState = ExecutionState.NotStarted;

                if (ParentTask != null)
                {
                    if (ParentTask.ExecutionState != ExecutionState.Completed ||
                        !(ParentTask.ExecutionResult is FWFolder))
                    {
                        ExecutionState = ExecutionState.Failed;
                        Description = Messages.ArchivingMailFailedBecauseDestinationFolderForMailCouldNotBeCreatedInArchive;
                        return;
                    }
                }

                if (ParentTask != null)
                {
                    DestinationArchiveFolder = ((FWFolder) ParentTask.ExecutionResult).Id;
                }

                addMsgFileToArchiveTask = null;

                // get the item it from the mapi folder
                Microsoft.Office.Interop.Outlook.Application otlkApp = BusinessLayer.DataBase.OutlookApp;
                mapiNameSpace = otlkApp.Session;
                itemToSave = mapiNameSpace.GetItemFromID(ItemToArchiveEntryID);

                Microsoft.Office.Interop.Outlook.MailItem mail = itemToSave as Microsoft.Office.Interop.Outlook.MailItem;
                if (itemToSave == null)
                {
                    ExecutionState = ExecutionState.Failed;
                    Description = string.Format(Messages.ArchivingMailFailedMailWithTheGivenEntryIDCouldNotBeFoundInOutlook, ItemToArchiveEntryID);
                    return;
                }

                var tempDirectoryPath = BusinessLayer.DataBase.ApplicationTempFilesDirectory;

                // save temporary as a file in the application's temp file directory
                Tuple<string, string> saveMsgResult = SaveMsgItemTemporary(itemToSave, tempDirectoryPath);
                var mailSubject = saveMsgResult.Item1;
                var itemTempFilePath = saveMsgResult.Item2;

                // if archive mail without attachments is true, open the temporary mail file and delete attachments
                if (mail != null && ArchiveMailWithoutAttachments)
                {
                    itemTempFilePath = DeleteMailAttachments(mail, otlkApp, mapiNameSpace, itemTempFilePath, tempDirectoryPath);
                }

                MetaData = new DataToProcessByTaskMetaData();
                MetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] = mailSubject;
                MetaData.Properties[PropertyKeys.FILE_PATH] = itemTempFilePath;

                var defaultFolderDocMask = BusinessLayer.OptionsServices.OptionValue.DefaultStructureDocMask.id;
                var defaultDocumentDocMask = BusinessLayer.OptionsServices.OptionValue.DefaultDocumentDocMask.id;

                DispatcherHelper.CheckInvokeOnUI(DispatcherPriority.Background, () =>
                {
                    // create a add msg file to archive task to add the file
                    addMsgFileToArchiveTask = new AddFileSystemEntryToArchiveTask(
                        itemTempFilePath,
                        DestinationArchiveFolder,
                        defaultFolderDocMask,
                        defaultDocumentDocMask,
                        BusinessLayer);

                    // pass the meta datas of this task
                    addMsgFileToArchiveTask.MetaData = MetaData;
                });

                // execute the add mail file to archive task
                addMsgFileToArchiveTask.Execute();

                // set the execution result of this task to the execution result of the add msg file to archive task
                ExecutionResult = addMsgFileToArchiveTask.ExecutionResult;

                // set the execution state of this task to the execution state of the add msg file to archive task
                ExecutionState = addMsgFileToArchiveTask.ExecutionState;

                // set the description of this task to the description of the add msg file to archive task
                Description = addMsgFileToArchiveTask.Description;

                // set IsCanceled property of this task to the IsCanceled property of the add msg file to archive task
                IsCanceled = addMsgFileToArchiveTask.IsCanceled;
            }
            catch (System.Exception ex)
            {
                this.LogError($"While archiving msg item (entry id: \"{ItemToArchiveEntryID}\") from mapi folder into archive an error has occured.", ex);
                Description = string.Format(Messages.ArchivingMailFailedBecauseOfFollowingError, ex.Message);
                ExecutionState = ExecutionState.Failed;
            }
            finally
            {
                if (itemToSave != null)
                {
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(itemToSave);
                }

                if (mapiNameSpace != null)
                {
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(mapiNameSpace);
                }

                // delete the entries of the application's temp file directory
                if (!string.IsNullOrEmpty(BusinessLayer?.DataBase?.ApplicationTempFilesDirectory) &&
                    System.IO.Directory.Exists(BusinessLayer.DataBase.ApplicationTempFilesDirectory))
                {
                    BusinessLayer.DocumentServices?.DeleteDirectoryEntries(BusinessLayer.DataBase.ApplicationTempFilesDirectory);
                }

                OnExecuted(new Obsalin.NETClient.Common.Helpers.EventArgs.TaskRoutedEventArgs(this));
            }
        }

        #endregion

        #region public props
        /// <summary>
        /// gets or sets the entry id of the item which has to be archived
        /// </summary>
        public string ItemToArchiveEntryID
        {
            get { return _itemToArchiveEntryID; }
            private set
            {
                if (_itemToArchiveEntryID != value)
                {
                    _itemToArchiveEntryID = value;
                    OnPropertyChanged(nameof(ItemToArchiveEntryID));
                }
            }
        }
        /// <summary>
        /// gets or sets the id of the destination archive folder in which the item has to be archived
        /// </summary>
        public int DestinationArchiveFolder
        {
            get { return _destinationArchiveFolder; }
            private set
            {
                if (_destinationArchiveFolder != value)
                {
                    _destinationArchiveFolder = value;
                    OnPropertyChanged(nameof(DestinationArchiveFolder));
                }
            }
        }
        /// <summary>
        /// gets or sets a value indicating whether mail attachments have to be deleted before archiving the mail which means only the mail item will be archived without attachments
        /// </summary>
        public bool ArchiveMailWithoutAttachments
        {
            get { return _archiveMailWithoutAttachments; }
            private set
            {
                if (_archiveMailWithoutAttachments != value)
                {
                    _archiveMailWithoutAttachments = value;
                    OnPropertyChanged(nameof(ArchiveMailWithoutAttachments));
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// save item as temp file in a temporary directory and return the subject of the item together with the temp file path
        /// </summary>
        /// <param name="itemToSave">Outlook item object which has to be saved temporary</param>
        /// <param name="tempDirectoryPath">path to a temp directory in which the item is saved</param>
        private Tuple<string, string> SaveMsgItemTemporary(dynamic itemToSave, string tempDirectoryPath)
        {
            string itemTempFilePath = string.Empty;
            string mailSubject = string.Empty;

            if (itemToSave is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                // save attachment into temporary directory
                Microsoft.Office.Interop.Outlook.Attachments itemAttachments = null;
                Microsoft.Office.Interop.Outlook.Attachment itemAttachment = null;
                try
                {
                    itemAttachments = itemToSave.Attachments;
                    var idxItemAttachment = 1;
                    itemAttachment = itemAttachments[idxItemAttachment];
                    mailSubject = Path.GetFileNameWithoutExtension(itemAttachment.DisplayName);
                    var attachmentFileName = itemAttachment.FileName;
                    itemTempFilePath = Obsalin.NETClient.Common.Utils.FileUtils.VerifyNewFilePath(tempDirectoryPath, attachmentFileName);
                    itemAttachment.SaveAsFile(itemTempFilePath);
                }
                finally
                {
                    if (itemAttachment != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(itemAttachment);
                    }
                    if (itemAttachments != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(itemAttachments);
                    }
                }
            }
            else
            {
                // save temporary and get the item's subject
                mailSubject = itemToSave.Subject;
                itemTempFilePath = BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(tempDirectoryPath, mailSubject, "msg");
                itemToSave.SaveAs(itemTempFilePath, OlSaveAsType.olMSGUnicode);
            }

            return new Tuple<string, string>(mailSubject, itemTempFilePath);
        }

        /// <summary>
        /// deletes attachments of given temporary mail file and saves the new file in given temporary directory
        /// </summary>
        private string DeleteMailAttachments(Microsoft.Office.Interop.Outlook.MailItem mail, Microsoft.Office.Interop.Outlook.Application otlkApp, Microsoft.Office.Interop.Outlook.NameSpace appSession, string itemTempFilePath, string tempDirectory)
        {
            var resultingItemTempFilePath = itemTempFilePath;

            // get number of mail attachments
            int mailAttachmentCount = 0;
            Microsoft.Office.Interop.Outlook.Attachments mailAttachments = null;
            try
            {
                mailAttachments = mail.Attachments;
                if (mailAttachments != null)
                {
                    mailAttachmentCount = mailAttachments.Count;
                }
            }
            finally
            {
                if (mailAttachments != null)
                {
                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(mailAttachments);
                }
            }

            // delete attachments only if there is any attachment
            // skip all files which are inline item, except regular attachments
            if (mailAttachmentCount > 0)
            {
                Microsoft.Office.Interop.Outlook.MAPIFolder outbox = null;
                Microsoft.Office.Interop.Outlook.MailItem mailNewFromTemplate = null;
                Microsoft.Office.Interop.Outlook.Attachments attachments = null;

                try
                {
                    outbox = appSession.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDrafts);
                    mailNewFromTemplate = otlkApp.CreateItemFromTemplate(itemTempFilePath, outbox);

                    if (mailNewFromTemplate != null)
                    {
                        attachments = mailNewFromTemplate.Attachments;

                        for (int i = attachments.Count; i > 0; i--)
                        {
                            Microsoft.Office.Interop.Outlook.Attachment a = null;
                            Microsoft.Office.Interop.Outlook.PropertyAccessor pa = null;

                            try
                            {
                                a = attachments[i];
                                if (a != null)
                                {
                                    try
                                    {
                                        pa = a.PropertyAccessor;
                                        // see: http://msdn.microsoft.com/en-us/library/ee219935(v=office.12).aspx
                                        string contentId = pa.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                                        bool isInlineAttachment = (!string.IsNullOrEmpty(contentId) && !string.IsNullOrEmpty(mailNewFromTemplate.HTMLBody) && mailNewFromTemplate.HTMLBody.Contains(contentId));
                                        if (!isInlineAttachment)
                                        {
                                            a.Delete();
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        this.LogError("While deleting a mail attachment in temporary mail an error has occured.", ex);
                                    }
                                    finally
                                    {
                                        if (pa != null)
                                        {
                                            Obsalin.NETClient.Common.Helpers.ComHelper.Release(pa);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (a != null)
                                {
                                    Obsalin.NETClient.Common.Helpers.ComHelper.Release(a);
                                }
                            }
                        }

                        resultingItemTempFilePath = BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(tempDirectory, mail.Subject, "msg");
                        mailNewFromTemplate.SaveAs(resultingItemTempFilePath, OlSaveAsType.olMSGUnicode);

                        // after saving the new temp item, delete the draft item
                        mailNewFromTemplate.Delete();
                    }
                }
                finally
                {
                    if (attachments != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(attachments);
                    }

                    if (mailNewFromTemplate != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(mailNewFromTemplate);
                    }

                    if (outbox != null)
                    {
                        Obsalin.NETClient.Common.Helpers.ComHelper.Release(outbox);
                    }
                }
            }

            return resultingItemTempFilePath;
        }
        #endregion
    }
}
