/*
 * Keeps track of the Outlook folders whose mails are archived automatically into an archive
 * folder. It holds one child view model per folder, unique by the folder's entry id, and exposes
 * WPF command bindings that activate, deactivate, start, stop and reload logs for the selected
 * child. One of the two Initialize overloads must run before any command can do work. The settings
 * overload rebuilds the children from saved metadata, starts those saved as active and hands the
 * list to the other overload, which validates it and stores all shared state. Activation goes
 * through an assignment dialog and conflict checks on the folder before a new child is inserted
 * and started. Deactivation stops and disposes a child, removes its folder reference and takes it
 * out of the list, while GetMailsArchivingSettingsMetaData and Dispose turn the children back into
 * metadata or release them.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Outlook;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.OutlookStoresManagement.Commands;
using Obsalin.NETClient.OutlookStoresManagement.EventArgs;
using Obsalin.NETClient.OutlookStoresManagement.Interfaces;
using Obsalin.NETClient.OutlookStoresManagement.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Obsalin.NETClient.OutlookStoresManagement.Viewmodel
{  
    /// <summary>
    ///  This viewmodel class represents the automatic mail archiving management of the outlook integration. 
    /// </summary>
    public class AutomaticallyMailArchivingManagementViewModel : IDisposable, INotifyPropertyChanged
    {                
        #region member vars

        /// <summary>
        /// Live list of child view models, one per folder. The read-only projection, the command
        /// handlers and Dispose all share it. It is null until Initialize runs and is null again
        /// after Dispose.
        /// </summary>
        private List<MAPIFolderMailAutomaticallyArchivingManagementViewModel> _automaticallyMailsArchivingMAPIFolders;
        /// <summary>
        /// Backing field for the current selection. Every command except activation acts on this
        /// child only.
        /// </summary>
        private MAPIFolderMailAutomaticallyArchivingManagementViewModel _selectedAutomaticallyArchivingMapiFolderViewModel;
        /// <summary>
        /// Built lazily on the first read of CommandBindings and cleared in Dispose.
        /// </summary>
        private ReadOnlyCollection<CommandBinding> _commandBindings;

        #endregion                        

        #region constructor(s)

        /// <summary>
        /// Leaves every dependency unset. Until an Initialize overload runs, the activation command
        /// reports that it cannot execute, because its CanExecute handler requires all dependencies
        /// to be present.
        /// </summary>
        public AutomaticallyMailArchivingManagementViewModel()
        {                        
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Public half of the dispose pattern. The work happens in Dispose(bool), which uses
        /// IsDisposed to make a second call do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region events

        /// <summary>
        /// Raised by OnPropertyChanged with explicit property names. List changes are announced
        /// this way because the underlying List&lt;T&gt; raises no collection notifications of its
        /// own.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after a new child has been inserted and started. The arguments carry the folder's
        /// entry id and the destination archive folder id.
        /// </summary>
        public event EventHandler<AutomaticallyMailsArchivingMapiFolderEventArgs> MapiFolderAutomaticallyMailsArchivingActivated;

        /// <summary>
        /// Raised at the end of DeactivateAutomaticallyMailsArchivingForMapiFolder. It is also
        /// raised when the folder lookup or the reference removal failed, since those errors are
        /// only logged.
        /// </summary>
        public event EventHandler<AutomaticallyMailsArchivingMapiFolderEventArgs> MapiFolderAutomaticallyMailsArchivingDeactivated;

        /// <summary>
        /// Raised only after the selected child's Start has returned without throwing.
        /// </summary>
        public event EventHandler<AutomaticallyMailsArchivingMapiFolderEventArgs> MapiFolderAutomaticallyMailsArchivingStarted;

        /// <summary>
        /// Raised only after the selected child's Stop has returned without throwing.
        /// </summary>
        public event EventHandler<AutomaticallyMailsArchivingMapiFolderEventArgs> MapiFolderAutomaticallyMailsArchivingStopped;

        #endregion                

        #region public properties

        /// <summary>
        /// Gets a flag indicating whether this instance is alreay disposed.
        /// </summary>
        public virtual bool IsDisposed { get; private set; }

        /// <summary>
        /// Meant to be added to a WPF element's CommandBindings so that the routed commands reach
        /// this instance. Every read returns the same collection until Dispose clears the cache.
        /// </summary>
        public ReadOnlyCollection<CommandBinding> CommandBindings
        {
            get
            {
                // The list is built only once, so the handlers are wired a single time however
                // often the view reads the property.
                if (_commandBindings == null)
                {
                    List<CommandBinding> commandBindingList = new List<CommandBinding>();
                   
                    // Each binding pairs a routed command with its Executed handler and its
                    // CanExecute handler. The CanExecute handlers catch every exception and answer
                    // false once this instance is disposed.
                    commandBindingList.Add(new CommandBinding(MailsAutoArchivingManagementCommands.ActivateAutomaticallyMailsArchivingForMapiFolderCommand,
                                                            ActivateAutomaticallyMailsArchivingForMapiFolderCommand_Executed,
                                                            CanExecute_ActivateAutomaticallyMailsArchivingForMapiFolderCommand)
                                                            );
                    commandBindingList.Add(new CommandBinding(MailsAutoArchivingManagementCommands.DeactivateAutomaticallyMailsArchivingForMapiFolderCommand,
                                                           DeactivateAutomaticallyMailsArchivingForMapiFolderCommand_Executed,
                                                           CanExecute_DeactivateAutomaticallyMailsArchivingForMapiFolderCommand)
                                                           );
                    commandBindingList.Add(new CommandBinding(MailsAutoArchivingManagementCommands.StartMapiFolderAutomaticallyMailsArchivingCommand,
                                                           StartMapiFolderAutomaticallyMailsArchivingCommand_Executed,
                                                           CanExecute_StartMapiFolderAutomaticallyMailsArchivingCommand)
                                                           );
                    commandBindingList.Add(new CommandBinding(MailsAutoArchivingManagementCommands.StopMapiFolderAutomaticallyMailsArchivingCommand,
                                                           StopMapiFolderAutomaticallyMailsArchivingCommand_Executed,
                                                           CanExecute_StopMapiFolderAutomaticallyMailsArchivingCommand)
                                                           );
                    // Reloading log entries uses the same guard as Stop: it is allowed only for a
                    // selected child that is not disposed and is active.
                    commandBindingList.Add(new CommandBinding(MailsAutoArchivingManagementCommands.ReloadLogEntriesOfArchivingProcessCommand,
                                                          ReloadLogEntriesOfArchivingProcessCommandCommand_Executed,
                                                          CanExecute_ReloadLogEntriesOfArchivingProcessCommandCommand)
                                                          );
                    
                    // Wrapping the list in a ReadOnlyCollection keeps callers from adding or
                    // removing bindings.
                    _commandBindings = new ReadOnlyCollection<CommandBinding>(commandBindingList);
                }
                return _commandBindings;
            }
        }

        /// <summary>
        /// Read-only view for data binding. A new wrapper is created on every read, so raising
        /// PropertyChanged for this name makes a binding pick up the current contents of the
        /// internal list.
        /// </summary>
        public ReadOnlyCollection<MAPIFolderMailAutomaticallyArchivingManagementViewModel> AutomaticallyMailsArchivingMAPIFolders
        {
            get
            {
                // Defaults to an empty collection so that bindings never receive null, for example
                // before Initialize or after Dispose.
                ReadOnlyCollection<MAPIFolderMailAutomaticallyArchivingManagementViewModel> result = new ReadOnlyCollection<MAPIFolderMailAutomaticallyArchivingManagementViewModel>(new List<MAPIFolderMailAutomaticallyArchivingManagementViewModel>());

                // ReadOnlyCollection wraps the list instead of copying it, so the returned view
                // reflects the internal list at the moment it is read.
                if (this.AutomaticallyMailsArchivingMAPIFoldersInternal != null)
                    result = new ReadOnlyCollection<MAPIFolderMailAutomaticallyArchivingManagementViewModel>(this.AutomaticallyMailsArchivingMAPIFoldersInternal);

                return result;
            }
        }

        /// <summary>
        /// The selected child. Deactivate, Start, Stop and Reload act on it, and their CanExecute
        /// handlers need it to be non-null.
        /// </summary>
        public MAPIFolderMailAutomaticallyArchivingManagementViewModel SelectedAutomaticallyArchivingMapiFolderViewModel
        {
            get { return _selectedAutomaticallyArchivingMapiFolderViewModel; }
            set
            {
                // Raises a notification only on a real change, which avoids needless re-evaluation
                // in bound views and of command states.
                if (_selectedAutomaticallyArchivingMapiFolderViewModel != value)
                {
                    _selectedAutomaticallyArchivingMapiFolderViewModel = value;
                    OnPropertyChanged("SelectedAutomaticallyArchivingMapiFolderViewModel");
                }
            }
        }

        /// <summary>
        /// Gets or sets the converter to convert a fw folder to a path value.
        /// </summary>
        public IValueConverter ArchiveFolderToPathConverter { get; set; }

        #endregion

        #region protected properties

        /// <summary>
        /// Set only by Initialize. Activation and every child view model use it. The activation
        /// CanExecute handler also requires its DataBase and IXConnection to be non-null.
        /// </summary>
        protected IBusinessLayer BusinessLayer { get; private set; }

        /// <summary>
        /// Mutable list used internally. Setting it raises notifications for both the internal name
        /// and the public name, so bindings to either one refresh.
        /// </summary>
        protected List<MAPIFolderMailAutomaticallyArchivingManagementViewModel> AutomaticallyMailsArchivingMAPIFoldersInternal
        {
            get { return _automaticallyMailsArchivingMAPIFolders; }
            set
            {
                // Compares references, so assigning the same instance raises nothing. In-place
                // changes such as Insert and Remove must therefore announce
                // AutomaticallyMailsArchivingMAPIFolders themselves, as the command handlers do.
                if (_automaticallyMailsArchivingMAPIFolders != value)
                {
                    _automaticallyMailsArchivingMAPIFolders = value;
                    OnPropertyChanged("AutomaticallyMailsArchivingMAPIFoldersInternal");
                    OnPropertyChanged("AutomaticallyMailsArchivingMAPIFolders");
                }
            }
        }

        /// <summary>
        /// Passed to the assignment dialog as the starting point for choosing a destination folder.
        /// </summary>
        protected FWFolder ArchiveRootFolder { get; private set; }

        protected IArchiveFolderSelectionDialog ArchiveFolderSelectionDialog { get; private set; }

        /// <summary>
        /// Outlook application stored by Initialize. Its Session resolves folders by entry id
        /// during deactivation, and the dialog and the children receive it as well.
        /// </summary>
        protected Microsoft.Office.Interop.Outlook.Application OutlookApplication { get; private set; }

        /// <summary>
        /// Stored by Initialize and passed on to every child view model. This class never calls it.
        /// </summary>
        protected Func<int, FWFolder> GetArchiveFolderFromArchiveByIdCallBack { get; private set; }

        /// <summary>
        /// Stored as an Action with object parameters and cast to the typed Outlook signature each
        /// time a child view model is created.
        /// </summary>
        protected Action<object, object, FWFolder, string> MailsArchivingAction { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Validates all dependencies and the supplied list, then stores them. Every check runs
        /// before any property is assigned, so a call that throws leaves the instance unchanged.
        /// The list is kept by reference, so later changes by the caller show up here. A null list
        /// is accepted and stored as null. After Dispose it throws ObjectDisposedException.
        /// </summary>
        public virtual void Initialize(IBusinessLayer businessLayer,
                                        List<MAPIFolderMailAutomaticallyArchivingManagementViewModel> automaticallyMailsArchivingMAPIFolders,
                                        FWFolder archiveRootFolder,
                                        IArchiveFolderSelectionDialog archiveFolderSelectionDialog,
                                        Func<int, FWFolder> getArchiveFolderFromArchiveByIdCallBack,
                                        Action<object, object, FWFolder, string> mailsArchivingAction,
                                        object outlook)
        {
            // The outlook parameter is typed object. Anything that is not an Outlook Application
            // becomes null here and is rejected below with an ArgumentNullException that names
            // outlook.
            Microsoft.Office.Interop.Outlook.Application outlookApplication = outlook as Microsoft.Office.Interop.Outlook.Application;
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);
            if (businessLayer == null)
                throw new ArgumentNullException("businessLayer");
            if (archiveRootFolder == null)
                throw new ArgumentNullException("archiveRootFolder");
            if (archiveFolderSelectionDialog == null)
                throw new ArgumentNullException("archiveFolderSelectionDialog");
            if (getArchiveFolderFromArchiveByIdCallBack == null)
                throw new ArgumentNullException("getArchiveFolderFromArchiveByIdCallBack");
            if (mailsArchivingAction == null)
                throw new ArgumentNullException("mailsArchivingAction");
            if (outlookApplication == null)
                throw new ArgumentNullException("outlook");
            // Each child must have a non-empty entry id that no other child uses. For example, if
            // two children have the entry id "A", the second throws an ArgumentException naming
            // its folder, and nothing at all is stored.
            if (automaticallyMailsArchivingMAPIFolders != null)
            {
                HashSet<string> mapiFoldersEntryIdSet = new HashSet<string>();

                foreach (MAPIFolderMailAutomaticallyArchivingManagementViewModel item in automaticallyMailsArchivingMAPIFolders)
                {
                    if (string.IsNullOrEmpty(item.MAPIFolderEntryId))
                        throw new ArgumentException("Mapi folder whose mails have to be archived automatically does not contain entry id or id is empty.");
                    else
                    {
                        // HashSet<string> compares ordinally and case-sensitively by default, so
                        // ids that differ only in letter case count as distinct.
                        if (!mapiFoldersEntryIdSet.Contains(item.MAPIFolderEntryId))
                            mapiFoldersEntryIdSet.Add(item.MAPIFolderEntryId);
                        else
                            throw new ArgumentException(string.Format("Automatically mail archiving is defined more than one time for mapi folder (name: {0}   entry id: {1} ).", item.MAPIFolderName, item.MAPIFolderEntryId));
                    }
                }
            }
            this.BusinessLayer = businessLayer;
            this.ArchiveRootFolder = archiveRootFolder;
            this.ArchiveFolderSelectionDialog = archiveFolderSelectionDialog;
            // Assigning through the property raises change notifications for both list names.
            this.AutomaticallyMailsArchivingMAPIFoldersInternal = automaticallyMailsArchivingMAPIFolders;            
            this.GetArchiveFolderFromArchiveByIdCallBack = getArchiveFolderFromArchiveByIdCallBack;
            this.MailsArchivingAction = mailsArchivingAction;
            this.OutlookApplication = outlookApplication;
        }

        /// <summary>
        /// Rebuilds the child view models from saved settings. Duplicates are skipped, and a
        /// failure on one item is logged rather than thrown. The finished list is then passed to
        /// the list overload, which validates it again and stores the state. Children saved as
        /// active are started while they are built, before this instance has stored any state of
        /// its own.
        /// </summary>
        public virtual void Initialize(IBusinessLayer businessLayer,
                                       List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData> mapiFoldersMailsArchivingServiceSettingsList,
                                       FWFolder archiveRootFolder,
                                       IArchiveFolderSelectionDialog archiveFolderSelectionDialog,
                                       Func<int, FWFolder> getArchiveFolderFromArchiveByIdCallBack,
                                       Action<object, object, FWFolder, string> mailsArchivingAction,
                                       object outlook)
        {
            // The argument checks are repeated here so that no child is built or started when a
            // dependency is missing.
            Microsoft.Office.Interop.Outlook.Application outlookApplication = outlook as Microsoft.Office.Interop.Outlook.Application;
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);
            if (businessLayer == null)
                throw new ArgumentNullException("businessLayer");
            if (archiveRootFolder == null)
                throw new ArgumentNullException("archiveRootFolder");
            if (archiveFolderSelectionDialog == null)
                throw new ArgumentNullException("archiveFolderSelectionDialog");
            if (getArchiveFolderFromArchiveByIdCallBack == null)
                throw new ArgumentNullException("getArchiveFolderFromArchiveByIdCallBack");
            if (mailsArchivingAction == null)
                throw new ArgumentNullException("mailsArchivingAction");
            if (outlookApplication == null)
                throw new ArgumentNullException("outlook");

            List<MAPIFolderMailAutomaticallyArchivingManagementViewModel> mailsArchivingManagementViewModelList = new List<MAPIFolderMailAutomaticallyArchivingManagementViewModel>();

            // Tracks the entry ids that already have a child. The first occurrence wins, and later
            // occurrences are only written to the debug log.
            HashSet<string> mapiFoldersEntryIds = new HashSet<string>();

            if (mapiFoldersMailsArchivingServiceSettingsList != null)
            {
                foreach (MapiFolderAutomaticallyMailsArchivingSettingsMetaData item in mapiFoldersMailsArchivingServiceSettingsList)
                {
                    // Each item has its own try block. If building or starting one child fails,
                    // the error is logged, that child is left out of the list and the loop goes
                    // on.
                    try
                    {
                        // Null or empty entry ids are not rejected here. If such an item's child
                        // is built, the list overload rejects the whole list with an
                        // ArgumentException.
                        if (!mapiFoldersEntryIds.Contains(item.AutoArchivingMailsMapiFolderEntryId))
                        {
                            mapiFoldersEntryIds.Add(item.AutoArchivingMailsMapiFolderEntryId);

                            // Built from the saved folder and destination data together with the
                            // shared callbacks, the Outlook application and the business layer.
                            MAPIFolderMailAutomaticallyArchivingManagementViewModel mailArchivingManagementViewModel = new MAPIFolderMailAutomaticallyArchivingManagementViewModel(item.AutoArchivingMailsMapiFolderName,
                                                                                                                                                                                item.PathToAutoArchivingMailsMapiFolder,
                                                                                                                                                                                item.AutoArchivingMailsMapiFolderEntryId,
                                                                                                                                                                                item.DestinationArchiveFolderForMailsName,
                                                                                                                                                                                item.PathToDestinationArchiveFolderForMails,
                                                                                                                                                                                item.DestinationArchiveFolderForMailsId,
                                                                                                                                                                                item.DynamicArchivePathToCreateInDestArchiveFolder,
                                                                                                                                                                                getArchiveFolderFromArchiveByIdCallBack,
                                                                                                                                                                                (Action<Microsoft.Office.Interop.Outlook.MAPIFolder, Microsoft.Office.Interop.Outlook.MailItem, FWFolder, string>)mailsArchivingAction,
                                                                                                                                                                                outlookApplication,
                                                                                                                                                                                businessLayer);
                            // Copies the converter as it is at this moment.
                            // ArchiveFolderToPathConverter must be set before this overload is
                            // called if the restored children are to receive it.
                            mailArchivingManagementViewModel.ArchiveFolderToPathConverter = this.ArchiveFolderToPathConverter;
                            // Restores the saved running state. GetMailsArchivingSettingsMetaData
                            // writes back the matching IsActive value, so a save followed by a
                            // restore keeps each folder running or stopped.
                            if (item.IsArchivingServiceActive)
                                mailArchivingManagementViewModel.Start();
                            // Added only after construction and the optional Start have succeeded.
                            // If either throws, the catch below is reached and the item does not
                            // appear in the list.
                            mailsArchivingManagementViewModelList.Add(mailArchivingManagementViewModel);
                        }
                        else
                        {
                            // A null name or id is replaced with an empty string so that the debug
                            // message always gets both values.
                            string folderName = item.AutoArchivingMailsMapiFolderName != null ? item.AutoArchivingMailsMapiFolderName : string.Empty;
                            string folderEntryId = item.AutoArchivingMailsMapiFolderEntryId != null ? item.AutoArchivingMailsMapiFolderEntryId : string.Empty;
                            this.LogDebug(FormattableStringFactory.Create("The automatic archiving of mails for mapi folder {0} (entry id: {1}) is configured multiple times.", folderName, folderEntryId));
                        }
                    }
                    catch (Exception e)
                    {
                        this.LogError("While initialization of MAPIFolderMailAutomaticallyArchivingManagementViewModel due to settings data an error has occured.", e);
                    }
                }
            }

            // Hands over storage and the final validation. outlookApplication is passed as the
            // object parameter and cast again there.
            this.Initialize(businessLayer, mailsArchivingManagementViewModelList, archiveRootFolder, archiveFolderSelectionDialog, getArchiveFolderFromArchiveByIdCallBack, mailsArchivingAction, outlookApplication);
        }

        /// <summary>
        /// Snapshot of the current children as settings metadata, one entry per child in list
        /// order, with whether each child is active. It returns an empty list when no list is
        /// stored and throws ObjectDisposedException after Dispose. Passing the result to the
        /// settings overload of Initialize recreates the children and restarts those that were
        /// active.
        /// </summary>
        public virtual List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData> GetMailsArchivingSettingsMetaData()
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);

            List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData> result = new List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData>();

            if (this.AutomaticallyMailsArchivingMAPIFoldersInternal != null)
            {
                foreach (MAPIFolderMailAutomaticallyArchivingManagementViewModel item in this.AutomaticallyMailsArchivingMAPIFoldersInternal)
                {
                    // Values are read from each child at call time, so a child that has been
                    // stopped is saved as inactive.
                    MapiFolderAutomaticallyMailsArchivingSettingsMetaData metaData = new MapiFolderAutomaticallyMailsArchivingSettingsMetaData(item.MAPIFolderName,
                                                                                                                                                 item.FullPathToMAPIFolder,
                                                                                                                                                 item.MAPIFolderEntryId,
                                                                                                                                                 item.ArchiveFolderName,
                                                                                                                                                 item.FullPathToArchiveFolder,
                                                                                                                                                 item.DynamicArchivePathToCreateInDestArchiveFolder,
                                                                                                                                                 item.ArchiveFolderId,
                                                                                                                                                 item.IsActive);
                    result.Add(metaData);
                }

            }

            return result;
        }
              
        /// <summary>
        /// Removes a child completely. It stops and disposes the child, calls RemoveReferenceOn for
        /// its folder, takes it out of the list and raises the deactivated event. Errors from the
        /// folder lookup and the reference removal are logged and swallowed, so the list removal
        /// and the event still happen. A null argument and exceptions from Stop, Dispose or the
        /// later steps reach the caller.
        /// </summary>
        protected virtual void DeactivateAutomaticallyMailsArchivingForMapiFolder(MAPIFolderMailAutomaticallyArchivingManagementViewModel viewModelToDeactivate)
        {
            if(viewModelToDeactivate == null)
                throw new ArgumentNullException("viewModelToDeactivate");

            // These values are read before Stop and Dispose because they are needed afterwards:
            // the lookup uses the entry id, the log message uses the name and the event uses the
            // entry id and the archive folder id.
            string mapiFolderName = viewModelToDeactivate.MAPIFolderName;
            string mapiFolderEntryId = viewModelToDeactivate.MAPIFolderEntryId;
            int archiveFolderId = viewModelToDeactivate.ArchiveFolderId;
            viewModelToDeactivate.Stop();
            viewModelToDeactivate.Dispose();
            //delete storage item for autoarchiving 
            Microsoft.Office.Interop.Outlook.MAPIFolder mapiFolder = null;
            try
            {
                // Type.Missing leaves out the optional store id, so Outlook resolves the folder by
                // its entry id alone.
                mapiFolder = this.OutlookApplication.Session.GetFolderFromID(mapiFolderEntryId, Type.Missing);
                if (mapiFolder != null)
                {
                    // This inner try block ensures that a failed reference removal cannot skip the
                    // ReleaseComObject call below.
                    try
                    {
                        MAPIFolderMailsAutoArchivingService.RemoveReferenceOn(mapiFolder);                        
                    }
                    catch(Exception ex)
                    {
                        this.LogError(FormattableStringFactory.Create("While removing an logical reference on {0} mapi folder an error has occured.", mapiFolder.Name), ex);
                    }                    
                    // Releases the runtime callable wrapper obtained from GetFolderFromID, so the
                    // COM folder is not held until garbage collection.
                    ComHelper.Release(mapiFolder);
                }
            }
            catch (Exception e)
            {
                this.LogError(FormattableStringFactory.Create("Deleting storageitem with archiving data of {0} mapi folder an error has occured.", mapiFolderName), e);                                
            }
            // Guarded with Contains. Deactivating a child that is not in the list skips the
            // removal and the notification but still raises the event.
            if (this.AutomaticallyMailsArchivingMAPIFoldersInternal.Contains(viewModelToDeactivate))
            {
                this.AutomaticallyMailsArchivingMAPIFoldersInternal.Remove(viewModelToDeactivate);
                // Remove changes the list in place, which raises no notification on its own, so
                // the public list name is announced here.
                OnPropertyChanged("AutomaticallyMailsArchivingMAPIFolders");
            }
            this.OnMapiFolderAutomaticallyMailsArchivingDeactivated(new AutomaticallyMailsArchivingMapiFolderEventArgs(mapiFolderEntryId, archiveFolderId));
        }       

        /// <summary>
        /// Deactivation is offered for any selected child, active or stopped, so a stopped folder
        /// can still be removed.
        /// </summary>
        protected virtual void CanExecute_DeactivateAutomaticallyMailsArchivingForMapiFolderCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.IsDisposed)
                    e.CanExecute = false;
                else
                    e.CanExecute = this.SelectedAutomaticallyArchivingMapiFolderViewModel != null;
            }
            catch (Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Activation needs no selection. It does need every dependency stored by Initialize, plus
        /// an index server connection reachable through the business layer. Any exception while
        /// checking them counts as cannot execute.
        /// </summary>
        protected virtual void CanExecute_ActivateAutomaticallyMailsArchivingForMapiFolderCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.IsDisposed)
                    e.CanExecute = false;
                else
                {                    
                    bool outlookApplicationHasValue = this.OutlookApplication != null;
                    bool getArchiveFolderFromArchiveByIdCallBackHasValue = this.GetArchiveFolderFromArchiveByIdCallBack != null;
                    bool archiveRootFolderHasValue = this.ArchiveRootFolder != null;
                    bool archiveFolderSelectionDialogHasValue = this.ArchiveFolderSelectionDialog != null;
                    bool mailsArchivingActionHasValue = this.MailsArchivingAction != null;
                    bool businessLayerHasValue = this.BusinessLayer != null;
                    // Each step of the chain is null-checked, so a missing DataBase or
                    // IXConnection gives false instead of throwing.
                    bool isIndexServerAdapterCreated = this.BusinessLayer != null && this.BusinessLayer.DataBase != null && this.BusinessLayer.DataBase.IXConnection != null;

                    e.CanExecute = outlookApplicationHasValue
                                   && getArchiveFolderFromArchiveByIdCallBackHasValue
                                   && archiveRootFolderHasValue
                                   && archiveFolderSelectionDialogHasValue
                                   && mailsArchivingActionHasValue
                                   && businessLayerHasValue
                                   && isIndexServerAdapterCreated;
                }
            }
            catch (Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Start is enabled only for a selected child that is neither disposed nor active. Stop
        /// requires the opposite IsActive value, so the two are never enabled at the same time.
        /// </summary>
        protected virtual void CanExecute_StartMapiFolderAutomaticallyMailsArchivingCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.IsDisposed)
                    e.CanExecute = false;
                else
                {                    
                    e.CanExecute = this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsActive;
                }
            }
            catch (Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Same guard as Start, except that the selected child must be active.
        /// </summary>
        protected virtual void CanExecute_StopMapiFolderAutomaticallyMailsArchivingCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.IsDisposed)
                    e.CanExecute = false;
                else
                {
                    e.CanExecute = this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsActive;
                }
            }
            catch (Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Reloading is allowed only for an active child, matching the guard in its Executed
        /// handler.
        /// </summary>
        protected virtual void CanExecute_ReloadLogEntriesOfArchivingProcessCommandCommand(object source, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.IsDisposed)
                    e.CanExecute = false;
                else
                {
                    e.CanExecute = this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsActive;
                }
            }
            catch (Exception)
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Shows the assignment dialog. After the user confirms, it first resolves a conflict with
        /// an existing child for the same folder, then a conflict with a different destination
        /// already recorded on the folder. Declining either question cancels the activation. Only
        /// after that is a reference added to the folder and a new child created, placed at the top
        /// of the list, started and announced. Any exception is logged and reported as an
        /// activation failure.
        /// </summary>
        protected virtual void ActivateAutomaticallyMailsArchivingForMapiFolderCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!this.IsDisposed)
                {
                    // The dialog's control receives the same Outlook application, root folder,
                    // browser, converter and business layer held here, so its choices refer to the
                    // same archive.
                    MAPIFolderToArchiveFolderAssignmentDialog mapiFolderToArchiveFolderAssignmentDialog = new MAPIFolderToArchiveFolderAssignmentDialog();
                    mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.OutlookApplication = this.OutlookApplication;
                    mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.ArchiveRootFolder = this.ArchiveRootFolder;
                    mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.ArchiveBrowserDialog = this.ArchiveFolderSelectionDialog;
                    mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.ArchiveFolderToPathConverter = this.ArchiveFolderToPathConverter;
                    mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.BusinessLayer = this.BusinessLayer;
                    //register window state of dialog window -> this will restore the window state as it was besfore        
                    if (this.BusinessLayer.WindowStateManager != null && this.BusinessLayer.WindowStateManager.IsInitialized)
                        this.BusinessLayer.WindowStateManager.Register(mapiFolderToArchiveFolderAssignmentDialog);
                    // The owner is set through the interop window service so that the modal dialog
                    // belongs to the host window.
                    CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(mapiFolderToArchiveFolderAssignmentDialog);
                    // ShowDialog returns a nullable bool. Only an explicit true, meaning
                    // confirmed, continues; cancelling or closing the dialog changes nothing.
                    if (mapiFolderToArchiveFolderAssignmentDialog.ShowDialog() == true)
                    {
                        // Core is the underlying Outlook MAPIFolder of the folder chosen in the
                        // dialog. Its EntryID is compared with the existing children below.
                        Microsoft.Office.Interop.Outlook.MAPIFolder mapiFolder = mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.SelectedMAPIFolder.Core;
                        FWFolder destinationArchiveFolder = mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.DestinationArchiveFolderForMailsToArchive;
                        string dynamicArchivePathPart = mapiFolderToArchiveFolderAssignmentDialog.MapiFolderToArchiveFolderAssignmentControl.DynamicArchivePathPart;

                        // Only one child per folder is kept, the same uniqueness rule that
                        // Initialize enforces.
                        MAPIFolderMailAutomaticallyArchivingManagementViewModel foundMapiFolderAutomaticallyMailsArchivingManagementViewModel = null;
                        if (this.AutomaticallyMailsArchivingMAPIFoldersInternal == null)
                            this.AutomaticallyMailsArchivingMAPIFoldersInternal = new List<MAPIFolderMailAutomaticallyArchivingManagementViewModel>();
                        //look if mapi folder already exists
                        foreach (MAPIFolderMailAutomaticallyArchivingManagementViewModel item in this.AutomaticallyMailsArchivingMAPIFoldersInternal)
                        {
                            // Null items are skipped, and the search stops at the first child with
                            // the same entry id.
                            if (item != null && item.MAPIFolderEntryId == mapiFolder.EntryID)
                            {
                                foundMapiFolderAutomaticallyMailsArchivingManagementViewModel = item;
                                break;
                            }
                        }
                        //if so, ask if it should be removed
                        if (foundMapiFolderAutomaticallyMailsArchivingManagementViewModel != null)
                        {
                            // The message names the archive folder of the existing assignment, so
                            // the user can see what would be replaced.
                            string message = string.Format(StaticData.Messages.AssignmentAlreadyExists_Message_SameUser, foundMapiFolderAutomaticallyMailsArchivingManagementViewModel.ArchiveFolderName);
                            if (CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                                                                    StaticData.Messages.AssignmentAlreadyExists_Title,
                                                                                                    StaticData.Messages.AssignmentAlreadyExists_Header,
                                                                                                    message,
                                                                                                    MessageBoxImage.Question,
                                                                                                    MessageBoxButton.YesNo) == true)
                            {
                                //remove from list
                                try
                                {
                                    // Replacing the assignment means fully deactivating the old
                                    // child first. If that throws, the error is shown and
                                    // activation ends before anything new is created.
                                    this.DeactivateAutomaticallyMailsArchivingForMapiFolder(foundMapiFolderAutomaticallyMailsArchivingManagementViewModel);
                                }
                                catch (Exception ex)
                                {
                                    this.LogError("While removing mapi folder from mapi folders list for which automatically mails archiving have to be done an error has occured.", ex);
                                    CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                                                                         StaticData.Messages.DeactivationFailed,
                                                                                                         StaticData.Messages.DeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed,
                                                                                                         StaticData.Messages.WhileDeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured,
                                                                                                         MessageBoxImage.Error);
                                    return;
                                }
                            }
                            else
                            {
                                //just return , user wants to cancel
                                return;
                            }
                        }
                        //add a storage item with the information stored for mapi folder autoarchiving                        
                        string storedDestinationFolderGuid = MAPIFolderMailsAutoArchivingService.GetPropertyValueFromStorageItemOf(mapiFolder, "Destination archive folder guid");
                        // Only a non-empty stored guid that differs from the chosen destination
                        // triggers the question about another user's assignment. A missing or
                        // empty value, or the same guid, continues without asking.
                        if (!String.IsNullOrEmpty(storedDestinationFolderGuid) && storedDestinationFolderGuid != destinationArchiveFolder.Guid)
                        {                            
                            // The message names the Outlook folder whose stored assignment would
                            // be overwritten.
                            string message = string.Format(StaticData.Messages.AssignmentAlreadyExists_Message_OtherUser,mapiFolder.Name);
                            if (CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                                                                    StaticData.Messages.AssignmentAlreadyExists_Title,
                                                                                                    StaticData.Messages.AssignmentAlreadyExists_Header,
                                                                                                    message,
                                                                                                    MessageBoxImage.Question,
                                                                                                    MessageBoxButton.YesNo) == true)
                            {
                                // After confirmation, the folder's storage item is overwritten
                                // with the new destination's guid, name, archive name and index
                                // server URL. These are the same keys under which the stored guid
                                // was read above.
                                MAPIFolderMailsAutoArchivingService.SetPropertyValueInStorageItemOf(mapiFolder, "Destination archive folder guid", destinationArchiveFolder.Guid, true);
                                MAPIFolderMailsAutoArchivingService.SetPropertyValueInStorageItemOf(mapiFolder, "Destination archive folder name", destinationArchiveFolder.Name, true);
                                MAPIFolderMailsAutoArchivingService.SetPropertyValueInStorageItemOf(mapiFolder, "Archivename", destinationArchiveFolder.Conn.ArcName, true);
                                MAPIFolderMailsAutoArchivingService.SetPropertyValueInStorageItemOf(mapiFolder, "Ix Server Url", destinationArchiveFolder.Conn.IxUrl, true);
                            }
                            else
                                return;
                        }
                        //create a reference on the mapifolder. the reference will be removed if mapi folder is no more used for automatically mails archiving
                        MAPIFolderMailsAutoArchivingService.AddReferenceOn(mapiFolder);
                        //create the view model and add mapi folder to list
                        MAPIFolderMailAutomaticallyArchivingManagementViewModel viewModel = new MAPIFolderMailAutomaticallyArchivingManagementViewModel(mapiFolder,
                                                                                                                                                         destinationArchiveFolder,
                                                                                                                                                         dynamicArchivePathPart,
                                                                                                                                                         this.GetArchiveFolderFromArchiveByIdCallBack,
                                                                                                                                                         (Action<Microsoft.Office.Interop.Outlook.MAPIFolder, Microsoft.Office.Interop.Outlook.MailItem, FWFolder, string>)this.MailsArchivingAction,
                                                                                                                                                         this.OutlookApplication,
                                                                                                                                                         this.BusinessLayer);
                        // The converter is copied so the new child can show archive folder paths
                        // the same way as the restored children.
                        viewModel.ArchiveFolderToPathConverter = this.ArchiveFolderToPathConverter;
                        // Inserted at index 0 so the newest assignment appears first. The child is
                        // in the list before its Start runs.
                        this.AutomaticallyMailsArchivingMAPIFoldersInternal.Insert(0, viewModel);
                        //start the service
                        viewModel.Start();
                        // Insert changed the list in place, so the public list name is announced
                        // to refresh bindings.
                        OnPropertyChanged("AutomaticallyMailsArchivingMAPIFolders");
                        // The event carries the folder's entry id and the destination archive
                        // folder id, the same pair used by the other events.
                        OnMapiFolderAutomaticallyMailsArchivingActivated(new AutomaticallyMailsArchivingMapiFolderEventArgs(mapiFolder.EntryID, destinationArchiveFolder.Id));
                    }
                }
            }
            catch (Exception ex)
            {
                // One catch covers the whole flow, including dialog setup, storage item access and
                // Start. The error is logged and the user sees a generic activation failure
                // message.
                this.LogError("While defining a new mapi folder for automatically mails archiving an error has occured.", ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                                                     StaticData.Messages.ActivationFailed,
                                                                                     StaticData.Messages.ActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed,
                                                                                     StaticData.Messages.WhileActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured,
                                                                                     MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// Acts on the current selection. A null selection makes the deactivation method throw
        /// ArgumentNullException, which is logged and shown as a deactivation failure.
        /// </summary>
        protected virtual void DeactivateAutomaticallyMailsArchivingForMapiFolderCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!this.IsDisposed)
                    this.DeactivateAutomaticallyMailsArchivingForMapiFolder(this.SelectedAutomaticallyArchivingMapiFolderViewModel);
            }
            catch (Exception ex)
            {
                this.LogError("While removing mapi folder from mapi folders list for which automatically mails archiving have to be done an error has occured.", ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                                                     StaticData.Messages.DeactivationFailed,
                                                                                     StaticData.Messages.DeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed,
                                                                                     StaticData.Messages.WhileDeActivatingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured,
                                                                                     MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Repeats the CanExecute guard because the handler can run when the state has changed
        /// since CanExecute was last evaluated. If the guard fails, nothing happens and no event is
        /// raised.
        /// </summary>
        protected virtual void StartMapiFolderAutomaticallyMailsArchivingCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!this.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsActive)
                {
                    // Start runs before the event, so subscribers are told only about a start that
                    // succeeded.
                    this.SelectedAutomaticallyArchivingMapiFolderViewModel.Start();
                    this.OnMapiFolderAutomaticallyMailsArchivingStarted(new AutomaticallyMailsArchivingMapiFolderEventArgs(this.SelectedAutomaticallyArchivingMapiFolderViewModel.MAPIFolderEntryId, this.SelectedAutomaticallyArchivingMapiFolderViewModel.ArchiveFolderId));
                }
            }
            catch (Exception ex)
            {
                // The folder name for the log is read only from a selection that is present and
                // not disposed, otherwise it is empty, so building the message cannot fail on a
                // disposed child.
                string currentMapiFolderName = !this.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed ? this.SelectedAutomaticallyArchivingMapiFolderViewModel.MAPIFolderName : string.Empty;
                this.LogError(FormattableStringFactory.Create("While starting automatically archiving of mails for mapi folder {0} an error has occured.", currentMapiFolderName), ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                                     StaticData.Messages.StartingFailed,
                                                                     StaticData.Messages.StartingAutomaticallyMailsArchivingForSelectedOutlookFolderFailed,
                                                                     StaticData.Messages.WhileStartingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured,
                                                                     MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same pattern as Start: the guard is repeated, and the stopped event follows only a
        /// successful Stop.
        /// </summary>
        protected virtual void StopMapiFolderAutomaticallyMailsArchivingCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!this.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsActive)
                {
                    this.SelectedAutomaticallyArchivingMapiFolderViewModel.Stop();
                    this.OnMapiFolderAutomaticallyMailsArchivingStopped(new AutomaticallyMailsArchivingMapiFolderEventArgs(this.SelectedAutomaticallyArchivingMapiFolderViewModel.MAPIFolderEntryId, this.SelectedAutomaticallyArchivingMapiFolderViewModel.ArchiveFolderId));
                }
            }
            catch (Exception ex)
            {
                // Same defensive name lookup as in the Start handler.
                string currentMapiFolderName = !this.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed ? this.SelectedAutomaticallyArchivingMapiFolderViewModel.MAPIFolderName : string.Empty;
                this.LogError(FormattableStringFactory.Create("While stopping automatically archiving of mails for mapi folder {0} an error has occured.", currentMapiFolderName), ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null,
                                                                     StaticData.Messages.StoppingFailed,
                                                                     StaticData.Messages.StopOfAutomaticallyMailsArchivingForSelectedOutlookFolderFailed,
                                                                     StaticData.Messages.WhileStoppingAutomaticallyMailsArchivingForSelectedOutlookFolderAnErrorHasOccured,
                                                                     MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Repeats the Reload guard. Unlike Start and Stop, failures here are only logged and no
        /// message box is shown.
        /// </summary>
        protected virtual void ReloadLogEntriesOfArchivingProcessCommandCommand_Executed(object source, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!this.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsActive)
                {
                    this.SelectedAutomaticallyArchivingMapiFolderViewModel.ReloadLogEntries();                    
                }
            }
            catch (Exception ex)
            {
                string currentMapiFolderName = !this.IsDisposed && this.SelectedAutomaticallyArchivingMapiFolderViewModel != null && !this.SelectedAutomaticallyArchivingMapiFolderViewModel.IsDisposed ? this.SelectedAutomaticallyArchivingMapiFolderViewModel.MAPIFolderName : string.Empty;
                this.LogError(FormattableStringFactory.Create("While realoding list of log entries for mapi folder {0} an error has occured.", currentMapiFolderName), ex);
            }
        }

        /// <summary>
        /// Raises the event synchronously on the calling thread with this instance as sender. The
        /// null check skips raising it when there are no subscribers.
        /// </summary>
        protected virtual void OnMapiFolderAutomaticallyMailsArchivingActivated(AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            if (this.MapiFolderAutomaticallyMailsArchivingActivated != null)
                this.MapiFolderAutomaticallyMailsArchivingActivated(this, e);
        }

        /// <summary>
        /// Same pattern as the activated event. It is called only from
        /// DeactivateAutomaticallyMailsArchivingForMapiFolder.
        /// </summary>
        protected virtual void OnMapiFolderAutomaticallyMailsArchivingDeactivated(AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            if (this.MapiFolderAutomaticallyMailsArchivingDeactivated != null)
                this.MapiFolderAutomaticallyMailsArchivingDeactivated(this, e);
        }

        /// <summary>
        /// Same pattern. It is called only after a successful Start from the command handler.
        /// </summary>
        protected virtual void OnMapiFolderAutomaticallyMailsArchivingStarted(AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            if (this.MapiFolderAutomaticallyMailsArchivingStarted != null)
                this.MapiFolderAutomaticallyMailsArchivingStarted(this, e);
        }

        /// <summary>
        /// Same pattern. It is called only after a successful Stop from the command handler.
        /// </summary>
        protected virtual void OnMapiFolderAutomaticallyMailsArchivingStopped(AutomaticallyMailsArchivingMapiFolderEventArgs e)
        {
            if (this.MapiFolderAutomaticallyMailsArchivingStopped != null)
                this.MapiFolderAutomaticallyMailsArchivingStopped(this, e);
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is given. The setters
        /// in this class always pass explicit names, including the public list name for the
        /// internal property.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertName = "")
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertName));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="isDisposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Cleanup runs only once, and only for explicit disposal. IsDisposed is set in every
            // case, so all guarded members treat the instance as disposed afterwards.
            if (isDisposing && !this.IsDisposed)
            {

                if (this.AutomaticallyMailsArchivingMAPIFoldersInternal != null)
                {
                    // Each child is disposed inside its own try block, so one failing child does
                    // not stop the others from being disposed.
                    foreach (MAPIFolderMailAutomaticallyArchivingManagementViewModel item in this.AutomaticallyMailsArchivingMAPIFoldersInternal)
                    {
                        try
                        {
                            if (item != null)
                                item.Dispose();
                        }
                        catch
                        {
                            // dispose must nerver throw
                        }
                    }
                }             
                // Clearing the references releases the Outlook application, the callbacks and the
                // dialog. Setting the list to null also raises change notifications, so bound
                // views switch to an empty list.
                this.ArchiveFolderToPathConverter = null;
                this.ArchiveRootFolder = null;
                this.ArchiveFolderSelectionDialog = null;
                this.AutomaticallyMailsArchivingMAPIFoldersInternal = null;                
                this.GetArchiveFolderFromArchiveByIdCallBack = null;
                this.MailsArchivingAction = null;                
                this.OutlookApplication = null;
                // Clearing the cache means a later read of CommandBindings builds new bindings.
                // Their handlers then see IsDisposed and do nothing.
                this._commandBindings = null;
            }
            // set as disposed
            this.IsDisposed = true;
        }
     
        #endregion        
    }
}
