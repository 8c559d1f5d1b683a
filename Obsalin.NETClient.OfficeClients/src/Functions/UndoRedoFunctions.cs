/*
 * One base class serves both undo and redo. A flag set in the constructor picks the function id,
 * name and command, and decides which history call runs; the two subclasses only supply that flag
 * and a GUID. Both read the undo history from the data provider's archive tree view model and pass
 * that tree into each history call.
 */
using System;
using System.Windows.Input;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Functions
{
    /// <summary>
    /// Undoes or redoes the last action of the undo history of the archive tree.
    /// </summary>
    public abstract class UndoRedoFunction : OfficeClientFunction
    {
        /// <summary>
        /// Set once in the constructor; every branch below reads it, so an instance never switches
        /// between undo and redo.
        /// </summary>
        private readonly bool _isUndo;

        protected UndoRedoFunction(bool isUndo, Guid guid)
        {
            _isUndo = isUndo;
            ObsalinFunction = isUndo ? FunctionsHelper.Undo : FunctionsHelper.Redo;
            Name = isUndo ? Messages.Undo : Messages.Redo;
            GUID = guid;
            ToolTip = string.Empty;
            // Ties the function to the standard WPF Undo or Redo command.
            Command = isUndo ? ApplicationCommands.Undo : ApplicationCommands.Redo;
        }

        protected override bool InternalCanExecute(object args)
        {
            var archiveTree = GetFunctionExecutionDataProvider(args)?.ArchiveTreeViewModel;
            var history = archiveTree?.UndoRedoActionsHistory;
            // False without a data provider, tree or history; InternalExecute dereferences all
            // three without checks and relies on this having passed.
            return history != null && (_isUndo ? history.CanUndo(archiveTree) : history.CanRedo(archiveTree));
        }

        protected override void InternalExecute(object args)
        {
            var archiveTree = GetFunctionExecutionDataProvider(args).ArchiveTreeViewModel;
            if (_isUndo)
            {
                archiveTree.UndoRedoActionsHistory.Undo(archiveTree);
            }
            else
            {
                archiveTree.UndoRedoActionsHistory.Redo(archiveTree);
            }

            // Always reports true; the outcome of the history call is not inspected.
            OnExecuted(new FunctionEventArgs(this, true));
        }
    }

    public class UndoFunction : UndoRedoFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("2662A6C7-2AD1-403B-B4F0-F669BE080995");

        public UndoFunction() : base(true, FUNCTION_GUID)
        {
        }
    }

    public class RedoFunction : UndoRedoFunction
    {
        public static readonly Guid FUNCTION_GUID = new Guid("7F79AFA5-2B91-43A0-9266-643E7B514D53");

        public RedoFunction() : base(false, FUNCTION_GUID)
        {
        }
    }
}
