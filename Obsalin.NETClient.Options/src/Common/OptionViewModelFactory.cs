/*
 * Builds option view models on demand from registered constructor delegates. Each delegate
 * receives one flag that says whether the requested user is the user the factory was created for.
 * Delegates live in two dictionaries, one keyed by view model type and one keyed by ObsalinOptions
 * value. RegisterDefaults fills both, and Register and Remove can overwrite entries afterwards.
 * Every Create overload goes through InternalCreate, which tries the type dictionary first, then
 * the enum dictionary, and throws when neither has an entry. Removed entries stay in place as a
 * delegate that returns null, so creating them yields null instead of an exception.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Options.Interfaces;
using Obsalin.NETClient.Options.ViewModels.OptionControls;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.Common
{
    /// <summary>
    /// Instance state is the user id fixed at construction plus the two registration dictionaries.
    /// The only static member is the shared null-returning delegate.
    /// </summary>
    public class OptionViewModelFactory : IOptionViewModelFactory
    {
        /// <summary>
        /// Compared with the userId passed to each Create call. Only equality matters, so any int
        /// works here, including zero or negative ids.
        /// </summary>
        private readonly int _currentUserId;
        /// <summary>
        /// Second lookup in InternalCreate, holding one entry per ObsalinOptions value. Several
        /// values can map to the same delegate instance when they are registered together through
        /// the params overload.
        /// </summary>
        private readonly IDictionary<ObsalinOptions, OptionViewModelConstructor> _enumConstructors =
            new Dictionary<ObsalinOptions, OptionViewModelConstructor>();

        /// <summary>
        /// First lookup in InternalCreate, but only when a type is supplied, which happens only in
        /// the generic Create overloads. Keys are Type objects, so matching is exact: an entry for
        /// a base class or interface does not match a derived T.
        /// </summary>
        private readonly IDictionary<Type, OptionViewModelConstructor> _typeConstructors =
            new Dictionary<Type, OptionViewModelConstructor>();

        /// <summary>
        /// No constructors are registered here. Callers must call RegisterDefaults or Register
        /// before Create, or every Create throws.
        /// </summary>
        public OptionViewModelFactory(int currentUserId)
        {
            _currentUserId = currentUserId;
        }

        /// <summary>
        ///     Creates the specified option. <br />
        ///     Preconditions:<br />
        ///     <ul>
        ///         <li>The class for the specified type <typeparamref name="T" /> was registered before.</li>
        ///     </ul>
        /// </summary>
        /// <typeparam name="T">The type of the option view model.</typeparam>
        /// <returns>The created option view model of the specified type.</returns>
        public IOptionViewModel Create<T>(ObsalinOptions options, int userId) where T : IOptionViewModel
        {
            // A type entry for T wins over any entry for options, and options is consulted only
            // when T has no type entry at all. So if Remove<T> was called, this returns null even
            // when options itself is registered.
            var type = typeof(T);
            return InternalCreate(options, userId, type);
        }

        /// <summary>
        ///     Creates the specified option. <br />
        ///     Preconditions:<br />
        ///     <ul>
        ///         <li>The class for the specified type <typeparamref name="T" /> was registered before.</li>
        ///     </ul>
        /// </summary>
        /// <typeparam name="T">The type of the option view model.</typeparam>
        /// <returns>The created option view model of the specified type.</returns>
        public IOptionViewModel Create<T>(int userId) where T : IOptionViewModel
        {
            // ObsalinOptions.None serves as the enum fallback. When T has no type entry, this
            // throws unless something was registered for None.
            return InternalCreate(ObsalinOptions.None, userId, typeof(T));
        }

        /// <summary>Creates the specified option.</summary>
        /// <param name="options">The ObsalinOptions value of the option to create.</param>
        /// <returns>The created option view model for the specified ObsalinOptions.</returns>
        /// <exception cref="System.InvalidOperationException">
        ///     Thrown if the specified options type is not registered in this
        ///     factory.
        /// </exception>
        public IOptionViewModel Create(ObsalinOptions options, int userId)
        {
            // A null type skips the type dictionary entirely, so only enum registrations can
            // satisfy this overload.
            return InternalCreate(options, userId, null);
        }

        /// <summary>
        /// The entry is keyed by the given type, not by what the delegate builds, so
        /// Create&lt;T&gt; for that type returns whatever replacementCons produces. Any existing
        /// entry for the type is overwritten.
        /// </summary>
        public void Register(Type typeToReplace, OptionViewModelConstructor replacementCons)
        {
            _typeConstructors[typeToReplace] = replacementCons;
        }

        public void Register<T>(OptionViewModelConstructor<T> constructor) where T : IOptionViewModel
        {
            // The generic delegate is wrapped to fit the non-generic dictionary; a null result
            // passes through the cast as null. RegisterDefaults uses this overload for its
            // single-argument calls, where T is inferred from the lambda's return type, such as
            // LoggingOptionViewModel. A later registration for the same T replaces the earlier
            // one.
            _typeConstructors[typeof(T)] =
                b => (IOptionViewModel) constructor(b);
        }

        /// <summary>Registers a constructor for the specified ObsalinOptions value and optional other ObsalinOptions values.</summary>
        /// <param name="constructor">The constructor to invoke, which produces the requested view model.</param>
        /// <param name="option">A required ObsalinOptions enum value that is associated with the provided constructor.</param>
        /// <param name="moreOptions">An optional list of ObsalinOptions enum values that are associated with the provided constructor.</param>
        public void Register(OptionViewModelConstructor constructor, ObsalinOptions option, params ObsalinOptions[] moreOptions)
        {
            // RegisterDefaults uses this overload for the shared types BoolOptionViewModel,
            // IntegerOptionViewModel and StringOptionViewModel. A single type key could hold only
            // one of their many configurations, so these are keyed by enum value instead. A later
            // registration for the same value replaces the earlier one.
            _enumConstructors[option] = constructor;
            // moreOptions is an empty array when the caller passes no extra values. It is null
            // only if the caller passes null explicitly, and this check covers that case.
            if (moreOptions != null)
            {
                foreach (var opt in moreOptions)
                {
                    // Repeated values, or a value equal to option, simply write the same delegate
                    // again.
                    _enumConstructors[opt] = constructor;
                }
            }
        }

        /// <summary>
        ///     Registers the default options view model constructors for all known options.
        /// </summary>
        public void RegisterDefaults()
        {
            // UserSpecificCheckedOutDocumentsOption
            Register(_ => _ ? new CheckedOutDocumentsSourcesOptionViewModel() : null);
            // Logging
            Register(_ => _ ? new LoggingOptionViewModel() : null);
            // DuplicateDocumentSaveModeOption
            Register(_ => new DuplicateFileSavingModeOptionViewModel());
            // ArchiveModeOption
            Register(_ => new MailArchivingModeOptionViewModel());

            // DeleteEMailAfterArchivingInOutlook
            Register(_ => new BoolOptionViewModel(ObsalinOptions.DeleteEMailAfterArchivingInOutlook,
                                                  Messages.Options_DeleteEmailAfterArchivingInOutlook),
                     ObsalinOptions.DeleteEMailAfterArchivingInOutlook);
            // ArchiveAttachementsPrefixFilenameWithA
            Register(_ => new BoolOptionViewModel(ObsalinOptions.ArchiveAttachementsPrefixFilenameWithA,
                                                  Messages.A_AsPrefixForAttachmentNames),
                     ObsalinOptions.ArchiveAttachementsPrefixFilenameWithA);
            // IncludeMailSubjectIntoArchivedMailAttachmentName
            Register(_ => new BoolOptionViewModel(ObsalinOptions.IncludeMailSubjectIntoArchivedMailAttachmentName,
                                                  Messages
                                                      .IncludeMailSubjectIntoArchivedMailAttachmentName),
                     ObsalinOptions.IncludeMailSubjectIntoArchivedMailAttachmentName);
            // ArchivedMailPrefix
            Register(_ => new StringOptionViewModel(ObsalinOptions.ArchivedMailPrefix,
                                                    Messages.ArchivedMailPrefix, null, DialogIconType.None, null, null),
                     ObsalinOptions.ArchivedMailPrefix);

            // DragAndDropArchiveEntryAction
            Register(_ => new DragAndDropArchiveEntryActionOptionViewModel());

            // AdjustDateOnUpdateOption
            Register(_ => new BoolOptionViewModel(ObsalinOptions.AdjustToToday,
                                                  Messages.Adjust_DocumentDate_On_Today),
                     ObsalinOptions.AdjustToToday);

            // AutomaticCheckInEnabled
            Register(_ => new AutomaticDocumentCheckinOptionViewModel());

            // DocumentTemplatesPath
            Register(_ => new DocumentTemplatesFolderOptionViewModel());
            // Option to Load ECD Links
            Register(_ => _ ? new ECDLinkOpeningOptionViewModel() : null);
            // Archive Permissions
            Register(_ => new ArchiveEntryCopyPermissionsOptionViewModel());

            // Indicates whether the Office documents should be opened in readonly mode to view
            Register(_ => new BoolOptionViewModel(ObsalinOptions.OpenDocumentsInReadOnlyModeToView,
                                                  Messages.OpenWordExcelPPTDocsInReadOnlyModeToView,
                                                  DialogIconType.Warning,
                                                  Messages
                                                      .OpenWordExcelPPTDocsInReadOnlyModeForView_Warning,
                                                  (string) null),
                     ObsalinOptions.OpenDocumentsInReadOnlyModeToView);

            // DefaultFolderDocmaskId
            Register(_ => new DefaultFolderDocMaskOptionViewModel());
            // DefaultDocmaskId
            Register(_ => new DefaultDocumentDocMaskOptionViewModel());
            // DefaultSearchDocmaskId
            Register(_ => new DefaultSearchDocMaskOptionViewModel());

            // IndexAllVersionsOption/DocumentsVisibleInAllViewsOption
            Register(_ => new BoolOptionViewModel(ObsalinOptions.IndexAllVersionsOption,
                                                  Messages.Options_ShowDocsInArcTView),
                     ObsalinOptions.IndexAllVersionsOption);
            // DeletedElementsVisibleOption
            Register(_ => new BoolOptionViewModel(ObsalinOptions.DeletedElementsVisibleOption,
                                                  Messages.Options_ShowDeletedElements),
                     ObsalinOptions.DeletedElementsVisibleOption);
            // MaxHitCountForSearchDownloadsOption
            Register(_ => new IntegerOptionViewModel(ObsalinOptions.MaxHitCountForSearchDownloadsOption,
                                                     Messages.Options_MaximumNumberOfSearchResults, 1000, 1,
                                                     0, DialogIconType.None, null, null),
                     ObsalinOptions.MaxHitCountForSearchDownloadsOption);
            // ShowCommentDialogOnCheckIn
            Register(_ => new BoolOptionViewModel(ObsalinOptions.ShowCommentDialogOnCheckIn,
                                                  Messages.Options_ShowCommentDlgOnCheckIn),
                     ObsalinOptions.ShowCommentDialogOnCheckIn);
            // AllowsShowExpiryWarnings
            Register(_ => new BoolOptionViewModel(ObsalinOptions.AllowsShowExpiryWarnings,
                                                  Messages.Options_WarningMsgIfExpiryDateIsSetInIndexData),
                     ObsalinOptions.AllowsShowExpiryWarnings);
            // AllowsShowIndexDialog
            Register(_ => new BoolOptionViewModel(ObsalinOptions.AllowsShowIndexDialog,
                                                  Messages.Options_ShowIndexingDialog),
                     ObsalinOptions.AllowsShowIndexDialog);
            // ShowInformationMessageOnOpenToView
            Register(_ => new BoolOptionViewModel(ObsalinOptions.ShowInformationMessageOnOpenToView,
                                                  Messages.Options_ShowInformationDlgOpeningToView),
                     ObsalinOptions.ShowInformationMessageOnOpenToView);
            // OpenCheckedOutDocumentsOnLogOffNotification
            Register(_ => new BoolOptionViewModel(ObsalinOptions.OpenCheckedOutDocumentsOnLogOffNotification,
                                                  Messages.Options_ShowCheckedOutDocumentsExistWhenLoggingOff),
                     ObsalinOptions.OpenCheckedOutDocumentsOnLogOffNotification);
            // CachingMaxFileSize
            Register(_ => new IntegerOptionViewModel(ObsalinOptions.CachingMaxFileSize,
                                                     Messages.MaxDocumentSizeForPreview, int.MaxValue, 0, 0,
                                                     DialogIconType.None, null,
                                                     Messages.ItCanTakeALongTimeToOpenLargeDocuments),
                     ObsalinOptions.CachingMaxFileSize);
            // ShowFilesAndFoldersInSeparateOutlookListViews
            Register(_ => new BoolOptionViewModel(ObsalinOptions.ShowFilesAndFoldersInSeparateOutlookListViews,
                                                  Messages
                                                      .Options_IsFoldersAndDocsSeparatedInOutlookListView),
                     ObsalinOptions.ShowFilesAndFoldersInSeparateOutlookListViews);

            // UserInterfaceSettings
            Register(_ => _ ? new UISettingsManagementOptionViewModel() : null);
            // ArchiveTreeRegionPositioning
            Register(_ => _ ? new ArchiveTreeRegionPositionOptionViewModel() : null);
            // UserDefinedFileTypeMappings
            Register(_ => new FileTypeDocMaskMappingsOptionViewModel());
            // EnabledProgramFunctions
            Register(_ => new EnabledFunctionsOptionViewModel());

            // HideInfoDialogMailIsArchivedFromOutlook
            Register(_ => new BoolOptionViewModel(ObsalinOptions.HideInfoDialogMailIsArchivedFromOutlook,
                                                  Messages.ActivateInfoDlgOnlyMailCanBeArchived),
                     ObsalinOptions.HideInfoDialogMailIsArchivedFromOutlook);
            // HideInfoDialogECDOLinksInMailsOpened
            Register(_ => new BoolOptionViewModel(ObsalinOptions.HideInfoDialogECDOLinksInMailsOpened,
                                                  Messages.ActivateInfoDlgOnlyEcdLinksOnMailsCanBeOpened),
                     ObsalinOptions.HideInfoDialogECDOLinksInMailsOpened);

            // ArchiveTypeForMailWithAttach
            Register(_ => new ArchiveTypeForMailWithAttachmentOptionViewModel());
            // AutomaticArchivingOfMapiFolders
            Register(_ => _ ? new AutomaticArchivingOfMapiFoldersOptionViewModel() : null);
            // FormFieldsVisibleOnFolders
            Register(_ => new BoolOptionViewModel(ObsalinOptions.FormFieldsVisibleOnFolders,
                                                  Messages.Options_ReadWordFormFields,
                                                  false,
                                                  DialogIconType.None,
                                                  (string) null,
                                                  Messages.Options_ReadWordFormFields_Info),
                     ObsalinOptions.FormFieldsVisibleOnFolders);

            // CheckedOutDocumentsOpeningMode
            Register(_ => new CheckedOutDocumentOpeningModeOptionViewModel());

            // SwitchToECDOnArchiveTreeClick
            Register(_ => new BoolOptionViewModel(ObsalinOptions.SwitchToECDOnArchiveTreeClick,
                                                  Messages.SwitchToObsalinOnArchiveTreeClick),
                     ObsalinOptions.SwitchToECDOnArchiveTreeClick);
            // ShowInfoMesssageOnDragAndDropNonOfficeFile
            Register(_ => new BoolOptionViewModel(ObsalinOptions.ShowInfoMesssageOnDragAndDropNonOfficeFile,
                                                  Messages.Option_Office_ShowInfoDlgOnDragDropNonOfficeFile),
                     ObsalinOptions.ShowInfoMesssageOnDragAndDropNonOfficeFile);
            // PreviewOrientation
            Register(_ => _ ? new PreviewOrientationOptionViewModel() : null);
            // NumberOfPriorityFieldsInTable
            Register(_ => new IntegerOptionViewModel(ObsalinOptions.NumberOfPriorityFieldsInTable,
                                                     Messages.NumberOfPriorityFieldsInTable, 50, 0, 5,
                                                     DialogIconType.None, null, null),
                     ObsalinOptions.NumberOfPriorityFieldsInTable);
            // NumberOfIndexFieldsInSearchResults
            Register(_ => new IntegerOptionViewModel(ObsalinOptions.NumberOfIndexFieldsInSearchResults,
                                                     Messages.NumberOfIndexFieldsInSearchResults, 50, 0,
                                                     10, DialogIconType.None, null, null),
                     ObsalinOptions.NumberOfIndexFieldsInSearchResults);
            // SUBSCRIBE_TO_FEED_FOR_NEW_DOCUMENTS
            Register(_ => new BoolOptionViewModel(ObsalinOptions.SUBSCRIBE_TO_FEED_FOR_NEW_DOCUMENTS,
                                                  Messages.Options_SubscribeToFeedForNewDocuments)
                          {
                              DescriptionMessage = Messages.MyObsalinFeedOptionDescriptionText
                          },
                     ObsalinOptions.SUBSCRIBE_TO_FEED_FOR_NEW_DOCUMENTS);
            // SUBSCRIBE_TO_FEED_FOR_NEW_FOLDERS
            Register(_ => new BoolOptionViewModel(ObsalinOptions.SUBSCRIBE_TO_FEED_FOR_NEW_FOLDERS,
                                                  Messages.Options_SubscribeToFeedForNewFolders),
                     ObsalinOptions.SUBSCRIBE_TO_FEED_FOR_NEW_FOLDERS);
            // SUBSCRIBE_TO_FEED_FOR_NEW_VERSIONS
            Register(_ => new BoolOptionViewModel(ObsalinOptions.SUBSCRIBE_TO_FEED_TO_NEW_VERSIONS,
                                                  Messages.Options_SubscribeToFeedForNewVersions),
                     ObsalinOptions.SUBSCRIBE_TO_FEED_TO_NEW_VERSIONS);
            // SUBSCRIBE_TO_FEED_FOR_NEW_COMMENTS
            Register(_ => new BoolOptionViewModel(ObsalinOptions.SUBSCRIBE_TO_FEED_TO_NEW_COMMENTS,
                                                  Messages.Options_SubscribeToFeedForNewComments),
                     ObsalinOptions.SUBSCRIBE_TO_FEED_TO_NEW_COMMENTS);
            // ShowOEWAError
            Register(_ => new BoolOptionViewModel(ObsalinOptions.ShowOEWAError,
                                                  Messages.ShowDialogForMissingPersonIdentification),
                     ObsalinOptions.ShowOEWAError);
        }

        /// <summary>
        ///     Removes the specified option.
        /// </summary>
        /// <typeparam name="T">The type of the option to remove.</typeparam>
        public void Remove<T>() where T : IOptionViewModel
        {
            // The entry is replaced with the null-returning delegate instead of being deleted.
            // Deleting it would let Create fall through to the enum dictionary or throw. This way
            // Create<T> returns null and never falls back to the enum, even for a T that was never
            // registered.
            _typeConstructors[typeof(T)] = EmptyConstructor;
        }

        public void Remove(Type type)
        {
            // Same effect as Remove<T>, for any Type, whether registered before or not.
            _typeConstructors[type] = EmptyConstructor;
        }

        public void Remove(ObsalinOptions options)
        {
            // Afterwards Create(options, userId) returns null instead of throwing. The generic
            // overloads still prefer any type entry for their T.
            _enumConstructors[options] = EmptyConstructor;
        }

        private IOptionViewModel InternalCreate(ObsalinOptions options, int userId, Type type)
        {
            // This flag is the only input a constructor receives. Example: for a factory built
            // with 5, Create<LoggingOptionViewModel>(5) passes true and gets a new
            // LoggingOptionViewModel. With userId 7 it passes false, and the delegate from
            // RegisterDefaults returns null. Delegates that ignore the flag, such as those for
            // BoolOptionViewModel, build the same view model for any user.
            var isCurrentUser = userId == _currentUserId;
            OptionViewModelConstructor constructor;
            // Dictionary.TryGetValue throws ArgumentNullException for a null key, so the null
            // check protects the Create(options, userId) path.
            if (type != null && _typeConstructors.TryGetValue(type, out constructor))
            {
                // A found delegate's result is returned as is, including null; a null result does
                // not trigger the enum fallback.
                return constructor(isCurrentUser);
            }
            if (_enumConstructors.TryGetValue(options, out constructor))
            {
                return constructor(isCurrentUser);
            }
            // Reached only when neither dictionary has an entry, so values handled by Remove never
            // get here. When type is null, the interpolated type part of the message is blank.
            throw new InvalidOperationException(
                $"No view model constructor defined for type {type} or the enum value {options}.");
        }

        #region Static Fields

        /// <summary>
        /// Shared by every factory instance. It ignores its flag, so it yields null for the current
        /// user and for other users alike.
        /// </summary>
        private static readonly OptionViewModelConstructor EmptyConstructor = _ => null;

        #endregion
    }
}
