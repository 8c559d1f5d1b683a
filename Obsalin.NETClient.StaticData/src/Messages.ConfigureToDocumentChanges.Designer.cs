namespace Obsalin.NETClient.StaticData {
    using System;
    
    
    public partial class Messages {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Configure if OBSALIN-Section should be shown on the right or on the left side. ähnelt.
        /// </summary>
        public static string ConfigureIfOBSALINSectionShouldBeShownOnTheRightOrOnTheLeftSide {
            get {
                return ResourceManager.GetString("ConfigureIfOBSALINSectionShouldBeShownOnTheRightOrOnTheLeftSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Connect ähnelt.
        /// </summary>
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connect to OBSALIN archive ähnelt.
        /// </summary>
        public static string ConnectButtonToolTip {
            get {
                return ResourceManager.GetString("ConnectButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection to archive is established. ähnelt.
        /// </summary>
        public static string ConnectionEstablished {
            get {
                return ResourceManager.GetString("ConnectionEstablished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection to Index server is not available ähnelt.
        /// </summary>
        public static string ConnectionToIxServerIsNotAvailable {
            get {
                return ResourceManager.GetString("ConnectionToIxServerIsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doc-Mask for Office document ähnelt.
        /// </summary>
        public static string ConnectOfficeFormWithIndexField {
            get {
                return ResourceManager.GetString("ConnectOfficeFormWithIndexField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Connect... ähnelt.
        /// </summary>
        public static string ConnectWith {
            get {
                return ResourceManager.GetString("ConnectWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Options when using a Doc-Mask ähnelt.
        /// </summary>
        public static string ConnectWordFormWithIndexField_OptionGroup {
            get {
                return ResourceManager.GetString("ConnectWordFormWithIndexField_OptionGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Birthday ähnelt.
        /// </summary>
        public static string Contact_Birthday {
            get {
                return ResourceManager.GetString("Contact_Birthday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Business address ähnelt.
        /// </summary>
        public static string Contact_BusinessAddress {
            get {
                return ResourceManager.GetString("Contact_BusinessAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Business fax number ähnelt.
        /// </summary>
        public static string Contact_BusinessFaxNumber {
            get {
                return ResourceManager.GetString("Contact_BusinessFaxNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Business home page ähnelt.
        /// </summary>
        public static string Contact_BusinessHomePage {
            get {
                return ResourceManager.GetString("Contact_BusinessHomePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Business telephone number ähnelt.
        /// </summary>
        public static string Contact_BusinessTelephoneNumber {
            get {
                return ResourceManager.GetString("Contact_BusinessTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Contact ähnelt.
        /// </summary>
        public static string Contact_Contact {
            get {
                return ResourceManager.GetString("Contact_Contact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create mail failed ähnelt.
        /// </summary>
        public static string Contact_CreateMailFailed_Header {
            get {
                return ResourceManager.GetString("Contact_CreateMailFailed_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating mail to contact `{0}` failed... ähnelt.
        /// </summary>
        public static string Contact_CreateMailFailed_Message {
            get {
                return ResourceManager.GetString("Contact_CreateMailFailed_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E-mail ähnelt.
        /// </summary>
        public static string Contact_EMail {
            get {
                return ResourceManager.GetString("Contact_EMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Home address ähnelt.
        /// </summary>
        public static string Contact_HomeAddress {
            get {
                return ResourceManager.GetString("Contact_HomeAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Home telephone number ähnelt.
        /// </summary>
        public static string Contact_HomeTelephoneNumber {
            get {
                return ResourceManager.GetString("Contact_HomeTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mobile telephone number ähnelt.
        /// </summary>
        public static string Contact_MobileTelephoneNumber {
            get {
                return ResourceManager.GetString("Contact_MobileTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Contact is not accessible any more... ähnelt.
        /// </summary>
        public static string Contact_NoContact {
            get {
                return ResourceManager.GetString("Contact_NoContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notes ähnelt.
        /// </summary>
        public static string Contact_Notes {
            get {
                return ResourceManager.GetString("Contact_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Office location ähnelt.
        /// </summary>
        public static string Contact_OfficeLocation {
            get {
                return ResourceManager.GetString("Contact_OfficeLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open link failed ähnelt.
        /// </summary>
        public static string Contact_OpenLinkFailed_Header {
            get {
                return ResourceManager.GetString("Contact_OpenLinkFailed_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Opening link `{0}` failed... ähnelt.
        /// </summary>
        public static string Contact_OpenLinkFailed_Message {
            get {
                return ResourceManager.GetString("Contact_OpenLinkFailed_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Opening link failed ähnelt.
        /// </summary>
        public static string Contact_OpenLinkFailed_Title {
            get {
                return ResourceManager.GetString("Contact_OpenLinkFailed_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Other telephone number ähnelt.
        /// </summary>
        public static string Contact_OtherTelephoneNumber {
            get {
                return ResourceManager.GetString("Contact_OtherTelephoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Personal home page ähnelt.
        /// </summary>
        public static string Contact_PersonalHomePage {
            get {
                return ResourceManager.GetString("Contact_PersonalHomePage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Content of selected document can not be shown. ähnelt.
        /// </summary>
        public static string ContentCanNotBeShown {
            get {
                return ResourceManager.GetString("ContentCanNotBeShown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Content of selected document can not be shown due following error:
        ///      &lt;{0}&gt;.
        /// </summary>
        public static string ContentCanNotBeShownDueToFollowingError {
            get {
                return ResourceManager.GetString("ContentCanNotBeShownDueToFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Control settings ähnelt.
        /// </summary>
        public static string ControlSettings {
            get {
                return ResourceManager.GetString("ControlSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Copy ähnelt.
        /// </summary>
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy ähnelt.
        /// </summary>
        public static string Copy_Noun {
            get {
                return ResourceManager.GetString("Copy_Noun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy document notes ähnelt.
        /// </summary>
        public static string CopyDocumentNotes {
            get {
                return ResourceManager.GetString("CopyDocumentNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy folder and subfolder structure without documents ähnelt.
        /// </summary>
        public static string CopyFolderAndSubFolderWithoutDocuments {
            get {
                return ResourceManager.GetString("CopyFolderAndSubFolderWithoutDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy folder, subfolder structures and documents ähnelt.
        /// </summary>
        public static string CopyFolderSubFolderAnDocuments {
            get {
                return ResourceManager.GetString("CopyFolderSubFolderAnDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive entry can not be done because of missing permissions. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryCanNotBeDoneBecauseOfMissingPermissions {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryCanNotBeDoneBecauseOfMissingPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive entry can not be done neccessary parameters are not available. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryCanNotBeDoneNeccessaryParametersAreNotAvailable {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryCanNotBeDoneNeccessaryParametersAreNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive failed because of following failure: 
        ///&lt; {0}&gt;. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive entry into destination folder was not possible destination and source folder are the same. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryIntoDestinationFolderNotPossibleDestinationAndSourceFolderAreTheSame {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryIntoDestinationFolderNotPossibleDestinationAndSourceFolderAreTheSame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive entry into destination folder was not possible it exists cyclic dependency between them: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryIntoDestinationFolderNotPossibleItExistsCyclicDependencyBetweenThem {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryIntoDestinationFolderNotPossibleItExistsCyclicDependencyBetweenThem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive entry into destination folder was not done successfully because of following failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryIntoDestinationFolderWasNotDoneSuccessfully {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryIntoDestinationFolderWasNotDoneSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive entry into destination folder was successfully done. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryIntoDestinationFolderWasSuccessfullyDone {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryIntoDestinationFolderWasSuccessfullyDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of archive entry into destination folder was canceled. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryIntoDestinatonFolderWasCanceled {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryIntoDestinatonFolderWasCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of „{0}“ into „{1}“. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryXIntoDestinationFolderX {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryXIntoDestinationFolderX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of „{0}“ into „{1}“ is running.. ähnelt.
        /// </summary>
        public static string CopyOfArchiveEntryXIntoDestinationFolderXIsRunning {
            get {
                return ResourceManager.GetString("CopyOfArchiveEntryXIntoDestinationFolderXIsRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy of selected archive entries ähnelt.
        /// </summary>
        public static string CopyOfSelectedArchiveEntries {
            get {
                return ResourceManager.GetString("CopyOfSelectedArchiveEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Only base folder ähnelt.
        /// </summary>
        public static string CopyOnlyBaseFolder {
            get {
                return ResourceManager.GetString("CopyOnlyBaseFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy references with folders and subfolders ähnelt.
        /// </summary>
        public static string CopyReferences {
            get {
                return ResourceManager.GetString("CopyReferences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Could not create link to destination. ähnelt.
        /// </summary>
        public static string CouldNotAddLinkToTarget {
            get {
                return ResourceManager.GetString("CouldNotAddLinkToTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check in folder wasn&apos;t successful because: 
        ///{0}. ähnelt.
        /// </summary>
        public static string CouldNotCheckinFolder {
            get {
                return ResourceManager.GetString("CouldNotCheckinFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check in folder wasn&apos;t successful because of unknown cause. ähnelt.
        /// </summary>
        public static string CouldNotCheckinFolderUnknownCause {
            get {
                return ResourceManager.GetString("CouldNotCheckinFolderUnknownCause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create archive entry references for other mail recipients according to mail address. ähnelt.
        /// </summary>
        public static string CreaateArchiveEntryReferencesForOtherRecipients {
            get {
                return ResourceManager.GetString("CreaateArchiveEntryReferencesForOtherRecipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create reference ähnelt.
        /// </summary>
        public static string Create_Reference {
            get {
                return ResourceManager.GetString("Create_Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Created ähnelt.
        /// </summary>
        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create new document from template ähnelt.
        /// </summary>
        public static string CreateDocumentAgain {
            get {
                return ResourceManager.GetString("CreateDocumentAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create specified folder `{0}` into archive ähnelt.
        /// </summary>
        public static string CreateFolderInArchive {
            get {
                return ResourceManager.GetString("CreateFolderInArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create new! ähnelt.
        /// </summary>
        public static string CreateNewElement {
            get {
                return ResourceManager.GetString("CreateNewElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating reference failed ähnelt.
        /// </summary>
        public static string CreateReferenceFailed {
            get {
                return ResourceManager.GetString("CreateReferenceFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating reference failed because: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CreateReferenceFailed_Message {
            get {
                return ResourceManager.GetString("CreateReferenceFailed_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reference to document ähnelt.
        /// </summary>
        public static string CreateReferenceOnDocument {
            get {
                return ResourceManager.GetString("CreateReferenceOnDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating archive entry reference failed due to following error
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CreatingArchiveEntryReferenceFailedDueToFollowingError {
            get {
                return ResourceManager.GetString("CreatingArchiveEntryReferenceFailedDueToFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating subdirectory `{0}` failed ähnelt.
        /// </summary>
        public static string CreatingDirectory {
            get {
                return ResourceManager.GetString("CreatingDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating document from template is not possible because document is not decrypted. ähnelt.
        /// </summary>
        public static string CreatingDocFromTemplateNotPossibleDocumentIsNotDecrypted {
            get {
                return ResourceManager.GetString("CreatingDocFromTemplateNotPossibleDocumentIsNotDecrypted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating document from template is not possible because template is used by another rule. ähnelt.
        /// </summary>
        public static string CreatingDocFromTemplateNotPossibleTemplateIsInUse {
            get {
                return ResourceManager.GetString("CreatingDocFromTemplateNotPossibleTemplateIsInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create document from template not possible. ähnelt.
        /// </summary>
        public static string CreatingDocumentFromTemplateNotPossible {
            get {
                return ResourceManager.GetString("CreatingDocumentFromTemplateNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating document wasn&apos;t possible because document is still in use from another client. ähnelt.
        /// </summary>
        public static string CreatingDocumentWasNotPossibleItIsStillInUse {
            get {
                return ResourceManager.GetString("CreatingDocumentWasNotPossibleItIsStillInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating required folder and subfolder structure failed due to following error
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CreatingFolderSubFolderStructureFailedDueToFollowingError {
            get {
                return ResourceManager.GetString("CreatingFolderSubFolderStructureFailedDueToFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating link failed due to following error:
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CreatingLinkFailedDueToFollowingError {
            get {
                return ResourceManager.GetString("CreatingLinkFailedDueToFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating new document from a selected document template failed because of a failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CreatingNewDocumentFromASelectedDocumentTemplateFailedBecauseOfAFailure {
            get {
                return ResourceManager.GetString("CreatingNewDocumentFromASelectedDocumentTemplateFailedBecauseOfAFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating reference to document ähnelt.
        /// </summary>
        public static string CreatingReferenceToDocument {
            get {
                return ResourceManager.GetString("CreatingReferenceToDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating reference to mail &apos;{0}&apos;. ähnelt.
        /// </summary>
        public static string CreatingReferenceToMail_X {
            get {
                return ResourceManager.GetString("CreatingReferenceToMail_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating reference to mails attachment &apos;{0}&apos;. ähnelt.
        /// </summary>
        public static string CreatingReferenceToMailAttachmentX {
            get {
                return ResourceManager.GetString("CreatingReferenceToMailAttachmentX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Create specified archive folder `{0}` in archive. ähnelt.
        /// </summary>
        public static string CreatingSpecifiedArchiveFolderXInArchive {
            get {
                return ResourceManager.GetString("CreatingSpecifiedArchiveFolderXInArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating subfolder failed ähnelt.
        /// </summary>
        public static string CreatingSubFolderFailed {
            get {
                return ResourceManager.GetString("CreatingSubFolderFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating subfolder failed because of following failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string CreatingSubFolderFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("CreatingSubFolderFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating subfolder `{0}` in destination folder ähnelt.
        /// </summary>
        public static string CreatingSubFolderInDestinationFolder_X {
            get {
                return ResourceManager.GetString("CreatingSubFolderInDestinationFolder_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating subfolder `{0}` in destination folder failed due to following error:
        ///&lt;{1}&gt;. ähnelt.
        /// </summary>
        public static string CreatingSubFolderInDestinationFolderXFailedDueToFollowingError {
            get {
                return ResourceManager.GetString("CreatingSubFolderInDestinationFolderXFailedDueToFollowingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating subfolder in selected folder &lt;{0}&gt; for logfiles.  ähnelt.
        /// </summary>
        public static string CreatingSubfolderInSelectedFolderForLogFiles {
            get {
                return ResourceManager.GetString("CreatingSubfolderInSelectedFolderForLogFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Creating subfolders as destination for archived mails. ähnelt.
        /// </summary>
        public static string CreatingSubFoldersAsDestinationForArchivedMails {
            get {
                return ResourceManager.GetString("CreatingSubFoldersAsDestinationForArchivedMails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Current logfile loaded ähnelt.
        /// </summary>
        public static string CurrentLogFileLoaded {
            get {
                return ResourceManager.GetString("CurrentLogFileLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Current version ähnelt.
        /// </summary>
        public static string CurrentVersion {
            get {
                return ResourceManager.GetString("CurrentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Czech ähnelt.
        /// </summary>
        public static string Czech {
            get {
                return ResourceManager.GetString("Czech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Danish ähnelt.
        /// </summary>
        public static string Danish {
            get {
                return ResourceManager.GetString("Danish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data must be entered, if object contains personal data. ähnelt.
        /// </summary>
        public static string DataMustBeEnteredIfObjectContainsPersonalData {
            get {
                return ResourceManager.GetString("DataMustBeEnteredIfObjectContainsPersonalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Date ähnelt.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Date descending ähnelt.
        /// </summary>
        public static string DateDescendingSortOrder {
            get {
                return ResourceManager.GetString("DateDescendingSortOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} has an invalid format. ähnelt.
        /// </summary>
        public static string DateHasAnInvalidFormat {
            get {
                return ResourceManager.GetString("DateHasAnInvalidFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No date set. ähnelt.
        /// </summary>
        public static string DateNotSet {
            get {
                return ResourceManager.GetString("DateNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last month. ähnelt.
        /// </summary>
        public static string DateOption_LastMonth {
            get {
                return ResourceManager.GetString("DateOption_LastMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last week. ähnelt.
        /// </summary>
        public static string DateOption_LastWeek {
            get {
                return ResourceManager.GetString("DateOption_LastWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Last year. ähnelt.
        /// </summary>
        public static string DateOption_LastYear {
            get {
                return ResourceManager.GetString("DateOption_LastYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This month. ähnelt.
        /// </summary>
        public static string DateOption_ThisMonth {
            get {
                return ResourceManager.GetString("DateOption_ThisMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This week. ähnelt.
        /// </summary>
        public static string DateOption_ThisWeek {
            get {
                return ResourceManager.GetString("DateOption_ThisWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This year. ähnelt.
        /// </summary>
        public static string DateOption_ThisYear {
            get {
                return ResourceManager.GetString("DateOption_ThisYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Today. ähnelt.
        /// </summary>
        public static string DateOption_Today {
            get {
                return ResourceManager.GetString("DateOption_Today", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Yesterday. ähnelt.
        /// </summary>
        public static string DateOption_Yesterday {
            get {
                return ResourceManager.GetString("DateOption_Yesterday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Date ähnelt.
        /// </summary>
        public static string DateVariable {
            get {
                return ResourceManager.GetString("DateVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Number of day with leading zero ähnelt.
        /// </summary>
        public static string DayNumberWithLeadingZeroVariable {
            get {
                return ResourceManager.GetString("DayNumberWithLeadingZeroVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Number of day without leading zero ähnelt.
        /// </summary>
        public static string DayNumberWithoutLeadingZeroVariable {
            get {
                return ResourceManager.GetString("DayNumberWithoutLeadingZeroVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name of day ähnelt.
        /// </summary>
        public static string DayOfWeekNameVariable {
            get {
                return ResourceManager.GetString("DayOfWeekNameVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dea_ctivate ähnelt.
        /// </summary>
        public static string DeActivate {
            get {
                return ResourceManager.GetString("DeActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dea_ctivation of automatic mail archiving for selected outlook folder failed ähnelt.
        /// </summary>
        public static string DeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed {
            get {
                return ResourceManager.GetString("DeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deactivating check-out-directory could not be done because following error has occured:
        ///{0}. ähnelt.
        /// </summary>
        public static string DeactivatingCheckOutDirectoryCouldNotBeDoneFollowingErrorHasOccured {
            get {
                return ResourceManager.GetString("DeactivatingCheckOutDirectoryCouldNotBeDoneFollowingErrorHasOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deactivating check-out-directory is not possible! ähnelt.
        /// </summary>
        public static string DeactivatingCheckOutDirectoryIsNotPossible {
            get {
                return ResourceManager.GetString("DeactivatingCheckOutDirectoryIsNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dea_ctivation wasn&apos;t possible. ähnelt.
        /// </summary>
        public static string DeactivationFailed {
            get {
                return ResourceManager.GetString("DeactivationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Decrypt ähnelt.
        /// </summary>
        public static string Decrypt {
            get {
                return ResourceManager.GetString("Decrypt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Decryption failed. ähnelt.
        /// </summary>
        public static string DecryptionFailed {
            get {
                return ResourceManager.GetString("DecryptionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Define assignment of outlook folder to archive folder. ähnelt.
        /// </summary>
        public static string DefineAssignmentOfOutlookFolderToArchiveFolder {
            get {
                return ResourceManager.GetString("DefineAssignmentOfOutlookFolderToArchiveFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Define path to OBSALIN archive ähnelt.
        /// </summary>
        public static string DefineObsalinPathToArchive {
            get {
                return ResourceManager.GetString("DefineObsalinPathToArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Defines if administration settings should be used as prefix of archive attachment name. ähnelt.
        /// </summary>
        public static string DefinesIf_A_HaveToBeUsedAsPrefixOfArchiveAttachmentName {
            get {
                return ResourceManager.GetString("DefinesIf_A_HaveToBeUsedAsPrefixOfArchiveAttachmentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Defines if archive entry reference should be created for other recipients of mail. ähnelt.
        /// </summary>
        public static string DefinesIfArchiveEntryReferencesShouldBeCreatedForOtherRecipientsOfMail {
            get {
                return ResourceManager.GetString("DefinesIfArchiveEntryReferencesShouldBeCreatedForOtherRecipientsOfMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Defines if subject should be used as prefix in archive name of attached mails ähnelt.
        /// </summary>
        public static string DefinesIfMailSubjectShouldBeUsedAsPrefixOfArchivedMailAttachmentName {
            get {
                return ResourceManager.GetString("DefinesIfMailSubjectShouldBeUsedAsPrefixOfArchivedMailAttachmentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Defines prefix of name of attached mails in archive. ähnelt.
        /// </summary>
        public static string DefinesPrefixWhichHaveToBeUsedAsPrefixInArchivedMailsSubject {
            get {
                return ResourceManager.GetString("DefinesPrefixWhichHaveToBeUsedAsPrefixInArchivedMailsSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Delete ähnelt.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete ähnelt.
        /// </summary>
        public static string DeleteArchiveView {
            get {
                return ResourceManager.GetString("DeleteArchiveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete checked out document ähnelt.
        /// </summary>
        public static string DeleteCheckedOutDocument {
            get {
                return ResourceManager.GetString("DeleteCheckedOutDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleted ähnelt.
        /// </summary>
        public static string Deleted {
            get {
                return ResourceManager.GetString("Deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete date ähnelt.
        /// </summary>
        public static string DeleteDate {
            get {
                return ResourceManager.GetString("DeleteDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Deleted Elements ähnelt.
        /// </summary>
        public static string DeletedElements {
            get {
                return ResourceManager.GetString("DeletedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete document ähnelt.
        /// </summary>
        public static string DeleteDocument {
            get {
                return ResourceManager.GetString("DeleteDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User deleted ähnelt.
        /// </summary>
        public static string DeletedUser {
            get {
                return ResourceManager.GetString("DeletedUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete element ähnelt.
        /// </summary>
        public static string DeleteElement {
            get {
                return ResourceManager.GetString("DeleteElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete folder ähnelt.
        /// </summary>
        public static string DeleteFolder {
            get {
                return ResourceManager.GetString("DeleteFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete folder level ähnelt.
        /// </summary>
        public static string DeleteFolderLevel {
            get {
                return ResourceManager.GetString("DeleteFolderLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete from table ähnelt.
        /// </summary>
        public static string DeleteFromList {
            get {
                return ResourceManager.GetString("DeleteFromList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete after successful archiving in Outlook ähnelt.
        /// </summary>
        public static string DeleteMailAfterArchivingInOutlook {
            get {
                return ResourceManager.GetString("DeleteMailAfterArchivingInOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Only original entry ähnelt.
        /// </summary>
        public static string DeleteOnlyOriginalEntry {
            get {
                return ResourceManager.GetString("DeleteOnlyOriginalEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Only selected entry at this reference (one) will be deleted. If it is the only reference, the entry itself will be deleted as well.. ähnelt.
        /// </summary>
        public static string DeleteOnlySelectedEntryAtThisReferenceOnItWillBeDeletedFirstAndReplacesByOrignalEntryAsSecond {
            get {
                return ResourceManager.GetString("DeleteOnlySelectedEntryAtThisReferenceOnItWillBeDeletedFirstAndReplacesByOrignalEntryA" +
                        "sSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Only this reference ähnelt.
        /// </summary>
        public static string DeleteOnlyThisReference {
            get {
                return ResourceManager.GetString("DeleteOnlyThisReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Original and reference ähnelt.
        /// </summary>
        public static string DeleteOriginalAndReference {
            get {
                return ResourceManager.GetString("DeleteOriginalAndReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete reference ähnelt.
        /// </summary>
        public static string DeleteReference {
            get {
                return ResourceManager.GetString("DeleteReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deletes locked document ähnelt.
        /// </summary>
        public static string DeletesCheckedOutDocumentAndDocumentVersionsStayUnchanged {
            get {
                return ResourceManager.GetString("DeletesCheckedOutDocumentAndDocumentVersionsStayUnchanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deletes the selected version ähnelt.
        /// </summary>
        public static string DeletesSelectedDocumentVersion {
            get {
                return ResourceManager.GetString("DeletesSelectedDocumentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deletes the selected link from the link list ähnelt.
        /// </summary>
        public static string DeletesSelectedLinkFromList {
            get {
                return ResourceManager.GetString("DeletesSelectedLinkFromList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deletes the selected password ähnelt.
        /// </summary>
        public static string DeletesSelectedPassword {
            get {
                return ResourceManager.GetString("DeletesSelectedPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting archive element failed becuase of failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string DeletingArchiveElementFailedBecuaseOfFailure {
            get {
                return ResourceManager.GetString("DeletingArchiveElementFailedBecuaseOfFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting archive element not possible, because it is locked, already deleted or you have not the needed permissions. ähnelt.
        /// </summary>
        public static string DeletingArchiveElementNotPossibleElementIsLockedAlreadyDeletedOrUserHasNoRights {
            get {
                return ResourceManager.GetString("DeletingArchiveElementNotPossibleElementIsLockedAlreadyDeletedOrUserHasNoRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting archive entry failed because of following failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string DeletingArchiveEntryFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("DeletingArchiveEntryFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting failed. ähnelt.
        /// </summary>
        public static string DeletingFailed {
            get {
                return ResourceManager.GetString("DeletingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting mail in outlook failed because of following failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string DeletingMailInOtlkFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("DeletingMailInOtlkFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting mail: &apos;{0}&apos; in Outlook.... ähnelt.
        /// </summary>
        public static string DeletingMailXInOutlook {
            get {
                return ResourceManager.GetString("DeletingMailXInOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting archive element not possible. ähnelt.
        /// </summary>
        public static string DeletingOfArchiveElementNotPossible {
            get {
                return ResourceManager.GetString("DeletingOfArchiveElementNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting of selected search failed due to following failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string DeletingOfSelectedSearchFailedDueToFollowingFailure {
            get {
                return ResourceManager.GetString("DeletingOfSelectedSearchFailedDueToFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting search failed ähnelt.
        /// </summary>
        public static string DeletingSearchFailed {
            get {
                return ResourceManager.GetString("DeletingSearchFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting selected archives failed because of following failure: 
        ///&lt;{0}&gt;. ähnelt.
        /// </summary>
        public static string DeletingSelectedArchivesFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("DeletingSelectedArchivesFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting selected check-out-directory is not possibly&lt;directory belongs to list of directories which can ot be deleted&gt; ähnelt.
        /// </summary>
        public static string DeletingSelectedCheckOutDirectoryIsNotPossiblyDirectoryBelongsToListOfDirectoriesWhichCanNotBeDeleted {
            get {
                return ResourceManager.GetString("DeletingSelectedCheckOutDirectoryIsNotPossiblyDirectoryBelongsToListOfDirectoriesWhichCa" +
                        "nNotBeDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deletion deadline ähnelt.
        /// </summary>
        public static string DeletionDeadline {
            get {
                return ResourceManager.GetString("DeletionDeadline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deletion deadline must be after storage deadline ähnelt.
        /// </summary>
        public static string DeletionDeadlineMustBeAfterStorageDeadline {
            get {
                return ResourceManager.GetString("DeletionDeadlineMustBeAfterStorageDeadline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Description ähnelt.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Deselect all ähnelt.
        /// </summary>
        public static string DeselectAll {
            get {
                return ResourceManager.GetString("DeselectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Destination ähnelt.
        /// </summary>
        public static string DestinationFolder {
            get {
                return ResourceManager.GetString("DestinationFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Details ähnelt.
        /// </summary>
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Differences between new and old permissions will be passed on sub entries ähnelt.
        /// </summary>
        public static string DifferencesBetweenNewAndOldPermissionsWillBePassedOnSubEntries {
            get {
                return ResourceManager.GetString("DifferencesBetweenNewAndOldPermissionsWillBePassedOnSubEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Direct ähnelt.
        /// </summary>
        public static string Direct {
            get {
                return ResourceManager.GetString("Direct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Direct archiving ähnelt.
        /// </summary>
        public static string DirectArchiving {
            get {
                return ResourceManager.GetString("DirectArchiving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Direct archiving of mails failed ähnelt.
        /// </summary>
        public static string DirectArchivingOfMails_Error_Header {
            get {
                return ResourceManager.GetString("DirectArchivingOfMails_Error_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die None of the selected mails fulfilled all requirements in archiving into specified folder.
        ///Please check the selected mails and folders. If for example &apos;Delete after successful archiving in Outlook is selected.
        ///This setting will be ignored. ähnelt.
        /// </summary>
        public static string DirectArchivingOfMails_NoTasksToExecute_Message {
            get {
                return ResourceManager.GetString("DirectArchivingOfMails_NoTasksToExecute_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Directly archiving of Office document into archive is not possible ähnelt.
        /// </summary>
        public static string DirectlyArchivingOfOfficeDocumentIntoArchiveIsNotPossible {
            get {
                return ResourceManager.GetString("DirectlyArchivingOfOfficeDocumentIntoArchiveIsNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Direct search ähnelt.
        /// </summary>
        public static string DirectSearch {
            get {
                return ResourceManager.GetString("DirectSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Discarding document changes done successfully but orginal doc version could not be opened because of an error in Office (close doc if it is still opened and open it thAn for view) ähnelt.
        /// </summary>
        public static string DiscardingDocumentChangesDoneSuccessfullyButOrginalDocVersionCouldNotBeOpenedBecauseOfAnErrorInOffice_CloseDocIfItIsStillOpenedAndOpenItThanForView {
            get {
                return ResourceManager.GetString("DiscardingDocumentChangesDoneSuccessfullyButOrginalDocVersionCouldNotBeOpenedBecauseOf" +
                        "AnErrorInOffice_CloseDocIfItIsStillOpenedAndOpenItThanForView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Discarding document changes failed ähnelt.
        /// </summary>
        public static string DiscardingDocumentChangesFailed {
            get {
                return ResourceManager.GetString("DiscardingDocumentChangesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Disconnect ähnelt.
        /// </summary>
        public static string Disconnect {
            get {
                return ResourceManager.GetString("Disconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disconnect from OBSALIN archive ähnelt.
        /// </summary>
        public static string DisconnectButtonToolTip {
            get {
                return ResourceManager.GetString("DisconnectButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disconnected ähnelt.
        /// </summary>
        public static string Disconnected {
            get {
                return ResourceManager.GetString("Disconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Display of configuration failed because of this error: &lt;{0}&gt; ähnelt.
        /// </summary>
        public static string DisplayOfConfigurationFailedBecauseOfThisError {
            get {
                return ResourceManager.GetString("DisplayOfConfigurationFailedBecauseOfThisError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DMS Desktop ähnelt.
        /// </summary>
        public static string DMSDesktop {
            get {
                return ResourceManager.GetString("DMSDesktop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DMS Desktop Check-Out-Directory ähnelt.
        /// </summary>
        public static string DMSDesktopCheckOutDirectory {
            get {
                return ResourceManager.GetString("DMSDesktopCheckOutDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File extension ähnelt.
        /// </summary>
        public static string DocExtension {
            get {
                return ResourceManager.GetString("DocExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doc-Mask ähnelt.
        /// </summary>
        public static string DocMask {
            get {
                return ResourceManager.GetString("DocMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doc-Mask is wrong ähnelt.
        /// </summary>
        public static string DocMaskIsWrong {
            get {
                return ResourceManager.GetString("DocMaskIsWrong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No Doc-Mask selected ähnelt.
        /// </summary>
        public static string DocMaskNotSelected {
            get {
                return ResourceManager.GetString("DocMaskNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Doc-Masks ähnelt.
        /// </summary>
        public static string DocMasks {
            get {
                return ResourceManager.GetString("DocMasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document ähnelt.
        /// </summary>
        public static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document is archived successfully in OBSALIN, but document preview could not be refreshed due to an error in Office.. ähnelt.
        /// </summary>
        public static string DocumentArchivedSuccessfullyInOBSALINArchiveButDocumentPreviewCouldNotBeRefreshedDueToAnErrorInOffice {
            get {
                return ResourceManager.GetString("DocumentArchivedSuccessfullyInOBSALINArchiveButDocumentPreviewCouldNotBeRefreshedDueToAnErr" +
                        "orInOffice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document can not be checked in because it is not checked out by this client. ähnelt.
        /// </summary>
        public static string DocumentCanNotBeCheckedInBecauseItIsNotCheckedOutByThisClient {
            get {
                return ResourceManager.GetString("DocumentCanNotBeCheckedInBecauseItIsNotCheckedOutByThisClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document can not be created from selected template. It&apos;s no document or template file does not exists. ähnelt.
        /// </summary>
        public static string DocumentCanNotBeCreatedFromSelectedTemplateItsNoDocumentOrTemplateFileDoesNotExists {
            get {
                return ResourceManager.GetString("DocumentCanNotBeCreatedFromSelectedTemplateItsNoDocumentOrTemplateFileDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document can not be printed ähnelt.
        /// </summary>
        public static string DocumentCannotBePrinted {
            get {
                return ResourceManager.GetString("DocumentCannotBePrinted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document can not be printed with Obsalin_Open in external program ähnelt.
        /// </summary>
        public static string DocumentCannotBePrintedWithObsalinOpenInExternalProgram {
            get {
                return ResourceManager.GetString("DocumentCannotBePrintedWithObsalinOpenInExternalProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document can only be checked in with folder ähnelt.
        /// </summary>
        public static string DocumentCanOnlyBeCheckedInWithFolder {
            get {
                return ResourceManager.GetString("DocumentCanOnlyBeCheckedInWithFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document changes can not be canceled, because document was archived actually. ähnelt.
        /// </summary>
        public static string DocumentChangesCanNotBeCanceledActually {
            get {
                return ResourceManager.GetString("DocumentChangesCanNotBeCanceledActually", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document changes couldn&apos;t be discarded ähnelt.
        /// </summary>
        public static string DocumentChangesCouldNotBeDiscarded {
            get {
                return ResourceManager.GetString("DocumentChangesCouldNotBeDiscarded", resourceCulture);
            }
        }
    }
}
