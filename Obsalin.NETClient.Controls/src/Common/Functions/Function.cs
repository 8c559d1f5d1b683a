using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Controls.Common.AttachedProperties;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.Controls.Common.Functions
{
    /// <summary>
    /// Base of every user function (check out, check in, delete, search filters, ...).
    /// The functions manager creates the functions, hands them the <see cref="IFunctionExecutionDataProvider"/> and binds their <see cref="Command"/>.
    /// </summary>
    public abstract class Function : DependencyObject, IDisposable
    {
        #region fields

        /// <summary>
        /// The icon, set lazily by the functions.
        /// </summary>
        protected ImageSource icon;

        private static int _runningFunctions;

        private static readonly List<Action> _actionsAfterRunningFunctions = new List<Action>();

        #endregion

        #region events

        /// <summary>
        /// Raised before the function is executed.
        /// </summary>
        public event EventHandler<FunctionEventArgs> Executing;

        /// <summary>
        /// Raised by the function when its job is done, failed or was canceled.
        /// </summary>
        public event EventHandler<FunctionEventArgs> Executed;

        #endregion

        #region properties

        /// <summary>
        /// The id of the function, used for user rights and the option "EnabledFunctions".
        /// </summary>
        public FunctionsHelper ObsalinFunction { get; set; }

        public string Name { get; set; }

        public Guid GUID { get; protected set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// The command that starts the function.
        /// </summary>
        public RoutedCommand Command { get; set; }

        public virtual ImageSource Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /// <summary>
        /// The data provider used when the arguments of a call bring none.
        /// </summary>
        public IFunctionExecutionDataProvider FunctionExecutionDataProvider { get; set; }

        public bool IsDisposed { get; protected set; }

        #endregion

        #region methods

        /// <summary>
        /// Whether the function can be executed with the given arguments.
        /// </summary>
        public bool CanExecute(object args)
        {
            if (IsDisposed
                || !FunctionAttachedProperties.GetIsEnabledByUserRight(this)
                || !FunctionAttachedProperties.GetIsEnabledByOption(this))
            {
                return false;
            }

            return InternalCanExecute(args);
        }

        /// <summary>
        /// Executes the function with the given arguments.
        /// </summary>
        public void Execute(object args)
        {
            if (IsDisposed)
            {
                return;
            }

            Executing?.Invoke(this, new FunctionEventArgs(this));
            _runningFunctions++;
            try
            {
                InternalExecute(args);
            }
            finally
            {
                if (--_runningFunctions == 0)
                {
                    var actions = _actionsAfterRunningFunctions.ToArray();
                    _actionsAfterRunningFunctions.Clear();
                    Array.ForEach(actions, action => action());
                }
            }
        }

        /// <summary>
        /// Runs the action once the running function has returned (at once if none runs), e.g. the disposal of a window's
        /// layers that a function, which goes on with them, closes.
        /// </summary>
        public static void InvokeWhenNoFunctionRuns(Action action)
        {
            if (_runningFunctions == 0)
            {
                action();
            }
            else
            {
                _actionsAfterRunningFunctions.Add(action);
            }
        }

        protected abstract bool InternalCanExecute(object args);

        protected abstract void InternalExecute(object args);

        /// <summary>
        /// Gets the data provider of the arguments (a data provider or a <see cref="FunctionExecutionEventArgs"/>), else the one of the function.
        /// </summary>
        protected IFunctionExecutionDataProvider GetFunctionExecutionDataProvider(object args)
        {
            IFunctionExecutionDataProvider dataProvider = args as IFunctionExecutionDataProvider;

            if (dataProvider == null && args is FunctionExecutionEventArgs)
            {
                dataProvider = ((FunctionExecutionEventArgs)args).FunctionExecutionDataProvider;
            }

            return dataProvider ?? FunctionExecutionDataProvider;
        }

        /// <summary>
        /// Gets the parameter of type T: the arguments themselves, the parameter of a <see cref="FunctionExecutionEventArgs"/>,
        /// or the parameter of the routed command the data provider holds.
        /// </summary>
        protected T GetParameter<T>(object args) where T : class
        {
            T parameter = args as T;

            if (parameter == null && args is FunctionExecutionEventArgs)
            {
                parameter = ((FunctionExecutionEventArgs)args).Parameter as T;
            }

            if (parameter == null)
            {
                IFunctionExecutionDataProvider dataProvider = GetFunctionExecutionDataProvider(args);
                if (dataProvider != null)
                {
                    parameter = (dataProvider.CommandExecutedRoutedEventArgs != null ? dataProvider.CommandExecutedRoutedEventArgs.Parameter as T : null)
                                ?? (dataProvider.CommandCanExecuteRoutedEventArgs != null ? dataProvider.CommandCanExecuteRoutedEventArgs.Parameter as T : null);
                }
            }

            return parameter;
        }

        protected void OnExecuted(FunctionEventArgs e)
        {
            Executed?.Invoke(this, e);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }

        #endregion
    }
}
