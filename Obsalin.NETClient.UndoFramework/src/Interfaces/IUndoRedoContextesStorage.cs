/*
 * Declares a disposable registry of undo/redo contexts that registers and unregisters them, looks
 * one up by its Guid, and exposes the currently focused context along with an event for focus
 * changes and property-change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.UndoFramework.Common.Events;

namespace Obsalin.NETClient.UndoFramework.Interfaces
{
    public interface IUndoRedoContextesStorage : IDisposable, INotifyPropertyChanged
    {
        event EventHandler<UndoRedoContextEventArgs> FocusedUndoRedoContextChanged;

        bool IsDisposed { get; }

        IUndoRedoContext ActuallyFocusedContext { get; }

        IReadOnlyCollection<IUndoRedoContext> Contextes { get; }

        void Register(IUndoRedoContext context);

        void UnRegister(IUndoRedoContext context);

        IUndoRedoContext GetContext(Guid contextGuid);
    }
}
