namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        /// <summary>
        ///   Looks up a localized string similar to The file "{0}" can not be archived: its type is not supported.
        /// </summary>
        public static string FileCannotBeArchivedIsNotSupported {
            get {
                return ResourceManager.GetString("FileCannotBeArchivedIsNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the directory "{0}" into the archive was canceled.
        /// </summary>
        public static string AddingDirectoryIntoArchiveWasCanceled {
            get {
                return ResourceManager.GetString("AddingDirectoryIntoArchiveWasCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the directory to the archive failed: there is no connection to the archive or the parent folder does not exist.
        /// </summary>
        public static string AddingDirectoryToArchiveFailedPossibleCausesAreNoIxConnIdOfParentFolderNotExists {
            get {
                return ResourceManager.GetString("AddingDirectoryToArchiveFailedPossibleCausesAreNoIxConnIdOfParentFolderNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The directory "{0}" was added to the archive.
        /// </summary>
        public static string AddingDirectoryToArchiveSuccessfullyDone {
            get {
                return ResourceManager.GetString("AddingDirectoryToArchiveSuccessfullyDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the document to the archive was canceled.
        /// </summary>
        public static string AddingDocumentToArchiveCanceled {
            get {
                return ResourceManager.GetString("AddingDocumentToArchiveCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the document "{0}" to the archive failed: {1}.
        /// </summary>
        public static string AddingDocumentToArchiveFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("AddingDocumentToArchiveFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding "{0}" to the archive failed: {1}.
        /// </summary>
        public static string AddingFileSystemEntryToArchiveFailsBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("AddingFileSystemEntryToArchiveFailsBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file "{0}" was added to the archive.
        /// </summary>
        public static string AddingFileToArchiveSuccessfullyDone {
            get {
                return ResourceManager.GetString("AddingFileToArchiveSuccessfullyDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the file "{0}" to the folder "{1}".
        /// </summary>
        public static string AddingFileToDirectory {
            get {
                return ResourceManager.GetString("AddingFileToDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the folder "{0}" to the folder "{1}".
        /// </summary>
        public static string AddingFolderToParentFolder {
            get {
                return ResourceManager.GetString("AddingFolderToParentFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archiving the mail attachment failed: the destination folder could not be created in the archive.
        /// </summary>
        public static string ArchivingMailAttachmentFailedBecauseDestinationFolderForMailAttachmentCouldNotBeCreatedInArchive {
            get {
                return ResourceManager.GetString("ArchivingMailAttachmentFailedBecauseDestinationFolderForMailAttachmentCouldNotBeCreatedInArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archiving the mail attachment failed: {0}.
        /// </summary>
        public static string ArchivingMailAttachmentFailedBecauseOFollowingError {
            get {
                return ResourceManager.GetString("ArchivingMailAttachmentFailedBecauseOFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archiving the mail attachment failed: the attachment could not be found in the mail.
        /// </summary>
        public static string ArchivingMailAttachmentFailedGivenAttachmentCouldNotBeFoundInSpecifiedMail {
            get {
                return ResourceManager.GetString("ArchivingMailAttachmentFailedGivenAttachmentCouldNotBeFoundInSpecifiedMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archiving the mail failed: the destination folder could not be created in the archive.
        /// </summary>
        public static string ArchivingMailFailedBecauseDestinationFolderForMailCouldNotBeCreatedInArchive {
            get {
                return ResourceManager.GetString("ArchivingMailFailedBecauseDestinationFolderForMailCouldNotBeCreatedInArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archiving the mail failed: {0}.
        /// </summary>
        public static string ArchivingMailFailedBecauseOfFollowingError {
            get {
                return ResourceManager.GetString("ArchivingMailFailedBecauseOfFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Archiving the mail failed: the mail with the entry id {0} could not be found in Outlook.
        /// </summary>
        public static string ArchivingMailFailedMailWithTheGivenEntryIDCouldNotBeFoundInOutlook {
            get {
                return ResourceManager.GetString("ArchivingMailFailedMailWithTheGivenEntryIDCouldNotBeFoundInOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check in again.
        /// </summary>
        public static string CheckInAgain {
            get {
                return ResourceManager.GetString("CheckInAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder to which the file system entry is to be added is not available.
        /// </summary>
        public static string Exception_IdOfParentFolderToWhichFileSystemEntryHaveToBeAddIsNotAvailable {
            get {
                return ResourceManager.GetString("Exception_IdOfParentFolderToWhichFileSystemEntryHaveToBeAddIsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file to print could not be found or does not exist.
        /// </summary>
        public static string FileForPrintingCouldNotBeFoundOrDoesNotExists {
            get {
                return ResourceManager.GetString("FileForPrintingCouldNotBeFoundOrDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file has an unknown format and can not be printed.
        /// </summary>
        public static string FileHasUnknownFormatAndCanNotBePrinted {
            get {
                return ResourceManager.GetString("FileHasUnknownFormatAndCanNotBePrinted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file has an unknown format or does not exist.
        /// </summary>
        public static string FileHasUnknownFormatOrDoesNotExists {
            get {
                return ResourceManager.GetString("FileHasUnknownFormatOrDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Files the document once more as a new document.
        /// </summary>
        public static string Help_Text_CreateDocumentAgain {
            get {
                return ResourceManager.GetString("Help_Text_CreateDocumentAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adds a reference to the document that is already in the archive.
        /// </summary>
        public static string Help_Text_CreateReferenceToDocument {
            get {
                return ResourceManager.GetString("Help_Text_CreateReferenceToDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document "{0}" is already in the archive as "{1}".
        /// </summary>
        public static string Help_Text_DubletteFound {
            get {
                return ResourceManager.GetString("Help_Text_DubletteFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the password of key cycle {1} to decrypt the document "{0}".
        /// </summary>
        public static string PleaseEnterPasswordForAKeyCycleForDecryptionOfEncryptedDocument {
            get {
                return ResourceManager.GetString("PleaseEnterPasswordForAKeyCycleForDecryptionOfEncryptedDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the password of key cycle "{1}" to encrypt the document "{0}".
        /// </summary>
        public static string PleaseEnterPasswortForASpecificKeyCycleToEncryptADocument {
            get {
                return ResourceManager.GetString("PleaseEnterPasswortForASpecificKeyCycleToEncryptADocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing page {0}.
        /// </summary>
        public static string PrintingPage {
            get {
                return ResourceManager.GetString("PrintingPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving the changes of the document versions failed.
        /// </summary>
        public static string SavingDocVersionsChangesFailed {
            get {
                return ResourceManager.GetString("SavingDocVersionsChangesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving the changes of the versions of "{0}" failed: {1}.
        /// </summary>
        public static string SavingDocVersionsChangesFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("SavingDocVersionsChangesFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value "{1}" of the filter {0} is not valid.
        /// </summary>
        public static string SearchFilterValueNotValid {
            get {
                return ResourceManager.GetString("SearchFilterValueNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string SearchFilter_Date {
            get {
                return ResourceManager.GetString("SearchFilter_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string SearchFilter_Date_Term {
            get {
                return ResourceManager.GetString("SearchFilter_Date_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string SearchFilter_Date_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_Date_TermValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filed by.
        /// </summary>
        public static string SearchFilter_FiledBy {
            get {
                return ResourceManager.GetString("SearchFilter_FiledBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FiledBy.
        /// </summary>
        public static string SearchFilter_FiledBy_Term {
            get {
                return ResourceManager.GetString("SearchFilter_FiledBy_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User name.
        /// </summary>
        public static string SearchFilter_FiledBy_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_FiledBy_TermValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filing date.
        /// </summary>
        public static string SearchFilter_FilingDate {
            get {
                return ResourceManager.GetString("SearchFilter_FilingDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FilingDate.
        /// </summary>
        public static string SearchFilter_FilingDate_Term {
            get {
                return ResourceManager.GetString("SearchFilter_FilingDate_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string SearchFilter_FilingDate_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_FilingDate_TermValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Index field.
        /// </summary>
        public static string SearchFilter_IndexField {
            get {
                return ResourceManager.GetString("SearchFilter_IndexField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content.
        /// </summary>
        public static string SearchFilter_IndexField_Content {
            get {
                return ResourceManager.GetString("SearchFilter_IndexField_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Index field.
        /// </summary>
        public static string SearchFilter_IndexField_IndexField {
            get {
                return ResourceManager.GetString("SearchFilter_IndexField_IndexField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask.
        /// </summary>
        public static string SearchFilter_IndexField_MaskName {
            get {
                return ResourceManager.GetString("SearchFilter_IndexField_MaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IndexField.
        /// </summary>
        public static string SearchFilter_IndexField_Term {
            get {
                return ResourceManager.GetString("SearchFilter_IndexField_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string SearchFilter_MailFrom {
            get {
                return ResourceManager.GetString("SearchFilter_MailFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string SearchFilter_MailFrom_Term {
            get {
                return ResourceManager.GetString("SearchFilter_MailFrom_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sender.
        /// </summary>
        public static string SearchFilter_MailFrom_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_MailFrom_TermValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string SearchFilter_MailTo {
            get {
                return ResourceManager.GetString("SearchFilter_MailTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string SearchFilter_MailTo_Term {
            get {
                return ResourceManager.GetString("SearchFilter_MailTo_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recipient.
        /// </summary>
        public static string SearchFilter_MailTo_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_MailTo_TermValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask.
        /// </summary>
        public static string SearchFilter_Mask {
            get {
                return ResourceManager.GetString("SearchFilter_Mask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask.
        /// </summary>
        public static string SearchFilter_Mask_Term {
            get {
                return ResourceManager.GetString("SearchFilter_Mask_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mask name.
        /// </summary>
        public static string SearchFilter_Mask_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_Mask_TermValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry type.
        /// </summary>
        public static string SearchFilter_ObjectType {
            get {
                return ResourceManager.GetString("SearchFilter_ObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents.
        /// </summary>
        public static string SearchFilter_ObjectType_Documents {
            get {
                return ResourceManager.GetString("SearchFilter_ObjectType_Documents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folders.
        /// </summary>
        public static string SearchFilter_ObjectType_Folders {
            get {
                return ResourceManager.GetString("SearchFilter_ObjectType_Folders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents.
        /// </summary>
        public static string SearchFilter_ObjectType_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_ObjectType_TermValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to or.
        /// </summary>
        public static string SearchFilter_Or {
            get {
                return ResourceManager.GetString("SearchFilter_Or", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner.
        /// </summary>
        public static string SearchFilter_Owner {
            get {
                return ResourceManager.GetString("SearchFilter_Owner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner.
        /// </summary>
        public static string SearchFilter_Owner_Term {
            get {
                return ResourceManager.GetString("SearchFilter_Owner_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User name.
        /// </summary>
        public static string SearchFilter_Owner_TermValue {
            get {
                return ResourceManager.GetString("SearchFilter_Owner_TermValue", resourceCulture);
            }
        }
    }
}
