/*
 * Undoes and redoes an edit to a WPF TextBox by writing the stored old or new text back into its
 * Text property.
 */
using System.Windows.Controls;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.UndoFramework.Actions
{
    public class TextBlockUndoRedoAction : ControlBaseUndoRedoAction
    {
        public TextBlockUndoRedoAction(string label, IUndoRedoContext context, TextBox textBox, string oldText, string newText)
            : base(label, context, textBox, oldText, newText)
        {
        }

        /// <summary>
        /// Both checks fail after Dispose has nulled Control or the values. They also fail when the
        /// stored text itself is null.
        /// </summary>
        public override bool CanUndo
        {
            get { return this.Control is TextBox && this.UndoData != null; }
        }

        public override bool CanRedo
        {
            get { return this.Control is TextBox && this.RedoData != null; }
        }

        /// <summary>
        /// The write is passed as a delegate to CheckAccess. The string cast relies on the text
        /// given to the constructor.
        /// </summary>
        public override void Undo()
        {
            this.CheckAccess(() => ((TextBox)this.Control).Text = (string)this.UndoData);
        }

        public override void Redo()
        {
            this.CheckAccess(() => ((TextBox)this.Control).Text = (string)this.RedoData);
        }
    }
}
