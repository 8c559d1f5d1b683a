using System;
using System.Collections.Generic;
using System.Linq;
using EloixClient.IndexServer;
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
    /// Task that makes sure a folder (or a path of folders) exists below a folder of the archive: folders of the same name are used, missing ones created.
    /// The parent folder is the given one or, with a parent task, the folder that task created. The result is the innermost folder.
    /// </summary>
    public class CreateArchiveFolderInArchiveTask : Task
    {
        #region private fields

        private readonly int _parentFolderId;
        private readonly IReadOnlyList<Sord> _folderStructure;
        private readonly string _folderName;

        #endregion

        #region c'tors

        /// <param name="parentFolderId">folder in which the path starts</param>
        /// <param name="folderStructure">the folders of the path, outermost first (name and mask are used)</param>
        public CreateArchiveFolderInArchiveTask(int parentFolderId, IReadOnlyList<Sord> folderStructure, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            if (folderStructure == null || folderStructure.Count == 0)
            {
                throw new ArgumentException("No folders to create were given.", nameof(folderStructure));
            }

            _parentFolderId = parentFolderId;
            _folderStructure = folderStructure;
        }

        public CreateArchiveFolderInArchiveTask(int parentFolderId, string folderName, IBusinessLayer businessLayer)
            : base(businessLayer)
        {
            if (string.IsNullOrWhiteSpace(folderName))
            {
                throw new ArgumentException("No name of the folder to create was given.", nameof(folderName));
            }

            _parentFolderId = parentFolderId;
            _folderName = folderName;
        }

        #endregion

        #region public methods

        public override void Execute()
        {
            try
            {
                OnExecuting(new TaskRoutedEventArgs(this));
                ExecutionState = ExecutionState.Running;

                var parentFolder = GetParentFolder();
                if (parentFolder == null)
                {
                    Description = Messages.Exception_IdOfParentFolderToWhichFileSystemEntryHaveToBeAddIsNotAvailable;
                    ExecutionState = ExecutionState.Error;
                    return;
                }

                var folders = _folderStructure != null
                    ? _folderStructure.Select(s => Tuple.Create(s.name, s.mask))
                    : new[] { Tuple.Create(_folderName, BusinessLayer.OptionsServices.OptionValue.DefaultStructureDocMask.id) };

                foreach (var folder in folders)
                {
                    parentFolder = GetOrCreateFolder(parentFolder, folder.Item1, folder.Item2, BusinessLayer);
                }

                ExecutionResult = parentFolder;
                ExecutionState = ExecutionState.Success;
            }
            catch (Exception ex)
            {
                this.LogError("While creating a folder in the archive an error has occured.", ex);
                Description = ex.Message;
                ExecutionState = ExecutionState.Error;
            }
            finally
            {
                OnExecuted(new TaskRoutedEventArgs(this));
            }
        }

        /// <summary>
        /// Gets the sub folder of the given name, creating it with the given mask if there is none.
        /// </summary>
        public static FWFolder GetOrCreateFolder(FWFolder parentFolder, string folderName, int folderMaskId, IBusinessLayer businessLayer)
        {
            var connection = businessLayer.DataBase.IXConnection;
            var existing = connection.Content.FindSords(new FindInfo
            {
                findChildren = new FindChildren { parentId = parentFolder.Id.ToString(), endLevel = 1, mainParent = true },
                findByIndex = new FindByIndex { name = folderName }
            }).OfType<FWFolder>().FirstOrDefault(f => string.Equals(f.Name, folderName, StringComparison.CurrentCultureIgnoreCase));

            return existing ?? businessLayer.DocumentServices.CreateNewFolder(parentFolder, folderMaskId, folderName);
        }

        #endregion

        #region private methods

        private FWFolder GetParentFolder()
        {
            if (ParentTask == null)
            {
                return BusinessLayer.DataBase.IXConnection.Content.GetFolder(_parentFolderId);
            }

            return ParentTask.ExecutionState == ExecutionState.Success ? ParentTask.ExecutionResult as FWFolder : null;
        }

        #endregion
    }
}
