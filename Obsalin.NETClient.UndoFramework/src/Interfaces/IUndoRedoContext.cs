/*
 * Declares an undo/redo context identified by a Guid, with a focus state and focus events, a
 * parent context and the action history it uses.
 */
using System;
using Obsalin.NETClient.UndoFramework.Common.Events;

namespace Obsalin.NETClient.UndoFramework.Interfaces
{
    public interface IUndoRedoContext
    {
        Guid Guid { get; }

        bool IsFocused { get; }

        IUndoRedoContext ParentContext { get; }

        IUndoRedoActionsHistory UndoRedoActionsHistory { get; }

        event EventHandler<UndoRedoContextEventArgs> GotFocus;

        event EventHandler<UndoRedoContextEventArgs> LostFocus;
    }
}
