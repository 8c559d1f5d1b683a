using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.Tasks;

namespace Obsalin.NETClient.Common.Interfaces.Tasks
{
    /// <summary>
    /// Interface ITask
    /// </summary>
    public interface ITask : INotifyPropertyChanged
    {
        /// <summary>
        ///     Gets the unique id of the task
        /// </summary>
        string Guid { get; }

        /// <summary>
        /// Gets the execution order index
        /// </summary>
        int Order { get; }

        /// <summary>
        ///     Event fired after the task has been executed
        /// </summary>
        event EventHandler<TaskRoutedEventArgs> Executed;

        /// <summary>
        ///     Event fired when the task is about to be executed
        /// </summary>
        event EventHandler<TaskRoutedEventArgs> Executing;

        /// <summary>
        ///     Gets the name of the task
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     Gets the description of the task
        /// </summary>
        string Description { get; }

        /// <summary>
        ///     Gets the result of the execution
        /// </summary>
        object ExecutionResult { get; }

        /// <summary>
        ///  Gets the cancelation flag 
        /// </summary>
        bool IsCanceled { get; }

        /// <summary>
        ///     Gets the current { ExecutionState }
        /// </summary>
        ExecutionState ExecutionState { get; }

        /// <summary>
        ///     Gets the parent task.
        /// </summary>
        ITask ParentTask { get; }

        /// <summary>
        ///     Gets the sub tasks.
        /// </summary>
        ObservableCollection<ITask> SubTasks { get; }

        /// <summary>
        ///     Gets or sets the task meta data
        /// </summary>
        DataToProcessByTaskMetaData MetaData { get; set; }

        /// <summary>
        ///     Executes this instance.
        /// </summary>
        void Execute();
    }
}
