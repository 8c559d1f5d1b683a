/*
 * Declares the shared enumerations of the client: application areas, document and task states,
 * option keys, functions, search and filter kinds, Office, MAPI and colour values, and index line
 * types. Where a member has no explicit number, its number is its position after the previous
 * member, so inserting a member shifts every later one. Many enums add alias members that share a
 * value with a main member. Aliases compare equal, they cannot both appear as case labels in one
 * switch, and Enum.ToString or Enum.GetName may return either name for that value. Five enums are
 * marked [Flags], so their values combine bitwise.
 */
using System;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Explicit values 0 to 4 with Unknown as 0, so an unset field of this type reads as Unknown.
    /// </summary>
    public enum ADXOlFormId
    {
        Unknown = 0,
        OBSALIN_MainTreeForm = 1,
        OBSALIN_MainContentForm = 2,
        MainContentForm = 3,
        NavigationBarForm = 4
    }
	
	/// <summary>
	/// Values are explicit and consecutive from 0. Archive (2) and Archiv (10) are separate members
	/// with different numbers, not aliases, so a test for one does not match the other.
	/// </summary>
	public enum ApplicationSections
	{
		Unknown = 0,
		LogIn = 1,
		Archive = 2,
		CheckedOutDocuments = 3,
		LastAccessedDocuments = 4,
		DocumentTemplates = 5,
		Search = 6,
		Settings = 7,
		Preview = 8,
		MyObsalin = 9,
		Archiv = 10,
		ArchiveManagement = 11,
		CheckedOutDocumentsOutbox = 12,
		CheckedOutEntries = 13,
		GroupCopy = 14,
		None = 15,
		ObjectsCheckedOutFromArchiveItems = 16,
		RecyclingBin = 17
	};

	/// <summary>
	/// DocumentsAndFolders (3) is Document (1) | Folder (2), so HasFlag(Document) is true for it.
	/// ArchiveElementTypeNotSpecified is only another name for Unspecified (0), and HasFlag with 0
	/// is true for every value.
	/// </summary>
	[Flags]
	public enum ArchiveElementTypes
	{
		Unspecified = 0,
		Document = 1,
		Folder = 2,
		DocumentsAndFolders = 3,
		ArchiveElementTypeNotSpecified = Unspecified
	}

	public enum ArchiveEntryAction
	{
		Unknown,
		SelectionChanged,
		DoubleClick
	}

	/// <summary>
	/// Implicit values 0 to 2, so the default value is FreeEditingAllowed.
	/// </summary>
	public enum ArchivingModes
	{
		FreeEditingAllowed,
		VersionControlActivated,
		AuditingAcceptability
	}

	/// <summary>
	/// Complete (3) combines IndexData (1) and DocumentFile (2). There is no member for 0, so
	/// default(CheckInMode) has no name and ToString gives "0".
	/// </summary>
	[Flags]
	public enum CheckInMode
	{
		IndexData = 1,
		DocumentFile = 2,
		Complete = IndexData | DocumentFile
	}

	/// <summary>
	/// Explicit values 0 to 5; ShowDialog is 0 and therefore the default.
	/// </summary>
	public enum CheckedOutDocumentOpeningMode
	{
		ShowDialog = 0,
		Edit = 1,
		View = 2,
		AlwaysEdit = 3,
		AlwaysView = 4,
		ShowEditOrViewDialog = 5
	}

	/// <summary>
	/// Implicit values 0 to 2 in the listed order, so TakeNewestCheckedOutDocument is the default.
	/// </summary>
	public enum CheckedOutDocumentsFromSourcessLoadingStrategy
	{
		TakeNewestCheckedOutDocument,
		TakeOldestCheckedOutDocument,
		TakeCheckedOutDocumentFromMainSource
	}

	public enum ClientInfoViewFocus
	{
		App,
		Content,
		Form,
		Feed,
		Fulltext,
		Index
	}

	/// <summary>
	/// Implicit values: Unknown is 0, then the three copy depths are 1, 2 and 3, from the base
	/// folder alone up to folders with their documents.
	/// </summary>
	public enum CopyFolderMode
	{
		Unknown,
		CopyOnlyBaseFolderWithoutSubEntries,
		CopyOnlyFolderAndSubFolderWithoutDocuments,
		CopyFolderSubFolderAndDocuments
	}

	/// <summary>
	/// Unknown has no explicit number and follows InsertBefore, so it is 2.
	/// </summary>
	public enum CustomOptionGroupInsertPosition
	{
		InsertAfter = 0,
		InsertBefore = 1,
		Unknown
	}


	/// <summary>
	/// Unknown follows InsertIntoGroup and is therefore 3. The first two values match
	/// CustomOptionGroupInsertPosition, but Unknown does not (3 here, 2 there).
	/// </summary>
	public enum CustomOptionInsertPosition
	{
		InsertAfter = 0,
		InsertBefore = 1,
		InsertIntoGroup = 2,
		Unknown
	}

	// Deleting change document state states, where DocumentState -internal property-
	// is changed to according state...
	public enum DeletingAction
	{
		/// <summary>
		/// Implicit values from None (0) to DocumentDeleted (5).
		/// </summary>
		None,
		MovedDocToReferenceFolder,
		DocumentAndReferencesDeleted,
		OnlyReferenceDeleted,
		FolderDeleted,
		DocumentDeleted
	}

	/// <summary>
	/// Implicit values from None (0) to Undefined (5); None and Undefined are separate values.
	/// </summary>
	public enum DirectSearchFilterAddingType
	{
		None,
		Term,
		UI,
		AddFilterViaWindow,
		AddStandardFilterWithSearchTerm,
		Undefined
	}

	public enum DirectSearchFilterType
	{
		/// <summary>
		/// Implicit values from None (0) to MailTo (9); the two aliases at the end reuse two of
		/// these numbers.
		/// </summary>
		None,
		Date,
		Mask,
		ObjectType,
		FiledBy,
		Owner,
		FilingDate,
		IndexField,
		MailFrom,
		MailTo,
		// the same filters under the other names the search code uses
		DirectSearchMaskLine = IndexField,
		/// <summary>
		/// DocumentMask is 2 like Mask, and DirectSearchMaskLine is 7 like IndexField.
		/// </summary>
		DocumentMask = Mask
	}


	/// <summary>
	/// Thirty-six members with implicit values 0 to 35 in the listed order,
	/// ObsalinClientForMicrosoftOutlook being 0. Adding a member anywhere but at the end renumbers
	/// all the members that follow it.
	/// </summary>
	public enum DmsDesktopClient
	{
		ObsalinClientForMicrosoftOutlook,
		ObsalinClientForMicrosoftOutlookLite,
		ObsalinClientForMicrosoftOutlookLiteReadOnly,
		ObsalinClientForMicrosoftWord,
		ObsalinClientForMicrosoftExcel,
		ObsalinClientForMicrosoftPowerPoint,
		AMP,
		ActiveDirectory,
		DMSDesktopClient,
		DMSGateway,
		DMSSCOutlook,
		DMSSCWord,
		DoxisArchive,
		FileClient,
		FileClient2010and2007,
		Frontline,
		Generic,
		HotfolderService,
		LinkDms,
		MacDms,
		MobileLoginClient,
		ObsalinFastLink,
		ObsalinLotusAdd,
		ObsalinOffice365,
		ObsalinOutlookAdd,
		ObsalinOutlookLogWatchdog,
		OfficeClient,
		OfficeClient2010and2007,
		OutlookClient,
		OutlookClient2010and2007,
		PSSCOutlook,
		PadDms,
		SAP,
		Test,
		WebDms,
		WindowsClient
	}

	/// <summary>
	/// Implicit values 0 to 4; NoneFiltering (0) and DoNotUseFiltering (3) are distinct members.
	/// </summary>
	public enum DocsAndFoldersByTypeFilteringMode
	{
		NoneFiltering,
		AllowFoldersAndApplicationSpecificDocuments,
		AllowFoldersAndOnlyOfficeDocuments,
		DoNotUseFiltering,
		ShowAllDocsFolders

	}

	/// <summary>
	/// Explicit values 0 to 14. The participle members (1 to 7) and the short verbs (9 to 14) are
	/// separate values; for example, Creating is 1 and Create is 9, so they do not compare equal.
	/// </summary>
	public enum DocumentAction
	{
		None = 0,
		Creating = 1,
		Importing = 2,
		Changing = 3,
		Opening = 4,
		Viewing = 5,
		Archive = 6,
		ChangeMetaData = 7,
		CheckIn = 8,
		Create = 9,
		Delete = 10,
		Edit = 11,
		Import = 12,
		Open = 13,
		Send = 14
	}

	/// <summary>
	/// Values 0 to 4 equal those of DocumentStatus member for member, so an int cast between the
	/// two keeps the meaning there. Deleted (5) to Archived (8) exist only in this enum.
	/// </summary>
	public enum DocumentStates
	{
		Unknown = 0,
		NotVersionized = 1,
		Preview = 2,
		CheckedOut = 3,
		Template = 4,
		Deleted = 5,
		WebDav = 6,
		Loading = 7,
		Archived = 8
	}

	/// <summary>
	/// Covers only the first five DocumentStates values, so casting DocumentStates 5 to 8 to this
	/// type gives unnamed values.
	/// </summary>
	public enum DocumentStatus
	{
		Unknown = 0,
		NotVersionized = 1,
		Preview = 2,
		CheckedOut = 3,
		Template = 4
	}

	/// <summary>
	/// Implicit values 0 to 7: ShowDialog 0, MoveArchiveEntry 1, CreateArchiveEntryReference 2,
	/// CopyArchiveEntry 3 and Cancel 4, then Copy 5, CreateReference 6 and MoveSord 7. The short
	/// names are distinct from the longer names they resemble.
	/// </summary>
	public enum DragAndDropArchiveEntryAction
	{
		ShowDialog,
		MoveArchiveEntry,
		CreateArchiveEntryReference,
		CopyArchiveEntry,
		Cancel,
		Copy,
		CreateReference,
		MoveSord
	}

	/// <summary>
	/// There are three values: ShowDialog 0, CreateDocReference 1 and CreateNewDocument 2. The four
	/// members that follow are aliases; for example, JustCreateAReferenceAndDontShowChoiceDialog
	/// and CreateOnlyADocReference are both 1.
	/// </summary>
	public enum DuplicateFileSavingMode
	{
		ShowDialog,
		CreateDocReference,
		CreateNewDocument,
		CreateOnlyADocReference = CreateDocReference,
		JustCreateANewFileAndDontShowChoiceDialog = CreateNewDocument,
		JustCreateAReferenceAndDontShowChoiceDialog = CreateDocReference,
		ShowTaskOptionsDialog = ShowDialog
	}

	/// <summary>
	/// Explicit values 0 to 6. These differ from ApplicationSections for the same names; for
	/// example, Search is 3 here and 6 there, so an int cast between the two enums changes the
	/// meaning of most members.
	/// </summary>
	public enum OBSALINOutlookBarSections
	{
		None = 0,
		LogIn = 1,
		Archive = 2,
		Search = 3,
		EditingDocuments = 4,
		ObsalinFeedPreview = 5,
		MyObsalin = 6
	};

	/// <summary>
	/// The main option keys run from None (0) to SearchTableSettings (61) without gaps. Each member
	/// after them reuses one of these values, except TransferIndexDataOfArchiveToDocument, which
	/// has its own explicit number.
	/// </summary>
	public enum ObsalinOptions
	{
		None = 0,
		FileDocMaskMapping = 1,
		AutomaticDocumentCheckinFileTypes = 2,
		DuplicateFileSavingMode = 3,
		ShowIndexingDialogOnDragDropInArchive = 4,
		ShowDocsInArcTreeView = 5,
		AdjustDocDateOnCheckIn = 6,
		DefaultDocumentDocMask = 7,
		DefaultSearchDocMask = 8,
		DefaultStructureDocMask = 9,
		LoggingSettings = 10,
		DragAndDropArchiveEntryAction = 11,
		AutomaticDocumentCheckinSettings = 12,
		MaximumNumberOfSearchResults = 13,
		DirectSearchSettings = 14,
		RecentlyUsedDocuments = 15,
		ShowDeletedElementsInArcTreeView = 16,
		MailArchivingMode = 17,
		ExpiryDateWarningsSettings = 18,
		ShowCommentDlgOnCheckInOfCheckedOutDocument = 19,
		DocumentTemplatesRootFolder = 20,
		ShowInfoDlgNoChangesArePossibleForOpeningDocForView = 21,
		CheckedOutDocumentOpeningMode = 22,
		RecentSearches = 23,
		VisibleISearchFilters = 24,
		IsOutlookSearchActivated = 25,
		DeleteMailAfterArchiving = 26,
		MaxDocumentSizeForPreviewInMB = 27,
		UISettings = 28,
		FoldersAndDocumentsByTypeFilteringSettings = 29,
		ShowDefaultKeyWordList = 30,
		ArchiveEntryCopyPermissionsSettings = 31,
		ShowCheckedOutDocumentsOverviewDlgWhenLoggingOff = 32,
		ShowFoldersAndDocsSeparatedInOtlkArchiveFolderSubEntriesListView = 33,
		OpenOfficeDocumentsInReadOnlyModeForView = 34,
		ArchiveEntryTypeToUseForMailsArchivedWithAttachments = 35,
		ReadWordFormFields = 36,
		PrefixToApplyOnArchivedMailSubject = 37,
		IncludePrefixIntoArchivedMailAttachmentName = 38,
		IncludeMailSubjectIntoArchivedMailAttachmentName = 39,
		CreateArchiveEntryReferencesForOtherMailRecipients = 40,
		EnabledFunctions = 41,
		CheckedOutDocumentsSourcesManagement = 42,
		ShowInfoDialogFullClientRequiredForArchivingOtherFiles = 43,
		ShowInfoDialogFullClientRequiredForLinkToOtherFiles = 44,
		MainTaskPaneLocation = 45,
		AutomaticArchivingOfMapiFolders = 46,
		OpenEcdLinkWithExternalApplication = 47,
		SwitchToObsalinOnArchiveTreeClick = 48,
		ShowInfoDlgInOfficeForArchivingFilesWhenTypeFilterActive = 49,
		PathToLastPositionInArchive = 50,
		PriorityFieldCount = 51,
		SearchIndexFieldCount = 52,
		SearchFavorites = 53,
		ArchiveViews = 54,
		SubscribeToFeedForNewDocuments = 55,
		SubscribeToFeedForNewFolders = 56,
		SubscribeToFeedForNewVersions = 57,
		SubscribeToFeedForNewComments = 58,
		LastSelectedArchiveView = 59,
		ShowDialogForMissingPersonIdentification = 60,
		SearchTableSettings = 61,
		/// <summary>
		/// From here on the members are aliases that take the value of a main key. For example,
		/// AdjustToToday, AjustDocDateOnCheckIn and AdjustDocumentDateToCurrentDateDuringCheckin
		/// are all 6 and name the same option as AdjustDocDateOnCheckIn.
		/// </summary>
		ARCHIVE_MAIL_SUBJECT_PREFIX = PrefixToApplyOnArchivedMailSubject,
		AdjustDocumentDateToCurrentDateDuringCheckin = AdjustDocDateOnCheckIn,
		AdjustToToday = AdjustDocDateOnCheckIn,
		AjustDocDateOnCheckIn = AdjustDocDateOnCheckIn,
		AllowsShowExpiryWarnings = ExpiryDateWarningsSettings,
		AllowsShowIndexDialog = ShowIndexingDialogOnDragDropInArchive,
		ApplicationLoggingSettings = LoggingSettings,
		ApplicationUISettings = UISettings,
		ArchiveAttachementsPrefixFilenameWithA = IncludePrefixIntoArchivedMailAttachmentName,
		ArchiveEntryTypeAssignedToMailsThatAreArchivedWithAttachments = ArchiveEntryTypeToUseForMailsArchivedWithAttachments,
		ArchiveTreeRegionPosition = MainTaskPaneLocation,
		ArchiveTypeForMailWithAttachment = ArchiveEntryTypeToUseForMailsArchivedWithAttachments,
		ArchivedMailPrefix = PrefixToApplyOnArchivedMailSubject,
		AutmaticallyCheckInServiceSettings = AutomaticDocumentCheckinSettings,
		AutomaticDocumentCheckInFileTypes = AutomaticDocumentCheckinFileTypes,
		AutomaticDocumentCheckinIsActive = AutomaticDocumentCheckinSettings,
		AutomaticallyArchivingOfMapiFolders = AutomaticArchivingOfMapiFolders,
		COPY_DOCUMENTS_IN_READONLY_ATTRIBUTE_WORKFLOW = OpenOfficeDocumentsInReadOnlyModeForView,
		CachingMaxFileSize = MaxDocumentSizeForPreviewInMB,
		CheckedOutDocumentsSources = CheckedOutDocumentsSourcesManagement,
		CreateArchiveEntryRefForOtherRecipientsOfMail = CreateArchiveEntryReferencesForOtherMailRecipients,
		CreateArchiveEntryReferencesForOtherRecipientsOfMail = CreateArchiveEntryReferencesForOtherMailRecipients,
		DefaultDocMaskNewFolder = DefaultStructureDocMask,
		DefaultFileSavingMode = DuplicateFileSavingMode,
		DefaultFindDocMask = DefaultSearchDocMask,
		DefaultFolderDocMask = DefaultStructureDocMask,
		DeleteEMailAfterArchivingInOutlook = DeleteMailAfterArchiving,
		DeleteMailsAfterArchivingPerDragAndDrop = DeleteMailAfterArchiving,
		DeletedElementsVisibleOption = ShowDeletedElementsInArcTreeView,
		DirectSearchOpt2 = DirectSearchSettings,
		DocMaskOnCheckIn = DefaultDocumentDocMask,
		DocsAndFoldersByTypeFiltering = FoldersAndDocumentsByTypeFilteringSettings,
		DocsAndFoldersByTypeFilteringMode = FoldersAndDocumentsByTypeFilteringSettings,
		DocsAndFoldersByTypeFilteringSettings = FoldersAndDocumentsByTypeFilteringSettings,
		DocumentTemplatesRootFolderId = DocumentTemplatesRootFolder,
		/// <summary>
		/// Several aliases can map to one key: DublettenDialogActive and DefaultFileSavingMode both
		/// resolve to DuplicateFileSavingMode (3).
		/// </summary>
		DublettenDialogActive = DuplicateFileSavingMode,
		ELOOPTION_NUMBER_PRIORITYFIELDS = PriorityFieldCount,
		ELOOPTION_NUMBER_SEARCHINDEXFIELDS = SearchIndexFieldCount,
		ENABLEDFUNCTIONS = EnabledFunctions,
		FileDocMaskMappingOption = FileDocMaskMapping,
		FileDocMaskMappings = FileDocMaskMapping,
		FileTypeDocMaskMappings = FileDocMaskMapping,
		FormFieldsVisibleOnFolders = ReadWordFormFields,
		HOWMANYDOCUMENTSAREDISPLAYED = MaximumNumberOfSearchResults,
		HideInfoDialogECDOLinksInMailsOpened = ShowInfoDialogFullClientRequiredForLinkToOtherFiles,
		HideInfoDialogMailIsArchivedFromOutlook = ShowInfoDialogFullClientRequiredForArchivingOtherFiles,
		INCLUDE_MAIL_SUBJECT_INTO_ARCHIVE_ATTACHMENT_NAME = IncludeMailSubjectIntoArchivedMailAttachmentName,
		INCLUDE_PREFIX_INTO_ARCHIVE_ATTACHMENT_NAME = IncludePrefixIntoArchivedMailAttachmentName,
		ISOUTLOOKSEARCHACTIVATED = IsOutlookSearchActivated,
		IndexAllVersionsOption = ShowDocsInArcTreeView,
		InsertAttachmentIndicatorWhenArchiving = IncludePrefixIntoArchivedMailAttachmentName,
		InsertMailSenderMailAddressInNameWhenArchiving = IncludeMailSubjectIntoArchivedMailAttachmentName,
		LASTACCESSEDDOCUMENTS = RecentlyUsedDocuments,
		LastSelectedArchiveViewId = LastSelectedArchiveView,
		MAXDOCSIZEPREVIEW = MaxDocumentSizeForPreviewInMB,
		MESSAGE_DOCUMENT_OPENED_REMARKS_NOT_VALID = ShowInfoDlgNoChangesArePossibleForOpeningDocForView,
		MailAddArchiveIndicatorBeforeSubject = IncludePrefixIntoArchivedMailAttachmentName,
		MailArchivingModeType = MailArchivingMode,
		MailDateAppendString = IncludeMailSubjectIntoArchivedMailAttachmentName,
		MapiFolderAutomaticallyMailsArchivingSettings = AutomaticArchivingOfMapiFolders,
		MaxHitCountForSearchDownloadsOption = MaximumNumberOfSearchResults,
		NumberOfIndexFieldsInSearchResults = SearchIndexFieldCount,
		NumberOfPriorityFieldsInTable = PriorityFieldCount,
		Office_ShowInfoDlgForArchivingNoMailFilesOnDragDropDemand = ShowInfoDialogFullClientRequiredForArchivingOtherFiles,
		Office_ShowInfoDlgForOpeningNonMailObjectsUsingECDLinksViaMailOnDemand = ShowInfoDialogFullClientRequiredForLinkToOtherFiles,
		OpenCheckedOutDocumentsOnLogOffNotification = ShowCheckedOutDocumentsOverviewDlgWhenLoggingOff,
		OpenDocumentsInReadOnlyModeToView = OpenOfficeDocumentsInReadOnlyModeForView,
		OpenECDLinkWithExternalApplication = OpenEcdLinkWithExternalApplication,
		OpenEcdLinkMailWithExternalApplication = OpenEcdLinkWithExternalApplication,
		OpenOfficeDocumentsInReadOnlyModeForViewOption = OpenOfficeDocumentsInReadOnlyModeForView,
		PathToLastPosition = PathToLastPositionInArchive,
		SUBSCRIBE_TO_FEED_FOR_NEW_DOCUMENTS = SubscribeToFeedForNewDocuments,
		SUBSCRIBE_TO_FEED_FOR_NEW_FOLDERS = SubscribeToFeedForNewFolders,
		SUBSCRIBE_TO_FEED_TO_NEW_COMMENTS = SubscribeToFeedForNewComments,
		SUBSCRIBE_TO_FEED_TO_NEW_VERSIONS = SubscribeToFeedForNewVersions,
		SavedQueries = SearchTableSettings,
		SeparateEmailAndAttachmentCheckIn = MailArchivingMode,
		ShowCheckedOutDocumentsWhenLoggingOff = ShowCheckedOutDocumentsOverviewDlgWhenLoggingOff,
		ShowCommentDialogOnCheckIn = ShowCommentDlgOnCheckInOfCheckedOutDocument,
		ShowCommentDlgOnDocumentCheckIn = ShowCommentDlgOnCheckInOfCheckedOutDocument,
		ShowDefaultKeyWordListForIndexLine = ShowDefaultKeyWordList,
		ShowDeletedDocumentsInArchive = ShowDeletedElementsInArcTreeView,
		ShowDeletedElementsInArchive = ShowDeletedElementsInArcTreeView,
		ShowDialogIfPersonIdentificationIsMissing = ShowDialogForMissingPersonIdentification,
		ShowDocumentsInArchive = ShowDocsInArcTreeView,
		ShowFilesAndFoldersInSeparateOutlookListViews = ShowFoldersAndDocsSeparatedInOtlkArchiveFolderSubEntriesListView,
		ShowFoldersAndDocsSeperatedInOtlkArchiveFolderSubEntriesListView = ShowFoldersAndDocsSeparatedInOtlkArchiveFolderSubEntriesListView,
		ShowIndexDataManagementDialog = ShowIndexingDialogOnDragDropInArchive,
		ShowInfoDlgNoChangesPossibleOnPreviewedDocument = ShowInfoDlgNoChangesArePossibleForOpeningDocForView,
		ShowInfoDlgWhenMovingFilesFromDragDropAreaOrArchTreeToFilter = ShowInfoDlgInOfficeForArchivingFilesWhenTypeFilterActive,
		ShowInfoMesssageOnDragAndDropNonOfficeFile = ShowInfoDlgInOfficeForArchivingFilesWhenTypeFilterActive,
		ShowInformationDlgForWhatPurposeIsDocumentOpening = CheckedOutDocumentOpeningMode,
		ShowInformationMessageOnOpenToView = ShowInfoDlgNoChangesArePossibleForOpeningDocForView,
		ShowOEWAError = ShowDialogForMissingPersonIdentification,
		ShowWarnMessageIfExpiryDateIsSetInIndexData = ExpiryDateWarningsSettings,
		ShowWarningMsgIfExpiryDateIsSetInIndexData = ExpiryDateWarningsSettings,
		SubscribeFeedForNewComments = SubscribeToFeedForNewComments,
		SubscribeFeedForNewDocuments = SubscribeToFeedForNewDocuments,
		SubscribeFeedForNewFolders = SubscribeToFeedForNewFolders,
		SubscribeFeedForNewVersions = SubscribeToFeedForNewVersions,
		SwitchToECDOnArchiveTreeClick = SwitchToObsalinOnArchiveTreeClick,
		TEMPLATEROOTOPTION = DocumentTemplatesRootFolder,
		/// <summary>
		/// The explicit 164 lies outside the 0 to 61 run of main keys, and this is the only member
		/// in the alias block that is not an alias.
		/// </summary>
		TransferIndexDataOfArchiveToDocument = 164,
		UISettingsManagement = UISettings,
		VisibleiSearchFilters = VisibleISearchFilters,
		_DocumentExtensionsToBeChecked = AutomaticDocumentCheckinFileTypes,
		/// <summary>
		/// These final aliases keep the value of their main key: ArchiveEntryCopyPermissions is 31
		/// and DocumentTemplateFolder is 20.
		/// </summary>
		ArchiveEntryCopyPermissions = ArchiveEntryCopyPermissionsSettings,
		DocumentTemplateFolder = DocumentTemplatesRootFolder
	}


	/// <summary>
	/// Implicit values from Running (0) to Success (9), so a field of this type defaults to
	/// Running, not NotStarted (8).
	/// </summary>
	public enum ExecutionState
	{
		Running,
		Stopped,
		Finished,
		Failure,
		Waiting,
		Warning,
		Canceled,
		Error,
		NotStarted,
		Success,
		// the same states under the other names the tasks and their callers use
		Completed = Success,
		Done = Success,
		SuccessfullyExecuted = Success,
		Failed = Error,
		InProgress = Running
	}

	/// <summary>
	/// Implicit values from None (0) to StartsWidth (16). Equals is the only alias (1, like
	/// EqualTo). Similar-sounding pairs such as NotEqualTo (2) and NotEquals (15) are distinct
	/// values.
	/// </summary>
	public enum FilterConditions
	{
		None,
		EqualTo,
		NotEqualTo,
		IsEmpty,
		GreaterThan,
		GreaterThanOrEqualTo,
		LessThan,
		LessThanOrEuqalTo,
		Contains,
		DoesNotContain,
		StartsWith,
		EndsWith,
		EndsWidth,
		LessThanOrEqualTo,
		NoFilter,
		NotEquals,
		StartsWidth,
		Equals = EqualTo
	}


	/// <summary>
	/// Explicit, gap-free values from None (0) to UnDelete (126). Pairs with related names, such as
	/// GoTo (12) and Goto (114), or Copy (92) and CopyArchiveEntries (25), are different values,
	/// not aliases.
	/// </summary>
	public enum Functions
	{
		None = 0,
		Custom = 1,
		CheckOut = 2,
		CheckIn = 3,
		CreateFolder = 4,
		CancelDocumentChanges = 5,
		EditArchiveEntryLinks = 6,
		EditDocumentVersions = 7,
		Refresh = 8,
		OpenDocument = 9,
		Mail = 10,
		MailAsLink = 11,
		GoTo = 12,
		DeleteArchiveEntry = 13,
		RestoreDeletedArchiveEntry = 14,
		EditIndexData = 15,
		EditUserPermissions = 16,
		AddFileSystemEntriesToFolder = 17,
		SaveAs = 18,
		DeleteDocVersion = 19,
		SaveDocVersion = 20,
		RestoreDocVersion = 21,
		NewDocumentFromTemplate = 22,
		EditDocument = 23,
		PrintDocument = 24,
		CopyArchiveEntries = 25,
		PasteArchiveEntries = 26,
		ShowDocument = 27,
		ShowDocVersion = 28,
		MoveArchiveEntry = 29,
		MakeArchiveEntryReference = 30,
		ShowReportForArchiveEntry = 31,
		ShowApplicationHelp = 32,
		ShowApplicationInfo = 33,
		DragAndDropDataInArchive = 34,
		ShowApplicationConfiguration = 35,
		ArchiveDirectlyOfficeDocument = 36,
		SaveOfficeDocumentInArchive = 37,
		SaveAsOfficeDocumentInArchive = 38,
		GoToArchiveEntryReference = 39,
		OpenDoubleClickedDocumentForView = 40,
		OpenMailEntryForView = 41,
		ApplySortOrderOnArchiveFolder = 42,
		Undo = 43,
		Redo = 44,
		StartIndexDataSearch = 45,
		CloseSearchView = 46,
		/// <summary>
		/// The filter functions come in parallel runs. The Term variants 47 to 55 and the UI
		/// variants 56 to 64 follow the order of DirectSearchFilterType members 1 to 9, so Term =
		/// filter type + 46 and UI = filter type + 55; for example, Owner (5) gives 51 and 60.
		/// </summary>
		AddFilterDateTerm = 47,
		AddFilterMaskTerm = 48,
		AddFilterObjectTypeTerm = 49,
		AddFilterFiledByTerm = 50,
		AddFilterOwnerTerm = 51,
		AddFilterFilingDateTerm = 52,
		AddFilterIndexFieldTerm = 53,
		AddFilterMailFromTerm = 54,
		AddFilterMailToTerm = 55,
		AddFilterDateUI = 56,
		AddFilterMaskUI = 57,
		AddFilterObjectTypeUI = 58,
		AddFilterFiledByUI = 59,
		AddFilterOwnerUI = 60,
		AddFilterFilingDateUI = 61,
		AddFilterIndexFieldUI = 62,
		AddFilterMailFromUI = 63,
		AddFilterMailToUI = 64,
		RemoveFilterUI = 65,
		ChangeSearchScope = 66,
		ToggleIsOutlookSearchEnabled = 67,
		ChangeSearchOptions = 68,
		ExecuteRecentSearch = 69,
		ShowSearchApplicationConfiguration = 70,
		ConnectSelectedWordFormWithIndexField = 71,
		ShowOfficeFormFieldOverview = 72,
		ArchiveDirectlyOutlookMails = 73,
		SaveAsOutlookItemsInArchive = 74,
		AppendDocumentAsNewDocumentVersion = 75,
		AddSearchFavorite = 76,
		ManageSearchFavorites = 77,
		ExecuteSearchFavorite = 78,
		AddArchiveView = 79,
		ManageArchiveViews = 80,
		DeleteArchiveView = 81,
		ExecuteBusinessSolutionAction = 82,
		OpenAttachedObsalinLinkInArchive = 83,
		AddArchiveEntry = 84,
		AddDocVersion = 85,
		ArchiveViewAdd = 86,
		ArchiveViewDelete = 87,
		ArchiveViewManage = 88,
		CabinetSearch = 89,
		CancelChangesOnCheckedOutDocumentFunction = 90,
		ChangeSortOrder = 91,
		Copy = 92,
		CreateDocumentFromTemplateInArchive = 93,
		/// <summary>
		/// The upper-case DIRECTSEARCH_ADDFILTER members (94 to 101) are separate values from the
		/// AddFilter members above. They are in alphabetical order, not the order of the filter
		/// kinds, and have no index field entry.
		/// </summary>
		DIRECTSEARCH_ADDFILTER_DATE = 94,
		DIRECTSEARCH_ADDFILTER_FILEDBY = 95,
		DIRECTSEARCH_ADDFILTER_FILINGDATE = 96,
		DIRECTSEARCH_ADDFILTER_MAILFROM = 97,
		DIRECTSEARCH_ADDFILTER_MAILTO = 98,
		DIRECTSEARCH_ADDFILTER_MASK = 99,
		DIRECTSEARCH_ADDFILTER_OBJECTTYPE = 100,
		DIRECTSEARCH_ADDFILTER_OWNER = 101,
		DIRECTSEARCH_CHANGE_OPTIONS = 102,
		DIRECTSEARCH_CLOSE = 103,
		DIRECTSEARCH_SEARCHPATH = 104,
		DIRECTSEARCH_TOGGLE_OUTLOOK = 105,
		Delete = 106,
		DocumentAccess = 107,
		DocumentMail = 108,
		DocumentVersionManagement = 109,
		EditDocuments = 110,
		EditingLinks = 111,
		Export = 112,
		GenerateArchiveEntryTraceabilityCertificateReport = 113,
		Goto = 114,
		Indexing = 115,
		MapAndAddLink = 116,
		RemoveFilterSymbol = 117,
		SEARCHFAVORITE_EXECUTE = 118,
		SEARCHFAVORITE_MANAGE = 119,
		SearchDialogAddIndexField = 120,
		SearchDialogIndexData = 121,
		SearchDialogRecentSearches = 122,
		SendToSmtpAddress = 123,
		Print = 124,
		ToClipboard = 125,
		UnDelete = 126
	}

	/// <summary>
	/// Implicit values: None 0, Archive 1, Search 2 and EditingDocuments 3.
	/// </summary>
	public enum GoToSection
	{
		None,
		Archive,
		Search,
		EditingDocuments
	}

	/// <summary>
	/// Default and VersionControl share 2001, so they are aliases. ReadWrite is 2000, ReadOnly is
	/// 2002 and None is 2999, so a zero value has no name.
	/// </summary>
	public enum IXArchivingMode
	{
		None = 2999,
		Default = 2001,
		ReadWrite = 2000,
		VersionControl = 2001,
		ReadOnly = 2002,
	}
	
	public enum IXConnectionTypes
	{
		Unknown = 0,
		FWConnection = 1,
		FSConnection = 2
	}

	/// <summary>
	/// Explicit values 0 to 6 with None as 0; NotDefined (5) is distinct from None.
	/// </summary>
	public enum IXNoteType
	{
		None = 0,
		Normal = 1,
		Personal = 2,
		Stamp = 3,
		GeneralNotes = 4,
		NotDefined = 5,
		PrivateNotes = 6
	}

	/// <summary>
	/// Explicit values 0 to 11. AllTypes is 0 and thus the default, while NotDefined (9) and
	/// Unknown (11) are separate values, and Folder (7) and Folders (8) differ as well.
	/// </summary>
	public enum IXObjectType
	{
		AllTypes = 0,
		AllDocuments = 1,
		AllFolders = 2,
		AllFoldersAndAppDocuments = 3,
		SordType = 4,
		AllObjects = 5,
		Documents = 6,
		Folder = 7,
		Folders = 8,
		NotDefined = 9,
		SpecificObjectType = 10,
		Unknown = 11
	}

	/// <summary>
	/// And and Or are aliases of AND (0) and OR (1), so the default is AND.
	/// </summary>
	public enum IXSearchMode
	{
		AND = 0,
		OR = 1,
		And = AND,
		Or = OR
	}

	public enum IXServerType
	{
		Unknown = 0,
		FileSystemDriverIXServer = 1,
		UserInputIXServer = 2
	}

	public enum IconSize
	{
		Large = 0,
		Small = 1
	}

	/// <summary>
	/// Explicit values with None last (6), so an unset field reads as TIF (0), not None.
	/// </summary>
	public enum ImageTypes
	{
		TIF = 0,
		JPG = 1,
		BMP = 2,
		GIF = 3,
		WMP = 4,
		PNG = 5,
		None = 6
	}

	/// <summary>
	/// Normal is 0 and therefore the default. The numeric order is Normal, Low, High, so comparing
	/// values with &lt; or &gt; does not order them by importance.
	/// </summary>
	public enum Importance
	{
		Normal = 0,
		Low = 1,
		High = 2
	}


	/// <summary>
	/// Explicit values 0 to 7; SearchMode is 0 and therefore the default.
	/// </summary>
	public enum IndexingDialogMode
	{
		SearchMode = 0,
		IndexingMode = 1,
		ViewMode = 2,
		Creation = 3,
		IndexDataOfNewArchiveFolder = 4,
		Insert = 5,
		New = 6,
		UpdateIndexData = 7
	}

	/// <summary>
	/// Each member's number is the value itself, not a position; for example, Version11 is 11000
	/// and Version11Edge is 11001, while Default is 0.
	/// </summary>
	public enum InternetExplorerEmulationVersion
	{
		Default = 0,
		Version7 = 7000,
		Version8 = 8000,
		Version8Standards = 8888,
		Version9 = 9000,
		Version9Standards = 9999,
		Version10 = 10000,
		Version10Standards = 10001,
		Version11 = 11000,
		Version11Edge = 11001
	}

	public enum ListViewItemsOrderType
	{
		Unknown,
		ItemsOrderLikeInWindowsExplorer,
		ActivityLine
	}

	public enum LogInType
	{
		Unknown,
		SSO,
		UserNamePasswordLogIn
	}

	/// <summary>
	/// The numeric order is Off 0, Info 1, Debug 2, Error 3 and All 4, so a test such as level
	/// &gt;= LogLevel.Debug also holds for Error and All.
	/// </summary>
	public enum LogLevel
	{
		Off = 0,
		Info = 1,
		Debug = 2,
		Error = 3,
		All = 4
	}

	/// <summary>
	/// Explicit values start at 1, so 0 has no name. The numbers 7 and 8 are unused, and the
	/// members after OnlyMailAttachments are either aliases or the further values 9 to 11.
	/// </summary>
	public enum MailArchivingModeType
	{
		None = 1,
		QueryByDialog = 2,
		/// <summary>
		/// Marked obsolete with a message that names MailWithAttachments as its replacement.
		/// ArchiveMailOnly has the same value 3 but carries no Obsolete attribute.
		/// </summary>
		[Obsolete("Durch MailWithAttachments ersetzt")]
		OnlyMail = 3,
		MailWithAttachments = 4,
		MailAndAttachmentsSeparately = 5,
		OnlyMailAttachments = 6,
		ArchiveMailOnly = OnlyMail,
		ArchiveMailRuleBased = QueryByDialog,
		DraftAndSentMails = 9,
		DraftMails = 10,
		SentMails = 11,
		StoreEmailAndAttachmentsSeparately = MailAndAttachmentsSeparately,
		StoreEmailAndAttachmentsTogether = MailWithAttachments,
		StoreOnlyAttachments = OnlyMailAttachments
	}

	/// <summary>
	/// Explicit codes 1 to 26 with no member for 7, then 998, 999 and 1000. Casting another
	/// integer, such as 7 or 0, gives an unnamed value for which Enum.IsDefined returns false.
	/// </summary>
	public enum MapiErrorCode
	{
		MAPI_USER_ABORT = 1,
		MAPI_E_FAILURE = 2,
		MAPI_E_LOGIN_FAILURE = 3,
		MAPI_E_DISK_FULL = 4,
		MAPI_E_INSUFFICIENT_MEMORY = 5,
		MAPI_E_BLK_TOO_SMALL = 6,
		MAPI_E_TOO_MANY_SESSIONS = 8,
		MAPI_E_TOO_MANY_FILES = 9,
		MAPI_E_TOO_MANY_RECIPIENTS = 10,
		MAPI_E_ATTACHMENT_NOT_FOUND = 11,
		MAPI_E_ATTACHMENT_OPEN_FAILURE = 12,
		MAPI_E_ATTACHMENT_WRITE_FAILURE = 13,
		MAPI_E_UNKNOWN_RECIPIENT = 14,
		MAPI_E_BAD_RECIPTYPE = 15,
		MAPI_E_NO_MESSAGES = 16,
		MAPI_E_INVALID_MESSAGE = 17,
		MAPI_E_TEXT_TOO_LARGE = 18,
		MAPI_E_INVALID_SESSION = 19,
		MAPI_E_TYPE_NOT_SUPPORTED = 20,
		MAPI_E_AMBIGUOUS_RECIPIENT = 21,
		MAPI_E_MESSAGE_IN_USE = 22,
		MAPI_E_NETWORK_FAILURE = 23,
		MAPI_E_INVALID_EDITFIELDS = 24,
		MAPI_E_INVALID_RECIPS = 25,
		MAPI_E_NOT_SUPPORTED = 26,
		MAPI_E_INVALID_PARAMETER = 998,
		MAPI_E_NO_LIBRARY = 999,
		MAPI_E_UNKNOWN = 1000
	}

	/// <summary>
	/// The real members are the bit values Word 1, Excel 2, PowerPoint 4, Outlook 8,
	/// OtherApplication 16 and LibreOffice 32, so Word | Excel is 3. None, Undefined, Neither and
	/// No all alias Unknown (0), and the other aliases each name a single application.
	/// </summary>
	[Flags]
	public enum OfficeApplication
	{
		Unknown = 0,
		Word = 1,
		Excel = 2,
		PowerPoint = 4,
		Outlook = 8,
		OtherApplication = 16,
		LibreOffice = 32,
		None = Unknown,
		Undefined = Unknown,
		Neither = Unknown,
		No = Unknown,
		OfficeWord = Word,
		WordDocument = Word,
		MicrosoftExcel = Excel,
		Excel2016 = Excel,
		ExcelWorkbook = Excel,
		PowerPointApplication = PowerPoint,
		PowerPointPresentation = PowerPoint
	}

	/// <summary>
	/// The main schemes take implicit values 0 to 33 in the listed order, Uknown being 0. The short
	/// names after them are aliases; for example, Blue is 1 like Office2010Blue, and
	/// Colorful_Outlook is 33 like Office2016ColorfulOutlook.
	/// </summary>
	public enum OfficeColorScheme
	{
		Uknown,
		Office2010Blue,
		Office2010Black,
		Office2010Silver,
		Office2013WhiteOBSALIN,
		Office2013WhiteWord,
		Office2013WhiteExcel,
		Office2013WhitePowerPoint,
		Office2013WhiteOutlook,
		Office2013LightGrayOBSALIN,
		Office2013LightGrayWord,
		Office2013LightGrayExcel,
		Office2013LightGrayPowerPoint,
		Office2013LightGrayOutlook,
		Office2013DarkGrayOBSALIN,
		Office2013DarkGrayWord,
		Office2013DarkGrayExcel,
		Office2013DarkGrayPowerPoint,
		Office2013DarkGrayOutlook,
		Office2016WhiteOBSALIN,
		Office2016WhiteWord,
		Office2016WhiteExcel,
		Office2016WhitePowerPoint,
		Office2016WhiteOutlook,
		Office2016DarkGrayOBSALIN,
		Office2016DarkGrayWord,
		Office2016DarkGrayExcel,
		Office2016DarkGrayPowerPoint,
		Office2016DarkGrayOutlook,
		Office2016ColorfulOBSALIN,
		Office2016ColorfulWord,
		Office2016ColorfulExcel,
		Office2016ColorfulPowerPoint,
		Office2016ColorfulOutlook,
		Blue = Office2010Blue,
		Black = Office2010Black,
		Silver = Office2010Silver,
		White = Office2013WhiteOBSALIN,
		WordWhite = Office2013WhiteWord,
		ExcelWhite = Office2013WhiteExcel,
		PowerPointWhite = Office2013WhitePowerPoint,
		OutlookWhite = Office2013WhiteOutlook,
		LightGray = Office2013LightGrayOBSALIN,
		WordLightGray = Office2013LightGrayWord,
		ExcelLightGray = Office2013LightGrayExcel,
		PowerPointLightGray = Office2013LightGrayPowerPoint,
		OutlookLightGray = Office2013LightGrayOutlook,
		DarkGray = Office2013DarkGrayOBSALIN,
		WordDarkGray = Office2013DarkGrayWord,
		ExcelDarkGray = Office2013DarkGrayExcel,
		PowerPointDarkGray = Office2013DarkGrayPowerPoint,
		OutlookDarkGray = Office2013DarkGrayOutlook,
		White_Obsalin = Office2016WhiteOBSALIN,
		White_Word = Office2016WhiteWord,
		White_Excel = Office2016WhiteExcel,
		White_PowerPoint = Office2016WhitePowerPoint,
		White_Outlook = Office2016WhiteOutlook,
		DarkGray_Obsalin = Office2016DarkGrayOBSALIN,
		DarkGray_Word = Office2016DarkGrayWord,
		DarkGray_Excel = Office2016DarkGrayExcel,
		DarkGray_PowerPoint = Office2016DarkGrayPowerPoint,
		DarkGray_Outlook = Office2016DarkGrayOutlook,
		Colorful_Obsalin = Office2016ColorfulOBSALIN,
		Colorful_Word = Office2016ColorfulWord,
		Colorful_Excel = Office2016ColorfulExcel,
		Colorful_PowerPoint = Office2016ColorfulPowerPoint,
		Colorful_Outlook = Office2016ColorfulOutlook
	}

	/// <summary>
	/// Explicit values 0 to 7; Unknown is 0 and Custom is 7.
	/// </summary>
	public enum OptionGroups
	{
		Unknown = 0,
		GenerallyOptionsGroup = 1,
		CheckInOptionsGroup = 2,
		IndexingOptionsGroup = 3,
		View = 4,
		ArchiveOptionsGroup = 5,
		AdministrationGroup = 6,
		Custom = 7
    }

	/// <summary>
	/// Explicit, gap-free values 0 to 42. Similarly named settings, such as
	/// AutomaticDocumentCheckinIsActive (17) and IsAutomaticCheckInServiceActivated (0), are
	/// separate values. AutomaticDocumentCheckinIsActive is also a member name in ObsalinOptions,
	/// where its number is 12.
	/// </summary>
	public enum OptionSetting
	{
		IsAutomaticCheckInServiceActivated = 0,
		AutomaticCheckInInterval = 1,
		IsNameOptForDirectSearchSelected = 2,
		IsFullTextForDirectSearchSelected = 3,
		IsMemoForDirectSearchSelected = 4,
		IsIndexingForDirectSearchSelected = 5,
		IsNotesForDirectSearchSelected = 6,
		IsVersionsForDirectSearchSelected = 7,
		IsUnlimitedPeriodForDirectSearchSelected = 8,
		IsLast100DaysPeriodForDirectSearchSelected = 9,
		IsLast10DaysForDirectSearchSelected = 10,
		IsFromToPeriodForDirectSearchSelected = 11,
		ShowMailArchivingSettingsQueryDialog = 12,
		ArchiveMailAndAttachmentsSeparatly = 13,
		ArchiveOnlyMail = 14,
		ArchiveOnlyMailAttachments = 15,
		IsOutlookInstantSearchActivated = 16,
		AutomaticDocumentCheckinIsActive = 17,
		AutomaticallyCheckInServiceEnabled = 18,
		AutomaticallyCheckInService_Activity = 19,
		AutomaticallyCheckInService_CheckInInterval = 20,
		DirectSearchMetaDataFromTo = 21,
		DirectSearchOpt_IsFulltextSearchSelected = 22,
		DirectSearchOpt_IsSearchInDescrptionSelected = 23,
		DirectSearchOpt_IsSearchInDocVersionsSelected = 24,
		DirectSearchOpt_IsSearchInIndexDataSelected = 25,
		DirectSearchOpt_IsSearchInMemoSelected = 26,
		DirectSearchOpt_IsSearchInNotesSelected = 27,
		DirectSearchOpt_IsTimePeriodFromToSelected = 28,
		DirectSearchOpt_IsTimePeriodLast100DaysSelected = 29,
		DirectSearchOpt_IsTimePeriodLast10DaysSelected = 30,
		DirectSearchOpt_IsTimePeriodUnlimitedSelected = 31,
		DirectSearchSearchForDocMasks = 32,
		DirectSearchSearchForFolders = 33,
		DirectSearchSearchForIds = 34,
		DirectSearchSearchInContent = 35,
		DirectSearchSearchInVersions = 36,
		DirectSearchSearchInternetStyle = 37,
		DirectSearchSearchNameFieldsDocFolder = 38,
		DirectSearchTerms100DaysOld = 39,
		DirectSearchTerms10DaysOld = 40,
		NumberOfMinutesUntilAutomaticallyCheckInIsPerformed = 41,
		ShowRestoreNotification = 42
	};
	/// <summary>
	/// DataBase (1) and Database (4) are distinct values whose names differ only in case, so a
	/// comparison matches only the one it names.
	/// </summary>
	public enum OptionValueStorageDestination
	{
		Unknown = 0,
		DataBase = 1,
		Registry = 2,
		ConfigurationFile = 3,
		Database = 4,
		ObsalinCommonEnvironment = 5,
		ObsalinUserEnvironment = 6
	}

	/// <summary>
	/// Diese enum spezifiziert die Ebenen, die die Settingswerte haben, wie Global, Standard, User etc.
	/// </summary>
	public enum OptionValuesLevel
	{
		/// <summary>
		/// Explicit values rise from Standard 1 through Global 2 and OptionGroup 3 to User 4;
		/// Unknown is 0.
		/// </summary>
		Unknown = 0,
		Standard = 1,
		Global = 2,
		OptionGroup = 3,
		User = 4
	}

	/// <summary>
	/// Implicit values 0 to 3, so KeepUPermissionsOfCopy is 0 and the default.
	/// </summary>
	public enum PermissionCopyMode
	{
		KeepUPermissionsOfCopy,
		TakePermissionsOfDestinationFolder,
		ApplyParentFolderPermissions,
		CopyAllPermissions
	}

	/// <summary>
	/// Explicit values with None as 0 and MAPI_ORIG 1 up to MAPI_BCC 4.
	/// </summary>
	public enum RecipientType
	{
		None = 0,
		MAPI_ORIG = 1,
		MAPI_TO = 2,
		MAPI_CC = 3,
		MAPI_BCC = 4
	}

	/// <summary>
	/// Explicit values 0 to 4. IsReference (2) and Reference (4) are separate values, and so are
	/// HasReferences (1) and Original (3).
	/// </summary>
	public enum ReferenceType
	{
		None = 0,
		HasReferences = 1,
		IsReference = 2,
		Original = 3,
		Reference = 4
	}

	public enum ReorderArchiveEntryAction
	{
		Reorder,
		CopyMoveReference,
		Canceled
	}

	/// <summary>
	/// The bit values 1, 2 and 4 can be combined; for example, Click | F1 is 5. There is no member
	/// for 0, so an unset value shows as "0".
	/// </summary>
	[Flags]
	public enum ShowContextHelpOnAction
	{
		Click = 1,
		ShowContextHelpCommandExecution = 2,
		F1 = 4
	}

	public enum SearchType
	{
		Unknown,
		DirectSearch,
		IndexDataSearch,
		NotDefined,
		// the same types under the other names the search code uses
		DIRECTSEARCH = DirectSearch,
		Direct = DirectSearch,
		Index = IndexDataSearch
	}

	public enum SortDirection
	{
		/// <summary>
		/// None is 0 and the default; Ascending is 1 and Descending is 2.
		/// </summary>
		None = 0,
		Ascending = 1,
		Descending = 2
	}


	public enum TaskStatus
	{
		/// <summary>
		/// Explicit values 0 to 4. These do not line up with ExecutionState, where NotStarted is 8
		/// and InProgress is 0.
		/// </summary>
		NotStarted = 0,
		InProgress = 1,
		Complete = 2,
		Waiting = 3,
		Deferred = 4
	}



	/// <summary>
	/// Only View (1) and Storage (2) have explicit numbers. DirectoriesAndFiles, Documents, Files
	/// and Recycling follow implicitly as 3, 4, 5 and 6. Bitwise, 3 contains View and Storage, 5
	/// contains View and bit 4, and 6 contains Storage and bit 4, so HasFlag(View) is true for
	/// DirectoriesAndFiles and Files.
	/// </summary>
	[Flags]
	public enum TypeFilterModes
	{
		/// <summary>
		/// Filtert alle Architems, die nicht returnable sind (z.B. MsOutlook Messages)
		/// </summary>
		View = 1,

		/// <summary>
		/// Filtert alle Architems, bei denen der Filter nicht auf die Dokumentendatei  selbst zutrifft, aber auf das von Obsalin
		/// generierten Archive Objekt; bsp. Dokumentdatei ist Access2003 Doc., der Filter für wird aber auf x... ausgeführt
		/// </summary>
		Storage = 2,
		DirectoriesAndFiles,
		Documents,
		Files,
		Recycling
	}

	/// <summary>
	/// Data type of an index line (DocMaskLine.type).
	/// </summary>
	public enum DataDefType
	{
		/// <summary>
		/// Explicit values 0 to 12. DocMaskLineType takes five of its numbers from here (0, 1, 3,
		/// 6, 9), and ObjKeyHelper.StringToData converts dates only for DD_DATE (1) and DD_DATETIME
		/// (2), so renumbering these members changes both.
		/// </summary>
		DD_ALPHA = 0,
		DD_DATE = 1,
		DD_DATETIME = 2,
		DD_NUMBER = 3,
		DD_NUM_PLACES_0 = 4,
		DD_NUM_PLACES_1 = 5,
		DD_NUM_PLACES_2 = 6,
		DD_NUM_PLACES_4 = 7,
		DD_NUM_PLACES_6 = 8,
		DD_ENUM = 9,
		DD_EXPLICIT_ENUM = 10,
		DD_IDXREFENUM = 11,
		DD_REFKEY = 12
	}
}
