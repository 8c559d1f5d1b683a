/*
 * A dialog that drives the task manager held by the embedded TaskExecutionManagementControl,
 * offering start, stop and cancel both as routed commands and as buttons. The three commands are
 * static RoutedUICommand instances created lazily by EnsureCommand and shared by all windows. Each
 * window binds them to TaskManagerControlCommand_Executed through its own InternalCommandBindings
 * list. OnApplyTemplate runs Initialize, which adds those bindings, rewires the Closing, Finished
 * and button click handlers, and registers styles with the theme manager. When the manager raises
 * Finished, only the Close button stays visible, and the dialog closes itself with DialogResult
 * true if the event reports success. Closing detaches the handlers, disposes the task manager and
 * unregisters the styles.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Interaction logic for taskexecutionmangementwindow.xaml
    /// </summary>
    [TemplatePart(Name = "PART_TaskExecutionManagementControl", Type = typeof(TaskExecutionManagementControl))]
    [TemplatePart(Name = "PART_StartButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_StopButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_CancelButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_CloseButton", Type = typeof(Button))]
    public partial class TaskExecutionMangementWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        #region Fields (2)

        /// <summary>
        /// Indexed directly by the CommandId value; because the ids start at 1, slot 0 is never
        /// filled.
        /// </summary>
        protected static RoutedUICommand[] internalComands;
        protected IList<CommandBinding> internalCommandBindings;

        /// <summary>
        /// Start is 1, so Stop is 2 and Cancel is 3; these values double as indexes into
        /// internalComands.
        /// </summary>
        protected enum CommandId
        {
            Start = 1,
            Stop,
            Cancel,
        }
        #endregion Fields

        #region Constructors

        static TaskExecutionMangementWindow()
        {
            // Length 4 covers indexes 0 to 3, and Cancel at 3 is the largest id the array can
            // hold; a further id would need a longer array.
            internalComands = new RoutedUICommand[4];
        }

        public TaskExecutionMangementWindow()
        {
            this.InitializeComponent();
            this.Title = Messages.InfoMessage_Title;
        }

        #endregion Constructors

        #region Properties (5)

        /// <summary>
        /// Gets or sets businesslayer for all using managers.
        /// </summary>
        public IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// Each access goes through EnsureCommand, so every window and caller gets the same
        /// instance; TaskManagerControlCommand_Executed relies on this when it compares e.Command
        /// by reference.
        /// </summary>
        public static RoutedUICommand StartCommand
        {
            get
            {
                return EnsureCommand(CommandId.Start);
            }
        }

        public static RoutedUICommand StopCommand
        {
            get
            {
                return EnsureCommand(CommandId.Stop);
            }
        }

        public static RoutedUICommand CancelCommand
        {
            get
            {
                return EnsureCommand(CommandId.Cancel);
            }
        }
        /// <summary>
        /// Created once per window and reused, so Initialize's Contains check can recognise
        /// bindings already added when the template is applied again.
        /// </summary>
        protected IList<CommandBinding> InternalCommandBindings
        {
            get
            {
                if (this.internalCommandBindings == null)
                {
                    this.internalCommandBindings = new List<CommandBinding>();
                    this.internalCommandBindings.Add(new CommandBinding(StartCommand, this.TaskManagerControlCommand_Executed));
                    this.internalCommandBindings.Add(new CommandBinding(StopCommand, this.TaskManagerControlCommand_Executed));
                    this.internalCommandBindings.Add(new CommandBinding(CancelCommand, this.TaskManagerControlCommand_Executed));
                }
                return this.internalCommandBindings;
            }
        }
        #endregion Properties

        #region Methods (11)

        // Public Methods (4) 

        public void Start()
        {
            try
            {
                // Starting requires a non-null manager with at least one task; a manager that
                // reports IsRunning but is already finished counts as not running, so Start is
                // still called on it.
                var hasTasks = this.PART_TaskExecutionManagementControl.TaskManager != null && this.PART_TaskExecutionManagementControl.TaskManager.Tasks != null && this.PART_TaskExecutionManagementControl.TaskManager.Tasks.Count > 0;
                var isRunning = this.PART_TaskExecutionManagementControl.TaskManager != null && this.PART_TaskExecutionManagementControl.TaskManager.IsRunning && !this.PART_TaskExecutionManagementControl.TaskManager.IsFinished;
                if (hasTasks && !isRunning)
                {
                    this.PART_TaskExecutionManagementControl.TaskManager.Start();
                }
            }
            catch (Exception exc)
            {
                this.LogError("While starting execution of tasks an error has occured.", exc);
            }
        }

        /// <summary>
        /// Stops current running tasks execution
        /// </summary>
        public void Stop()
        {
            try
            {
                // Uses the same running test as Start: IsRunning must be true and IsFinished
                // false, otherwise nothing happens.
                var isRunning = this.PART_TaskExecutionManagementControl.TaskManager != null && this.PART_TaskExecutionManagementControl.TaskManager.IsRunning && !this.PART_TaskExecutionManagementControl.TaskManager.IsFinished;
                if (isRunning)
                {
                    this.PART_TaskExecutionManagementControl.TaskManager.Stop();
                }
            }
            catch (Exception exc)
            {
                this.LogError("While stopping execution of tasks, an error has occured.", exc);
            }
        }

        /// <summary>
        /// Cancels the manager only if it is running, then ends the dialog with DialogResult false
        /// even when nothing was running.
        /// </summary>
        public void Cancel()
        {
            try
            {
                var isRunning = this.PART_TaskExecutionManagementControl.TaskManager != null && this.PART_TaskExecutionManagementControl.TaskManager.IsRunning && !this.PART_TaskExecutionManagementControl.TaskManager.IsFinished;
                if (isRunning)
                {
                    this.PART_TaskExecutionManagementControl.TaskManager.Cancel();
                }
                // Setting DialogResult on a modal window also closes it; if the window was not
                // opened with ShowDialog the assignment throws, and the catch closes it directly
                // instead.
                try
                {
                    this.DialogResult = false;
                }
                catch
                {
                    this.Close();
                }
            }
            catch (Exception exc)
            {
                this.LogError("While canceling execution of tasks, an error has occured.", exc);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.Initialize();
        }
        // Protected Methods (7) 

        protected virtual void Initialize()
        {
            try
            {
                // Reading InternalCommandBindings here builds the list on first use.
                if (this.CommandBindings != null && this.InternalCommandBindings != null)
                {
                    foreach (var binding in this.InternalCommandBindings)
                    {
                        if (!this.CommandBindings.Contains(binding))
                        {
                            this.CommandBindings.Add(binding);
                        }
                    }
                }
                // Removing and then adding again keeps exactly one subscription per handler when
                // the template is applied more than once.
                this.RemoveEventHandlers();
                this.SetEventHandlers();
                // Registers only when the theme manager is initialized; the Closing handler
                // unregisters under the same condition.
                if (this.BusinessLayer != null && this.BusinessLayer.ThemeManager != null && this.BusinessLayer.ThemeManager.IsInitialized)
                {
                    this.BusinessLayer.ThemeManager.RegisterResourceDictionaryForStyles(this.Resources);
                }
                if (this.Background == null)
                {
                    this.Background = System.Windows.Media.Brushes.White;
                }
            }
            catch (Exception exc)
            {
                this.LogError("While initialization of window an error has occured.", exc);
            }
        }

        protected virtual void SetEventHandlers()
        {
            this.Closing -= this.TaskExecutionMangementWindow_Closing;
            this.Closing += this.TaskExecutionMangementWindow_Closing;

            // Finished is hooked only for the task manager the control holds at the moment this
            // runs.
            if (this.PART_TaskExecutionManagementControl.TaskManager != null)
            {
                this.PART_TaskExecutionManagementControl.TaskManager.Finished -= this.TaskManager_Finished;
                this.PART_TaskExecutionManagementControl.TaskManager.Finished += this.TaskManager_Finished;
            }

            // PART_CancelButton gets no click handler here; Start, Stop and Close clicks all go to
            // Button_Click, which tells them apart by sender.
            this.PART_StartButton.Click -= this.Button_Click;
            this.PART_StartButton.Click += this.Button_Click;
            this.PART_StopButton.Click -= this.Button_Click;
            this.PART_StopButton.Click += this.Button_Click;
            this.PART_CloseButton.Click -= this.Button_Click;
            this.PART_CloseButton.Click += this.Button_Click;
        }

        protected virtual void RemoveEventHandlers()
        {
            this.Closing -= this.TaskExecutionMangementWindow_Closing;

            if (this.PART_TaskExecutionManagementControl.TaskManager != null)
            {
                this.PART_TaskExecutionManagementControl.TaskManager.Finished -= this.TaskManager_Finished;
            }

            this.PART_StartButton.Click -= this.Button_Click;
            this.PART_StopButton.Click -= this.Button_Click;
            this.PART_CloseButton.Click -= this.Button_Click;
        }

        /// <summary>
        /// Only Close acts on the dialog; Start and Stop clicks just swap which of the two buttons
        /// is enabled, so after either click exactly one of them is enabled.
        /// </summary>
        protected virtual void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender == this.PART_CloseButton)
                {
                    try
                    {
                        // Close reports success; if DialogResult cannot be set because the window
                        // is not modal, the exception is ignored and finally still closes it.
                        this.DialogResult = true;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        this.Close();
                    }
                }
                else if (sender == this.PART_StartButton)
                {
                    this.PART_StartButton.IsEnabled = false;
                    this.PART_StopButton.IsEnabled = true;
                }
                else if (sender == this.PART_StopButton)
                {
                    this.PART_StartButton.IsEnabled = true;
                    this.PART_StopButton.IsEnabled = false;
                }
            }
            catch (Exception exc)
            {
                this.LogError("Handling of click event of a specific button, in a taskmanagementwidow window, an error has occured.", exc);
            }
        }

        /// <summary>
        /// Runs when the manager hooked in SetEventHandlers raises Finished; afterwards the Close
        /// button is the only visible one of the four.
        /// </summary>
        protected virtual void TaskManager_Finished(object sender, ExecutionTaskManagerRoutedEventArgs e)
        {
            try
            {
                this.PART_StopButton.Visibility = System.Windows.Visibility.Collapsed;
                this.PART_StartButton.Visibility = System.Windows.Visibility.Collapsed;
                this.PART_CancelButton.Visibility = System.Windows.Visibility.Collapsed;
                this.PART_CloseButton.Visibility = System.Windows.Visibility.Visible;

                // When the event does not report success, the dialog stays open and is closed only
                // through the Close button.
                if (e.TasksExecutedSuccessfully)
                {
                    try
                    {
                        this.DialogResult = true;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        this.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                this.LogError("Unexpected exception occured.", exc);
            }
        }

        /// <summary>
        /// Shared handler for all three commands; it compares e.Command with the static commands by
        /// reference and does nothing when the control has no task manager.
        /// </summary>
        protected virtual void TaskManagerControlCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (this.PART_TaskExecutionManagementControl.TaskManager != null)
                {
                    if (e.Command == StopCommand)
                    {
                        // The command path calls Stop and Start on the manager directly, without
                        // the running checks made by the public Start and Stop methods.
                        this.PART_TaskExecutionManagementControl.TaskManager.Stop();
                    }
                    else if (e.Command == StartCommand)
                    {
                        this.PART_TaskExecutionManagementControl.TaskManager.Start();
                    }
                    else if (e.Command == CancelCommand)
                    {
                        // Cancel is skipped when the manager is already disposed; either way the
                        // dialog ends with DialogResult false and is closed.
                        if (!this.PART_TaskExecutionManagementControl.TaskManager.IsDisposed)
                        {
                            this.PART_TaskExecutionManagementControl.TaskManager.Cancel();
                        }
                        try
                        {
                            this.DialogResult = false;
                        }
                        catch
                        {
                        }
                        finally
                        {
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.LogError("Executing a specific command of taskmanager has failed.", exc);
            }
        }

        /// <summary>
        /// Detaches handlers first so Finished and button clicks no longer reach the window, then
        /// disposes the task manager and unregisters the styles; each of these last two steps has
        /// its own try, so a failure in one still lets the other run.
        /// </summary>
        protected virtual void TaskExecutionMangementWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.RemoveEventHandlers();
            try
            {
                if (this.PART_TaskExecutionManagementControl.TaskManager != null)
                {
                    this.PART_TaskExecutionManagementControl.TaskManager.Dispose();
                }
            }
            catch (Exception exc)
            {
                this.LogError("Disposing task manager used resources failed.", exc);
            }
            try
            {
                if (this.BusinessLayer != null && this.BusinessLayer.ThemeManager != null && this.BusinessLayer.ThemeManager.IsInitialized)
                {
                    this.BusinessLayer.ThemeManager.UnRegisterResourceDictionaryForStyles(this.Resources);
                }
            }
            catch (Exception exc)
            {
                this.LogError("Unregistration of window ResourceDictionary in themes manager failed.", exc);
            }
        }
        #endregion Methods

        #region Methods (3) 

        // Protected Methods (3) 

        protected static string GetCommandName(CommandId idCommand)
        {
            // The returned name becomes the RoutedUICommand's Name; any value outside the three
            // members yields an empty string.
            string returnValue = string.Empty;
            switch (idCommand)
            {
                case CommandId.Start:
                    return "Start";
                case CommandId.Stop:
                    return "Stop";
                case CommandId.Cancel:
                    return "Cancel";
            }
            return returnValue;
        }

        /// <summary>
        /// The text comes from the Messages resources and becomes the command's Text shown to
        /// users; unknown ids yield an empty string.
        /// </summary>
        protected static string GetCommandText(CommandId idCommand)
        {
            string returnValue = string.Empty;
            switch (idCommand)
            {
                case CommandId.Start:
                    return StaticData.Messages.StartsExecution;
                case CommandId.Stop:
                    return StaticData.Messages.StopsExecution;
                case CommandId.Cancel:
                    return StaticData.Messages.AbortExecution;
            }
            return returnValue;
        }

        /// <summary>
        /// Creates each command on its first request while holding a lock on the array's SyncRoot,
        /// so concurrent first calls still produce one instance per id, owned by
        /// TasksExecutionManager. For example, EnsureCommand(CommandId.Stop) uses index 2, creates
        /// a command named "Stop" once, and returns that same command on every later call.
        /// </summary>
        protected static RoutedUICommand EnsureCommand(CommandId commandId)
        {
            lock (internalComands.SyncRoot)
            {
                if (internalComands[(int)commandId] == null)
                {
                    internalComands[(int)commandId] = new RoutedUICommand(GetCommandText(commandId), GetCommandName(commandId), typeof(TasksExecutionManager));
                }
            }
            // Read after the lock is released; by then the slot has been set, and the code never
            // replaces it.
            return internalComands[(int)commandId];
        }
        #endregion Methods
    }
}
