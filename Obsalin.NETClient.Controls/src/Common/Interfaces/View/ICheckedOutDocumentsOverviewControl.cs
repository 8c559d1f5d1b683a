/*
 * Declares a disposable overview control for checked-out documents. It raises selection-changed
 * and preview-entry events, and it exposes a disposal flag, a settable Visibility, a business
 * layer and an archive management view model.
 */
using System;
using System.Windows;
using Obsalin.NETClient.Common.Helpers.Preview;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface ICheckedOutDocumentsOverviewControl : IDisposable
    {
        event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChanged;
        event EventHandler<PreviewArgs> EntryForPreviewSelected;

        bool IsDisposed { get; }

        /// <summary>
        /// Uses WPF Visibility, so it can be set to Visible, Hidden or Collapsed.
        /// </summary>
        Visibility Visibility { get; set; }

        IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// Settable, so the view model is supplied from outside.
        /// </summary>
        ArchivManagementViewModel ArchiveManagementViewModel { get; set; }
    }
}
