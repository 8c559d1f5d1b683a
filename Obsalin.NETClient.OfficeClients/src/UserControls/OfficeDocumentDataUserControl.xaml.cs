/*
 * Finds the archive document that belongs to the office document active in the application: first
 * among the checked-out documents, then among the recently used ones opened for preview. It fills
 * the index data, notes, links and references parts with that document, and hides the tab control
 * when nothing matches or there is no connection. Setting PresentationLayerControlUnit registers
 * the control and calls Attach. Attach moves the subscriptions to the data base, the checked-out
 * documents and the recently used documents provider to the new business layer, takes the command
 * bindings again and shows the document. Those notifications post ShowArchivedDocument to the
 * dispatcher, and becoming visible runs it directly.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.OfficeClients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// The archive data of the document open in the window, when it is an archived one (checked out, or opened from
    /// the archive for viewing): its index data, notes, links and other references (each goes to its place in the
    /// archive), read only. The index server offers no call that
    /// reads notes, so the notes part shows the entry's memo text.
    /// </summary>
    public partial class OfficeDocumentDataUserControl : IPresentationLayerControl, INotesManagementControl
    {
        /// <summary>
        /// Kept so that Register can unregister the control from this store when a new one is
        /// handed over.
        /// </summary>
        private IPresentationLayerControlUnit _presentationLayerControlUnit;
        private ObsalinClientForMicrosoftOfficePresentationLayer _presentationLayer;
        private NotesManagementViewModel _notesManagementViewModel;

        public OfficeDocumentDataUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The controls store of the window; the window's presentation layer gives the business layer.
        /// </summary>
        public IPresentationLayerControlUnit PresentationLayerControlUnit
        {
            set
            {
                var presentationLayer = PresentationLayerControls.Register(this, _presentationLayerControlUnit, value);
                _presentationLayerControlUnit = value;
                Attach(presentationLayer);
            }
        }

        /// <summary>
        /// Setting it fills the notes box from the desc of the entry's core, that is, its memo
        /// text. A null view model or entry clears the box.
        /// </summary>
        public NotesManagementViewModel NotesManagementViewModel
        {
            get { return _notesManagementViewModel; }
            set
            {
                _notesManagementViewModel = value;
                PART_Notes_TextBox.Text = value?.ArchiveEntry?.Core?.desc ?? string.Empty;
            }
        }

        /// <summary>
        /// Reads through _presentationLayer, so inside Attach it gives the old business layer
        /// before the field is replaced and the new one after.
        /// </summary>
        private IBusinessLayer BusinessLayer => _presentationLayer?.BusinessLayer;

        /// <summary>
        /// Takes the bindings of the archive management's functions, so that their commands work on this control.
        /// </summary>
        public void UpdateCommandBindings()
        {
            var commandBindings = _presentationLayer?.ArchivManagementViewModel?.CommandBindings;
            // Without a presentation layer or archive management there is nothing to take, and the
            // current bindings stay as they are.
            if (commandBindings == null)
            {
                return;
            }

            // Bindings already present are skipped, so calling this again adds no duplicates.
            foreach (CommandBinding commandBinding in commandBindings.Where(c => !CommandBindings.Contains(c)))
            {
                CommandBindings.Add(commandBinding);
            }
        }

        void IPresentationLayerControl.Focus()
        {
            PART_Data_TabControl.Focus();
        }

        private void Attach(ObsalinClientForMicrosoftOfficePresentationLayer presentationLayer)
        {
            // The three removals here reach the previous presentation layer's business layer,
            // which is why they come before _presentationLayer is replaced.
            if (BusinessLayer?.DataBase != null)
            {
                BusinessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
            }

            if (BusinessLayer?.CheckedOutDocumentsManager != null)
            {
                BusinessLayer.CheckedOutDocumentsManager.CheckedOutDocuments.CollectionChanged -= CheckedOutDocuments_CollectionChanged;
            }

            if (BusinessLayer?.RecentlyUsedDocumentsProvider != null)
            {
                BusinessLayer.RecentlyUsedDocumentsProvider.PropertyChanged -= RecentlyUsedDocumentsProvider_PropertyChanged;
            }

            // Every binding of the control is dropped here. UpdateCommandBindings below adds the
            // new archive management's bindings.
            CommandBindings.Clear();

            _presentationLayer = presentationLayer;

            if (BusinessLayer?.DataBase != null)
            {
                BusinessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;
            }

            if (BusinessLayer?.CheckedOutDocumentsManager != null)
            {
                BusinessLayer.CheckedOutDocumentsManager.CheckedOutDocuments.CollectionChanged += CheckedOutDocuments_CollectionChanged;
            }

            if (BusinessLayer?.RecentlyUsedDocumentsProvider != null)
            {
                BusinessLayer.RecentlyUsedDocumentsProvider.PropertyChanged += RecentlyUsedDocumentsProvider_PropertyChanged;
            }

            UpdateCommandBindings();
            ShowArchivedDocument();
        }

        /// <summary>
        /// Shows the data of the archived document open in the window, or nothing when the window shows none.
        /// </summary>
        private void ShowArchivedDocument()
        {
            try
            {
                // Without an index server connection no lookup runs and the control shows nothing.
                var document = BusinessLayer?.DataBase?.IXConnection != null ? GetArchivedDocumentOfActiveOfficeDocument() : null;
                PART_Data_TabControl.Visibility = document != null ? Visibility.Visible : Visibility.Collapsed;
                if (document == null)
                {
                    // The index data and notes parts are emptied so that they no longer hold the
                    // previous document.
                    PART_IndexData_Control.IndexDataManagementViewModel = null;
                    NotesManagementViewModel = null;
                    return;
                }

                // A new view model is made for each document shown, in view mode, so the index
                // data is shown read only.
                var indexDataManagementViewModel = new IndexDataManagementViewModel();
                indexDataManagementViewModel.Initialize(IndexingDialogMode.ViewMode, BusinessLayer, document);
                PART_IndexData_Control.IndexDataManagementViewModel = indexDataManagementViewModel;
                NotesManagementViewModel = new NotesManagementViewModel(document, BusinessLayer);
                // _presentationLayer is not null here, because BusinessLayer, which is already
                // known to be set, comes from it.
                PART_Links_Control.Initialize(document, _presentationLayer.ArchivManagementViewModel?.SelectedArchiveEntriesProvider, true, BusinessLayer);
                PART_References_ItemsControl.ItemsSource = BusinessLayer.DocumentServices?.GetReferencesOf(document);
            }
            catch (Exception ex)
            {
                // Any failure while the parts are built is logged, and the parts keep whatever
                // state they reached.
                this.LogError("The archive data of the office document could not be shown.", ex);
            }
        }

        /// <summary>
        /// Finds the archive document of the active office document among the checked-out and the last used documents.
        /// </summary>
        private FWDocument GetArchivedDocumentOfActiveOfficeDocument()
        {
            var officeApplication = ObsalinClientForMicrosoftOfficePresentationLayer.OfficeApplication;
            // With no office application or no active document, no archive document is shown.
            var activeDocument = officeApplication?.GetActiveOfficeDocument()?.Core;
            if (activeDocument == null)
            {
                return null;
            }

            // ToList takes a snapshot that the search then runs over. The first checked-out
            // document whose checked-out office document is the active one is chosen, and entries
            // without a core are skipped.
            var checkedOutDocument = BusinessLayer.CheckedOutDocumentsManager?.CheckedOutDocuments.ToList()
                .FirstOrDefault(d => d.Core != null && officeApplication.GetCheckOutOfficeDocumentOf(d.Core)?.Core == activeDocument);
            if (checkedOutDocument != null)
            {
                return checkedOutDocument.Core;
            }

            // Reached only when no checked-out document matches, so a checked-out match always
            // takes precedence over a preview one. A null provider gives null.
            return BusinessLayer.RecentlyUsedDocumentsProvider?.RecentlyUsedDocuments.ToList()
                .FirstOrDefault(d => d.Core != null && officeApplication.GetPreviewOfficeDocumentOf(d.Core)?.Core == activeDocument)?.Core;
        }

        private void OfficeDocumentDataUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Becoming hidden does nothing, while each showing looks up the active document again,
            // since it may have changed in the meantime.
            if (IsVisible)
            {
                ShowArchivedDocument();
            }
        }

        private void DataBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof only takes the member name, so BusinessLayer is not read here. Other data
            // base properties are ignored.
            if (e.PropertyName == nameof(BusinessLayer.DataBase.IXConnection))
            {
                Dispatcher.BeginInvoke(new Action(ShowArchivedDocument));
            }
        }

        private void CheckedOutDocuments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A change of any kind to the checked-out documents rebuilds the view.
            Dispatcher.BeginInvoke(new Action(ShowArchivedDocument));
        }

        private void RecentlyUsedDocumentsProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BusinessLayer.RecentlyUsedDocumentsProvider.RecentlyUsedDocuments))
            {
                Dispatcher.BeginInvoke(new Action(ShowArchivedDocument));
            }
        }
    }
}
