/*
 * Base for undo actions that keep a control plus one value to restore on undo and one to apply on
 * redo. Subclasses decide how those values reach the control.
 */
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.UndoFramework.Actions
{
    public abstract class ControlBaseUndoRedoAction : ActionBase
    {
        protected ControlBaseUndoRedoAction(string label, IUndoRedoContext context, object control, object undoData, object redoData)
            : base(label, context)
        {
            this.Control = control;
            this.UndoData = undoData;
            this.RedoData = redoData;
        }

        public object Control { get; protected set; }

        public object UndoData { get; set; }

        public object RedoData { get; set; }

        /// <summary>
        /// Running the action applies the redo value. A first Execute and a later Redo therefore
        /// set the same state, and CanExecute follows CanRedo for the same reason.
        /// </summary>
        public override void Execute(object[] args)
        {
            this.Redo();
        }

        public override bool CanExecute(object[] canExecutiongArgs)
        {
            return this.CanRedo;
        }

        /// <summary>
        /// Only when isDisposing is true are the control and both values dropped. When it is false,
        /// nothing is cleared.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                this.Control = null;
                this.UndoData = null;
                this.RedoData = null;
            }
        }
    }
}
