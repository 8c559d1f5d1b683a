using System;
using System.Windows.Forms;
using Obsalin.NETClient.OfficeClients.Interfaces.View;

namespace Obsalin.NETClient.OfficeClients.Common.Helpers
{
    public static class RenderingHelper
    {
        /// <summary>
        /// A task pane that is shown minimized lays out and paints its content only once it is maximized the first time.
        /// </summary>
        public static void AddDelayedRenderOnMaximize(IADXTaskPane taskPane)
        {
            Control control = taskPane as Control;
            if (control == null || !taskPane.IsADXTaskPaneMinimized)
            {
                return;
            }

            control.SuspendLayout();

            EventHandler maximized = null;
            maximized = (sender, e) =>
            {
                taskPane.ADXTaskPaneMaximized -= maximized;
                control.ResumeLayout(true);
                control.Invalidate(true);
            };
            taskPane.ADXTaskPaneMaximized += maximized;
        }
    }
}
