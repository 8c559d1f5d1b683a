using System;
using System.Windows.Input;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Undoes the last action recorded in the undo history of the archive tree.
    /// </summary>
    public class UndoFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("2662A6C7-2AD1-403B-B4F0-F669BE080995");

        public UndoFunction()
        {
            ObsalinFunction = FunctionsHelper.Undo;
            Name = Messages.Undo;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ApplicationCommands.Undo;
        }

        protected override bool InternalCanExecute(object args)
        {
            var archiveTree = GetFunctionExecutionDataProvider(args)?.ArchiveTreeViewModel;
            return archiveTree?.UndoRedoActionsHistory != null && archiveTree.UndoRedoActionsHistory.CanUndo(archiveTree);
        }

        protected override void InternalExecute(object args)
        {
            var archiveTree = GetFunctionExecutionDataProvider(args).ArchiveTreeViewModel;
            archiveTree.UndoRedoActionsHistory.Undo(archiveTree);
            OnExecuted(new FunctionEventArgs(this, true));
        }
    }

    /// <summary>
    /// Redoes the last action undone in the undo history of the archive tree.
    /// </summary>
    public class RedoFunction : OfficeClientFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("7F79AFA5-2B91-43A0-9266-643E7B514D53");

        public RedoFunction()
        {
            ObsalinFunction = FunctionsHelper.Redo;
            Name = Messages.Redo;
            GUID = FUNCTION_GUID;
            ToolTip = string.Empty;
            Command = ApplicationCommands.Redo;
        }

        protected override bool InternalCanExecute(object args)
        {
            var archiveTree = GetFunctionExecutionDataProvider(args)?.ArchiveTreeViewModel;
            return archiveTree?.UndoRedoActionsHistory != null && archiveTree.UndoRedoActionsHistory.CanRedo(archiveTree);
        }

        protected override void InternalExecute(object args)
        {
            var archiveTree = GetFunctionExecutionDataProvider(args).ArchiveTreeViewModel;
            archiveTree.UndoRedoActionsHistory.Redo(archiveTree);
            OnExecuted(new FunctionEventArgs(this, true));
        }
    }
}
