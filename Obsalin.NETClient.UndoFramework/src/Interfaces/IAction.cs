/*
 * Declares a disposable action with a label that can be executed with an argument array, undone
 * and redone, each guarded by its own check, and that can be bound to undo/redo contexts and list
 * them read-only.
 */
using System;
using System.Collections.ObjectModel;

namespace Obsalin.NETClient.UndoFramework.Interfaces
{
    public interface IAction : IDisposable
    {
        string Label { get; }

        bool CanUndo { get; }

        bool CanRedo { get; }

        void Undo();

        void Redo();

        void Execute(object[] args);

        bool CanExecute(object[] canExecutiongArgs);

        void AddContext(IUndoRedoContext undoContext);

        void RemoveContext(IUndoRedoContext undoContext);

        bool IsBoundToContext(IUndoRedoContext undoContext);

        ReadOnlyCollection<IUndoRedoContext> GetContextes();
    }
}
