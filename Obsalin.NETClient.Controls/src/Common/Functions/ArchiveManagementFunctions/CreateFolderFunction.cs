/*
 * Creates a subfolder in the archive. The parent is the single selected entry when it is a folder,
 * or the folder selected in the archive tree when the entry is a document. InternalCanExecute
 * requires a connected database, a business layer, the CreateFolder right on that parent and a
 * parent that is not deleted. InternalExecute creates an empty folder with the default structure
 * mask and lets the user fill in its index data in a modal dialog. It then checks the result in
 * and raises Executed with the new folder and its path, while cancelling the dialog ends without
 * raising Executed.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    public class CreateFolderFunction : Function
    {
        #region Private and protected fields ...
       
        /// <summary>
        /// Identity of the create-folder function; the constructor assigns it to GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("5CFFD33E-7D4E-4833-AFDE-031466527150");
        #endregion

        #region Constructors ...

        public CreateFolderFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.CreateFolder;
            Name = Obsalin.NETClient.StaticData.Messages.NewFolder;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ArchiveManagementCommands.AddNewFolder;
        }

        #endregion

        #region Properties ...

        public override ImageSource Icon
        {
            get
            {
                if (icon == null)
                {
                    Icon = StaticData.Images.Neu16;
                }

                return icon;
            }
        }

        #endregion

        #region Methods ...

        /// <summary>
        /// Exactly one entry must be selected; with two or more, both selection flags are false, no
        /// parent is found and the result is false. Example: one document selected in the Archive
        /// section while a folder is chosen in the tree makes that folder the parent, and the
        /// result then depends on the right and deletion checks for it.
        /// </summary>
        protected override Boolean InternalCanExecute(Object args)
        {
            Boolean retVal = false;

            IFunctionExecutionDataProvider funcExeProvider = this.GetFunctionExecutionDataProvider(args);
            FWSord parentArchiveFolderForNewFolder = null;

            if (funcExeProvider == null)
            {
                funcExeProvider = this.FunctionExecutionDataProvider;
            }

            Boolean atLezastOneArchiveEntryIsSelectedAndIsAndFolder = funcExeProvider != null && funcExeProvider.SelectedArchiveEntriesProvider != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count == 1 && !funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].IsDocument();
            Boolean atLezastOneArchiveEntryIsSelectedAndIsAndDocument = funcExeProvider != null && funcExeProvider.SelectedArchiveEntriesProvider != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count == 1 && funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0].IsDocument();
            Boolean isDataBaseLayerAvailable = funcExeProvider != null && funcExeProvider.BusinessLayer != null;
            Boolean isDataBaseConnected = funcExeProvider != null && funcExeProvider.DataBaseLayer != null && funcExeProvider.DataBaseLayer.IXConnection != null;

            if (atLezastOneArchiveEntryIsSelectedAndIsAndFolder)
            {
                parentArchiveFolderForNewFolder = funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
            }
            else if (atLezastOneArchiveEntryIsSelectedAndIsAndDocument)
            {
                parentArchiveFolderForNewFolder = GetSelectedFolderInTreeView(funcExeProvider);
            }

            Boolean isDocumentProAvailable = parentArchiveFolderForNewFolder != null;
            // Holds when UserRightServices grants CreateFolder on the parent; it is false when
            // those services are missing or no parent was found.
            Boolean isParentArchiveFolderForNewFolderContainerOfAvailableTemplates = isDataBaseLayerAvailable && isDocumentProAvailable && funcExeProvider.BusinessLayer.UserRightServices != null && funcExeProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(parentArchiveFolderForNewFolder, Obsalin.NETClient.Common.Helpers.Functions.CreateFolder);
            
            // Only the parent's deleted flag is tested, not that of a selected document.
            Boolean isAnyParentArchiveFolderForNewFolderSorDeleted = isDocumentProAvailable && parentArchiveFolderForNewFolder.Core.deleted;
            if (isDataBaseLayerAvailable && isDocumentProAvailable && isParentArchiveFolderForNewFolderContainerOfAvailableTemplates && isDataBaseConnected && !isAnyParentArchiveFolderForNewFolderSorDeleted)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Relies on a selection existing, as CanExecute required; any failure, including an empty
        /// selection, lands in the catch, where it is logged, reported through Executed and shown
        /// to the user.
        /// </summary>
        protected override void InternalExecute(Object args)
        {
            FWSord newFolder = null;
            IdPath newFolderPath = IdPath.Empty;

            IFunctionExecutionDataProvider funcExeProvider = this.GetFunctionExecutionDataProvider(args);

            try
            {
                FWSord selectedArchiveEntryMetadata = funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedSords()[0];
                IdPath selectedArchiveEntryPath = funcExeProvider.SelectedArchiveEntriesProvider.GetSelectedPaths()[0];

                FWSord parentFolder = selectedArchiveEntryMetadata;
                if (parentFolder.IsDocument())
                {
                    parentFolder = GetSelectedFolderInTreeView(funcExeProvider);
                }

                // The parent is refreshed before the rights check, so the check reads its reloaded
                // data; without the right the user is told, and Executed still reports a null
                // folder with an empty path.
                parentFolder.Refresh();
                Boolean atLeastListRightOnRBFolder = funcExeProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(parentFolder,  Obsalin.NETClient.Common.Helpers.Functions.CreateFolder);
                if (!atLeastListRightOnRBFolder)
                {
                    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.FolderCanNotBeCreated, Messages.YouHaveNoWritePermissions, MessageBoxImage.Information);
                }
                else
                {
                    Int32 idOfDefaultStructureDocMask = funcExeProvider.BusinessLayer.OptionsServices.OptionValue.DefaultStructureDocMask.id;
                    // The folder is created empty, with the default structure mask id and the
                    // localized new-folder caption as its name.
                    FWSord newEmptyFolder = funcExeProvider.BusinessLayer.DocumentServices.CreateNewFolder(parentFolder, idOfDefaultStructureDocMask, Messages.NewFolder);

                    FWSord sordForIndexing = null;

                    IndexDataManagementViewModel indexingViewViewModel = new IndexDataManagementViewModel();
                    // With SaveIndexDataByViewModel false, the dialog only edits the index data;
                    // this method checks the edited entry in afterwards.
                    indexingViewViewModel.SaveIndexDataByViewModel = false;
                    indexingViewViewModel.WarningIfExpiryDateIsSet = funcExeProvider.BusinessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData;
                    indexingViewViewModel.IsSelectionOfEncryptionCycleAllowed = false;

                    indexingViewViewModel.Initialize(IndexingDialogMode.IndexDataOfNewArchiveFolder, funcExeProvider.BusinessLayer, newEmptyFolder);

                    IndexDataManagementWindow indexingDialog = new IndexDataManagementWindow();

                    if (funcExeProvider.BusinessLayer.WindowStateManager != null && funcExeProvider.BusinessLayer.WindowStateManager.IsInitialized)
                    {
                        funcExeProvider.BusinessLayer.WindowStateManager.Register(indexingDialog);
                    }

                    indexingDialog.IndexDataManagementControl.IndexDataManagementViewModel = indexingViewViewModel;

                    // The dialog gets an owner window before it is shown modally.
                    CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(indexingDialog);
                    indexingDialog.ShowDialog();

                    // DialogResult is a nullable Boolean, so only an explicit true continues;
                    // false or null returns at once, without raising Executed.
                    if (indexingDialog.DialogResult == true)
                    {
                        sordForIndexing = indexingViewViewModel.ActSelectedSord;

                        if (funcExeProvider.BusinessLayer.OptionsServices != null && funcExeProvider.BusinessLayer.OptionsServices.IsInitialized)
                        {
                            // The user's choice about the expiry-date warning is written back to
                            // the options only when the options services exist and are
                            // initialized.
                            funcExeProvider.BusinessLayer.OptionsServices.OptionValue.ShowWarningMsgIfExpiryDateIsSetInIndexData = indexingViewViewModel.WarningIfExpiryDateIsSet;
                        }
                    }
                    else
                    {
                        return;
                    }

                    // A null ActSelectedSord leaves newFolder null and the path empty in the
                    // Executed arguments.
                    if (sordForIndexing != null)
                    {
                        sordForIndexing.Checkin();
                        sordForIndexing.Refresh();
                        newFolder = sordForIndexing;
                        // The new id is appended to the selected entry's path; for example, a path
                        // ending in folder 12 with a new folder id of 57 becomes a path ending 12,
                        // 57.
                        newFolderPath = selectedArchiveEntryPath.Append(newFolder.Id);
                    }
                }

                OnExecuted(new FunctionEventArgs(this, Tuple.Create(newFolder, newFolderPath)));
            }
            catch (Exception ex)
            {
                // Executed carries the exception before the error message box is shown.
                this.LogError("Creating new folder in selected parent folder failed.", ex);
                OnExecuted(new FunctionEventArgs(this, ex));

                string stringForMessageText = string.Format(Messages.CreatingSubFolderFailedBecauseOfFollowingFailure, ex.Message);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.CreatingSubFolderFailed, stringForMessageText, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Returns the tree's selected folder only when the database is connected, the selection
        /// belongs to the Archive section and an archive tree view model exists. Otherwise, or when
        /// reading the selection throws, it returns null, which makes CanExecute false for a
        /// selected document.
        /// </summary>
        protected virtual FWSord GetSelectedFolderInTreeView(IFunctionExecutionDataProvider functionExecutionDataProvider)
        {
            FWSord selectedFolderInTreeView = null;

            Boolean isDataBaseConnected = functionExecutionDataProvider != null && functionExecutionDataProvider.DataBaseLayer != null && functionExecutionDataProvider.DataBaseLayer.IXConnection != null;
            Boolean isAnArchiveSectionActive = functionExecutionDataProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection == ApplicationSections.Archive;
            Boolean isArchiveTreeViewModelAvailable = functionExecutionDataProvider != null && functionExecutionDataProvider.ArchiveTreeViewModel != null;

            if (isDataBaseConnected && isAnArchiveSectionActive && isArchiveTreeViewModelAvailable)
            {
                try
                {
                    ArchiveEntryFolderViewModel selectedFolder = functionExecutionDataProvider.ArchiveTreeViewModel.SelectedArchiveFolder;
                    if (selectedFolder != null)
                    {
                        selectedFolderInTreeView = selectedFolder.Core;
                    }
                }
                catch { }
            }

            return selectedFolderInTreeView;
        }

        /// <summary>
        /// Only marks the function disposed.
        /// </summary>
        protected override void Dispose(Boolean isDisposing)
        {
            this.IsDisposed = true;
        }
        #endregion
    }
}
