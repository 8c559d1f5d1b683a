namespace Obsalin.NETClient.StaticData {
    public partial class Messages {
        
        public static string OpeningArchiveManagementWindowFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("OpeningArchiveManagementWindowFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string OpeningDocument {
            get {
                return ResourceManager.GetString("OpeningDocument", resourceCulture);
            }
        }
        
        public static string OpeningDocumentFailed {
            get {
                return ResourceManager.GetString("OpeningDocumentFailed", resourceCulture);
            }
        }
        
        public static string OpeningDocumentForViewFailedBecauseOfAFailure {
            get {
                return ResourceManager.GetString("OpeningDocumentForViewFailedBecauseOfAFailure", resourceCulture);
            }
        }
        
        public static string OpeningDocumentForViewFailedBecauseOfAnError {
            get {
                return ResourceManager.GetString("OpeningDocumentForViewFailedBecauseOfAnError", resourceCulture);
            }
        }
        
        public static string OpeningDocumentForViewFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("OpeningDocumentForViewFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string OpeningDocumentNotPossibleSelectedElementItsNoDocumentOrUserHasNoRights {
            get {
                return ResourceManager.GetString("OpeningDocumentNotPossibleSelectedElementItsNoDocumentOrUserHasNoRights", resourceCulture);
            }
        }
        
        public static string OpeningDocumentVersionForViewFailedBecauseOfAFailure {
            get {
                return ResourceManager.GetString("OpeningDocumentVersionForViewFailedBecauseOfAFailure", resourceCulture);
            }
        }
        
        public static string OpeningDocumentVersionForViewNotPossibleDocumentVersionNotFoundOrDoesNotExists {
            get {
                return ResourceManager.GetString("OpeningDocumentVersionForViewNotPossibleDocumentVersionNotFoundOrDoesNotExists" +
                        "", resourceCulture);
            }
        }
        
        public static string OpeningEcdLink {
            get {
                return ResourceManager.GetString("OpeningEcdLink", resourceCulture);
            }
        }
        
        public static string OpeningEmailAttachmentFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("OpeningEmailAttachmentFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string OpeningForEditingFailed {
            get {
                return ResourceManager.GetString("OpeningForEditingFailed", resourceCulture);
            }
        }
        
        public static string OpeningForViewFailed {
            get {
                return ResourceManager.GetString("OpeningForViewFailed", resourceCulture);
            }
        }
        
        public static string OpeningFromReportCreatedExcelDocumentNotPossibleDocumentNotFound {
            get {
                return ResourceManager.GetString("OpeningFromReportCreatedExcelDocumentNotPossibleDocumentNotFound", resourceCulture);
            }
        }
        
        public static string OpeningSelectedDocumentVersionFailed {
            get {
                return ResourceManager.GetString("OpeningSelectedDocumentVersionFailed", resourceCulture);
            }
        }
        
        public static string OpeningToViewFailed {
            get {
                return ResourceManager.GetString("OpeningToViewFailed", resourceCulture);
            }
        }
        
        public static string OpeningToViewNotPossible {
            get {
                return ResourceManager.GetString("OpeningToViewNotPossible", resourceCulture);
            }
        }
        
        public static string OpeningWindowFailed {
            get {
                return ResourceManager.GetString("OpeningWindowFailed", resourceCulture);
            }
        }
        
        public static string OpenInWindowsExplorer {
            get {
                return ResourceManager.GetString("OpenInWindowsExplorer", resourceCulture);
            }
        }
        
        public static string OpenMailToView {
            get {
                return ResourceManager.GetString("OpenMailToView", resourceCulture);
            }
        }
        
        public static string OpenOfDocumentFailed {
            get {
                return ResourceManager.GetString("OpenOfDocumentFailed", resourceCulture);
            }
        }
        
        public static string OpenOfDocumentFailedBecauseOfAFailure {
            get {
                return ResourceManager.GetString("OpenOfDocumentFailedBecauseOfAFailure", resourceCulture);
            }
        }
        
        public static string OpenOfDocumentFailedBecauseOfFollowingFailure {
            get {
                return ResourceManager.GetString("OpenOfDocumentFailedBecauseOfFollowingFailure", resourceCulture);
            }
        }
        
        public static string OpenOfDocumentNotPossible {
            get {
                return ResourceManager.GetString("OpenOfDocumentNotPossible", resourceCulture);
            }
        }
        
        public static string OpensADialogOverWhichIndexServerCanBeManaged {
            get {
                return ResourceManager.GetString("OpensADialogOverWhichIndexServerCanBeManaged", resourceCulture);
            }
        }
        
        public static string OpensAnDialogInWhichDestinationForNewDocumentCanBeChanged {
            get {
                return ResourceManager.GetString("OpensAnDialogInWhichDestinationForNewDocumentCanBeChanged", resourceCulture);
            }
        }
        
        public static string OpensSelectedDocumentVersionInSeperateApplication {
            get {
                return ResourceManager.GetString("OpensSelectedDocumentVersionInSeperateApplication", resourceCulture);
            }
        }
        
        public static string OpenToView {
            get {
                return ResourceManager.GetString("OpenToView", resourceCulture);
            }
        }
        
        public static string OpenToViewWithPoints {
            get {
                return ResourceManager.GetString("OpenToViewWithPoints", resourceCulture);
            }
        }
        
        public static string OpenWordExcelPPTDocsInReadOnlyModeForView_Warning {
            get {
                return ResourceManager.GetString("OpenWordExcelPPTDocsInReadOnlyModeForView_Warning", resourceCulture);
            }
        }
        
        public static string OpenWordExcelPPTDocsInReadOnlyModeToView {
            get {
                return ResourceManager.GetString("OpenWordExcelPPTDocsInReadOnlyModeToView", resourceCulture);
            }
        }
        
        public static string Option_Office_ShowInfoDlgOnDragDropNonOfficeFile {
            get {
                return ResourceManager.GetString("Option_Office_ShowInfoDlgOnDragDropNonOfficeFile", resourceCulture);
            }
        }
        
        public static string Option_OpenOfficeDocumentsInReadOnlyModeForViewOptionDescriptor_Description {
            get {
                return ResourceManager.GetString("Option_OpenOfficeDocumentsInReadOnlyModeForViewOptionDescriptor_Description", resourceCulture);
            }
        }
        
        public static string Option_SearchTableSettings {
            get {
                return ResourceManager.GetString("Option_SearchTableSettings", resourceCulture);
            }
        }
        
        public static string OptionControl_ApplyFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_ApplyFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_ApplyFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_ApplyFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_DeleteOptionValueFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_DeleteOptionValueFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_DeleteOptionValueFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_DeleteOptionValueFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_DeleteOptionValueFailed_Title {
            get {
                return ResourceManager.GetString("OptionControl_DeleteOptionValueFailed_Title", resourceCulture);
            }
        }
        
        public static string OptionControl_DeleteOptionValuesFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_DeleteOptionValuesFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_DeleteOptionValuesFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_DeleteOptionValuesFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_ExportFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_ExportFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_ExportFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_ExportFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_ExportFailed_Title {
            get {
                return ResourceManager.GetString("OptionControl_ExportFailed_Title", resourceCulture);
            }
        }
        
        public static string OptionControl_ExportSelectPathFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_ExportSelectPathFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_ExportSelectPathFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_ExportSelectPathFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_Import_Title {
            get {
                return ResourceManager.GetString("OptionControl_Import_Title", resourceCulture);
            }
        }
        
        public static string OptionControl_ImportFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_ImportFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_ImportFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_ImportFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_ImportSelectPathFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_ImportSelectPathFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_ImportSelectPathFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_ImportSelectPathFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_ImportSuccessful_Header {
            get {
                return ResourceManager.GetString("OptionControl_ImportSuccessful_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_ImportSuccessful_Message {
            get {
                return ResourceManager.GetString("OptionControl_ImportSuccessful_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_OkFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_OkFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_OkFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_OkFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_OptionsFor {
            get {
                return ResourceManager.GetString("OptionControl_OptionsFor", resourceCulture);
            }
        }
        
        public static string OptionControl_SelectUserDialogFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_SelectUserDialogFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_SelectUserDialogFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_SelectUserDialogFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionControl_ToolTip_ExportOptions {
            get {
                return ResourceManager.GetString("OptionControl_ToolTip_ExportOptions", resourceCulture);
            }
        }
        
        public static string OptionControl_ToolTip_ImportOptions {
            get {
                return ResourceManager.GetString("OptionControl_ToolTip_ImportOptions", resourceCulture);
            }
        }
        
        public static string OptionControl_ToolTip_SelectUser {
            get {
                return ResourceManager.GetString("OptionControl_ToolTip_SelectUser", resourceCulture);
            }
        }
        
        public static string OptionControl_ToolTip_TransferOptionsToOtherUser {
            get {
                return ResourceManager.GetString("OptionControl_ToolTip_TransferOptionsToOtherUser", resourceCulture);
            }
        }

        public static string OptionControl_TransferOptions_OnlyRecentChanges {
            get {
                return ResourceManager.GetString("OptionControl_TransferOptions_OnlyRecentChanges", resourceCulture);
            }
        }
        
        public static string OptionControl_TransferOptionsToOtherUser {
            get {
                return ResourceManager.GetString("OptionControl_TransferOptionsToOtherUser", resourceCulture);
            }
        }
        
        public static string OptionControl_TransferOptionsToOtherUser_AllOptions {
            get {
                return ResourceManager.GetString("OptionControl_TransferOptionsToOtherUser_AllOptions", resourceCulture);
            }
        }
        
        public static string OptionControl_TransferOptionsToOtherUser_Instructions {
            get {
                return ResourceManager.GetString("OptionControl_TransferOptionsToOtherUser_Instructions", resourceCulture);
            }
        }
        
        public static string OptionControl_TransferOptionsToOtherUser_ToolTip {
            get {
                return ResourceManager.GetString("OptionControl_TransferOptionsToOtherUser_ToolTip", resourceCulture);
            }
        }
        
        public static string OptionControl_TransferOptionsToOtherUserFailed_Header {
            get {
                return ResourceManager.GetString("OptionControl_TransferOptionsToOtherUserFailed_Header", resourceCulture);
            }
        }
        
        public static string OptionControl_TransferOptionsToOtherUserFailed_Message {
            get {
                return ResourceManager.GetString("OptionControl_TransferOptionsToOtherUserFailed_Message", resourceCulture);
            }
        }
        
        public static string OptionGroupAll {
            get {
                return ResourceManager.GetString("OptionGroupAll", resourceCulture);
            }
        }
        
        public static string OptionGroups_AdministrationGroups_Description {
            get {
                return ResourceManager.GetString("OptionGroups_AdministrationGroups_Description", resourceCulture);
            }
        }
        
        public static string OptionGroups_Archive {
            get {
                return ResourceManager.GetString("OptionGroups_Archive", resourceCulture);
            }
        }

        public static string OptionGroups_Archive_Description {
            get {
                return ResourceManager.GetString("OptionGroups_Archive_Description", resourceCulture);
            }
        }

        public static string OptionGroups_CheckInOptionsGroup_Description {
            get {
                return ResourceManager.GetString("OptionGroups_CheckInOptionsGroup_Description", resourceCulture);
            }
        }

        public static string OptionGroups_GeneralOptionsGroup_Description {
            get {
                return ResourceManager.GetString("OptionGroups_GeneralOptionsGroup_Description", resourceCulture);
            }
        }

        public static string OptionGroups_GeneralOptionsGroup_Name {
            get {
                return ResourceManager.GetString("OptionGroups_GeneralOptionsGroup_Name", resourceCulture);
            }
        }
        public static string OptionGroups_IndexingOptionsGroup_Description {
            get {
                return ResourceManager.GetString("OptionGroups_IndexingOptionsGroup_Description", resourceCulture);
            }
        }

        public static string OptionGroups_View_Description {
            get {
                return ResourceManager.GetString("OptionGroups_View_Description", resourceCulture);
            }
        }

        public static string OptionGroups_View_Name {
            get {
                return ResourceManager.GetString("OptionGroups_View_Name", resourceCulture);
            }
        }

        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        public static string Options_AdjustDocDate_Description {
            get {
                return ResourceManager.GetString("Options_AdjustDocDate_Description", resourceCulture);
            }
        }
        
        public static string Options_AutomaticCheckIn {
            get {
                return ResourceManager.GetString("Options_AutomaticCheckIn", resourceCulture);
            }
        }
        
        public static string Options_AutomaticCheckIn_Description {
            get {
                return ResourceManager.GetString("Options_AutomaticCheckIn_Description", resourceCulture);
            }
        }
        
        public static string Options_CaptionShowMoveCopyArchiveEntries_Copy {
            get {
                return ResourceManager.GetString("Options_CaptionShowMoveCopyArchiveEntries_Copy", resourceCulture);
            }
        }
        
        public static string Options_CaptionShowMoveCopyArchiveEntries_Link {
            get {
                return ResourceManager.GetString("Options_CaptionShowMoveCopyArchiveEntries_Link", resourceCulture);
            }
        }
        
        public static string Options_CaptionShowMoveCopyArchiveEntries_Move {
            get {
                return ResourceManager.GetString("Options_CaptionShowMoveCopyArchiveEntries_Move", resourceCulture);
            }
        }

        public static string Options_ConfigurePreviewOrientation {
            get {
                return ResourceManager.GetString("Options_ConfigurePreviewOrientation", resourceCulture);
            }
        }

        public static string Options_Default {
            get {
                return ResourceManager.GetString("Options_Default", resourceCulture);
            }
        }
        
        public static string Options_DefaultDocumentDocMask {
            get {
                return ResourceManager.GetString("Options_DefaultDocumentDocMask", resourceCulture);
            }
        }
        
        public static string Options_DefaultDocumentDocMask_Description {
            get {
                return ResourceManager.GetString("Options_DefaultDocumentDocMask_Description", resourceCulture);
            }
        }
        
        public static string Options_DefaultSearchDocMask {
            get {
                return ResourceManager.GetString("Options_DefaultSearchDocMask", resourceCulture);
            }
        }
        
        public static string Options_DefaultSearchDocMask_Description {
            get {
                return ResourceManager.GetString("Options_DefaultSearchDocMask_Description", resourceCulture);
            }
        }
        
        public static string Options_DefaultStructureDocMask {
            get {
                return ResourceManager.GetString("Options_DefaultStructureDocMask", resourceCulture);
            }
        }
        
        public static string Options_DefaultStructureDocMask_Description {
            get {
                return ResourceManager.GetString("Options_DefaultStructureDocMask_Description", resourceCulture);
            }
        }
        
        public static string Options_DeleteAllOptions_Header {
            get {
                return ResourceManager.GetString("Options_DeleteAllOptions_Header", resourceCulture);
            }
        }
        
        public static string Options_DeleteAllOptions_Message_Everyone {
            get {
                return ResourceManager.GetString("Options_DeleteAllOptions_Message_Everyone", resourceCulture);
            }
        }
        
        public static string Options_DeleteAllOptions_Message_OptionGroup {
            get {
                return ResourceManager.GetString("Options_DeleteAllOptions_Message_OptionGroup", resourceCulture);
            }
        }
        
        public static string Options_DeleteAllOptions_Message_User {
            get {
                return ResourceManager.GetString("Options_DeleteAllOptions_Message_User", resourceCulture);
            }
        }
        
        public static string Options_DeleteEmailAfterArchivingInOutlook {
            get {
                return ResourceManager.GetString("Options_DeleteEmailAfterArchivingInOutlook", resourceCulture);
            }
        }
        
        public static string Options_DeleteOptions {
            get {
                return ResourceManager.GetString("Options_DeleteOptions", resourceCulture);
            }
        }
        
        public static string Options_DemandDlgOnDragDrop_Description {
            get {
                return ResourceManager.GetString("Options_DemandDlgOnDragDrop_Description", resourceCulture);
            }
        }
        
        public static string Options_DialogAtDragAndDropInArchive {
            get {
                return ResourceManager.GetString("Options_DialogAtDragAndDropInArchive", resourceCulture);
            }
        }
        
        public static string Options_DirectSearch {
            get {
                return ResourceManager.GetString("Options_DirectSearch", resourceCulture);
            }
        }
        
        public static string Options_DocumentTemplatesFolder {
            get {
                return ResourceManager.GetString("Options_DocumentTemplatesFolder", resourceCulture);
            }
        }
        
        public static string Options_DocumentTemplatesFolder_Description {
            get {
                return ResourceManager.GetString("Options_DocumentTemplatesFolder_Description", resourceCulture);
            }
        }
        
        public static string Options_DubletteDlg_Description {
            get {
                return ResourceManager.GetString("Options_DubletteDlg_Description", resourceCulture);
            }
        }
        
        public static string Options_DublettenDialogActive {
            get {
                return ResourceManager.GetString("Options_DublettenDialogActive", resourceCulture);
            }
        }
        
        public static string Options_DuplicateCheckOnFiling {
            get {
                return ResourceManager.GetString("Options_DuplicateCheckOnFiling", resourceCulture);
            }
        }
        
        public static string Options_FileDocMaskMapping {
            get {
                return ResourceManager.GetString("Options_FileDocMaskMapping", resourceCulture);
            }
        }
        
        public static string Options_FileDocMaskMapping_Description {
            get {
                return ResourceManager.GetString("Options_FileDocMaskMapping_Description", resourceCulture);
            }
        }
        
        public static string Options_FilterFiletypeMode_Description {
            get {
                return ResourceManager.GetString("Options_FilterFiletypeMode_Description", resourceCulture);
            }
        }
        
        public static string Options_FilterFiletypeModeName {
            get {
                return ResourceManager.GetString("Options_FilterFiletypeModeName", resourceCulture);
            }
        }
        
        public static string Options_FilterFiletypeModeTitle {
            get {
                return ResourceManager.GetString("Options_FilterFiletypeModeTitle", resourceCulture);
            }
        }
        
        public static string Options_FilterFiletypesCaptionAllDocuments {
            get {
                return ResourceManager.GetString("Options_FilterFiletypesCaptionAllDocuments", resourceCulture);
            }
        }
        
        public static string Options_FilterFiletypesCaptionAllOfficeDocuments {
            get {
                return ResourceManager.GetString("Options_FilterFiletypesCaptionAllOfficeDocuments", resourceCulture);
            }
        }
        
        public static string Options_FilterFiletypesCaptionOnlyMyDocuments {
            get {
                return ResourceManager.GetString("Options_FilterFiletypesCaptionOnlyMyDocuments", resourceCulture);
            }
        }
        
        public static string Options_GroupOptionsChanged_Message {
            get {
                return ResourceManager.GetString("Options_GroupOptionsChanged_Message", resourceCulture);
            }
        }
        
        public static string Options_GroupOptionsChanged_Title {
            get {
                return ResourceManager.GetString("Options_GroupOptionsChanged_Title", resourceCulture);
            }
        }
        
        public static string Options_IsFoldersAndDocsSeparatedInOutlookListView {
            get {
                return ResourceManager.GetString("Options_IsFoldersAndDocsSeparatedInOutlookListView", resourceCulture);
            }
        }
        
        public static string Options_LastModifiedDocuments {
            get {
                return ResourceManager.GetString("Options_LastModifiedDocuments", resourceCulture);
            }
        }
        
        public static string Options_Logging {
            get {
                return ResourceManager.GetString("Options_Logging", resourceCulture);
            }
        }
        
        public static string Options_Logging_Description {
            get {
                return ResourceManager.GetString("Options_Logging_Description", resourceCulture);
            }
        }

        public static string Options_MaximumNumberOfSearchResults {
            get {
                return ResourceManager.GetString("Options_MaximumNumberOfSearchResults", resourceCulture);
            }
        }

        public static string Options_MaxNumberOfSearchResults_Description {
            get {
                return ResourceManager.GetString("Options_MaxNumberOfSearchResults_Description", resourceCulture);
            }
        }

        public static string Options_OptionGroup {
            get {
                return ResourceManager.GetString("Options_OptionGroup", resourceCulture);
            }
        }

        public static string Options_PathToLastPositionInArchive {
            get {
                return ResourceManager.GetString("Options_PathToLastPositionInArchive", resourceCulture);
            }
        }
        
        public static string Options_ReadWordFormFields {
            get {
                return ResourceManager.GetString("Options_ReadWordFormFields", resourceCulture);
            }
        }
        
        public static string Options_ReadWordFormFields_Description {
            get {
                return ResourceManager.GetString("Options_ReadWordFormFields_Description", resourceCulture);
            }
        }
        
        public static string Options_ReadWordFormFields_Info {
            get {
                return ResourceManager.GetString("Options_ReadWordFormFields_Info", resourceCulture);
            }
        }
        
        public static string Options_RemoveIndividualSettings_Header {
            get {
                return ResourceManager.GetString("Options_RemoveIndividualSettings_Header", resourceCulture);
            }
        }
        
        public static string Options_SeperateCheckInOfEmailAndAttachments_Description {
            get {
                return ResourceManager.GetString("Options_SeperateCheckInOfEmailAndAttachments_Description", resourceCulture);
            }
        }
        
        public static string Options_SeperateCheckInOfEmailsAndAttachments {
            get {
                return ResourceManager.GetString("Options_SeperateCheckInOfEmailsAndAttachments", resourceCulture);
            }
        }
        
        public static string Options_SetBy {
            get {
                return ResourceManager.GetString("Options_SetBy", resourceCulture);
            }
        }

        public static string Options_SetBy_ToolTip {
            get {
                return ResourceManager.GetString("Options_SetBy_ToolTip", resourceCulture);
            }
        }

        public static string Options_ShowCheckedOutDocumentsExistWhenLoggingOff {
            get {
                return ResourceManager.GetString("Options_ShowCheckedOutDocumentsExistWhenLoggingOff", resourceCulture);
            }
        }
        
        public static string Options_ShowCommentDlgOnCheckIn {
            get {
                return ResourceManager.GetString("Options_ShowCommentDlgOnCheckIn", resourceCulture);
            }
        }
        
        public static string Options_ShowCommentDlgOnCheckIn_Description {
            get {
                return ResourceManager.GetString("Options_ShowCommentDlgOnCheckIn_Description", resourceCulture);
            }
        }
        
        public static string Options_ShowDefaultKeyWordList {
            get {
                return ResourceManager.GetString("Options_ShowDefaultKeyWordList", resourceCulture);
            }
        }
        
        public static string Options_ShowDefaultKeyWordList_Description {
            get {
                return ResourceManager.GetString("Options_ShowDefaultKeyWordList_Description", resourceCulture);
            }
        }
        
        public static string Options_ShowDefaultKeyWordListTitle {
            get {
                return ResourceManager.GetString("Options_ShowDefaultKeyWordListTitle", resourceCulture);
            }
        }
        
        public static string Options_ShowDeletedElements {
            get {
                return ResourceManager.GetString("Options_ShowDeletedElements", resourceCulture);
            }
        }
        
        public static string Options_ShowDeletedElements_Description {
            get {
                return ResourceManager.GetString("Options_ShowDeletedElements_Description", resourceCulture);
            }
        }
        
        public static string Options_ShowDocsInArcTView {
            get {
                return ResourceManager.GetString("Options_ShowDocsInArcTView", resourceCulture);
            }
        }
        
        public static string Options_ShowDocsInArcTView_Description {
            get {
                return ResourceManager.GetString("Options_ShowDocsInArcTView_Description", resourceCulture);
            }
        }
        
        public static string Options_ShowIndexDialog_Description {
            get {
                return ResourceManager.GetString("Options_ShowIndexDialog_Description", resourceCulture);
            }
        }
        
        public static string Options_ShowIndexingDialog {
            get {
                return ResourceManager.GetString("Options_ShowIndexingDialog", resourceCulture);
            }
        }
        
        public static string Options_ShowInformationDlgForWhatPurposeIsDocumentOpening {
            get {
                return ResourceManager.GetString("Options_ShowInformationDlgForWhatPurposeIsDocumentOpening", resourceCulture);
            }
        }
        
        public static string Options_ShowInformationDlgOpeningToView {
            get {
                return ResourceManager.GetString("Options_ShowInformationDlgOpeningToView", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewComments {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewComments", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewComments_Name {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewComments_Name", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewDocuments {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewDocuments", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewDocuments_Name {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewDocuments_Name", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewFolders {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewFolders", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewFolders_Name {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewFolders_Name", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewVersions {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewVersions", resourceCulture);
            }
        }
        
        public static string Options_SubscribeToFeedForNewVersions_Name {
            get {
                return ResourceManager.GetString("Options_SubscribeToFeedForNewVersions_Name", resourceCulture);
            }
        }
        
        public static string Options_Title_ArchiveTree {
            get {
                return ResourceManager.GetString("Options_Title_ArchiveTree", resourceCulture);
            }
        }
        
        public static string Options_Title_AutomaticallyCheckIn {
            get {
                return ResourceManager.GetString("Options_Title_AutomaticallyCheckIn", resourceCulture);
            }
        }
        
        public static string Options_Title_DefaultDocMasksPreSetting {
            get {
                return ResourceManager.GetString("Options_Title_DefaultDocMasksPreSetting", resourceCulture);
            }
        }
        
        public static string Options_Title_Dialogs {
            get {
                return ResourceManager.GetString("Options_Title_Dialogs", resourceCulture);
            }
        }
        
        public static string Options_Title_DocumentDate {
            get {
                return ResourceManager.GetString("Options_Title_DocumentDate", resourceCulture);
            }
        }
        
        public static string Options_Title_DocumentTemplates {
            get {
                return ResourceManager.GetString("Options_Title_DocumentTemplates", resourceCulture);
            }
        }
        
        public static string Options_Title_DragAndDropInArchive {
            get {
                return ResourceManager.GetString("Options_Title_DragAndDropInArchive", resourceCulture);
            }
        }
        
        public static string Options_Title_OBSALINLink {
            get {
                return ResourceManager.GetString("Options_Title_OBSALINLink", resourceCulture);
            }
        }
        
        public static string Options_Title_ListView {
            get {
                return ResourceManager.GetString("Options_Title_ListView", resourceCulture);
            }
        }
        
        public static string Options_Title_LogOverview {
            get {
                return ResourceManager.GetString("Options_Title_LogOverview", resourceCulture);
            }
        }
        
        public static string Options_Title_OpenCheckedOutDocuments {
            get {
                return ResourceManager.GetString("Options_Title_OpenCheckedOutDocuments", resourceCulture);
            }
        }
        
        public static string Options_Title_PlacementArea {
            get {
                return ResourceManager.GetString("Options_Title_PlacementArea", resourceCulture);
            }
        }
        
        public static string Options_Title_Search {
            get {
                return ResourceManager.GetString("Options_Title_Search", resourceCulture);
            }
        }
        
        public static string Options_TransferAndRemoveIndividualSettings_Message {
            get {
                return ResourceManager.GetString("Options_TransferAndRemoveIndividualSettings_Message", resourceCulture);
            }
        }
        
        public static string Options_UserSetting {
            get {
                return ResourceManager.GetString("Options_UserSetting", resourceCulture);
            }
        }
        
        public static string Options_WarningMsgIfExpiryDateIsSetInIndexData {
            get {
                return ResourceManager.GetString("Options_WarningMsgIfExpiryDateIsSetInIndexData", resourceCulture);
            }
        }
        
        public static string Options_WarningMsgIfExpiryDateIsSetInIndexData_Description {
            get {
                return ResourceManager.GetString("Options_WarningMsgIfExpiryDateIsSetInIndexData_Description", resourceCulture);
            }
        }
        
        public static string OptionsGroups_AdministrationGroup_Name {
            get {
                return ResourceManager.GetString("OptionsGroups_AdministrationGroup_Name", resourceCulture);
            }
        }
        
        public static string OptionsGroups_CheckInOptionsGroup_Name {
            get {
                return ResourceManager.GetString("OptionsGroups_CheckInOptionsGroup_Name", resourceCulture);
            }
        }
        
        public static string OptionsGroups_IndexingOptionsGroup_Name {
            get {
                return ResourceManager.GetString("OptionsGroups_IndexingOptionsGroup_Name", resourceCulture);
            }
        }
        
        public static string Or {
            get {
                return ResourceManager.GetString("Or", resourceCulture);
            }
        }
        
        public static string OrginalInBrackets {
            get {
                return ResourceManager.GetString("OrginalInBrackets", resourceCulture);
            }
        }
        
        public static string OriginalEntryAndReferencesOnItWillBeDeleted {
            get {
                return ResourceManager.GetString("OriginalEntryAndReferencesOnItWillBeDeleted", resourceCulture);
            }
        }
        
        public static string OtherReferences {
            get {
                return ResourceManager.GetString("OtherReferences", resourceCulture);
            }
        }
    }
}
