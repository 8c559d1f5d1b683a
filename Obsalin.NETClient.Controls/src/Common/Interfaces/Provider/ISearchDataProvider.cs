/*
 * Declares the settings and services that search code reads. These include three integer limits,
 * flags for how search behaves when folders or sections change, an Outlook application, an index
 * server connection, the selected folder id and navigation section, the business layer and a
 * filter data provider. It also exposes a default DocMask, entry type ids, a settings converter
 * and an availability flag, and it is disposable and notifies property changes.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW;
using EloixClient.IndexServer;
using Obsalin.NETClient.Controls.Common.Converter;
using System;
using System.ComponentModel;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    public interface ISearchDataProvider : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Three separate integer limits are exposed, for search items, recent search items and
        /// search results.
        /// </summary>
        int MaxSearchItems { get; }

        int MaxRecentSearchItems { get; }

        int MaxNumberOfSearchResults { get; }

        bool IsChangingSearchScopeInArchiveOnFolderSwitch { get; }

        Application OutlookApplication { get; }

        FWConnection IxConnection { get; }

        /// <summary>
        /// An integer id of the selected archive folder, not the folder object.
        /// </summary>
        int SelectedArchiveFolderId { get; }

        OBSALINOutlookBarSections SelectedNavigationBarSection { get; }

        IBusinessLayer BusinessLayer { get; }
        ISearchFilterDataProvider SearchFilterDataProvider { get; }

        bool IsFocusShortcutActive { get; }

        DocMask DefaultSearchDocMask { get; }

        bool IsChangeFromOrToLoginSectionResettingSearch { get; }

        bool IsFolderAndDocumentTypeFilterActive { get; }

        /// <summary>
        /// Returned as a mutable List&lt;int&gt;, so a caller can change the contents that the
        /// implementer holds.
        /// </summary>
        List<int> ApplicationArchiveEntryTypeIds { get; }

        bool ShowApplicationArchiveEntryTypes { get; }

        bool IsFoldersAndDocumentsFilterAppliedOnSearch { get; }

        SearchSettingsConverter SearchSettingsConverter { get; }

        bool IsISearchAvailable { get; }
    }
}
