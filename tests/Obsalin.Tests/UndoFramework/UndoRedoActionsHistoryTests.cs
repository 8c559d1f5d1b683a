using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obsalin.NETClient.UndoFramework.Common;
using Obsalin.NETClient.UndoFramework.Common.Events;
using Obsalin.NETClient.UndoFramework.Interfaces;
using Xunit;

namespace Obsalin.Tests.UndoFramework
{
    public class UndoRedoActionsHistoryTests
    {
        class Context : IUndoRedoContext
        {
            public Guid Guid { get; } = Guid.NewGuid();
            public bool IsFocused { get; set; }
            public IUndoRedoContext ParentContext { get; set; }
            public IUndoRedoActionsHistory UndoRedoActionsHistory { get; set; }
            public event EventHandler<UndoRedoContextEventArgs> GotFocus;
            public event EventHandler<UndoRedoContextEventArgs> LostFocus;
            public void Focus(bool focused) => (focused ? GotFocus : LostFocus)?.Invoke(this, new UndoRedoContextEventArgs(this));
        }

        // Sets a value; undo restores the old one.
        class SetValueAction : IAction
        {
            readonly List<IUndoRedoContext> contexts = new List<IUndoRedoContext>();
            readonly Dictionary<string, int> target;
            readonly int oldValue, newValue;
            public bool Disposed;
            public Action OnUndo;

            public SetValueAction(IUndoRedoContext context, Dictionary<string, int> target, int oldValue, int newValue)
            {
                contexts.Add(context);
                this.target = target; this.oldValue = oldValue; this.newValue = newValue;
            }

            public string Label => "set " + newValue;
            public bool CanUndo => true;
            public bool CanRedo => true;
            public void Undo() { OnUndo?.Invoke(); target["v"] = oldValue; }
            public void Redo() => target["v"] = newValue;
            public void Execute(object[] args) => Redo();
            public bool CanExecute(object[] args) => true;
            public void AddContext(IUndoRedoContext c) => contexts.Add(c);
            public void RemoveContext(IUndoRedoContext c) => contexts.Remove(c);
            public bool IsBoundToContext(IUndoRedoContext c) => contexts.Contains(c);
            public ReadOnlyCollection<IUndoRedoContext> GetContextes() => contexts.AsReadOnly();
            public void Dispose() => Disposed = true;
        }

        readonly Dictionary<string, int> values = new Dictionary<string, int> { { "v", 0 } };
        readonly UndoRedoActionsHistory history = new UndoRedoActionsHistory();
        readonly Context context = new Context();

        SetValueAction Set(int value, IUndoRedoContext ctx = null)
        {
            var action = new SetValueAction(ctx ?? context, values, values["v"], value);
            action.Redo();
            history.Record(action);
            return action;
        }

        [WpfFact]
        public void RecordUndoRedo()
        {
            Set(1);
            Set(2);

            history.Undo(context);
            Assert.Equal(1, values["v"]);
            history.Undo(context);
            Assert.Equal(0, values["v"]);
            Assert.False(history.CanUndo(context));

            history.Redo(context);
            Assert.Equal(1, values["v"]);
            Assert.True(history.CanRedo(context));
        }

        [WpfFact]
        public void NewActionDropsWhatCouldBeRedone()
        {
            Set(1);
            history.Undo(context);
            Set(5);

            Assert.False(history.CanRedo(context));
            Assert.Single(history.GetUndoHistory(context));
        }

        [WpfFact]
        public void LimitDropsTheOldestActionsOfTheContextOnly()
        {
            var other = new Context();
            history.SetActionItemsLimitFor(context, 2);
            var first = Set(1);
            var foreign = Set(7, other);
            Set(2);
            Set(3);

            Assert.True(first.Disposed);
            Assert.Equal(2, history.GetUndoHistory(context).Count);
            Assert.Single(history.GetUndoHistory(other));
            Assert.False(foreign.Disposed);
        }

        [WpfFact]
        public void EventsAroundUndoAndAFailedUndoKeepsTheAction()
        {
            var seen = new List<string>();
            history.UndoingAction += (s, e) => seen.Add("undoing " + e.Action.Label);
            history.UndoingActionDone += (s, e) => seen.Add("done " + e.Success);
            var action = Set(1);

            action.OnUndo = () => throw new InvalidOperationException();
            Assert.Throws<InvalidOperationException>(() => history.Undo(context));
            action.OnUndo = null;
            history.Undo(context);

            Assert.Equal(new[] { "undoing set 1", "done False", "undoing set 1", "done True" }, seen);
            Assert.Equal(0, values["v"]);
        }

        [WpfFact]
        public void NothingIsRecordedWhileAnActionIsUndone()
        {
            var action = Set(1);
            var nested = new SetValueAction(context, values, 0, 9);
            action.OnUndo = () => history.Record(nested);

            history.Undo(context);

            Assert.Empty(history.GetUndoHistory(context));
            Assert.False(nested.Disposed);
        }

        [WpfFact]
        public void StorageFollowsFocusBetweenContexts()
        {
            var storage = new UndoRedoContextesStorage();
            var other = new Context();
            IUndoRedoContext changed = null;
            storage.FocusedUndoRedoContextChanged += (s, e) => changed = e.Context;
            context.IsFocused = true;
            storage.Register(context);
            storage.Register(other);
            Assert.Same(context, changed);

            other.Focus(true);
            context.Focus(false);
            Assert.Same(other, storage.ActuallyFocusedContext);
            other.Focus(false);
            Assert.Null(storage.ActuallyFocusedContext);
            Assert.Same(other, storage.GetContext(other.Guid));
        }
    }
}
