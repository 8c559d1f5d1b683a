/*
 * Collects the selected archive documents into temporary copies and passes them to the document
 * services to create one mail with them as attachments. InternalCanExecute enables the command
 * only when these are all present: a business layer with document services, the document file
 * access right, an existing temp files directory, no deleted entry in the selection, and at least
 * one selected entry that offers a file. InternalExecute first empties that shared temp directory.
 * It then copies each permitted document into the directory under a verified name, collects the
 * copies, creates the mail and empties the directory again. Failures for a single entry are shown
 * and skipped, and OnExecuted is raised from the finally block.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    /// <summary>
    /// Command wrapper for sending selected documents by mail; it keeps no state of its own beyond
    /// what the base class holds.
    /// </summary>
    public class MailFunction : Function
    {
        #region Fields

        /// <summary>
        /// Public and static so the identifier can be read without constructing the function; the
        /// constructor copies it into GUID.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("F1743AFD-4D5C-43D0-A65C-CF99DE2C3A9C");

        #endregion

        #region Constructor
        /// <summary>
        /// Binds the function to the DocumentMail right, which InternalExecute also checks per
        /// entry, and to the mail command; the tooltip is left empty.
        /// </summary>
        public MailFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DocumentMail;
            Name = Messages.SendDocPerMail;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = Commands.ArchiveManagementCommands.Mail;
        }

        #endregion

        #region Override

        /// <summary>
        /// The image is assigned through the property setter only while the field icon is still
        /// null, so the lookup happens once as long as the setter fills that field.
        /// </summary>
        public override ImageSource Icon
        {
            get
            {
                if(icon == null)
                {
                    Icon = StaticData.Images.Versenden16;
                }
                return icon;
            }
        }

        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;
            // The argument may carry its own provider; anything else falls back to the provider
            // held by the function instance.
            IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            if (functionExecutionDataProvider == null)
            {
                functionExecutionDataProvider = FunctionExecutionDataProvider;
            }
            // At least one selected entry is required; an empty or missing selection leaves
            // hasSelectedDocsAFile false, which disables the command.
            bool hasSelectedSords = functionExecutionDataProvider != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider != null
                && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords() != null
                && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0;

            bool hasBusinessLayer = functionExecutionDataProvider != null && functionExecutionDataProvider.BusinessLayer != null;
            bool hasSelectedDocsAFile = false;
            // Each link of the chain is null-checked so that a partly initialised business layer
            // disables the command instead of throwing.
            bool hasDocumentFileAccessRight = functionExecutionDataProvider != null && functionExecutionDataProvider.BusinessLayer != null
                && functionExecutionDataProvider.BusinessLayer.UserRightServices != null
                && functionExecutionDataProvider.BusinessLayer.UserRightServices.HasDocumentFileAccessRight;

            bool hasDocumentServices = functionExecutionDataProvider != null && functionExecutionDataProvider.BusinessLayer != null && functionExecutionDataProvider.BusinessLayer.DocumentServices != null;

            // The directory must already exist on disk because InternalExecute copies the
            // attachment files into it.
            bool hasTempFilesDirectcory = functionExecutionDataProvider != null && functionExecutionDataProvider.DataBaseLayer != null
                && !string.IsNullOrEmpty(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory)
                && Directory.Exists(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory);

            bool containsSelectedDeletedEntry = false;
            // The first deleted entry ends the scan with containsSelectedDeletedEntry true, which
            // disables the command whatever the other entries hold.
            if(hasSelectedSords)
            {
                foreach (FWSord selectedEntry in functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    if (selectedEntry.Core.deleted)
                    {
                        containsSelectedDeletedEntry = true;
                        break;
                    }

                    // Outside the checked-out section a document counts only if HasFile is set;
                    // inside it, only a non-empty CheckedoutFile counts. For example, a folder
                    // plus a document with a file in a normal section gives true: the folder is
                    // skipped and the document sets the flag.
                    if (functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection != ApplicationSections.CheckedOutEntries)
                    {
                        if(!selectedEntry.IsDocument() || !((FWDocument)selectedEntry).HasFile)
                        {
                            continue;
                        }

                        hasSelectedDocsAFile = true;
                        continue;
                    }
                    else
                    {
                        if(selectedEntry.IsDocument() && !string.IsNullOrEmpty(((FWDocument)selectedEntry).CheckedoutFile))
                        {
                            hasSelectedDocsAFile = true;
                            continue;
                        }
                    }
                }
            }

            // All six conditions must hold; one document with a file is enough even if other
            // selected entries are folders.
            if (hasBusinessLayer && hasSelectedDocsAFile && hasDocumentFileAccessRight && hasDocumentServices && hasTempFilesDirectcory && (!containsSelectedDeletedEntry))
            {
                canExecute = true;
            }
            return canExecute;
        }

        protected override void InternalExecute(object args)
        {
            IFunctionExecutionDataProvider functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            // Receives the paths of the copies that really exist; this list is what CreateMailWith
            // gets.
            List<string> preparedAttachmentFiles = new List<string>();
            if (functionExecutionDataProvider == null)
            {
                functionExecutionDataProvider = FunctionExecutionDataProvider;
            }
            try
            {
                // No null checks on the provider chain here; any exception it raises is handled by
                // the outer catch.
                System.Collections.ObjectModel.ObservableCollection<FWSord> entries = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();

                // With a null selection neither the temp directory nor the mail is touched; an
                // empty selection still reaches CreateMailWith with an empty list.
                if (entries != null)
                {
                    /*Clear Temp files directory*/
                    functionExecutionDataProvider.BusinessLayer.DocumentServices.DeleteDirectoryEntries(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory);

                    // Each entry is processed in its own try block, so one failing document does
                    // not stop the others from being attached.
                    foreach (FWSord sord in entries)
                    {
                        try
                        {
                            // Refreshes the entry before its rights and document state are read,
                            // so the checks below use the latest server data.
                            sord.Refresh();
                            bool hasUserRight = functionExecutionDataProvider.BusinessLayer.UserRightServices.HasUserRightToExecuteFunctionFor(sord, Obsalin.NETClient.Common.Helpers.Functions.DocumentMail);
                            bool isDocument = sord.IsDocument();
                            // Entries that are not documents, or for which the user lacks the
                            // DocumentMail right, produce an information message and are skipped.
                            if (!hasUserRight || !isDocument)
                            {
                                string strInfo = string.Format(Messages.SendingDocumentPerMailNotPossibleItsNoDocumentOrUserHasNoRights, sord.Name);
                                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.SendingAsAttachmentNotPossible, strInfo, MessageBoxImage.Information);
                                continue;
                            }
                            // The local-file copy below relies on this cast producing a document,
                            // which the IsDocument check above guards.
                            var document = sord as FWDocument;
                            string newPath = string.Empty;

                            // Only stored documents outside the checked-out section are decrypted.
                            // A null result means decryption failed and the entry is skipped with
                            // a message; otherwise LocalFile is pointed at the decrypted file so
                            // that the copy below uses it.
                            if (functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection != ApplicationSections.CheckedOutEntries && document.HasFile)
                            {
                                var localTemp = document.Decrypt(functionExecutionDataProvider.BusinessLayer);

                                if (localTemp == null)
                                {
                                    //Decryption failed
                                    string strInfo = string.Format(Messages.Message_SendingDocPerMailNotPossibleDocIsEncrypted, sord.Name);
                                    CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.AddingAsEmailAttachmentNotPossible, strInfo, MessageBoxImage.Information);
                                    continue;
                                }
                                else
                                {
                                    /* Use the downloaded and decrypted file as source file*/
                                    document.LocalFile = localTemp;
                                }
                            }

                            // The file name is built from the entry name plus a dot and the
                            // version extension; for a document named Invoice with extension pdf
                            // the candidate is Invoice.pdf in the temp directory. The document
                            // services decide the final path.
                            newPath = functionExecutionDataProvider.BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory, sord.Name, string.Concat(".", document.Version.Core.ext));

                            // Normal sections copy LocalFile and overwrite any existing file. The
                            // checked-out section copies the checked-out file, but only when it
                            // exists on disk; otherwise nothing is copied.
                            if (functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection != ApplicationSections.CheckedOutEntries)
                            {
                                File.Copy(document.LocalFile, newPath, true);
                            }
                            else
                            {
                                bool hasDownloadedCheckedoutDocuments = (!string.IsNullOrEmpty(document.CheckedoutFile) && File.Exists(document.CheckedoutFile));
                                if (hasDownloadedCheckedoutDocuments)
                                {
                                    File.Copy(document.CheckedoutFile, newPath, true);
                                }
                            }

                            // Only copies that exist are collected, so a checked-out document
                            // without a file on disk silently yields no attachment.
                            bool saveFileExist = !string.IsNullOrEmpty(newPath) && File.Exists(newPath);
                            if (saveFileExist)
                            {
                                preparedAttachmentFiles.Add(newPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the failure and shows an error naming the entry; the loop then
                            // continues with the next entry.
                            this.LogError($"Adding element: {sord.Name} as attachment to email has failed.", ex);
                            string strInfo = string.Format(Messages.AddingDocumentAsAttachmentFailedBecauseOfFollowingFailure, sord.Name, ex.Message);
                            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.AddingAsEmailAttachmentFailed, strInfo, MessageBoxImage.Error);
                        }
                    }

                    // The mail is created with whatever was collected, and the temp directory is
                    // emptied again after CreateMailWith returns.
                    functionExecutionDataProvider.BusinessLayer.DocumentServices.CreateMailWith(preparedAttachmentFiles);
                    /*Clear Temp files directory*/
                    functionExecutionDataProvider.BusinessLayer.DocumentServices.DeleteDirectoryEntries(functionExecutionDataProvider.DataBaseLayer.ApplicationTempFilesDirectory);
                }
            }
            catch(Exception ex)
            {
                // Handles errors outside the per-entry block, such as a missing provider, clearing
                // the directory or creating the mail.
                this.LogError("While adding documents as attachments to a mail an error has occured.", ex);
                CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.AddingAsEmailAttachmentFailed, Messages.WhileSendingDocumentAsAttachmentAnErrorHasOccured, MessageBoxImage.Error);
            }
            finally
            {
                // Raised exactly once per run, whether the run succeeded or failed.
                OnExecuted(new FunctionEventArgs(this));
            }
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Only marks the instance as disposed; nothing else is released here.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }

        #endregion
    }
}
