/*
 * Saves selected archive documents to the local file system under a name or folder the user picks.
 * InternalCanExecute requires at least one selected document with an available file and the
 * document file access right. It also requires that no entry in the selection is deleted or
 * reported by the checked-out manager. InternalExecute takes the entries, section and business
 * layer either from a tuple argument or from a data provider. It opens a save file dialog for one
 * document or a folder browser for several, and first decrypts a single archived document to get
 * its extension. A converter turns the target into save tasks, which run in a modal task window,
 * after which the user may open the target folder in Explorer.
 */
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Documents;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Functions.ArchiveManagementFunctions
{
    public class SaveAsFunction : Function
    {
        /// <summary>
        /// Fixed identifier assigned to GUID in the constructor.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("5A2BD13E-E8C5-4EEB-B980-2455A8FADA35");

        /// <summary>
        /// Binds the function to the SaveAs function key, its display name and the
        /// SaveAsSordElement command.
        /// </summary>
        public SaveAsFunction() : base()
        {
            this.ObsalinFunction = global::Obsalin.NETClient.Common.Helpers.Functions.SaveAs;
            this.Name = Messages.SaveAs;
            this.GUID = FUNCTION_GUID;
            this.ToolTip = string.Empty;
            this.Command = ArchiveManagementCommands.SaveAsSordElement;
        }

        public override System.Windows.Media.ImageSource Icon
        {
            get
            {
                // On the first read, while icon is still null, assigns the SaveAs image through
                // Icon.
                if (icon == null)
                {
                    Icon = StaticData.Images.SaveAs16;
                }

                return icon;
            }
        }

        protected override bool InternalCanExecute(object args)
        {
            bool canExecute = false;

            // The provider is resolved from args; when none is found, every flag below stays false
            // and the result is false.
            var functionExecutionDataProvider = this.GetFunctionExecutionDataProvider(args);
            bool isFileExisting = false;
            bool areSelectedArchiveEntriesState = functionExecutionDataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords() != null && functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords().Count > 0;
            bool hasBusinessLayer = functionExecutionDataProvider?.BusinessLayer != null;
            bool hasDocumentFileAccessRight = functionExecutionDataProvider?.BusinessLayer?.UserRightServices != null && functionExecutionDataProvider.BusinessLayer.UserRightServices.HasDocumentFileAccessRight;
            bool isSelectedArchiveEntryDeleted = false;
            bool isSelectedArchiveDocumentCheckedOutByOtherUser = false;
            // Stops at the first deleted entry or the first entry reported by the checked-out
            // manager. One document with a file is enough to set isFileExisting, and folders
            // neither enable nor block the function. Example: a folder plus a document with a file
            // can be saved, but two folders cannot.
            if (areSelectedArchiveEntriesState)
            {
                foreach (var archiveEntry in functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords())
                {
                    if (archiveEntry.Core.deleted)
                    {
                        isSelectedArchiveEntryDeleted = true;
                        break;
                    }
                    else if (functionExecutionDataProvider.BusinessLayer?.CheckedOutDocumentsManager.IsDocumentCheckedOutByActuallyUser(archiveEntry as FWDocument) == true)
                    {
                        isSelectedArchiveDocumentCheckedOutByOtherUser = true;
                        break;
                    }
                    else if (functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection != ApplicationSections.CheckedOutDocumentsOutbox)
                    {
                        if (archiveEntry.IsDocument() && ((FWDocument)archiveEntry).HasFile)
                        {
                            isFileExisting = true;
                            continue;
                        }
                    }
                    else if (archiveEntry.IsDocument() && ! string.IsNullOrEmpty(((FWDocument)archiveEntry).CheckedoutFile))
                    {
                        isFileExisting = true;
                        continue;
                    }
                }
            }

            if (areSelectedArchiveEntriesState && hasDocumentFileAccessRight && isFileExisting && hasBusinessLayer && ! isSelectedArchiveEntryDeleted && ! isSelectedArchiveDocumentCheckedOutByOtherUser)
            {
                canExecute = true;
            }

            return canExecute;
        }

        /// <summary>
        /// Accepts three shapes of args. A tuple of entries, section and business layer is used as
        /// is. An IFunctionExecutionDataProvider is read for the same three values, and anything
        /// else falls back to the function's own provider.
        /// </summary>
        protected override void InternalExecute(object args)
        {
            var functionExecutionDataProvider = args as IFunctionExecutionDataProvider;
            var archiveEntriesAndSectionTupel = args as Tuple<ObservableCollection<FWSord>, ApplicationSections, global::Obsalin.NETClient.Common.Interfaces.Business.IBusinessLayer>;
            string chosenFolderPath = string.Empty;
            string chosenElementNameForSaving = null;
            global::Obsalin.NETClient.Common.Interfaces.Business.IBusinessLayer businessLayer = null;
            ObservableCollection<FWSord> selectedArchiveEntries = null;
            ApplicationSections applicationSection = default(ApplicationSections);
            // Options build up along the way: OverwriteFile for the single-document dialog, whose
            // OverwritePrompt has already asked the user, and SaveCheckOutFilesOfArchiveEntries
            // for the outbox.
            SaveEntryAsOptions options = SaveEntryAsOptions.None;

            if (archiveEntriesAndSectionTupel != null)
            {
                selectedArchiveEntries = archiveEntriesAndSectionTupel.Item1;
                applicationSection = archiveEntriesAndSectionTupel.Item2;
                businessLayer = archiveEntriesAndSectionTupel.Item3;
            }
            else
            {
                if (functionExecutionDataProvider == null)
                {
                    functionExecutionDataProvider = this.FunctionExecutionDataProvider;
                }

                selectedArchiveEntries = functionExecutionDataProvider.SelectedArchiveEntriesProvider.GetSelectedSords();
                applicationSection = functionExecutionDataProvider.SelectedArchiveEntriesProvider.ItemsOfSection;
                businessLayer = functionExecutionDataProvider.BusinessLayer;
            }

            try
            {
                // Only documents are counted; the count chooses between the file dialog and the
                // folder browser, while the converter later still receives the whole selection.
                int countOfSelectedDocuments = 0;
                FWDocument firstSelectedDocument = null;

                if (selectedArchiveEntries != null)
                {
                    foreach (var selectedArchiveEntry in selectedArchiveEntries)
                    {
                        if (selectedArchiveEntry.IsDocument())
                        {
                            countOfSelectedDocuments += 1;

                            if (firstSelectedDocument == null)
                            {
                                firstSelectedDocument = selectedArchiveEntry as FWDocument;
                            }
                        }
                    }
                }

                if (countOfSelectedDocuments == 0)
                {
                    // Should never be possible when using this function over the ui.
                    this.OnExecuted(new FunctionEventArgs(this));
                    return;
                }
                else if (countOfSelectedDocuments == 1)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = Messages.SaveDocumentAs;
                    // Starts in the user's documents folder (SpecialFolder.Personal).
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    saveFileDialog.OverwritePrompt = true;

                    // Without a Version no extension is known, so the dialog opens with no filter,
                    // default extension or suggested name.
                    if (firstSelectedDocument.Version != null)
                    {
                        string fileExtension = string.Empty;

                        if (applicationSection != ApplicationSections.CheckedOutDocumentsOutbox)
                        {
                            // Archived documents are decrypted first; the outbox branch skips this
                            // and takes the extension from the checked-out file instead.
                            bool wasDecryptedSuccessfully = this.DecryptDocument(firstSelectedDocument, businessLayer);

                            if (!wasDecryptedSuccessfully)
                            {
                                this.LogDebug($"File could not be saved as because it could not be decrypted.");

                                var message = string.Format(Messages.SavingDocumentNotPossibleDocNotDecrypted, firstSelectedDocument.Name);
                                // The message box is shown on the UI thread and a failure to show
                                // it is only logged, so the abort below is still reported.
                                DispatcherHelper.CheckInvokeOnUI(() =>
                                {
                                    try
                                    {
											bool? result = CustomMessageBoxWindow.Show(Messages.InfoMessage_Title, Messages.SaveAsNotPossible, message, MessageBoxImage.Asterisk);
									}
                                    catch (Exception ex)
                                    {
                                        this.LogError($"While showing message box window an error has occured.", ex);
									}
								});

								this.OnExecuted(new FunctionEventArgs(this, true));
                                return;
                            }

                            fileExtension = firstSelectedDocument.Version.Core.ext;
                        }
                        else
                        {
                            var checkedOutDocument = businessLayer.CheckedOutDocumentsManager.GetCheckedOutDocument(firstSelectedDocument);
                            // GetExtension keeps the leading dot, which is trimmed here: a
                            // checked-out file "offer.docx" gives "docx", and a file without an
                            // extension gives an empty string.
                            fileExtension = Path.GetExtension(checkedOutDocument.File)?.TrimStart('.');
                        }

                        saveFileDialog.DefaultExt = fileExtension;
                        saveFileDialog.AddExtension = true;
                        saveFileDialog.Filter = Messages.SaveAs_DocumentType + fileExtension;
                        // Example: a document named "Invoice" with extension "pdf" gets the filter
                        // Messages.SaveAs_DocumentType + "pdf" and the suggested name
                        // "Invoice.pdf".
                        saveFileDialog.FileName = firstSelectedDocument.Name + "."+fileExtension;
                    }

                    // Cancel and closing the dialog both yield a result other than true and are
                    // reported as an abort.
                    if (saveFileDialog.ShowDialog() != true)
                    {
                        this.LogDebug($"Save as was aborted by user while choosing destination path.");

                        this.OnExecuted(new FunctionEventArgs(this, true));
                        return;
                    }
                    else
                    {
                        // The folder and the base name are kept separately; the extension in the
                        // chosen file name is dropped here and not passed to the converter.
                        chosenFolderPath = Path.GetDirectoryName(saveFileDialog.FileName);
                        chosenElementNameForSaving = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                    }

                    options |= SaveEntryAsOptions.OverwriteFile;
                }
                else
                {
                    // With several documents only a target folder is chosen, and
                    // chosenElementNameForSaving stays null for the converter.
                    var folderSelectionDialog = new System.Windows.Forms.FolderBrowserDialog();
                    folderSelectionDialog.Description = Messages.ChooseFolderForSaveAs;

                    var folderSelectionResult = folderSelectionDialog.ShowDialog();

                    if (folderSelectionResult != System.Windows.Forms.DialogResult.OK)
                    {
                        this.LogDebug($"Save as was aborted by user while choosing destination path.");

                        this.OnExecuted(new FunctionEventArgs(this, true));
                        return;
                    }

                    chosenFolderPath = folderSelectionDialog.SelectedPath;
                }

                // An empty path or a folder that does not exist ends the run as an abort without
                // creating tasks.
                bool shouldSaveAsFolderBeValidated = !string.IsNullOrEmpty(chosenFolderPath) && Directory.Exists(chosenFolderPath);

                if (! shouldSaveAsFolderBeValidated)
                {
                    this.OnExecuted(new FunctionEventArgs(this, true));
                    return;
                }

                var converter = new FWSordToSaveAsSordTaskConverter(chosenFolderPath, chosenElementNameForSaving, businessLayer);

                if (applicationSection == ApplicationSections.CheckedOutDocumentsOutbox)
                {
                    options |= SaveEntryAsOptions.SaveCheckOutFilesOfArchiveEntries;
                }

                // If the converter returns null or a different collection type, the as cast gives
                // null and only Executed is raised, with no task window.
                var saveAsTasks = converter.Convert(selectedArchiveEntries, null, options, CultureInfo.CurrentCulture) as ObservableCollection<ITask>;

                if (saveAsTasks != null)
                {
                    // The task manager is attached and Start is called before ShowDialog, which
                    // returns only when the window is closed.
                    TaskExecutionMangementWindow taskExecutionManagementWindow = new TaskExecutionMangementWindow() { BusinessLayer = businessLayer };
                    taskExecutionManagementWindow.PART_TaskExecutionManagementControl.TaskManager = new TasksExecutionManager(saveAsTasks);
                    taskExecutionManagementWindow.Start();

                    CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskExecutionManagementWindow);
                    taskExecutionManagementWindow.ShowDialog();

                    // Executed is raised before the Explorer question, so listeners are notified
                    // without waiting for that prompt.
                    this.OnExecuted(new FunctionEventArgs(this));

                    if (CommonServiceManager.Instance.MessageBoxService != null)
                    {
                        // The singular or plural wording follows the number of tasks, not the
                        // number of documents; Yes opens chosenFolderPath with Process.Start, and
                        // a null answer counts as No.
                        var infoText = saveAsTasks.Count == 1 ? Messages.ShouldDestinationFolderOfSavedArchiveElementBeShowedInExplorer : Messages.ShouldDestinationFolderOfSavedArchiveElementsBeShowedInExplorer;
                        if(CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Messages.OpenFolderInExplorer, infoText, MessageBoxImage.Question, MessageBoxButton.YesNo) ?? false)
                        {
                            Process.Start(chosenFolderPath);
                        }
                    }
                }
                else
                {
                    this.OnExecuted(new FunctionEventArgs(this));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from a dialog or the converter, is logged with the
                // target folder and reported through Executed with the exception; no message box
                // is shown here.
                this.LogError($"Saving documents in {chosenFolderPath} directory failed.", ex);

                this.OnExecuted(new FunctionEventArgs(this, ex));
            }
        }

        /// <summary>
        /// Runs document.Decrypt through DispatcherHelper.CheckInvokeOnUI and reports success only
        /// when a path comes back. An exception from Decrypt is logged and leaves the path null,
        /// which returns false. On success the returned path is stored as the document's LocalFile.
        /// </summary>
        private bool DecryptDocument(FWDocument document, global::Obsalin.NETClient.Common.Interfaces.Business.IBusinessLayer businessLayer)
        {
            bool wasDecryptedSuccessfully = false;
            string decryptedDocumentFilePath = null;

            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                try
                {
                    decryptedDocumentFilePath = document.Decrypt(businessLayer);
                }
                catch(Exception ex)
                {
                    this.LogError($"While decrypting archive document an error has occured.", ex);
                }
            });

		
            if (decryptedDocumentFilePath != null)
            {
                document.LocalFile = decryptedDocumentFilePath;
                wasDecryptedSuccessfully = true;
            }

            return wasDecryptedSuccessfully;
        }

        /// <summary>
        /// Only marks the instance as disposed.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            this.IsDisposed = true;
        }
    }
}
