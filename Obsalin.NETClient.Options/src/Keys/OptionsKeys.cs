/*
 * Defines one shared set of string constants that name option entries, so each piece of code that
 * refers to an option uses the same spelling of its key. Most values are bare PascalCase names.
 * Three are backslash-separated paths. The last group pairs an application id with dotted
 * subscription keys. The class has no state or behaviour, only compile-time constants.
 */
namespace Obsalin.NETClient.Options.Keys
{
  /// <summary>
  /// Every member is a const, and C# copies a const value into each assembly that references it at
  /// compile time. After a value is edited here, every referencing assembly must be rebuilt, or it
  /// keeps using the old string.
  /// </summary>
  public static class OptionsKeys
  {
    public const string LAST_SELECTED_ARCHIVE_VIEW = "LastSelectedArchiveView";//App Options
    public const string DOCUMENT_TEMPLATES_ROOT_FOLDER_OPT_KEY = "TemplateRoot";//App Options
    public const string RECENTLY_USED_DOCUMENTS_OPT_KEY = "RecentlyUsedDocuments";//App Options
    public const string DIRECT_SEARCH_SETTINGS_OPT_KEY = "DirectSearchSettings";//App Options

    /// <summary>
    /// The key is the string value, not the field name. For example,
    /// ADJUST_DOC_DATE_ON_CHECKIN_OPT_KEY yields "AdjustDocDate". Renaming a field therefore leaves
    /// the key unchanged, but editing a value makes it name a different entry from anything already
    /// saved under the old text.
    /// </summary>
    public const string ADJUST_DOC_DATE_ON_CHECKIN_OPT_KEY = "AdjustDocDate";
    public const string SHOW_DEFAULT_KEYWORD_LIST_FOR_INDEXLINE_OPT_KEY = "ShowDefaultKeyWordListForIndexLine";
    public const string AUTOMATICALLY_CHECKIN_FILE_TYPES_OPT_KEY = "AutomaticCheckInFiles";
    public const string AUTOMATICALLY_CHECKIN_SERVICE_SETTINGS_OPT_KEY = "AutomaticallyCheckInActive";

    public const string DEFAULT_NEW_ARCHIVE_FOLDER_DOCMASK_OPT_KEY = "DefaultStructureDocMask";//App Options
    public const string DEFAULT_NEW_ARCHIVE_DOCUMENT_DOCMASK_OPT_KEY = "DefaultDocumentDocMask";//App Options
    public const string DEFAULT_SEARCH_DOCMASK_OPT_KEY = "DefaultSearchDocMask";//App Options
    public const string FILE_DOCMASK_MAPPING_OPT_KEY = "FileDocMaskMappingOpt";//App Options
    public const string DOCS_AND_FOLDERS_BY_TYPE_FILTERING_SETTINGS_OPT_KEY = "DocsAndFoldersByTypeFilteringSettings";//App Options

    public const string SHOW_DOCUMENTS_IN_ARCHIVE_OPT_KEY = "ShowDocsInArcTreeView";
    public const string SHOW_DELETED_ENTRIES_IN_ARCHIVE_OPT_KEY = "ShowDeletedDocsInArcTreeView";




    /// <summary>
    /// Although some names suggest numbers (a maximum count, a size in MB), each constant here is
    /// only the key string. The type, range and default of the stored value are not fixed by this
    /// class.
    /// </summary>
    public const string MAXIMUM_NUMBER_OF_SEARCHRESULTS_OPT_KEY = "MaximumNumberOfSearchResults";
    public const string SHOW_COMMENT_DIALOG_ON_CHECKIN_OPT_KEY = "ShowCommentDlgOnCheckIn";
    public const string WARN_IF_EXPIRY_DATE_IS_SET_IN_INDEXDATA_OPT_KEY = "WarningIfExpiryDateIsSetInIndexData";
    public const string SHOW_DIALOG_IF_PERSON_IDENTIFICATION_MISSING_OPT_KEY = "ShowDialogIfPersonIdentificationMissing";
    public const string SHOW_INDEXING_DATA_MANAGEMENT_DIALOG_OPT_KEY = "IndexingDialogActive";
    public const string SHOW_INFO_DLG_NO_CHANGES_POSSIBLE_ON_PREVIEW_DOC_OPT_KEY = "ShowInfoDlgNoChangesArePossibleForOpeningDocToView";
    public const string MAX_DOCUMENT_SIZE_FOR_PREVIEW_IN_MB_OPT_KEY = "MaxDocumentSizeForPreviewInMB";
    public const string APPLICATION_UI_SETTINGS_OPT_KEY = "UISettings";

