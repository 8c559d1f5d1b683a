/*
 * Event data reporting whether a run of tasks succeeded; the flag is set once in the constructor.
 */
namespace Obsalin.NETClient.Common.Helpers.EventArgs
{
    using System;

    public class ExecutionTaskManagerRoutedEventArgs : EventArgs
    {
        public ExecutionTaskManagerRoutedEventArgs(bool tasksExecutedSuccessfully)
        {
            TasksExecutedSuccessfully = tasksExecutedSuccessfully;
        }

        public bool TasksExecutedSuccessfully { get; private set; }
    }
}
