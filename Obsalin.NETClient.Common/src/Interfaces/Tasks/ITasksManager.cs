using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Tasks
{
    /// <summary>
    /// Interface ITasksManager
    /// </summary>
    public interface ITasksManager : INotifyPropertyChanged, IDisposable
    {
        #region Events

        /// <summary>
        ///     Event is fired when the execution of camera tasks has been started. This event is syncronous
        /// </summary>
        event ExecutionTaskManageerEventHandler Started;

        /// <summary>
        ///     Event is fired when the execution of camera tasks has been compteled.This event is syncronous
        /// </summary>
        event ExecutionTaskManageerEventHandler Finished;

        /// <summary>
        /// Is used to inform outside about different states and messages asynchronous
        /// </summary>
        event TaskEventHandler TaskExecuting;

        #endregion

        /// <summary>
        ///     Gets indication if the manager is already disposed
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        ///     Gets the readonly collection of tasks
        /// </summary>
        ReadOnlyCollection<ITask> Tasks { get; }

        /// <summary>
        ///     Gets if the manager is currently running
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        ///     Gets if the manager has been finished
        /// </summary>
        bool IsFinished { get; }

        /// <summary>
        ///     Stops the execution of the task
        /// </summary>
        void Stop();

        /// <summary>
        ///     Starts the execution of the task
        /// </summary>
        void Start();

        /// <summary>
        ///     Cancels the task
        /// </summary>
        void Cancel();
    }
}
