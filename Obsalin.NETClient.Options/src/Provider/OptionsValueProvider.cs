/*
 * Exposes application options as typed properties on top of an options values database that is
 * supplied through Initialize. Each option property is a thin wrapper over GetValue or SetValue,
 * so every read or write goes through the same steps: check initialization, look up the option's
 * metadata, and pass the value through the metadata's converter if one exists. Initialize must run
 * before any option property is used, otherwise GetValue and SetValue throw
 * InvalidOperationException. The direct-search flags share one dictionary-valued option, as do the
 * automatic check-in settings. Their setters read the whole dictionary, change one entry and write
 * the whole dictionary back. GetExtendedOptValue returns the same converted value as GetValue,
 * plus which option table supplied it and that table's higher-level table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Common.Wrapper;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Service;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Options.Provider
{
    /// <summary>
    /// Implements IOptionsValueProvider by delegating storage to an OptionsValuesDataBase. The
    /// class holds no option values of its own: each property getter calls GetValue, each setter
    /// calls SetValue, and both use the default arguments, so no user option group id is passed and
    /// inherited values are not excluded.
    /// </summary>
    internal class OptionsValueProvider : IOptionsValueProvider
    {
        #region Fields

        /// <summary>
        /// Assigned only by Initialize and stays null until then; GetValue, GetExtendedOptValue and
        /// SetValue all dereference it, which is why each of them checks IsInitialized first.
        /// </summary>
        private OptionsValuesDataBase _optionValuesDataBase;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the provider uninitialized: IsInitialized stays false and any option property
        /// access throws until Initialize is called.
        /// </summary>
        public OptionsValueProvider()
        {
            
        }

        #endregion

        #region Properties

        #region Public

        #region IOptionsValueProvider

        /// <summary>
        /// Becomes true only at the end of a successful Initialize call; the public value methods
        /// throw InvalidOperationException while it is false.
        /// </summary>
        public bool IsInitialized { get; private set; }

        
        #region Documents

        public int DocumentTemplatesRootFolderId
        {
            // The cast unboxes the converted option value, so a null value throws
            // NullReferenceException and a boxed value of any type other than int throws
            // InvalidCastException; the other value-typed properties below behave the same way.
            get { return (int) GetValue(ObsalinOptions.DocumentTemplatesRootFolderId); }
            set { SetValue(ObsalinOptions.DocumentTemplatesRootFolderId, value); }
        }

        
        #endregion

        
        #region Direct Search

        /// <summary>
        /// All nine direct-search flags live in the single option DirectSearchOpt2, whose converted
        /// value is a Dictionary&lt;string, bool&gt;; each property differs only in the key it
        /// obtains from OptionsDictionaryKeysList.EnsureDictionaryKeyFor.
        /// </summary>
        public bool DirectSearchOpt_IsSearchInDescrptionSelected
        {
            get
            {
                // If the converted value is not a Dictionary<string, bool>, the as cast yields
                // null and the indexer throws NullReferenceException; if the key is absent, the
                // dictionary indexer throws KeyNotFoundException.
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsSearchInDescrptionSelected)];
            }
            // Read-modify-write: the setter fetches the current dictionary, changes only this
            // entry and saves the whole dictionary, so the other flags are written back with
            // whatever values that GetValue call returned.
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                // The dictionary indexer adds the key when it is missing and overwrites it
                // otherwise, so the setter does not throw for an absent key, unlike the getter.
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsSearchInDescrptionSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsFulltextSearchSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsFulltextSearchSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsFulltextSearchSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsSearchInMemoSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsSearchInMemoSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsSearchInMemoSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsSearchInIndexDataSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsSearchInIndexDataSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsSearchInIndexDataSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsSearchInNotesSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsSearchInNotesSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsSearchInNotesSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsSearchInDocVersionsSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsSearchInDocVersionsSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsSearchInDocVersionsSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        /// <summary>
        /// The time-period flags are independent entries in the dictionary; setting one of them to
        /// true here does not change any of the other period flags, so keeping them mutually
        /// exclusive is up to the caller.
        /// </summary>
        public bool DirectSearchOpt_IsTimePeriodUnlimitedSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsTimePeriodUnlimitedSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsTimePeriodUnlimitedSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsTimePeriodLast10DaysSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsTimePeriodLast10DaysSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsTimePeriodLast10DaysSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsTimePeriodLast100DaysSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsTimePeriodLast100DaysSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsTimePeriodLast100DaysSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        public bool DirectSearchOpt_IsTimePeriodFromToSelected
        {
            get
            {
                return
                    (GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>)[
                        OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                            OptionSetting.DirectSearchOpt_IsTimePeriodFromToSelected)];
            }
            set
            {
                var newDictionaryValue = GetValue(ObsalinOptions.DirectSearchOpt2) as Dictionary<string, bool>;
                newDictionaryValue[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.DirectSearchOpt_IsTimePeriodFromToSelected)] = value;

                SetValue(ObsalinOptions.DirectSearchOpt2, newDictionaryValue);
            }
        }

        #endregion

        #region Automatically Check-In Service

        /// <summary>
        /// The check-in settings option converts to a Dictionary&lt;string, object&gt;, so the
        /// entry is unboxed to bool here; a missing key throws KeyNotFoundException and a stored
        /// value that is not a boxed bool throws InvalidCastException.
        /// </summary>
        public bool IsAutomaticDocumentCheckInActivated
        {
            get
            {
                return (bool)(GetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings) as Dictionary<string, object>)[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.AutomaticallyCheckInService_Activity)];
            }
            set
            {
                // Same read-modify-write pattern as the direct-search flags: the full settings
                // dictionary is saved again with only the activity entry replaced.
                var autmaticallyCheckInServiceSettings =
                    GetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings) as Dictionary<string, object>;
                autmaticallyCheckInServiceSettings[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(OptionSetting.AutomaticallyCheckInService_Activity)
                    ] = value;
                SetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings, autmaticallyCheckInServiceSettings);
            }
        }

        public int AutomaticallyCheckInInterval
        {
            get
            {
                // The interval entry must be a boxed int exactly; for example, a boxed long 30
                // would throw InvalidCastException on this unboxing even though the number fits in
                // an int.
                return (int)(GetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings) as Dictionary<string, object>)[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.AutomaticallyCheckInService_CheckInInterval)];
            }
            set
            {
                var autmaticallyCheckInServiceSettings =
                    GetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings) as Dictionary<string, object>;
                // The value is stored boxed as int in the object dictionary, which matches the
                // unboxing in the getter.
                autmaticallyCheckInServiceSettings[
                    OptionsDictionaryKeysList.EnsureDictionaryKeyFor(
                        OptionSetting.AutomaticallyCheckInService_CheckInInterval)] = value;
                SetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings, autmaticallyCheckInServiceSettings);
            }
        }

        #endregion

        #region Archive

        public DragAndDropArchiveEntryAction ActionToExecuteOnDragAndDropOfArchiveEntryInArchive
        {
            // Unboxing to the enum type requires the converted value to be a boxed enum of this
            // type or of its underlying integral type; null throws NullReferenceException.
            get { return (DragAndDropArchiveEntryAction)GetValue(ObsalinOptions.DragAndDropArchiveEntryAction); }
            set { SetValue(ObsalinOptions.DragAndDropArchiveEntryAction, value); }
        }

        public bool ShowWarningMsgIfExpiryDateIsSetInIndexData
        {
            get { return (bool)GetValue(ObsalinOptions.ShowWarningMsgIfExpiryDateIsSetInIndexData); }
            set { SetValue(ObsalinOptions.ShowWarningMsgIfExpiryDateIsSetInIndexData, value); }
        }

        #endregion

        #region Archive

        public bool ShowCommentDlgOnCheckInOfCheckedOutDocument
        {
            get { return (bool)GetValue(ObsalinOptions.ShowCommentDlgOnCheckInOfCheckedOutDocument); }
            set { SetValue(ObsalinOptions.ShowCommentDlgOnCheckInOfCheckedOutDocument, value); }
        }

        public bool ShowDefaultKeyWordListForIndexLine
        {
            get { return (bool)GetValue(ObsalinOptions.ShowDefaultKeyWordListForIndexLine); }
            set { SetValue(ObsalinOptions.ShowDefaultKeyWordListForIndexLine, value); }
        }

        #endregion

        #region Document Masks

        /// <summary>
        /// Gets or sets a <see cref="DocMask"/> value, which represents the default document mask 
        /// for creating new documents.
        /// </summary>
        /// <returns>
        /// Null if no default document mask is set.
        /// </returns>
        public DocMask DefaultDocumentDocMask
        {
            get
            {
                // The as cast turns both a null value and a value of another type into null, so
                // this getter returns null instead of throwing in either case.
                var optionValue = GetValue(ObsalinOptions.DefaultDocumentDocMask) as FWDocMask;
                if (optionValue == null)
                    return null;

                // Callers receive the wrapped Core DocMask, not the FWDocMask that the converter
                // produced.
                return optionValue.Core;
            }
            // The setter passes the plain DocMask to SetValue, whereas the getter expects an
            // FWDocMask back from the converter, so the metadata converter must handle both shapes
            // for a round trip to work.
            set { SetValue(ObsalinOptions.DefaultDocumentDocMask, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="DocMask"/> value, which represents the default document mask 
        /// for creating new folders.
        /// </summary>
        /// <returns>
        /// Null if no default structure mask is set.
        /// </returns>
        public DocMask DefaultStructureDocMask
        {
            get
            {
                var optionValue = GetValue(ObsalinOptions.DefaultStructureDocMask) as FWDocMask;
                if (optionValue == null)
                    return null;

                return optionValue.Core;
            }
            set { SetValue(ObsalinOptions.DefaultStructureDocMask, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="DocMask"/> value, which represents the default document mask 
        /// which is used in the direct search.
        /// </summary>
        /// <returns>
        /// Null if no default search mask is set.
        /// </returns>
        public DocMask DefaultSearchDocMask
        {
            get
            {
                var optionValue = GetValue(ObsalinOptions.DefaultSearchDocMask) as FWDocMask;
                if (optionValue == null)
                    return null;

                return optionValue.Core;
            }
            set { SetValue(ObsalinOptions.DefaultSearchDocMask, value); }
        }

        #endregion

        #region Archive

        public bool ShowDeletedElementsInArchive
        {
            get { return (bool)GetValue(ObsalinOptions.ShowDeletedElementsInArchive); }
            set { SetValue(ObsalinOptions.ShowDeletedElementsInArchive, value); }
        }

        public bool ShowDocumentsInArchive
        {
            get { return (bool)GetValue(ObsalinOptions.ShowDocumentsInArchive); }
            set { SetValue(ObsalinOptions.ShowDocumentsInArchive, value); }
        }

        public IList<FileDocMaskMappingItem> FileDocMaskMappings
        {
            // Because of the as cast, a converted value that is an IList of some other concrete
            // type, or is null, comes back as null rather than throwing.
            get { return GetValue(ObsalinOptions.FileDocMaskMappings) as List<FileDocMaskMappingItem>; }
            set { SetValue(ObsalinOptions.FileDocMaskMappings, value); }
        }

        public ObservableCollection<string> AutomaticDocumentCheckInFileTypes
        {
            // The converted value must be exactly an ObservableCollection<string> or a subclass of
            // it; otherwise the getter returns null.
            get { return GetValue(ObsalinOptions.AutomaticDocumentCheckInFileTypes) as ObservableCollection<string>; }
            set { SetValue(ObsalinOptions.AutomaticDocumentCheckInFileTypes, value); }
        }

        public DuplicateFileSavingMode DuplicateFileSavingMode
        {
            get { return (DuplicateFileSavingMode)GetValue(ObsalinOptions.DuplicateFileSavingMode); }
            set { SetValue(ObsalinOptions.DuplicateFileSavingMode, value); }
        }

        /// <summary>
        /// Exposes the whole dictionary that IsAutomaticDocumentCheckInActivated and
        /// AutomaticallyCheckInInterval each read and rewrite one entry of; assigning it replaces
        /// both settings at once.
        /// </summary>
        public Dictionary<string, object> AutomaticallyCheckInServiceSettings
        {
            get { return GetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings) as Dictionary<string, object>; }
            set { SetValue(ObsalinOptions.AutmaticallyCheckInServiceSettings, value); }
        }

        public bool ShowIndexingDialogOnDragDropInArchive
        {
            get { return (bool)GetValue(ObsalinOptions.ShowIndexingDialogOnDragDropInArchive); }
            set { SetValue(ObsalinOptions.ShowIndexingDialogOnDragDropInArchive, value); }
        }

        public bool ShowDialogForMissingPersonIdentification
        {
            get { return (bool)GetValue(ObsalinOptions.ShowDialogForMissingPersonIdentification); }
            set { SetValue(ObsalinOptions.ShowDialogForMissingPersonIdentification, value); }
        }
 
        public bool AjustDocDateOnCheckIn
        {
            get { return (bool)GetValue(ObsalinOptions.AjustDocDateOnCheckIn); }
            set { SetValue(ObsalinOptions.AjustDocDateOnCheckIn, value); }
        }

        public MailArchivingModeType MailArchivingModeType
        {
            get { return (MailArchivingModeType)GetValue(ObsalinOptions.MailArchivingModeType); }
            set { SetValue(ObsalinOptions.MailArchivingModeType, value); }
        }

        public int MaximumNumberOfSearchResults
        {
            get { return (int)GetValue(ObsalinOptions.MaximumNumberOfSearchResults); }
            set { SetValue(ObsalinOptions.MaximumNumberOfSearchResults, value); }
        }

        public IList<ArchiveDocument> RecentlyUsedDocuments
        {
            // As with FileDocMaskMappings, the getter returns null unless the converted value is a
            // List<ArchiveDocument>.
            get { return GetValue(ObsalinOptions.RecentlyUsedDocuments) as List<ArchiveDocument>; }
            set { SetValue(ObsalinOptions.RecentlyUsedDocuments, value); }
        }

        public CheckedOutDocumentOpeningMode CheckedOutDocumentOpeningMode
        {
            get { return (CheckedOutDocumentOpeningMode)GetValue(ObsalinOptions.CheckedOutDocumentOpeningMode); }
            set { SetValue(ObsalinOptions.CheckedOutDocumentOpeningMode, value); }
        }

        public DocsAndFoldersByTypeFilteringMode DocsAndFoldersByTypeFilteringMode
        {
            get { return (DocsAndFoldersByTypeFilteringMode)GetValue(ObsalinOptions.DocsAndFoldersByTypeFilteringMode); }
            set { SetValue(ObsalinOptions.DocsAndFoldersByTypeFilteringMode, value); }
        }

        public int PriorityFieldCount
        {
            get { return (int)GetValue(ObsalinOptions.PriorityFieldCount); }
            set { SetValue(ObsalinOptions.PriorityFieldCount, value); }
        }

        public int SearchIndexFieldCount
        {
            get { return (int)GetValue(ObsalinOptions.SearchIndexFieldCount); }
            set { SetValue(ObsalinOptions.SearchIndexFieldCount, value); }
        }

        public IList<ArchiveView> ArchiveViews
        {
            // A direct cast, unlike the as casts above, so a value of the wrong type throws
            // InvalidCastException here instead of producing null; a null value passes through as
            // null.
            get { return (IList<ArchiveView>) GetValue(ObsalinOptions.ArchiveViews); }
            set { SetValue(ObsalinOptions.ArchiveViews, value); }
        }

        public SearchTableSettings SearchTableSettings
        {
            // A reference-type cast: null is returned as null, and a mismatched type throws
            // InvalidCastException.
            get { return (SearchTableSettings)GetValue(ObsalinOptions.SearchTableSettings); }
            set { SetValue(ObsalinOptions.SearchTableSettings, value); }
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Other methods

        #region Public

        /// <summary>
        /// Validates the argument before touching any state, so a call with null throws
        /// ArgumentNullException and leaves a previously assigned database and IsInitialized
        /// unchanged. A valid call may be repeated to switch to another database.
        /// </summary>
        public void Initialize(OptionsValuesDataBase optionValuesDataBase)
        {
            if (optionValuesDataBase == null)
                throw new ArgumentNullException("optionValuesDataBase");
            IsInitialized = false;
            _optionValuesDataBase = optionValuesDataBase;
            IsInitialized = true;
        }

        /// <summary>
        /// Fetches the raw value from the database first, then the option's metadata; if no
        /// metadata exists it throws, even though the value was already read. With no converter the
        /// raw stored value is returned as is; otherwise the converter's Convert result is
        /// returned, with object as the target type, the metadata's option key as the parameter and
        /// the current culture.
        /// </summary>
        public virtual object GetValue(ObsalinOptions optionKey,
            bool excludeInheritedOptionValues = false,
            int? userOptGrpId = null)
        {
            if (!IsInitialized)
                throw new InvalidOperationException("Loading option value failed. Option values provider is not initialized.");

            // userOptGrpId and excludeInheritedOptionValues are forwarded unchanged, so which
            // stored value is returned for a group is decided by the database, not here.
            var optionValue = _optionValuesDataBase.GetOptionValue(optionKey, userOptGrpId, excludeInheritedOptionValues);

            var optionMetaData = _optionValuesDataBase.OptionsMetaDataBase.GetMetaDataOfOption(optionKey);
            if (optionMetaData == null)
                throw new InvalidOperationException("No metadata found for the given option: " + Enum.GetName(typeof(ObsalinOptions), optionKey));

            if (optionMetaData.OptionValuesConverter == null)
                return optionValue;
            
            return optionMetaData.OptionValuesConverter.Convert(optionValue, typeof(object), optionMetaData.OptionKey, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Works like GetValue, but the database also reports through the out parameter which
        /// option values table supplied the value. The result pairs the converted value with that
        /// table's name and user option group id, and with the name and group id of its
        /// higher-level table.
        /// </summary>
        public virtual ExtendedOptionValue GetExtendedOptValue(ObsalinOptions optionKey,
            bool excludeInheritedOptionValues = false,
            int? userOptGrpId = null)
        {
            if (!IsInitialized)
                throw new InvalidOperationException("Loading option value failed. Option values provider is not initialized.");

            IOptionValuesTable optionValuesTable;
            var value = _optionValuesDataBase.GetExtendedOptionValue(optionKey, userOptGrpId, out optionValuesTable, excludeInheritedOptionValues);

            var optionMetaData = _optionValuesDataBase.OptionsMetaDataBase.GetMetaDataOfOption(optionKey);
            if (optionMetaData == null)
                throw new InvalidOperationException("No metadata found for the given option: " + Enum.GetName(typeof(ObsalinOptions), optionKey));

            object convertedValue = null;
            if (optionMetaData.OptionValuesConverter == null)
                convertedValue = value;
            else convertedValue = optionMetaData.OptionValuesConverter.Convert(value, typeof(object), optionMetaData.OptionKey, CultureInfo.CurrentCulture);

            // optionValuesTable is dereferenced without a null check, so the database call is
            // expected to always set it when it returns.
            var optSourceTableName = optionValuesTable.Name;
            var optSourceTableUserOptGroupId = optionValuesTable.UserOptGroupId;
            // When the source table has no higher-level table, the result carries an empty name
            // and a null group id for it.
            var prevOptSourceTableName = string.Empty;
            int? prevOptSourceTableOptGroupId = null;
            if (optionValuesTable.HigherLevelOptionValuesTable != null)
            {
                prevOptSourceTableName = optionValuesTable.HigherLevelOptionValuesTable.Name;
                prevOptSourceTableOptGroupId = optionValuesTable.HigherLevelOptionValuesTable.UserOptGroupId;
            }

            return new ExtendedOptionValue(convertedValue, optSourceTableName, optSourceTableUserOptGroupId, prevOptSourceTableName, prevOptSourceTableOptGroupId);
        }
        
        /// <summary>
        /// Sets the value of the given <paramref name="optionKey"/> according to the converter
        /// that is used by the metadata of the given option.
        /// </summary>
        /// <exception cref="InvalidOperationException">This exception is thrown under these circumstances:
        /// - The option values provider is not initialized.
        /// - No metadata exists for the given option.</exception>
        /// <param name="optionKey">The key for the option value which should be saved.</param>
        /// <param name="value">The value for the option.</param>
        /// <param name="userOptGrpId">The user option group the value is saved for.</param>
        public virtual void SetValue(ObsalinOptions optionKey, object value, int? userOptGrpId = null)
        {
            // Checks initialization and metadata before converting, so nothing is written when
            // either check fails.
            if (!IsInitialized)
                throw new InvalidOperationException("Saving option value failed. Option values provider is not initialized.");

            var optionMetaData = _optionValuesDataBase.OptionsMetaDataBase.GetMetaDataOfOption(optionKey);

            String valueToSave = null;

            if (optionMetaData == null)
                throw new InvalidOperationException("No metadata found for the given option: " +
                                                   Enum.GetName(typeof(ObsalinOptions), optionKey));

            // Without a converter only strings are saved as they are: the as cast turns any other
            // value into null, so, for example, SetValue(key, 5) on an option with no converter
            // saves null.
            if (optionMetaData.OptionValuesConverter == null)
                valueToSave = value as string;
            else
                valueToSave = (string)optionMetaData.OptionValuesConverter.ConvertBack(value, typeof(List<KeyValue>),
                    optionMetaData.OptionKey, CultureInfo.CurrentCulture);
            
            // A null userOptGrpId is passed through unchanged, and every property setter in this
            // class uses that default.
            _optionValuesDataBase.SetOptionValue(optionKey, valueToSave, userOptGrpId);
        }

        #endregion

        #endregion
    }
}
