/*
 * Watches a single TextBox and records at most one text change per focus visit. The text is
 * captured when the box gains focus. When focus leaves, a TextBlockUndoRedoAction holding the old
 * and new text is recorded in the history if the text differs. Nothing is recorded while
 * monitoring is disabled or while an undo or redo bound to the monitored context is running.
 */
using System;
using System.Windows.Controls;
using Obsalin.NETClient.UndoFramework.Interfaces;
using System.Windows;
using Obsalin.NETClient.UndoFramework.Actions;

namespace Obsalin.NETClient.UndoFramework.Monitors
{
    /// <summary>
    /// Represents a TextBlock undo/redon monitor used to record any text changes of specific TextBlock local property value.
    /// </summary>
    public class TextBlockUndoRedoMonitor : ControlBaseUndoRedoMonitor
    {
        /// <summary>
        /// Holds the initial content of the text block.
        /// </summary>
        protected string initialTxtBlockData;

        public TextBlockUndoRedoMonitor(IUndoRedoContext context, IUndoRedoActionsHistory undoRedoActionsHistory)
            : base(context, undoRedoActionsHistory)
        { }

        /// <summary>
        /// Starts TextBlock undo redo monitor.
        /// </summary>
        /// <param name="control"></param>
        public override void Monitor(object control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            // Any control that is not a TextBox throws here, before anything is attached.
            if (!(control is TextBox))
            {
                throw new InvalidOperationException("Starting monitoring value changes of specific control for redo/undo failed. Type of control must be System.Windows.Controls.TextBlock.");
            }
            // Handlers are attached on the dispatcher thread, and the text read here is the
            // baseline until the first GotFocus replaces it.
            CheckAccess(() =>
            {
                Control = control;
                initialTxtBlockData = ((TextBox)Control).Text;
                ((TextBox)Control).GotFocus += new RoutedEventHandler(TextBlock_GotFocus);
                ((TextBox)Control).LostFocus += new RoutedEventHandler(TextBlock_LostFocus);
            });
        }

        protected override void Dispose(bool isDisposing)
        {
            // Detaching both handlers stops the TextBox from keeping a reference to this monitor.
            if (isDisposing && !IsDisposed && Control != null)
            {
                ((TextBox)Control).GotFocus -= TextBlock_GotFocus;
                ((TextBox)Control).LostFocus -= TextBlock_LostFocus;
                Control = null;
            }
            IsDisposed = true;
        }

        protected virtual void TextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!IsActionUndoingRedoingInMonitoringContext && IsMonitoringEnabled)
            {
                string txtBlockData = ((TextBox)Control).Text;
                // Example: focus arrives on "abc", the user types "abcd" and leaves, and an action
                // from "abc" to "abcd" is recorded. Typing "abcd" and then back to "abc" before
                // leaving records nothing.
                if (txtBlockData != initialTxtBlockData)
                {
                    UndoRedoActionsHistory.Record(new TextBlockUndoRedoAction(string.Empty, MonitoringUndoRedoContext, ((TextBox)Control), initialTxtBlockData, txtBlockData));
                }
            }
        }

        protected virtual void TextBlock_GotFocus(object sender, RoutedEventArgs e)
        {
            // Each focus visit starts a new baseline, so the next LostFocus compares against the
            // text as it was on entry.
            initialTxtBlockData = ((TextBox)Control).Text;
        }
    }
}
