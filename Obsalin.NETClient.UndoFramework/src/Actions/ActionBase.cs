/*
 * Holds an undoable action's label and its set of undo contexts, seeded with the given context and
 * every ancestor reached through ParentContext. Subclasses supply undo, redo, execute and cleanup
 * logic. The base answers context membership, raises property changes, runs work on the dispatcher
 * thread and disposes once.
 */
using Obsalin.NETClient.UndoFramework.Common;
using Obsalin.NETClient.UndoFramework.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Obsalin.NETClient.UndoFramework.Actions
{
    public abstract class ActionBase : DependencyObject, IAction, INotifyPropertyChanged, IDisposable
    {
        private HashSet<IUndoRedoContext> contextes;

        public ActionBase(string label, IUndoRedoContext context)
        {
            this.Label = label;
            // Every add, lookup and removal uses this comparer's equality, so contexts it deems
            // equal count once.
            this.contextes = new HashSet<IUndoRedoContext>(new UndoRedoContextEqualityComparer());
            // A child whose parent is a root yields two entries, and a null context leaves the set
            // empty.
            for (var c = context; c != null; c = c.ParentContext)
            {
                contextes.Add(c);
            }
        }

        public string Label { get; private set; }

        public abstract bool CanUndo { get; }

        public abstract bool CanRedo { get; }

        public abstract void Undo();
        public abstract void Redo();
        public abstract void Execute(object[] args);

        public abstract bool CanExecute(object[] canExecutiongArgs);

        /// <summary>
        /// Adds only this context, not its parents as the constructor does.
        /// </summary>
        public void AddContext(IUndoRedoContext undoContext)
        {
            if (!this.contextes.Contains(undoContext))
            {
                this.contextes.Add(undoContext);
            }
        }

        public void RemoveContext(IUndoRedoContext undoContext)
        {
            this.contextes.Remove(undoContext);
        }

        public bool IsBoundToContext(IUndoRedoContext undoContext)
        {
            // A null context is reported as unbound without querying the set.
            var isBounnd = undoContext != null && this.contextes.Contains(undoContext);
            return isBounnd;
        }

        public ReadOnlyCollection<IUndoRedoContext> GetContextes()
        {
            // This is a copy, so later additions or removals don't show in the returned
            // collection.
            var list = this.contextes.ToList();
            var readOnly = new ReadOnlyCollection<IUndoRedoContext>(list);
            return readOnly;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            InternalDispose(true);

            #pragma warning disable S2953
            GC.SuppressFinalize(this);
            #pragma warning restore S2953
        }

        public bool IsDisposed
        {
            get; protected set;
        }

        protected abstract void Dispose(bool isDisposing);

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void CheckAccess(Action action)
        {
            if (action == null)
            {
                return;
            }

            // Other threads block in Invoke until the dispatcher has run the action.
            if (this.Dispatcher.Thread == Thread.CurrentThread)
            {
                action();
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, action);
            }
        }

        private void InternalDispose(bool isDisposing)
        {
            // Only the first call clears state and calls the subclass Dispose, which then already
            // sees a null Label and contexts.
            if (isDisposing && !IsDisposed)
            {
                this.contextes = null;
                this.Label = null;

                Dispose(isDisposing);
            }
            IsDisposed = true;
        }
    }
}
