/*
 * Runs a fixed, ordered set of tasks on a thread-pool worker and lets callers pause, resume or end
 * the run from any thread. Start moves the manager into the running state and queues ExecuteTasks.
 * ExecuteTasks takes tasks one at a time by a shared index and checks the stop and cancel flags
 * before each one. FinishExecution is the single end point: the worker calls it after the loop or
 * after a start licence refusal, and Cancel calls it directly when no worker is active. The index
 * and flags are shared between caller threads and the worker, and they change only under
 * _syncRoot.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Common.Interfaces.Validator.License;
using LicenseException = Obsalin.NETClient.Licensing.Exceptions.LicenseException;

namespace Obsalin.NETClient.Controls.Common.Manager
{
    /// <summary>
    /// Executes a list of tasks one after the other (by their order, else as listed) on a background thread.
    /// Stop pauses after the running task (Start goes on with the next one), Cancel skips all tasks not yet run.
    /// Started and Finished are raised on the UI thread, TaskExecuting on the executing thread.
    /// Given a business layer, the manager asks its licence manager before the tasks run and after; a refusal fails every task.
    /// </summary>
    public class TasksExecutionManager : ITasksManager
    {
        #region private fields

        /// <summary>
        /// Guards the task index and the four flags. The property setters raise PropertyChanged
        /// while this lock is held, but Started, Finished and TaskExecuting are raised outside it.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Position of the next task to take from Tasks. It survives a Stop, so the following Start
        /// resumes there. Zero means no task has been taken yet, which is the only time the start
        /// licence check runs.
        /// </summary>
        private int _nextTaskIndex;
        private bool _isRunning;
        private bool _isFinished;
        private bool _isStopRequested;
        private bool _isCancelRequested;

        #endregion

        #region c'tors

        public TasksExecutionManager(ObservableCollection<ITask> tasks) : this(tasks, null)
        {
        }

        public TasksExecutionManager(ObservableCollection<ITask> tasks, IBusinessLayer businessLayer)
        {
            if (tasks == null)
            {
                throw new ArgumentNullException(nameof(tasks));
            }

            BusinessLayer = businessLayer;
            // Sorts by Order and keeps the listed order among equal values; for example, Order
            // values 2, 1, 1 at positions 0, 1, 2 run as position 1, then 2, then 0.
            Tasks = new ReadOnlyCollection<ITask>(tasks.Select((task, index) => new { task, index }).OrderBy(t => t.task.Order).ThenBy(t => t.index).Select(t => t.task).ToList());
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        public event ExecutionTaskManageerEventHandler Started;

        public event ExecutionTaskManageerEventHandler Finished;

        public event TaskEventHandler TaskExecuting;

        #endregion

        #region public properties

        public IBusinessLayer BusinessLayer { get; private set; }

        public bool IsDisposed { get; private set; }

        public ReadOnlyCollection<ITask> Tasks { get; private set; }

        public bool IsRunning
        {
            get { return _isRunning; }
            private set
            {
                if (_isRunning != value)
                {
                    _isRunning = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsFinished
        {
            get { return _isFinished; }
            private set
            {
                if (_isFinished != value)
                {
                    _isFinished = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region public methods

        public void Start()
        {
            lock (_syncRoot)
            {
                // Once finished by completion, cancellation or a licence refusal, the manager
                // can't be restarted; a Start while already running is ignored.
                if (IsDisposed || IsRunning || IsFinished)
                {
                    return;
                }

                _isStopRequested = false;
                IsRunning = true;
            }

            DispatcherHelper.CheckInvokeOnUI(() => Started?.Invoke(this, new ExecutionTaskManagerRoutedEventArgs(false)));
            // ExecuteTasks runs on a pool thread, so TaskExecuting, task execution and the
            // PropertyChanged notifications raised by the worker all happen off the UI thread.
            ThreadPool.QueueUserWorkItem(state => ExecuteTasks());
        }

        public void Stop()
        {
            lock (_syncRoot)
            {
                if (IsRunning)
                {
                    // Only a running manager records the request. The worker honours it before
                    // taking the next task, so the current task completes first and no Finished
                    // event follows.
                    _isStopRequested = true;
                }
            }
        }

        public void Cancel()
        {
            bool finishNow;
            lock (_syncRoot)
            {
                // The flag is set even while running. The worker loop then stops before the next
                // task and goes through the end licence check and FinishExecution itself.
                _isCancelRequested = true;
                finishNow = !IsRunning && !IsFinished;
            }

            // not running: nothing else will finish the execution
            if (finishNow)
            {
                FinishExecution();
            }
        }

        public void Dispose()
        {
            // Cancelling first lets a stopped or never-started manager still finish and raise
            // Finished; after this, Start does nothing.
            Cancel();
            IsDisposed = true;
        }

        #endregion

        #region protected methods

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region private methods

        private void ExecuteTasks()
        {
            // The start licence check runs only before the first task, so resuming after Stop
            // skips it. On a refusal, the run finishes at once with the tasks already marked
            // failed by ValidateLicense.
            if (_nextTaskIndex == 0 && !ValidateLicense(validator => validator.ValidateExecuting(Tasks, BusinessLayer)))
            {
                FinishExecution();
                return;
            }

            while (true)
            {
                ITask task;
                lock (_syncRoot)
                {
                    // Cancel wins over Stop when both are set. The index is advanced inside the
                    // lock, so FinishExecution later cancels exactly the tasks that were never
                    // taken.
                    if (_isCancelRequested || _nextTaskIndex >= Tasks.Count)
                    {
                        break;
                    }

                    if (_isStopRequested)
                    {
                        IsRunning = false;
                        return;
                    }

                    task = Tasks[_nextTaskIndex++];
                }

                // Null and already canceled tasks are skipped, and their index is already
                // consumed.
                if (task == null || task.IsCanceled)
                {
                    continue;
                }

                try
                {
                    TaskExecuting?.Invoke(this, new TaskRoutedEventArgs(task));
                    task.Execute();
                }
                catch (Exception ex)
                {
                    // An exception from a TaskExecuting handler or from Execute is logged and the
                    // loop continues; the task's own ExecutionState decides whether the run counts
                    // as successful.
                    this.LogError("While executing the task \"" + task.Name + "\" an error has occured.", ex);
                }
            }

            ValidateLicense(validator =>
            {
                // The run counts as successful only if it was not canceled and every non-null task
                // ended in Success. The lambda always returns true, so this call marks tasks
                // failed only through a LicenseException.
                validator.ValidateExecuted(Tasks, !_isCancelRequested && Tasks.All(t => t == null || t.ExecutionState == ExecutionState.Success), BusinessLayer);
                return true;
            });
            FinishExecution();
        }

        private bool ValidateLicense(Func<ITasksExecutionLicenseValidator, bool> validate)
        {
            // Execution is allowed without a business layer or licence manager, and also when no
            // validator is registered.
            if (BusinessLayer?.LicenseManager == null)
            {
                return true;
            }

            string refusal = null;
            try
            {
                var validator = BusinessLayer.LicenseManager.GetLicenseValidator<ITasksExecutionLicenseValidator>();
                if (validator == null || validate(validator))
                {
                    return true;
                }
            }
            catch (LicenseException exc)
            {
                this.LogInfo($"License validation result: {exc.Message}", exc);
                refusal = exc.Message;
            }

            // Only tasks of the concrete Task base type are marked failed. On a plain false result
            // their description is kept; on a LicenseException it is replaced by the exception
            // message.
            foreach (var task in Tasks.OfType<Obsalin.NETClient.Common.Helpers.TasksBase.Task>())
            {
                task.Description = refusal ?? task.Description;
                task.ExecutionState = ExecutionState.Failed;
            }
            return false;
        }

        private void FinishExecution()
        {
            lock (_syncRoot)
            {
                // Both the worker and Cancel reach this method; the IsFinished check under the
                // lock makes Finished fire only once.
                if (IsFinished)
                {
                    return;
                }

                if (_isCancelRequested)
                {
                    // Skip uses the shared index, so only tasks never taken are canceled; with
                    // five tasks and the index at 2, tasks 2 to 4 are canceled.
                    foreach (var task in Tasks.Skip(_nextTaskIndex).OfType<Obsalin.NETClient.Common.Helpers.TasksBase.Task>())
                    {
                        task.Cancel();
                    }
                }

                IsRunning = false;
                IsFinished = true;
            }

            // A licence refusal leaves the Task-derived tasks in the Failed state, so the result
            // here is then false.
            var succeeded = !_isCancelRequested && Tasks.All(t => t == null || t.ExecutionState == ExecutionState.Success);
            DispatcherHelper.CheckInvokeOnUI(() => Finished?.Invoke(this, new ExecutionTaskManagerRoutedEventArgs(succeeded)));
        }

        #endregion
    }
}
