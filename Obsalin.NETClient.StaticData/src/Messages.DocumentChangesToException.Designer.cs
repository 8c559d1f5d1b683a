namespace Obsalin.NETClient.StaticData;


/// <summary>
///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
/// </summary>
// Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
// -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
// Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
// mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
public partial class Messages {
    public static string DocumentChangesCouldNotBeDiscardedPleaseCloseOpenedDocumentAndTryToDiscardItAgainBySelectingDocumentInArchiveAnExecutingDiscardChangesFunction {
        get => ResourceManager.GetString("DocumentChangesCouldNotBeDiscardedPleaseCloseOpenedDocumentAndTryToDiscardItAgainBySelectingDocumentInArchiveAnExecutingDiscardChangesFunction", resourceCulture)!;
    }

    public static string DocumentChangesWillBeCanceldAttentionDataCanBeLostIfAnotherProcessIsStillRunning {
        get => ResourceManager.GetString("DocumentChangesWillBeCanceldAttentionDataCanBeLostIfAnotherProcessIsStillRunning", resourceCulture)!;
    }

    public static string DocumentChangesWillNotBeCanceledYouCanCancelItLaterWhenTheOtherProcessIsFinished {
        get => ResourceManager.GetString("DocumentChangesWillNotBeCanceledYouCanCancelItLaterWhenTheOtherProcessIsFinished", resourceCulture)!;
    }

    public static string DocumentContentProtected {
        get => ResourceManager.GetString("DocumentContentProtected", resourceCulture)!;
    }

    public static string DocumentContentProtectionCouldNotBeRemovedEnteredPasswordForRemovingProtectionIsWrong {
        get => ResourceManager.GetString("DocumentContentProtectionCouldNotBeRemovedEnteredPasswordForRemovingProtectionIsWrong", resourceCulture)!;
    }

    public static string DocumentCouldNotBeCheckedIn {
        get => ResourceManager.GetString("DocumentCouldNotBeCheckedIn", resourceCulture)!;
    }

    public static string DocumentCouldNotBeCheckedInPleaseCloseOpenedDocumentAndTryAgainToCheckInTheSameDocumentFromArchiveByExecuteOfCheckInFunction {
        get => ResourceManager.GetString("DocumentCouldNotBeCheckedInPleaseCloseOpenedDocumentAndTryAgainToCheckInTheSameDocumentFromArchiveByExecuteOfCheckInFunction", resourceCulture)!;
    }

    public static string DocumentDate {
        get => ResourceManager.GetString("DocumentDate", resourceCulture)!;
    }

    public static string DocumentDecryptionFailedBecauseOfFollowingFailure {
        get => ResourceManager.GetString("DocumentDecryptionFailedBecauseOfFollowingFailure", resourceCulture)!;
    }

    public static string DocumentEncrypted_ReadFormFields_Title {
        get => ResourceManager.GetString("DocumentEncrypted_ReadFormFields_Title", resourceCulture)!;
    }

    public static string DocumentEncrypted_TransferIndexData_Message {
        get => ResourceManager.GetString("DocumentEncrypted_TransferIndexData_Message", resourceCulture)!;
    }

    public static string DocumentEncrypted_TransferIndexData_Title {
        get => ResourceManager.GetString("DocumentEncrypted_TransferIndexData_Title", resourceCulture)!;
    }

    public static string DocumentFromTemplate {
        get => ResourceManager.GetString("DocumentFromTemplate", resourceCulture)!;
    }

    public static string DocumentFromTemplate_Failed_MissingUserRights {
        get => ResourceManager.GetString("DocumentFromTemplate_Failed_MissingUserRights", resourceCulture)!;
    }

    public static string DocumentInProcessing {
        get => ResourceManager.GetString("DocumentInProcessing", resourceCulture)!;
    }

    public static string DocumentIsEncryptedPleaseEnterPaswordForDecryptionOfIt {
        get => ResourceManager.GetString("DocumentIsEncryptedPleaseEnterPaswordForDecryptionOfIt", resourceCulture)!;
    }

