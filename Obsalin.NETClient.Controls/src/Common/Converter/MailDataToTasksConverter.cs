/*
 * Turns WPF binding input (WinForms or WPF drag-and-drop data objects, lists of
 * DataToProcessByTaskMetaData, paths to .msg files, or any other string used as an Outlook folder
 * entry id) into an ObservableCollection<ITask> of archiving tasks. Convert picks a branch by
 * input type: data objects are first unpacked into temporary files and metadata by
 * LoadMetaDataOfDataToArchiveFrom, and each metadata item then goes to CreateArchivingTasksFor.
 * That method chooses entry-id based tasks (CreateArchivingTasksForEntryId), .msg file tasks
 * (CreateArchivingTasksForMailFile, which edits the mail through Outlook in
 * PrepareMailForArchiving), or a plain file task. Folder entry ids go through
 * CreateArchivingTasksForMapiFolderEntryId, which walks subfolders and items recursively. Tasks
 * are linked through ParentTask, built inside DispatcherHelper.CheckInvokeOnUI actions and shaped
 * by the configured MailArchivingModeType, and Outlook COM objects are handed to ComHelper once
 * they are no longer needed.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Tasks;
using Obsalin.NETClient.Common.Helpers.Outlook;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Tasks;
using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
using Obsalin.NETClient.StaticData;
using EloixClient.IndexServer;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Media;
using Action = System.Action;
using Attachment = Microsoft.Office.Interop.Outlook.Attachment;
using IDataObject = System.Windows.Forms.IDataObject;
using MailItem = Microsoft.Office.Interop.Outlook.MailItem;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Converts paths to eml or msg files to elements that implement ITask interface.
    /// </summary>
    [ValueConversion(typeof(string), typeof(ObservableCollection<ITask>))]
    [ValueConversion(typeof(IDataObject), typeof(ObservableCollection<ITask>))]
    [ValueConversion(typeof(System.Windows.IDataObject), typeof(ObservableCollection<ITask>))]
    [ValueConversion(typeof(IEnumerable<DataToProcessByTaskMetaData>), typeof(ObservableCollection<ITask>))]
    public class MailDataToTasksConverter : DependencyObject, IValueConverter
    {
        #region Fields

        /// <summary>
        /// Backing field for BusinessLayer; it is written only through the private setter, which
        /// only the constructor calls, and the constructor rejects null, so later code reads it
        /// without further checks in most places.
        /// </summary>
        private IBusinessLayer _businessLayer = null;
        /// <summary>
        /// Backing field for FolderIdToAddSystemEntriesTo; the -1 initializer is always replaced by
        /// the constructor argument, and the id is not changed afterwards.
        /// </summary>
        private int _destinationArchiveFolderId = -1;

        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="Obsalin.NETClient.Controls.Common.Converter.MailDataToTasksConverter"/> class.
        /// </summary>
        /// <param name="businessLayer">Reference to current business layer.</param>
        /// <param name="destinationArchiveFolderId">Id of destination archive folder for archiving tasks.</param>
        /// <param name="actionsToExecuteAfterArchivingMail">Selected actions to execute after archiving a mail in outlook.</param>
        /// <exception cref="ArgumentNullException">Throws an exception if given business layer is null.</exception>
        public MailDataToTasksConverter(IBusinessLayer businessLayer, int destinationArchiveFolderId, ActionsOnArchivedMail actionsToExecuteAfterArchivingMail)
        {
            // Guarded here because most methods below dereference BusinessLayer directly
            // (OptionsServices, DocumentServices, DataBase.OutlookApp) without a null check of
            // their own.
            if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));

            this.BusinessLayer = businessLayer;
            // This id is the root folder for every task the converter creates: plain files and
            // entry-id based tasks use it directly, and the optional subfolder structure is
            // created below it.
            this.FolderIdToAddSystemEntriesTo = destinationArchiveFolderId;
            this.ActionsToExecuteAfterArchivingMail = actionsToExecuteAfterArchivingMail;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Obsalin.NETClient.Controls.Common.Converter.MailDataToTasksConverter"/> class.
        /// </summary>
        /// <param name="businessLayer">Reference to current business layer.</param>
        /// <param name="destinationArchiveFolderId">Id of destination archive folder for archiving tasks.</param>
        /// <param name="destinationSubFolderStructure">Structure of the destination subfolder in which archived mails should be added to.</param>
        /// <param name="destinationSubFoldersForArchivedFileReferences">Destination subfolders for archived file references.</param>
        /// <param name="actionsToExecuteAfterArchivingMail">Selected actions to execute after archiving a mail in outlook.</param>
        /// <exception cref="ArgumentNullException">Throws an exception if given business layer is null.</exception>
        public MailDataToTasksConverter(IBusinessLayer businessLayer, int destinationArchiveFolderId, IReadOnlyList<Sord> destinationSubFolderStructure, List<IReadOnlyList<EloixClient.IndexServer.Sord>> destinationSubFoldersForArchivedFileReferences, ActionsOnArchivedMail actionsToExecuteAfterArchivingMail)
            : this(businessLayer, destinationArchiveFolderId, actionsToExecuteAfterArchivingMail)
        {
            // With the first constructor both lists stay null; every use below tests for null and
            // Count > 0, so without them no subfolder-creation task and no reference tasks are
            // added.
            this.DestinationSubFolderStructure = destinationSubFolderStructure;
            this.DestinationSubFoldersForArchivedFileReferences = destinationSubFoldersForArchivedFileReferences;
        }

        #region IValueConverter Members

        #region Implementation

        /// <summary>
        /// Branch order matters: data objects are tested first, then metadata collections, then
        /// strings. A string that names an existing file is treated as a mail file, and any other
        /// non-null string is treated as an Outlook folder entry id. Example: an existing
        /// "C:\a.txt" reaches CreateArchivingTasksForMailFile, which throws because it is not a
        /// .msg file; the catch below logs it and null is returned. A null value matches no branch,
        /// because File.Exists(null) is false, so null is returned without any work.
        /// </summary>
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = null;

            try
            {
                // Both the WinForms and the WPF data object interfaces are accepted, because
                // LoadMetaDataOfDataToArchiveFrom handles each of them separately.
                bool valueIsDataObject = (value != null && (value is IDataObject || value is System.Windows.IDataObject));
                bool valueIsArchivingTaskMetaDataCollection = value is IEnumerable<DataToProcessByTaskMetaData>;
                string filePathToEmlOrMailFile = value as string;

                if (valueIsDataObject)
                {
                    // load meta data to archive from dragged and dropped data
                    IEnumerable<DataToProcessByTaskMetaData> collectedMetaDataToArchiveFromDraggedAndDroppedData = this.LoadMetaDataOfDataToArchiveFrom(value);
                    // create tasks to archive loaded meta data one by one
                    result = CreateArchivingTasksFor(collectedMetaDataToArchiveFromDraggedAndDroppedData);
                }
                else if (valueIsArchivingTaskMetaDataCollection)
                {
                    // Metadata that has already been collected skips the drag-and-drop unpacking
                    // and goes straight to task creation.
                    result = CreateArchivingTasksFor(value as IEnumerable<DataToProcessByTaskMetaData>);
                }
                else if (System.IO.File.Exists(filePathToEmlOrMailFile))
                {
                    // Only .msg files pass the checks in CreateArchivingTasksForMailFile; any
                    // other existing file makes it throw, and the exception ends in the catch
                    // below.
                    result = CreateArchivingTasksForMailFile(filePathToEmlOrMailFile);
                }
                else if (filePathToEmlOrMailFile != null)
                {
                    // Any string that is not an existing file path lands here, including an empty
                    // string, which CreateArchivingTasksForMapiFolderEntryId rejects with an
                    // ArgumentException that is then logged below.
                    result = CreateArchivingTasksForMapiFolderEntryId(filePathToEmlOrMailFile);
                }
            }
            catch (Exception ex)
            {
                // Every failure is turned into a log entry and a null result, so a binding
                // receives null rather than an exception.
                this.LogError("Converting given path to msg file or DataObject instances to collecton of instances of classes that implement ITask interface failed.", ex);
            }

            return result;
        }
        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter: tasks cannot be turned back into paths or data objects.
            throw new NotSupportedException();
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets reference the central business layer.
        /// </summary>
        public IBusinessLayer BusinessLayer
        {
            get { return _businessLayer; }
            private set { _businessLayer = value; }
        }
        /// <summary>
        /// Gets reference to the database layer.
        /// </summary>
        public IDataBase DataBase
        {
            get
            {
                // Null-safe accessor; PrepareMailForArchiving relies on this with
                // DataBase?.OutlookApp to decide whether Outlook is available.
                if (this.BusinessLayer == null)
                    return null;

                return this.BusinessLayer.DataBase;
            }
        }
        /// <summary>
        /// Gets id of the archive folder in which archiving tasks will save entries to archive.
        /// </summary>
        public int FolderIdToAddSystemEntriesTo
        {
            get { return _destinationArchiveFolderId; }
            private set { _destinationArchiveFolderId = value; }
        }
        /// <summary>
        /// Structure of destination subfolder in which archived mails should be added to.
        /// Please start with the parent folder ID and followed with the child started with highest level.
        /// </summary>
        public IReadOnlyList<Sord> DestinationSubFolderStructure { get; private set; }
        /// <summary>
        /// Specifies the destination sub folders for archived file references.
        /// </summary>
        public List<IReadOnlyList<EloixClient.IndexServer.Sord>> DestinationSubFoldersForArchivedFileReferences { get; private set; }
        /// <summary>
        /// Gets the selected options for actions to execute after archiving a mail in outlook.
        /// </summary>
        public ActionsOnArchivedMail ActionsToExecuteAfterArchivingMail { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a flat list in this order: an optional subfolder-creation task, the mail task and
        /// its reference task, then attachment tasks with their reference tasks, then a link task.
        /// The links between them are set through ParentTask. PrepareMailForArchiving decides which
        /// files exist. For example, in StoreOnlyAttachments mode no mail path is set, so only
        /// attachment tasks come out and no link task is added.
        /// </summary>
        protected virtual ObservableCollection<ITask> CreateArchivingTasksForMailFile(string filePathToMsgFile)
        {
            /* 
             * Add mail to OBSALIN archive 
             *  -> Add archive folder for all archiving files
             *  -> Create mail task to add mail in archive folder 
             *  -> Create tasks for each attachment to add attachment in archive folder as well. 
             *      -> Only create attachment tasks if mail archiving settings are set to store email and/or attachments separately (MailArchivingModeType.StoreEmailAndAttachmentsSeparately, MailArchivingModeType.StoreOnlyAttachments)
             *  -> Create task which does reference the archived mail and the archived attachments        
             */

            if (string.IsNullOrEmpty(filePathToMsgFile) || !File.Exists(filePathToMsgFile))
            {
                // Unlike most failures in this class, this one is thrown. CreateArchivingTasksFor
                // does not catch it, so it reaches the catch in Convert, and that call returns
                // null instead of a partial list.
                throw new ArgumentException("Creating task for archiving given mail failed. Mail does not exists or could not be found.");
            }
            else if (string.Compare(Path.GetExtension(filePathToMsgFile), ".msg", true, CultureInfo.InvariantCulture) != 0)
            {
                // The extension comparison ignores case, so "Mail.MSG" is accepted and "Mail.eml"
                // is rejected.
                throw new ArgumentException("Creating task for archiving given mail failed. Given file path to mail is no msg file.");
            }

            ObservableCollection<ITask> tasks = new ObservableCollection<ITask>();

            // This can return null (a missing file or a type blocked by the filter, or a user who
            // cancels the mode dialog); then only the subfolder task, if any, is returned.
            MailDataToProcessByTaskMetaData loadedFileMetaData = this.PrepareMailForArchiving(filePathToMsgFile);
            CreateArchiveFolderInArchiveTask createDestinationSubFolderTask = null;
            // The default target is the configured folder; it is switched to -1 only when a
            // subfolder task will be created, as the comment inside the action explains.
            int destinationArchiveFolderIdForEntriesToArchive = this.FolderIdToAddSystemEntriesTo;
            if (this.DestinationSubFolderStructure != null && this.DestinationSubFolderStructure.Count > 0)
            {
                DispatcherHelper.CheckInvokeOnUI(new Action(
                () =>
                {
                    try
                    {
                        destinationArchiveFolderIdForEntriesToArchive = -1; // -1 is used in case of archiving mail task to archive mail directly in destination folder provided.
                        // The subfolder task is rooted at FolderIdToAddSystemEntriesTo and becomes
                        // the ParentTask of the mail, attachment and link tasks below. If its
                        // constructor throws, the variable stays null while the destination id has
                        // already been set to -1, so those tasks get no parent.
                        createDestinationSubFolderTask = new CreateArchiveFolderInArchiveTask(this.FolderIdToAddSystemEntriesTo, this.DestinationSubFolderStructure, this.BusinessLayer);
                        createDestinationSubFolderTask.Name = Messages.CreatingSubFoldersAsDestinationForArchivedMails;
                        tasks.Add(createDestinationSubFolderTask);
                    }
                    catch (Exception ex)
                    {
                        this.LogError("An unexpected error has occured while archiving mail.", ex);
                    }
                }));
            }


            if (loadedFileMetaData != null)
            {
                // Read once and reused for the mail and for every attachment task; the structure
                // mask argument is passed as -1 here, whereas the plain-file branch in
                // CreateArchivingTasksFor passes DefaultStructureDocMask.id.
                int defaultDocumentDocMaskid = this.BusinessLayer.OptionsServices.OptionValue.DefaultDocumentDocMask.id;
                // PrepareMailForArchiving fills FILE_PATH with the temporary copy of the edited
                // mail unless the mode is StoreOnlyAttachments; its fallback fills it with the
                // original file path.
                string filePathOfMailToArchive = loadedFileMetaData.Properties[PropertyKeys.FILE_PATH] as string;

                ITask archivingMailTask = null;
                List<ITask> attachmentArchivingTasks = new List<ITask>();

                // The mail task is created only when the prepared file is really on disk, so
                // metadata without a path yields attachment tasks only.
                bool loadedFileMetaDataIsProcessable = !string.IsNullOrEmpty(filePathOfMailToArchive) && System.IO.File.Exists(filePathOfMailToArchive);

                if (loadedFileMetaDataIsProcessable)
                {
                    DispatcherHelper.CheckInvokeOnUI(new Action(
                    () =>
                    {
                        try
                        {
                            // Create archive task for mail
                            AddFileSystemEntryToArchiveTask archivingTask = new AddFileSystemEntryToArchiveTask(filePathOfMailToArchive, destinationArchiveFolderIdForEntriesToArchive, -1, defaultDocumentDocMaskid, this.BusinessLayer);
                            // The name comes from the cleaned mail subject set in
                            // PrepareMailForArchiving, or from the file name in the fallback case.
                            string name = loadedFileMetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] as string;
                            archivingTask.Name = string.Format(Messages.AddFileToArchive, name);
                            archivingTask.MetaData = loadedFileMetaData;
                            archivingTask.ParentTask = createDestinationSubFolderTask;
                            tasks.Add(archivingTask);

                            // Kept outside the action so the link task further down can join the
                            // mail with its attachments; it stays null when this block is skipped
                            // or fails.
                            archivingMailTask = archivingTask;

                            #region Create destination mail structure
                            //Add reference of archived mail on OBSALIN (if archiving mail into multiple folders is active)
                            if (DestinationSubFoldersForArchivedFileReferences != null && DestinationSubFoldersForArchivedFileReferences.Count > 0)
                            {
                                // One reference task per archived item, parented to the mail task;
                                // the same check and pattern repeat for each attachment and in
                                // CreateArchivingTasksForEntryId.
                                CreateArchiveEntryReferenceTask createArchiveEntryReferencTask = new CreateArchiveEntryReferenceTask(this.FolderIdToAddSystemEntriesTo, DestinationSubFoldersForArchivedFileReferences, null, this.BusinessLayer);
                                createArchiveEntryReferencTask.Name = string.Format(Messages.CreatingReferenceToMail_X, name);
                                createArchiveEntryReferencTask.ParentTask = archivingTask;
                                tasks.Add(createArchiveEntryReferencTask);
                            }
                            #endregion Create destination mail structure
                        }
                        catch (Exception ex)
                        {
                            this.LogError("An unexpected error has occured while archiving mail.", ex);
                        }
                    }));
                }

                //Save attachments
                if (loadedFileMetaData.SplittedAttachmentData != null)
                {
                    // PrepareMailForArchiving fills this list only in the
                    // StoreEmailAndAttachmentsSeparately and StoreOnlyAttachments modes; in the
                    // other modes it is empty and the loop does nothing.
                    foreach (DataToProcessByTaskMetaData currentAttachmentMetaData in loadedFileMetaData.SplittedAttachmentData)
                    {
                        if (currentAttachmentMetaData == null) continue;


                        // Copied into a loop-local variable because the action below captures it.
                        DataToProcessByTaskMetaData tempAttachmentData = currentAttachmentMetaData;
                        string attachmentFile = tempAttachmentData.Properties[PropertyKeys.FILE_PATH] as string;
                        // Each attachment file was saved to the temporary directory during
                        // preparation; entries whose file is missing are skipped without a log
                        // entry.
                        bool singleAttachmentMetaDataIsProcessable = !string.IsNullOrEmpty(attachmentFile) && System.IO.File.Exists(attachmentFile);

                        if (singleAttachmentMetaDataIsProcessable)
                        {
                            DispatcherHelper.CheckInvokeOnUI(new Action(
                            () =>
                            {
                                try
                                {
                                    // Create archive task for attachment 
                                    AddFileSystemEntryToArchiveTask archivingTask = new AddFileSystemEntryToArchiveTask(attachmentFile, destinationArchiveFolderIdForEntriesToArchive, -1, defaultDocumentDocMaskid, this.BusinessLayer);
                                    string name = tempAttachmentData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] as string;
                                    archivingTask.Name = string.Format(Messages.AddFileToArchive, name);
                                    archivingTask.MetaData = tempAttachmentData;
                                    archivingTask.ParentTask = createDestinationSubFolderTask;
                                    tasks.Add(archivingTask);

                                    // Collected only so the link task below can receive the full
                                    // set of attachment tasks.
                                    attachmentArchivingTasks.Add(archivingTask);

                                    #region Create destination mail attachment structure
                                    //Add reference of archived mail attachment on OBSALIN (if archiving mail into multiple folders is active)
                                    if (DestinationSubFoldersForArchivedFileReferences != null && DestinationSubFoldersForArchivedFileReferences.Count > 0)
                                    {
                                        CreateArchiveEntryReferenceTask createArchiveEntryReferencTask = new CreateArchiveEntryReferenceTask(this.FolderIdToAddSystemEntriesTo, DestinationSubFoldersForArchivedFileReferences, null, this.BusinessLayer);
                                        createArchiveEntryReferencTask.Name = string.Format(Messages.CreatingReferenceToMailAttachmentX, name);
                                        createArchiveEntryReferencTask.ParentTask = archivingTask;
                                        tasks.Add(createArchiveEntryReferencTask);
                                    }
                                    #endregion Create destination mail attachment structure
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("An unexpected error has occured.", ex);
                                }
                            }));
                        }
                    }
                }

                //Link mail and attachments 
                if (archivingMailTask != null && attachmentArchivingTasks.Count > 0)
                {
                    // A link task is added only when both a mail task and at least one attachment
                    // task exist. Example: a mail with two separately stored attachments gives
                    // mail task + 2 attachment tasks + 1 link task (+ reference tasks if
                    // configured); in StoreOnlyAttachments mode archivingMailTask is null, so no
                    // link is made.
                    DispatcherHelper.CheckInvokeOnUI(new Action(
                    () =>
                    {
                        try
                        {
                            CreateArchiveEntryLinkTask createArchiveEntryLinkTask = new CreateArchiveEntryLinkTask(archivingMailTask, attachmentArchivingTasks, this.BusinessLayer);
                            createArchiveEntryLinkTask.Name = string.Format("{0}...", Messages.LinkMailWithAttachments);
                            createArchiveEntryLinkTask.ParentTask = createDestinationSubFolderTask;

                            tasks.Add(createArchiveEntryLinkTask);
                        }
                        catch (Exception ex)
                        {
                            this.LogError("An unexpected error has occured.", ex);
                        }
                    }));
                }
            }

            // Tasks that failed inside an action are logged and left out, so the list can be
            // shorter than the plan above.
            return tasks;
        }
        /// <summary>
        /// Resolves the entry id through the Outlook session. Items that are not mail get one
        /// ArchivingMsgItemByIDFromMAPIFolderTask. Mail items are handled by the archiving mode,
        /// which can be asked from the user, and get mail, attachment, reference, link, mark and
        /// delete tasks. Each returned task without another parent is attached to parentTask. An
        /// empty id, a ".msg" type blocked by the filter, an unknown item, a cancelled dialog or an
        /// exception each give an empty or partial collection, never null.
        /// </summary>
        protected virtual ObservableCollection<ITask> CreateArchivingTasksForEntryId(string mailEntryId, ITask parentTask)
        {
            ObservableCollection<ITask> archivingTasks = new ObservableCollection<ITask>();

            dynamic otlkItem = null;
            MailItem mailItem = null;

            // The filter is asked about the ".msg" extension alone, since no file exists yet for
            // an Outlook item.
            if (!string.IsNullOrEmpty(mailEntryId) && this.IsFileAllowedByFolderAndDocumentsByTypeFilter(".msg"))
            {
                try
                {
                    // Attention: Don't build the GetItemFromID(null) --> It will pop up the recreate "select x attachments" window of outlook - Ticket 30530
                    otlkItem = this.BusinessLayer.DataBase.OutlookApp.Session.GetItemFromID(mailEntryId, Type.Missing);
                    mailItem = otlkItem as MailItem;

                    // Returning from inside the try still runs the finally below, which has
                    // nothing to release here because otlkItem is null.
                    if (otlkItem == null)
                    {
                        return archivingTasks;
                    }

                    // The validated subject is used only for task display names; it is computed
                    // before the mail check so non-mail items get a name too.
                    string fileName = this.BusinessLayer.DocumentServices.ValidateFileName(otlkItem.Subject);

                    if (mailItem == null)
                    {
                        // Items such as meetings or contacts are archived whole; the third
                        // argument is false, as it is for mail when attachments stay in the mail.
                        ArchivingMsgItemByIDFromMAPIFolderTask archiveOtlkItemByEntryIDTask = new ArchivingMsgItemByIDFromMAPIFolderTask(otlkItem.EntryID, this.FolderIdToAddSystemEntriesTo, false, this.BusinessLayer);
                        archiveOtlkItemByEntryIDTask.Name = string.Format(Messages.AddFileToArchive, fileName);
                        archiveOtlkItemByEntryIDTask.ParentTask = parentTask;
                        archivingTasks.Add(archiveOtlkItemByEntryIDTask);
                        return archivingTasks;
                    }

                    // A local copy: the dialog can change it through ref, and the changed value is
                    // stored in the options only when the user ticks the verification box.
                    MailArchivingModeType mailArchivingModeType = this.BusinessLayer.OptionsServices.OptionValue.MailArchivingModeType;
                    bool mailCheckInSettingsDlgResult = false;


                    string subject = mailItem.Subject;
                    ArchivingMsgItemByIDFromMAPIFolderTask archiveMsgItemByEntryIDTask = null;
                    ITask archivingMailTask = null;
                    List<ITask> attachmentArchivingTasks = new List<ITask>();

                    if (mailArchivingModeType == MailArchivingModeType.ArchiveMailRuleBased)
                    {
                        DispatcherHelper.CheckInvokeOnUI(new Action(
                        () =>
                        {
                            // The dialog returns false when it is closed without choosing a
                            // button; then no tasks are built for this mail, and the item is still
                            // released in the finally.
                            mailCheckInSettingsDlgResult = this.ShowMailArchivingSettingsQueryDialog(subject, ref mailArchivingModeType);
                        }));
                    }
                    else
                    {
                        mailCheckInSettingsDlgResult = true;
                    }

                    if (mailCheckInSettingsDlgResult)
                    {
                        DispatcherHelper.CheckInvokeOnUI(new Action(
                        () =>
                        {
                            try
                            {
                                // How the mode maps to tasks: ArchiveMailOnly gives a mail task
                                // with the flag true and no attachment tasks.
                                // StoreEmailAndAttachmentsTogether, and ArchiveMailRuleBased when
                                // it survives the dialog, give a mail task with the flag false.
                                // StoreEmailAndAttachmentsSeparately gives a mail task with the
                                // flag true plus attachment tasks. StoreOnlyAttachments gives
                                // attachment tasks only.
                                if (mailArchivingModeType != MailArchivingModeType.StoreOnlyAttachments)
                                {
                                    // True for the two modes in which attachments are not kept
                                    // inside the archived mail.
                                    bool mailAndMailAttachmentAreArchivedSeperatly = (mailArchivingModeType == MailArchivingModeType.ArchiveMailOnly || mailArchivingModeType == MailArchivingModeType.StoreEmailAndAttachmentsSeparately);
                                    archiveMsgItemByEntryIDTask = new ArchivingMsgItemByIDFromMAPIFolderTask(mailItem.EntryID, this.FolderIdToAddSystemEntriesTo, mailAndMailAttachmentAreArchivedSeperatly, this.BusinessLayer);
                                    archiveMsgItemByEntryIDTask.Name = string.Format(Messages.AddFileToArchive, fileName);
                                    archiveMsgItemByEntryIDTask.ParentTask = parentTask;
                                    archivingTasks.Add(archiveMsgItemByEntryIDTask);
                                    archivingMailTask = archiveMsgItemByEntryIDTask;

                                    #region Create destination mail structure
                                    //Add reference of archived mail on OBSALIN (if archiving mail into multiple folders is active)
                                    if (this.DestinationSubFoldersForArchivedFileReferences != null && this.DestinationSubFoldersForArchivedFileReferences.Count > 0)
                                    {
                                        CreateArchiveEntryReferenceTask createArchiveEntryReferencTask = new CreateArchiveEntryReferenceTask(this.FolderIdToAddSystemEntriesTo, this.DestinationSubFoldersForArchivedFileReferences, null, this.BusinessLayer);
                                        createArchiveEntryReferencTask.Name = string.Format(Messages.CreatingReferenceToMail_X, mailItem.Subject);
                                        createArchiveEntryReferencTask.ParentTask = archiveMsgItemByEntryIDTask;
                                        archivingTasks.Add(createArchiveEntryReferencTask);
                                    }
                                    #endregion Create destination mail structure
                                }

                                //Save attachments
                                if (mailArchivingModeType == MailArchivingModeType.StoreEmailAndAttachmentsSeparately || mailArchivingModeType == MailArchivingModeType.StoreOnlyAttachments)
                                {
                                    // Outlook collections are 1-based, so the loop runs from 1
                                    // through Count inclusive.
                                    if (mailItem.Attachments != null)
                                    {
                                        for (int i = 1; i <= mailItem.Attachments.Count; i++)
                                        {
                                            Attachment mailAttachment = null;
                                            try
                                            {
                                                mailAttachment = mailItem.Attachments[i];
                                                // Reads the MAPI property the code calls contentID;
                                                // when the HTML body contains that value the
                                                // attachment is treated as already part of the body
                                                // and gets no separate task.
                                                string contentID = mailAttachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                                                bool mailBodyAlreadyContainsAttachment = !string.IsNullOrEmpty(contentID) && !string.IsNullOrEmpty(mailItem.HTMLBody) && mailItem.HTMLBody.Contains(contentID);

                                                if (!mailBodyAlreadyContainsAttachment)
                                                {
                                                    // The attachment task later finds the attachment
                                                    // again through the mail entry id and this index,
                                                    // not through the COM object, which is released at
                                                    // the end of each loop pass.
                                                    int index = mailAttachment.Index;
                                                    string displayName = mailAttachment.DisplayName;

                                                    if (!this.IsFileAllowedByFolderAndDocumentsByTypeFilter(displayName))
                                                    {
                                                        LoggingExtensions.LogInfo(this, $"Archiving of attachment '{displayName}' in mail '{mailItem.Subject}' is not allowed by folder and documents by type filter.", null);
                                                        // continue inside the try still runs the finally, so
                                                        // a filtered attachment is released as well.
                                                        continue;
                                                    }

                                                    // Attachment tasks are children of parentTask, not
                                                    // of the mail task, so they do not depend on the
                                                    // mail being archived.
                                                    ArchiveMailAttachmentByUsingOtlkAttachmentMetaDataTask archiveMailAttachmentTask = new ArchiveMailAttachmentByUsingOtlkAttachmentMetaDataTask(this.FolderIdToAddSystemEntriesTo, mailItem.EntryID, index, displayName, this.BusinessLayer);
                                                    archiveMailAttachmentTask.ParentTask = parentTask;
                                                    archiveMailAttachmentTask.Name = string.Format(Messages.AddFileToArchive, displayName);

                                                    archivingTasks.Add(archiveMailAttachmentTask);
                                                    attachmentArchivingTasks.Add(archiveMailAttachmentTask);

                                                    #region Create destination mail attachment structure
                                                    //Add reference of archived mail attachment on OBSALIN (if archiving mail into multiple folders is active)
                                                    if (this.DestinationSubFoldersForArchivedFileReferences != null && this.DestinationSubFoldersForArchivedFileReferences.Count > 0)
                                                    {
                                                        CreateArchiveEntryReferenceTask createArchiveEntryReferencTask = new CreateArchiveEntryReferenceTask(this.FolderIdToAddSystemEntriesTo, this.DestinationSubFoldersForArchivedFileReferences, null, this.BusinessLayer);
                                                        createArchiveEntryReferencTask.Name = string.Format(Messages.CreatingReferenceToMailAttachmentX, displayName);
                                                        createArchiveEntryReferencTask.ParentTask = archiveMailAttachmentTask;
                                                        archivingTasks.Add(createArchiveEntryReferencTask);
                                                    }
                                                    #endregion Create destination mail attachment structure
                                                }
                                            }
                                            finally
                                            {
                                                // Each attachment RCW is released at once, so the
                                                // loop does not keep COM references for the whole
                                                // collection.
                                                if (mailAttachment != null)
                                                    ComHelper.Release(mailAttachment);
                                            }
                                        }
                                        ComHelper.Release(mailItem.Attachments);
                                    }
                                }

                                // The link task is parented to parentTask as well; it receives the
                                // mail task and the attachment tasks as arguments instead of
                                // hanging below them.
                                if (archivingMailTask != null && attachmentArchivingTasks.Count > 0)
                                {
                                    DispatcherHelper.CheckInvokeOnUI(new Action(
                                    () =>
                                    {
                                        try
                                        {
                                            CreateArchiveEntryLinkTask createArchiveEntryLinkTask = new CreateArchiveEntryLinkTask(archivingMailTask, attachmentArchivingTasks, this.BusinessLayer);
                                            createArchiveEntryLinkTask.Name = string.Format("{0}...", Messages.LinkMailWithAttachments);
                                            createArchiveEntryLinkTask.ParentTask = parentTask;

                                            archivingTasks.Add(createArchiveEntryLinkTask);
                                        }
                                        catch (Exception ex)
                                        {
                                            this.LogError("An unexpected error has occured.", ex);
                                        }
                                    }));
                                }

                                //Market mail as archived?
                                if ((this.ActionsToExecuteAfterArchivingMail & ActionsOnArchivedMail.MarkMailAsArchived) != 0)
                                {
                                    MarkMailAsArchivedTask markMailAsArchivedTask = new MarkMailAsArchivedTask(mailItem.EntryID, this.BusinessLayer);
                                    markMailAsArchivedTask.ParentTask = archiveMsgItemByEntryIDTask;
                                    // Named with Messages.RenameEmail and the validated subject,
                                    // matching how the mark task is shown in the task list.
                                    markMailAsArchivedTask.Name = string.Format(Messages.RenameEmail, fileName);
                                    archivingTasks.Add(markMailAsArchivedTask);
                                }

                                //Delete archived mail?
                                if ((this.ActionsToExecuteAfterArchivingMail & ActionsOnArchivedMail.DeleteAfterArchiving) != 0)
                                {
                                    DeleteMailInOutlookTask deleteMailInOutlookTask = new DeleteMailInOutlookTask(mailItem.EntryID, this.BusinessLayer);
                                    deleteMailInOutlookTask.ParentTask = archiveMsgItemByEntryIDTask;
                                    deleteMailInOutlookTask.Name = string.Format(Messages.DeletingMailXInOutlook, fileName);
                                    archivingTasks.Add(deleteMailInOutlookTask);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Tasks added before the failure stay in the result, so a partial
                                // list can be returned.
                                this.LogError("While creating archiving task for msg item an error has occured.", ex);
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    this.LogError("While creating archiving task for mail an error has occured.", ex);
                }
                finally
                {
                    // mailItem is the same object cast to MailItem, so releasing otlkItem is the
                    // only release needed.
                    if (otlkItem != null)
                    {
                        ComHelper.Release(otlkItem);
                    }
                }
            }

            return archivingTasks;
        }
        /// <summary>
        /// Each metadata item takes one of three routes. An entry id means an Outlook item and wins
        /// over any file path. A ".msg" path means a mail file. Any other path means a plain file.
        /// Results are appended in input order and null tasks are dropped. Exceptions thrown by
        /// CreateArchivingTasksForMailFile are not caught here.
        /// </summary>
        protected virtual ObservableCollection<ITask> CreateArchivingTasksFor(IEnumerable<DataToProcessByTaskMetaData> taskMetaDataList)
        {
            ObservableCollection<ITask> tasks = new ObservableCollection<ITask>();

            if (taskMetaDataList != null)
            {
                foreach (DataToProcessByTaskMetaData taskMetaData in taskMetaDataList)
                {
                    // Null entries are skipped silently.
                    if (taskMetaData == null) continue;

                    string filePathToMail = taskMetaData.Properties[PropertyKeys.FILE_PATH] as string;
                    string mailEntryId = taskMetaData.Properties[PropertyKeys.MAIL_ENTRY_ID] as string;

                    // Entry ids take priority: when LoadMetaDataOfDataToArchiveFrom stored both a
                    // temporary file and an id, the id wins and the temporary file is not
                    // archived.
                    if (!string.IsNullOrEmpty(mailEntryId))
                    {
                        CreateArchiveFolderInArchiveTask createDestinationSubFolderTask = null;
                        // A new subfolder task is created for each entry-id item, so dropping
                        // three mails with a subfolder structure set gives three
                        // subfolder-creation tasks, each parenting its own mail's tasks.
                        if (this.DestinationSubFolderStructure != null && this.DestinationSubFolderStructure.Count > 0)
                        {
                            DispatcherHelper.CheckInvokeOnUI(new Action(
                            () =>
                            {
                                try
                                {
                                    createDestinationSubFolderTask = new CreateArchiveFolderInArchiveTask(this.FolderIdToAddSystemEntriesTo, this.DestinationSubFolderStructure, this.BusinessLayer);
                                    createDestinationSubFolderTask.Name = Messages.CreatingSubFoldersAsDestinationForArchivedMails;
                                    tasks.Add(createDestinationSubFolderTask);
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("An unexpected error has occured while archiving mail.", ex);
                                }
                            }));
                        }

                        // createDestinationSubFolderTask may be null (no structure, or constructor
                        // failure); the entry-id tasks then have no parent.
                        ObservableCollection<ITask> mailArchivingTasksCreatedByEntryId = this.CreateArchivingTasksForEntryId(mailEntryId, createDestinationSubFolderTask);
                        if (mailArchivingTasksCreatedByEntryId != null)
                        {
                            foreach (ITask task in mailArchivingTasksCreatedByEntryId)
                            {
                                if (task != null)
                                    tasks.Add(task);
                            }
                        }
                    }
                    else
                    {
                        string extension = Path.GetExtension(filePathToMail);
                        // The comparison ignores case, so "Invoice.MSG" also goes to the mail-file
                        // path.
                        if (string.Equals(extension, ".msg", StringComparison.InvariantCultureIgnoreCase))
                        {
                            ObservableCollection<ITask> mailArchivingTasksCreatedBySuppliedMsgFile = this.CreateArchivingTasksForMailFile(filePathToMail);
                            if (mailArchivingTasksCreatedBySuppliedMsgFile != null)
                            {
                                foreach (ITask task in mailArchivingTasksCreatedBySuppliedMsgFile)
                                {
                                    if (task != null)
                                        tasks.Add(task);
                                }
                            }
                        }
                        else
                        {
                            //Archive regular file, just to be able to add original non msg files to archive folder too.
                            DispatcherHelper.CheckInvokeOnUI(new Action(
                            () =>
                            {
                                try
                                {
                                    // Create archive task for regular file
                                    AddFileSystemEntryToArchiveTask archivingTask = new AddFileSystemEntryToArchiveTask(filePathToMail, this.FolderIdToAddSystemEntriesTo, this.BusinessLayer.OptionsServices.OptionValue.DefaultStructureDocMask.id, this.BusinessLayer.OptionsServices.OptionValue.DefaultDocumentDocMask.id, this.BusinessLayer);
                                    string name = taskMetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] as string;
                                    archivingTask.Name = string.Format(Messages.AddFileToArchive, name);
                                    archivingTask.MetaData = taskMetaData;
                                    tasks.Add(archivingTask);
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("An unexpected error has occured.", ex);
                                }
                            }));
                        }
                    }
                }
            }

            return tasks;
        }
        /// <summary>
        /// Looks up the folder through the Outlook session and hands it to the recursive
        /// CreateArchivingTasksForMapiFolder, with an optional subfolder-creation task placed first
        /// as the root parent. Errors after the argument check are logged, and the tasks built so
        /// far are returned.
        /// </summary>
        protected virtual ObservableCollection<ITask> CreateArchivingTasksForMapiFolderEntryId(string mapiFolderEntryID)
        {
            if (string.IsNullOrEmpty(mapiFolderEntryID))
            {
                // Convert sends an empty string here, and this exception is then logged there; a
                // non-empty id that Outlook cannot resolve is logged by the catch below instead.
                throw new ArgumentException("Creating tasks for archiving mails from given mapi folder failed. Given mapi folder entry id is null or empty.");
            }

            ObservableCollection<ITask> tasks = new ObservableCollection<ITask>();
            Microsoft.Office.Interop.Outlook.NameSpace olNs = null;
            Microsoft.Office.Interop.Outlook.MAPIFolder folderToArchiveFrom = null;
            try
            {
                olNs = this.BusinessLayer.DataBase.OutlookApp.Session;
                folderToArchiveFrom = olNs.GetFolderFromID(mapiFolderEntryID);
                if (folderToArchiveFrom != null)
                {
                    CreateArchiveFolderInArchiveTask createDestinationSubFolderTask = null;
                    if (this.DestinationSubFolderStructure != null && this.DestinationSubFolderStructure.Count > 0)
                    {
                        DispatcherHelper.CheckInvokeOnUI(new Action(
                        () =>
                        {
                            try
                            {
                                createDestinationSubFolderTask = new CreateArchiveFolderInArchiveTask(this.FolderIdToAddSystemEntriesTo, this.DestinationSubFolderStructure, this.BusinessLayer);
                                createDestinationSubFolderTask.Name = Messages.CreatingSubFoldersAsDestinationForArchivedMails;
                                tasks.Add(createDestinationSubFolderTask);
                            }
                            catch (Exception ex)
                            {
                                this.LogError("An unexpected error has occured while archiving mail.", ex);
                            }
                        }));
                    }

                    // Starts the recursion: the folder tree below becomes a tree of archive-folder
                    // tasks hanging under the optional subfolder task.
                    ObservableCollection<ITask> mailArchivingTasksCreatedBySuppliedMapiFolder = this.CreateArchivingTasksForMapiFolder(folderToArchiveFrom, createDestinationSubFolderTask);
                    if (mailArchivingTasksCreatedBySuppliedMapiFolder != null)
                    {
                        foreach (ITask task in mailArchivingTasksCreatedBySuppliedMapiFolder)
                        {
                            if (task != null)
                                tasks.Add(task);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("While creating tasks to archive mails from given mapi folder an error has occured.", ex);
            }
            finally
            {
                if (folderToArchiveFrom != null)
                    ComHelper.Release(folderToArchiveFrom);

                if (olNs != null)
                    ComHelper.Release(olNs);
            }

            return tasks;
        }
        /// <summary>
        /// Depth-first walk. For the given folder a folder-creation task named after the Outlook
        /// folder is added under parentTask. Next each subfolder is processed recursively with that
        /// task as parent, and last each item of the folder goes through
        /// CreateArchivingTasksForEntryId. Example: Inbox with one mail and a subfolder Projects
        /// with two mails gives [Inbox folder task, Projects folder task, Projects mail tasks…,
        /// Inbox mail tasks…].
        /// </summary>
        protected virtual ObservableCollection<ITask> CreateArchivingTasksForMapiFolder(Microsoft.Office.Interop.Outlook.MAPIFolder mapiFolderToArchive, ITask parentTask)
        {
            ObservableCollection<ITask> archivingMailTasks = new ObservableCollection<ITask>();
            CreateArchiveFolderInArchiveTask createArchiveFolderForRootMAPIFolderTask = null;

            if (mapiFolderToArchive != null)
            {
                DispatcherHelper.CheckInvokeOnUI(new Action(
                () =>
                {
                    // Unlike the similar blocks elsewhere, this action has no try/catch of its
                    // own.
                    createArchiveFolderForRootMAPIFolderTask = new CreateArchiveFolderInArchiveTask(this.FolderIdToAddSystemEntriesTo, mapiFolderToArchive.Name, this.BusinessLayer);
                    createArchiveFolderForRootMAPIFolderTask.Name = string.Format(Messages.CreatingSpecifiedArchiveFolderXInArchive, mapiFolderToArchive.Name);
                    createArchiveFolderForRootMAPIFolderTask.ParentTask = parentTask;
                    archivingMailTasks.Add(createArchiveFolderForRootMAPIFolderTask);
                }));

                Microsoft.Office.Interop.Outlook.Folders subFolders = null;
                Microsoft.Office.Interop.Outlook.MAPIFolder entry = null;
                try
                {
                    subFolders = mapiFolderToArchive.Folders;
                    // Outlook Folders collections are 1-based.
                    for (int i = 1; i <= subFolders.Count; i++)
                    {
                        try
                        {
                            entry = subFolders[i];

                            ObservableCollection<ITask> entryMailArchivingTasks = this.CreateArchivingTasksForMapiFolder(entry, createArchiveFolderForRootMAPIFolderTask);
                            if (entryMailArchivingTasks != null)
                            {
                                foreach (ITask mailEntryArchivingTask in entryMailArchivingTasks)
                                {
                                    archivingMailTasks.Add(mailEntryArchivingTask);
                                }
                            }
                        }
                        finally
                        {
                            if (entry != null)
                            {
                                ComHelper.Release(entry);
                                // Reset after release so the finally does not release the same
                                // folder again if fetching the next subfolder throws.
                                entry = null;
                            }
                        }
                    }
                }
                finally
                {
                    if (subFolders != null)
                    {
                        ComHelper.Release(subFolders);
                    }
                }

                // Checked once per folder: when ".msg" is blocked, folder tasks are still created
                // for this folder and its subfolders, but no item tasks.
                bool msgFilesAreAllowedByFilter = this.IsFileAllowedByFolderAndDocumentsByTypeFilter(".msg");
                if (msgFilesAreAllowedByFilter)
                {
                    Microsoft.Office.Interop.Outlook.Items entries = null;
                    try
                    {
                        entries = mapiFolderToArchive.Items;
                        for (int i = 1; i <= entries.Count; i++)
                        {
                            dynamic otlkItem = null;
                            try
                            {
                                otlkItem = mapiFolderToArchive.Items[i];

                                try
                                {
                                    // Each item goes through the same per-mail logic, including
                                    // the mode dialog when the mode is rule-based. If the user
                                    // ticks the verification box, the option is overwritten, so
                                    // later items in the folder read the new mode and are not
                                    // asked again. Exceptions from one item are swallowed by the
                                    // empty catch below, so the remaining items are still
                                    // processed.
                                    ObservableCollection<ITask> entrysMailArchivingTasks = this.CreateArchivingTasksForEntryId(otlkItem.EntryID, createArchiveFolderForRootMAPIFolderTask);
                                    if (entrysMailArchivingTasks != null)
                                    {
                                        foreach (ITask mailEntryArchivingTask in entrysMailArchivingTasks)
                                        {
                                            if (mailEntryArchivingTask != null)
                                                archivingMailTasks.Add(mailEntryArchivingTask);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            finally
                            {
                                if (otlkItem != null)
                                {
                                    // Each folder item is released after its tasks are built; the
                                    // tasks keep only entry ids.
                                    ComHelper.Release(otlkItem);
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (entries != null)
                        {
                            ComHelper.Release(entries);
                        }
                    }
                }
                else
                {
                    // Only logged; the folder tasks built above are still returned.
                    LoggingExtensions.LogInfo(this, "Msg files are not allowed by documents and folders filter by type service.", null);
                }
            }

            return archivingMailTasks;
        }

        /// <summary>
        /// Shows a modal dialog with four command buttons and maps the chosen button id to a mode:
        /// 1 ArchiveMailOnly, 2 StoreEmailAndAttachmentsTogether, 3
        /// StoreEmailAndAttachmentsSeparately, 4 StoreOnlyAttachments, and any other id
        /// ArchiveMailRuleBased. It returns true only when a button was chosen; closing without a
        /// button or an exception returns false and leaves the ref value unchanged.
        /// </summary>
        protected virtual bool ShowMailArchivingSettingsQueryDialog(string subjectOfMail, ref MailArchivingModeType mailArchivingTypeMode)
        {
            bool result = false;

            try
            {
                TaskOptionsWindow dlgMailArchivingSettingsQuery = new TaskOptionsWindow();

                // Registration with the window state manager happens only when it exists and is
                // initialized; the dialog is shown either way.
                if (this.BusinessLayer != null && this.BusinessLayer.WindowStateManager != null && this.BusinessLayer.WindowStateManager.IsInitialized)
                {
                    this.BusinessLayer.WindowStateManager.Register(dlgMailArchivingSettingsQuery);
                }

                dlgMailArchivingSettingsQuery.BusinessLayer = this._businessLayer;
                dlgMailArchivingSettingsQuery.WindowTitle = Messages.StorageSettings;
                dlgMailArchivingSettingsQuery.MainIconType = DialogIconType.Question;
                dlgMailArchivingSettingsQuery.MainInstruction = Messages.ArchiveMail;
                dlgMailArchivingSettingsQuery.MainInstructionDetails = string.Format(Messages.HowShouldMailBeArchived, subjectOfMail);
                dlgMailArchivingSettingsQuery.ShowVerification = true;
                dlgMailArchivingSettingsQuery.VerificationHeader = Messages.SaveAndDontShowDialogAgain;
                dlgMailArchivingSettingsQuery.VerificationDetails = Messages.YouCanActivateThisDialogInConfiguration;

                // Custom buttons
                ImageSource cmdStoreOnlyMailImageSource = StaticData.Images.CmdStoreOnlyMail32;
                dlgMailArchivingSettingsQuery.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.ArchiveOnlyMail, Messages.MailWillBeArchivedWithoutAttachments, cmdStoreOnlyMailImageSource));

                ImageSource cmdStoreEmailAndAttachmentsTogetherImageSource = StaticData.Images.CmdStoreEmailAndAttachmentsTogether32;
                dlgMailArchivingSettingsQuery.CommandButtons.Add(new TaskOptionsWindowButton(2, Messages.StoreEmailAndAttachmentsTogether, Messages.EmailWillBeTogetherWithTheirAttachmentsCheckedIntoArchive, cmdStoreEmailAndAttachmentsTogetherImageSource));

                ImageSource cmdStoreEmailAndAttachmentsSeparatelyImageSource = StaticData.Images.CmdStoreEmailAndAttachmentsSeparately32;
                dlgMailArchivingSettingsQuery.CommandButtons.Add(new TaskOptionsWindowButton(3, Messages.StoreEmailAndAttachmentsSeparately, Messages.SeparateStorageOfEmailAndAttachmentInSameFolder, cmdStoreEmailAndAttachmentsSeparatelyImageSource));

                ImageSource cmdStoreOnlyAttachmentsImageSource = StaticData.Images.CmdStoreOnlyAttachments32;
                dlgMailArchivingSettingsQuery.CommandButtons.Add(new TaskOptionsWindowButton(4, Messages.ArchiveOnlyMailAttachments, Messages.OnlyMailAttachmentsWillBeArchived, cmdStoreOnlyAttachmentsImageSource));

                // The owner is set before ShowDialog so the modal dialog is tied to the
                // application window.
                Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(dlgMailArchivingSettingsQuery);
                dlgMailArchivingSettingsQuery.ShowDialog();

                // A null CommandButton means the dialog was closed without a choice, which callers
                // treat as cancel.
                if (dlgMailArchivingSettingsQuery.Result.CommandButton != null)
                {
                    result = true;

                    if (dlgMailArchivingSettingsQuery.Result.CommandButton.Id == 1)
                    {
                        mailArchivingTypeMode = MailArchivingModeType.ArchiveMailOnly;
                    }
                    else if (dlgMailArchivingSettingsQuery.Result.CommandButton.Id == 2)
                    {
                        mailArchivingTypeMode = MailArchivingModeType.StoreEmailAndAttachmentsTogether;
                    }
                    else if (dlgMailArchivingSettingsQuery.Result.CommandButton.Id == 3)
                    {
                        mailArchivingTypeMode = MailArchivingModeType.StoreEmailAndAttachmentsSeparately;
                    }
                    else if (dlgMailArchivingSettingsQuery.Result.CommandButton.Id == 4)
                    {
                        mailArchivingTypeMode = MailArchivingModeType.StoreOnlyAttachments;
                    }
                    else
                    {
                        // An unknown id leaves the mode rule-based. PrepareMailForArchiving then
                        // keeps all attachments inside the mail, and
                        // CreateArchivingTasksForEntryId makes a mail task with the flag false.
                        mailArchivingTypeMode = MailArchivingModeType.ArchiveMailRuleBased;
                    }

                    // Saving a non-rule-based mode here means later calls read that mode and no
                    // longer show the dialog; an unknown button id would save ArchiveMailRuleBased
                    // itself.
                    if (dlgMailArchivingSettingsQuery.Result.IsVerified && this._businessLayer != null && this._businessLayer.OptionsServices != null)
                    {
                        this._businessLayer.OptionsServices.OptionValue.MailArchivingModeType = mailArchivingTypeMode;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("While showing mail archiving settings dialog an error has occured.", ex);
            }

            return result;
        }
        /// <summary>
        /// Copies the .msg into Outlook with CreateItemFromTemplate, changes the attachments
        /// according to the archiving mode, saves the result as a new Unicode .msg in the temporary
        /// directory and returns metadata for it plus one entry per extracted attachment. The
        /// temporary Outlook item is deleted and released in the finally. If Outlook is missing or
        /// the file is not a mail item, metadata pointing at the original file is returned instead.
        /// It returns null for a missing or filtered file or a cancelled dialog.
        /// </summary>
        protected virtual MailDataToProcessByTaskMetaData PrepareMailForArchiving(string filePathToMail)
        {
            bool filePathHasExtensionMsg = !string.IsNullOrEmpty(filePathToMail) && System.IO.File.Exists(filePathToMail) && string.Equals(System.IO.Path.GetExtension(filePathToMail), ".msg", StringComparison.InvariantCultureIgnoreCase);
            // Decides between real preparation through Outlook and the untouched-file fallback at
            // the end.
            bool otlkApplicationIsAvailable = this.DataBase?.OutlookApp != null;
            MailDataToProcessByTaskMetaData mailMetaData = null;

            LoggingExtensions.LogDebug(this, "Preparing mail for archiving...", null);
            LoggingExtensions.LogDebug(this, "Exists msg file: " + filePathHasExtensionMsg, null);
            LoggingExtensions.LogDebug(this, "Exists reference to outlook application: " + otlkApplicationIsAvailable, null);

            if (!filePathHasExtensionMsg)
            {
                LoggingExtensions.LogDebug(this, "Preparing and loading metadata of mail which should be archived was not possible. Msg file does not exist.", null);
                // A null result makes CreateArchivingTasksForMailFile skip all file tasks.
                return null;
            }
            else if (!this.IsFileAllowedByFolderAndDocumentsByTypeFilter(filePathToMail))
            {
                LoggingExtensions.LogInfo(this, "Preparing and loading metadata of mail which should be archived was not possible. Msg file type is not allowed.", null);
                return null;
            }

            // Set to true only after a MailItem is confirmed, so an exception before that point
            // still leads to the fallback below.
            bool loadedItemIsOutlookMail = false;
            if (otlkApplicationIsAvailable)
            {
                dynamic otlkItem = null;

                LoggingExtensions.LogDebug(this, "File path to msg file: " + filePathToMail, null);

                MAPIFolder defaultDraftsFolder = null;
                try
                {
                    LoggingExtensions.LogDebug(this, "Loading msg item into outlook...", null);
                    defaultDraftsFolder = this.DataBase.OutlookApp.Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts) as Folder;
                    // The drafts folder is passed as the target folder of the new item; the source
                    // file on disk is never changed, all edits apply to this item and are saved to
                    // a new path.
                    otlkItem = this.DataBase.OutlookApp.CreateItemFromTemplate(filePathToMail, defaultDraftsFolder);

                    MailItem mailItem = otlkItem as MailItem;
                    if (mailItem == null)
                    {
                        LoggingExtensions.LogDebug(this, "Loaded item in outlook is not a mail item.", null);
                    }
                    else
                    {
                        MailItem mail = otlkItem as MailItem;
                        // Set before the mode dialog, so a cancelled dialog leaves mailMetaData
                        // null and also blocks the fallback: the mail is not archived at all.
                        loadedItemIsOutlookMail = true;
                        LoggingExtensions.LogDebug(this, "Loading mail into outlook done successfully...", null);

                        MailArchivingModeType mailArchivingModeType = this.BusinessLayer.OptionsServices.OptionValue.MailArchivingModeType;
                        bool mailCheckInSettingsDlgResult = false;
                        // Only used as the text shown in the dialog, not as a file name.
                        string fileName = Path.GetFileNameWithoutExtension(filePathToMail);
                        if (mailArchivingModeType == MailArchivingModeType.ArchiveMailRuleBased)
                        {
                            DispatcherHelper.CheckInvokeOnUI(new Action(
                            () =>
                            {
                                mailCheckInSettingsDlgResult = this.ShowMailArchivingSettingsQueryDialog(fileName, ref mailArchivingModeType);
                            }));
                        }
                        else
                        {
                            mailCheckInSettingsDlgResult = true;
                        }

                        if (mailCheckInSettingsDlgResult)
                        {
                            List<DataToProcessByTaskMetaData> metaDataListOfAttachments = new List<DataToProcessByTaskMetaData>();

                            // Only three modes change the item; StoreEmailAndAttachmentsTogether
                            // and a rule-based result hit no case and the mail is saved with all
                            // its attachments.
                            switch (mailArchivingModeType)
                            {
                                case MailArchivingModeType.ArchiveMailOnly:
                                    LoggingExtensions.LogDebug(this, "Preparing mail for archiving without attachments..", null);
                                    if (mail.Attachments != null && mail.Attachments.Count > 0)
                                    {
                                        Attachments attachmentCollection = null;
                                        try
                                        {
                                            attachmentCollection = mail.Attachments;
                                            if (attachmentCollection != null && attachmentCollection.Count > 0)
                                            {
                                                // Runs backwards because deleting from a 1-based
                                                // collection renumbers the later entries: with three
                                                // attachments, deleting index 1 first would move the
                                                // old index 2 to 1 and one attachment would be
                                                // skipped.
                                                for (int i = attachmentCollection.Count; i > 0; i--)
                                                {
                                                    Attachment attachment = attachmentCollection[i];
                                                    try
                                                    {
                                                        // Attachments whose contentID appears in the HTML
                                                        // body are kept, so inline content stays in the
                                                        // archived mail; only the others are deleted.
                                                        string contentID = attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                                                        bool mailBodyAlreadyContainsAttachment = !string.IsNullOrEmpty(contentID) && !string.IsNullOrEmpty(mail.HTMLBody) && mail.HTMLBody.Contains(contentID);

                                                        if (!mailBodyAlreadyContainsAttachment)
                                                            attachment.Delete();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        LoggingExtensions.LogError(this, "While removing an attachment from mail an error has occured.", ex);
                                                    }
                                                    finally
                                                    {
                                                        if (attachment != null)
                                                        {
                                                            ComHelper.Release(attachment);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (attachmentCollection != null)
                                            {
                                                ComHelper.Release(attachmentCollection);
                                            }
                                        }
                                    }
                                    LoggingExtensions.LogDebug(this, "Attachments removed from mail...", null);
                                    break;
                                case MailArchivingModeType.StoreEmailAndAttachmentsSeparately:
                                case MailArchivingModeType.StoreOnlyAttachments:
                                    LoggingExtensions.LogDebug(this, "Preparing mail attachments for archiving mail without attachments or with attachments but separately...", null);
                                    if (mail.Attachments != null && mail.Attachments.Count > 0)
                                    {
                                        List<Microsoft.Office.Interop.Outlook.Attachment> attachmentsToDeleteFromMail = new List<Microsoft.Office.Interop.Outlook.Attachment>();
                                        // Both option flags are read once per mail and change only
                                        // the display name of each attachment, not the saved file
                                        // name.
                                        bool appendDateTimeStringToMailAttachments = (bool)this.BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.MailDateAppendString);
                                        bool frontAddMailAttachmentIndicator = (bool)this.BusinessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.MailAddArchiveIndicatorBeforeSubject);

                                        // Attachments are only collected here and deleted after
                                        // the loop, so the collection is not changed while it is
                                        // being enumerated.
                                        foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in mail.Attachments)
                                        {
                                            try
                                            {
                                                string contentID = attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                                                bool mailBodyAlreadyContainsAttachment = !string.IsNullOrEmpty(contentID) && !string.IsNullOrEmpty(mail.HTMLBody) && mail.HTMLBody.Contains(contentID);

                                                if (!mailBodyAlreadyContainsAttachment)
                                                {
                                                    // An attachment blocked by the filter is neither
                                                    // saved nor deleted, so it stays inside the archived
                                                    // mail.
                                                    if (!this.IsFileAllowedByFolderAndDocumentsByTypeFilter(attachment.FileName))
                                                    {
                                                        continue;
                                                    }

                                                    string shortNameOfAttachment = Path.GetFileNameWithoutExtension(attachment.FileName);
                                                    string extOfAttachment = Path.GetExtension(attachment.FileName);

                                                    shortNameOfAttachment = this.CleanShortName(shortNameOfAttachment);
                                                    // The temporary path is built from the cleaned name
                                                    // and the original extension inside the application
                                                    // temp directory.
                                                    string destinationAttachmentPath = this.BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(this.DataBase.ApplicationTempFilesDirectory, shortNameOfAttachment, extOfAttachment);
                                                    // The file is saved before the name prefixes below
                                                    // are applied, so the prefixes change only
                                                    // FILENAME_WITHOUT_EXTENSION. Example: subject
                                                    // "Offer", attachment "plan.pdf", both options on:
                                                    // the file keeps the name built from "plan", and the
                                                    // name becomes "[A] Offer_plan".
                                                    attachment.SaveAsFile(destinationAttachmentPath);

                                                    if (appendDateTimeStringToMailAttachments)
                                                    {
                                                        shortNameOfAttachment = string.Format("{0}_{1}", mail.Subject, shortNameOfAttachment);
                                                    }

                                                    if (frontAddMailAttachmentIndicator)
                                                    {
                                                        shortNameOfAttachment = string.Format("{0} {1}", "[A]", shortNameOfAttachment);
                                                    }

                                                    DataToProcessByTaskMetaData taskMetaDataForFile = new DataToProcessByTaskMetaData();
                                                    taskMetaDataForFile.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] = shortNameOfAttachment;
                                                    taskMetaDataForFile.Properties[PropertyKeys.FILE_PATH] = destinationAttachmentPath;

                                                    metaDataListOfAttachments.Add(taskMetaDataForFile);
                                                    // Queued for deletion so the saved mail no longer
                                                    // holds attachments that are archived separately.
                                                    attachmentsToDeleteFromMail.Add(attachment);
                                                    LoggingExtensions.LogDebug(this, string.Format("Attachment '{0}' prepared for archiving...", attachment.FileName), null);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // An attachment that fails to save is not queued for
                                                // deletion, so it stays in the mail rather than
                                                // being lost.
                                                LoggingExtensions.LogError(this, "While saving a mail attachment in temporary folder an error has occured.", ex);
                                            }
                                        }

                                        if (attachmentsToDeleteFromMail.Count > 0)
                                        {
                                            foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in attachmentsToDeleteFromMail)
                                            {
                                                try
                                                {
                                                    attachment.Delete();
                                                    ComHelper.Release(attachment);
                                                }
                                                catch (Exception ex)
                                                {
                                                    LoggingExtensions.LogError(this, "While removing a mail attachment an error has occured.", ex);
                                                }
                                            }
                                        }

                                        ComHelper.Release(mail.Attachments);
                                    }
                                    LoggingExtensions.LogDebug(this, "Preparing mail attachments done successfully...", null);
                                    break;
                            }

                            // The mail file name is the cleaned subject, made unique by
                            // VerifyDestinationPathForANewFile in the temporary directory.
                            string shortName = this.CleanShortName(mail.Subject);
                            string destinationPath = this.BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(this.DataBase.ApplicationTempFilesDirectory, shortName, ".msg");

                            LoggingExtensions.LogDebug(this, $"Saving prepared mail for archiving under following path: '{destinationPath}'", null);
                            // Saving to a new path is what produces the edited copy; the item
                            // itself is deleted in the finally.
                            mail.SaveAs(destinationPath, OlSaveAsType.olMSGUnicode);
                            LoggingExtensions.LogDebug(this, "Prepared mail saved...", null);

                            // The attachment list is empty for the modes that do not extract
                            // attachments.
                            mailMetaData = new MailDataToProcessByTaskMetaData(metaDataListOfAttachments);
                            // In StoreOnlyAttachments mode the edited mail is still written to
                            // disk, but without name and path in the metadata no mail task is
                            // created for it.
                            if (mailArchivingModeType != MailArchivingModeType.StoreOnlyAttachments)
                            {
                                mailMetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] = shortName;
                                mailMetaData.Properties[PropertyKeys.FILE_PATH] = destinationPath;
                            }
                        }

                        LoggingExtensions.LogDebug(this, $"Archiving preparations of email file '{filePathToMail}' completed successfully...", null);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged without rethrowing; mailMetaData may still be null, and
                    // whether the fallback runs depends on whether loadedItemIsOutlookMail was
                    // already set.
                    LoggingExtensions.LogError(this, $"Archiving preparations of email file '{filePathToMail}' failed.", ex);
                }
                finally
                {
                    if (otlkItem != null)
                    {
                        try
                        {
                            // The template item is deleted so it does not remain in the drafts
                            // folder; errors from Delete are ignored because the release after it
                            // must still happen.
                            otlkItem.Delete();
                        }
                        catch
                        {
                        }
                        ComHelper.FinalRelease(otlkItem);
                    }

                    if (defaultDraftsFolder != null)
                    {
                        ComHelper.FinalRelease(defaultDraftsFolder);
                    }
                }
            }

            if (!loadedItemIsOutlookMail)
            {
                // Fallback used when Outlook is unavailable, the file is not a mail item, or
                // loading failed before the item was confirmed: the original file is archived as
                // it is, with an empty attachment list.
                mailMetaData = this.CreateTaskMetaDataForFile(filePathToMail);
            }

            return mailMetaData;
        }

        protected virtual MailDataToProcessByTaskMetaData CreateTaskMetaDataForFile(string filePathToMail, string displayName = null)
        {
            // When displayName is given it supplies the name, and its extension is stripped too;
            // e.g. "Report.msg" becomes "Report".
            string shortName = Path.GetFileNameWithoutExtension(displayName ?? filePathToMail);
            MailDataToProcessByTaskMetaData taskMetaData = null;
            try
            {
                taskMetaData = new MailDataToProcessByTaskMetaData(new List<DataToProcessByTaskMetaData>());
                taskMetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] = shortName;
                taskMetaData.Properties[PropertyKeys.FILE_PATH] = filePathToMail;
            }
            catch (Exception ex)
            {
                LoggingExtensions.LogError(this, $"An error occured while creating mail data to process by task meta data for mail {shortName}:", ex);
            }

            return taskMetaData;
        }

        /// <summary>
        /// Loads meta data of the files to archive from the given data object.
        /// </summary>
        /// <param name="dataObject">Reference to DataObject.</param>
        /// <returns>List of meta data which hold <see cref="Obsalin.NETClient.Common.Helpers.PropertyKeys.FILENAME_WITHOUT_EXTENSION"/> and <see cref="Obsalin.NETClient.Common.Helpers.PropertyKeys.FILE_PATH"/> loaded from the given DataObject.</returns>
        protected virtual List<DataToProcessByTaskMetaData> LoadMetaDataOfDataToArchiveFrom(object dataObject)
        {
            // Result list; an entry is added only after its temporary file exists on disk.
            List<DataToProcessByTaskMetaData> itemsToArchive = new List<DataToProcessByTaskMetaData>();
            // only used for checking if item was saved temporary already

            ObservableCollection<string> filesAlreadyArchived = new ObservableCollection<string>();
            string[] groupDescriptorFileNames = null;
            string[] mailEntryIDsFileNames = null;
            string mailEntryIDsPropertyValue = null;
            MemoryStream[] fileContents = null;
            MemoryStream stream = null;

            if (dataObject != null)
            {
                try
                {
                    if (dataObject is IDataObject)
                    {
                        IDataObject dropedData = dataObject as IDataObject;
                        // The WinForms data object is adapted to the WPF interface so both
                        // branches can read the Outlook drag formats through WPFOutlookDataObject.
                        WPFOutlookDataObject outData = new WPFOutlookDataObject(new Obsalin.NETClient.Common.Helpers.DataObjectAdapter(dropedData));
                        groupDescriptorFileNames = (outData.GetData("FileGroupDescriptorW") as string[]);
                        fileContents = (outData.GetData("FileContents") as MemoryStream[]);
                        try
                        {
                            if (outData.GetDataPresent("Csv"))
                            {
                                stream = (outData.GetData("Csv") as MemoryStream);
                                // The "Csv" format is decoded as UTF-16 and treated as a
                                // comma-separated list of mail entry ids.
                                mailEntryIDsPropertyValue = Encoding.Unicode.GetString(stream.ToArray()); ;
                            }
                        }
                        finally
                        {
                            if (stream != null)
                                stream.Dispose();
                        }
                    }
                    else if (dataObject is System.Windows.IDataObject)
                    {
                        System.Windows.IDataObject droppedData = dataObject as System.Windows.IDataObject;
                        WPFOutlookDataObject outData = new WPFOutlookDataObject(droppedData);
                        groupDescriptorFileNames = (outData.GetData("FileGroupDescriptorW") as string[]);
                        fileContents = (outData.GetData("FileContents") as MemoryStream[]);
                        try
                        {
                            // In this branch the "Csv" format is read from the dropped object
                            // itself rather than from the wrapper.
                            if (droppedData.GetDataPresent("Csv"))
                            {
                                stream = droppedData.GetData("Csv") as MemoryStream;
                                mailEntryIDsPropertyValue = Encoding.Unicode.GetString(stream.ToArray()); ;
                            }
                        }
                        finally
                        {
                            if (stream != null)
                                stream.Dispose();
                        }
                    }

                    bool containsFileGroupDescriptors = groupDescriptorFileNames != null && groupDescriptorFileNames.Length > 0;
                    bool containsFileContents = fileContents != null && fileContents.Length > 0;

                    if (!string.IsNullOrEmpty(mailEntryIDsPropertyValue))
                    {
                        LoggingExtensions.LogDebug(this, "Entry ids found in drag and dropped data ...", null);
                        // Empty items are dropped by the split; ids are later paired with file
                        // descriptors by position. Example: "id1,id2" gives id1 to the first file
                        // and id2 to the second.
                        mailEntryIDsFileNames = mailEntryIDsPropertyValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    else
                    {
                        LoggingExtensions.LogDebug(this, "No entry ids were found in drag and dropped data ...", null);
                    }

                    // File names and contents are both required; without them nothing is returned,
                    // even when entry ids were found.
                    if (containsFileGroupDescriptors && containsFileContents)
                    {
                        for (int filesAndFileDescriptorsBeingDealtWithCounter = 0; filesAndFileDescriptorsBeingDealtWithCounter < groupDescriptorFileNames.Length; filesAndFileDescriptorsBeingDealtWithCounter++)
                        {
                            string filePath = string.Empty;
                            string fileName = string.Empty;
                            string displayName = string.Empty;
                            string extension = string.Empty;
                            MemoryStream memoryStreamOfTemporaryFile = null;
                            FileStream fileStreamTemporaryFile = null;
                            DataToProcessByTaskMetaData taskMetaData = null;
                            object mailItem = null;
                            try
                            {
                                fileName = groupDescriptorFileNames[filesAndFileDescriptorsBeingDealtWithCounter];
                                displayName = Path.GetFileNameWithoutExtension(fileName);
                                extension = Path.GetExtension(fileName);

                                // Descriptors without a name or extension, or with the ".ecd"
                                // extension, are skipped without a log entry.
                                if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(extension) || string.Compare(extension, ".ecd", true, CultureInfo.InvariantCulture) == 0)
                                {
                                    continue;
                                }

                                if (!this.IsFileAllowedByFolderAndDocumentsByTypeFilter(fileName))
                                {
                                    LoggingExtensions.LogInfo(this, string.Format("Mail could not be stored. File type '{0}' is not allowed.", extension), null);
                                    continue;
                                }

                                bool otlkApplicationIsAvailable = this.BusinessLayer?.DataBase?.OutlookApp != null;
                                // Each dropped item is written to a new path in the application
                                // temp directory built from its display name and extension.
                                filePath = this.BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(this.BusinessLayer.DataBase.ApplicationTempFilesDirectory, displayName, extension);
                                taskMetaData = new DataToProcessByTaskMetaData();
                                taskMetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] = this.CleanShortName(displayName);
                                taskMetaData.Properties[PropertyKeys.FILE_PATH] = filePath;

                                // An id is attached only when one exists at the same position and
                                // Outlook is available; with three files and two ids the third
                                // file gets no id and is later archived as a file.
                                if (mailEntryIDsFileNames != null && mailEntryIDsFileNames.Length > filesAndFileDescriptorsBeingDealtWithCounter && otlkApplicationIsAvailable)
                                {
                                    taskMetaData.Properties[PropertyKeys.MAIL_ENTRY_ID] = mailEntryIDsFileNames[filesAndFileDescriptorsBeingDealtWithCounter];
                                }

                                if (filesAndFileDescriptorsBeingDealtWithCounter < fileContents.Length)
                                {
                                    memoryStreamOfTemporaryFile = fileContents[filesAndFileDescriptorsBeingDealtWithCounter];
                                }

                                // File.Create replaces any existing file at this path with the
                                // dropped content.
                                fileStreamTemporaryFile = File.Create(filePath);
                                if (fileStreamTemporaryFile != null)
                                {
                                    memoryStreamOfTemporaryFile.WriteTo(fileStreamTemporaryFile);
                                }

                                fileStreamTemporaryFile?.Dispose();
                                // The dropped content streams are disposed after being copied, so
                                // they are used only once.
                                memoryStreamOfTemporaryFile?.Dispose();

                                // Get subject and put in front of mail name if mail name is not equal subject
                                if (string.Compare(extension, ".msg", true, CultureInfo.InvariantCulture) == 0 && otlkApplicationIsAvailable)
                                {
                                    // The saved .msg is opened only to read its subject and, where
                                    // needed, the property compared in
                                    // TryLoadMailEntryIdFromSelectedMailsInOtlkByUsing; mailItem
                                    // is released in the finally.
                                    mailItem = this.BusinessLayer.DataBase.OutlookApp.CreateItemFromTemplate(filePath, Type.Missing);
                                    Microsoft.Office.Interop.Outlook.MailItem mail = mailItem as Microsoft.Office.Interop.Outlook.MailItem;
                                    if (mail != null)
                                    {
                                        string mailSubject = mail.Subject;
                                        mailSubject = this.CleanShortName(mailSubject);

                                        // The cleaned subject replaces the file name as the
                                        // display name.
                                        taskMetaData.Properties[PropertyKeys.FILENAME_WITHOUT_EXTENSION] = mailSubject;

                                        // The search among selected mails runs only when the drop
                                        // carried no id array, or an empty one while DataBase and
                                        // Outlook are available.
                                        if (mailEntryIDsFileNames == null || (mailEntryIDsFileNames.Length == 0 && this.DataBase != null && DataBase.OutlookApp != null))
                                        {
                                            string globalAppointmentID = mail.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x1035001E");
                                            string mailEntryID = null;
                                            // When the selection search finds a match, the entry
                                            // id is stored so CreateArchivingTasksFor archives the
                                            // Outlook item instead of the temporary file.
                                            if (this.TryLoadMailEntryIdFromSelectedMailsInOtlkByUsing(globalAppointmentID, out mailEntryID))
                                            {
                                                taskMetaData.Properties[PropertyKeys.MAIL_ENTRY_ID] = mailEntryID;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        LoggingExtensions.LogDebug(this, " loaded msg file was not a mail item.", null);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error is logged and the loop continues; a file written
                                // before a later Outlook failure still passes the check below and
                                // is archived.
                                this.LogError(string.Format("While saving email {0} temporary, an error has occured.", filePath), ex);
                                fileStreamTemporaryFile?.Dispose();
                                memoryStreamOfTemporaryFile?.Dispose();
                            }
                            finally
                            {
                                if (mailItem != null)
                                {
                                    ComHelper.Release(mailItem);
                                }
                            }

                            // The check for duplicates prevents the same temporary path from being
                            // queued twice; items skipped before filePath was set leave it empty
                            // and are not added.
                            if (!filesAlreadyArchived.Contains(filePath) && !string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
                            {
                                itemsToArchive.Add(taskMetaData);
                                filesAlreadyArchived.Add(filePath);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.LogError("Loading paths to msg files from an instance that implements interface IDataObject, has failed.", ex);
                }
            }

            return itemsToArchive;
        }
        /// <summary>
        /// Scans the selection of every open Outlook explorer for a mail whose property value
        /// equals mailMessageId and returns its entry id. The guard clauses throw; the caller in
        /// LoadMetaDataOfDataToArchiveFrom is inside a try, so those exceptions end up logged
        /// there.
        /// </summary>
        protected virtual bool TryLoadMailEntryIdFromSelectedMailsInOtlkByUsing(string mailMessageId, out string foundSelectedMailEntryId)
        {
            if (mailMessageId == null) throw new ArgumentNullException(nameof(mailMessageId));
            if (this.BusinessLayer == null) throw new InvalidOperationException("Loading entry id of mail by using given mail message id failed. Reference to business layer is not available.");
            if (this.BusinessLayer.DataBase == null) throw new InvalidOperationException("Loading entry id of mail by using given mail message id failed. Reference to database layer in business layer is not available.");
            if (this.BusinessLayer.DataBase.OutlookApp == null) throw new InvalidOperationException("Loading entry id of mail by using given mail message id failed. Reference to outlook application in database layer is not available.");

            bool foundEntryID = false;
            foundSelectedMailEntryId = null;
            Microsoft.Office.Interop.Outlook.Application application = this.BusinessLayer.DataBase.OutlookApp;
            if (application.Explorers != null)
            {
                foreach (Explorer explorer in application.Explorers)
                {
                    if (explorer.Selection.Count > 0)
                    {
                        for (int counter = 1; counter < explorer.Selection.Count + 1; counter++)
                        {
                            // THE COLLECTON STARTS FROM 1 TO count+1
                            object otlkObject = explorer.Selection[counter];
                            MailItem mailItem = otlkObject as MailItem;

                            if (mailItem != null)
                            {
                                string globalAppointmentID = mailItem.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x1035001E");
                                // Comparison is ordinal and case-sensitive; empty values on either
                                // side never match.
                                if (!string.IsNullOrEmpty(globalAppointmentID) && !string.IsNullOrEmpty(mailMessageId) && string.Equals(globalAppointmentID, mailMessageId))
                                {
                                    foundSelectedMailEntryId = mailItem.EntryID;
                                    foundEntryID = true;
                                    ComHelper.Release(mailItem);
                                    // break leaves only the selection loop; the remaining
                                    // explorers are still scanned, and a later match would
                                    // overwrite the found id.
                                    break;
                                }
                                else
                                {
                                    ComHelper.Release(mailItem);
                                }
                            }
                        }
                    }

                    // Each explorer is released after its selection has been checked.
                    ComHelper.Release(explorer);
                }
            }

            return foundEntryID;
        }
        /// <summary>
        /// Callers pass full paths, file names, attachment display names or just ".msg"; when the
        /// filtering service is missing or inactive every input is allowed.
        /// </summary>
        protected virtual bool IsFileAllowedByFolderAndDocumentsByTypeFilter(string filePath)
        {
            if (this.BusinessLayer != null && this.BusinessLayer.FoldersAndDocumentsFilteringService != null && this.BusinessLayer.FoldersAndDocumentsFilteringService.IsActive)
                return this.BusinessLayer.FoldersAndDocumentsFilteringService.Filter(filePath, TypeFilterModes.Documents);

            return true;
        }
        /// <summary>
        /// Removes leading spaces and dots, then whitespace at both ends; null and empty input come
        /// back unchanged. Example: "  ..Re: Offer  " becomes "Re: Offer".
        /// </summary>
        protected virtual string CleanShortName(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                fileName = fileName.TrimStart(new char[] { ' ', '.' });
                fileName = fileName.Trim();
            }
            return fileName;
        }

        #endregion
    }
}
