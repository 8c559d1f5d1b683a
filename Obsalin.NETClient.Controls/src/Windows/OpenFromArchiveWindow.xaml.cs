/*
 * Lets the user pick one or more documents either from a quick-access list or from an archive
 * tree, and closes with Ok once a selection exists. Callers set ArchiveTreeViewModel,
 * BusinessLayer and QuickAccessDocuments before the template is applied, because Initialize copies
 * them into the controls at that point. Both views write into the shared SelectedDocuments
 * property. A mouse down on the list or a tree selection rebuilds it, and a double-click on a
 * document fires the Ok command. Ok is enabled only while SelectedDocuments has content, and on
 * close the theme dictionary registered in Initialize is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Wrapper;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using System.ComponentModel;
using Obsalin.NETClient.Controls.Common;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for OpenFromArchiveWindow.xaml
    /// </summary>
    public partial class OpenFromArchiveWindow
    {
        /// <summary>
        /// Lazily filled by InternalCommandBindings; holding the same binding instances lets
        /// Initialize recognise bindings it already added.
        /// </summary>
        protected List<CommandBinding> internalCommandBindings;

        public OpenFromArchiveWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Extra header text, exposed as a dependency property so XAML can bind to it; it defaults
        /// to null.
        /// </summary>
        public static readonly DependencyProperty AdditionalHeaderProperty = DependencyProperty.Register("AdditionalHeader", typeof(string), typeof(OpenFromArchiveWindow), new PropertyMetadata(null));
        public string AdditionalHeader
        {
            get { return (string)GetValue(AdditionalHeaderProperty); }
            set { SetValue(AdditionalHeaderProperty, value); }
        }

        /// <summary>
        /// Handed to the tree control in Initialize; setting it after the template is applied has
        /// no effect on the control.
        /// </summary>
        public IArchiveTreeView ArchiveTreeViewModel { get; set; }

        public IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// Becomes the ItemsSource of the quick-access list in Initialize; null or empty shows the
        /// "no documents" panel.
        /// </summary>
        public IReadOnlyList<ArchiveDocument> QuickAccessDocuments { get; set; }

        /// <summary>
        /// Holds the result that callers read after the dialog closes; each handler replaces the
        /// list instead of clearing it.
        /// </summary>
        public static readonly DependencyProperty SelectedDocumentsProperty = DependencyProperty.Register("SelectedDocuments", typeof(IList<FWDocument>), typeof(OpenFromArchiveWindow), new PropertyMetadata(null));
        public IList<FWDocument> SelectedDocuments
        {
            get { return (IList<FWDocument>)GetValue(SelectedDocumentsProperty); }
            set { SetValue(SelectedDocumentsProperty, value); }
        }

        protected List<CommandBinding> InternalCommandBindings
        {
            get
            {
                if (internalCommandBindings == null)
                {
                    // Ok gets a CanExecute check tied to the selection, while Cancel can always
                    // run.
                    internalCommandBindings = new List<CommandBinding> { new CommandBinding(WindowCommandsBase.Ok, Ok_Executed, Ok_CanExecute), new CommandBinding(WindowCommandsBase.Cancel, Cancel_Executed) };
                }
                return internalCommandBindings;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Initialize runs on each template application, so every step in it guards against
            // repeated subscription.
            Initialize();
        }

        #region Initialization

        private void Initialize()
        {
            try
            {
                foreach (CommandBinding commandBinding in InternalCommandBindings)
                {
                    // The Contains check relies on the cached binding instances, so repeated calls
                    // add nothing twice.
                    if (!CommandBindings.Contains(commandBinding))
                        CommandBindings.Add(commandBinding);
                }

                QuickAccessListView.RemoveHandler(MouseDownEvent, new MouseButtonEventHandler(QuickAccessListView_MouseDown));
                // Passing true for handledEventsToo makes the handler run even after the ListView
                // has marked the mouse down as handled during selection. It is removed first so
                // only one handler stays attached.
                QuickAccessListView.AddHandler(MouseDownEvent, new MouseButtonEventHandler(QuickAccessListView_MouseDown), true);

                QuickAccessListView.MouseDoubleClick -= QuickAccessListView_MouseDoubleClick;
                QuickAccessListView.MouseDoubleClick += QuickAccessListView_MouseDoubleClick;

                ArchiveTreeViewCtrl.Selected -= ArchiveTreeViewCtrl_Selected;
                ArchiveTreeViewCtrl.Selected += ArchiveTreeViewCtrl_Selected;

                ArchiveTreeViewCtrl.ArchiveEntryDoubleClicked -= ArchiveTreeViewCtrl_ArchiveEntryDoubleClicked;
                ArchiveTreeViewCtrl.ArchiveEntryDoubleClicked += ArchiveTreeViewCtrl_ArchiveEntryDoubleClicked;

                // Hands the caller's tree model to the tree control; it is taken as set before the
                // template was applied.
                ArchiveTreeViewCtrl.ArchiveTreeViewModel = ArchiveTreeViewModel;

                QuickAccessListView.ItemsSource = QuickAccessDocuments;

                // A null or empty quick-access list shows a placeholder panel instead of an empty
                // list.
                if (QuickAccessDocuments == null || QuickAccessDocuments.Count == 0)
                {
                    NoDocumentsAvailableStackPanel.Visibility = Visibility.Visible;
                    // When the folder and document filter is active, an extra hint is shown that
                    // filtering may be hiding documents.
                    if (BusinessLayer != null && BusinessLayer.FoldersAndDocumentsFilteringService != null && BusinessLayer.FoldersAndDocumentsFilteringService.IsActive)
                        DocumentFilterMaybeActiveTextBlock.Visibility = Visibility.Visible;
                }

                Closing -= OnClosing;
                Closing += OnClosing;

                // Only registered while the theme manager is initialized; OnClosing checks the
                // same condition before unregistering.
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                    BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(Resources);
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while initializing open from archive window: ", ex);
            }
        }
        #endregion

        /// <summary>
        /// Handling of the Selected event of the archive tree view control.
        /// </summary>
        private void ArchiveTreeViewCtrl_Selected(object sender, ArchiveEntriesProviderRoutedEventArgs e)
        {
            try
            {
                var selectedArchiveEntries = ArchiveTreeViewCtrl.GetSelectedSords();

                // When the tree reports no selection, SelectedDocuments keeps its earlier value.
                if (selectedArchiveEntries != null && selectedArchiveEntries.Count > 0)
                {
                    // A new list is assigned, so the property value changes; the documents are
                    // then added to that same list.
                    SelectedDocuments = new List<FWDocument>();

                    // OfType drops every selected entry that is not an FWDocument, so a selection
                    // of only such entries leaves an empty list and Ok disabled.
                    foreach (FWDocument sord in selectedArchiveEntries.OfType<FWDocument>())
                    {
                        if (sord != null)
                            SelectedDocuments.Add(sord);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling selected event of archive tree view control in open from archive window: ", ex);
            }
        }

        private void ArchiveTreeViewCtrl_ArchiveEntryDoubleClicked(object sender, ArchiveEntryRoutedEventArgs e)
        {
            try
            {
                if (e.ArchiveEntry is FWDocument)
                {
                    // A double-clicked document replaces any multi-selection with just that one
                    // document.
                    SelectedDocuments = new FWDocument[] { e.ArchiveEntry as FWDocument };
                    // The quick-access list is the command target, so the command routes up to
                    // this window's Ok binding.
                    WindowCommandsBase.Ok.Execute(null, QuickAccessListView);
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling archive entry double clicked event of archive tree view control in open from archive window: ", ex);
            }
        }

        private void QuickAccessListView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Rebuilt on every mouse down from the list's current SelectedItems, so a click
                // that leaves nothing selected gives an empty list.
                SelectedDocuments = new List<FWDocument>();

                foreach (ArchiveDocument archiveDocument in QuickAccessListView.SelectedItems.OfType<ArchiveDocument>())
                {
                    // Items without a Core document are skipped.
                    if (archiveDocument != null && archiveDocument.Core != null)
                        SelectedDocuments.Add(archiveDocument.Core);
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling mouse down event of quick access list view in open from archive window: ", ex);
            }
        }

        private void QuickAccessListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var isListViewItem = false;
                // ContainerFromElement finds the ListViewItem that holds the clicked element; a
                // double-click on empty space or a scrollbar finds none, so Ok does not fire.
                if (QuickAccessListView != null && e.OriginalSource is DependencyObject)
                    isListViewItem = (QuickAccessListView.ContainerFromElement(e.OriginalSource as DependencyObject) is ListViewItem);

                if (isListViewItem)
                    WindowCommandsBase.Ok.Execute(null, QuickAccessListView);
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling mouse down event of quick access list view in open from archive window: ", ex);
            }
        }

        private void Ok_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Ok stays disabled while SelectedDocuments is unset or empty, according to the
                // IsNullOrEmpty extension.
                e.CanExecute = !SelectedDocuments.IsNullOrEmpty();
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while checking if Ok command can be executed in open from archive window: ", ex);
            }
        }

        private void Ok_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a modal window; WPF throws if the window was not
                // shown with ShowDialog, and the catch then just closes it.
                DialogResult = true;
            }
            catch
            {
                Close();
            }
        }

        private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
            }
            catch
            {
                Close();
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // Mirrors the registration in Initialize.
                if (BusinessLayer != null && BusinessLayer.ThemeManager != null && BusinessLayer.ThemeManager.IsInitialized)
                    BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(Resources);
            }
            catch (Exception ex)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", ex);
            }
        }
    }
}
