namespace Obsalin.NETClient.Controls.Windows.TaskOptionsWindow
{
    /// <summary>
    /// The choice made in a <see cref="TaskOptionsWindow"/>: the chosen button (null when the window was closed without a choice)
    /// and whether the verification check box was checked.
    /// </summary>
    public class TaskOptionsWindowResult
    {
        public TaskOptionsWindowResult(TaskOptionsWindowButton commandButton, bool isVerified)
        {
            CommandButton = commandButton;
            IsVerified = isVerified;
        }

        public TaskOptionsWindowButton CommandButton { get; private set; }

        public bool IsVerified { get; private set; }
    }
}
