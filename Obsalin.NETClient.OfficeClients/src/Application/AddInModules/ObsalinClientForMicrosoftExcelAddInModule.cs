/*
 * Builds the Excel client on the shared Office base. Load then adds the Excel task pane
 * descriptors, main pane first, to the add-in's Excel task panes manager.
 */
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;

namespace Obsalin.NETClient.OfficeClients.Application.AddInModules
{
    /// <summary>
    /// The client of Microsoft Excel.
    /// </summary>
    public class ObsalinClientForMicrosoftExcelAddInModule : ObsalinClientForMicrosoftOfficeAddInModule
    {
        /// <summary>
        /// The window-handle method goes over as a delegate, so the active window is read at each
        /// use rather than once here.
        /// </summary>
        public ObsalinClientForMicrosoftExcelAddInModule(IMicrosoftExcel microsoftExcel, IADXExcelAddin adxExcelAddin, ApplicationConfiguration appConfiguration)
            : base(microsoftExcel, microsoftExcel.GetExcelActiveWindowHandle, appConfiguration)
        {
            this.ADXExcelAddin = adxExcelAddin;
        }

        public IADXExcelAddin ADXExcelAddin { get; }

        /// <summary>
        /// Registers the task panes with Excel's task panes manager, which shows them in each document window.
        /// </summary>
        public void Load(List<IOfficeTaskPanesCollectionItem> taskPaneDescriptors)
        {
            // Descriptors of other hosts are dropped, a null list yields none, and each call adds
            // the items again.
            foreach (IADXExcelTaskPanesCollectionItem taskPaneDescriptor in LoadedTaskPanes<IADXExcelTaskPanesCollectionItem>(taskPaneDescriptors))
            {
                this.ADXExcelAddin.ADXExcelTaskPanesManager.Items.Add(taskPaneDescriptor.ADXTaskPaneToIntegrateItem);
            }
        }
    }
}
