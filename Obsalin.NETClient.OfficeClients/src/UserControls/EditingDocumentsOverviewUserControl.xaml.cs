/*
 * Shows two list views, one of the business layer's checked-out documents and one of its recently
 * used documents, and wraps each in an archive entries provider that the archive management's
 * functions can use. Each provider passes its selection changes on as this control's selection
 * event. When the selected item yields an archive entry, it also raises a preview request tagged
 * with that list's application section, and a double-click runs the open-document command. Setting
 * the business layer points both lists at its collections and keeps the recently used list in step
 * with its provider. Dispose detaches from the business layer before disposing both providers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Preview;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Comparer;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// The documents the user edits: those checked out of the archive and those used last, each list an archive
    /// entries provider of the archive management's functions.
    /// </summary>
    public partial class EditingDocumentsOverviewUserControl : IEditingDocumentsOverviewControl, ICheckedOutDocumentsOverviewControl, ILastAccessedDocumentsOverviewControl
    {
        /// <summary>
        /// Created once in the constructor and disposed in Dispose; ArchiveEntriesProviders hands
        /// out both.
        /// </summary>
        private readonly ListArchiveEntriesProvider _checkedOutDocumentsProvider;
        private readonly ListArchiveEntriesProvider _lastAccessedDocumentsProvider;
        private IBusinessLayer _businessLayer;

        public EditingDocumentsOverviewUserControl()
        {
            // Must run first, because the providers wrap the PART_ list views that
            // InitializeComponent creates.
            InitializeComponent();
            // The refresh callbacks read BusinessLayer only when invoked, so they use whatever
            // layer is set later and do nothing while it is null.
            _checkedOutDocumentsProvider = CreateProvider(PART_CheckedOutDocuments_ListView, ApplicationSections.CheckedOutEntries, () => BusinessLayer?.CheckedOutDocumentsManager?.Refresh());
            _lastAccessedDocumentsProvider = CreateProvider(PART_LastAccessedDocuments_ListView, ApplicationSections.LastAccessedDocuments, () => BusinessLayer?.RecentlyUsedDocumentsProvider?.Refresh());
        }

        public event EditingDocumentsEventHandler GoToPathSelected;

        public event EventHandler<ArchiveEntriesSelectionEventArgs> ArchiveEntriesSelectionChanged;

        public event EventHandler<PreviewArgs> EntryForPreviewSelected;

        /// <summary>
        /// Builds a new array on each call, with the checked-out provider first.
        /// </summary>
        public IEnumerable<IArchiveEntriesProvider> ArchiveEntriesProviders => new IArchiveEntriesProvider[] { _checkedOutDocumentsProvider, _lastAccessedDocumentsProvider };

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Write-only; the converter goes straight to the checked-out list view.
        /// </summary>
        public IValueConverter CheckedOutDocsGroupNamesConverter
        {
            set { PART_CheckedOutDocuments_ListView.GroupNamesConverter = value; }
        }

        public IValueConverter LastAccessedDocsGroupNamesConverter
        {
            set { PART_LastAccessedDocuments_ListView.GroupNamesConverter = value; }
        }

        /// <summary>
        /// The business layer whose checked-out and last used documents are listed.
        /// </summary>
        public IBusinessLayer BusinessLayer
        {
            get { return _businessLayer; }
            set
            {
                // Detach from the old layer's provider before replacing it, so the old provider no
                // longer resets this control's list.
                if (_businessLayer?.RecentlyUsedDocumentsProvider != null)
                {
                    _businessLayer.RecentlyUsedDocumentsProvider.PropertyChanged -= RecentlyUsedDocumentsProvider_PropertyChanged;
                }

                _businessLayer = value;
                PART_CheckedOutDocuments_ListView.BusinessLayer = value;
                PART_LastAccessedDocuments_ListView.BusinessLayer = value;
                // A null layer, or one without a manager or provider, leaves the list without a
                // source.
                PART_CheckedOutDocuments_ListView.Source = value?.CheckedOutDocumentsManager?.CheckedOutDocuments;
                PART_LastAccessedDocuments_ListView.Source = value?.RecentlyUsedDocumentsProvider?.RecentlyUsedDocuments;
                if (_businessLayer?.RecentlyUsedDocumentsProvider != null)
                {
                    _businessLayer.RecentlyUsedDocumentsProvider.PropertyChanged += RecentlyUsedDocumentsProvider_PropertyChanged;
                }
            }
        }

        public ListViewItemsCustomComparer LastAccessedDocumentsComparer
        {
            get { return PART_LastAccessedDocuments_ListView.Comparer; }
            set { PART_LastAccessedDocuments_ListView.Comparer = value; }
        }

        public IListViewItemsCustomFilter LastAccessedDocumentsFilter
        {
            get { return PART_LastAccessedDocuments_ListView.CustomFilter; }
            set { PART_LastAccessedDocuments_ListView.CustomFilter = value; }
        }

        public ListViewItemsCustomComparer CheckedOutDocumentsComparer
        {
            get { return PART_CheckedOutDocuments_ListView.Comparer; }
            set { PART_CheckedOutDocuments_ListView.Comparer = value; }
        }

        public IListViewItemsCustomFilter CheckedOutDocumentsFilter
        {
            get { return PART_CheckedOutDocuments_ListView.CustomFilter; }
            set { PART_CheckedOutDocuments_ListView.CustomFilter = value; }
        }

        public ArchivManagementViewModel ArchiveManagementViewModel { get; set; }

        public ListView CheckedOutDocumentsListView => PART_CheckedOutDocuments_ListView;

        public ListView LastAccesedDocumentsListView => PART_LastAccessedDocuments_ListView;

        /// <summary>
        /// Repeated calls return early, so the providers are disposed only once.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // Going through the setter removes the event handler and clears both lists' business
            // layers and sources.
            BusinessLayer = null;
            _checkedOutDocumentsProvider.Dispose();
            _lastAccessedDocumentsProvider.Dispose();
            IsDisposed = true;
        }

        private ListArchiveEntriesProvider CreateProvider(ListView listView, ApplicationSections section, Action refresh)
        {
            var provider = new ListArchiveEntriesProvider(listView, section, refresh);
            // The selection is forwarded with this control as sender; a preview is raised only
            // when SordOf yields an entry for the list's selected item.
            provider.ArchiveEntriesSelectionChanged += (sender, e) =>
            {
                ArchiveEntriesSelectionChanged?.Invoke(this, e);
                var sord = ListArchiveEntriesProvider.SordOf(listView.SelectedItem);
                if (sord != null)
                {
                    EntryForPreviewSelected?.Invoke(this, new PreviewArgs(sord, section));
                }
            };
            provider.ArchiveEntryDoubleClicked += (sender, e) =>
            {
                // The list view is the command target, and CanExecute is checked first, so a
                // double-click does nothing when opening is not available.
                if (ArchiveManagementCommands.OpenDocument.CanExecute(null, listView))
                {
                    ArchiveManagementCommands.OpenDocument.Execute(null, listView);
                }
            };
            return provider;
        }

        private void RecentlyUsedDocumentsProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // BeginInvoke sets the source asynchronously on the control's dispatcher, whatever
            // thread raised the event, and re-reads the layer at that time, so a layer set to null
            // meanwhile clears the list.
            Dispatcher.BeginInvoke(new Action(() => PART_LastAccessedDocuments_ListView.Source = _businessLayer?.RecentlyUsedDocumentsProvider?.RecentlyUsedDocuments));
        }
    }
}
