/*
 * Event data naming the task concerned, set once at construction and not checked for null.
 */
namespace Obsalin.NETClient.Common.Helpers.EventArgs
{
    using System;
    using Common.Interfaces.Tasks;

    public class TaskRoutedEventArgs : EventArgs
    {
        public TaskRoutedEventArgs(ITask task)
        {
            Task = task;
        }

        public ITask Task { get; private set; }
    }
}
