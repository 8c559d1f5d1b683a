/*
 * Event data carrying the undo/redo context that a focus event concerns, built on WPF's
 * RoutedEventArgs and read by the context store's handlers.
 */
using System.Windows;

using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.UndoFramework.Common.Events
{
    public class UndoRedoContextEventArgs : RoutedEventArgs
    {
        public UndoRedoContextEventArgs(IUndoRedoContext context)
        {
            this.Context = context;
        }

        public IUndoRedoContext Context { get; private set; }
    }
}
