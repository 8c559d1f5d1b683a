/*
 * Adds files and directories from the local file system to an archive folder. The input is either
 * a tuple of business layer, target folder and entries, described in the code as the drag-and-drop
 * case, or the current selection, in which case the user picks entries in a modal
 * FileSystemBrowserWindow. When the selected target is a document, the folder selected in the
 * archive tree is used instead, through GetSelectedFolderInTreeView. InternalExecute refreshes the
 * target and checks the AddArchiveEntry right again, converts the entries into tasks, runs them in
 * a modal TaskExecutionMangementWindow and raises LoadedDataIntoArchive with the archive entries
 * created. Each path ends in OnExecuted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

using System.Windows;
using System.Windows.Media;
using System.IO;
using System.Windows.Controls;

using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Extensions;

using Obsalin.NETClient.Common.IndexServerFW.Content;

using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Functions.Attributes;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces;

using Obsalin.NETClient.Controls.Windows;

using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.Controls.Common.Commands;

using Obsalin.NETClient.StaticData;

using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;

using System.Runtime.InteropServices;
using System.Windows.Threading;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Manager;
using System.Globalization;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    [Function("Load file system entries into archive", true)]
    public class LoadFileSystemEntriesIntoArchiveFunction : Function
    {
        #region C'Tors

        public LoadFileSystemEntriesIntoArchiveFunction()
        {
            // AddArchiveEntry is also the right both InternalCanExecute and InternalExecute check
            // against the destination folder.
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.AddArchiveEntry;

            Name = Messages.AddFileOrDirectory;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ArchiveManagementCommands.AddFileSystemEntriesToArche;
        }

        #endregion

        #region Static

        public static readonly Guid FUNCTION_GUID = new Guid("DB96A9A7-2E08-4647-B9E2-EB4A2585C118");

        #endregion

        #region Properties

        /// <summary>
        /// Raised apart from Executed and only when at least one task produced an archive entry;
        /// its data is the list of created FWSord objects.
        /// </summary>
        public event EventHandler<FunctionEventArgs> LoadedDataIntoArchive;

        public override ImageSource Icon
        {
            get
            {
                // The image is assigned through the Icon setter on the first read and returned
                // from the icon field afterwards.
                if (icon == null)
                {
                    Icon = StaticData.Images.AddFilesystementryToArchive16;
                }
                return icon;
            }
        }

        #endregion

        #region Methods

        #region Internal Methods

        protected override bool InternalCanExecute(object args)
        {
            bool result = false;

            // args may be a provider or the tuple; each as-cast yields null for any other type.
            IFunctionExecutionDataProvider functionArgsGenerator = args as IFunctionExecutionDataProvider;
            IBusinessLayer businessLayerFromSortingFileBrowser = null;
            FWSord destinationFolderFromSortingFileBrowser = null;

            Tuple<IBusinessLayer, FWSord, IEnumerable<FileSystemEntryViewModel>> loadFileSystemEntriesArgsTuple = args as Tuple<IBusinessLayer, FWSord, IEnumerable<FileSystemEntryViewModel>>;
            // In the tuple path, business layer and folder are taken as given, and the archive
            // tree fallback is not used; the entries in Item3 are not examined here.
            if (loadFileSystemEntriesArgsTuple != null)
            {
                businessLayerFromSortingFileBrowser = loadFileSystemEntriesArgsTuple.Item1;
                destinationFolderFromSortingFileBrowser = loadFileSystemEntriesArgsTuple.Item2;
            }
            else
            {
                if (functionArgsGenerator == null)
                {
                    // With no provider passed in args, this function's own
                    // FunctionExecutionDataProvider is used.
                    functionArgsGenerator = this.FunctionExecutionDataProvider;
                }
                if (functionArgsGenerator != null)
                {
                    businessLayerFromSortingFileBrowser = functionArgsGenerator.BusinessLayer;
                    // Exactly one selected entry is required here; with several selected, the
                    // target stays null and the command is disabled.
                    if  (   (functionArgsGenerator.SelectedArchiveEntriesProvider != null)
                        &&   (functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords() != null)
                        &&   (functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords().Count == 1)  )
                    {
                        destinationFolderFromSortingFileBrowser = functionArgsGenerator.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
                        // Check if an archive element has been selected and not an archive folder to get the archive folder or 
                        // nothing, if no archive folder has been selected in the ArchiveTree!
                        if ((destinationFolderFromSortingFileBrowser != null) && (destinationFolderFromSortingFileBrowser.IsDocument()))
                        {
                            // Yields null when no archive folder can be found in the tree, which
                            // disables the command.
                            destinationFolderFromSortingFileBrowser = GetSelectedFolderInTreeView(functionArgsGenerator);
                        }
                    }
                }
            }
            // Archive folder must have been selected or Sorting-FileBrowser must have been choosen!
            bool haveArchiveFolderToLoadDataIn = ((destinationFolderFromSortingFileBrowser != null) && !destinationFolderFromSortingFileBrowser.IsDocument());
            bool haveBusinessLayer = (businessLayerFromSortingFileBrowser != null);
            // A business layer whose database has no IX connection also disables the command.
            bool haveIXConnection = ((businessLayerFromSortingFileBrowser != null) && (businessLayerFromSortingFileBrowser.DataBase != null) && (businessLayerFromSortingFileBrowser.DataBase.IXConnection != null));
            // The right is checked only when a folder target exists, so
            // HasUserRightToExecuteFunctionFor is never asked about a missing or document target.
            bool haveUserRight = ((haveArchiveFolderToLoadDataIn) && (businessLayerFromSortingFileBrowser != null) && (businessLayerFromSortingFileBrowser.UserRightServices != null) && businessLayerFromSortingFileBrowser.UserRightServices.HasUserRightToExecuteFunctionFor(destinationFolderFromSortingFileBrowser, Obsalin.NETClient.Common.Helpers.Functions.AddArchiveEntry));
            // The deleted flag is read only when a folder target exists, so Core is not read on
            // null.
            bool containsSelecetdArchiveEntriesDeletedArchiveEntry = (haveArchiveFolderToLoadDataIn && (destinationFolderFromSortingFileBrowser.Core.deleted));

            // Example: a non-deleted folder with a connected business layer but without the
            // AddArchiveEntry right still gives false.
            if (haveArchiveFolderToLoadDataIn && haveBusinessLayer && haveIXConnection && haveUserRight && !containsSelecetdArchiveEntriesDeletedArchiveEntry)
            {
                result = true;
            }

            return result;
        }

        protected override void InternalExecute(object args)
        {
            // The resolved provider is used only when args is not the tuple.
            IFunctionExecutionDataProvider functionExecutionData = GetFunctionExecutionDataProvider(args);

            IBusinessLayer businessLayer = null;
            FWSord destinationFolderForFileSystemEntries = null;
            string destinationFolderNameForFileSystemEntries = string.Empty; 
            // Starts as an empty list; it is replaced by the tuple's Item3 or by the entries
            // chosen in the browser window.
            IEnumerable<FileSystemEntryViewModel> fileSystemEntriesToLoadIntoArchive = new List<FileSystemEntryViewModel>();
            
            // If this function has been called by drag-and-dropping!
            Tuple<IBusinessLayer, FWSord, IEnumerable<FileSystemEntryViewModel>> loadFileSystemEntriesArgs = args as Tuple<IBusinessLayer, FWSord, IEnumerable<FileSystemEntryViewModel>>;
            try
            {
                if (loadFileSystemEntriesArgs != null)
                {
                    businessLayer = loadFileSystemEntriesArgs.Item1;
                    destinationFolderForFileSystemEntries = loadFileSystemEntriesArgs.Item2;
                    if  (destinationFolderForFileSystemEntries != null)
                    {
                        // The folder name is kept separately because the rights message and the
                        // outer error log both use it.
                        destinationFolderNameForFileSystemEntries = destinationFolderForFileSystemEntries.Name;
                    }
                }
                else
                {
                    if (functionExecutionData != null)
                    {
                        businessLayer = functionExecutionData.BusinessLayer;
                        if  (   (functionExecutionData.SelectedArchiveEntriesProvider != null)
                            &&  (functionExecutionData.SelectedArchiveEntriesProvider.GetSelectedSords() != null)
                            &&  functionExecutionData.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0)
                        {
                            // Unlike InternalCanExecute, any non-empty selection is accepted here
                            // and its first entry is taken.
                            destinationFolderForFileSystemEntries = functionExecutionData.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
                            // Check if an archive element has been selected and not an archive folder to get the archive folder or 
                            // nothing, if no archive folder has been selected in the ArchiveTree!
                            if ((destinationFolderForFileSystemEntries != null) && (destinationFolderForFileSystemEntries.IsDocument()))
                            {
                                destinationFolderForFileSystemEntries = GetSelectedFolderInTreeView(functionExecutionData);
                            }
                        }
                    }

                    if (destinationFolderForFileSystemEntries != null)
                    {
                        destinationFolderNameForFileSystemEntries = destinationFolderForFileSystemEntries.Name;
                    }
                }

                // Archive folder must have been selected
                bool haveArchiveFolderToLoadDataIn = ((destinationFolderForFileSystemEntries != null) && (!destinationFolderForFileSystemEntries.IsDocument()));
                // With no folder target, an info message is shown and Executed is raised without
                // data; nothing is loaded.
                if(!haveArchiveFolderToLoadDataIn)
                {
                    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.AddingDocumentsAndFoldersNotPossible, Obsalin.NETClient.StaticData.Messages.SelectedFileSystemEntriesCanNotBeArchivedNoDestinationFolderWasSelected, MessageBoxImage.Information, false);
                    OnExecuted(new FunctionEventArgs(this));
                    return;
                }

                // Now refresh the selected archive folder in order to get a folder that has been verified if user rights to get executed on the selected folder
                destinationFolderForFileSystemEntries.Refresh();

                // Check if user can load data into destination folder!        
                if (!businessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(destinationFolderForFileSystemEntries, Obsalin.NETClient.Common.Helpers.Functions.AddArchiveEntry))
                {
                    // The message shows the folder name captured before the refresh.
                    string errorMessage = string.Format(Obsalin.NETClient.StaticData.Messages.YouHaveNoRightsToAddToTheSelectedArchiveFolderDocumentsAndFolders, destinationFolderNameForFileSystemEntries);
                    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.AddingDocumentsAndFoldersNotPossible, errorMessage, MessageBoxImage.Information, false);
                    OnExecuted(new FunctionEventArgs(this));
                    return;
                }

                // The rest of the work, including both modal windows, is passed as an action to
                // DispatcherHelper.CheckInvokeOnUI at Background priority; exceptions inside it
                // are handled by the action's own catch, not by the outer one.
                DispatcherHelper.CheckInvokeOnUI(DispatcherPriority.Background, new Action(() =>
                {
                    try
                    {
                        if (loadFileSystemEntriesArgs != null)
                        {
                            // Entries from the tuple are used directly, without showing the
                            // browser window.
                            fileSystemEntriesToLoadIntoArchive = loadFileSystemEntriesArgs.Item3;
                        }
                        else
                        {
                            // Create an instance of new FileBrowserWindow
                            FileSystemBrowserWindow fsExplorerWindow = new FileSystemBrowserWindow() { 
                                BusinessLayer = businessLayer
                            };

                            // The header names the destination folder so the user sees where
                            // entries will go.
                            fsExplorerWindow.Header = string.Format(Obsalin.NETClient.StaticData.Messages.LoadFileSystemEntriesIntoFolder, destinationFolderForFileSystemEntries.Name);

                            // The browser window is registered only when a window state manager
                            // exists and is initialized.
                            if ((businessLayer.WindowStateManager != null) && (businessLayer.WindowStateManager.IsInitialized))
                            {
                                businessLayer.WindowStateManager.Register(fsExplorerWindow);
                            }

                            // Set our viewmodel in order to create a model for further usage of this view
                            fsExplorerWindow.FileSystemExplorerCtrl.FileSystemExplorerViewModel = new FileSystemExplorerViewModel(businessLayer)
                            {
                                TypeFilterMode = Obsalin.NETClient.Common.Helpers.TypeFilterModes.DirectoriesAndFiles
                            };

                            // We must set our owner in order to see the new window
                            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(fsExplorerWindow);
                            // ShowDialog blocks until the window closes, so the dialog result and
                            // the selection can be read right after it.
                            fsExplorerWindow.ShowDialog();

                            // If our window returns a DialogResult.Ok
                            bool dlgRes = fsExplorerWindow.DialogResult.GetValueOrDefault(false);
                            // A null DialogResult counts as false, so closing the window without
                            // confirming is treated as cancel and Executed is raised without data.
                            if (!dlgRes) { OnExecuted(new FunctionEventArgs(this)); return; }

                            fileSystemEntriesToLoadIntoArchive = fsExplorerWindow.FileSystemExplorerCtrl.FileSystemExplorerViewModel.SelectedEntries;
                        }

                        // A null entry collection skips conversion but still ends in Executed with
                        // the destination folder.
                        if (fileSystemEntriesToLoadIntoArchive != null)
                        {
                            // Create a converter that enables us to load file system entries into the selected archive folder
                            FileSystemEntryViewModelToAddFileSystemEntryTaskConverter converter = new FileSystemEntryViewModelToAddFileSystemEntryTaskConverter(businessLayer, destinationFolderForFileSystemEntries.Id);
                            // The converter gets the destination Id, so each task it builds
                            // targets that folder; if it returns anything other than an
                            // ObservableCollection of ITask, the as-cast gives null and no tasks
                            // run.
                            ObservableCollection<ITask> taskCollection = converter.Convert(fileSystemEntriesToLoadIntoArchive, default(Type), default(object), CultureInfo.CurrentCulture) as ObservableCollection<ITask>;

                            // An empty task collection opens no task window and raises no
                            // LoadedDataIntoArchive.
                            if ((taskCollection != null) && (taskCollection.Count > 0))
                            {
                                TaskExecutionMangementWindow taskWindow = new TaskExecutionMangementWindow()
                                {
                                    BusinessLayer = businessLayer
                                };

                                // The task manager is set before Start, and Start is called before
                                // ShowDialog; ShowDialog blocks until the window closes, so the
                                // task states are read afterwards.
                                taskWindow.PART_TaskExecutionManagementControl.TaskManager = new TasksExecutionManager(taskCollection, businessLayer);
                                taskWindow.Start();

                                // Set owner of child window
                                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskWindow);
                                taskWindow.ShowDialog();

                                List<FWSord> loadedFilesAndDirectories = new List<FWSord>();

                                foreach (ITask task in taskCollection)
                                {
                                    // Only tasks in SuccessfullyExecuted whose result is an FWSord
                                    // are collected. Example: of three tasks, one failed and two
                                    // succeeded with FWSord results, so the list holds two
                                    // entries.
                                    if((task.ExecutionState == ExecutionState.SuccessfullyExecuted) && (task.ExecutionResult is FWSord))
                                    {
                                        loadedFilesAndDirectories.Add(task.ExecutionResult as FWSord);
                                    }
                                }

                                // LoadedDataIntoArchive is raised only when at least one entry was
                                // created.
                                if(!loadedFilesAndDirectories.IsNullOrEmpty())
                                {
                                    OnDataLoadedIntoArchive(new FunctionEventArgs(this, loadedFilesAndDirectories));
                                }
                            }
                        }

                        // On success, Executed carries the destination folder, even when no
                        // entries were chosen or no task succeeded.
                        OnExecuted(new FunctionEventArgs(this, destinationFolderForFileSystemEntries));
                    }
                    catch (Exception ex)
                    {
                        // Failures inside the action are logged, reported through Executed with
                        // the exception and shown in an error message box.
                        this.LogError("While loading file system entries into archive an error has occured.", ex);
                        OnExecuted(new FunctionEventArgs(this, ex));
                        string detailedErrorMessage = string.Format(Messages.AddingFilesFolderToArchiveFailedBecauseOfFollowingFailure, ex.Message);
                        CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.AddingFilesFolderFailed, detailedErrorMessage, MessageBoxImage.Error, false);
                    }
                }));
            }
            catch (Exception ex)
            {
                // Failures before the action, such as during the refresh or the rights check, are
                // logged with the folder name and end in Executed without data and without a
                // message box.
                this.LogError(System.Runtime.CompilerServices.FormattableStringFactory.Create("Loading selected archive entries into {0} archive folder failed.", destinationFolderNameForFileSystemEntries), ex);
                OnExecuted(new FunctionEventArgs(this));
            }
        }

        /// <summary>
        /// Returns the folder selected in the archive tree, or null when there is no IX connection,
        /// the provider's items are not from the Archiv section or no tree view model exists.
        /// </summary>
        protected virtual FWSord GetSelectedFolderInTreeView(IFunctionExecutionDataProvider functionExecutionDataProvider)
        {
            FWSord resultSord = null;
            bool haveArchiveEntries = ( (functionExecutionDataProvider != null) 
                                        && (functionExecutionDataProvider.DataBaseLayer != null) 
                                        && (functionExecutionDataProvider.DataBaseLayer.IXConnection != null));

            bool isArchiveTreeViewShowed = ((functionExecutionDataProvider != null) 
                                            && (functionExecutionDataProvider.SelectedArchiveEntriesProvider != null)
                                            && (functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection == ApplicationSections.Archiv));

            bool haveArchiveTreeViewModel = ((functionExecutionDataProvider != null) 
                                            && (functionExecutionDataProvider.ArchiveTreeViewModel != null));

            if (haveArchiveEntries && isArchiveTreeViewShowed && haveArchiveTreeViewModel)
            {
                // Any exception while reading the selected folder is swallowed, so the method
                // returns null.
                try
                {
                    ArchiveEntryFolderViewModel selectedFolder = functionExecutionDataProvider.ArchiveTreeViewModel.SelectedArchiveFolder;
                    if (selectedFolder != null)
                    {
                        // The Core of the selected folder view model is the archive entry
                        // returned.
                        resultSord = selectedFolder.Core;
                    }
                }
                catch
                {
                }
            }
            return resultSord;
        }

        protected virtual void OnDataLoadedIntoArchive(FunctionEventArgs e)
        {
            // Raised only when handlers are attached.
            if (LoadedDataIntoArchive != null)
            {
                LoadedDataIntoArchive(this, e);
            }
        }

        #region IDispose

        protected override void Dispose(bool isDisposing)
        {
            // Only the flag is set; this function holds no window or subscription that would need
            // releasing.
            IsDisposed = true;
        }

        #endregion IDispose

        #endregion Internal Methods

        #endregion Methods
    }
}
