/*
 * Provides a WPF control that pairs an Outlook mail folder with a destination archive folder and
 * lets the user build a dynamic archive path as a chain of named parts. OnApplyTemplate calls
 * Initialize, which looks up the template parts, wires the handlers and commands, creates the
 * placeholder converter and fills the store browser with the mail stores. The create, delete and
 * insert-placeholder commands and the edit-mode-left handler change the part chain through two
 * shared fields: the root part, which is the only item in the exposed collection, and the
 * last-defined part, where new parts are attached. After each change the control raises
 * PropertyChanged for DynamicArchivePathParts, so bindings query the IDataErrorInfo indexer again.
 * That indexer and IsDynamicArchivePathValid run ValidateArchivePath down the chain of first
 * sub-parts, which needs the converter that Initialize creates.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Text;
using Obsalin.NETClient.Controls.Common.AttachedProperties;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.UControls;
using Obsalin.NETClient.OutlookStoresManagement.Commands;
using Obsalin.NETClient.OutlookStoresManagement.Converter;
using Obsalin.NETClient.OutlookStoresManagement.Interfaces;
using Obsalin.NETClient.StaticData;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Obsalin.NETClient.OutlookStoresManagement.Controls
{
    /// <summary>
    /// GetInnerElementReferences looks up these template names; a part that is missing or of
    /// another type leaves its field null, and most handlers check for null before they use it.
    /// </summary>
    [TemplatePart(Name = "PART_StoreBrowserControl", Type = typeof(StoresBrowserControl))]
    [TemplatePart(Name = "PART_DynamicArchivePathPartDefinitionTreeView", Type = typeof(TreeView))]
    [TemplatePart(Name = "PART_DynamicArchivePathTextPlaceHoldersComboBox", Type = typeof(TreeView))]
    [TemplatePart(Name = "PART_DynamicArchivePathPartDefinitionPreviewTreeView", Type = typeof(TreeView))]
    public class MAPIFolderToArchiveFolderAssignmentControl : Control, INotifyPropertyChanged, IDataErrorInfo
    {
        #region Members

        /// <summary>
        /// DependencyProperty to dynamically change display style for dynamic archive path definitions by outside
        /// </summary>
        public static readonly DependencyProperty DynamicArchivePathDefinitionTreeViewItemStyleProperty;

        /// <summary>
        /// DependencyProperty to dynamically change display style for dynamic archive path preview by outside
        /// </summary>
        public static readonly DependencyProperty DynamicArchivePathPreviewTreeViewItemStyleProperty;

        /// <summary>
        /// Control to let user browse archive folders and select which archive folder to assign.
        /// This will be default used inside a Outlook dialog
        /// </summary>
        protected StoresBrowserControl storeBrowserControl;

        /// <summary>
        /// TreeView to define dynamic archive path for assigning to save mails from corresponding MAPI folder.
        /// </summary>
        protected TreeView dynamicArchivePathPartDefinitionTreeView;

        /// <summary>
        /// TreeView to show a preview of dynamic archive path with all custom definitions for saving mails from MAPI folder.
        /// </summary>
        protected TreeView dynamicArchivePathPartDefinitionPreviewTreeView;

        /// <summary>
        /// ComboBox with all available dynamic strings to insert them into path part names to define a dynamic archive path.
        /// </summary>
        protected ComboBox dynamicArchivePathTextPlaceHoldersComboBox;

        /// <summary>
        /// Converter, which will convert custom text place holders into text before validating archive path for correctnes
        /// </summary>
        protected ArchivePathTextPlaceHoldersToTextConverter archivePathTextPlaceHoldersToTextConverter;

        /// <summary>
        /// Constant property name for DynamicArchivePathParts
        /// </summary>
        protected const string DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME = nameof(DynamicArchivePathParts);

        /// <summary>
        /// Internal field for DestinationArchiveFolderForMailsToArchive
        /// </summary>
        private FWFolder _destinationArchiveFolder;

        /// <summary>
        /// Internal field for PathToDestinationArchiveFolderForMailsToArchive
        /// </summary>
        private string _pathTodestinationArchiveFolder;

        /// <summary>
        /// Internal field for the definition of dynamic archive path
        /// </summary>
        private ObservableCollection<ArchivePathPart> _dynamicArchivePathsInternal;

        /// <summary>
        /// Internal field for the definition of dynamic archive path
        /// </summary>
        private ArchivePathPart _rootDynamicArchivePathPart;

        /// <summary>
        /// Internal field for the definition of dynamic archive path
        /// </summary>
        private ArchivePathPart _lastDefinedDynamicArchivePathPart;

        /// <summary>
        /// Internal field for the definition of dynamic archive path
        /// </summary>
        private ReadOnlyObservableCollection<ArchivePathPart> _dynamicArchivePathParts;

        /// <summary>
        /// Internal field for custom placeholders, which can be used to define a dynamic archive path
        /// </summary>
        private ObservableCollection<TextPlaceHolderInfo> _dynamicArchivePathTextPlaceHoldersInternal;

        /// <summary>
        /// Internal field for custom placeholders, which can be used to define a dynamic archive path
        /// </summary>
        private ReadOnlyObservableCollection<TextPlaceHolderInfo> _dynamicArchivePathTextPlaceHolders;

        /// <summary>
        /// Internal field for BusinessLayer
        /// </summary>
        private IBusinessLayer _businessLayer;

        #endregion Members

        #region Constructors/Destructors

        /// <summary>
        /// Static initialization of control
        /// </summary>
        static MAPIFolderToArchiveFolderAssignmentControl()
        {
            // Overriding the default style key makes WPF use the theme style keyed by this type,
            // whose template supplies the PART_ elements. Without it the control keeps the base
            // Control style and OnApplyTemplate finds none of the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MAPIFolderToArchiveFolderAssignmentControl), new FrameworkPropertyMetadata(typeof(MAPIFolderToArchiveFolderAssignmentControl)));

            // Both style properties default to null, so tree view items keep their normal style
            // until a consumer sets one.
            DynamicArchivePathDefinitionTreeViewItemStyleProperty = DependencyProperty.Register(nameof(DynamicArchivePathDefinitionTreeViewItemStyle), typeof(Style), typeof(MAPIFolderToArchiveFolderAssignmentControl), new PropertyMetadata(null));
            DynamicArchivePathPreviewTreeViewItemStyleProperty = DependencyProperty.Register(nameof(DynamicArchivePathPreviewTreeViewItemStyle), typeof(Style), typeof(MAPIFolderToArchiveFolderAssignmentControl), new PropertyMetadata(null));
        }

        /// <summary>
        /// Intializing dynamic properties
        /// </summary>
        public MAPIFolderToArchiveFolderAssignmentControl() : base()
        {
            // The mutable collection stays private and is exposed only through a
            // ReadOnlyObservableCollection wrapper. Consumers see Add and Remove notifications but
            // cannot change the path definition themselves; only the command handlers below change
            // it.
            _dynamicArchivePathsInternal = new ObservableCollection<ArchivePathPart>();
            DynamicArchivePathParts = new ReadOnlyObservableCollection<ArchivePathPart>(_dynamicArchivePathsInternal);

            // The placeholders are added in a fixed order, and the read-only wrapper exposes them
            // in that same order for the placeholder selection.
            _dynamicArchivePathTextPlaceHoldersInternal = new ObservableCollection<TextPlaceHolderInfo>();
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.MailAddressDomain);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.MailAddress);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.DayNumberWithoutLeadingZeroTextPlaceHolder);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.DayNumberWithLeadingZeroTextPlaceHolder);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.DayNameTextPlaceHolder);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.MonthNumberWithoutLeadingZeroTextPlaceHolder);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.MonthNumberWithLeadingZeroTextPlaceHolder);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.MonthNameTextPlaceHolder);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.YearTextPlaceHolder);
            _dynamicArchivePathTextPlaceHoldersInternal.Add(TextPlaceHolders.ObsalinUserNameTextPlaceHolder);
            // Setting DynamicArchivePathTextPlaceHolders through its setter raises PropertyChanged
            // once, because the field starts out null.
            DynamicArchivePathTextPlaceHolders = new ReadOnlyObservableCollection<TextPlaceHolderInfo>(_dynamicArchivePathTextPlaceHoldersInternal);
        }

        #endregion Constructors/Destructors

        #region Events

        /// <summary>
        /// OEvent on Property Changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Validation error message
        /// </summary>
        public string Error
        {
            get
            {
                // No object-level error is ever reported; all validation goes through the indexer
                // for DynamicArchivePathParts.
                return null;
            }
        }

        /// <summary>
        /// Validation error message
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Only the DynamicArchivePathParts column is validated, so every other binding
                // always sees no error.
                if (columnName == DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME)
                {
                    try
                    {
                        if (_rootDynamicArchivePathPart != null)
                        {
                            // Validation starts at the root with exceptions turned on, so the
                            // first invalid part in the chain of first sub-parts stops it. With no
                            // root part there is nothing to validate and no error.
                            ValidateArchivePath(_rootDynamicArchivePathPart, true);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The exception message becomes the binding's error text, for example the
                        // no-name message when a newly created part has not been named yet. An
                        // exception thrown before Initialize has created the converter would also
                        // surface here as text.
                        return ex.Message;
                    }
                }

                // Reached for other columns, for a valid path, or when no root exists.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a style for dynamic archive path definition treeview items.
        /// </summary>
        public Style DynamicArchivePathDefinitionTreeViewItemStyle
        {
            get { return (Style)GetValue(DynamicArchivePathDefinitionTreeViewItemStyleProperty); }
            set { SetValue(DynamicArchivePathDefinitionTreeViewItemStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a style for dynamic archive path preview treeview items.
        /// </summary>
        public Style DynamicArchivePathPreviewTreeViewItemStyle
        {
            get { return (Style)GetValue(DynamicArchivePathPreviewTreeViewItemStyleProperty); }
            set { SetValue(DynamicArchivePathPreviewTreeViewItemStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the root folder of an archive to browse
        /// </summary>
        public FWFolder ArchiveRootFolder { get; set; }

        /// <summary>
        /// Gets or sets an archive folder, where all mails from corresponding mapi folder should be saved
        /// </summary>
        public FWFolder DestinationArchiveFolderForMailsToArchive
        {
            get
            {
                return _destinationArchiveFolder;
            }
            protected set
            {
                // Reference comparison: assigning the same folder object again raises no change
                // notification.
                if (_destinationArchiveFolder != value)
                {
                    _destinationArchiveFolder = value;
                    OnPropertyChanged(nameof(DestinationArchiveFolderForMailsToArchive));
                }
            }
        }

        /// <summary>
        /// Gets or sets the path to an archive folder, where all mails from corresponding mapi folder should be saved
        /// </summary>
        public string PathToDestinationArchiveFolderForMailsToArchive
        {
            get
            {
                return _pathTodestinationArchiveFolder;
            }
            protected set
            {
                if (_pathTodestinationArchiveFolder != value)
                {
                    _pathTodestinationArchiveFolder = value;
                    OnPropertyChanged(nameof(PathToDestinationArchiveFolderForMailsToArchive));
                }
            }
        }

        /// <summary>
        /// Root of the definition of dynamic archive path
        /// </summary>
        public ReadOnlyObservableCollection<ArchivePathPart> DynamicArchivePathParts
        {
            get
            {
                return _dynamicArchivePathParts;
            }
            private set
            {
                // The setter is only used once by the constructor; later changes to the parts
                // happen inside the wrapped collection or the tree of parts, so callers raise
                // DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME by hand.
                if (_dynamicArchivePathParts != value)
                {
                    _dynamicArchivePathParts = value;
                    OnPropertyChanged(DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME);
                }
            }
        }

        /// <summary>
        /// Custom placeholders, which can be used to define a dynamic archive path
        /// </summary>
        public ReadOnlyObservableCollection<TextPlaceHolderInfo> DynamicArchivePathTextPlaceHolders
        {
            get
            {
                return _dynamicArchivePathTextPlaceHolders;
            }
            private set
            {
                if (_dynamicArchivePathTextPlaceHolders != value)
                {
                    _dynamicArchivePathTextPlaceHolders = value;
                    OnPropertyChanged(nameof(DynamicArchivePathTextPlaceHolders));
                }
            }
        }

        /// <summary>
        /// Gets if entered dynamic archive path for archiving mails is correct
        /// </summary>
        public bool IsDynamicArchivePathValid
        {
            get
            {
                // An empty definition, with no root part, counts as valid.
                bool validPathDefinition = true;
                try
                {
                    // Validation runs with exceptions turned off, so an invalid name gives false
                    // without throwing; only unexpected failures reach the catch.
                    if(_rootDynamicArchivePathPart != null)
                    {
                        validPathDefinition = ValidateArchivePath(_rootDynamicArchivePathPart, false);
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception, including a converter not yet created because Initialize has
                    // not run, is logged and reported as an invalid path.
                    this.LogError("While prooving if entered dynamic archive path for archiving mails is correct an error has occured.", ex);
                    validPathDefinition = false;
                }

                return validPathDefinition;
            }
        }

        /// <summary>
        /// Gets the currently used part of dynamic archive path for archiving gmails
        /// </summary>
        public string DynamicArchivePathPart
        {
            get
            {
                // Returns the " ¶ "-joined names from the root down to the last-defined part, or
                // null when no part exists. For a root "Mails" with child "Inbox" and Inbox as the
                // last part, the result is " ¶ Mails ¶ Inbox".
                return GetPathTo(_lastDefinedDynamicArchivePathPart);
            }
        }

        /// <summary>
        /// Gets the MAPIFolder selected in browser control
        /// </summary>
        public MAPIFolder SelectedMAPIFolder
        {
            get
            {
                // The browser control exists only after the template is applied, so this returns
                // null before OnApplyTemplate.
                if (storeBrowserControl != null)
                {
                    return storeBrowserControl.SelectedMAPIFolder;
                }

                return null;
            }
        }

        #region WPF-Dependency-Properties

        /// <summary>
        /// Gets or sets an object to use, which enables to browse an archive folders and select a folder where mails should be moved
        /// </summary>
        public IArchiveFolderSelectionDialog ArchiveBrowserDialog { get; set; }

        /// <summary>
        /// Gets or sets a converter to use for converting an archive folder to a path string
        /// </summary>
        public IValueConverter ArchiveFolderToPathConverter { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="IBusinessLayer"/> to use for performing actions in backend.
        /// </summary>
        public IBusinessLayer BusinessLayer
        {
            get
            {
                return _businessLayer;
            }
            set
            {
                if (_businessLayer != value)
                {
                    _businessLayer = value;
                    OnPropertyChanged(nameof(BusinessLayer));
                }
            }
        }

        /// <summary>
        /// Gets or sets the outlook application to use
        /// </summary>
        public Microsoft.Office.Interop.Outlook.Application OutlookApplication { get; set; }

        #endregion

        #endregion

        #region EventHandling

        /// <summary>
        /// Template initialized, obtaining reference to inner elements
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call must come first, so Template is set when Initialize runs
            // GetInnerElementReferences.
            base.OnApplyTemplate();

            // OnApplyTemplate can run more than once, for example after a style or template
            // change, so Initialize is written to be repeated.
            Initialize();
        }
     
        #endregion

        #region Methods
        /// <summary>
        /// Basic class initialization
        /// </summary>
        protected virtual void Initialize()
        {
            try
            {
                // Handlers are removed before GetInnerElementReferences replaces the fields, so
                // they detach from the elements of the previous template; doing it after the
                // lookup would leave the old tree view subscribed.
                RemoveEventHandlers();

                // Handlers and commands are wired only after the fields point at the current
                // template's elements.
                GetInnerElementReferences();
                SetEventHandlers();
                SetCommands();

                // This private instance takes the BusinessLayer that is set at this moment; later
                // changes to BusinessLayer reach it only when Initialize runs again.
                // ValidateArchivePath depends on this field, so validation works only after this
                // line.
                this.archivePathTextPlaceHoldersToTextConverter = new ArchivePathTextPlaceHoldersToTextConverter() { BusinessLayer = this.BusinessLayer };

                // FindResource throws when the key cannot be resolved, and the outer catch would
                // then log it and skip the folder and store setup below. So the template's
                // resources must contain this converter key. When found, the shared resource gets
                // the same BusinessLayer.
                if (this.FindResource("ArchivePathTextPlaceHoldersToTextConverter") is ArchivePathTextPlaceHoldersToTextConverter archivePathTextPlaceHoldersToTextConverterResource)
                {
                    archivePathTextPlaceHoldersToTextConverterResource.BusinessLayer = this.BusinessLayer;
                }

                // Every template application resets the destination to ArchiveRootFolder, which
                // drops any folder picked earlier through the browse dialog.
                this.DestinationArchiveFolderForMailsToArchive = ArchiveRootFolder;
                if (ArchiveFolderToPathConverter != null)
                {
                    // The converter result is cast straight to string; a converter returning
                    // another non-null type would throw here and end Initialize in the catch.
                    PathToDestinationArchiveFolderForMailsToArchive = (string)ArchiveFolderToPathConverter.Convert(this.DestinationArchiveFolderForMailsToArchive, typeof(string), null, CultureInfo.InvariantCulture);
                }
                else
                {
                    // Without a converter, the display path is just the folder's own name, or
                    // empty when there is no root folder.
                    PathToDestinationArchiveFolderForMailsToArchive = DestinationArchiveFolderForMailsToArchive != null ? DestinationArchiveFolderForMailsToArchive.Name : string.Empty;
                }

                // A new list is built on every Initialize and then assigned as a whole to the
                // browser control, so no stale stores carry over.
                ObservableCollection<Store> availableStores = new ObservableCollection<Store>();
                // OutlookApplication must be set before the template is applied; otherwise reading
                // Session throws, the exception is logged below, and the browser gets no stores.
                if (OutlookApplication.Session != null && OutlookApplication.Session.Stores != null)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Store store in OutlookApplication.Session.Stores)
                    {
                        if (store != null)
                        {
                            // Only local stores and primary or additional Exchange mailboxes are
                            // considered; every other ExchangeStoreType value is skipped.
                            if (store.ExchangeStoreType == OlExchangeStoreType.olNotExchange ||
                                store.ExchangeStoreType == OlExchangeStoreType.olAdditionalExchangeMailbox ||
                                store.ExchangeStoreType == OlExchangeStoreType.olPrimaryExchangeMailbox)
                            {
                                Microsoft.Office.Interop.Outlook.MAPIFolder storeRootFolder = null;

                                try
                                {
                                    // A store is listed only if its root folder holds mail items
                                    // by default. Each Store entry is built from the root's name
                                    // and EntryID plus the application, not from the COM folder
                                    // itself.
                                    storeRootFolder = store.GetRootFolder();
                                    // If DefaultItemType is not olMailItem, the store is skipped
                                    // but its COM objects are still released in the finally block.
                                    if (storeRootFolder != null && storeRootFolder.DefaultItemType == OlItemType.olMailItem)
                                    {
                                        availableStores.Add(new Store(storeRootFolder.Name, storeRootFolder.EntryID, OutlookApplication));
                                    }
                                }
                                finally
                                {
                                    // The root folder and store RCWs are released whether
                                    // GetRootFolder succeeds or throws, so Outlook references do
                                    // not build up while iterating.
                                    if (storeRootFolder != null)
                                    {
                                        ComHelper.Release(storeRootFolder);
                                    }

                                    ComHelper.Release(store);
                                }
                            }
                        }
                    }
                    // After the loop, the Stores collection obtained from the session is released
                    // as well.
                    ComHelper.Release(OutlookApplication.Session.Stores);
                }

                // Assigned even when no store qualified, in which case the browser gets an empty
                // list.
                this.storeBrowserControl.Stores = availableStores;
            }
            catch (System.Exception ex)
            {
                // Any failure here is only logged, so the control stays on screen with whatever
                // state was set before the exception.
                this.LogError("While initialization of control an error has occured.", ex);
            }
        }

        /// <summary>
        /// Receive all panels and elements by name. They are necessary for single behaviors.
        /// </summary>
        protected virtual void GetInnerElementReferences()
        {
            // Without a template every field keeps its earlier value, which may be null or an
            // element of a previous template.
            if (Template != null)
            {
                this.storeBrowserControl = this.Template.FindName("PART_StoreBrowserControl", this) as StoresBrowserControl;
                this.dynamicArchivePathPartDefinitionTreeView = this.Template.FindName("PART_DynamicArchivePathPartDefinitionTreeView", this) as TreeView;
                this.dynamicArchivePathTextPlaceHoldersComboBox = this.Template.FindName("PART_DynamicArchivePathTextPlaceHoldersComboBox", this) as ComboBox;
                this.dynamicArchivePathPartDefinitionPreviewTreeView = this.Template.FindName("PART_DynamicArchivePathPartDefinitionPreviewTreeView", this) as TreeView;
            }
        }

        /// <summary>
        /// Set event handler for inner elements
        /// </summary>
        protected virtual void SetEventHandlers()
        {
            if (this.dynamicArchivePathPartDefinitionTreeView != null)
            {
                // Unsubscribing first keeps the handler from being attached twice when
                // SetEventHandlers runs again for the same tree view.
                this.dynamicArchivePathPartDefinitionTreeView.MouseDoubleClick -= DynamicArchivePathPartDefinitionTreeView_DoubleClick;
                this.dynamicArchivePathPartDefinitionTreeView.MouseDoubleClick += DynamicArchivePathPartDefinitionTreeView_DoubleClick;
            }

            RemoveHandler(EditableTextBlock.EditModeLeftEvent, new RoutedEventHandler(DynamicArchivePathEditableTextBlock_EditModeLeft));
            // The handler is added with handledEventsToo set to true, so it still receives
            // EditModeLeft from any EditableTextBlock in the template even when an inner element
            // has marked the event handled. Removing it first keeps one subscription after
            // repeated Initialize calls.
            AddHandler(EditableTextBlock.EditModeLeftEvent, new RoutedEventHandler(DynamicArchivePathEditableTextBlock_EditModeLeft), true);
        }

        /// <summary>
        /// Remove event handler for inner elements
        /// </summary>
        protected virtual void RemoveEventHandlers()
        {
            if (this.dynamicArchivePathPartDefinitionTreeView != null)
            {
                this.dynamicArchivePathPartDefinitionTreeView.MouseDoubleClick -= DynamicArchivePathPartDefinitionTreeView_DoubleClick;
            }

            // RemoveHandler matches by delegate target and method, so a new delegate instance
            // still removes the handler that was added earlier.
            RemoveHandler(EditableTextBlock.EditModeLeftEvent, new RoutedEventHandler(DynamicArchivePathEditableTextBlock_EditModeLeft));
        }

        /// <summary>
        /// Set commands
        /// </summary>
        protected virtual void SetCommands()
        {
            // Clearing first keeps re-applied templates from stacking duplicate bindings; it also
            // removes any CommandBindings a consumer added to this control.
            this.CommandBindings.Clear();

            this.CommandBindings.Add(new CommandBinding(ArchiveCommands.Browse, BrowseCommand_Executed, CanExecute_BrowseCommand));
            this.CommandBindings.Add(new CommandBinding(ArchiveCommands.DeleteArchiveFolder, DeleteArchiveFolderCommand_Executed, CanExecute_DeleteArchiveFolderCommand));
            this.CommandBindings.Add(new CommandBinding(ArchiveCommands.CreateArchiveFolder, CreateArchiveFolderCommand_Executed, CanExecute_CreateArchiveFolderCommand));
            this.CommandBindings.Add(new CommandBinding(TextManagementCommands.InsertTextPlaceHolder, InsertTextPlaceHolderCommand_Executed, CanExecute_InsertTextPlaceHolderCommand));
        }

        /// <summary>
        /// Handling double clicks in definition treeview on dynamic archive path parts to text place holders can be inserted.
        /// </summary>
        /// <param name="source">Raising object, here a treeview.</param>
        /// <param name="e">Arguments that contain user mouse double click at treeview.</param>
        protected virtual void DynamicArchivePathPartDefinitionTreeView_DoubleClick(object source, MouseButtonEventArgs e)
        {
            try
            {
                if (e.OriginalSource != null)
                {
                    // The double click's original source is usually an inner visual such as a text
                    // element, so the owning TreeViewItem is looked up from it.
                    TreeViewItem clickedTreeViewItem = e.OriginalSource.GetTreeViewItemFromElement(true);

                    if (clickedTreeViewItem != null && clickedTreeViewItem.DataContext is ArchivePathPart)
                    {
                        // Edit mode is switched on the data item, not on the visual, so the item
                        // template bound to this attached property shows the editor for that part.
                        TextAttachedProperties.SetIsInEditMode(clickedTreeViewItem.DataContext as DependencyObject, true);
                    }
                }
            }
            catch(System.Exception ex)
            {
                this.LogError("While handling an mouse double click event on dynamic archive path part definition treeView an error has occured.", ex);
            }
        }

        /// <summary>
        /// Determines whether the browse command command can be executed dependant on current class state
        /// </summary>
        /// <param name="source">Command sender, here the control</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        protected virtual void CanExecute_BrowseCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // CanExecute is set only when a dialog exists; otherwise it keeps its default of
                // false, which disables the browse command.
                if (ArchiveBrowserDialog != null)
                {
                    e.CanExecute = true;
                }
            }
            catch(System.Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Handles the browse command, which should open a dialog to let the user choose an archive folder 
        /// to move mails from corresponding mapi folder into it.
        /// </summary>
        /// <param name="source">Command sender, here the control</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        protected virtual void BrowseCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                // ShowDialog returns a nullable bool, so cancel or null both leave destination and
                // path unchanged.
                if (ArchiveBrowserDialog.ShowDialog() == true)
                {
                    this.DestinationArchiveFolderForMailsToArchive = ArchiveBrowserDialog.SelectedArchiveFolder;
                    string selectedArchiveFolderPath = String.Empty;

                    // If the dialog confirms without a selected folder, the destination becomes
                    // null and the display path becomes empty.
                    if (this.DestinationArchiveFolderForMailsToArchive != null)
                    {
                        if (ArchiveFolderToPathConverter != null)
                        {
                            selectedArchiveFolderPath = (string)ArchiveFolderToPathConverter.Convert(this.DestinationArchiveFolderForMailsToArchive, typeof(string), null, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            selectedArchiveFolderPath = DestinationArchiveFolderForMailsToArchive.Name;
                        }
                    }
                    // Set after the folder, so listeners to
                    // PathToDestinationArchiveFolderForMailsToArchive already see the new
                    // destination.
                    PathToDestinationArchiveFolderForMailsToArchive = selectedArchiveFolderPath;
                }
            }
            catch(System.Exception ex)
            {
                this.LogError("While opening dialog to assign an other archive folder to corresponding mapi folder.", ex);
            }
        }

        /// <summary>
        /// Determines whether the delete archive folder definition command command can be executed dependant on current class state
        /// </summary>
        /// <param name="source">Command sender, here the control</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        protected virtual void CanExecute_DeleteArchiveFolderCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Any ArchivePathPart selected in the definition tree, root or nested, can be
                // deleted.
                if (dynamicArchivePathPartDefinitionTreeView != null &&
                    this.dynamicArchivePathPartDefinitionTreeView.SelectedItem is ArchivePathPart)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            catch(System.Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Handles the delete archive folder definition command, which is executed when deleting an archive folder in 
        /// dynamic archive path definition treeview.
        /// </summary>
        /// <param name="source">Command sender, here the creation button</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        /// <remarks>Here the selected tree item will be removed from displayed structure. This is all. Directories will only be created while save all mails</remarks>
        protected virtual void DeleteArchiveFolderCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (this.dynamicArchivePathPartDefinitionTreeView != null)
                {
                    ArchivePathPart selectedItem = this.dynamicArchivePathPartDefinitionTreeView.SelectedItem as ArchivePathPart;

                    if (selectedItem != null)
                    {
                        // Deleting the root empties the collection and clears both chain fields,
                        // so the next create command starts a new root.
                        if(selectedItem == this._rootDynamicArchivePathPart)
                        {
                            this._dynamicArchivePathsInternal.Remove(selectedItem);
                            this._rootDynamicArchivePathPart = null;
                            this._lastDefinedDynamicArchivePathPart = null;
                        }
                        else if(selectedItem.Parent == null)
                        {
                            // A part with no parent that is not the tracked root stays where it
                            // is; only the last-defined pointer is cleared, so the next create
                            // command makes a new root.
                            _lastDefinedDynamicArchivePathPart = null;
                        }
                        else
                        {
                            // The parent becomes the new attachment point before the selected part
                            // is detached from it. Example: in Mails ¶ 2024 ¶ Inbox, deleting 2024
                            // makes Mails the last part, so the next created part hangs under
                            // Mails.
                            this._lastDefinedDynamicArchivePathPart = selectedItem.Parent;
                            selectedItem.Parent.Remove(selectedItem);
                        }
                        // The ReadOnlyObservableCollection only reports changes at root level, so
                        // this notification makes bindings validate the changed nested structure
                        // again.
                        OnPropertyChanged(DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME);

                        // The remaining attachment point is selected and scrolled into view in
                        // both the definition and the preview tree; after deleting the root there
                        // is nothing left to select.
                        if(this._lastDefinedDynamicArchivePathPart != null)
                        {
                            // Selection goes through an attached property on the data item, so the
                            // tree view's item binding selects the matching container.
                            TreeViewItemAttachedProperties.SetIsSelected(this._lastDefinedDynamicArchivePathPart, true);
                            TreeViewItem newSelectedTreeViewItem = this.dynamicArchivePathPartDefinitionTreeView.GetTreeViewItem(this._lastDefinedDynamicArchivePathPart);
                            if (newSelectedTreeViewItem != null)
                            {
                                newSelectedTreeViewItem.BringIntoView();
                            }
                        
                            // The preview tree is used without a null check, unlike the definition
                            // tree above; if it is null, the catch below logs the failure after
                            // the deletion has already been done.
                            newSelectedTreeViewItem = this.dynamicArchivePathPartDefinitionPreviewTreeView.GetTreeViewItem(this._lastDefinedDynamicArchivePathPart);
                            if (newSelectedTreeViewItem != null)
                            {
                                newSelectedTreeViewItem.BringIntoView();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.LogError("While deleting an part of defined dynamic archive path for archiving mails an error has occured.", ex);
            }
        }

        /// <summary>
        /// Determines whether the create archive folder definition command command can be executed dependant on current class state
        /// </summary>
        /// <param name="source">Command sender, here the control</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        protected virtual void CanExecute_CreateArchiveFolderCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (dynamicArchivePathPartDefinitionTreeView != null)
                {
                    // With no last part, a first root part can always be created once the
                    // definition tree exists; without the tree, CanExecute stays false.
                    if (_lastDefinedDynamicArchivePathPart == null)
                    {
                        e.CanExecute = true;
                    }
                    else
                    {
                        // A new level can be added only when the current last part, and any first
                        // sub-part below it, has a name that is non-empty, at most 254 characters
                        // after placeholder conversion and free of invalid path characters.
                        e.CanExecute = ValidateArchivePath(_lastDefinedDynamicArchivePathPart, false);
                    }
                }
            }
            catch (System.Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Handles the create archive folder definition command, which is executed when creating a new archive folder path part for
        /// dynamic archive path definition treeview.
        /// </summary>
        /// <param name="source">Command sender, here the creation button</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        protected virtual void CreateArchiveFolderCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try 
            { 
                ArchivePathPart newArchivePathPart = new ArchivePathPart();

                // The first created part becomes the root and the single item of the exposed
                // collection; every later part is nested one level deeper.
                if (this._rootDynamicArchivePathPart == null)
                {
                    this._rootDynamicArchivePathPart = newArchivePathPart;
                    this._lastDefinedDynamicArchivePathPart = newArchivePathPart;
                    this._dynamicArchivePathsInternal.Add(_rootDynamicArchivePathPart);
                }
                else
                {
                    // Each new part becomes a child of the last-defined part and then the new last
                    // part, so repeated creation builds one chain. Three creations give root,
                    // child of root and grandchild.
                    this._lastDefinedDynamicArchivePathPart.Add(newArchivePathPart);
                    this._lastDefinedDynamicArchivePathPart = newArchivePathPart;
                }
                // Raised before selection and edit mode are set, so bindings have refreshed with
                // the new part when the tree looks for its container.
                OnPropertyChanged(DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME);

                // The new part is selected and put straight into edit mode, so the user can type
                // its name right away.
                TreeViewItemAttachedProperties.SetIsSelected(newArchivePathPart, true);
                TextAttachedProperties.SetIsInEditMode(newArchivePathPart, true);

                // The container may not exist yet if the tree has not generated it; then the item
                // is not focused or scrolled into view.
                TreeViewItem newSelectedTreeViewItem = this.dynamicArchivePathPartDefinitionTreeView.GetTreeViewItem(newArchivePathPart);
                if (newSelectedTreeViewItem != null)
                {
                    newSelectedTreeViewItem.BringIntoView();
                    newSelectedTreeViewItem.Focus();
                }

                // Like the delete handler, this expects the preview tree to exist; a null preview
                // tree ends in the logged catch after the part has been added.
                newSelectedTreeViewItem = this.dynamicArchivePathPartDefinitionPreviewTreeView.GetTreeViewItem(newArchivePathPart);
                if (newSelectedTreeViewItem != null)
                {
                    newSelectedTreeViewItem.BringIntoView();
                }
            }
            catch(System.Exception ex)
            {
                this.LogError("While creating new part of dynamic archiving path for mails an error has occured.", ex);
            }
        }

        /// <summary>
        /// Determines whether the insert text place holer command command can be executed dependant on current class state
        /// </summary>
        /// <param name="source">Command sender, here the control</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        protected virtual void CanExecute_InsertTextPlaceHolderCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.dynamicArchivePathPartDefinitionTreeView != null &&
                    this.dynamicArchivePathPartDefinitionTreeView.SelectedItem is ArchivePathPart &&
                    this.dynamicArchivePathTextPlaceHoldersComboBox != null &&
                    this.dynamicArchivePathTextPlaceHoldersComboBox.SelectedItem is TextPlaceHolderInfo)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            catch(System.Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Handles the insert text place holder command, which is executed when inserting an text place holder for
        /// dynamic archive path definition treeview.
        /// </summary>
        /// <param name="source">Command sender, here the creation button</param>
        /// <param name="e">Command arguments to set a parameter for this command</param>
        protected virtual void InsertTextPlaceHolderCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                TextPlaceHolderInfo placeHolder = null;
                ArchivePathPart selectedPath = null;

                if (this.dynamicArchivePathTextPlaceHoldersComboBox != null)
                {
                    placeHolder = this.dynamicArchivePathTextPlaceHoldersComboBox.SelectedItem as TextPlaceHolderInfo;
                }

                if (this.dynamicArchivePathPartDefinitionTreeView != null)
                {
                    selectedPath = this.dynamicArchivePathPartDefinitionTreeView.SelectedItem as ArchivePathPart;
                }

                // Both a selected path part and a selected placeholder are needed; otherwise
                // nothing changes and nothing is raised.
                if(placeHolder != null && selectedPath != null)
                {
                    // The placeholder's Value is appended to the end of the current name and never
                    // inserted at a caret position. A null name is treated as empty by the string
                    // concatenation.
                    selectedPath.Name = selectedPath.Name + placeHolder.Value;
                    // Raised so the error indexer validates the lengthened name again; the length
                    // check runs on the converted text, not on the raw placeholder text.
                    OnPropertyChanged(DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME);
                }

            }
            catch (System.Exception ex)
            {
                this.LogError("While creating new part of dynamic archiving path for mails an error has occured.", ex);
            }
        }

        /// <summary>
        /// Handles the EditModeLeft event.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="e">A <see cref="RoutedEventArgs" /> that contains the event data.</param>
        protected virtual void DynamicArchivePathEditableTextBlock_EditModeLeft(object source, RoutedEventArgs e)
        {
            try
            {
                // Only the last-defined part and its ancestors are cleaned, whichever part was
                // being edited; a part elsewhere keeps any ¶ it holds.
                if (_lastDefinedDynamicArchivePathPart != null)
                {
                    // Removing ¶ from names keeps the character that GetPathTo puts between names
                    // out of the names themselves.
                    Replace(_lastDefinedDynamicArchivePathPart, "¶", string.Empty);
                }

                // Raised even when no part exists, so bindings validate again after every edit.
                OnPropertyChanged(DYNAMIC_ARCHIVEPATH_PARTS_PROPERTY_NAME);
                // Marking the event handled stops it from bubbling further up from this control.
                e.Handled = true;
            }
            catch (System.Exception ex)
            {
                this.LogError("While handling EditModeLeft event an unexpected error has occured.", ex);
            }
        }

        /// <summary>
        /// Raises property changed event
        /// </summary>
        /// <param name="propertyName">Name of property, which has changed</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is read twice, so a subscriber removed from another thread between the
            // check and the call could leave it null.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets the path for given archive folder definition part.
        /// </summary>
        /// <param name="archivePathPart">The archive path part to get path for.</param>
        protected virtual string GetPathTo(ArchivePathPart archivePathPart)
        { 
            // Null ends the recursion for a missing part, so DynamicArchivePathPart returns null
            // when nothing is defined.
            if(archivePathPart == null)
            {
                return null;
            }

            // The recursion walks up through Parent and builds the string from the root downward,
            // so the separator comes before every name, including the first.
            if(archivePathPart.Parent != null)
            {
                // Each level adds " ¶ " and its name. For root "A" and child "B", GetPathTo(B)
                // gives GetPathTo(A) plus " ¶ B", which is " ¶ A ¶ B".
                return GetPathTo(archivePathPart.Parent) + " ¶ " + archivePathPart.Name;
            }
            else
            {
                // A part without parent is treated as the top of the path, even if it is not the
                // tracked root.
                return " ¶ " + archivePathPart.Name;
            }           
        }
        
        /// <summary>
        /// Replaces a string within the given archive folder definition part.
        /// </summary>
        /// <param name="archivePathPart">The archive path part to replace string in.</param>
        /// <param name="oldValue">The replaceable string value.</param>
        /// <param name="newValue">The new string value for oldValue.</param>
        protected virtual void Replace(ArchivePathPart archivePathPart, string oldValue, string newValue)
        {
            // Any null argument makes the call do nothing, and the walk up the ancestors is
            // skipped as well.
            if(archivePathPart != null && oldValue != null && newValue != null)
            {
                // Empty or null names are skipped but the walk continues, so an unnamed middle
                // part does not stop ancestors from being cleaned.
                if (!String.IsNullOrEmpty(archivePathPart.Name))
                {
                    archivePathPart.Name = archivePathPart.Name.Replace(oldValue, newValue);
                }

                // The replacement goes only upward through Parent; child parts of the given part
                // are not touched.
                if(archivePathPart.Parent != null)
                {
                    Replace(archivePathPart.Parent, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Validates the given archive path for correctness.
        /// </summary>
        /// <param name="archivePathPart">The archive path part to validate.</param>
        /// <param name="throwExceptionIfInvalid">if set to <c>true</c> the method will throw an exception if archive folder is invalid otherwise it'll only return the result of the validation.</param>
        protected virtual bool ValidateArchivePath(ArchivePathPart archivePathPart, bool throwExceptionIfInvalid)
        {
            bool isValid = false;

            if (archivePathPart != null)
            {
                // An unnamed part fails first, so a just-created part that is still empty makes
                // the whole path invalid until it is named.
                if (String.IsNullOrEmpty(archivePathPart.Name))
                {
                    if (!throwExceptionIfInvalid)
                    {
                        return false;
                    }

                    throw new System.Exception(Messages.NoNameIsDefinedForThFolder);
                }

                //Except formatted date strings everything should result a valid foldername
                if (((string)archivePathTextPlaceHoldersToTextConverter.Convert(archivePathPart.Name, typeof(string), null, CultureInfo.CurrentCulture)).Length > 254)
                {
                    // Reached when the placeholder-converted name is longer than 254 characters:
                    // 254 passes and 255 fails. The check needs
                    // archivePathTextPlaceHoldersToTextConverter from Initialize.
                    if (!throwExceptionIfInvalid)
                    {
                        return false;
                    }

                    throw new System.Exception(Messages.FolderNameCanOnlyHave255Characters);
                }

                // The invalid-character check runs on the raw name, including placeholder text,
                // using the framework's invalid path characters.
                if (archivePathPart.Name.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
                {
                    if (!throwExceptionIfInvalid)
                    {
                        return false;
                    }

                    throw new System.Exception(Messages.FolderNameContainsInvalidCharacters);
                }

                // The current part passed all three checks; what follows depends only on its first
                // sub-part.
                isValid = true;

                // Only SubParts[0] is followed, so validation runs down one chain of first
                // children; any other sibling sub-parts are not checked.
                if (archivePathPart.SubParts != null &&
                    archivePathPart.SubParts.Count > 0 &&
                    archivePathPart.SubParts[0] != null)
                {
                    // Because isValid is already true here, the result equals the child's result.
                    // In throwing mode the deepest invalid part's exception propagates unchanged.
                    isValid = ValidateArchivePath(archivePathPart.SubParts[0], throwExceptionIfInvalid) && isValid;
                }
            }

            // A null part counts as invalid, but callers check for null before calling.
            return isValid;
        }

        #endregion
    }
}
