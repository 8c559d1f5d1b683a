/*
 * Keeps two ordered lists of actions, oldest first, and moves an action between them as it is
 * undone or redone, with every context capping how many of its actions each list may hold. Record
 * trims that context's oldest undo entries, appends the new action to the undo list and then drops
 * the context's redo entries. Undo and Redo run the action, then move it to the other list through
 * the same kind of limit check. Per-context limits live in a Guid-keyed map that falls back to
 * DEFAULT_LIMIT_OF_ACTION_ITEMS. One lock object guards both lists and the map, and a recording
 * flag stops actions from being recorded again while they run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.UndoFramework.Common.Events;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.UndoFramework.Common
{
    /// <summary>
    /// Once disposed, every public method except Dispose throws ObjectDisposedException, while
    /// IsDisposed keeps answering; a second Dispose call only sets the flag again.
    /// </summary>
    public class UndoRedoActionsHistory : IUndoRedoActionsHistory
    {
        /// <summary>
        /// Default limit for maximum number of undo/redo actions per context.
        /// </summary>
        public const int DEFAULT_LIMIT_OF_ACTION_ITEMS = 50;

        #region Fields

        /// <summary>
        /// Maps a context's Guid to its custom limit; contexts absent here use
        /// DEFAULT_LIMIT_OF_ACTION_ITEMS (50). Flush with flushContext removes the entry, so that
        /// context falls back to 50.
        /// </summary>
        private Dictionary<Guid, int> _contextActionItemsLimits;
        /// <summary>
        /// Undo list in recording order: index 0 is the oldest and the end is the most recent.
        /// GetNextUndoActionFor scans from the end and ForceUndoLimit trims from the front; Dispose
        /// sets it to null.
        /// </summary>
        private List<IAction> _undoList = null;
        /// <summary>
        /// Redo list; Undo appends to it, so its end holds the most recently undone action, which
        /// GetNextRedoActionFor returns first.
        /// </summary>
        private List<IAction> _redoList = null;
        private bool _isDisposed;
        /// <summary>
        /// Cleared only while an action's Undo or Redo runs, so any Record call made from inside
        /// that action returns without storing anything.
        /// </summary>
        private bool _isRecording = true;

        #endregion

        #region Construction/Destruction

        public UndoRedoActionsHistory()
            : base()
        {
            // Both lists start empty and no limits are set, so every context starts at
            // DEFAULT_LIMIT_OF_ACTION_ITEMS.
            _undoList = new List<IAction>();
            _redoList = new List<IAction>();
            _contextActionItemsLimits = new Dictionary<Guid, int>();
        }

        #endregion

        #region IUndoRedoActionsHistory Member

        #region Events

        #region PropertyChanged

        /// <summary>
        /// Occurs when a property of the manager instance changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region ActionAdded

        /// <summary>
        /// Occurs when an action got recorded.
        /// </summary>
        public event EventHandler<ActionEventArgs> ActionAdded;

        #endregion

        #region ActionRemoved

        /// <summary>
        /// Occurs when an action got removed, because of some flush operation or if the internal action history reach its limit.
        /// </summary>
        public event EventHandler<ActionEventArgs> ActionRemoved;

        #endregion

        #region UndoingAction

        /// <summary>
        /// Occurs before an unde operation will be executed.
        /// </summary>
        public event EventHandler<ActionEventArgs> UndoingAction;

        #endregion

        #region UndoingActionDone

        /// <summary>
        /// Occurs after an unde operation was executed.
        /// </summary>
        public event EventHandler<ActionEventArgs> UndoingActionDone;

        #endregion

        #region RedoingAction

        /// <summary>
        /// Occurs before an redo operation was executed.
        /// </summary>
        public event EventHandler<ActionEventArgs> RedoingAction;

        #endregion

        #region RedoingActionDone

        /// <summary>
        /// Occurs after an redo operation was executed.
        /// </summary>
        public event EventHandler<ActionEventArgs> RedoingActionDone;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets if the instance is already disposed.
        /// </summary>
        public virtual bool IsDisposed
        {
            get
            {
                lock (locker)
                {
                    return _isDisposed;
                }
            }
            private set
            {
                // Dispose(bool) sets this while Dispose() already holds the lock; Monitor locks
                // are re-entrant on the same thread, so this does not block.
                lock (locker)
                {
                    _isDisposed = value;
                }
            }
        }

        #endregion

        #region Methods

        #region Dispose

        /// <summary>
        /// Releases used resources and will flush all actions in history.
        /// </summary>
        public void Dispose()
        {
            // The whole disposal runs under the lock, so no other thread can reach the lists while
            // their actions are disposed and the lists set to null.
            lock (locker)
            {
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }
        }

        #endregion

        #region Record

        /// <summary>
        /// Records a given action.
        /// </summary>
        /// <param name="action">Action, which should be recorded.</param>
        public void Record(IAction action)
        {
            // Checked before the argument check, so a disposed history throws
            // ObjectDisposedException even for a null action; the same guard opens every public
            // operation.
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // Calls made while Undo or Redo is running an action land here and are dropped without
            // disposing the action, so it is neither stored nor released.
            if (!_isRecording)
            {   // no recording cause of intern operation
                return;
            }

            // CheckUndoLimit trims each context's oldest undo entries to one below its limit before
            // the new action is appended, and strips contexts whose limit is zero; it returns false when
            // no context remains, e.g. for an action whose only context has limit 0.
            if (CheckUndoLimit(action))
            {   // add given action to undo action history only if it has atleast one valid undo context
                lock (locker)
                {
                    _undoList.Add(action);
                }

                // inform already registered actions changed/recorded actions
                this.OnActionAdded(new ActionEventArgs(action));

                // A new action ends what could be redone in each of its contexts, so those redo
                // entries are dropped; a redo action shared with another context only has
                // RemoveContext called for this one and stays while a context remains.
                // GetContextes is read after CheckUndoLimit, so contexts stripped there are
                // skipped.
                if (action.GetContextes() != null)
                {   // do flush for every given context
                    foreach (IUndoRedoContext context in action.GetContextes())
                    {
                        this.FlushRedo(context);
                    }
                }
            }
            else
            {   // dispose action
                // Outside of the recording pause, when Record returns the history has either
                // stored the action or disposed it.
                action.Dispose();
            }
        }

        #endregion

        #region CanUndo

        /// <summary>
        /// Gets if there is currently an possible undo operation for a given context instance.
        /// </summary>
        /// <param name="context">Undo/Redo context.</param>
        /// <returns></returns>
        public bool CanUndo(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // get all actions by the given context
            // take the action, which was performed in this context as last action
            // check if it can be undo
            IAction action = this.GetNextUndoActionFor(context);

            // Only the newest action bound to the context is asked; an older undoable action does
            // not count if the newest one reports CanUndo false.
            return ((action != null) && (action.CanUndo));
        }

        #endregion

        #region CanRedo

        /// <summary>
        /// Gets if an redo operation for the given context can be performed or not.
        /// </summary>
        /// <param name="context">Undo/Redo context to which should apply the redo.</param>
        /// <returns>True if the redo operation can be performed for the given context, otherwise false.</returns>
        public bool CanRedo(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // get all actions by the given context
            // take the action, which was performed in this context as last action
            // check if it can be open
            IAction action = this.GetNextRedoActionFor(context);

            // Same rule for redo: the most recently undone action of the context decides, and an
            // empty redo history for the context gives false.
            return ((action != null) && (action.CanRedo));
        }

        #endregion

        #region Flush

        /// <summary>
        /// Clears internal history of already performed actions.
        /// </summary>
        /// <param name="context">Undo/Redo context to flush internal action entry points.</param>
        /// <param name="flushContext">Specifies if only a specific context should be flushed, regardless of the other parameters </param>
        /// <param name="flushUndo">Specifies if the internal undo history should be flushed.</param>
        /// <param name="flushRedo">Specifieds if the internal redo history should be flushed.</param>
        public void Flush(IUndoRedoContext context, bool flushContext, bool flushUndo, bool flushRedo)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // A null context means the whole lists: flushUndo and flushRedo select which of the
            // two are cleared and disposed, and flushContext is ignored.
            if (context == null)
            {
                FlushActions(flushUndo, flushRedo);
            }
            else if (flushContext)
            {
                // flushContext clears both directions for the context regardless of flushUndo and
                // flushRedo, then forgets its custom limit; e.g. a context set to 10 reads 50 from
                // GetActionItemsLimitFor afterwards.
                FlushUndo(context);
                FlushRedo(context);

                lock (locker)
                {
                    if (_contextActionItemsLimits.ContainsKey(context.Guid))
                    {
                        _contextActionItemsLimits.Remove(context.Guid);
                    }
                }
            }
            else
            {   // flush undo and/or redo with the given context
                if (flushUndo)
                {
                    FlushUndo(context);
                }

                if (flushRedo)
                {
                    FlushRedo(context);
                }
            }
        }

        #endregion

        #region GetUndoHistory

        /// <summary>
        /// Returns history of undo actions by a given context.
        /// </summary>
        /// <param name="context">Undo/Redo context, which actions should be returned.</param>
        /// <returns>List of undo actions for a given context.</returns>
        public List<IAction> GetUndoHistory(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // Returns a fresh list in recording order, oldest first, so callers may change it
            // without affecting the history; a null context throws ArgumentNullException from
            // Filter.
            return Filter(_undoList, context);
        }

        #endregion

        #region GetRedoHistory

        /// <summary>
        /// Returns history of reundo actions by a given context.
        /// </summary>
        /// <param name="context">Undo/Redo context, which actions should be returned.</param>
        /// <returns>List of redo actions for a given context.</returns>
        public List<IAction> GetRedoHistory(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // Oldest undone action first; the last element is what Redo(context) would run next.
            return Filter(_redoList, context);
        }

        #endregion

        #region GetNextUndoActionFor

        /// <summary>
        /// Returns the next undo nex operation action by a given context.
        /// </summary>
        /// <param name="context">Undo/Redo context, to which the action should be filtered.</param>
        /// <returns>Next undo operation action for a given context, if there is no next undo operation possible null is returned.</returns>
        /// <remarks>This method will return the action, which is boud to the given context and was action most recent action performed.</remarks>
        public IAction GetNextUndoActionFor(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            IAction action = null;

            // Scans backwards so the first match is the most recent one; e.g. with [A(c1), B(c2),
            // C bound to c1 and c2] both c1 and c2 get C, and after C is undone c1 gets A and c2
            // gets B.
            lock (locker)
            {
                // start from the last action and go backwards till the first one
                for (int i = _undoList.Count - 1; i >= 0; i--)
                {
                    IAction tmpAction = _undoList[i];

                    if (tmpAction.IsBoundToContext(context))
                    {   // take the action, wisch was performed as last one for the given context
                        action = tmpAction;
                        break;
                    }
                }
            }

            return action;
        }

        #endregion

        #region GetNextRedoActionFor

        /// <summary>
        /// Returns the next redo next operation action by a given context.
        /// </summary>
        /// <param name="context">Undo/Redo context, to which the action should be filtered.</param>
        /// <returns>Next redo operation action for a given context, if there is no next redo operation possible null is returned.</returns>
        /// <remarks>This method will return the action, which is boud to the given context and was action most recent action performed.</remarks>
        public IAction GetNextRedoActionFor(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            IAction action = null;

            // Mirror of GetNextUndoActionFor over the redo list, whose end holds the action undone
            // most recently.
            lock (locker)
            {
                // start from the last action and go backwards till the first one
                for (int i = _redoList.Count - 1; i >= 0; i--)
                {
                    IAction tmpAction = _redoList[i];

                    if (tmpAction.IsBoundToContext(context))
                    {   // take the action, wisch was performed as last one for the given context
                        action = tmpAction;
                        break;
                    }
                }
            }

            return action;
        }

        #endregion

        #region Redo

        /// <summary>
        /// Executes next redo, which was performed in a given undo/redo context, action.
        /// </summary>
        /// <param name="context">Context to which should be redone.</param>
        public void Redo(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // Does nothing, and raises no events, when CanRedo is false for the context.
            if (this.CanRedo(context))
            {
                Redo(this.GetNextRedoActionFor(context));
            }
        }

        /// <summary>
        /// Executes the last performed redo operation.
        /// </summary>
        /// <param name="action">The redo action to be invoked.</param>
        public void Redo(IAction action)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // The action need not be the next one for its context, nor even be in the redo list:
            // List.Remove below then removes nothing, and the action is still appended to the undo
            // list if it passes the limit check.
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // first inform already registered items that we are going to redo an actions
            this.OnRedoingAction(new ActionEventArgs(action));

            // Pauses recording so Record calls triggered from inside action.Redo are ignored; the
            // finally restores the flag whether Redo succeeds or throws.
            _isRecording = false;

            try
            {
                action.Redo();
            }
            catch (Exception ex)
            {
                // inform already registered items that we finished the redo (fail)
                this.OnRedoingActionDone(new ActionEventArgs(action, false, ex));
                // After a failure the Done event carries the exception with success false, and the
                // rethrow skips the list moves below, so the action stays where it was in the redo
                // list.
                throw;
            }
            finally
            {
                _isRecording = true;
            }

            bool keepAction = false;

            // Moves the action to the end of the undo list, making it the next undo for its
            // contexts; CheckUndoLimit first trims those contexts' oldest undo entries.
            lock (locker)
            {
                _redoList.Remove(action);

                if (CheckUndoLimit(action))
                {
                    _undoList.Add(action);
                    keepAction = true;
                }
            }

            // Disposal and the Done event happen outside the lock; an action that no context may
            // keep is disposed before RedoingActionDone fires, so handlers then receive a disposed
            // action.
            if (!keepAction)
            {
                action.Dispose();
            }

            this.OnRedoingActionDone(new ActionEventArgs(action, true, null));
        }

        #endregion

        #region Undo

        /// <summary>
        /// Executes the last performed undo operation within a given context.
        /// </summary>
        /// <param name="context">Context to which should be undon.</param>
        public void Undo(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // Does nothing, and raises no events, when the newest action of the context cannot be
            // undone.
            if (this.CanUndo(context))
            {
                Undo(this.GetNextUndoActionFor(context));
            }
        }

        /// <summary>
        /// Executes the last performed undo action.
        /// </summary>
        /// <param name="action">The undo action to be invoked.</param>
        public void Undo(IAction action)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // first inform already registered items that we are going to undo an action
            this.OnUndoingAction(new ActionEventArgs(action));

            // Same recording pause as in Redo: changes the action makes while undoing itself are
            // not recorded as new actions.
            _isRecording = false;

            try
            {
                action.Undo();
            }
            catch (Exception ex)
            {
                // inform already registered items that we finished the undo (fail)
                this.OnUndoingActionDone(new ActionEventArgs(action, false, ex));
                // The rethrow skips the move, so a failed undo leaves the action at its place in
                // the undo list and the redo list unchanged.
                throw;
            }
            finally
            {
                _isRecording = true;
            }

            bool keepAction = false;

            // Undo list to redo list; with a context limit of 0 CheckRedoLimit strips that
            // context, and if none remain the action is disposed instead of being kept for redo.
            lock (locker)
            {
                _undoList.Remove(action);

                if (CheckRedoLimit(action))
                {
                    _redoList.Add(action);
                    keepAction = true;
                }
            }

            if (!keepAction)
            {
                action.Dispose();
            }

            // inform already registered items that we finished the undo
            this.OnUndoingActionDone(new ActionEventArgs(action, true, null));
        }

        #endregion

        #region GetActionItemsLimitFor

        /// <summary>
        /// Gets the limit of number for undo and redo actions for a given undo/redo context instance.
        /// </summary>
        /// <param name="context">Undo/Redo context, for which the limit for its undo/redo actions should be received.</param>
        /// <returns>Limit for number of undo/redo actions for a given undo/redo context.</returns>
        public int GetActionItemsLimitFor(IUndoRedoContext context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            // Reading a limit never adds a map entry; contexts without one report
            // DEFAULT_LIMIT_OF_ACTION_ITEMS.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            int result = DEFAULT_LIMIT_OF_ACTION_ITEMS;

            lock (locker)
            {
                if (_contextActionItemsLimits.ContainsKey(context.Guid))
                {
                    result = _contextActionItemsLimits[context.Guid];
                }
            }

            return result;
        }

        #endregion

        #region SetActionItemsLimitFor

        /// <summary>
        /// Sets the limit of number for undo and redo actions for a given undo/redo context instance.
        /// </summary>
        /// <param name="context">Undo/Redo context, for which the limit for its undo/redo actions should be set.</param>
        /// <param name="limitOfUndoRedoActionsInContext">Limit for number of undo/redo actions for a given undo/redo context.</param>
        /// <remarks>Every undo/redo action belongs to one or more undo/redo context instances. Each of them has a limit property to constrain 
        /// the number of undo/redo actions stored within one undo/redo action history instance.</remarks>
        public void SetActionItemsLimitFor(IUndoRedoContext context, int limitOfUndoRedoActionsInContext)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Zero is allowed: a context with limit 0 keeps no actions, since the limit checks
            // strip it from actions and dispose actions left with no context.
            if (limitOfUndoRedoActionsInContext < 0)
            {
                throw new ArgumentException("Given limit for max number of undo/redo actions in context is invalid. Limit must be greater than or equal 0.");
            }

            lock (locker)
            {
                if (_contextActionItemsLimits.ContainsKey(context.Guid))
                {
                    _contextActionItemsLimits[context.Guid] = limitOfUndoRedoActionsInContext;
                }
                else
                {
                    _contextActionItemsLimits.Add(context.Guid, limitOfUndoRedoActionsInContext);
                }

                // Applies the new limit at once to both lists; e.g. lowering a context holding 5
                // undo actions to 3 trims its 2 oldest. The nested locks inside these calls are
                // taken again on the same thread, which Monitor allows.
                ForceUndoLimit(context, limitOfUndoRedoActionsInContext);
                ForceRedoLimit(context, limitOfUndoRedoActionsInContext);
            }
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Invokes the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property, which changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread between check and call cannot lead to invoking null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region OnActionAdded

        /// <summary>
        /// Invokes the ActionAdded event.
        /// </summary>
        /// <param name="e">Event data of the event.</param>
        protected virtual void OnActionAdded(ActionEventArgs e)
        {
            // Same local-copy pattern; handlers run synchronously on the calling thread, so Record
            // continues only after every ActionAdded handler returns.
            EventHandler<ActionEventArgs> handler = this.ActionAdded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region OnActionRemoved

        /// <summary>
        /// Invokes the ActionRemoved event.
        /// </summary>
        /// <param name="e">Event data of the event.</param>
        protected virtual void OnActionRemoved(ActionEventArgs e)
        {
            EventHandler<ActionEventArgs> handler = this.ActionRemoved;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region OnUndoingAction

        /// <summary>
        /// Invokes the UndoingAction event.
        /// </summary>
        /// <param name="e">Event data of the event.</param>
        protected virtual void OnUndoingAction(ActionEventArgs e)
        {
            EventHandler<ActionEventArgs> handler = this.UndoingAction;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region OnRedoingAction

        /// <summary>
        /// Invokes the RedoingAction event.
        /// </summary>
        /// <param name="e">Event data of the event.</param>
        protected virtual void OnRedoingAction(ActionEventArgs e)
        {
            EventHandler<ActionEventArgs> handler = this.RedoingAction;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region OnUndoingActionDone

        /// <summary>
        /// Invokes the UndoingActionDone event.
        /// </summary>
        /// <param name="e">Event data of the event.</param>
        protected virtual void OnUndoingActionDone(ActionEventArgs e)
        {
            EventHandler<ActionEventArgs> handler = this.UndoingActionDone;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region OnRedoingActionDone

        /// <summary>
        /// Invokes the RedoingActionDone event.
        /// </summary>
        /// <param name="e">Event data of the event.</param>
        protected virtual void OnRedoingActionDone(ActionEventArgs e)
        {
            EventHandler<ActionEventArgs> handler = this.RedoingActionDone;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Filter

        /// <summary>
        /// Filters possible undo or redo actions depending on a given undo/redo context.
        /// </summary>
        /// <param name="listToFilter">List which should be filtered.</param>
        /// <param name="context">Undo/Redo context to the for the actions.</param>
        /// <returns>A list with all filtered actions from every contexts.</returns>
        protected List<IAction> Filter(List<IAction> listToFilter, IUndoRedoContext context)
        {
            if (listToFilter == null)
            {
                throw new ArgumentNullException("listToFilter");
            }

            // Because of this check GetUndoHistory, GetRedoHistory and the flush and limit helpers
            // all throw ArgumentNullException for a null context.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            List<IAction> helpList = new List<IAction>();

            // Holds the lock only while copying; the result is a snapshot in list order, so
            // callers such as ForceUndoLimit can remove from the source list while walking it.
            lock (locker)
            {
                foreach (IAction action in listToFilter)
                {
                    if (action.IsBoundToContext(context))
                    {
                        helpList.Add(action);
                    }
                }
            }

            return helpList;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Performs the work of releasing used resources.
        /// </summary>
        /// <param name="isDisposing"><see cref="System.Boolean"/> to check wether the Dispose() has called the method. If this flag is set FALSE the destructor has called the Dispose.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Only a Dispose() call releases the actions; IsDisposed is set in either case, so a
            // later Dispose() skips this block.
            if (isDisposing && !this.IsDisposed)
            {
                if (_undoList != null)
                {
                    foreach (IAction action in _undoList)
                    {
                        // Each Dispose is wrapped so one action throwing does not stop the rest
                        // from being disposed; the exception is discarded.
                        try
                        {
                            action.Dispose();
                        }
                        catch { }
                    }
                }

                if (_redoList != null)
                {
                    foreach (IAction action in _redoList)
                    {
                        try
                        {
                            action.Dispose();
                        }
                        catch { }
                    }
                }

                // After this the lists are null, and only the IsDisposed checks at the top of each
                // public method keep later calls from reaching them.
                _undoList = null;
                _redoList = null;
            }

            this.IsDisposed = true;
        }

        #endregion

        #region CheckUndoLimit

        /// <summary>
        /// Checks the undo limit based on the limitations within the contextes, which are attached to the undo actions. 
        /// </summary>
        /// <param name="undoAction">Undo action to check.</param>
        /// <returns>Wether the given redo action has atleast one valid context or not.</returns>
        /// <remarks>
        /// If the global undo limit is reached for every undo action attached to any undo action history instace the last action will be flushed.
        /// If a context was attached to an undo action and the context has a higher limit as its private limit it will be flushed with its own
        /// limit.
        /// Right after that, on the one side, if no more contextes are attached to an undo action the action will be disposed. On the other side,
        /// if there are more contextes attached the programm will leave the method.
        /// </remarks>
        private bool CheckUndoLimit(IAction undoAction)
        {
            // Walks each context of the action: a positive limit trims that context's existing
            // undo entries to one below the limit, leaving room for the action, a zero limit
            // strips the context from the action. Example:
            // contexts c1 (limit 50) and c2 (limit 0) leave the action with c1 only, and the
            // method returns true.
            ReadOnlyCollection<IUndoRedoContext> contextes = undoAction.GetContextes();

            if (contextes != null)
            {
                foreach (IUndoRedoContext context in contextes)
                {
                    if (context != null)
                    {
                        int context_max_actions = GetMaxNumberOfActionsFor(context);

                        if (context_max_actions > 0)
                        {
                            ForceUndoLimit(context, context_max_actions - 1);
                        }
                        else
                        {
                            undoAction.RemoveContext(context);
                        }
                    }
                }
            }

            // GetContextes is read again because the RemoveContext calls above may have changed
            // it; null or empty means the action has no place in the history.
            return undoAction.GetContextes() != null && undoAction.GetContextes().Count > 0;
        }

        #endregion

        #region CheckRedoLimit

        /// <summary>
        /// Checks the redo limit based on the limitations within the contextes, which are attached to the redo actions. 
        /// </summary>
        /// <param name="redoAction">Undo action to check.</param>
        /// <returns>Wether the given redo action has atleast one valid context or not.</returns>
        /// <remarks>
        /// If the global redo limit is reached for every redo action attached to any undo action history instace the last action will be flushed.
        /// If a context was attached to a redo action and the context has a higher limit as its private limit it will be flushed with its own
        /// limit.
        /// Right after that, on the one side, if no more contextes are attached to a redo action the action will be disposed. On the other side,
        /// if there are more contextes attached the programm will leave the method.
        /// </remarks>
        private bool CheckRedoLimit(IAction redoAction)
        {
            // Same rules as CheckUndoLimit, applied to the redo list when Undo moves an action
            // there.
            ReadOnlyCollection<IUndoRedoContext> contextes = redoAction.GetContextes();

            if (contextes != null)
            {
                foreach (IUndoRedoContext context in contextes)
                {
                    if (context != null)
                    {
                        int context_max_actions = GetMaxNumberOfActionsFor(context);

                        if (context_max_actions > 0)
                        {
                            ForceRedoLimit(context, context_max_actions - 1);
                        }
                        else
                        {
                            redoAction.RemoveContext(context);
                        }
                    }
                }
            }

            return redoAction.GetContextes() != null && redoAction.GetContextes().Count > 0;
        }

        #endregion

        #region ForceUndoLimit

        /// <summary>
        /// Enforces any recorded putative undo action to the given limit for a specific context.
        /// </summary>
        /// <param name="context">Undo/Redo actions, to which should the limit be applied.</param>
        /// <param name="maxNumberOfActions">Maximum number of undo actions.</param>
        private void ForceUndoLimit(IUndoRedoContext context, int maxNumberOfActions)
        {
            // Snapshot of this context's undo actions, oldest first; entries are visited from
            // index 0, so the oldest are trimmed first.
            List<IAction> helpList = this.Filter(_undoList, context);

            if (helpList != null && helpList.Count > 0)
            {
                int firstActionNumber = helpList.Count;

                int firstActionPosition = 0;

                // Runs Count minus maxNumberOfActions times: with 5 entries and a limit of 3,
                // positions 0 and 1 are handled and the loop stops when the counter reaches 3.
                // Each handled entry counts as gone for this context, whether it is removed or
                // only loses this context.
                while (firstActionNumber > maxNumberOfActions)
                {
                    IAction _action = helpList[firstActionPosition];

                    bool flushAction = false;

                    // An action with no context, or with only one, is removed and disposed; one
                    // shared with other contexts only has RemoveContext called for this context
                    // and stays in the list for the rest.
                    if (_action.GetContextes() == null || _action.GetContextes().Count == 0)
                    {
                        flushAction = true;
                    }
                    else if (_action.GetContextes().Count == 1)
                    {
                        flushAction = true;
                    }
                    else
                    {   // remove only the context
                        _action.RemoveContext(context);
                    }

                    // Re-reading GetContextes catches a shared action that RemoveContext left with
                    // no context, which is then removed as well.
                    if (flushAction || _action.GetContextes() == null || _action.GetContextes().Count == 0)
                    {
                        lock (locker)
                        {
                            _undoList.Remove(_action);
                        }

                        // Disposed before ActionRemoved fires, so handlers see an already disposed
                        // action.
                        _action.Dispose();

                        this.OnActionRemoved(new ActionEventArgs(_action));
                    }

                    firstActionNumber--;
                    firstActionPosition++;
                }
            }
        }

        #endregion

        #region ForceRedoLimit

        /// <summary>
        /// Enforces any recorded putative undo action to the given limit for a specific context.
        /// </summary>
        /// <param name="context">Undo/Redo actions, to which should the limit be applied.</param>
        /// <param name="maxNumberOfActions">Maximum number of redo actions.</param>
        private void ForceRedoLimit(IUndoRedoContext context, int maxNumberOfActions)
        {
            // Same trimming as ForceUndoLimit over the redo list, oldest redo entry first.
            List<IAction> helpList = this.Filter(_redoList, context);

            if (helpList != null && helpList.Count > 0)
            {
                int firstActionNumber = helpList.Count;

                int firstActionPosition = 0;

                while (firstActionNumber > maxNumberOfActions)
                {
                    IAction _action = helpList[firstActionPosition];

                    bool flushAction = false;

                    if (_action.GetContextes() == null || _action.GetContextes().Count == 0)
                    {
                        flushAction = true;
                    }
                    else if (_action.GetContextes().Count == 1)
                    {
                        flushAction = true;
                    }
                    else
                    {   // remove only the context
                        _action.RemoveContext(context);
                    }

                    if (flushAction || _action.GetContextes() == null || _action.GetContextes().Count == 0)
                    {
                        lock (locker)
                        {
                            _redoList.Remove(_action);
                        }

                        _action.Dispose();

                        this.OnActionRemoved(new ActionEventArgs(_action));
                    }

                    firstActionNumber--;
                    firstActionPosition++;
                }
            }
        }

        #endregion

        #region FlushActions

        /// <summary>
        /// Clears internal history of already performed actions.
        /// </summary>
        /// <param name="flushUndo">Specifies if the internal undo history should be flushed.</param>
        /// <param name="flushRedo">Specifieds if the internal redo history should be flushed.</param>
        private void FlushActions(bool flushUndo, bool flushRedo)
        {
            if (flushUndo)
            {
                lock (locker)
                {
                    // Copies and clears first, then disposes from the copy; ActionRemoved handlers
                    // run while the lock is held and see the list already empty.
                    List<IAction> helpList = new List<IAction>(_undoList);

                    _undoList.Clear();

                    foreach (IAction action in helpList)
                    {
                        action.Dispose();
                        this.OnActionRemoved(new ActionEventArgs(action));
                    }
                }
            }

            if (flushRedo)
            {
                lock (locker)
                {
                    // Same copy, clear and dispose order for the redo list.
                    List<IAction> helpList = new List<IAction>(_redoList);

                    _redoList.Clear();

                    foreach (IAction action in helpList)
                    {
                        action.Dispose();
                        this.OnActionRemoved(new ActionEventArgs(action));
                    }
                }
            }
        }

        #endregion

        #region FlushUndo

        /// <summary>
        /// Clears the internal history of undo actions related to an undo/redo context.
        /// </summary>
        /// <param name="context">Undo/Redo context.</param>
        private void FlushUndo(IUndoRedoContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Snapshot of the context's undo actions, so removals from the undo list below do not
            // disturb the loop.
            List<IAction> helpList = Filter(_undoList, context);

            if (helpList != null)
            {
                foreach (IAction action in helpList)
                {
                    bool flushAction = false;

                    // With exactly one context the action is removed whole, since Filter only
                    // returned actions bound to this context; with more, only RemoveContext is
                    // called, and the action goes too if that leaves it with none.
                    if (action.GetContextes() == null || action.GetContextes().Count == 1)
                    {   // if the action is free of any undo/redo contexts
                        // or this is the last and so the given context undo/redo context of an action remove it
                        flushAction = true;
                    }
                    else
                    {   // remove only the context
                        action.RemoveContext(context);
                    }

                    if (flushAction || action.GetContextes() == null || action.GetContextes().Count == 0)
                    {
                        lock (locker)
                        {
                            _undoList.Remove(action);
                        }

                        action.Dispose();

                        // inform already registered items that the action is removed from the undo stack
                        this.OnActionRemoved(new ActionEventArgs(action));
                    }
                }
            }
        }

        #endregion

        #region FlushRedo

        /// <summary>
        /// Clears the internal history of redo actions related to an undo/redo context.
        /// </summary>
        /// <param name="context">Undo/Redo context.</param>
        private void FlushRedo(IUndoRedoContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Called by Record for each context of a new action: a redo action shared with another
            // context survives there, while one bound only to this context is removed and
            // disposed.
            List<IAction> helpList = Filter(_redoList, context);

            if (helpList != null)
            {
                foreach (IAction action in helpList)
                {
                    bool flushAction = false;

                    if (action.GetContextes() == null || action.GetContextes().Count == 1)
                    {   // if the action is free of any undo/redo contexts
                        // or this is the last and so the given context undo/redo context of an action remove it
                        flushAction = true;
                    }
                    else
                    {   // remove only the context
                        action.RemoveContext(context);
                    }

                    if (flushAction || action.GetContextes() == null || action.GetContextes().Count == 0)
                    {
                        lock (locker)
                        {
                            _redoList.Remove(action);
                        }

                        action.Dispose();

                        // inform already registered items that the action is removed from the redo stack
                        this.OnActionRemoved(new ActionEventArgs(action));
                    }
                }
            }
        }

        #endregion

        #region GetMaxNumberOfActionsFor

        /// <summary>
        /// Gets the maximum number of actions per <paramref name="context"/>.
        /// </summary>
        /// <param name="context">Undo/Redo context.</param>
        /// <returns>Returns the maximum number of actions per context.</returns>
        private int GetMaxNumberOfActionsFor(IUndoRedoContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Same lookup as GetActionItemsLimitFor without the disposed check, used by
            // CheckUndoLimit and CheckRedoLimit; a missing entry yields 50.
            int result = DEFAULT_LIMIT_OF_ACTION_ITEMS;

            if (_contextActionItemsLimits.ContainsKey(context.Guid))
            {
                result = _contextActionItemsLimits[context.Guid];
            }

            return result;
        }

        #endregion

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Single lock object for both lists and the limit map, including the nested acquisitions
        /// on one thread; protected so subclasses can synchronise on the same object.
        /// </summary>
        protected object locker = new object();

        #endregion
    }
}
