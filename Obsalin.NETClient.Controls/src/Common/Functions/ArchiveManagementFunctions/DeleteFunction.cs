/*
 * Deletes the selected archive entries after checking state and rights twice: once to enable the
 * command, and again for each entry when it runs. InternalCanExecute scans the whole selection for
 * deleted, unlocked and document or folder entries, and then needs the delete right for each kind
 * present. InternalExecute refreshes each entry and reads a fresh unlocked copy from the index
 * server. It then asks the user how to delete, based on how the entry relates to its parent
 * folder: a task dialog for originals and references, and a yes/no box otherwise. After every
 * entry it raises Executed, carrying the pre-deletion copy, nothing, or the caught exception, so
 * listeners can react one entry at a time.
 */
namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Media;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.Common.Interfaces.Business;
    using Obsalin.NETClient.Common.Services;
    using Obsalin.NETClient.Controls.Common.Commands;
    using Obsalin.NETClient.Controls.Common.Events;
    using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
    using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
    using Obsalin.NETClient.StaticData;

    using EloixClient.IndexServer;

    /// <summary>
    /// Function for deleting the selected archive entries.
    /// </summary>
    public class DeleteFunction : Function
    {
        #region Constants and Fields

        /// <summary>
        /// Assigned to GUID in the constructor; being static, the identifier can be read without
        /// creating the function.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("07AF5CEE-68FE-487C-87B6-0355BB31C24E");

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteFunction"/> class.
        /// </summary>
        public DeleteFunction()
        {
            // The same Delete function value is passed in InternalExecute to the per-entry rights
            // check, so both stay tied to one function definition.
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.Delete;
            this.Name = Messages.Delete;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveManagementCommands.Delete;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// On first read, assigns the delete image through the Icon setter rather than the field,
        /// then returns the backing field; later reads skip the assignment while the field is
        /// non-null.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                if (this.icon == null)
                {
                    this.Icon = StaticData.Images.Loeschen16;
                }

                return this.icon;
            }
        }

        #endregion
        
        #region Methods

        protected override bool InternalCanExecute(object args)
        {
            var result = false;
            // Arguments that implement the provider interface take precedence; any other argument,
            // including null, falls back to the provider held by the function.
            var ed = args as IFunctionExecutionDataProvider;
            ed = ed ?? this.FunctionExecutionDataProvider;

            // Needs a provider, a selection provider and a non-empty list; GetSelectedSords is
            // called once for the null test and again for the count.
            var areSordsSelected = ed != null && (ed.SelectedArchiveEntriesProvider != null) && (ed.SelectedArchiveEntriesProvider.GetSelectedSords() != null) && (ed.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0);
            var hasBusinessLayer = ed != null && (ed.BusinessLayer != null);
            var hasDocumentsSelected = false;
            var hasFoldersSelected = false;
            var hasUserRights = false;
            var containsNotLockedAndNotDeleted = false;
            var containsDeletedElements = false;

            if (areSordsSelected)
            {
                foreach (FWSord sord in ed.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    // One deleted entry disables the command outright, so the scan stops there;
                    // its document or folder flags are never set, which does not matter because
                    // the result is false anyway.
                    if (sord.Core.deleted)
                    {
                        containsDeletedElements = true; 
                        break;
                    }

                    // LockId -1 marks an unlocked entry; one such entry is enough. For example, a
                    // locked document plus an unlocked document still passes this test.
                    if (sord.LockId == -1 && sord.Core.deleted == false)
                    {
                        containsNotLockedAndNotDeleted = true;
                    }

                    if (sord.IsDocument())
                    {
                        hasDocumentsSelected = true;
                    }

                    if (!sord.IsDocument())
                    {
                        hasFoldersSelected = true;
                    }
                }

                // The rights needed follow the kinds selected. A mix of documents and folders
                // needs both delete rights, only folders needs the structure right, and only
                // documents needs the document right.
                if (hasFoldersSelected && hasDocumentsSelected)
                {
                    hasUserRights = (ed.BusinessLayer != null && ed.BusinessLayer.UserRightServices != null && ed.BusinessLayer.UserRightServices.HasDeleteDocumentRight && ed.BusinessLayer.UserRightServices.HasDeleteStructureRight);
                }
                else if (hasFoldersSelected && !hasDocumentsSelected)
                {
                    hasUserRights = (ed.BusinessLayer != null && ed.BusinessLayer.UserRightServices != null && ed.BusinessLayer.UserRightServices.HasDeleteStructureRight);
                }
                else if (!hasFoldersSelected && hasDocumentsSelected)
                {
                    hasUserRights = (ed.BusinessLayer != null && ed.BusinessLayer.UserRightServices != null && ed.BusinessLayer.UserRightServices.HasDeleteDocumentRight);
                }
            }
            
            // All five conditions must hold; an empty selection leaves every flag false and
            // returns false.
            if (areSordsSelected && hasBusinessLayer && containsNotLockedAndNotDeleted && hasUserRights && !containsDeletedElements)
            {
                result = true;
            }
            
            return result;
        }

        protected override void InternalExecute(object args)
        {
            var ed = args as IFunctionExecutionDataProvider;
            // ed is not checked for null here; a missing provider throws inside the outer try and
            // ends in the general failure message.
            ed = ed ?? this.FunctionExecutionDataProvider;
            
            try
            {
                ObservableCollection<FWSord> selectedArchiveEntries = ed.SelectedArchiveEntriesProvider.GetSelectedSords();
                if (selectedArchiveEntries != null)
                {
                    // The out value from the confirmation box overwrites isFirst. Once it is
                    // false, later entries reuse the stored showDialog answer without asking
                    // again. A stored No then ends the loop at the check after OnExecuted. The
                    // "for all" option is offered only when more than one entry is selected.
                    bool isFirst = true; // for asking for all if more than one are selected.
                    var showDialog = false;
                    var onlyOne = (selectedArchiveEntries.Count == 1);
                    foreach (FWSord selectedSord in selectedArchiveEntries)
                    {
                        FWSord oldSordCopy = null;
                        try
                        {
                            // Reloads the entry so the rights, deleted and lock checks below see
                            // its current state rather than the state from when the command was
                            // enabled.
                            selectedSord.Refresh();
                            bool hasDeleteSordsRight = ed.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(selectedSord, Obsalin.NETClient.Common.Helpers.Functions.Delete);

                            // Entries that fail any check are skipped with an information box, and
                            // Executed is raised without a copy, so listeners still hear about
                            // every entry.
                            if (!hasDeleteSordsRight || selectedSord.Core.deleted || selectedSord.LockId != -1)
                            {
                                string msgBoxText = string.Format(Messages.DeletingArchiveElementNotPossibleElementIsLockedAlreadyDeletedOrUserHasNoRights, selectedSord.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.DeletingOfArchiveElementNotPossible, msgBoxText, MessageBoxImage.Asterisk, false);
                                this.OnExecuted(new FunctionEventArgs(this));
                                continue;
                            }

                            // Checks out the entry's data with LockC.NO, so nothing is locked. The
                            // copy built from it keeps the entry as it was before deletion and is
                            // handed on only when a delete action actually ran.
                            var existingFolder = ((IXServicePortIFAuth)ed.DataBaseLayer.IXConnection.Ix).checkoutSord(selectedSord.Id.ToString(), EditInfoC.mbSord, LockC.NO).sord;
                            var sordCopy = new FWSord(selectedSord.Conn.Content, existingFolder);
                            var isDocument = selectedSord.IsDocument();
                            // Uses a direct cast, so a parent that is not an FWFolder throws into
                            // the per-entry catch. A null parent skips the reference handling and
                            // goes straight to the plain confirmation.
                            var parentSord = (FWFolder)ed.SelectedArchiveEntriesProvider.GetFolderOf(selectedSord);
                            ReferenceType referenceType = ReferenceType.None;

                            if (parentSord != null)
                            {
                                // The reference type is judged relative to this parent's id, so
                                // the same entry may be an original in one folder and a reference
                                // in another.
                                referenceType = ed.BusinessLayer.DocumentServices.GetReferenceTypeOf(selectedSord, parentSord.Id);

                                var winReferenceOptions = new TaskOptionsWindow
                                {
                                    BusinessLayer = ed.BusinessLayer,
                                    MainIconType = DialogIconType.Question,
                                    WindowTitle = Messages.Delete
                                };

                                // The dialog is registered for window-state handling only when the
                                // manager exists and is initialized; otherwise it is shown without
                                // it.
                                if (ed.BusinessLayer.WindowStateManager != null && ed.BusinessLayer.WindowStateManager.IsInitialized)
                                {
                                    ed.BusinessLayer.WindowStateManager.Register(winReferenceOptions);
                                }

                                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(winReferenceOptions);

                                switch (referenceType)
                                {
                                    case ReferenceType.Original:
                                        {
                                            winReferenceOptions.MainInstruction = Messages.EntryWithReferenceDeleting;
                                            winReferenceOptions.MainInstructionDetails = string.Format(Messages.EntryHasAReferenceWhatHaveToBeDeleted, selectedSord.Name);
                                            // Joins the root folder name, the second reference
                                            // path and the entry name with "¶", then replaces
                                            // every "¶" with " // ". For example, root "A", path
                                            // "¶B" and name "C" give "A // B // C".
                                            string referenceName = (selectedSord.Conn.Content.RootFolder.Name + selectedSord.RefPaths[1].pathAsString + "¶" + selectedSord.Name).Replace("¶", " // ");
                                            ImageSource imgOnlyOriginal = StaticData.Images.CmdDeleteOriginal32;
                                            winReferenceOptions.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.DeleteOnlyOriginalEntry, string.Format(Messages.DeleteOnlySelectedEntryAtThisReferenceOnItWillBeDeletedFirstAndReplacesByOrignalEntryAsSecond, referenceName), imgOnlyOriginal));
                                            ImageSource imgBoth = StaticData.Images.CmdDeleteOriginalAndReference32;
                                            winReferenceOptions.CommandButtons.Add(new TaskOptionsWindowButton(2, Messages.DeleteOriginalAndReference, Messages.OriginalEntryAndReferencesOnItWillBeDeleted, imgBoth));
                                            winReferenceOptions.ShowDialog();
                                            if (winReferenceOptions.Result.CommandButton != null)
                                            {
                                                // Button 1 moves the document to its reference
                                                // folder, and button 2 deletes the original together
                                                // with its references. Closing the dialog without a
                                                // button leaves oldSordCopy null, so Executed
                                                // carries no copy.
                                                if (winReferenceOptions.Result.CommandButton.Id == 1)
                                                {
                                                    oldSordCopy = sordCopy;
                                                    ed.BusinessLayer.DocumentServices.MoveDocToReferenceFolder(selectedSord);
                                                }
                                                else if (winReferenceOptions.Result.CommandButton.Id == 2)
                                                {
                                                    oldSordCopy = sordCopy;
                                                    ed.BusinessLayer.DocumentServices.DeleteDocument(-1, selectedSord.Id, true, false, null);
                                                }
                                            }
                                        }

                                        break;
                                    case ReferenceType.Reference:
                                        {
                                            winReferenceOptions.MainInstruction = Messages.DeleteReference;
                                            winReferenceOptions.MainInstructionDetails = string.Format(Messages.EntryIsReferenceWhatHaveToBeDeleted, selectedSord.Name);
                                            ImageSource imgOnlyRef = StaticData.Images.CmdDeleteReference32;
                                            winReferenceOptions.CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.DeleteOnlyThisReference, Messages.OnlyTheReferenceWillBeDeleted, imgOnlyRef));
                                            ImageSource imgBoth = StaticData.Images.CmdDeleteOriginalAndReference32;
                                            winReferenceOptions.CommandButtons.Add(new TaskOptionsWindowButton(2, Messages.DeleteOriginalAndReference, Messages.OriginalEntryAndReferencesOnItWillBeDeleted, imgBoth));
                                            winReferenceOptions.ShowDialog();
                                            if (winReferenceOptions.Result.CommandButton != null)
                                            {
                                                if (winReferenceOptions.Result.CommandButton.Id == 1)
                                                {
                                                    oldSordCopy = sordCopy;
                                                    // Deleting only the reference passes the parent
                                                    // folder id, unlike the delete-everything call,
                                                    // which passes -1.
                                                    ed.BusinessLayer.DocumentServices.DeleteDocument(parentSord.Id, selectedSord.Id, false, true, null);
                                                }
                                                else if (winReferenceOptions.Result.CommandButton.Id == 2)
                                                {
                                                    oldSordCopy = sordCopy;
                                                    ed.BusinessLayer.DocumentServices.DeleteDocument(-1, selectedSord.Id, true, false, null);
                                                }
                                            }
                                        }

                                        break;
                                    default:
                                        {
                                            // Entries without references use the same yes/no
                                            // confirmation as entries without a parent, sharing
                                            // the isFirst and showDialog state across the loop.
                                            if (isFirst)
                                            {
                                                string shortDescription = isDocument ? Messages.DeleteDocument : Messages.DeleteFolder;
                                                string instructionDescription = string.Format(isDocument ? Messages.ShouldSelectedDocumentBeDeleted : Messages.ShouldSelectedFolderBeDeleted, selectedSord.Name);
                                                showDialog = CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.Delete, shortDescription, instructionDescription, MessageBoxImage.Question, MessageBoxButton.YesNo, !onlyOne, out isFirst, false, string.Empty, Messages.ExecuteProcessForAllElements) == true;
                                            }

                                            if (showDialog)
                                            {
                                                selectedSord.Delete();
                                                oldSordCopy = sordCopy;
                                            }
                                        }

                                        break;
                                }
                            }
                            else
                            {
                                if (isFirst)
                                {
                                    string shortDescription = isDocument ? Messages.DeleteDocument : Messages.DeleteFolder;
                                    string instructionDescription = string.Format(isDocument ? Messages.ShouldSelectedDocumentBeDeleted : Messages.ShouldSelectedFolderBeDeleted, selectedSord.Name);
                                    showDialog = CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.Delete, shortDescription, instructionDescription, MessageBoxImage.Question, MessageBoxButton.YesNo, !onlyOne, out isFirst, false, string.Empty, Messages.ExecuteProcessForAllElements) == true;
                                }

                                if (showDialog)
                                {
                                    selectedSord.Delete();
                                    oldSordCopy = sordCopy;
                                }
                            }
                            
                            // Refreshes again so the in-memory entry reflects the deletion.
                            // Executed then receives the pre-deletion copy, or null when the user
                            // declined or closed the dialog.
                            selectedSord.Refresh();
                            this.OnExecuted(new FunctionEventArgs(this, oldSordCopy));

                            // Stops once the user has answered No with the "for all" choice. A No
                            // without it only skips this entry, because isFirst stays true.
                            if (!isFirst && !showDialog)
                            {
                                break;
                            }
                        }
                        catch (Exception exception)
                        {
                            // A failure on one entry is logged and reported, and Executed is
                            // raised with the exception; the loop then goes on with the next
                            // entry.
                            this.LogError($"Deleting of {selectedSord.Name} archive entry with {selectedSord.Id} id failed.", exception);
                            this.OnExecuted(new FunctionEventArgs(this, exception));
                            string msgBoxText = string.Format(Messages.DeletingArchiveEntryFailedBecauseOfFollowingFailure, selectedSord.Name, exception.Message);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.DeletingFailed, msgBoxText, MessageBoxImage.Error, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Reached only by failures outside the per-entry handling, such as a null provider
                // or selection provider.
                this.LogError("While deleting of archive entries an error has occured.", exception);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.DeletingFailed, Messages.DeletingArchiveElementFailedBecuaseOfFailure, MessageBoxImage.Error, false);
            }
        }

        /// <summary>
        /// Only marks the instance as disposed; nothing else is released.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }
        #endregion
    }
}
