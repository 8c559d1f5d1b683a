using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;
using Obsalin.NETClient.OfficeClients.PresentationLayer;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Base of the functions of the Office add-ins: what they share to reach the host document, the archive folder and the filing tasks.
    /// </summary>
    public abstract class OfficeClientFunction : Function
    {
        /// <summary>
        /// The Office host of the add-in.
        /// </summary>
        protected static IMicrosoftOffice OfficeApplication => ObsalinClientForMicrosoftOfficePresentationLayer.OfficeApplication;

        protected static bool IsConnected(IFunctionExecutionDataProvider dataProvider)
        {
            return dataProvider?.BusinessLayer?.DataBase?.IXConnection != null;
        }

        /// <summary>
        /// The file of an open Office document (Word document, workbook or presentation alike).
        /// </summary>
        protected static string GetFileOf(IOfficeDocument document)
        {
            return document?.Core != null ? (string)Invoke(document.Core, "FullName", BindingFlags.GetProperty) : null;
        }

        /// <summary>
        /// Calls a member of an Office object by name (through IDispatch for a COM object).
        /// </summary>
        protected static object Invoke(object target, string member, BindingFlags kind, params object[] args)
        {
            return target.GetType().InvokeMember(member, kind | BindingFlags.Public | BindingFlags.Instance, null, target, args);
        }

        /// <summary>
        /// The folder selected in the archive tree.
        /// </summary>
        protected static FWSord GetSelectedFolder(IFunctionExecutionDataProvider dataProvider)
        {
            return dataProvider?.ArchiveTreeViewModel?.SelectedArchiveFolder?.Core;
        }

        protected static int GetDefaultDocumentDocMaskId(IBusinessLayer businessLayer)
        {
            var options = businessLayer.OptionsServices != null && businessLayer.OptionsServices.IsInitialized ? businessLayer.OptionsServices.OptionValue : null;
            return options?.DefaultDocumentDocMask != null ? options.DefaultDocumentDocMask.id : -1;
        }

        /// <summary>
        /// Lets the user choose an archive folder in the Controls assembly's archive-entry selection window.
        /// </summary>
        internal static FWSord SelectArchiveFolder(IBusinessLayer businessLayer)
        {
            var rootEntry = businessLayer.DataBase.IXConnection.Content.GetSord("1");
            IArchiveTreeView viewModel = new ArchiveTreeViewModel(rootEntry, false, false, true, ArchiveFolderEntriesLoadingModes.OnlyFolders, businessLayer);
            var window = new ArchiveEntrySelectionWindow
            {
                BusinessLayer = businessLayer,
                WindowTitle = Messages.SelectArchiveEntry,
                ArchiveTreeViewModel = viewModel
            };
            viewModel.LoadArchiveEntries();
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);

            var selected = window.ShowDialog() == true ? viewModel.SelectedArchiveEntry?.Core : null;
            return selected != null && !selected.IsDocument() ? selected : null;
        }

        /// <summary>
        /// Runs the filing tasks in the Controls assembly's task window, as the archive's own filing does, and gives the archive entries they filed.
        /// </summary>
        protected static List<FWSord> RunTasks(IBusinessLayer businessLayer, IEnumerable<ITask> tasks)
        {
            var taskCollection = new ObservableCollection<ITask>(tasks);
            var taskWindow = new TaskExecutionMangementWindow { BusinessLayer = businessLayer };
            taskWindow.PART_TaskExecutionManagementControl.TaskManager = new TasksExecutionManager(taskCollection, businessLayer);
            taskWindow.Start();
            CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(taskWindow);
            taskWindow.ShowDialog();

            return taskCollection.Where(t => t.ExecutionState == ExecutionState.SuccessfullyExecuted).Select(t => t.ExecutionResult).OfType<FWSord>().ToList();
        }

        /// <summary>
        /// Logs and shows the error of the function and ends it.
        /// </summary>
        protected void OnFailed(Exception ex)
        {
            this.LogError($"The function {Name} failed.", ex);
            CommonServiceManager.Instance.MessageBoxService.Show(null, Messages.InfoMessage_Title, Name, ex.Message, MessageBoxImage.Error, false);
            OnExecuted(new FunctionEventArgs(this, ex));
        }
    }
}
