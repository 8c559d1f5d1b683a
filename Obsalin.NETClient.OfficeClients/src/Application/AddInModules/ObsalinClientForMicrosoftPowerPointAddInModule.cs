/*
 * Builds the PowerPoint client on the shared Office base. Load then adds the PowerPoint task pane
 * descriptors, main pane first, to the add-in's PowerPoint task panes manager.
 */
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;

namespace Obsalin.NETClient.OfficeClients.Application.AddInModules
{
    /// <summary>
    /// The client of Microsoft PowerPoint.
    /// </summary>
    public class ObsalinClientForMicrosoftPowerPointAddInModule : ObsalinClientForMicrosoftOfficeAddInModule
    {
        /// <summary>
        /// Passing the window-handle method as a delegate lets the presentation layer read the
        /// active window at each use. A null microsoftPowerPoint throws while the delegate is
        /// bound.
        /// </summary>
        public ObsalinClientForMicrosoftPowerPointAddInModule(IMicrosoftPowerPoint microsoftPowerPoint, IADXPowerPointAddin adxPowerPointAddin, ApplicationConfiguration appConfiguration)
            : base(microsoftPowerPoint, microsoftPowerPoint.GetPowerPointActiveWindowHandle, appConfiguration)
        {
            this.ADXPowerPointAddin = adxPowerPointAddin;
        }

        public IADXPowerPointAddin ADXPowerPointAddin { get; }

        /// <summary>
        /// Registers the task panes with PowerPoint's task panes manager, which shows them in each document window.
        /// </summary>
        public void Load(List<IOfficeTaskPanesCollectionItem> taskPaneDescriptors)
        {
            // Other hosts' descriptors are skipped; the stable sort keeps the rest in list order
            // behind the main pane.
            foreach (IADXPowerPointTaskPanesCollectionItem taskPaneDescriptor in LoadedTaskPanes<IADXPowerPointTaskPanesCollectionItem>(taskPaneDescriptors))
            {
                this.ADXPowerPointAddin.ADXPowerPointTaskPanesManager.Items.Add(taskPaneDescriptor.ADXTaskPaneToIntegrateItem);
            }
        }
    }
}
