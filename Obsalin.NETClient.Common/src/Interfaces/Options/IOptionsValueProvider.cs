using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Common.Wrapper;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    /// <summary>
    ///     Provides the option values
    /// </summary>
    public interface IOptionsValueProvider : IBasicOptionsValueProvider
    {
        /// <summary>
        ///     Gets if the value provider is already initialized
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        ///     Gets or sets the template archive folder id
        /// </summary>
        int DocumentTemplatesRootFolderId { get; set; }

        /// <summary>
        ///     Gets the boolean value of search in description document/folder option is set
        /// </summary>
        bool DirectSearchOpt_IsSearchInDescrptionSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of execute full text search option
        /// </summary>
        bool DirectSearchOpt_IsFulltextSearchSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of search on memo document/folder option is set
        /// </summary>
        bool DirectSearchOpt_IsSearchInMemoSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of search on index data of document/folder option is set
        /// </summary>
        bool DirectSearchOpt_IsSearchInIndexDataSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of search in notes
        /// </summary>
        bool DirectSearchOpt_IsSearchInNotesSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of search in doc version
        /// </summary>
        bool DirectSearchOpt_IsSearchInDocVersionsSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of unlimited search period option is set
        /// </summary>
        bool DirectSearchOpt_IsTimePeriodUnlimitedSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of search for last 10 days option is set
        /// </summary>
        bool DirectSearchOpt_IsTimePeriodLast10DaysSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of search for last 100 days option is set
        /// </summary>
        bool DirectSearchOpt_IsTimePeriodLast100DaysSelected { get; set; }

        /// <summary>
        ///     Gets the boolean value of search for selected time period option is set
        /// </summary>
        bool DirectSearchOpt_IsTimePeriodFromToSelected { get; set; }

        /// <summary>
        ///     Gets or sets boolean value indicates if the automatic document check-in is actived
        /// </summary>
        bool IsAutomaticDocumentCheckInActivated { get; set; }

        /// <summary>
        ///     Gets or sets the interval for automatic document check-ins
        /// </summary>
        /// <value>The automatic document check-in interval.</value>
        int AutomaticallyCheckInInterval { get; set; }

        /// <summary>
        /// Gets or sets the action to execute on Drag and Drop of archive entry in archive
        /// </summary>
        DragAndDropArchiveEntryAction ActionToExecuteOnDragAndDropOfArchiveEntryInArchive { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether warning message should be shown 
        ///     if expiration or effective date is set in index data
        /// </summary>
        bool ShowWarningMsgIfExpiryDateIsSetInIndexData { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether check-in comment dialog should ve owned on 
        ///     check in of checked out document
        /// </summary>
        /// <value><c>True</c> if the dialog should be shown otherwise <c>false</c>.</value>
        bool ShowCommentDlgOnCheckInOfCheckedOutDocument { get; set; }

        /// <summary>
        ///     Gets or sets value which indicates  if default keyword list for index line with lookup combobox control
        ///     should be shown
        /// </summary>
        bool ShowDefaultKeyWordListForIndexLine { get; set; }

        /// <summary>
        ///     Gets or sets the default { DocMasks } value
        /// </summary>
        DocMask DefaultDocumentDocMask { get; set; }

        /// <summary>
        ///     Gets or sets the default structure doc mask
        /// </summary>
        DocMask DefaultStructureDocMask { get; set; }

        /// <summary>
        ///     Gets or sets the default search doc mask
        /// </summary>
        DocMask DefaultSearchDocMask { get; set; }

        /// <summary>
        ///     Gets or sets show deleted elements in archive value
        /// </summary>
        bool ShowDeletedElementsInArchive { get; set; }

        /// <summary>
        ///     Gets or sets show documents documents in archives
        /// </summary>
        bool ShowDocumentsInArchive { get; set; }

        /// <summary>
        ///     Gets or sets the option for file type und document mask mappings
        /// </summary>
        IList<FileDocMaskMappingItem> FileDocMaskMappings { get; set; }

        /// <summary>
        ///     Gets or sets the file types for which the automatic check in should be activated
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<string> AutomaticDocumentCheckInFileTypes { get; set; }

        /// <summary>
        /// Gets or sets the duplicate file save mode
        /// </summary>
        DuplicateFileSavingMode DuplicateFileSavingMode { get; set; }

        /// <summary>
        /// Gets or sets the option for automatically check in settings
        /// </summary>
        Dictionary<string, object> AutomaticallyCheckInServiceSettings { get; set; }

        /// <summary>
        /// Gets or sets the indocating if indexing diualog should be opend on drap and drop into archive
        /// </summary>
        bool ShowIndexingDialogOnDragDropInArchive { get; set; }

        /// <summary>
        /// Gets or sets the indication if dialog for missing person identification sholud be opened automatically
        /// </summary>
        bool ShowDialogForMissingPersonIdentification { get; set; }

        /// <summary>
        /// Gets or sets the indicating if the document last edit date should be shown
        /// </summary>
        bool AjustDocDateOnCheckIn { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of result in direct and structure search
        /// </summary>
        int MaximumNumberOfSearchResults { get; set; }

        /// <summary>
        ///     Gets or sets the latest used documents
        /// </summary>
        IList<ArchiveDocument> RecentlyUsedDocuments { get; set; }

        /// <summary>
        ///     Gets or sets the behaviour when editing checked out document can be initiated, i.e with button or multiplex
        /// </summary>
        CheckedOutDocumentOpeningMode CheckedOutDocumentOpeningMode { get; set; }

        /// <summary>
        ///     Gets or sets the filter mode for options dialog local documents and folders selection page
        /// </summary>
        DocsAndFoldersByTypeFilteringMode DocsAndFoldersByTypeFilteringMode { get; set; }

        /// <summary>
        ///     Gets or sets the mode describes elements used for mail archiving i.e mail, label or both
        /// </summary>
        MailArchivingModeType MailArchivingModeType { get; set; }

        /// <summary>
        ///     Gets or sets the numbers of fields to be used for priority fields in ConfigurableIndexDataControls
        /// </summary>
        int PriorityFieldCount { get; set; }

        /// <summary>
        ///     Gets or sets the numbers of fields to be used in Indexfield section in ConfigurableIndexDataControls
        /// </summary>
        int SearchIndexFieldCount { get; set; }

        /// <summary>
        ///     Gets or sets views used in direct and structure search
        /// </summary>
        IList<ArchiveView> ArchiveViews { get; set; }

        /// <summary>
        /// Gets or sets the search table settings
        /// </summary>
        /// <value>The search table settings.</value>
        SearchTableSettings SearchTableSettings { get; set; }
    }
}
