/*
 * Saves one archive entry into a directory. The target directory is the constructor argument or,
 * if that is null, the string result of the parent task. The entry name is cleaned, and then the
 * task either copies a document's file or creates a directory for a folder. The written path
 * becomes both ExecutionResult and Description, which lets the sub tasks of a folder save into
 * that directory. Failures are logged and reported as ExecutionState.Error rather than thrown, and
 * OnExecuted is raised whether the task succeeded or not.
 */
using System;
using System.IO;
using System.Linq;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// Saves an archive entry into a directory of the file system: a document as its file (the archived version or the
    /// checked-out file), a folder as a directory; the tasks of the folder's entries are its sub tasks and save into the
    /// directory it has created (its execution result).
    /// </summary>
    public class SaveAsSordTask : Task
    {
        private readonly FWSord _sordToSave;
        private readonly string _destinationDirectory;
        private readonly string _nameOfSavedEntry;
        private readonly SaveEntryAsOptions _options;

        /// <param name="sordToSave">The document or folder to save.</param>
        /// <param name="destinationDirectory">The directory to save into; null takes the directory the parent task has created.</param>
        /// <param name="nameOfSavedEntry">The name of the saved file (without extension) or directory; null takes the name of the entry.</param>
        public SaveAsSordTask(FWSord sordToSave, string destinationDirectory, string nameOfSavedEntry, SaveEntryAsOptions options, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            this._sordToSave = sordToSave ?? throw new ArgumentNullException(nameof(sordToSave));
            this._destinationDirectory = destinationDirectory;
            this._nameOfSavedEntry = nameOfSavedEntry;
            this._options = options;
            Name = Messages.SaveAs + ": " + sordToSave.Name;
        }

        public override void Execute()
        {
            try
            {
                OnExecuting(new TaskRoutedEventArgs(this));
                ExecutionState = ExecutionState.Running;

                // The parent's ExecutionResult is used only when it is a string. A parent that has
                // no result, or a non-string one, gives null here, and the check below then throws
                // DirectoryNotFoundException.
                string directory = _destinationDirectory ?? ParentTask?.ExecutionResult as string;
                if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
                {
                    throw new DirectoryNotFoundException(directory);
                }

                // An empty name counts like null. Invalid file name characters become '_', so an
                // entry named "a/b" is saved as "a_b".
                string name = MakeValidFileName(string.IsNullOrEmpty(_nameOfSavedEntry) ? _sordToSave.Name : _nameOfSavedEntry);
                var document = _sordToSave as FWDocument;
                if (document != null)
                {
                    ExecutionResult = SaveDocument(document, directory, name);
                }
                else
                {
                    string newDirectory = Path.Combine(directory, name);
                    // Without OverwriteFile, this tries "name (2)", "name (3)" and so on until it
                    // finds a free path. For example, if "Invoices" and "Invoices (2)" exist, the
                    // result is "Invoices (3)". With OverwriteFile the existing directory is
                    // reused, because CreateDirectory does nothing for a directory that already
                    // exists.
                    for (int i = 2; Directory.Exists(newDirectory) && (_options & SaveEntryAsOptions.OverwriteFile) == 0; i++)
                    {
                        newDirectory = Path.Combine(directory, name + " (" + i + ")");
                    }
                    Directory.CreateDirectory(newDirectory);
                    ExecutionResult = newDirectory;
                }

                // The cast holds because both branches store a string path.
                Description = (string)ExecutionResult;
                ExecutionState = ExecutionState.Success;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing directory or source file, ends here. The task
                // reports the error through its state instead of passing the exception on.
                this.LogError($"Saving {_sordToSave.Name} (id = {_sordToSave.Id}) failed.", ex);
                Description = Messages.SavingFailed + " " + ex.Message;
                ExecutionState = ExecutionState.Error;
            }
            finally
            {
                // Raised in every case, so listeners see the final ExecutionState and Description
                // whether the save succeeded or failed.
                OnExecuted(new TaskRoutedEventArgs(this));
            }
        }

        private string SaveDocument(FWDocument document, string directory, string name)
        {
            string sourceFile;
            // In checked-out mode the source is the file of the checked-out copy. A document that
            // is not checked out gives null, and the check below turns that into
            // FileNotFoundException.
            if ((_options & SaveEntryAsOptions.SaveCheckOutFilesOfArchiveEntries) != 0)
            {
                var checkedOutDocument = BusinessLayer.CheckedOutDocumentsManager.GetCheckedOutDocument(document);
                sourceFile = checkedOutDocument != null ? checkedOutDocument.File : null;
            }
            else
            {
                // Otherwise the archived version is downloaded first, and its local file is the
                // source.
                document.Download();
                sourceFile = document.LocalFile;
            }

            if (string.IsNullOrEmpty(sourceFile) || !File.Exists(sourceFile))
            {
                throw new FileNotFoundException(document.Name, sourceFile);
            }

            // The caller's name carries no extension, so the saved file takes the source file's
            // extension: "Report" plus a source ".pdf" gives "Report.pdf".
            string extension = Path.GetExtension(sourceFile);
            string destinationFile = Path.Combine(directory, name + extension);
            // Without OverwriteFile, an existing target is not touched and DocumentServices
            // supplies another path. With OverwriteFile, the overwrite flag of File.Copy replaces
            // the existing file.
            if (File.Exists(destinationFile) && (_options & SaveEntryAsOptions.OverwriteFile) == 0)
            {
                destinationFile = BusinessLayer.DocumentServices.VerifyDestinationPathForANewFile(directory, name, extension);
            }

            File.Copy(sourceFile, destinationFile, true);
            return destinationFile;
        }

        private static string MakeValidFileName(string name)
        {
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // A null name yields an empty string. Trim runs after the replacement, so only leading
            // and trailing blanks are removed and '_' characters stay.
            return new string((name ?? string.Empty).Select(c => invalidChars.Contains(c) ? '_' : c).ToArray()).Trim();
        }
    }
}