    public const string DOCUMENT_DOUBLET_SETTINGS_OPT_KEY = "DoubleteSettings";
    /// <summary>
    /// A value can differ widely from its field name.
    /// LOAD_SEPERATE_MAIL_AND_ATTACHMENTS_INTO_ARCHIVE_OPT_KEY maps to
    /// "SeparateEmailAttachmentCheckIn", so a key cannot be derived from the constant's name and
    /// must be copied character for character.
    /// </summary>
    public const string LOAD_SEPERATE_MAIL_AND_ATTACHMENTS_INTO_ARCHIVE_OPT_KEY = "SeparateEmailAttachmentCheckIn";
    public const string FOR_WHAT_PURPOSE_IS_DOC_OPENING_OPT_KEY = "ForWhatPurposeIsDocumentOpening";
    public const string SHOW_MOVE_COPY_ARCHIVE_ENTRIES_QUERY_DLG_OPT_KEY = "ShowMoveCopyArchiveEntriesQueryDlgOnMovingEntriesInArchive";
    public const string DELETE_MAIL_AFTER_ARCHIVING_OPT_KEY = "DeleteEmailAfterArchivingInOutlook";


    /// <summary>
    /// The _OPT_KEY suffix is not applied consistently. This constant has it, but
    /// ARCHIVE_ENTRY_COPY_PERMISSIONS_SETTINGS and several later ones do not, so the suffix cannot
    /// be used to tell option keys from other constants.
    /// </summary>
    public const string APPLICATION_LOGGING_SETTINGS_OPT_KEY = "Logging";
    public const string ARCHIVE_ENTRY_COPY_PERMISSIONS_SETTINGS = "ArchiveEntryCopyPermissionsSettings";
    public const string RECENT_SEARCHES_OPT_KEY = "RecentSearches";
    public const string SEARCH_FAVORITES_OPT_KEY = "SearchFavorites";
    public const string VISIBLE_I_SEARCH_FILTERS_OPT_KEY = "VisibleiSearchFilters";
    public const string IS_OUTLOOK_SEARCH_ACTIVATED_OPT_KEY = "IsOutlookSearchActived";
    public const string SHOW_CHECKED_OUT_DOCUMENTS_WHEN_LOGGING_OFF_OPT_KEY = "ShowCheckedOutDocumentsExistWhenLoggingOff";
    public const string SHOW_FOLDERS_AND_DOCS_SEPARATED_IN_OTLK_ARCHIVEFOLDER_SUBENTRIES_LIST_VIEW = "ShowFoldersAndDocsSeperatedInOtlkArchiveFolderSubEntriesListView";
    public const string OPEN_OFFICE_DOCS_IN_READ_ONLY_MODE_FOR_VIEW_OPT_KEY = "OpenOfficeDocumentsInReadOnlyModeForView";
    public const string DEFAULT_ARCHIVE_ENTRY_TYPE_ID_TO_USE_FOR_MAILS_ARCHIVED_WITH_ATTACHMENTS = "DefaultArchiveEntryTypeIdToUseForMailsArchivedWithAttachments";
    public const string READ_WORD_FORM_FIELDS_OPT_KEY = "ReadWordFormFields";
    public const string ENABLED_FUNCTIONS_OPT_KEY = "EnabledFunctions";
    public const string ARCHIVED_MAIL_SUBJECT_PREFIX_OPT_KEY = "ArchivedMailSubjectPrefix";
    public const string ARCHIVE_VIEWS_OPT_KEY = "ArchiveViews";
    public const string INCLUDE_PREFIX_INTO_ARCHIVED_MAILATTACHMENT_NAME = "IncludePrefixIntoArchivedMailAttachmentName";
    public const string INCLUDE_MAIL_SUBJECT_INTO_ARCHIVED_MAIL_ATTACHMENT_NAME = "IncludeMailSubjectIntoArchivedMailAttachmentName";
    public const string CREATE_REFERENCES_TO_ARCHIVED_MAIL_FOR_OTHER_RECIPIENTS = "CreateReferenceToArchivedMailForOtherRecipients";
    /// <summary>
    /// In a regular C# string each "\\" is a single backslash. These three values are therefore
    /// multi-segment paths rather than bare names. They share their leading segments and differ
    /// only after them, and the middle path also contains spaces.
    /// </summary>
    public const string MAIN_TASKPANE_LOCATION_OPT_KEY = "Software\\OBSALIN Digital\\ELOoutl\\Options\\OfficeUI\\MainTaskPaneLocation";
    public const string CHECKED_OUT_DOCUMENTS_SOURCES_MANAGEMENT_OPT_KEY = "Software\\OBSALIN Digital\\ELOoutl\\Checkedout Documents Sources Settings";
    public const string OPEN_ECD_LINK_WITH_EXTERNAL_APPLICATION_OPT_KEY = "Software\\OBSALIN Digital\\ELOoutl\\Options\\OpenECDLinkWithExternalApplication";
    public const string SHOW_INFO_DLG_OBSALIN_OTLK_FULLCLIENT_NECCESSARY_FOR_ARCHIVING_NO_MAIL_FILES_OPT_KEY = "ShowInfoDlg_OtlkFullClientNeccessaryForArchivingNoMailFiles";
    public const string SHOW_INFO_DLG_OBSALIN_OTLK_FULLCLIENT_NECCESSARY_FOR_OPENING_ECD_LINKS_REFERENCING_OTHER_FILES_THAN_MAILS_OPT_KEY = "ShowInfoDlg_OtlkFullClientNeccessaryForOpeningECDLinksReferencingOtherFilesThanMails";
    public const string MAPI_FOLDER_MAILS_AUTOMATICALLY_ARCHIVING_SETTINGS_OPT_KEY = "MapiFolderMailsAutomaticallyArchivingSettings";
    public const string SWITCH_TO_OBSALIN_ON_ARCHIVE_TREE_CLICK_OPT_KEY = "SwitchToObsalinOnArchiveTreeClick";
    public const string SHOW_INFO_DLG_IN_OFFICE_FOR_ARCHIVING_FILES_WHEN_FILTER_ACTIVE_OPT_KEY = "ShowInfoDlgInOfficeForArchivingFilesWhenTypeFilterActive";
    public const string PATH_TO_LAST_POSITION_IN_ARCHIVE_OPT_KEY = "PathToLastPositionInArchive";
    /// <summary>
    /// These three keys also omit the _OPT_KEY suffix, although they are used as keys just like the
    /// ones above.
    /// </summary>
    public const string PRIORITY_FIELD_COUNT = "PriorityFieldCount";
    public const string SEARCH_INDEX_FIELD_COUNT = "SearchIndexFieldCount";
    public const string SEARCH_TABLE_SETTINGS = "SearchTableSettings";

    /// <summary>
    /// This constant is an application id rather than an option name; the four keys below sit
    /// beside it. The @ verbatim prefix changes nothing in these five strings because none contains
    /// a backslash or a quote.
    /// </summary>
    public const string OBSALIN_FEED_APP_ID = @"Obsalin.Feed";
    /// <summary>
    /// The subscription keys are lower case and dot-separated, unlike the PascalCase keys above.
    /// Each shares the "subscribe." prefix and differs only in the last segment.
    /// </summary>
    public const string FEED_SUBSCRIBE_DOCUMENT_OPT_KEY = @"subscribe.mydoc";
    public const string FEED_SUBSCRIBE_FOLDER_OPT_KEY = @"subscribe.myfolder";
    public const string FEED_SUBSCRIBE_NEW_VERSION_OPT_KEY = @"subscribe.newversion";
    public const string FEED_SUBSCRIBE_NEW_COMMENT_OPT_KEY = @"subscribe.newcomment";
  }
}
