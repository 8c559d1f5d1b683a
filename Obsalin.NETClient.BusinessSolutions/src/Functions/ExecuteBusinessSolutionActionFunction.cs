/*
 * Runs a business solution button as a client function. The action definition arrives as the
 * function parameter, and the selected archive entries come from the execution data provider.
 * InternalCanExecute enables the button only when there is a definition, an index server
 * connection and a selection that fits the button's access rules. InternalExecute builds an
 * ActionExecutor from the static dialog and error helpers below, then runs the action for each
 * selected entry, one after the other, on a worker task. Each result is handed to ExecuteEvents,
 * and OnExecuted is raised on the UI thread when the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.BusinessSolutions.ActionExecution;
using Obsalin.NETClient.BusinessSolutions.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Commands;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using ArchiveEntrySelectionWindow = Obsalin.NETClient.Controls.Windows.ArchiveEntrySelectionWindow;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.BusinessSolutions.Functions
{
    /// <summary>
    /// Executes the action of a business solution button (its <see cref="ActionDefinition.ActionDefinition"/> is the parameter)
    /// for the selected archive entries.
    /// </summary>
    public class ExecuteBusinessSolutionActionFunction : Function
    {
        /// <summary>
        /// Fixed identifier assigned to GUID in the constructor, so every instance reports the same
        /// id.
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("6C0E4D7A-2B7F-4E53-9A61-3F1D2C8B5E47");

        /// <summary>
        /// Binds the function to its entry in the functions helper, its display name and the routed
        /// command, and leaves the tooltip empty.
        /// </summary>
        public ExecuteBusinessSolutionActionFunction()
        {
            ObsalinFunction = FunctionsHelper.ExecuteBusinessSolutionAction;
            Name = Messages.ExecuteBusinessSolutionAction;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ArchiveManagementCommands.ExecuteBusinessSolutionAction as RoutedCommand;
        }

        /// <summary>
        /// The button is disabled when the parameter holds no action or no index server connection
        /// can be reached, which InternalExecute also rejects. Otherwise the ribbon button's access
        /// rules decide against the current selection.
        /// </summary>
        protected override bool InternalCanExecute(object args)
        {
            var actionDefinition = GetParameter<ActionDefinition.ActionDefinition>(args);
            var dataProvider = GetFunctionExecutionDataProvider(args);

            if (actionDefinition?.Action == null || dataProvider?.BusinessLayer?.DataBase?.IXConnection == null)
            {
                return false;
            }

            return IsAccessible(actionDefinition.Ribbon?.Button?.Access, dataProvider.SelectedArchiveEntriesProvider?.GetSelectedSords());
        }

        protected override void InternalExecute(object args)
        {
            var actionDefinition = GetParameter<ActionDefinition.ActionDefinition>(args);
            var dataProvider = GetFunctionExecutionDataProvider(args);
            var ixConnection = dataProvider?.BusinessLayer?.DataBase?.IXConnection;
            // ToList copies the selection before the worker task starts, so later selection
            // changes in the UI do not change which entries are processed.
            var archiveEntries = dataProvider?.SelectedArchiveEntriesProvider?.GetSelectedSords()?.ToList();

            // Missing input ends the function at once with a failed result, and no worker task is
            // started.
            if (actionDefinition?.Action == null || ixConnection == null || archiveEntries == null || archiveEntries.Count == 0)
            {
                OnExecuted(new FunctionEventArgs(this, false));
                return;
            }

            // The selectors and ShowError are called from the worker task, and each one moves its
            // dialog to the UI thread itself.
            var executor = new ActionExecutor(ixConnection,
                                              (types, locale) => SelectSolutionType(ixConnection, types, locale),
                                              (selectTree, root, locale) => SelectTreeEntry(dataProvider.BusinessLayer, selectTree, root, locale),
                                              ShowError);
            string solutionName = actionDefinition.Action.SolutionName;

            // the server calls run beside the UI; dialogs and events go back to the UI thread
            Task.Run(() =>
            {
                try
                {
                    // Entries are processed strictly in sequence, so a dialog for one entry is
                    // answered before the next entry starts. A failed precondition or a cancel on
                    // one entry skips only that entry.
                    foreach (var archiveEntry in archiveEntries)
                    {
                        executor.Execute(actionDefinition, archiveEntry, result => executor.ExecuteEvents(result, dataProvider, solutionName));
                    }
                }
                catch (Exception ex)
                {
                    // An exception that escapes Execute, for example from a precondition call,
                    // stops all remaining entries. Errors of the final server call are already
                    // caught and shown inside the executor.
                    this.LogError($"An error occured while executing business solution action '{actionDefinition.Ribbon?.Button?.Name}'.", ex);
                    ShowError(actionDefinition.Action.Locale?.ErrorDialogTitle ?? actionDefinition.Ribbon?.Button?.Name, ex.Message);
                }
                finally
                {
                    // The finally block reports success even after an error or a cancel. An
                    // asynchronous automation service call started by the executor may still be
                    // running when this fires.
                    DispatcherHelper.CheckInvokeOnUI(() => OnExecuted(new FunctionEventArgs(this, true)));
                }
            });
        }

        /// <summary>
        /// An entry fits the button's access: its kind (document, folder), the number of selected entries and its solution type.
        /// </summary>
        private static bool IsAccessible(ActionDefinitionAccess access, IList<FWSord> archiveEntries)
        {
            // An empty selection never grants access, even when the button has no access rules.
            if (archiveEntries == null || archiveEntries.Count == 0)
            {
                return false;
            }

            // Without access rules, any non-empty selection is allowed.
            if (access == null)
            {
                return true;
            }

            // Example: with two entries selected and IsMultiSelectionAllowed false, this returns
            // false before any entry is inspected.
            if (archiveEntries.Count > 1 && !access.IsMultiSelectionAllowed)
            {
                return false;
            }

            foreach (var archiveEntry in archiveEntries)
            {
                bool isDocument = archiveEntry.IsDocument();
                // Every entry must fit. Documents rejects folders, Folders rejects documents, and
                // any other value of AllowedArchiveEntryTypes lets both kinds through.
                if ((access.AllowedArchiveEntryTypes == AllowedArchiveEntryTypes.Documents && !isDocument)
                    || (access.AllowedArchiveEntryTypes == AllowedArchiveEntryTypes.Folders && isDocument))
                {
                    return false;
                }

                if (access.SolutionTypes.Count > 0)
                {
                    // The entry's solution type is read as text from the index field group named
                    // by the constant and must be in the list. An empty list puts no limit on
                    // types.
                    var solutionType = ObjKeyHelper.DataToString(ObjKeyHelper.TryGetObjKeyDataFor(archiveEntry.Core.objKeys, Constants.SOLUTION_TYPE_INDEX_FIELD_GROUP_ID));
                    if (!access.SolutionTypes.Contains(solutionType))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the type dialog on the UI thread and returns the chosen type through the captured
        /// local. Null, returned when the dialog is not confirmed, is what the executor treats as a
        /// cancel.
        /// </summary>
        private static SolutionType SelectSolutionType(FWConnection ixConnection, IList<SolutionType> solutionTypes, ActionDefinitionLocale locale)
        {
            SolutionType solutionType = null;
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                var window = new SolutionTypeSelectionWindow(solutionTypes, locale);
                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);
                if (window.ShowDialog() == true)
                {
                    solutionType = window.SelectedSolutionType;
                }
            });

            return solutionType;
        }

        private static TreeSelection SelectTreeEntry(IBusinessLayer businessLayer, ActionDefinitionSelectTree selectTree, string root, ActionDefinitionLocale locale)
        {
            TreeSelection treeSelection = null;
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                // An empty root falls back to the fixed object id "1" as the top entry of the
                // tree.
                var rootEntry = businessLayer.DataBase.IXConnection.Content.GetSord(string.IsNullOrEmpty(root) ? "1" : root);
                // When documents may be chosen, folder contents load as entries are expanded;
                // otherwise the tree loads folders only.
                var loadingMode = selectTree.AreDocumentsSelectable ? ArchiveFolderEntriesLoadingModes.OnExpandingArchiveEntry : ArchiveFolderEntriesLoadingModes.OnlyFolders;
                IArchiveTreeView viewModel = new ArchiveTreeViewModel(rootEntry, selectTree.AreDocumentsSelectable, false, true, loadingMode, businessLayer);

                var window = new ArchiveEntrySelectionWindow
                {
                    BusinessLayer = businessLayer,
                    WindowTitle = locale?.TreeDialogTitle ?? Messages.SelectArchiveEntry,
                    AdditionalHeader = locale?.TreeDialogHeader,
                    ArchiveTreeViewModel = viewModel
                };
                // Entries are loaded after the view model is attached to the window and before the
                // dialog opens.
                viewModel.LoadArchiveEntries();
                CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(window);

                var selected = window.ShowDialog() == true ? viewModel.SelectedArchiveEntry?.Core : null;
                // A confirmed pick of a kind that is not selectable, such as a document when only
                // folders are allowed, is dropped and yields null, just like a cancel.
                if (selected != null && (selected.IsDocument() ? selectTree.AreDocumentsSelectable : selectTree.AreFoldersSelectable))
                {
                    // The selection carries the entry's name and its object id as text, which the
                    // executor puts into the action configuration.
                    treeSelection = new TreeSelection(selected.Name, selected.Id.ToString());
                }
            });

            return treeSelection;
        }

        /// <summary>
        /// Can be called from any thread, because it moves to the UI thread. The message box shows
        /// the hand icon and a single OK button, and the title is passed for two of its texts.
        /// </summary>
        private static void ShowError(string title, string message)
        {
            DispatcherHelper.CheckInvokeOnUI(() => CommonServiceManager.Instance.MessageBoxService.Show(null, title, title, message, MessageBoxImage.Hand, MessageBoxButton.OK));
        }
    }
}
