/*
 * Declares a disposable overview control for last-accessed documents. It raises selection-changed
 * and preview-entry events, and it exposes a disposal flag, Visibility, a write-only business
 * layer, an archive management view model and its ListView.
 */
using System;
using System.Windows;
using Obsalin.NETClient.Common.Helpers.Preview;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface ILastAccessedDocumentsOverviewControl : IDisposable
    {
        event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChanged;
        event EventHandler<PreviewArgs> EntryForPreviewSelected;

        bool IsDisposed { get; }
        Visibility Visibility { get; set; }

        /// <summary>
        /// Setter only, so the business layer can be assigned but not read back through this
        /// interface.
        /// </summary>
        IBusinessLayer BusinessLayer { set; }

        ArchivManagementViewModel ArchiveManagementViewModel { get; set; }

        System.Windows.Controls.ListView LastAccesedDocumentsListView { get; }
    }
}
