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
        private readonly ListView tasksListView;
        private TasksExecutionManager taskManager;

        public TaskExecutionManagementControl()
        {
            var gridView = new GridView();
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Name, DisplayMemberBinding = new Binding("Name") });
            gridView.Columns.Add(new GridViewColumn { Header = Messages.Description, DisplayMemberBinding = new Binding("Description") });
            gridView.Columns.Add(new GridViewColumn { Header = Messages.State, DisplayMemberBinding = new Binding("ExecutionState") });
            tasksListView = new ListView { View = gridView };
            Content = tasksListView;
        }

        public TasksExecutionManager TaskManager
        {
            get { return taskManager; }
            set
            {
                taskManager = value;
                DataContext = value;
                tasksListView.ItemsSource = value?.Tasks;
            }
        }
    }
}
