/*
 * Runs TasksExecutionManager over lists of StepTask. Each StepTask writes its name to a shared
 * log, marks itself successful, and can then run a callback that sets its state to Failed or
 * cancels the manager. RunToEnd starts the manager, waits for its Finished event and returns
 * whether the tasks succeeded. The last two tests run AddFileSystemEntryToArchiveTask through the
 * manager and on its own, once without a licence and once with a file that does not exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using Moq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Tasks;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.Controls.Common.Tasks;
using Obsalin.NETClient.Licensing;
using Xunit;
using TaskBase = Obsalin.NETClient.Common.Helpers.TasksBase.Task;

namespace Obsalin.Tests.Controls
{
    // Executing the task lists built for archiving dropped data or saving entries.
    public class TasksExecutionManagerTests
    {
        /// <summary>
        /// The log is per test instance, because xUnit creates the class anew for each test.
        /// </summary>
        readonly List<string> executed = new List<string>();

        class StepTask : TaskBase
        {
            readonly List<string> log;
            readonly Action<StepTask> work;

            public StepTask(string name, List<string> log, Action<StepTask> work = null) : base(null)
            {
                Name = name;
                this.log = log;
                this.work = work;
            }

            public override void Execute()
            {
                OnExecuting(new TaskRoutedEventArgs(this));
                // The log is locked because tasks may add to it from the manager's thread while
                // the test thread also holds the list.
                lock (log) log.Add(Name);
                // Success is set before the callback, so a callback can still change it, as the
                // failing task does.
                ExecutionState = ExecutionState.Success;
                work?.Invoke(this);
                // Executed is raised after the callback, so the event carries whatever state the
                // callback left.
                OnExecuted(new TaskRoutedEventArgs(this));
            }
        }

        static bool RunToEnd(TasksExecutionManager manager)
        {
            var finished = new ManualResetEventSlim();
            var succeeded = false;
            // The handler is attached before Start, so a run that ends quickly is not missed; the
            // 10-second wait makes a hung run fail the test instead of blocking it.
            manager.Finished += (s, e) => { succeeded = e.TasksExecutedSuccessfully; finished.Set(); };
            manager.Start();
            Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            return succeeded;
        }

        [Fact]
        public void RunsTheTasksInTheirOrderAndReportsSuccess()
        {
            var executing = new List<string>();
            var manager = new TasksExecutionManager(new ObservableCollection<ITask> { new StepTask("folder", executed), new StepTask("mail", executed), new StepTask("attachment", executed) });
            manager.TaskExecuting += (s, e) => executing.Add(e.Task.Name);

            Assert.True(RunToEnd(manager));
            Assert.Equal(new[] { "folder", "mail", "attachment" }, executed);
            Assert.Equal(executed, executing);
            Assert.True(manager.IsFinished);
            Assert.False(manager.IsRunning);
        }

        [Fact]
        public void FailedTaskOrCancelMakesTheRunFail()
        {
            var failing = new TasksExecutionManager(new ObservableCollection<ITask>
            {
                new StepTask("mail", executed, t => t.ExecutionState = ExecutionState.Failed), new StepTask("attachment", executed)
            });
            // The failed first task does not stop the second one from running, yet the run as a
            // whole reports failure.
            Assert.False(RunToEnd(failing));
            Assert.Equal(new[] { "mail", "attachment" }, executed);

            executed.Clear();
            TasksExecutionManager canceled = null;
            var skipped = new StepTask("delete mail", executed);
            // The lambda captures the variable canceled, which is assigned before Start, so the
            // first task cancels its own manager. The second task then never runs and is marked
            // Canceled.
            canceled = new TasksExecutionManager(new ObservableCollection<ITask> { new StepTask("mail", executed, t => canceled.Cancel()), skipped });
            Assert.False(RunToEnd(canceled));
            Assert.Equal(new[] { "mail" }, executed);
            Assert.Equal(ExecutionState.Canceled, skipped.ExecutionState);
        }

        [Fact]
        public void WithoutALicenseTheTasksFailAndNothingIsLoaded()
        {
            // no licence is installed here: loading files (and dropped data) is refused before any task runs, and each file on its own
            var file = Path.GetTempFileName();
            // With a strict mock, any member other than the set-up LicenseManager getter would
            // throw, so the test also shows that nothing else on the business layer is used.
            var businessLayer = new Mock<IBusinessLayer>(MockBehavior.Strict);
            businessLayer.SetupGet(b => b.LicenseManager).Returns(new LicenseManager());
            var task = new AddFileSystemEntryToArchiveTask(file, 1, -1, 0, businessLayer.Object);
            var manager = new TasksExecutionManager(new ObservableCollection<ITask> { task }, businessLayer.Object);
            manager.TaskExecuting += (s, e) => executed.Add(e.Task.Name);

            Assert.False(RunToEnd(manager));
            Assert.Empty(executed);
            Assert.Equal(ExecutionState.Failed, task.ExecutionState);
            Assert.Equal("No license for ITasksExecutionLicenseValidator.", task.Description);

            // Running the task directly skips the manager's licence check, so it runs into the
            // task's own check for loading files; that check also fails, and no result is set.
            task.Execute();
            File.Delete(file);
            Assert.Equal(ExecutionState.Failed, task.ExecutionState);
            Assert.Contains("No license for ILoadFilesIntoArchiveLicenseValidator.", task.Description);
            Assert.Null(task.ExecutionResult);
        }

        [Fact]
        public void AFileThatIsGoneWhenItsTaskRunsFailsTheTask()
        {
            var file = Path.Combine(Path.GetTempPath(), "obsalin-gone-" + Guid.NewGuid() + ".txt");
            var task = new AddFileSystemEntryToArchiveTask(file, 1, -1, 0, new Mock<IBusinessLayer>().Object);

            task.Execute();
            // A missing file ends in Error, not in the Failed state that the licence checks
            // produce, and the description names the path.
            Assert.Equal(ExecutionState.Error, task.ExecutionState);
            Assert.Contains(file, task.Description);
        }
    }
}
