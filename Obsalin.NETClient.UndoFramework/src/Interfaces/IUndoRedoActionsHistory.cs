/*
 * Declares a disposable history that records actions and checks, undoes, redoes, flushes and lists
 * them per undo/redo context. It declares events for actions being added and removed and for the
 * start and end of each undo and redo, plus property-change notifications. Flush takes separate
 * flags for the context itself, its undo entries and its redo entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.UndoFramework.Common;

namespace Obsalin.NETClient.UndoFramework.Interfaces
{
    public interface IUndoRedoActionsHistory : IDisposable, INotifyPropertyChanged
    {
        event EventHandler<ActionEventArgs> ActionAdded;

        event EventHandler<ActionEventArgs> ActionRemoved;

        event EventHandler<ActionEventArgs> UndoingAction;

        event EventHandler<ActionEventArgs> UndoingActionDone;

        event EventHandler<ActionEventArgs> RedoingAction;

        event EventHandler<ActionEventArgs> RedoingActionDone;

        bool IsDisposed { get; }

        void Record(IAction action);

        bool CanUndo(IUndoRedoContext context);

        bool CanRedo(IUndoRedoContext context);

        void Undo(IUndoRedoContext context);

        void Redo(IUndoRedoContext context);

        void Flush(IUndoRedoContext context, bool flushContext, bool flushUndo, bool flushRedo);

        List<IAction> GetUndoHistory(IUndoRedoContext context);

        List<IAction> GetRedoHistory(IUndoRedoContext context);
    }
}
