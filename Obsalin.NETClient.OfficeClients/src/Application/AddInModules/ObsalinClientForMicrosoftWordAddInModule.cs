/*
 * Builds the Word client on the shared Office base. Load then adds the Word task pane descriptors,
 * main pane first, to the add-in's Word task panes manager.
 */
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;

namespace Obsalin.NETClient.OfficeClients.Application.AddInModules
{
    /// <summary>
    /// The client of Microsoft Word.
    /// </summary>
    public class ObsalinClientForMicrosoftWordAddInModule : ObsalinClientForMicrosoftOfficeAddInModule
    {
        /// <summary>
        /// The window-handle method is handed over as a delegate, so it is read at each use rather
        /// than once here.
        /// </summary>
        public ObsalinClientForMicrosoftWordAddInModule(IMicrosoftWord microsoftWord, IADXWordAddin adxWordAddin, ApplicationConfiguration appConfiguration)
            : base(microsoftWord, microsoftWord.GetWordActiveWindowHandle, appConfiguration)
        {
            this.ADXWordAddin = adxWordAddin;
        }

        public IADXWordAddin ADXWordAddin { get; }

        /// <summary>
        /// Registers the task panes with Word's task panes manager, which shows them in each document window.
        /// </summary>
        public void Load(List<IOfficeTaskPanesCollectionItem> taskPaneDescriptors)
        {
            foreach (IADXWordTaskPanesCollectionItem taskPaneDescriptor in LoadedTaskPanes<IADXWordTaskPanesCollectionItem>(taskPaneDescriptors))
            {
                // Each call adds every matching item again; a null list adds none.
                this.ADXWordAddin.ADXWordTaskPanesManager.Items.Add(taskPaneDescriptor.ADXTaskPaneToIntegrateItem);
            }
        }
    }
}
