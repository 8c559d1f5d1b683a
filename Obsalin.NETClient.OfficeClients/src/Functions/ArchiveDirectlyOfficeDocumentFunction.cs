using System;
using System.Collections.Generic;
using System.IO;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Tasks;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Saves the active Office document and files a copy of it into the folder selected in the archive tree, with the index data read from it.
    /// </summary>
    public class ArchiveDirectlyOfficeDocumentFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("F74084FA-04ED-4E3A-83C5-B9C7C6CE5802");

        public ArchiveDirectlyOfficeDocumentFunction()
        {
            ObsalinFunction = FunctionsHelper.ArchiveDirectlyOfficeDocument;
            Name = Messages.Archive;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
        }

        protected override bool InternalCanExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            return IsConnected(dataProvider) && OfficeApplication?.GetActiveOfficeDocument() != null && (!IsFolderSelectedInTree || GetSelectedFolder(dataProvider) != null);
        }

        protected override void InternalExecute(object args)
        {
            var dataProvider = GetFunctionExecutionDataProvider(args);
            try
            {
                var document = OfficeApplication.GetActiveOfficeDocument();
                document.Save();

                // the host holds the document open: its saved copy in the window's temp folder is filed
                var businessLayer = dataProvider.BusinessLayer;
                string file = Path.Combine(businessLayer.DataBase.ApplicationTempFilesDirectory, Path.GetFileName(GetFileOf(document)));
                File.Copy(GetFileOf(document), file, true);

                FWSord folder = IsFolderSelectedInTree ? GetSelectedFolder(dataProvider) : SelectArchiveFolder(businessLayer);
                if (folder == null)
                {
                    OnExecuted(new FunctionEventArgs(this, false));
                    return;
                }

                var filed = RunTasks(businessLayer, new ITask[] { new AddFileSystemEntryToArchiveTask(file, folder.Id, -1, GetDefaultDocumentDocMaskId(businessLayer), businessLayer) });
                foreach (FWSord archiveEntry in filed)
                {
                    OnArchived(businessLayer, archiveEntry);
                }

                OnExecuted(new FunctionEventArgs(this, filed));
            }
            catch (Exception ex)
            {
                OnFailed(ex);
            }
        }

        /// <summary>
        /// Whether the folder is the one selected in the archive tree (else the user chooses it).
        /// </summary>
        protected virtual bool IsFolderSelectedInTree => true;

        /// <summary>
        /// Called for each archive entry the document was filed as.
        /// </summary>
        protected virtual void OnArchived(IBusinessLayer businessLayer, FWSord archiveEntry)
        {
        }
    }
}