    public static string DocumentIsGreaterThanXMBDownloadOfItCanTakeALongTimeInThatTimeNoOtherActionsArePossible {
        get => ResourceManager.GetString("DocumentIsGreaterThanXMBDownloadOfItCanTakeALongTimeInThatTimeNoOtherActionsArePossible", resourceCulture)!;
    }

    public static string DocumentMode {
        get => ResourceManager.GetString("DocumentMode", resourceCulture)!;
    }

    public static string DocumentNotChanged {
        get => ResourceManager.GetString("DocumentNotChanged", resourceCulture)!;
    }

    public static string DocumentNotChangedAfterCheckOutWhatDoYouWantToDoWithIt {
        get => ResourceManager.GetString("DocumentNotChangedAfterCheckOutWhatDoYouWantToDoWithIt", resourceCulture)!;
    }

    public static string DocumentNotExistsInArchive {
        get => ResourceManager.GetString("DocumentNotExistsInArchive", resourceCulture)!;
    }

    public static string DocumentOpenedForViewCanNotBeChanged {
        get => ResourceManager.GetString("DocumentOpenedForViewCanNotBeChanged", resourceCulture)!;
    }

    public static string Documents {
        get => ResourceManager.GetString("Documents", resourceCulture)!;
    }

    public static string DocumentSize {
        get => ResourceManager.GetString("DocumentSize", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_ButtonMessage_CloseOutlook {
        get => ResourceManager.GetString("DocumentsStillInProcessing_ButtonMessage_CloseOutlook", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_ButtonMessage_Disconnect {
        get => ResourceManager.GetString("DocumentsStillInProcessing_ButtonMessage_Disconnect", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_CloseApplication_Message {
        get => ResourceManager.GetString("DocumentsStillInProcessing_CloseApplication_Message", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_Disconnect {
        get => ResourceManager.GetString("DocumentsStillInProcessing_Disconnect", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_Disconnect_Message {
        get => ResourceManager.GetString("DocumentsStillInProcessing_Disconnect_Message", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_Message {
        get => ResourceManager.GetString("DocumentsStillInProcessing_Message", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_MoveToInProcessing {
        get => ResourceManager.GetString("DocumentsStillInProcessing_MoveToInProcessing", resourceCulture)!;
    }

    public static string DocumentsStillInProcessing_MoveToInUse_Message {
        get => ResourceManager.GetString("DocumentsStillInProcessing_MoveToInUse_Message", resourceCulture)!;
    }

    public static string DocumentState {
        get => ResourceManager.GetString("DocumentState", resourceCulture)!;
    }

    public static string DocumentStatus_CheckedOut {
        get => ResourceManager.GetString("DocumentStatus_CheckedOut", resourceCulture)!;
    }

    public static string DocumentStatus_Deleted {
        get => ResourceManager.GetString("DocumentStatus_Deleted", resourceCulture)!;
    }

    public static string DocumentStatus_Loading {
        get => ResourceManager.GetString("DocumentStatus_Loading", resourceCulture)!;
    }

    public static string DocumentStatus_NotVersionized {
        get => ResourceManager.GetString("DocumentStatus_NotVersionized", resourceCulture)!;
    }

    public static string DocumentStatus_Preview {
        get => ResourceManager.GetString("DocumentStatus_Preview", resourceCulture)!;
    }

    public static string DocumentStatus_Template {
        get => ResourceManager.GetString("DocumentStatus_Template", resourceCulture)!;
    }

    public static string DocumentStatus_WebDav {
        get => ResourceManager.GetString("DocumentStatus_WebDav", resourceCulture)!;
    }

    public static string DocumentSuccessfullyCreatedFromDocTemplateCouldNotBeOpenedBecauseOfAnErrorInOffice_SelectDocumentAndOpenItForEditing {
        get => ResourceManager.GetString("DocumentSuccessfullyCreatedFromDocTemplateCouldNotBeOpenedBecauseOfAnErrorInOffice_SelectDocumentAndOpenItForEditing", resourceCulture)!;
    }

    public static string DocumentVersion {
        get => ResourceManager.GetString("DocumentVersion", resourceCulture)!;
    }

    public static string DocumentVersions {
        get => ResourceManager.GetString("DocumentVersions", resourceCulture)!;
    }

    public static string DocumentVersions_NoVersions {
        get => ResourceManager.GetString("DocumentVersions_NoVersions", resourceCulture)!;
    }

    public static string DocumentVersionsCanNotBeShowedSelectedElementIsNotDocument {
        get => ResourceManager.GetString("DocumentVersionsCanNotBeShowedSelectedElementIsNotDocument", resourceCulture)!;
    }

    public static string DocumentVersionsFrom {
        get => ResourceManager.GetString("DocumentVersionsFrom", resourceCulture)!;
    }

    public static string DocumentVersionsManagement {
        get => ResourceManager.GetString("DocumentVersionsManagement", resourceCulture)!;
    }

    public static string DocumentWillNotBeCheckedInYouCanCheckInItWhenOtherProcessIsFinished {
        get => ResourceManager.GetString("DocumentWillNotBeCheckedInYouCanCheckInItWhenOtherProcessIsFinished", resourceCulture)!;
    }

    public static string DocumentWillNotBeCheckedOutYouCanCheckOutItWhenOtherProcessIsFinished {
        get => ResourceManager.GetString("DocumentWillNotBeCheckedOutYouCanCheckOutItWhenOtherProcessIsFinished", resourceCulture)!;
    }

    public static string DocumentWithTheSameNameIsAlreadyOpened {
        get => ResourceManager.GetString("DocumentWithTheSameNameIsAlreadyOpened", resourceCulture)!;
    }

    public static string DocumentWithTheSameNameIsAlreadyOpened_TwoDocumentsWithTheSameNameCanNotBeOpenedInExcel_EitherIfTheyAreInDifferentFolders_YouMustCloseFirstDocumentToOpenSecondDocument {
        get => ResourceManager.GetString("DocumentWithTheSameNameIsAlreadyOpened_TwoDocumentsWithTheSameNameCanNotBeOpenedInExcel_EitherIfTheyAreInDifferentFolders_YouMustCloseFirstDocumentToOpenSecondDocument", resourceCulture)!;
    }

    public static string DocxExtension {
        get => ResourceManager.GetString("DocxExtension", resourceCulture)!;
    }

    public static string DoneSearches {
        get => ResourceManager.GetString("DoneSearches", resourceCulture)!;
    }

    public static string DontShowDialogAgain {
        get => ResourceManager.GetString("DontShowDialogAgain", resourceCulture)!;
    }

    public static string DoSearch {
        get => ResourceManager.GetString("DoSearch", resourceCulture)!;
    }

    public static string dot {
        get => ResourceManager.GetString("dot", resourceCulture)!;
    }

    public static string DownloadingDocument {
        get => ResourceManager.GetString("DownloadingDocument", resourceCulture)!;
    }

    public static string DownWard {
        get => ResourceManager.GetString("DownWard", resourceCulture)!;
    }

    public static string DoYouWantToDeleteTheArchiveView {
        get => ResourceManager.GetString("DoYouWantToDeleteTheArchiveView", resourceCulture)!;
    }

    public static string DoYouWantToDiscardChanges {
        get => ResourceManager.GetString("DoYouWantToDiscardChanges", resourceCulture)!;
    }

    public static string DoYouWantToSaveChanges {
        get => ResourceManager.GetString("DoYouWantToSaveChanges", resourceCulture)!;
    }

    public static string DragAndDropOfElementInSelectedFolderIsNotPossibleUserHasNoRights {
        get => ResourceManager.GetString("DragAndDropOfElementInSelectedFolderIsNotPossibleUserHasNoRights", resourceCulture)!;
    }

    public static string DubletteFound {
        get => ResourceManager.GetString("DubletteFound", resourceCulture)!;
    }

    public static string Dubletteproving {
        get => ResourceManager.GetString("Dubletteproving", resourceCulture)!;
    }

    public static string Dutch_The_Netherlands {
        get => ResourceManager.GetString("Dutch_The_Netherlands", resourceCulture)!;
    }

    public static string DynamicArchivePath {
        get => ResourceManager.GetString("DynamicArchivePath", resourceCulture)!;
    }

    public static string DynamicKeywordList_ServerError_Header {
        get => ResourceManager.GetString("DynamicKeywordList_ServerError_Header", resourceCulture)!;
    }

    public static string DynamicKeywordList_ServerError_Message {
        get => ResourceManager.GetString("DynamicKeywordList_ServerError_Message", resourceCulture)!;
    }

    public static string DynamicZoomMode {
        get => ResourceManager.GetString("DynamicZoomMode", resourceCulture)!;
    }

    public static string EachSubEntriesGetsTheSameUserPermissionsAsARootFolder {
        get => ResourceManager.GetString("EachSubEntriesGetsTheSameUserPermissionsAsARootFolder", resourceCulture)!;
    }

    public static string ECD_ArchiveEntryReferencedByLinkCouldNotBeLoaded {
        get => ResourceManager.GetString("ECD_ArchiveEntryReferencedByLinkCouldNotBeLoaded", resourceCulture)!;
    }

    public static string ECD_ArchiveEntryReferencedByLinkCouldNotBeLoadedBecauseOfMissingPermissions {
        get => ResourceManager.GetString("ECD_ArchiveEntryReferencedByLinkCouldNotBeLoadedBecauseOfMissingPermissions", resourceCulture)!;
    }

    public static string ECD_ArchiveNotFound_NoOtherClientAvailable {
        get => ResourceManager.GetString("ECD_ArchiveNotFound_NoOtherClientAvailable", resourceCulture)!;
    }

    public static string ECD_ArchiveNotFound_OpenInOtherClient {
        get => ResourceManager.GetString("ECD_ArchiveNotFound_OpenInOtherClient", resourceCulture)!;
    }

    public static string ECD_LinkCouldNotBeLoadedBecauseOfFollowingFailure {
        get => ResourceManager.GetString("ECD_LinkCouldNotBeLoadedBecauseOfFollowingFailure", resourceCulture)!;
    }

    public static string ECD_LinkIsInOtherArchive {
        get => ResourceManager.GetString("ECD_LinkIsInOtherArchive", resourceCulture)!;
    }

    public static string ECD_LoadingAndShowingLinkReferencedDocumentFailed {
        get => ResourceManager.GetString("ECD_LoadingAndShowingLinkReferencedDocumentFailed", resourceCulture)!;
    }

    public static string ECD_OpenLink {
        get => ResourceManager.GetString("ECD_OpenLink", resourceCulture)!;
    }

    public static string ECD_OpenLinkInOtherArchive_NoOtherClientAvailable_Message {
        get => ResourceManager.GetString("ECD_OpenLinkInOtherArchive_NoOtherClientAvailable_Message", resourceCulture)!;
    }

    public static string ECD_OpenLinkInOtherArchive_OtherClientAvailable_Message {
        get => ResourceManager.GetString("ECD_OpenLinkInOtherArchive_OtherClientAvailable_Message", resourceCulture)!;
    }

    public static string ECD_OpenLinkWithOtherClientButton_Message {
        get => ResourceManager.GetString("ECD_OpenLinkWithOtherClientButton_Message", resourceCulture)!;
    }

    public static string ECD_OpenLinkWithOtherClientButton_Title {
        get => ResourceManager.GetString("ECD_OpenLinkWithOtherClientButton_Title", resourceCulture)!;
    }

    public static string ECD_OpenLinkWithOutlookClientButton_Message {
        get => ResourceManager.GetString("ECD_OpenLinkWithOutlookClientButton_Message", resourceCulture)!;
    }

    public static string ECDLinkOption_OpenWithDefaultApplication {
        get => ResourceManager.GetString("ECDLinkOption_OpenWithDefaultApplication", resourceCulture)!;
    }

    public static string ECDLinkOption_OpenWithOutlook {
        get => ResourceManager.GetString("ECDLinkOption_OpenWithOutlook", resourceCulture)!;
    }

    public static string Edit {
        get => ResourceManager.GetString("Edit", resourceCulture)!;
    }

    public static string Edit_Document {
        get => ResourceManager.GetString("Edit_Document", resourceCulture)!;
    }

    public static string EditArchiveView {
        get => ResourceManager.GetString("EditArchiveView", resourceCulture)!;
    }

    public static string EditByDoubleClick {
        get => ResourceManager.GetString("EditByDoubleClick", resourceCulture)!;
    }

    public static string EditDocument {
        get => ResourceManager.GetString("EditDocument", resourceCulture)!;
    }

    public static string EditIndexDataAgain {
        get => ResourceManager.GetString("EditIndexDataAgain", resourceCulture)!;
    }

    public static string Editing {
        get => ResourceManager.GetString("Editing", resourceCulture)!;
    }

    public static string EditingBy {
        get => ResourceManager.GetString("EditingBy", resourceCulture)!;
    }

    public static string EditingDocument {
        get => ResourceManager.GetString("EditingDocument", resourceCulture)!;
    }

    public static string EditingDocumentIsNotPossibleDocumentIsNotCheckedOutForEditingOrItsNoDocument {
        get => ResourceManager.GetString("EditingDocumentIsNotPossibleDocumentIsNotCheckedOutForEditingOrItsNoDocument", resourceCulture)!;
    }

    public static string EditingDocumentNotPossibleCheckOutFileNotFoundOrDoesNotExists {
        get => ResourceManager.GetString("EditingDocumentNotPossibleCheckOutFileNotFoundOrDoesNotExists", resourceCulture)!;
    }

    public static string EditingDocuments {
        get => ResourceManager.GetString("EditingDocuments", resourceCulture)!;
    }

    public static string EditingFailed {
        get => ResourceManager.GetString("EditingFailed", resourceCulture)!;
    }

    public static string EditingNotPossible {
        get => ResourceManager.GetString("EditingNotPossible", resourceCulture)!;
    }

    public static string EditingOfArchiveElementNotPossible {
        get => ResourceManager.GetString("EditingOfArchiveElementNotPossible", resourceCulture)!;
    }

    public static string EditingOfDocumentIsPossible {
        get => ResourceManager.GetString("EditingOfDocumentIsPossible", resourceCulture)!;
    }

    public static string EditIXServer {
        get => ResourceManager.GetString("EditIXServer", resourceCulture)!;
    }

    public static string Editor {
        get => ResourceManager.GetString("Editor", resourceCulture)!;
    }

    public static string EditPermissions {
        get => ResourceManager.GetString("EditPermissions", resourceCulture)!;
    }

    public static string Elements {
        get => ResourceManager.GetString("Elements", resourceCulture)!;
    }

    public static string OBSALIN {
        get => ResourceManager.GetString("OBSALIN", resourceCulture)!;
    }

    public static string OBSALIN_Search {
        get => ResourceManager.GetString("OBSALIN_Search", resourceCulture)!;
    }

    public static string OBSALINArchive {
        get => ResourceManager.GetString("OBSALINArchive", resourceCulture)!;
    }

    public static string OBSALINCouldNotBeLoggedIn {
        get => ResourceManager.GetString("OBSALINCouldNotBeLoggedIn", resourceCulture)!;
    }

    public static string OBSALINDocument {
        get => ResourceManager.GetString("OBSALINDocument", resourceCulture)!;
    }

    public static string ObsalinFeed {
        get => ResourceManager.GetString("ObsalinFeed", resourceCulture)!;
    }

    public static string OBSALINIndexDataSearchInfo {
        get => ResourceManager.GetString("OBSALINIndexDataSearchInfo", resourceCulture)!;
    }

    public static string ObsalinNavigationBar {
        get => ResourceManager.GetString("ObsalinNavigationBar", resourceCulture)!;
    }

    public static string ELOOUTL1 {
        get => ResourceManager.GetString("ELOOUTL1", resourceCulture)!;
    }

    public static string ELOOUTL2 {
        get => ResourceManager.GetString("ELOOUTL2", resourceCulture)!;
    }

    public static string OBSALINPositionAreaChanged {
        get => ResourceManager.GetString("OBSALINPositionAreaChanged", resourceCulture)!;
    }

    public static string OBSALINPositionAreaChangedYouHaveToRestartMicrosoftOfficeApplication {
        get => ResourceManager.GetString("OBSALINPositionAreaChangedYouHaveToRestartMicrosoftOfficeApplication", resourceCulture)!;
    }

    public static string OBSALINSearch {
        get => ResourceManager.GetString("OBSALINSearch", resourceCulture)!;
    }

    public static string OBSALINSearchOptions {
        get => ResourceManager.GetString("OBSALINSearchOptions", resourceCulture)!;
    }

    public static string OBSALINSection {
        get => ResourceManager.GetString("OBSALINSection", resourceCulture)!;
    }

    public static string ObsalinUserNameVariable {
        get => ResourceManager.GetString("ObsalinUserNameVariable", resourceCulture)!;
    }

    public static string OBSALINWindowsClientCheckOutDirectory {
        get => ResourceManager.GetString("OBSALINWindowsClientCheckOutDirectory", resourceCulture)!;
    }

    public static string Email {
        get => ResourceManager.GetString("Email", resourceCulture)!;
    }

    public static string Email_Bcc {
        get => ResourceManager.GetString("Email_Bcc", resourceCulture)!;
    }

    public static string Email_Cc {
        get => ResourceManager.GetString("Email_Cc", resourceCulture)!;
    }

    public static string Email_Forward {
        get => ResourceManager.GetString("Email_Forward", resourceCulture)!;
    }

    public static string Email_Reply {
        get => ResourceManager.GetString("Email_Reply", resourceCulture)!;
    }

    public static string Email_Reply_to_All {
        get => ResourceManager.GetString("Email_Reply_to_All", resourceCulture)!;
    }

    public static string EmailStorage {
        get => ResourceManager.GetString("EmailStorage", resourceCulture)!;
    }

    public static string EmailWillBeTogetherWithTheirAttachmentsCheckedIntoArchive {
        get => ResourceManager.GetString("EmailWillBeTogetherWithTheirAttachmentsCheckedIntoArchive", resourceCulture)!;
    }

    public static string EncryptDocument {
        get => ResourceManager.GetString("EncryptDocument", resourceCulture)!;
    }

    public static string EncryptedDocument {
        get => ResourceManager.GetString("EncryptedDocument", resourceCulture)!;
    }

    public static string EncryptedDocument_Caption {
        get => ResourceManager.GetString("EncryptedDocument_Caption", resourceCulture)!;
    }

    public static string EncryptedDocumentVersion {
        get => ResourceManager.GetString("EncryptedDocumentVersion", resourceCulture)!;
    }

    public static string EncryptedWordDocument {
        get => ResourceManager.GetString("EncryptedWordDocument", resourceCulture)!;
    }

    public static string English {
        get => ResourceManager.GetString("English", resourceCulture)!;
    }

    public static string EnterDocMask {
        get => ResourceManager.GetString("EnterDocMask", resourceCulture)!;
    }

    public static string EnteredNameIsToLongAndMustBeReduced {
        get => ResourceManager.GetString("EnteredNameIsToLongAndMustBeReduced", resourceCulture)!;
    }

    public static string EnteredNumberMustHaveMinimumNDigitsAndCanHaveMaximumLengthOfNDigits {
        get => ResourceManager.GetString("EnteredNumberMustHaveMinimumNDigitsAndCanHaveMaximumLengthOfNDigits", resourceCulture)!;
    }

    public static string EnteredPasswordForDecryptionDoesNotExists {
        get => ResourceManager.GetString("EnteredPasswordForDecryptionDoesNotExists", resourceCulture)!;
    }

    public static string EnteredTextForCommentIsTooLongTextLengthCanOnlyBeXChar {
        get => ResourceManager.GetString("EnteredTextForCommentIsTooLongTextLengthCanOnlyBeXChar", resourceCulture)!;
    }

    public static string EnteredValueIsInvalidHereCanOnlyBeEntredNumberWithSixDecimalPlaces {
        get => ResourceManager.GetString("EnteredValueIsInvalidHereCanOnlyBeEntredNumberWithSixDecimalPlaces", resourceCulture)!;
    }

    public static string EnteredValueIsInvalidHereCanOnlyBeNumberWithOneDecimalPlaceBeEntered {
        get => ResourceManager.GetString("EnteredValueIsInvalidHereCanOnlyBeNumberWithOneDecimalPlaceBeEntered", resourceCulture)!;
    }

    public static string EnteredValueIsInvalidHereCanOnlyNumberBeEntredWithFourDecimalPlaces {
        get => ResourceManager.GetString("EnteredValueIsInvalidHereCanOnlyNumberBeEntredWithFourDecimalPlaces", resourceCulture)!;
    }

    public static string EnteredValueIsInvalidHereCanOnlyNumbersBeEntered {
        get => ResourceManager.GetString("EnteredValueIsInvalidHereCanOnlyNumbersBeEntered", resourceCulture)!;
    }

    public static string EnteredValueIsInvalidHereCanOnlyNumberWithTwoDecimalPlacesBeEntered {
        get => ResourceManager.GetString("EnteredValueIsInvalidHereCanOnlyNumberWithTwoDecimalPlacesBeEntered", resourceCulture)!;
    }

    public static string EnteredValueIsInvalidHereCanOnlyNumericalValuesBeEntered1 {
        get => ResourceManager.GetString("EnteredValueIsInvalidHereCanOnlyNumericalValuesBeEntered1", resourceCulture)!;
    }

    public static string EnterFileType {
        get => ResourceManager.GetString("EnterFileType", resourceCulture)!;
    }

    public static string Entries {
        get => ResourceManager.GetString("Entries", resourceCulture)!;
    }

    public static string Entry {
        get => ResourceManager.GetString("Entry", resourceCulture)!;
    }

    public static string Entry_IsLinked {
        get => ResourceManager.GetString("Entry_IsLinked", resourceCulture)!;
    }

    public static string Entry_IsNotLinked {
        get => ResourceManager.GetString("Entry_IsNotLinked", resourceCulture)!;
    }

    public static string EntryCannotBeMoved {
        get => ResourceManager.GetString("EntryCannotBeMoved", resourceCulture)!;
    }

    public static string EntryCanNotBeMoved_PossibleReasons {
        get => ResourceManager.GetString("EntryCanNotBeMoved_PossibleReasons", resourceCulture)!;
    }

    public static string EntryHasAReferenceWhatHaveToBeDeleted {
        get => ResourceManager.GetString("EntryHasAReferenceWhatHaveToBeDeleted", resourceCulture)!;
    }

    public static string EntryIsReferenceWhatHaveToBeDeleted {
        get => ResourceManager.GetString("EntryIsReferenceWhatHaveToBeDeleted", resourceCulture)!;
    }

    public static string EntryMovedInDirectoryWithManualSortOrder_Message {
        get => ResourceManager.GetString("EntryMovedInDirectoryWithManualSortOrder_Message", resourceCulture)!;
    }

    public static string EntryMovedInDirectoryWithManualSortOrder_Title {
        get => ResourceManager.GetString("EntryMovedInDirectoryWithManualSortOrder_Title", resourceCulture)!;
    }

    public static string EntryMovedWithDragDrop {
        get => ResourceManager.GetString("EntryMovedWithDragDrop", resourceCulture)!;
    }

    public static string EntryType {
        get => ResourceManager.GetString("EntryType", resourceCulture)!;
    }

    public static string EntryWillBeInsertedBelowFolder {
        get => ResourceManager.GetString("EntryWillBeInsertedBelowFolder", resourceCulture)!;
    }

    public static string EntryWithReferenceDeleting {
        get => ResourceManager.GetString("EntryWithReferenceDeleting", resourceCulture)!;
    }

    public static string Error_GoTo_Header {
        get => ResourceManager.GetString("Error_GoTo_Header", resourceCulture)!;
    }

    public static string Error_GoTo_Message_NoPermissionOrDeleted {
        get => ResourceManager.GetString("Error_GoTo_Message_NoPermissionOrDeleted", resourceCulture)!;
    }

    public static string Error_MsgFileIsNotSupported {
        get => ResourceManager.GetString("Error_MsgFileIsNotSupported", resourceCulture)!;
    }

    public static string ErrorWhenMovingEntriesPerDragDrop_Message {
        get => ResourceManager.GetString("ErrorWhenMovingEntriesPerDragDrop_Message", resourceCulture)!;
    }

    public static string ErrorWhenMovingEntriesPerDragDrop_Title {
        get => ResourceManager.GetString("ErrorWhenMovingEntriesPerDragDrop_Title", resourceCulture)!;
    }

    public static string ErrorWhenMovingEntryPerDragDrop_Message {
        get => ResourceManager.GetString("ErrorWhenMovingEntryPerDragDrop_Message", resourceCulture)!;
    }

    public static string ErrorWhenOpeningDialog {
        get => ResourceManager.GetString("ErrorWhenOpeningDialog", resourceCulture)!;
    }

    public static string Everyone {
        get => ResourceManager.GetString("Everyone", resourceCulture)!;
    }

    public static string Excel {
        get => ResourceManager.GetString("Excel", resourceCulture)!;
    }

    public static string ExcelDocumentViewModeChanged {
        get => ResourceManager.GetString("ExcelDocumentViewModeChanged", resourceCulture)!;
    }

    public static string ExcelDocumentViewModeChangedForCorrectlyForOfOBSALINClientForMicrosoftExcelExcelMustBeRestarted {
        get => ResourceManager.GetString("ExcelDocumentViewModeChangedForCorrectlyForOfOBSALINClientForMicrosoftExcelExcelMustBeRestarted", resourceCulture)!;
    }

    public static string Exception_AddingDirectoryToArchiveFailedBecauseOfFollowingFailure {
        get => ResourceManager.GetString("Exception_AddingDirectoryToArchiveFailedBecauseOfFollowingFailure", resourceCulture)!;
    }

    public static string Exception_AddingFileSystemEntryToArchiveNotPossibleParentEntryWasNotCreatedSuccessfully {
        get => ResourceManager.GetString("Exception_AddingFileSystemEntryToArchiveNotPossibleParentEntryWasNotCreatedSuccessfully", resourceCulture)!;
    }

    public static string Exception_AddingFileToArchiveFailedNoIdOfParentFolderOrIxConnWasAvailable {
        get => ResourceManager.GetString("Exception_AddingFileToArchiveFailedNoIdOfParentFolderOrIxConnWasAvailable", resourceCulture)!;
    }

    public static string Exception_AddingNewFileDocMaskAssignment {
        get => ResourceManager.GetString("Exception_AddingNewFileDocMaskAssignment", resourceCulture)!;
    }
}
