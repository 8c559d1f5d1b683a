/*
 * Shows the window's navigation sections as tabs and keeps them in step with the business layer's
 * connection. Setting PresentationLayerControlUnit registers this control and attaches it to the
 * presentation layer it yields. Attaching copies in the archive management's command bindings,
 * follows the database's property changes, and passes the log-in, archive management and business
 * layer on to the child controls. Connection changes, run on the dispatcher, enable the tabs and
 * build or dispose the archive tree with its undo/redo monitor. They also select the archive or
 * log-in section. Each section change registers only the shown section's providers with the
 * archive management, and _registeredProviders records them so they can be unregistered again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.Provider;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.UndoRedo.Monitor;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.OfficeClients.Interfaces.View;
using Obsalin.NETClient.OfficeClients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.UserControls
{
    /// <summary>
    /// The main pane of a window: log-in to an index-server profile, the archive tree, the edited documents and the
    /// search, one section at a time. The functions of the window's archive management work on the entries of the
    /// section shown.
    /// </summary>
    public partial class NavigationBarUserControl : IPresentationLayerControl, IArchiveEntriesProviderContainerControl
    {
        /// <summary>
        /// The providers this control registered with the archive management, kept so that exactly
        /// these are unregistered on a section or layer change.
        /// </summary>
        private readonly List<IArchiveEntriesProvider> _registeredProviders = new List<IArchiveEntriesProvider>();
        /// <summary>
        /// The previous unit, passed to Register together with the new one.
        /// </summary>
        private IPresentationLayerControlUnit _presentationLayerControlUnit;
        private ObsalinClientForMicrosoftOfficePresentationLayer _presentationLayer;
        private IADXTaskPane _mainADXTaskPane;
        /// <summary>
        /// Exists only while connected: UpdateConnectionState creates it and ClearArchiveTree
        /// disposes it.
        /// </summary>
        private ArchiveTreeViewModel _archiveTreeViewModel;
        private ArchiveTreeViewUndoRedoMonitor _archiveTreeUndoRedoMonitor;

        public NavigationBarUserControl()
        {
            InitializeComponent();
            PART_LogIn_Control.LoggedIn += LogInControl_LoggedIn;
            PART_ArchiveTreeView_Control.ArchiveEntryDoubleClicked += ArchiveEntry_DoubleClicked;
            // No presentation layer is attached yet, so only the log-in tab is enabled and
            // selected.
            UpdateConnectionState();
        }

        /// <summary>
        /// The controls store of the window; the window's presentation layer gives the business layer, the log-in and
        /// the archive management.
        /// </summary>
        public IPresentationLayerControlUnit PresentationLayerControlUnit
        {
            set
            {
                // Register is given the old and the new unit, and its result is attached; Attach
                // also handles a null layer.
                var presentationLayer = PresentationLayerControls.Register(this, _presentationLayerControlUnit, value);
                _presentationLayerControlUnit = value;
                Attach(presentationLayer);
            }
        }

        public IADXTaskPane MainADXTaskPane
        {
            get { return _mainADXTaskPane; }
            set
            {
                // Detaches from the old pane first, so only the current pane's maximizing focuses
                // this control.
                if (_mainADXTaskPane != null)
                {
                    _mainADXTaskPane.ADXTaskPaneMaximized -= MainADXTaskPane_Maximized;
                }

                _mainADXTaskPane = value;
                if (_mainADXTaskPane != null)
                {
                    _mainADXTaskPane.ADXTaskPaneMaximized += MainADXTaskPane_Maximized;
                }
            }
        }

        public List<IArchiveEntriesProviderContainerControl> ArchiveEntriesProviderContainer { get; } = new List<IArchiveEntriesProviderContainerControl>();

        /// <summary>
        /// The providers of the section shown.
        /// </summary>
        public List<IArchiveEntriesProvider> ArchiveEntriesProvider
        {
            get
            {
                // Builds a new list on each read. Archive gives the tree view model while one
                // exists, EditingDocuments a copy of that container's providers, and Search its
                // single provider. Every other section gives an empty list.
                switch (SelectedSection)
                {
                    case OBSALINOutlookBarSections.Archive:
                        return _archiveTreeViewModel != null ? new List<IArchiveEntriesProvider> { _archiveTreeViewModel } : new List<IArchiveEntriesProvider>();
                    case OBSALINOutlookBarSections.EditingDocuments:
                        return EditingDocumentsControlContainerUserCtrl.ArchiveEntriesProviders.ToList();
                    case OBSALINOutlookBarSections.Search:
                        return new List<IArchiveEntriesProvider> { SearchCtrlContainerUserControl.ArchiveEntriesProvider };
                    default:
                        return new List<IArchiveEntriesProvider>();
                }
            }
        }

        private IBusinessLayer BusinessLayer => _presentationLayer?.BusinessLayer;

        private ArchivManagementViewModel ArchivManagementViewModel => _presentationLayer?.ArchivManagementViewModel;

        /// <summary>
        /// The section is the Tag of the selected tab; no selected tab, or a tag that is not a
        /// section, gives None.
        /// </summary>
        private OBSALINOutlookBarSections SelectedSection => (PART_Sections_TabControl.SelectedItem as TabItem)?.Tag as OBSALINOutlookBarSections? ?? OBSALINOutlookBarSections.None;

        /// <summary>
        /// Registers the providers of the section shown, and only those, with the archive management, so that the
        /// first of them is the selected one.
        /// </summary>
        public void UpdateSelectedArchiveEntriesProviderAsSelected()
        {
            var archivManagementViewModel = ArchivManagementViewModel;
            if (archivManagementViewModel == null)
            {
                // Without an archive management the tracked list is kept as it is.
                return;
            }

            // Everything registered before is unregistered first; the shown section's providers
            // are then registered in the order ArchiveEntriesProvider returns them.
            foreach (var provider in _registeredProviders)
            {
                archivManagementViewModel.UnRegisterArchiveEntriesProvider(provider);
            }

            _registeredProviders.Clear();

            foreach (var provider in ArchiveEntriesProvider)
            {
                archivManagementViewModel.RegisterArchiveEntriesProvider(provider);
                _registeredProviders.Add(provider);
            }
        }

        /// <summary>
        /// Focuses the selected tab's content; MainADXTaskPane_Maximized reaches it through a cast
        /// because the implementation is explicit.
        /// </summary>
        void IPresentationLayerControl.Focus()
        {
            (PART_Sections_TabControl.SelectedContent as UIElement)?.Focus();
        }

        private void Attach(ObsalinClientForMicrosoftOfficePresentationLayer presentationLayer)
        {
            // Detaches from the old layer before the field is replaced, since BusinessLayer and
            // ArchivManagementViewModel still read the old layer here. This unregisters the
            // providers, disposes the tree, stops following the old database and removes the old
            // command bindings.
            if (_presentationLayer != null)
            {
                foreach (var provider in _registeredProviders)
                {
                    ArchivManagementViewModel?.UnRegisterArchiveEntriesProvider(provider);
                }

                _registeredProviders.Clear();
                ClearArchiveTree();
                if (BusinessLayer?.DataBase != null)
                {
                    BusinessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
                }

                foreach (CommandBinding commandBinding in ArchivManagementViewModel?.CommandBindings ?? new List<CommandBinding>())
                {
                    CommandBindings.Remove(commandBinding);
                }
            }

            _presentationLayer = presentationLayer;
            if (presentationLayer != null)
            {
                // Copies the archive management's command bindings into this control, so archive
                // commands targeted here, such as OpenDocument on a double click, reach the view
                // model.
                foreach (CommandBinding commandBinding in ArchivManagementViewModel.CommandBindings)
                {
                    CommandBindings.Add(commandBinding);
                }

                if (BusinessLayer.DataBase != null)
                {
                    BusinessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;
                }

                PART_LogIn_Control.LogInViewModel = presentationLayer.LogInViewModel;
                EditingDocumentsControlContainerUserCtrl.ArchiveManagementViewModel = ArchivManagementViewModel;
                SearchCtrlContainerUserControl.ArchiveManagementViewModel = ArchivManagementViewModel;
                // Search starts with an empty set of extension controls.
                SearchCtrlContainerUserControl.Initialize(BusinessLayer, new ObservableCollection<ISearchExtensionControl>());
            }

            // Also runs for a null layer, so the child controls let go of the old business layer.
            PART_LogIn_Control.BusinessLayer = BusinessLayer;
            EditingDocumentsControlContainerUserCtrl.BusinessLayer = BusinessLayer;
            // Re-evaluates the tabs and the tree for the new layer's connection.
            UpdateConnectionState();
        }

        /// <summary>
        /// Shows the archive once the window's business layer is connected, and the log-in when it is not.
        /// </summary>
        private void UpdateConnectionState()
        {
            var connection = BusinessLayer?.DataBase?.IXConnection;
            foreach (TabItem tabItem in PART_Sections_TabControl.Items)
            {
                // Each tab's Tag is cast to a section; without a connection only the log-in tab
                // stays enabled.
                tabItem.IsEnabled = connection != null || (OBSALINOutlookBarSections)tabItem.Tag == OBSALINOutlookBarSections.LogIn;
            }

            // The tree is built once per connection; while the connection stays set, later calls
            // keep the existing tree and leave the selected section alone. It starts at the
            // connection's root folder and loads entries as they are expanded.
            if (connection != null && _archiveTreeViewModel == null)
            {
                _archiveTreeViewModel = new ArchiveTreeViewModel(connection.Content.RootFolder, true, false, false, ArchiveFolderEntriesLoadingModes.OnExpandingArchiveEntry, BusinessLayer)
                {
                    PresentationLayerControl = this,
                };
                _archiveTreeViewModel.LoadArchiveEntries();
                // The tree shares the archive management's undo/redo history, and the monitor
                // watches the tree view control against that history.
                var undoRedoActionsHistory = ArchivManagementViewModel.UndoRedoCommonDataBase.UndoRedoActionsHistory;
                _archiveTreeViewModel.UndoRedoActionsHistory = undoRedoActionsHistory;
                _archiveTreeUndoRedoMonitor = new ArchiveTreeViewUndoRedoMonitor(_archiveTreeViewModel, undoRedoActionsHistory, _archiveTreeViewModel);
                _archiveTreeUndoRedoMonitor.Monitor(PART_ArchiveTreeView_Control);
                ArchivManagementViewModel.ArchiveTreeViewModel = _archiveTreeViewModel;
                PART_ArchiveTreeView_Control.ArchiveTreeViewModel = _archiveTreeViewModel;
                // Runs after the tabs are enabled, because SelectSection only selects an enabled
                // tab.
                SelectSection(OBSALINOutlookBarSections.Archive);
            }
            else if (connection == null)
            {
                ClearArchiveTree();
                SelectSection(OBSALINOutlookBarSections.LogIn);
            }

            // Also runs when the section did not change; a changed selection calls it again
            // through Sections_SelectionChanged.
            UpdateSelectedArchiveEntriesProviderAsSelected();
        }

        private void ClearArchiveTree()
        {
            if (_archiveTreeViewModel == null)
            {
                return;
            }

            // Clears the archive management's reference only while it still points at this tree.
            if (ArchivManagementViewModel != null && ArchivManagementViewModel.ArchiveTreeViewModel == _archiveTreeViewModel)
            {
                ArchivManagementViewModel.ArchiveTreeViewModel = null;
            }

            // The view lets go of the tree first; then the monitor is disposed, and then the view
            // model it watches.
            PART_ArchiveTreeView_Control.ArchiveTreeViewModel = null;
            _archiveTreeUndoRedoMonitor.Dispose();
            _archiveTreeUndoRedoMonitor = null;
            _archiveTreeViewModel.Dispose();
            _archiveTreeViewModel = null;
        }

        private void SelectSection(OBSALINOutlookBarSections section)
        {
            var tabItem = PART_Sections_TabControl.Items.Cast<TabItem>().FirstOrDefault(t => (OBSALINOutlookBarSections)t.Tag == section);
            // A disabled tab is not selected; for example, Archive stays unselected while
            // disconnected.
            if (tabItem != null && tabItem.IsEnabled)
            {
                PART_Sections_TabControl.SelectedItem = tabItem;
            }
        }

        private void Sections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from selectors inside the
            // tabs; only the tab control's own changes count.
            if (e.Source != PART_Sections_TabControl)
            {
                return;
            }

            var dataBase = BusinessLayer?.DataBase;
            if (dataBase != null && SelectedSection != OBSALINOutlookBarSections.None)
            {
                // Stores the shown section in the database. Its change notification comes back
                // through DataBase_PropertyChanged, and SelectSection then finds that tab already
                // selected.
                dataBase.SelectedNavigationBarSection = SelectedSection;
            }

            UpdateSelectedArchiveEntriesProviderAsSelected();
        }

        private void DataBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var dataBase = sender as IDataBase;
            if (e.PropertyName == nameof(dataBase.IXConnection))
            {
                // The database may raise this off the UI thread, so the work is queued on the
                // dispatcher. The section is read when the queued action runs, not when the change
                // was raised.
                Dispatcher.BeginInvoke(new Action(UpdateConnectionState));
            }
            else if (e.PropertyName == nameof(dataBase.SelectedNavigationBarSection))
            {
                Dispatcher.BeginInvoke(new Action(() => SelectSection(dataBase.SelectedNavigationBarSection)));
            }
        }

        private void LogInControl_LoggedIn(object sender, EventArgs e)
        {
            // The registry is told first. The database's connection change also queues
            // UpdateConnectionState, which then finds the tree already built.
            PresentationLayerControls.OnLoggedIn(_presentationLayer, this);
            UpdateConnectionState();
        }

        private void ArchiveEntry_DoubleClicked(object sender, ArchiveEntryRoutedEventArgs e)
        {
            // Runs with this control as target, so the binding copied in by Attach handles it;
            // when the command cannot run, the double click does nothing.
            if (ArchiveManagementCommands.OpenDocument.CanExecute(null, this))
            {
                ArchiveManagementCommands.OpenDocument.Execute(null, this);
            }
        }

        /// <summary>
        /// Maximizing the main task pane focuses the content of the shown section.
        /// </summary>
        private void MainADXTaskPane_Maximized(object sender, EventArgs e)
        {
            ((IPresentationLayerControl)this).Focus();
        }
    }
}
