/*
 * Task that adds references to an archived entry in one or more folder paths below a start folder,
 * creating missing folders through CreateArchiveFolderInArchiveTask.GetOrCreateFolder. The entry
 * is the one passed to the constructor or, when none was passed, the FWSord result of a successful
 * parent task; without either the task ends as Canceled. Every path is walked from the same start
 * folder, and the innermost folder gets a reference unless it is already the entry's parent. The
 * result is the list of folders that got a reference; an exception ends the task as Error with its
 * message as Description.
 */
using System;
using System.Collections.Generic;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.TasksBase;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Common.Tasks
{
    /// <summary>
    /// Task that adds references to an archived entry (the given one, else the result of the parent task) in further folders:
    /// each given folder path below the start folder is created if needed and gets a reference.
    /// </summary>
    public class CreateArchiveEntryReferenceTask : Task
    {
        #region private fields

        /// <summary>
        /// Index server id of the folder in which every path starts.
        /// </summary>
        private readonly int _startFolderId;
        /// <summary>
        /// Null becomes an empty list, in which case the task succeeds with an empty result.
        /// </summary>
        private readonly List<IReadOnlyList<Sord>> _destinationFolderStructures;
        private readonly FWSord _archiveEntryToReference;

        #endregion

        #region c'tors

        /// <param name="startFolderId">folder in which the paths start</param>
        /// <param name="destinationFolderStructures">the folder paths that get a reference, outermost folder first</param>
        /// <param name="archiveEntryToReference">the entry to reference; null: the entry the parent task archived</param>
        public CreateArchiveEntryReferenceTask(int startFolderId, List<IReadOnlyList<Sord>> destinationFolderStructures, FWSord archiveEntryToReference, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            _startFolderId = startFolderId;
            _destinationFolderStructures = destinationFolderStructures ?? new List<IReadOnlyList<Sord>>();
            _archiveEntryToReference = archiveEntryToReference;
        }

        #endregion

        #region public methods

        public override void Execute()
        {
            try
            {
                OnExecuting(new TaskRoutedEventArgs(this));
                ExecutionState = ExecutionState.Running;

                var entry = _archiveEntryToReference;
                // The parent's result is used only when no entry was given and the parent
                // succeeded; otherwise entry stays null and the task is canceled.
                if (entry == null && ParentTask != null && ParentTask.ExecutionState == ExecutionState.Success)
                {
                    entry = ParentTask.ExecutionResult as FWSord;
                }
                if (entry == null)
                {
                    Description = "The entry to reference was not archived.";
                    ExecutionState = ExecutionState.Canceled;
                    return;
                }

                var connection = BusinessLayer.DataBase.IXConnection;
                // Fetched once; each path below starts again from this folder.
                var startFolder = connection.Content.GetFolder(_startFolderId);
                var references = new List<FWFolder>();
                foreach (var structure in _destinationFolderStructures)
                {
                    var folder = startFolder;
                    // A null or empty path leaves the start folder itself as the folder to
                    // reference in.
                    foreach (var sord in structure ?? new List<Sord>())
                    {
                        folder = CreateArchiveFolderInArchiveTask.GetOrCreateFolder(folder, sord.name, sord.mask, BusinessLayer);
                    }

                    // A reference in the entry's own parent folder is skipped; for example, with
                    // two paths where one ends in that parent folder, only the other gets a
                    // reference and the result holds one folder.
                    if (folder.Id != entry.ParentId)
                    {
                        connection.Ix.refSord(null, folder.Id.ToString(), entry.Id.ToString(), -1);
                        references.Add(folder);
                    }
                }

                // Holds only the folders referenced in this run, in the order of the paths.
                ExecutionResult = references;
                ExecutionState = ExecutionState.Success;
            }
            catch (Exception ex)
            {
                this.LogError("While referencing an archived entry an error has occured.", ex);
                Description = ex.Message;
                ExecutionState = ExecutionState.Error;
            }
            finally
            {
                OnExecuted(new TaskRoutedEventArgs(this));
            }
        }

        #endregion
    }
}
