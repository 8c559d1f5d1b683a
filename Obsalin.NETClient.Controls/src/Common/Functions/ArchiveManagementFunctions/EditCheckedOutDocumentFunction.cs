/*
 * Opens, for editing, the documents the current user has checked out, by handing the local
 * checked-out file to the document services. Both methods take either a tuple of selection and
 * business layer or an execution data provider, and fall back to the function's own provider. The
 * command is enabled when the checked-out document manager is initialized, the user has file
 * access rights, no selected entry is deleted, and at least one entry is checked out by the
 * current user. InternalExecute rechecks each entry, closes the preview for the file first where
 * needed, and raises Executed with the opened document, with nothing, or with the exception.
 */
namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shell;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.Helpers.Office;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.Common.Interfaces.Business;
    using Obsalin.NETClient.Common.Services;
    using Obsalin.NETClient.Controls.Common.Commands;
    using Obsalin.NETClient.Controls.Common.Events;
    using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
    using Obsalin.NETClient.Controls.Common.Interfaces.View;
    using Obsalin.NETClient.Controls.Preview.Handler.Controls;
    using Obsalin.NETClient.StaticData;

    /// <summary>
    /// Function for opening the selected document for editing.
    /// </summary>
    public class EditCheckedOutDocumentFunction : Function
    {
        #region Constants and Fields

        /// <summary>
        /// Assigned to GUID in the constructor, so the function can be identified without an
        /// instance.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("5BEE896A-759F-4FA6-965E-190567FF051E");

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EditCheckedOutDocumentFunction"/> class.
        /// </summary>
        public EditCheckedOutDocumentFunction()
        {
            this.ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.EditDocument;
            this.Name = Messages.Edit_Document;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveManagementCommands.EditDocument;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Lazily assigns the edit image through the setter on the first read, then returns the
        /// backing field.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                if (this.icon == null)
                {
                    this.Icon = StaticData.Images.Editdocument16;
                }
                return this.icon;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Optional; when null, both preview-closing steps in InternalExecute are skipped.
        /// </summary>
        public IPreviewControl Preview { get; set; }

        #endregion

        #region Methods

        protected override bool InternalCanExecute(object args)
        {
            var result = false;
            var ed = args as IFunctionExecutionDataProvider;

            // A tuple argument supplies both selection and business layer directly; the provider
            // path is used only when the argument is not such a tuple.
            var argsAsArchiveDocument = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer>;
            ObservableCollection<FWSord> selectedDocuments = null;
            IBusinessLayer bl = null;

            if (argsAsArchiveDocument != null)
            {
                selectedDocuments = argsAsArchiveDocument.Item1;
                bl = argsAsArchiveDocument.Item2;
            }
            else
            {
                ed = ed ?? this.FunctionExecutionDataProvider;

                if (ed != null)
                {
                    bl = ed.BusinessLayer;

                    if (ed.SelectedArchiveEntriesProvider != null)
                    {
                        selectedDocuments = ed.SelectedArchiveEntriesProvider.GetSelectedSords();
                    }
                }
            }

            var areSordsSelected = selectedDocuments != null && (selectedDocuments.Count > 0);
            // Despite its name, this only says the checked-out document manager exists and is
            // initialized, not that any entry is checked out.
            var hasCheckedOutElements = (bl != null) && (bl.CheckedOutDocumentsManager != null) && bl.CheckedOutDocumentsManager.IsInitialized;
            var hasUserRights = (bl != null) && (bl.UserRightServices != null) && bl.UserRightServices.HasDocumentFileAccessRight;
            var isCheckedOutByActuallyUser = false;
            var containsDeletedElements = false;

            if (areSordsSelected && hasCheckedOutElements)
            {
                // With a single entry, its checked-out state and deleted flag are read directly;
                // with several, the scan below stops at the first deleted entry.
                if (selectedDocuments.Count == 1)
                {
                    isCheckedOutByActuallyUser = bl.CheckedOutDocumentsManager.IsDocumentCheckedOutByActuallyUser(selectedDocuments[0] as FWDocument);
                    if (selectedDocuments[0].Core.deleted)
                    {
                        containsDeletedElements = true;
                    }
                }
                else
                {
                    foreach (FWSord sord in selectedDocuments)
                    {
                        if (sord.Core.deleted)
                        {
                            containsDeletedElements = true;
                            break;
                        }

                        // The scan keeps going after a match, so a later deleted entry still
                        // disables the command. For example, a checked-out document followed by a
                        // deleted one yields false.
                        if (bl.CheckedOutDocumentsManager.IsDocumentCheckedOutByActuallyUser(sord as FWDocument))
                        {
                            isCheckedOutByActuallyUser = true;
                            continue;
                        }
                    }
                }
            }

            // Selection is not tested again here because isCheckedOutByActuallyUser can only
            // become true when entries were selected.
            if (hasCheckedOutElements && isCheckedOutByActuallyUser && hasUserRights && !containsDeletedElements)
            {
                result = true;
            }

            return result;
        }

        protected override void InternalExecute(object args)
        {
            var ed = args as IFunctionExecutionDataProvider;

            // Resolves selection and business layer the same way InternalCanExecute does, so both
            // methods act on the same input.
            var argsAsTuple = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer>;
            ObservableCollection<FWSord> selectedDocuments = null;
            IBusinessLayer bl = null;

            if (argsAsTuple != null)
            {
                selectedDocuments = argsAsTuple.Item1;
                bl = argsAsTuple.Item2;
            }
            else
            {
                ed = ed ?? this.FunctionExecutionDataProvider;

                if (ed != null)
                {
                    bl = ed.BusinessLayer;

                    if (ed.SelectedArchiveEntriesProvider != null)
                    {
                        selectedDocuments = ed.SelectedArchiveEntriesProvider.GetSelectedSords();
                    }
                }
            }

            try
            {
                if (selectedDocuments != null)
                {
                    foreach (FWSord selectedDocument in selectedDocuments)
                    {
                        FWDocument oldDocument = null;
                        try
                        {
                            // Reloads the entry, then requires it to be a document checked out by
                            // the current user; otherwise it shows an information box, raises
                            // Executed without a document and moves on.
                            selectedDocument.Refresh();
                            var isDocument = selectedDocument.IsDocument();
                            var isCheckedOut = bl.CheckedOutDocumentsManager.IsDocumentCheckedOutByActuallyUser(selectedDocument as FWDocument);
                            if (!isDocument || !isCheckedOut)
                            {
                                string msgBoxText = string.Format(Messages.EditingDocumentIsNotPossibleDocumentIsNotCheckedOutForEditingOrItsNoDocument, selectedDocument.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.EditingNotPossible, msgBoxText, MessageBoxImage.Asterisk, false);
                                this.OnExecuted(new FunctionEventArgs(this));
                                continue;
                            }

                            var doc = selectedDocument as FWDocument;

                            // The checked-out path must be non-empty and the file must exist on
                            // disk; otherwise a warning is shown and nothing is opened.
                            var isPath = !string.IsNullOrEmpty(doc.CheckedoutFile) && File.Exists(doc.CheckedoutFile);
                            if (isPath)
                            {
                                var officeApplication = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(doc.CheckedoutFile);
                                // Word and PowerPoint files keep the document preview. Any other
                                // file type first clears it, and a failure to clear is logged
                                // without stopping the open.
                                switch (officeApplication)
                                {
                                    case OfficeApplication.PowerPoint:
                                    case OfficeApplication.Word:
                                        break;
                                    default:
                                        if (this.Preview != null)
                                        {
                                            try
                                            {
                                                this.Preview.ClearDocumentPreview();
                                            }
                                            catch (Exception exception)
                                            {
                                                this.LogError("While closing preview an error has occured.", exception);
                                            }
                                        }

                                        break;
                                }

                                try
                                {
                                    // Runs for every file type; a failure to close the office
                                    // preview handler is logged only at debug level and does not
                                    // block opening.
                                    var officeDocPreviewHandler = this.Preview?.GetDocumentPreviewHandler<OfficeDocumentsPreviewHandler>();
                                    if (officeDocPreviewHandler != null)
                                    {
                                        officeDocPreviewHandler.ClosePreview();
                                    }
                                }
                                catch (Exception exception)
                                {
                                    this.LogDebug("While closing office document preview an error has occured.", exception);
                                }

                                // oldDocument is set before OpenDocument, so when opening throws,
                                // the catch raises Executed with the exception instead of the
                                // document.
                                oldDocument = doc;
                                bl.DocumentServices.OpenDocument(doc.CheckedoutFile, true);
                            }
                            else
                            {
                                // Warnhinweis
                                string msgBoxText = string.Format(Messages.EditingDocumentNotPossibleCheckOutFileNotFoundOrDoesNotExists, selectedDocument.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.EditingNotPossible, msgBoxText, MessageBoxImage.Asterisk, false);
                            }

                            // When the file was missing, oldDocument is still null, so Executed
                            // carries no document.
                            this.OnExecuted(new FunctionEventArgs(this, oldDocument));
                        }
                        catch (Exception exception)
                        {
                            // A failure on one document is logged, reported and raised through
                            // Executed; the remaining documents are still processed.
                            this.LogError($"While openning of {selectedDocument.Name} document with {selectedDocument.Id} to edit it, an error has occured.", exception);
                            this.OnExecuted(new FunctionEventArgs(this, exception));
                            string msgBoxText = string.Format(Messages.OpenOfDocumentFailedBecauseOfFollowingFailure, selectedDocument.Name, exception.Message);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpenOfDocumentFailed, msgBoxText, MessageBoxImage.Asterisk, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Catches only failures outside the per-document handling and reports a general
                // open failure.
                this.LogError("While opening selected documents for editing, an error has occured.", exception);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpenOfDocumentFailed, Messages.OpenOfDocumentFailedBecauseOfAFailure, MessageBoxImage.Error, false);
            }
        }
        
        /// <summary>
        /// Only sets the disposed flag; no preview or other resource is released here.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }
        #endregion
    }
}
