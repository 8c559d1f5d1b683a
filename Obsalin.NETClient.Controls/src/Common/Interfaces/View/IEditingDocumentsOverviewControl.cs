/*
 * Declares a disposable control holding two ListViews, one for checked-out documents and one for
 * last-accessed documents. Each list has its own settable group-name converter, comparer and
 * filter. It raises go-to-path, selection-changed and preview-entry events, and it exposes
 * Visibility, a write-only business layer and an archive management view model.
 */
using System;
using System.Windows;
using Obsalin.NETClient.Common.Helpers.Preview;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Comparer;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.UndoFramework.Common;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface IEditingDocumentsOverviewControl : IDisposable
    {
        /// <summary>
        /// Uses the custom EditingDocumentsEventHandler delegate rather than EventHandler&lt;T&gt;.
        /// </summary>
        event EditingDocumentsEventHandler GoToPathSelected;

        event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChanged;
        event EventHandler<PreviewArgs> EntryForPreviewSelected;

        Visibility Visibility { get; set; }

        /// <summary>
        /// Both converters are write-only and typed as plain IValueConverter, so any converter can
        /// be assigned and none can be read back.
        /// </summary>
        System.Windows.Data.IValueConverter CheckedOutDocsGroupNamesConverter { set; }

        System.Windows.Data.IValueConverter LastAccessedDocsGroupNamesConverter { set; }

        /// <summary>
        /// Write-only here, unlike the get and set version on ICheckedOutDocumentsOverviewControl.
        /// </summary>
        IBusinessLayer BusinessLayer { set; }

        /// <summary>
        /// Comparer and filter properties come in pairs, one pair for each list, and all are both
        /// readable and settable.
        /// </summary>
        ListViewItemsCustomComparer LastAccessedDocumentsComparer { get; set; }

        IListViewItemsCustomFilter LastAccessedDocumentsFilter { get; set; }

        ListViewItemsCustomComparer CheckedOutDocumentsComparer { get; set; }

        IListViewItemsCustomFilter CheckedOutDocumentsFilter { get; set; }

        ArchivManagementViewModel ArchiveManagementViewModel { get; set; }

        /// <summary>
        /// Both ListViews are get-only, so callers can reach the controls but cannot replace them.
        /// </summary>
        System.Windows.Controls.ListView CheckedOutDocumentsListView { get; }

        System.Windows.Controls.ListView LastAccesedDocumentsListView { get; }
    }
}
