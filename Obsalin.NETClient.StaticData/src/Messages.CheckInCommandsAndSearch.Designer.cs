namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        public static string AbortCheckin {
            get {
                return ResourceManager.GetString("AbortCheckin", resourceCulture);
            }
        }
        
        public static string AbortLoadingNewVersion {
            get {
                return ResourceManager.GetString("AbortLoadingNewVersion", resourceCulture);
            }
        }
        
        public static string ActionWillBeAbortedAllDocumentsStayCheckedOut {
            get {
                return ResourceManager.GetString("ActionWillBeAbortedAllDocumentsStayCheckedOut", resourceCulture);
            }
        }
        
        public static string Actualize {
            get {
                return ResourceManager.GetString("Actualize", resourceCulture);
            }
        }
        
        public static string ActualizeLock {
            get {
                return ResourceManager.GetString("ActualizeLock", resourceCulture);
            }
        }
        
        public static string AddFileOrDirectory {
            get {
                return ResourceManager.GetString("AddFileOrDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add "{0}" to the archive.
        /// </summary>
        public static string AddFileToArchive {
            get {
                return ResourceManager.GetString("AddFileToArchive", resourceCulture);
            }
        }
        
        public static string AddView {
            get {
                return ResourceManager.GetString("AddView", resourceCulture);
            }
        }
        
        public static string AddView_Tooltip {
            get {
                return ResourceManager.GetString("AddView_Tooltip", resourceCulture);
            }
        }
        
        public static string AddingAsEmailAttachmentFailed {
            get {
                return ResourceManager.GetString("AddingAsEmailAttachmentFailed", resourceCulture);
            }
        }
        
        public static string AddingAsEmailAttachmentNotPossible {
            get {
                return ResourceManager.GetString("AddingAsEmailAttachmentNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the document "{0}" as attachment failed: {1}.
        /// </summary>
        public static string AddingDocumentAsAttachmentFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("AddingDocumentAsAttachmentFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string AddingDocumentsAndFoldersNotPossible {
            get {
                return ResourceManager.GetString("AddingDocumentsAndFoldersNotPossible", resourceCulture);
            }
        }
        
        public static string AddingFilesFolderFailed {
            get {
                return ResourceManager.GetString("AddingFilesFolderFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adding the files and folders to the archive failed: {0}.
        /// </summary>
        public static string AddingFilesFolderToArchiveFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("AddingFilesFolderToArchiveFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string AdditionalText {
            get {
                return ResourceManager.GetString("AdditionalText", resourceCulture);
            }
        }
        
        public static string AnNewUnchangedDocumentVersionWillBeCreatedInArchive {
            get {
                return ResourceManager.GetString("AnNewUnchangedDocumentVersionWillBeCreatedInArchive", resourceCulture);
            }
        }
        
        public static string Application {
            get {
                return ResourceManager.GetString("Application", resourceCulture);
            }
        }
        
        public static string ArchiveFolder_SortOrder {
            get {
                return ResourceManager.GetString("ArchiveFolder_SortOrder", resourceCulture);
            }
        }
        
        public static string ArchiveMail {
            get {
                return ResourceManager.GetString("ArchiveMail", resourceCulture);
            }
        }
        
        public static string ArchiveOnlyMail {
            get {
                return ResourceManager.GetString("ArchiveOnlyMail", resourceCulture);
            }
        }
        
        public static string ArchiveOnlyMailAttachments {
            get {
                return ResourceManager.GetString("ArchiveOnlyMailAttachments", resourceCulture);
            }
        }
        
        public static string BriefDescription {
            get {
                return ResourceManager.GetString("BriefDescription", resourceCulture);
            }
        }
        
        public static string CancelDocumentChanges {
            get {
                return ResourceManager.GetString("CancelDocumentChanges", resourceCulture);
            }
        }
        
        public static string CancelingChanges {
            get {
                return ResourceManager.GetString("CancelingChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discarding the changes failed: {0}.
        /// </summary>
        public static string CancelingChangesFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("CancelingChangesFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string CancelingDocumentChangesFailed {
            get {
                return ResourceManager.GetString("CancelingDocumentChangesFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discarding the changes of the document "{0}" failed: {1}.
        /// </summary>
        public static string CancelingDocumentChangesFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("CancelingDocumentChangesFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string CancelingDocumentChangesNotPossible {
            get {
                return ResourceManager.GetString("CancelingDocumentChangesNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The changes of "{0}" can not be discarded: it is no document or is not checked out by you.
        /// </summary>
        public static string CancelingDocumentChangesNotPossibleDocumentIsNotCheckedOutByActuallyUserOrIsNoDocument {
            get {
                return ResourceManager.GetString("CancelingDocumentChangesNotPossibleDocumentIsNotCheckedOutByActuallyUserOrIsNoDocument", resourceCulture);
            }
        }
        
        public static string CannotCheckinFolder {
            get {
                return ResourceManager.GetString("CannotCheckinFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder can not be checked in: the document "{0}" is still in use.
        /// </summary>
        public static string CannotCheckinFolderDocumentIsStillInUse {
            get {
                return ResourceManager.GetString("CannotCheckinFolderDocumentIsStillInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The sort order of the folder could not be changed: {0}.
        /// </summary>
        public static string ChangeArchiveSortOrder_ErrorMessage {
            get {
                return ResourceManager.GetString("ChangeArchiveSortOrder_ErrorMessage", resourceCulture);
            }
        }
        
        public static string ChangeArchiveSortOrder_ErrorTitle {
            get {
                return ResourceManager.GetString("ChangeArchiveSortOrder_ErrorTitle", resourceCulture);
            }
        }
        
        public static string Changed {
            get {
                return ResourceManager.GetString("Changed", resourceCulture);
            }
        }
        
        public static string ChangedPermissionsHaveOnlyAffectOnRootFolder {
            get {
                return ResourceManager.GetString("ChangedPermissionsHaveOnlyAffectOnRootFolder", resourceCulture);
            }
        }
        
        public static string ChangesMadeToDocumentsInsideOfFolderWillBeDiscarded {
            get {
                return ResourceManager.GetString("ChangesMadeToDocumentsInsideOfFolderWillBeDiscarded", resourceCulture);
            }
        }
        
        public static string ChangingUserPermissionsFailed {
            get {
                return ResourceManager.GetString("ChangingUserPermissionsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the permissions of "{0}" failed: {1}.
        /// </summary>
        public static string ChangingUserPermissionsFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("ChangingUserPermissionsFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string CheckIn {
            get {
                return ResourceManager.GetString("CheckIn", resourceCulture);
            }
        }
        
        public static string CheckInCanceled {
            get {
                return ResourceManager.GetString("CheckInCanceled", resourceCulture);
            }
        }
        
        public static string CheckInDate {
            get {
                return ResourceManager.GetString("CheckInDate", resourceCulture);
            }
        }
        
        public static string CheckInFailed {
            get {
                return ResourceManager.GetString("CheckInFailed", resourceCulture);
            }
        }
        
        public static string CheckInNotPossible {
            get {
                return ResourceManager.GetString("CheckInNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking in the document failed: {0}.
        /// </summary>
        public static string CheckInOfDocumentFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("CheckInOfDocumentFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string CheckInOfDocumentIsActuallyNotPossible {
            get {
                return ResourceManager.GetString("CheckInOfDocumentIsActuallyNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking in the document "{0}" failed: {1}.
        /// </summary>
        public static string CheckInOfDocumentNameFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("CheckInOfDocumentNameFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document "{0}" can not be checked in: you have no rights, it is not checked out or it is no archive entry.
        /// </summary>
        public static string CheckInOfDocumentNotPossibleNoRightsDocumentIsNotCheckedOutOrItsNoArchiveElement {
            get {
                return ResourceManager.GetString("CheckInOfDocumentNotPossibleNoRightsDocumentIsNotCheckedOutOrItsNoArchiveElement", resourceCulture);
            }
        }
        
        public static string CheckInOrCheckOutIsActuallyExecutingByAnotherApplication {
            get {
                return ResourceManager.GetString("CheckInOrCheckOutIsActuallyExecutingByAnotherApplication", resourceCulture);
            }
        }
        
        public static string CheckInUnchangedDocument {
            get {
                return ResourceManager.GetString("CheckInUnchangedDocument", resourceCulture);
            }
        }
        
        public static string CheckInWholeFolder {
            get {
                return ResourceManager.GetString("CheckInWholeFolder", resourceCulture);
            }
        }
        
        public static string CheckInWillBeForcedAttentionDataCanBeLostIfAnotherProcessIsStllRunning {
            get {
                return ResourceManager.GetString("CheckInWillBeForcedAttentionDataCanBeLostIfAnotherProcessIsStllRunning", resourceCulture);
            }
        }
        
        public static string CheckOutAndEdit {
            get {
                return ResourceManager.GetString("CheckOutAndEdit", resourceCulture);
            }
        }
        
        public static string CheckOutFailed {
            get {
                return ResourceManager.GetString("CheckOutFailed", resourceCulture);
            }
        }
        
        public static string CheckOutNotPossible {
            get {
                return ResourceManager.GetString("CheckOutNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking out the document failed: {0}.
        /// </summary>
        public static string CheckOutOfDocumentFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("CheckOutOfDocumentFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string CheckOutOfDocumentIsActuallyNotPossible {
            get {
                return ResourceManager.GetString("CheckOutOfDocumentIsActuallyNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document "{0}" can not be checked out: no document is selected, you have no rights or it is locked.
        /// </summary>
        public static string CheckOutOfDocumentNotPossibleNoDocumentSelectedNoRightsOrDocumentIsLocked {
            get {
                return ResourceManager.GetString("CheckOutOfDocumentNotPossibleNoDocumentSelectedNoRightsOrDocumentIsLocked", resourceCulture);
            }
        }
        
        public static string CheckOutWillBeForcedAttentionDataCanBeLostIfAnotherProcessIsStllRunning {
            get {
                return ResourceManager.GetString("CheckOutWillBeForcedAttentionDataCanBeLostIfAnotherProcessIsStllRunning", resourceCulture);
            }
        }
        
        public static string CheckedInBy {
            get {
                return ResourceManager.GetString("CheckedInBy", resourceCulture);
            }
        }
        
        public static string CheckinDocumentFromFolder {
            get {
                return ResourceManager.GetString("CheckinDocumentFromFolder", resourceCulture);
            }
        }
        
        public static string CheckinFolderInsteadOfDocument {
            get {
                return ResourceManager.GetString("CheckinFolderInsteadOfDocument", resourceCulture);
            }
        }
        
        public static string ChooseFolderForSaveAs {
            get {
                return ResourceManager.GetString("ChooseFolderForSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate automatically check in for document.
        /// </summary>
        public static string Command_Text_ActivateAutomaticallyCheckInForDocument {
            get {
                return ResourceManager.GetString("Command_Text_ActivateAutomaticallyCheckInForDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Command_Text_Add {
            get {
                return ResourceManager.GetString("Command_Text_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add assignment.
        /// </summary>
        public static string Command_Text_AddAssignment {
            get {
                return ResourceManager.GetString("Command_Text_AddAssignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add file system entry to archive.
        /// </summary>
        public static string Command_Text_AddFileSystemEntryToArchive {
            get {
                return ResourceManager.GetString("Command_Text_AddFileSystemEntryToArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add new IX server.
        /// </summary>
        public static string Command_Text_AddNewIXServer {
            get {
                return ResourceManager.GetString("Command_Text_AddNewIXServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Append document as new document version.
        /// </summary>
        public static string Command_Text_AppendDocumentAsNewDocumentVersion {
            get {
                return ResourceManager.GetString("Command_Text_AppendDocumentAsNewDocumentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Command_Text_Apply {
            get {
                return ResourceManager.GetString("Command_Text_Apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel changes and close window.
        /// </summary>
        public static string Command_Text_CancelChangesAndCloseWindow {
            get {
                return ResourceManager.GetString("Command_Text_CancelChangesAndCloseWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check in document.
        /// </summary>
        public static string Command_Text_CheckInDocument {
            get {
                return ResourceManager.GetString("Command_Text_CheckInDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check out document.
        /// </summary>
        public static string Command_Text_CheckOutDocument {
            get {
                return ResourceManager.GetString("Command_Text_CheckOutDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closes connection to indexserver.
        /// </summary>
        public static string Command_Text_ClosesConnectionToIndexserver {
            get {
                return ResourceManager.GetString("Command_Text_ClosesConnectionToIndexserver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new document from template.
        /// </summary>
        public static string Command_Text_CreateNewDocumentFromTemplate {
            get {
                return ResourceManager.GetString("Command_Text_CreateNewDocumentFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create new element in archive.
        /// </summary>
        public static string Command_Text_CreateNewElementInArchive {
            get {
                return ResourceManager.GetString("Command_Text_CreateNewElementInArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deactivate automatically check in for document.
        /// </summary>
        public static string Command_Text_DeactivateAutomaticallyCheckInForDocument {
            get {
                return ResourceManager.GetString("Command_Text_DeactivateAutomaticallyCheckInForDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete element.
        /// </summary>
        public static string Command_Text_DeleteElement {
            get {
                return ResourceManager.GetString("Command_Text_DeleteElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete IX server.
        /// </summary>
        public static string Command_Text_DeleteIXServer {
            get {
                return ResourceManager.GetString("Command_Text_DeleteIXServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete search.
        /// </summary>
        public static string Command_Text_DeleteSearch {
            get {
                return ResourceManager.GetString("Command_Text_DeleteSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit document.
        /// </summary>
        public static string Command_Text_EditDocument {
            get {
                return ResourceManager.GetString("Command_Text_EditDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit document references.
        /// </summary>
        public static string Command_Text_EditDocumentReferences {
            get {
                return ResourceManager.GetString("Command_Text_EditDocumentReferences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit IX server.
        /// </summary>
        public static string Command_Text_EditIXServer {
            get {
                return ResourceManager.GetString("Command_Text_EditIXServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit links.
        /// </summary>
        public static string Command_Text_EditLinks {
            get {
                return ResourceManager.GetString("Command_Text_EditLinks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Execute search.
        /// </summary>
        public static string Command_Text_ExecuteSearch {
            get {
                return ResourceManager.GetString("Command_Text_ExecuteSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executes an asynchronous log in on indexserver.
        /// </summary>
        public static string Command_Text_ExecutesAnAsynchronousLogInOnIndexserver {
            get {
                return ResourceManager.GetString("Command_Text_ExecutesAnAsynchronousLogInOnIndexserver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executes an asynchronous SSO log in.
        /// </summary>
        public static string Command_Text_ExecutesAnAsynchronousSSOLogIn {
            get {
                return ResourceManager.GetString("Command_Text_ExecutesAnAsynchronousSSOLogIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executes an asynchronous test to verify accessibility of specific indexserver.
        /// </summary>
        public static string Command_Text_ExecutesAnAsynchronousTestToVerifyAccessibilityOfSpecificIndexserver {
            get {
                return ResourceManager.GetString("Command_Text_ExecutesAnAsynchronousTestToVerifyAccessibilityOfSpecificIndexserver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to.
        /// </summary>
        public static string Command_Text_GoTo {
            get {
                return ResourceManager.GetString("Command_Text_GoTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import document.
        /// </summary>
        public static string Command_Text_ImportDocument {
            get {
                return ResourceManager.GetString("Command_Text_ImportDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make extended search.
        /// </summary>
        public static string Command_Text_MakeExtendedSearch {
            get {
                return ResourceManager.GetString("Command_Text_MakeExtendedSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open document.
        /// </summary>
        public static string Command_Text_OpenDocument {
            get {
                return ResourceManager.GetString("Command_Text_OpenDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open log path dialog.
        /// </summary>
        public static string Command_Text_OpenLogPathDialog {
            get {
                return ResourceManager.GetString("Command_Text_OpenLogPathDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proove if ix server is accessible.
        /// </summary>
        public static string Command_Text_ProoveIfIxServerIsAccessible {
            get {
                return ResourceManager.GetString("Command_Text_ProoveIfIxServerIsAccessible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh view.
        /// </summary>
        public static string Command_Text_RefreshView {
            get {
                return ResourceManager.GetString("Command_Text_RefreshView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Command_Text_Remove {
            get {
                return ResourceManager.GetString("Command_Text_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove assignment.
        /// </summary>
        public static string Command_Text_RemoveAssignment {
            get {
                return ResourceManager.GetString("Command_Text_RemoveAssignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore deleting element.
        /// </summary>
        public static string Command_Text_RestoreDeletingElement {
            get {
                return ResourceManager.GetString("Command_Text_RestoreDeletingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSO login.
        /// </summary>
        public static string Command_Text_SSOLogin {
            get {
                return ResourceManager.GetString("Command_Text_SSOLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as archive element.
        /// </summary>
        public static string Command_Text_SaveAsArchiveElement {
            get {
                return ResourceManager.GetString("Command_Text_SaveAsArchiveElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save settings and close window.
        /// </summary>
        public static string Command_Text_SaveSettingsAndCloseWindow {
            get {
                return ResourceManager.GetString("Command_Text_SaveSettingsAndCloseWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select user.
        /// </summary>
        public static string Command_Text_SelectUser {
            get {
                return ResourceManager.GetString("Command_Text_SelectUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send doc as ecd link.
        /// </summary>
        public static string Command_Text_SendDocAsEcdLink {
            get {
                return ResourceManager.GetString("Command_Text_SendDocAsEcdLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send doc per mail.
        /// </summary>
        public static string Command_Text_SendDocPerMail {
            get {
                return ResourceManager.GetString("Command_Text_SendDocPerMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show context menu.
        /// </summary>
        public static string Command_Text_ShowContextMenu {
            get {
                return ResourceManager.GetString("Command_Text_ShowContextMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show document.
        /// </summary>
        public static string Command_Text_ShowDocument {
            get {
                return ResourceManager.GetString("Command_Text_ShowDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show document versions.
        /// </summary>
        public static string Command_Text_ShowDocumentVersions {
            get {
                return ResourceManager.GetString("Command_Text_ShowDocumentVersions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show indexing data.
        /// </summary>
        public static string Command_Text_ShowIndexingData {
            get {
                return ResourceManager.GetString("Command_Text_ShowIndexingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show permissions management dialog.
        /// </summary>
        public static string Command_Text_ShowPermissionsManagementDialog {
            get {
                return ResourceManager.GetString("Command_Text_ShowPermissionsManagementDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start automatically check in.
        /// </summary>
        public static string Command_Text_StartAutomaticallyCheckIn {
            get {
                return ResourceManager.GetString("Command_Text_StartAutomaticallyCheckIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop automatically check in.
        /// </summary>
        public static string Command_Text_StopAutomaticallyCheckIn {
            get {
                return ResourceManager.GetString("Command_Text_StopAutomaticallyCheckIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User login.
        /// </summary>
        public static string Command_Text_UserLogin {
            get {
                return ResourceManager.GetString("Command_Text_UserLogin", resourceCulture);
            }
        }
        
        public static string CommonInfoMessage_Title {
            get {
                return ResourceManager.GetString("CommonInfoMessage_Title", resourceCulture);
            }
        }
        
        public static string Exception_SavingPerrmissionChangesFails {
            get {
                return ResourceManager.GetString("Exception_SavingPerrmissionChangesFails", resourceCulture);
            }
        }
        
        public static string ExecuteProcessForAllElements {
            get {
                return ResourceManager.GetString("ExecuteProcessForAllElements", resourceCulture);
            }
        }
        
        public static string ExpiryDate {
            get {
                return ResourceManager.GetString("ExpiryDate", resourceCulture);
            }
        }
        
        public static string FileCouldNotBeLoaded {
            get {
                return ResourceManager.GetString("FileCouldNotBeLoaded", resourceCulture);
            }
        }
        
        public static string FileIsAlreadyOpenedInAnotherProgramPleaseCloseItToLoadFileAsNewDocVersion {
            get {
                return ResourceManager.GetString("FileIsAlreadyOpenedInAnotherProgramPleaseCloseItToLoadFileAsNewDocVersion", resourceCulture);
            }
        }
        
        public static string FileIsEmpty {
            get {
                return ResourceManager.GetString("FileIsEmpty", resourceCulture);
            }
        }
        
        public static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FindResultsInObsalin {
            get {
                return ResourceManager.GetString("FindResultsInObsalin", resourceCulture);
            }
        }
        
        public static string FindResultsInOutlook {
            get {
                return ResourceManager.GetString("FindResultsInOutlook", resourceCulture);
            }
        }
        
        public static string FolderCanNotBeCreated {
            get {
                return ResourceManager.GetString("FolderCanNotBeCreated", resourceCulture);
            }
        }
        
        public static string FormFields_CheckInTransfer_AbortCheckIn_Header {
            get {
                return ResourceManager.GetString("FormFields_CheckInTransfer_AbortCheckIn_Header", resourceCulture);
            }
        }
        
        public static string FormFields_CheckInTransfer_AbortCheckIn_Message {
            get {
                return ResourceManager.GetString("FormFields_CheckInTransfer_AbortCheckIn_Message", resourceCulture);
            }
        }
        
        public static string FormFields_CheckInTransfer_CheckInAnyway_Header {
            get {
                return ResourceManager.GetString("FormFields_CheckInTransfer_CheckInAnyway_Header", resourceCulture);
            }
        }
        
        public static string FormFields_CheckInTransfer_CheckInAnyway_Message {
            get {
                return ResourceManager.GetString("FormFields_CheckInTransfer_CheckInAnyway_Message", resourceCulture);
            }
        }
        
        public static string FormFields_CheckInTransfer_Header {
            get {
                return ResourceManager.GetString("FormFields_CheckInTransfer_Header", resourceCulture);
            }
        }
        
        public static string FormFields_CheckInTransfer_Message {
            get {
                return ResourceManager.GetString("FormFields_CheckInTransfer_Message", resourceCulture);
            }
        }
        
        public static string FormFields_CheckInTransfer_Title {
            get {
                return ResourceManager.GetString("FormFields_CheckInTransfer_Title", resourceCulture);
            }
        }
        
        public static string FormFields_ConcernedFields {
            get {
                return ResourceManager.GetString("FormFields_ConcernedFields", resourceCulture);
            }
        }
        
        public static string FormFields_NewVersionTransfer_AbortCheckIn_Header {
            get {
                return ResourceManager.GetString("FormFields_NewVersionTransfer_AbortCheckIn_Header", resourceCulture);
            }
        }
        
        public static string FormFields_NewVersionTransfer_AbortCheckIn_Message {
            get {
                return ResourceManager.GetString("FormFields_NewVersionTransfer_AbortCheckIn_Message", resourceCulture);
            }
        }
        
        public static string FormFields_NewVersionTransfer_CheckInAnyway_Message {
            get {
                return ResourceManager.GetString("FormFields_NewVersionTransfer_CheckInAnyway_Message", resourceCulture);
            }
        }
        
        public static string FormFields_ShowFailedValidationResults {
            get {
                return ResourceManager.GetString("FormFields_ShowFailedValidationResults", resourceCulture);
            }
        }
        
        public static string FormFields_TransferToDocument_NotAllSuccessful_Header {
            get {
                return ResourceManager.GetString("FormFields_TransferToDocument_NotAllSuccessful_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all index fields could be written into the document: {0}.
        /// </summary>
        public static string FormFields_TransferToDocument_NotAllSuccessful_Message {
            get {
                return ResourceManager.GetString("FormFields_TransferToDocument_NotAllSuccessful_Message", resourceCulture);
            }
        }
        
        public static string FormFields_TransferToDocument_NotAllSuccessful_Title {
            get {
                return ResourceManager.GetString("FormFields_TransferToDocument_NotAllSuccessful_Title", resourceCulture);
            }
        }
        
        public static string FullText {
            get {
                return ResourceManager.GetString("FullText", resourceCulture);
            }
        }
        
        public static string GeneralNotes {
            get {
                return ResourceManager.GetString("GeneralNotes", resourceCulture);
            }
        }
        
        public static string German {
            get {
                return ResourceManager.GetString("German", resourceCulture);
            }
        }
        
        public static string GoTo {
            get {
                return ResourceManager.GetString("GoTo", resourceCulture);
            }
        }
        
        public static string GoToArchiveEntryReference {
            get {
                return ResourceManager.GetString("GoToArchiveEntryReference", resourceCulture);
            }
        }
        
        public static string GoToFailed {
            get {
                return ResourceManager.GetString("GoToFailed", resourceCulture);
            }
        }
        
        public static string GoToNotPossibleBecauseOfXcClient {
            get {
                return ResourceManager.GetString("GoToNotPossibleBecauseOfXcClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Going to the archive entry failed: {0}.
        /// </summary>
        public static string GoToToASpecificElementInArchiveFailed {
            get {
                return ResourceManager.GetString("GoToToASpecificElementInArchiveFailed", resourceCulture);
            }
        }
        
        public static string GoToToASpecificElementInArchiveFailedBecuaseOfAFailure {
            get {
                return ResourceManager.GetString("GoToToASpecificElementInArchiveFailedBecuaseOfAFailure", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string PassOnAllUserRights {
            get {
                return ResourceManager.GetString("PassOnAllUserRights", resourceCulture);
            }
        }
        
        public static string PassOnOnlyChanges {
            get {
                return ResourceManager.GetString("PassOnOnlyChanges", resourceCulture);
            }
        }
        
        public static string PassOnUserRights {
            get {
                return ResourceManager.GetString("PassOnUserRights", resourceCulture);
            }
        }
        
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        public static string PasteOfSelectedArchiveEntriesToDestinationArchiveEntry {
            get {
                return ResourceManager.GetString("PasteOfSelectedArchiveEntriesToDestinationArchiveEntry", resourceCulture);
            }
        }
        
        public static string PersonalNotes {
            get {
                return ResourceManager.GetString("PersonalNotes", resourceCulture);
            }
        }
        
        public static string Polish {
            get {
                return ResourceManager.GetString("Polish", resourceCulture);
            }
        }
        
        public static string PreparingEntriesForArchiving {
            get {
                return ResourceManager.GetString("PreparingEntriesForArchiving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to "{0}" can not be printed: it is no document or you have no rights.
        /// </summary>
        public static string PrintingArchiveEntryNotPossibleItIsNoDocumentOrUserHasNoRights {
            get {
                return ResourceManager.GetString("PrintingArchiveEntryNotPossibleItIsNoDocumentOrUserHasNoRights", resourceCulture);
            }
        }
        
        public static string PrintingDocument {
            get {
                return ResourceManager.GetString("PrintingDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printing the document "{0}" failed: {1}.
        /// </summary>
        public static string PrintingDocumentFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("PrintingDocumentFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document "{0}" can not be printed: it is not decrypted.
        /// </summary>
        public static string PrintingDocumentNotPossibleDocumentIsNotDecrypted {
            get {
                return ResourceManager.GetString("PrintingDocumentNotPossibleDocumentIsNotDecrypted", resourceCulture);
            }
        }
        
        public static string PrintingFailed {
            get {
                return ResourceManager.GetString("PrintingFailed", resourceCulture);
            }
        }
        
        public static string PrintingNotPossible {
            get {
                return ResourceManager.GetString("PrintingNotPossible", resourceCulture);
            }
        }
        
        public static string PrintsSelectedDocument {
            get {
                return ResourceManager.GetString("PrintsSelectedDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Priority field {0}.
        /// </summary>
        public static string PriorityField {
            get {
                return ResourceManager.GetString("PriorityField", resourceCulture);
            }
        }
        
        public static string ProoveIfCheckInOrCheckOutIsActuallyExecutingByAnotherApplication {
            get {
                return ResourceManager.GetString("ProoveIfCheckInOrCheckOutIsActuallyExecutingByAnotherApplication", resourceCulture);
            }
        }
        
        public static string PropagationOfUserPermissionsWasNotSuccessfully {
            get {
                return ResourceManager.GetString("PropagationOfUserPermissionsWasNotSuccessfully", resourceCulture);
            }
        }
        
        public static string ReachedMaximumNoOfViews {
            get {
                return ResourceManager.GetString("ReachedMaximumNoOfViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename the mail "{0}".
        /// </summary>
        public static string RenameEmail {
            get {
                return ResourceManager.GetString("RenameEmail", resourceCulture);
            }
        }
        
        public static string ReportForArchiveEntry {
            get {
                return ResourceManager.GetString("ReportForArchiveEntry", resourceCulture);
            }
        }
        
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        public static string RestoreNotPossible {
            get {
                return ResourceManager.GetString("RestoreNotPossible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restoring the deleted entry "{0}" failed: {1}.
        /// </summary>
        public static string RestoringDeletedArchiveElementFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("RestoringDeletedArchiveElementFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string RestoringFailed {
            get {
                return ResourceManager.GetString("RestoringFailed", resourceCulture);
            }
        }
        
        public static string RestoringOfDeletedElementFailedBecauseOfAFailure {
            get {
                return ResourceManager.GetString("RestoringOfDeletedElementFailedBecauseOfAFailure", resourceCulture);
            }
        }
        
        public static string Romanian {
            get {
                return ResourceManager.GetString("Romanian", resourceCulture);
            }
        }
        
        public static string SaveAndDontShowDialogAgain {
            get {
                return ResourceManager.GetString("SaveAndDontShowDialogAgain", resourceCulture);
            }
        }
        
        public static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        public static string SaveAsNotPossible {
            get {
                return ResourceManager.GetString("SaveAsNotPossible", resourceCulture);
            }
        }
        
        public static string SaveAs_DocumentType {
            get {
                return ResourceManager.GetString("SaveAs_DocumentType", resourceCulture);
            }
        }
        
        public static string SaveDocumentAs {
            get {
                return ResourceManager.GetString("SaveDocumentAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document "{0}" can not be saved: it is not decrypted.
        /// </summary>
        public static string SavingDocumentNotPossibleDocNotDecrypted {
            get {
                return ResourceManager.GetString("SavingDocumentNotPossibleDocNotDecrypted", resourceCulture);
            }
        }
        
        public static string SavingFailed {
            get {
                return ResourceManager.GetString("SavingFailed", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_IndexField {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_IndexField", resourceCulture);
            }
        }
        
        public static string SearchArea {
            get {
                return ResourceManager.GetString("SearchArea", resourceCulture);
            }
        }
        
        public static string SearchFilter_EntryType_Term {
            get {
                return ResourceManager.GetString("SearchFilter_EntryType_Term", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All folders and {0}.
        /// </summary>
        public static string SearchFilter_ObjectType_AllFoldersAndApplication {
            get {
                return ResourceManager.GetString("SearchFilter_ObjectType_AllFoldersAndApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} and all folders.
        /// </summary>
        public static string SearchFilter_ObjectType_ApplicationAndAllFolders {
            get {
                return ResourceManager.GetString("SearchFilter_ObjectType_ApplicationAndAllFolders", resourceCulture);
            }
        }
        
        public static string SearchFilter_ObjectType_Term {
            get {
                return ResourceManager.GetString("SearchFilter_ObjectType_Term", resourceCulture);
            }
        }
        
        public static string SearchFilter_Remove {
            get {
                return ResourceManager.GetString("SearchFilter_Remove", resourceCulture);
            }
        }
        
        public static string SearchInIndexData {
            get {
                return ResourceManager.GetString("SearchInIndexData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search index field {0}.
        /// </summary>
        public static string SearchIndexField {
            get {
                return ResourceManager.GetString("SearchIndexField", resourceCulture);
            }
        }
        
        public static string SearchMask {
            get {
                return ResourceManager.GetString("SearchMask", resourceCulture);
            }
        }
        
        public static string SearchMode {
            get {
                return ResourceManager.GetString("SearchMode", resourceCulture);
            }
        }
        
        public static string SearchMode_OR {
            get {
                return ResourceManager.GetString("SearchMode_OR", resourceCulture);
            }
        }
        
        public static string SearchOnlyInActuallySelectedArchiveFolder {
            get {
                return ResourceManager.GetString("SearchOnlyInActuallySelectedArchiveFolder", resourceCulture);
            }
        }
        
        public static string SearchOption_ModeType_OR {
            get {
                return ResourceManager.GetString("SearchOption_ModeType_OR", resourceCulture);
            }
        }
        
        public static string SearchOptions_VersionComment {
            get {
                return ResourceManager.GetString("SearchOptions_VersionComment", resourceCulture);
            }
        }
        
        public static string SearchScope_CurrentFolder {
            get {
                return ResourceManager.GetString("SearchScope_CurrentFolder", resourceCulture);
            }
        }
        
        public static string SearchTerm {
            get {
                return ResourceManager.GetString("SearchTerm", resourceCulture);
            }
        }
        
        public static string Search_AddSeachFavorite_Error_Header {
            get {
                return ResourceManager.GetString("Search_AddSeachFavorite_Error_Header", resourceCulture);
            }
        }
        
        public static string Search_AddSeachFavorite_Error_Message {
            get {
                return ResourceManager.GetString("Search_AddSeachFavorite_Error_Message", resourceCulture);
            }
        }
        
        public static string Search_AddSearchFavorite {
            get {
                return ResourceManager.GetString("Search_AddSearchFavorite", resourceCulture);
            }
        }
        
        public static string Search_RecentSearches {
            get {
                return ResourceManager.GetString("Search_RecentSearches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected file is the same as the work version of the document.
        /// </summary>
        public static string SelectedDocumentFileIsTheSameAsActuallyDocumentWorkVersion {
            get {
                return ResourceManager.GetString("SelectedDocumentFileIsTheSameAsActuallyDocumentWorkVersion", resourceCulture);
            }
        }
        
        public static string french {
            get {
                return ResourceManager.GetString("french", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show application configuration.
        /// </summary>
        public static string Command_Text_ShowApplicationConfiguration {
            get {
                return ResourceManager.GetString("Command_Text_ShowApplicationConfiguration", resourceCulture);
            }
        }
        
        public static string AdjustDocDateToToday {
            get {
                return ResourceManager.GetString("AdjustDocDateToToday", resourceCulture);
            }
        }
        
        public static string ExecuteSearchFavoriteFunction_Error_Header {
            get {
                return ResourceManager.GetString("ExecuteSearchFavoriteFunction_Error_Header", resourceCulture);
            }
        }
        
        public static string ExecuteSearchFavoriteFunction_Error_Message {
            get {
                return ResourceManager.GetString("ExecuteSearchFavoriteFunction_Error_Message", resourceCulture);
            }
        }
        
        public static string ExecuteSearchFavoriteFunction_Error_Title {
            get {
                return ResourceManager.GetString("ExecuteSearchFavoriteFunction_Error_Title", resourceCulture);
            }
        }
        
        public static string Functions_ChangeSearchScope {
            get {
                return ResourceManager.GetString("Functions_ChangeSearchScope", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_Date {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_Date", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_FiledBy {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_FiledBy", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_FilingDate {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_FilingDate", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_MailFrom {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_MailFrom", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_MailTo {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_MailTo", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_Mask {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_Mask", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_ObjectType {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_ObjectType", resourceCulture);
            }
        }
        
        public static string ScreenTip_SearchFilter_Owner {
            get {
                return ResourceManager.GetString("ScreenTip_SearchFilter_Owner", resourceCulture);
            }
        }
        
        public static string SearchInOutlook {
            get {
                return ResourceManager.GetString("SearchInOutlook", resourceCulture);
            }
        }
        
        public static string Search_CloseSearch {
            get {
                return ResourceManager.GetString("Search_CloseSearch", resourceCulture);
            }
        }
        
        public static string Search_Favorites {
            get {
                return ResourceManager.GetString("Search_Favorites", resourceCulture);
            }
        }
        
        public static string Search_ManageSearchFavorites {
            get {
                return ResourceManager.GetString("Search_ManageSearchFavorites", resourceCulture);
            }
        }
        
        public static string SelectedFileSystemEntriesCanNotBeArchivedNoDestinationFolderWasSelected {
            get {
                return ResourceManager.GetString("SelectedFileSystemEntriesCanNotBeArchivedNoDestinationFolderWasSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value of "{0}" is missing, too short or too long.
        /// </summary>
        public static string IndexDataOfFieldIsNotValid {
            get {
                return ResourceManager.GetString("IndexDataOfFieldIsNotValid", resourceCulture);
            }
        }
    }
}
