/*
 * Contract for a task pane that minimizes and maximizes, and reports maximizing by an event.
 */
using System;

namespace Obsalin.NETClient.OfficeClients.Interfaces.View
{
    public interface IADXTaskPane
    {
        event EventHandler ADXTaskPaneMaximized;

        bool IsADXTaskPaneMinimized { get; }

        void MinimizeADXTaskPane();

        void MaximizeADXTaskPane();
    }
}
