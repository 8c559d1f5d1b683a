/*
 * Provides a client function that opens a window for viewing or managing the versions of selected
 * archive documents. InternalCanExecute enables it only when the selection holds at least one
 * document and no deleted entry, and user right services are reachable. InternalExecute refreshes
 * each selected entry and builds a view model. The view model gets a negated edit flag unless the
 * document is unlocked or locked by the current user and the right check passes. The window opens
 * modally or modelessly according to ShowDialogModal. While open, the window is kept in
 * actDocVersionsManagementWindow; its Closing handler disposes it, clears the field and raises
 * OnExecuted, passing the entry only when closed by OK.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Preview.Handler.Controls;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    /// <summary>
    /// Starts the document version management.
    /// </summary>
    public class EditDocumentVersionsFunction : Function
    {
        /// <summary>
        /// Contains document versions management window, if it is started.
        /// Otherwise null.
        /// </summary>
        protected DocumentVersionsManagementWindow actDocVersionsManagementWindow;
        /// <summary>
        /// Event handler method for <see cref="System.ComponentModel.CancelEventHandler"/>
        /// delegate calls executed when version management window is checked "ok" (or the dialog box is canceled).
        /// Stores contained <see cref="CancelEventHandler"/> as class variable to allow release of reference for GC.
        /// </summary>
        protected CancelEventHandler docVersionsManagementWindowClosedEventHandlerDelegate;
        /// <summary>
        /// Function id.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("9533502E-54FE-4B09-896A-5296246981F2");

        /// <summary>
        /// Creates a new instance of <see cref="EditDocumentVersionsFunction"/>.
        /// </summary>
        public EditDocumentVersionsFunction()
        {
            // Defaults to modal, so execution blocks until the window closes unless a caller sets
            // ShowDialogModal to false before executing.
            ShowDialogModal = true;
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DocumentVersionManagement;
            this.Name = Messages.DocumentVersions;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveManagementCommands.OpenVersionsDialog;
        }

        /// <summary>
        /// See <see cref="IFunction.Icon"/>.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                // The image is assigned on the first read and the stored value is returned on
                // later reads.
                if (icon == null)
                {
                    this.Icon = StaticData.Images.Versionen16;
                }

                return icon;
            }
        }
        
        /// <summary>
        /// If true, document version management is handled with a modal window,
        /// otherwise a modeless window will be applied.
        /// </summary>
        public bool ShowDialogModal { get; set; }
        /// <summary>
        /// Preview control.
        /// </summary>
        public IPreviewControl Preview { get; set; }

        /// <summary>
        /// Checks whether the function can be executed.
        /// </summary>
        /// <param name="args">Function execution arguments containing <see cref="IFunctionExecutionDataProvider"/>.</param>
        /// <returns>True if the function can be executed, otherwise false.</returns>
        protected override bool InternalCanExecute(object args)
        {
            bool result = false;
            // Arguments may carry their own provider; when they do not, the function's own
            // FunctionExecutionDataProvider is used.
            IFunctionExecutionDataProvider execDataProvider = (args as IFunctionExecutionDataProvider);

            if(execDataProvider == null)
            {
                execDataProvider = this.FunctionExecutionDataProvider;
            }

            // The null check on GetSelectedSords guards the loop below, which calls it again and
            // iterates the result.
            bool isSelectionOfSordsPossible = (execDataProvider != null) &&
                (execDataProvider.SelectedArchiveEntriesProvider != null) &&
                (execDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null);

            bool isCheckOfUserRightsPossible = (execDataProvider != null) &&
                (execDataProvider.BusinessLayer != null) &&
                (execDataProvider.BusinessLayer.UserRightServices != null);

            bool isDocumentFound = false;
            bool containsDeletedArchiveEntry = false;

            // Every entry is scanned: a deleted entry ends the scan and vetoes execution, while a
            // document only sets the flag. Example: [folder, document] gives true if rights can be
            // checked, but [document, deleted folder] gives false.
            if (isSelectionOfSordsPossible)
            {
                // Test whether there is at least one document.
                foreach (FWSord sord in execDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    if (sord.Core.deleted)
                    {
                        containsDeletedArchiveEntry = true;
                        break;
                    }

                    if (sord.IsDocument())
                    {
                        isDocumentFound = true;
                        continue;
                    }
                }
            }

            // The non-short-circuit & evaluates all three flags, but the outcome equals that of
            // &&.
            if (isDocumentFound & isCheckOfUserRightsPossible & !containsDeletedArchiveEntry)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="args">Function execution arguments containing <see cref="IFunctionExecutionDataProvider"/>.</param>
        protected override void InternalExecute(object args)
        {
            // Only one window is tracked at a time; a repeated call brings the open one into view
            // and returns without raising OnExecuted.
            if (actDocVersionsManagementWindow != null)
            {
                actDocVersionsManagementWindow.BringIntoView();
                return;
            }

            IFunctionExecutionDataProvider execDataProvider = (args as IFunctionExecutionDataProvider);
            if (execDataProvider == null)
            {
                execDataProvider = this.FunctionExecutionDataProvider;
            }

            if (actDocVersionsManagementWindow != null)
            {
                return;
            }

            ObservableCollection<FWSord> selectedArchiveEntries = execDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
            // In modal mode ShowDialog blocks per entry, and the Closing handler clears the field
            // before the next entry is handled.
            if (selectedArchiveEntries != null)
            {
                // So far only for one selected archive entry.

                foreach (FWSord sord in selectedArchiveEntries)
                {
                    // Captured by the Closing handler and set only when the window is closed by
                    // OK, so OnExecuted receives null after a cancel.
                    FWSord archiveEntryWithChangedDocVersionData = null;

                    try
                    {
                        // Refreshed first so that the document test and the LockId check below
                        // work on the refreshed entry.
                        sord.Refresh();

                        // A non-document gets an info box and a plain OnExecuted, then the loop
                        // moves on to the next entry.
                        if (sord.IsDocument() == false)
                        {
                            string msg = string.Format(Messages.DocumentVersionsCanNotBeShowedSelectedElementIsNotDocument, sord.Name);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpenDocumentToViewNotPossible, msg, MessageBoxImage.Asterisk, false);
                            // Inform about successful run.
                            OnExecuted(new FunctionEventArgs(this));
                            continue;
                        }

                        // If an entry passed IsDocument but is not an FWDocument, document is null
                        // and the LockId access below throws into the catch block.
                        FWDocument document = sord as FWDocument;

                        // Determine whether the user has right to manage the versions of the selected document.
                        bool hasUserRightToDocVersionManagement = execDataProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(
                            sord, Obsalin.NETClient.Common.Helpers.Functions.DocumentVersionManagement);

                        // Editing needs a LockId of -1 or the current user's id, plus the right.
                        // Example: LockId 42 with user id 7 leaves editing off even with the right
                        // granted.
                        bool allowEditOfDocVersions = ((document.LockId == -1 || document.LockId == execDataProvider.DataBaseLayer.IXConnection.Session.User.id) &
                            hasUserRightToDocVersionManagement);

                        DocumentVersionsManagementViewModel docVersionsViewModel = new DocumentVersionsManagementViewModel();
                        // The negated flag is passed, so a document locked by another user, or one
                        // lacking the right, is initialized with the flag set.
                        docVersionsViewModel.Initialize(document, execDataProvider.BusinessLayer, !allowEditOfDocVersions);

                        // Open version management window...
                        DocumentVersionsManagementWindow docVersionsManagementWindow = new DocumentVersionsManagementWindow();
                        // The window is registered for state handling only when a manager exists
                        // and is initialized; otherwise it opens unregistered.
                        if(execDataProvider.BusinessLayer.WindowStateManager != null && execDataProvider.BusinessLayer.WindowStateManager.IsInitialized)
                        {
                            execDataProvider.BusinessLayer.WindowStateManager.Register(docVersionsManagementWindow);
                        }

                        docVersionsManagementWindow.DocVersionsManagementControl.DocumentVersionsManagementViewModel = docVersionsViewModel;

                        // The handler is kept in a field so that the same delegate instance can be
                        // removed with -= during cleanup.
                        docVersionsManagementWindowClosedEventHandlerDelegate =
                            delegate (object sender, CancelEventArgs e)
                            {
                                try
                                {
                                    if (actDocVersionsManagementWindow != null)
                                    {
                                        // An OK close marks the entry as the one whose version
                                        // data may have changed.
                                        if(actDocVersionsManagementWindow.IsClosedByOk == true)
                                        {
                                            archiveEntryWithChangedDocVersionData = sord;
                                        }

                                        // Release subscriptions and dispose...
                                        actDocVersionsManagementWindow.Closing -= docVersionsManagementWindowClosedEventHandlerDelegate;
                                        // Disposing and clearing the field lets the next execution
                                        // create a new window instead of bringing a disposed one
                                        // into view.
                                        actDocVersionsManagementWindow.Dispose();
                                        actDocVersionsManagementWindow = null;
                                    }

                                    // Inform about the result.
                                    OnExecuted(new FunctionEventArgs(this, archiveEntryWithChangedDocVersionData));
                                }
                                catch (Exception ex)
                                {
                                    // A failure inside the handler is logged and reported through
                                    // OnExecuted with the exception, and the same cleanup keeps
                                    // the field from staying set.
                                    this.LogError("An unexpected error has occured.", ex);
                                    OnExecuted(new FunctionEventArgs(this, ex));

                                    if (actDocVersionsManagementWindow != null)
                                    {
                                        // Release subscriptions and dispose...
                                        actDocVersionsManagementWindow.Closing -= docVersionsManagementWindowClosedEventHandlerDelegate;
                                        actDocVersionsManagementWindow.Dispose();
                                        actDocVersionsManagementWindow = null;
                                    }
                                }

                            };
                        // Subscribed before the window is shown, so every way of closing it passes
                        // through the handler.
                        docVersionsManagementWindow.Closing += docVersionsManagementWindowClosedEventHandlerDelegate;

                        // Set before showing; from here until Closing, further executions only
                        // bring this window into view.
                        actDocVersionsManagementWindow = docVersionsManagementWindow;

                        // The owner is set before Show or ShowDialog is called.
                        CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(docVersionsManagementWindow);

                        // Close the preview only if the document is not opened in Office.
                        bool checkPreviewAndProceed = !string.IsNullOrEmpty(document.Version?.PathToTemporaryDocumentVersionFile);
                        // Preview handling runs only when the document's version has a temporary
                        // file path; otherwise the preview is left as it is.
                        if (checkPreviewAndProceed)
                        {
                            // Files that Excel or Word can open leave the preview alone; any other
                            // result clears the preview and closes the Office preview handler.
                            switch (OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(document.Version.PathToTemporaryDocumentVersionFile))
                            {
                                case OfficeApplication.Excel:
                                case OfficeApplication.Word:
                                    // Do nothing. Preview is already opened.
                                    break;
                                default:
                                    if (this.Preview != null)
                                    {
                                        // Close old preview before small preview control being used for document versions management view
                                        // hangs when attempting to open Office preview again.
                                        try
                                        {
                                            // Each step has its own try, so a failure while
                                            // clearing the preview does not skip closing the
                                            // Office preview handler.
                                            this.Preview.ClearDocumentPreview();

                                        }
                                        catch (Exception ex)
                                        {
                                            this.LogError("While closing preview an error has occured.", ex);
                                        }

                                        try
                                        {
                                            // Close any open Office app that has been used for preview.
                                            OfficeDocumentsPreviewHandler officeDocPreviewHandler = this.Preview.GetDocumentPreviewHandler<OfficeDocumentsPreviewHandler>();
                                            officeDocPreviewHandler?.ClosePreview();
                                        }
                                        catch (Exception ex)
                                        {
                                            // This failure is only logged at debug level and does
                                            // not stop the window from opening.
                                            this.LogDebug("While closing office document preview an error has occured.", ex);
                                        }
                                    }
                                    break;
                            }
                        }

                        // Determine if shown dialog shall be modal or not.
                        if (ShowDialogModal)
                        {
                            // ShowDialog returns only after Closing has run; Show returns at once
                            // and the handler runs later.
                            docVersionsManagementWindow.ShowDialog();
                        }
                        else
                        {
                            docVersionsManagementWindow.Show();
                        }

                    }
                    catch (Exception ex)
                    {
                        // On failure the window is unsubscribed and disposed, OnExecuted gets the
                        // exception, an error box is shown, and the loop continues with the next
                        // entry.
                        this.LogError($"Editing document versions of {sord.Name} archive entry with {sord.Id} id failed.", ex);

                        if (actDocVersionsManagementWindow != null)
                        {
                            // Release subscriptions and dispose...
                            actDocVersionsManagementWindow.Closing -= docVersionsManagementWindowClosedEventHandlerDelegate;
                            actDocVersionsManagementWindow.Dispose();
                            actDocVersionsManagementWindow = null;
                        }
                        OnExecuted(new FunctionEventArgs(this, ex));
                        string msg = string.Format(Messages.ShowingDocumentVersionsFailedBecauseOfFollowingFailure, sord.Name, ex.Message);
                        CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.ViewOfDocumentVersionsFailed, msg, MessageBoxImage.Error, false);
                    }
                }
            }

        }

        /// <summary>
        /// Checks if disposed.
        /// </summary>
        /// <param name="isDisposing">True means called from Dispose otherwise no.</param>
        protected override void Dispose(bool isDisposing)
        {
            // Only the flag is set; an open versions window is neither closed nor disposed here.
            IsDisposed = true;
        }
    }
}
