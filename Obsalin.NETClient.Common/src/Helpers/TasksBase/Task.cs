using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers.Tasks;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;

namespace Obsalin.NETClient.Common.Helpers.TasksBase
{
    /// <summary>
    /// Base of the tasks a tasks manager executes: name, description, state and result of the execution, the task it depends on (parent task) and
    /// the events raised before and after the execution. Subclasses do their work in Execute.
    /// </summary>
    public abstract class Task : ITask
    {
        #region private fields

        private string _name;
        private string _description;
        private object _executionResult;
        private bool _isCanceled;
        private ExecutionState _executionState = ExecutionState.NotStarted;
        private ITask _parentTask;

        #endregion

        #region c'tors

        protected Task(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
            Guid = System.Guid.NewGuid().ToString();
            SubTasks = new ObservableCollection<ITask>();
        }

        #endregion

        #region events

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<TaskRoutedEventArgs> Executed;

        public event EventHandler<TaskRoutedEventArgs> Executing;

        #endregion

        #region public properties

        public string Guid { get; private set; }

        public int Order { get; set; }

        public IBusinessLayer BusinessLayer { get; protected set; }

        public string Name
        {
            get { return _name; }
            set { SetField(ref _name, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetField(ref _description, value); }
        }

        public object ExecutionResult
        {
            get { return _executionResult; }
            set { SetField(ref _executionResult, value); }
        }

        public bool IsCanceled
        {
            get { return _isCanceled; }
            set { SetField(ref _isCanceled, value); }
        }

        public ExecutionState ExecutionState
        {
            get { return _executionState; }
            set { SetField(ref _executionState, value); }
        }

        /// <summary>
        /// Gets or sets the task whose result this task works on; it is executed before this one.
        /// </summary>
        public ITask ParentTask
        {
            get { return _parentTask; }
            set { SetField(ref _parentTask, value); }
        }

        public ObservableCollection<ITask> SubTasks { get; private set; }

        public DataToProcessByTaskMetaData MetaData { get; set; }

        #endregion

        #region public methods

        public abstract void Execute();

        /// <summary>
        /// Marks the task as canceled; a task that has not run yet is not executed any more.
        /// </summary>
        public virtual void Cancel()
        {
            IsCanceled = true;
            if (ExecutionState == ExecutionState.NotStarted)
            {
                ExecutionState = ExecutionState.Canceled;
            }
        }

        #endregion

        #region protected methods

        protected virtual void OnExecuting(TaskRoutedEventArgs e)
        {
            Executing?.Invoke(this, e);
        }

        protected virtual void OnExecuted(TaskRoutedEventArgs e)
        {
            Executed?.Invoke(this, e);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region private methods

        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        #endregion
    }
}
