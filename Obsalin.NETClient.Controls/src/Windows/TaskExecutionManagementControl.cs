using System.Windows.Controls;
using System.Windows.Data;
using Obsalin.NETClient.Controls.Common.Manager;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Lists the tasks of a task manager with their execution state.
    /// </summary>
    public class TaskExecutionManagementControl : UserControl
    {
        private readonly ListView _tasksListView;
        private TasksExecutionManager _taskManager;

        public TaskExecutionManagementControl()
        {
            var gridView = new GridView();
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Name, DisplayMemberBinding = new Binding("Name") });
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Description, DisplayMemberBinding = new Binding("Description") });
            gridView.Columns.Add(new GridViewColumn { Header = Messages.State, DisplayMemberBinding = new Binding("ExecutionState") });
            _tasksListView = new ListView { View = gridView };
            Content = _tasksListView;
        }

        public TasksExecutionManager TaskManager
        {
            get { return _taskManager; }
            set
            {
                _taskManager = value;
                DataContext = value;
                _tasksListView.ItemsSource = value?.Tasks;
            }
        }
    }
}
