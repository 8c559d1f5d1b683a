namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        public static string ToolTip_SearchFilter_MoreFilter {
            get {
                return ResourceManager.GetString("ToolTip_SearchFilter_MoreFilter", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchFilter_ObjectType {
            get {
                return ResourceManager.GetString("ToolTip_SearchFilter_ObjectType", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchFilter_Owner {
            get {
                return ResourceManager.GetString("ToolTip_SearchFilter_Owner", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchInIndexData {
            get {
                return ResourceManager.GetString("ToolTip_SearchInIndexData", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchInOutlook {
            get {
                return ResourceManager.GetString("ToolTip_SearchInOutlook", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchOptions {
            get {
                return ResourceManager.GetString("ToolTip_SearchOptions", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchScope_Archive {
            get {
                return ResourceManager.GetString("ToolTip_SearchScope_Archive", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchScope_CurrentFolder {
            get {
                return ResourceManager.GetString("ToolTip_SearchScope_CurrentFolder", resourceCulture);
            }
        }
        
        public static string ToolTip_SearchScope_Subfolders {
            get {
                return ResourceManager.GetString("ToolTip_SearchScope_Subfolders", resourceCulture);
            }
        }
        
        public static string ToolTip_SendAsLink {
            get {
                return ResourceManager.GetString("ToolTip_SendAsLink", resourceCulture);
            }
        }
        
        public static string ToolTip_SendDocument {
            get {
                return ResourceManager.GetString("ToolTip_SendDocument", resourceCulture);
            }
        }
        
        public static string ToolTip_ShowOfficeFormFieldOverview {
            get {
                return ResourceManager.GetString("ToolTip_ShowOfficeFormFieldOverview", resourceCulture);
            }
        }
  
        public static string ToopTip_Search_Favorites {
            get {
                return ResourceManager.GetString("ToopTip_Search_Favorites", resourceCulture);
            }
        }
        
        public static string ToShowContentYouHaveToRestart_XYZApplication {
            get {
                return ResourceManager.GetString("ToShowContentYouHaveToRestart_XYZApplication", resourceCulture);
            }
        }
        
        public static string TransferSettings {
            get {
                return ResourceManager.GetString("TransferSettings", resourceCulture);
            }
        }
        
        public static string TransferSettingsToUser {
            get {
                return ResourceManager.GetString("TransferSettingsToUser", resourceCulture);
            }
        }
        
        public static string Trash {
            get {
                return ResourceManager.GetString("Trash", resourceCulture);
            }
        }
        
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        public static string UnknownSource {
            get {
                return ResourceManager.GetString("UnknownSource", resourceCulture);
            }
        }
        
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        public static string Unnamed {
            get {
                return ResourceManager.GetString("Unnamed", resourceCulture);
            }
        }
        
        public static string Until {
            get {
                return ResourceManager.GetString("Until", resourceCulture);
            }
        }
        
        public static string UpWard {
            get {
                return ResourceManager.GetString("UpWard", resourceCulture);
            }
        }
        
        public static string Url {
            get {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }
        
        public static string UrlOfIndexServerMustContainMinimumOneCharacter {
            get {
                return ResourceManager.GetString("UrlOfIndexServerMustContainMinimumOneCharacter", resourceCulture);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string UserCannotAccessPath {
            get {
                return ResourceManager.GetString("UserCannotAccessPath", resourceCulture);
            }
        }
        
        public static string UserHasNoAccessToMatchingDocMasks {
            get {
                return ResourceManager.GetString("UserHasNoAccessToMatchingDocMasks", resourceCulture);
            }
        }
        
        public static string UserId {
            get {
                return ResourceManager.GetString("UserId", resourceCulture);
            }
        }
        
        public static string UserOptionControl_SelectUserFailed_Header {
            get {
                return ResourceManager.GetString("UserOptionControl_SelectUserFailed_Header", resourceCulture);
            }
        }

        public static string UserOptionControl_SelectUserFailed_Message {
            get {
                return ResourceManager.GetString("UserOptionControl_SelectUserFailed_Message", resourceCulture);
            }
        }
        
        public static string UserOptions_GroupOptionsChanged_Error_Header {
            get {
                return ResourceManager.GetString("UserOptions_GroupOptionsChanged_Error_Header", resourceCulture);
            }
        }
        
        public static string UserOptions_GroupOptionsChanged_Error_Message {
            get {
                return ResourceManager.GetString("UserOptions_GroupOptionsChanged_Error_Message", resourceCulture);
            }
        }
        
        public static string UserProfilePage {
            get {
                return ResourceManager.GetString("UserProfilePage", resourceCulture);
            }
        }
        
        public static string UserRightsOfDestinationFolder {
            get {
                return ResourceManager.GetString("UserRightsOfDestinationFolder", resourceCulture);
            }
        }
        
        public static string UserSelection_AvailableUsers {
            get {
                return ResourceManager.GetString("UserSelection_AvailableUsers", resourceCulture);
            }
        }
        
        public static string UserSelection_Global {
            get {
                return ResourceManager.GetString("UserSelection_Global", resourceCulture);
            }
        }
        
        public static string UserSelection_OptionGroups {
            get {
                return ResourceManager.GetString("UserSelection_OptionGroups", resourceCulture);
            }
        }
        
        public static string UserSelection_SelectedUser {
            get {
                return ResourceManager.GetString("UserSelection_SelectedUser", resourceCulture);
            }
        }
        
        public static string UserSelection_SelectedUsers {
            get {
                return ResourceManager.GetString("UserSelection_SelectedUsers", resourceCulture);
            }
        }
        
        public static string ValueMustBeGreaterThan {
            get {
                return ResourceManager.GetString("ValueMustBeGreaterThan", resourceCulture);
            }
        }
        
        public static string ValueMustBeSmallerThan {
            get {
                return ResourceManager.GetString("ValueMustBeSmallerThan", resourceCulture);
            }
        }
        
        public static string Variable {
            get {
                return ResourceManager.GetString("Variable", resourceCulture);
            }
        }
        
        public static string VerifingAccessibility {
            get {
                return ResourceManager.GetString("VerifingAccessibility", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string VersionComment {
            get {
                return ResourceManager.GetString("VersionComment", resourceCulture);
            }
        }
        
        public static string Versions {
            get {
                return ResourceManager.GetString("Versions", resourceCulture);
            }
        }
        
        public static string VersionsComments {
            get {
                return ResourceManager.GetString("VersionsComments", resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string Viewer {
            get {
                return ResourceManager.GetString("Viewer", resourceCulture);
            }
        }
        
        public static string ViewOfDocumentVersionsFailed {
            get {
                return ResourceManager.GetString("ViewOfDocumentVersionsFailed", resourceCulture);
            }
        }
        
        public static string ViewOfDocumentVersionsFailedBecauseOfAFailure {
            get {
                return ResourceManager.GetString("ViewOfDocumentVersionsFailedBecauseOfAFailure", resourceCulture);
            }
        }
        
        public static string Views {
            get {
                return ResourceManager.GetString("Views", resourceCulture);
            }
        }
        
        public static string Wf_UnsavedChanges_Change_Header {
            get {
                return ResourceManager.GetString("Wf_UnsavedChanges_Change_Header", resourceCulture);
            }
        }
        
        public static string Wf_UnsavedChanges_Change_Message {
            get {
                return ResourceManager.GetString("Wf_UnsavedChanges_Change_Message", resourceCulture);
            }
        }
        
        public static string Wf_UnsavedChanges_Header {
            get {
                return ResourceManager.GetString("Wf_UnsavedChanges_Header", resourceCulture);
            }
        }
        
        public static string Wf_UnsavedChanges_Message {
            get {
                return ResourceManager.GetString("Wf_UnsavedChanges_Message", resourceCulture);
            }
        }
        
        public static string Wf_UnsavedChanges_Stay_Header {
            get {
                return ResourceManager.GetString("Wf_UnsavedChanges_Stay_Header", resourceCulture);
            }
        }
        
        public static string Wf_UnsavedChanges_Stay_Message {
            get {
                return ResourceManager.GetString("Wf_UnsavedChanges_Stay_Message", resourceCulture);
            }
        }
        
        public static string Wf_UnsavedChanges_Title {
            get {
                return ResourceManager.GetString("Wf_UnsavedChanges_Title", resourceCulture);
            }
        }
        
        public static string WhatDoYouWantToDoWithUserRightsOfSubEntries {
            get {
                return ResourceManager.GetString("WhatDoYouWantToDoWithUserRightsOfSubEntries", resourceCulture);
            }
        }
        
        public static string WhatShouldHappenWithPermissionsOfArchiveEntryCopy {
            get {
                return ResourceManager.GetString("WhatShouldHappenWithPermissionsOfArchiveEntryCopy", resourceCulture);
            }
        }
        
        public static string WhileActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured {
            get {
                return ResourceManager.GetString("WhileActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured", resourceCulture);
            }
        }
        
        public static string WhileDeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured {
            get {
                return ResourceManager.GetString("WhileDeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured", resourceCulture);
            }
        }
        
        public static string WhileInitializationOfReportUserControlAFollowingFailureHasOccured {
            get {
                return ResourceManager.GetString("WhileInitializationOfReportUserControlAFollowingFailureHasOccured", resourceCulture);
            }
        }
        
        public static string WhileSelectingNewUserAFollowingFailureHasOccured {
            get {
                return ResourceManager.GetString("WhileSelectingNewUserAFollowingFailureHasOccured", resourceCulture);
            }
        }
        
        public static string WhileSendingDocumentAsAttachmentAnErrorHasOccured {
            get {
                return ResourceManager.GetString("WhileSendingDocumentAsAttachmentAnErrorHasOccured", resourceCulture);
            }
        }
        
        public static string WhileStartingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured {
            get {
                return ResourceManager.GetString("WhileStartingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured", resourceCulture);
            }
        }
        
        public static string WhileStoppingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured {
            get {
                return ResourceManager.GetString("WhileStoppingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured", resourceCulture);
            }
        }
        
        public static string WidthOfSelectedColumn {
            get {
                return ResourceManager.GetString("WidthOfSelectedColumn", resourceCulture);
            }
        }
        
        public static string WindowsUserCheckBoxToolTip {
            get {
                return ResourceManager.GetString("WindowsUserCheckBoxToolTip", resourceCulture);
            }
        }
        
        public static string WithAttachments {
            get {
                return ResourceManager.GetString("WithAttachments", resourceCulture);
            }
        }
        
        public static string WithoutAttachments {
            get {
                return ResourceManager.GetString("WithoutAttachments", resourceCulture);
            }
        }

        public static string Word {
            get {
                return ResourceManager.GetString("Word", resourceCulture);
            }
        }
        
        public static string WordDocumentEncrypted_ToReadFormFieldsPleaseDecrypt {
            get {
                return ResourceManager.GetString("WordDocumentEncrypted_ToReadFormFieldsPleaseDecrypt", resourceCulture);
            }
        }
        
        public static string WordDocumentForPrintingCouldNotBeFoundOrDoesNotExists {
            get {
                return ResourceManager.GetString("WordDocumentForPrintingCouldNotBeFoundOrDoesNotExists", resourceCulture);
            }
        }
        
        public static string WordDocumentViewModeChanged {
            get {
                return ResourceManager.GetString("WordDocumentViewModeChanged", resourceCulture);
            }
        }
        
        public static string WordDocumentViewModeChangedForCorrectlyWorkOfOBSALINClientForMicrosoftWordWordMustBeRestarted {
            get {
                return ResourceManager.GetString("WordDocumentViewModeChangedForCorrectlyWorkOfOBSALINClientForMicrosoftWordWordMustBeRestarted", resourceCulture);
            }
        }
        
        public static string WordFormFields_Loading {
            get {
                return ResourceManager.GetString("WordFormFields_Loading", resourceCulture);
            }
        }
        
        public static string WordFormFields_TransferringDataToDoc {
            get {
                return ResourceManager.GetString("WordFormFields_TransferringDataToDoc", resourceCulture);
            }
        }
        
        public static string Workflows {
            get {
                return ResourceManager.GetString("Workflows", resourceCulture);
            }
        }
        
        public static string WorkStation {
            get {
                return ResourceManager.GetString("WorkStation", resourceCulture);
            }
        }
        
        public static string WorkVersion {
            get {
                return ResourceManager.GetString("WorkVersion", resourceCulture);
            }
        }
        
        public static string WorkWithOtherClients {
            get {
                return ResourceManager.GetString("WorkWithOtherClients", resourceCulture);
            }
        }
        
        public static string WrongEnteredValue {
            get {
                return ResourceManager.GetString("WrongEnteredValue", resourceCulture);
            }
        }
        
        public static string XDocumentIsCheckingOut {
            get {
                return ResourceManager.GetString("XDocumentIsCheckingOut", resourceCulture);
            }
        }
        
        public static string XHours {
            get {
                return ResourceManager.GetString("XHours", resourceCulture);
            }
        }
        
        public static string XlsExtension {
            get {
                return ResourceManager.GetString("XlsExtension", resourceCulture);
            }
        }
        
        public static string XlsxExtension {
            get {
                return ResourceManager.GetString("XlsxExtension", resourceCulture);
            }
        }
        
        public static string XMinutes {
            get {
                return ResourceManager.GetString("XMinutes", resourceCulture);
            }
        }
        
        public static string XmlConfigurationFile {
            get {
                return ResourceManager.GetString("XmlConfigurationFile", resourceCulture);
            }
        }
        
        public static string YearVariable {
            get {
                return ResourceManager.GetString("YearVariable", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YouAreUsingEloxcClientForMicrosoftOutlookByThisClientOnlyMailsCanBeArchivedToArchiveOtherFileFormatsYouHaveToUseObsalinClientForMicrosoftOutlook {
            get {
                return ResourceManager.GetString("YouAreUsingEloxcClientForMicrosoftOutlookByThisClientOnlyMailsCanBeArchivedToArchiveOtherFileFormatsYouHaveToUseObsalinClientForMicrosoftOutlook", resourceCulture);
            }
        }
        
        public static string YouAreUsingEloxcForMicrosoftOutlookClientWhichCanOnlyOpenEcdLinksWhichReferenceMailsForOtherDataFormatsYouNeedObsalinClientForMicrosoftOutlook {
            get {
                return ResourceManager.GetString("YouAreUsingEloxcForMicrosoftOutlookClientWhichCanOnlyOpenEcdLinksWhichReferenceMailsForOtherDataFormatsYouNeedObsalinClientForMicrosoftOutlook", resourceCulture);
            }
        }
        
        public static string YouCanActivateThisDialogInConfiguration {
            get {
                return ResourceManager.GetString("YouCanActivateThisDialogInConfiguration", resourceCulture);
            }
        }
        
        public static string YouCanActivateThisDialogInConfigurationAt {
            get {
                return ResourceManager.GetString("YouCanActivateThisDialogInConfigurationAt", resourceCulture);
            }
        }
        
        public static string YouCanChooseBehaviorInNextStepOrUsingSavedOption {
            get {
                return ResourceManager.GetString("YouCanChooseBehaviorInNextStepOrUsingSavedOption", resourceCulture);
            }
        }
        
        public static string YouCantCreateMoreThanXViews {
            get {
                return ResourceManager.GetString("YouCantCreateMoreThanXViews", resourceCulture);
            }
        }
        
        public static string YouHaveEnsuredThereIsNoPersonalData {
            get {
                return ResourceManager.GetString("YouHaveEnsuredThereIsNoPersonalData", resourceCulture);
            }
        }
        
        public static string YouHaveNoRightsToAddToTheSelectedArchiveFolderDocumentsAndFolders {
            get {
                return ResourceManager.GetString("YouHaveNoRightsToAddToTheSelectedArchiveFolderDocumentsAndFolders", resourceCulture);
            }
        }
        
        public static string YouHaveNoRightsToSendArchiveElementAsLink {
            get {
                return ResourceManager.GetString("YouHaveNoRightsToSendArchiveElementAsLink", resourceCulture);
            }
        }
        
        public static string YouHaveNoWritePermissions {
            get {
                return ResourceManager.GetString("YouHaveNoWritePermissions", resourceCulture);
            }
        }
        
        public static string YouMovedAnEntryOnAFolderWhatTodo {
            get {
                return ResourceManager.GetString("YouMovedAnEntryOnAFolderWhatTodo", resourceCulture);
            }
        }
        
        public static string YouMovedTheEntries {
            get {
                return ResourceManager.GetString("YouMovedTheEntries", resourceCulture);
            }
        }
        
        public static string YouMovedTheEntry {
            get {
                return ResourceManager.GetString("YouMovedTheEntry", resourceCulture);
            }
        }
        
        public static string YourAssignmentWillBeTaken_IsTheAlreadyExistentAssignmentFromAnotherUserThanAutomaticallyArchivingOfMailsWillNotWorkForHim {
            get {
                return ResourceManager.GetString("YourAssignmentWillBeTaken_IsTheAlreadyExistentAssignmentFromAnotherUserThanAutomaticallyArchivingOfMailsWillNotWorkForHim", resourceCulture);
            }
        }
        public static string YourLogInOnIndexServerFailed {
            get {
                return ResourceManager.GetString("YourLogInOnIndexServerFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.
        /// </summary>
        public static string Zero {
            get {
                return ResourceManager.GetString("Zero", resourceCulture);
            }
        }
        
        public static string ZoomIn {
            get {
                return ResourceManager.GetString("ZoomIn", resourceCulture);
            }
        }
        
        public static string ZoomOut {
            get {
                return ResourceManager.GetString("ZoomOut", resourceCulture);
            }
        }
    }
}
