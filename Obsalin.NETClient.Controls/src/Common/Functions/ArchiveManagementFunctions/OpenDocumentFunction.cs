/*
 * Opens the selected archive documents for viewing in an external application. InternalCanExecute
 * and InternalExecute both accept either an IFunctionExecutionDataProvider or a Tuple of selected
 * entries, business layer and section, and otherwise fall back to the instance provider. In
 * InternalExecute, each document is refreshed, downloaded, checked for the DocumentAccess right
 * and decrypted. Files that OfficeApplicationMembershipFileValidator reports as None or
 * OtherApplication are marked read-only in place and opened directly. Other files are copied into
 * the office view temp directory with an ESW file, after the attached preview has been cleared. An
 * option gates an info dialog and stores its checkbox result, and OnExecuted is raised once per
 * entry.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Preview.Handler.Controls;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    /// <summary>
    /// Command wrapper that opens documents for viewing; its only state beyond the base class is
    /// the optional Preview.
    /// </summary>
    public class OpenDocumentFunction : Function
    {
        #region Fields

        /// <summary>
        /// Public and static so the identifier can be read without an instance; the constructor
        /// copies it into GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("84FF5537-CAE1-4FF3-8C0A-22A40906C6E9");
        #endregion

        #region Constructor

        /// <summary>
        /// Binds the function to the DocumentAccess right, which InternalExecute also checks per
        /// entry, and to the open command.
        /// </summary>
        public OpenDocumentFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DocumentAccess;
            Name = Messages.OpenToView;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = Commands.ArchiveManagementCommands.OpenDocument;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The image is assigned through the setter only while the field icon is still null, so the
        /// lookup happens once as long as the setter fills that field.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                if (icon == null)
                {
                    Icon = StaticData.Images.OpenForView16;
                }
                return icon;
            }
        }
        /// <summary>
        /// Optional. When set, InternalExecute clears this preview and closes its office preview
        /// handler before an office file copy is opened.
        /// </summary>
        public IPreviewControl Preview { get; set; }
        #endregion

        #region Override

        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;
            IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            // A Tuple argument takes precedence; the provider path is used only when the argument
            // is not that exact Tuple type.
            Tuple<ObservableCollection<FWSord>, IBusinessLayer, ApplicationSections> outboundParams = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer, ApplicationSections>;
            ObservableCollection<FWSord> selectedEntries = null;
            IBusinessLayer businessLayer = null;
            ApplicationSections itemsOfSection = ApplicationSections.None;
            if (outboundParams != null)
            {
                businessLayer = outboundParams.Item2;
                selectedEntries = outboundParams.Item1;
                itemsOfSection = outboundParams.Item3;
            }
            else
            {
                if (functionExecutionDataProvider == null)
                {
                    functionExecutionDataProvider = FunctionExecutionDataProvider;
                }

                if (functionExecutionDataProvider != null)
                {
                    businessLayer = functionExecutionDataProvider.BusinessLayer;
                    if (functionExecutionDataProvider.SelectedArchiveEntriesProvider != null)
                    {
                        itemsOfSection = functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection;
                        selectedEntries = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                    }
                }
            }

            bool hasBusinessLayer = businessLayer != null;
            bool hasSelectedDocsAFile = false;
            // Each link is null-checked so that a partly initialised business layer disables the
            // command instead of throwing.
            bool hasDocumentFileAccessRight = businessLayer != null && businessLayer.UserRightServices != null && businessLayer.UserRightServices.HasDocumentFileAccessRight;
            // The temp directory is taken from the business layer's DataBase and must exist on
            // disk.
            bool hasTempFilesDirectcory = businessLayer != null && businessLayer.DataBase != null
                && !string.IsNullOrEmpty(businessLayer.DataBase.ApplicationTempFilesDirectory) && Directory.Exists(businessLayer.DataBase.ApplicationTempFilesDirectory);

            bool containsSelectedDeletedEntry = false;
            // A missing selection leaves hasSelectedDocsAFile false and disables the command.
            if (selectedEntries != null)
            {
                foreach (FWSord selectedEntry in selectedEntries)
                {
                    // The first deleted entry stops the scan and disables the command whatever the
                    // other entries hold.
                    if (selectedEntry.Core.deleted)
                    {
                        containsSelectedDeletedEntry = true;
                        break;
                    }
                    // There is no section distinction here, unlike the mail function: any document
                    // with HasFile set enables the command, even if other selected entries are
                    // folders.
                    if (selectedEntry.IsDocument() && ((FWDocument)selectedEntry).HasFile)
                    {
                        hasSelectedDocsAFile = true;
                        continue;
                    }
                }
            }

            // All five conditions must hold for the command to be enabled.
            if (hasBusinessLayer && hasSelectedDocsAFile && hasDocumentFileAccessRight && hasTempFilesDirectcory && (!containsSelectedDeletedEntry))
            {
                canExecute = true;
            }
            return canExecute;
        }

        protected override void InternalExecute(object args)
        {
            IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            Tuple<ObservableCollection<FWSord>, IBusinessLayer, ApplicationSections> outboundParams = args as Tuple<ObservableCollection<FWSord>, IBusinessLayer, ApplicationSections>;
            ObservableCollection<FWSord> selectedEntries = null;
            IBusinessLayer businessLayer = null;
            try
            {
                // For a Tuple argument only the entries and the business layer are needed here.
                if (outboundParams != null)
                {
                    selectedEntries = outboundParams.Item1;
                    businessLayer = outboundParams.Item2;
                }
                else
                {
                    if (functionExecutionDataProvider == null)
                    {
                        functionExecutionDataProvider = FunctionExecutionDataProvider;
                    }

                    if (functionExecutionDataProvider != null)
                    {
                        // No null check on SelectedArchiveEntriesProvider; an exception here goes
                        // to the outer catch.
                        selectedEntries = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                        businessLayer = functionExecutionDataProvider.BusinessLayer;
                    }
                }

                // With no selection nothing is opened and OnExecuted is not raised, because
                // OnExecuted is raised only inside the loop.
                if (selectedEntries != null)
                {
                    /*Clear the folder containing documents opened for view*/
                    businessLayer.DocumentServices.DeleteDirectoryEntries(businessLayer.DataBase.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory);

                    // Each entry is handled in its own try block, so one failing document does not
                    // stop the others from opening.
                    foreach (FWSord sord in selectedEntries)
                    {
                        // Stays null unless the open call below is reached, so OnExecuted reports
                        // null for skipped or failed entries.
                        FWDocument viewedDocument = null;
                        try
                        {
                            // Refreshing and downloading happen before the checks, so the file
                            // test below sees the freshly downloaded LocalFile.
                            sord.Refresh();
                            FWDocument document = sord as FWDocument;

                            /*Download document*/
                            document?.Download();

                            // The entry is skipped with an information message if the right is
                            // missing, the entry is not a document, or no downloaded file exists.
                            bool hasUserRight = businessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(sord, Obsalin.NETClient.Common.Helpers.Functions.DocumentAccess);
                            bool hasDocumentAFile = document != null && !string.IsNullOrEmpty(document.LocalFile) && File.Exists(document.LocalFile);
                            if (!hasUserRight || (document == null) || !hasDocumentAFile)
                            {
                                string strInfo = string.Format(Messages.OpeningDocumentNotPossibleSelectedElementItsNoDocumentOrUserHasNoRights, sord.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpeningToViewNotPossible, strInfo, MessageBoxImage.Information);
                                continue;
                            }

                            // A null result means decryption failed; otherwise the decrypted path
                            // replaces LocalFile, so every later step works on the decrypted file.
                            string decryptedLocalFileName = document.Decrypt(businessLayer);
                            if (decryptedLocalFileName == null)
                            {
                                //Decryption failed
                                string strInfo = string.Format(Messages.Message_OpeningDocNotPossibleDocumentIsEncrypted, document.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpenOfDocumentNotPossible, strInfo, MessageBoxImage.Information);
                                continue;
                            }
                            else
                            {
                                /*Use decrypted file name as local document always.*/
                                document.LocalFile = decryptedLocalFileName;
                            }

                            // Rechecks that the decrypted file exists before choosing how to open
                            // it.
                            if (!string.IsNullOrEmpty(document.LocalFile) && File.Exists(document.LocalFile))
                            {
                                // Keeps its initial true unless a dialog is shown, because only
                                // the dialog call sets it through its out parameter.
                                bool hidden = true;
                                // The option gates the info dialog and defaults to false; after a
                                // dialog, the dialog's out value is written back into the same
                                // option.
                                bool showInfoDlgForDocNotChangeable = (bool)businessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.MESSAGE_DOCUMENT_OPENED_REMARKS_NOT_VALID, false);
                                var officeDocOpenedInEditableMode = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(document.LocalFile);
                                string fileName = string.Empty;
                                // None or OtherApplication leads to the non-office branch; every
                                // other validator result leads to the office-copy branch below.
                                if (officeDocOpenedInEditableMode == OfficeApplication.None || officeDocOpenedInEditableMode == OfficeApplication.OtherApplication)
                                {
                                    if (showInfoDlgForDocNotChangeable)
                                    {
                                        // Passes false, so the dialog omits the additional note
                                        // for office documents.
                                        ShowInfoDialogDocumentNotChangeable(sord.Name, out hidden, false);
                                        businessLayer.OptionsServices.OptionValue.SetValue(ObsalinOptions.MESSAGE_DOCUMENT_OPENED_REMARKS_NOT_VALID, hidden);
                                    }

                                    FileInfo fileInfo = new FileInfo(document.LocalFile);
                                    // The |= adds ReadOnly while keeping the file's other
                                    // attributes, and the downloaded file itself is opened.
                                    fileInfo.Attributes |= FileAttributes.ReadOnly;
                                    fileName = document.LocalFile;
                                }
                                else
                                {
                                    // Clearing the preview and closing the office preview handler
                                    // are guarded separately. The handler is closed in finally
                                    // even if clearing threw, and a failed close is logged only at
                                    // debug level.
                                    if (Preview != null)
                                    {
                                        try
                                        {
                                            Preview.ClearDocumentPreview();
                                        }
                                        catch (Exception ex)
                                        {
                                            this.LogError("While closing preview an error has occured.", ex);
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                OfficeDocumentsPreviewHandler officeDocsPreviewOpen = Preview.GetDocumentPreviewHandler<OfficeDocumentsPreviewHandler>();
                                                if (officeDocsPreviewOpen != null)
                                                {
                                                    officeDocsPreviewOpen.ClosePreview();
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                this.LogDebug("While closing office document preview an error has occured.", ex);
                                            }
                                        }
                                    }

                                    // The extension comes from the decrypted local file, and the
                                    // copy overwrites any file at the verified path.
                                    string fileExtension = Path.GetExtension(document.LocalFile);
                                    string newPath = businessLayer.DocumentServices.VerifyDestinationPathForANewFile(businessLayer.DataBase.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory, document.Name, fileExtension);
                                    File.Copy(document.LocalFile, newPath, true);

                                    // Asks the download manager to create an ESW file for the
                                    // copy, passing the document id as a string.
                                    businessLayer.DataBase.IXConnection.Content.DownloadManager.CreateEswFile(newPath, document.Id.ToString());

                                    // The option defaults to false. When copies are not read-only,
                                    // the dialog adds the office note by passing true.
                                    bool copyFilesInReadOnlyMode = (bool)businessLayer.OptionsServices.OptionValue.GetValue(ObsalinOptions.COPY_DOCUMENTS_IN_READONLY_ATTRIBUTE_WORKFLOW, false);
                                    if (showInfoDlgForDocNotChangeable)
                                    {
                                        ShowInfoDialogDocumentNotChangeable(sord.Name, out hidden, !copyFilesInReadOnlyMode);
                                        businessLayer.OptionsServices.OptionValue.SetValue(ObsalinOptions.MESSAGE_DOCUMENT_OPENED_REMARKS_NOT_VALID, hidden);
                                    }

                                    // Normal resets every attribute, so the copy is writable
                                    // whatever attributes it had; otherwise ReadOnly is added to
                                    // the existing ones.
                                    FileInfo fi = new FileInfo(newPath);
                                    if (copyFilesInReadOnlyMode)
                                    {
                                        fi.Attributes |= FileAttributes.ReadOnly;
                                    }
                                    else
                                    {
                                        fi.Attributes = FileAttributes.Normal;
                                    }
                                    fileName = newPath;
                                }
                                // Set just before the open call, so OnExecuted reports this
                                // document even if OpenDocument throws.
                                viewedDocument = document;
                                businessLayer.DocumentServices.OpenDocument(fileName, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the failure with name and id and shows an error; the loop then
                            // continues.
                            this.LogError($"While opening {sord.Name} document with {sord.Id} id to view, an error has occured.", ex);
                            string strInfo = string.Format(Messages.OpeningDocumentForViewFailedBecauseOfFollowingFailure, sord.Name, ex.Message);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpeningForViewFailed, strInfo, MessageBoxImage.Error);
                        }
                        finally
                        {
                            // Raised once per processed entry, carrying the opened document or
                            // null.
                            OnExecuted(new FunctionEventArgs(this, viewedDocument));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Handles failures outside the per-entry block, such as clearing the view
                // directory; this path raises no OnExecuted.
                this.LogError("While opening documents to view an error has occured.", ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpeningForViewFailed, Messages.OpeningDocumentForViewFailedBecauseOfAFailure, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds the message from the document name and, when asked, appends the office note on a
        /// new line. It shows an OK dialog, and the last parameter of the dialog call feeds
        /// showInfoDlgAgain. A null dialog result is returned as false; the callers here use only
        /// the out value. The method is virtual, so subclasses can replace the dialog.
        /// </summary>
        protected virtual bool ShowInfoDialogDocumentNotChangeable(string documentName, out bool showInfoDlgAgain, bool isOpeningOfficeDocumentInEditableMode = false)
        {
            string dialogText = string.Format(Messages.DocumentOpenedForViewCanNotBeChanged, documentName);
            if (isOpeningOfficeDocumentInEditableMode)
            {
                dialogText += $"\n{Messages.OfficeDocumentIsOpenedForView}"; //Additional entries not to let office document be saved.
            }
            return CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpenToView, dialogText, MessageBoxImage.Information, MessageBoxButton.OK, true, out showInfoDlgAgain).GetValueOrDefault();
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Only marks the instance as disposed; Preview is not released here.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }

        #endregion
    }
}
