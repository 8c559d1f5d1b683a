/*
 * Creates and configures an Add-in Express Excel task pane item for the document notes and links
 * pane, and exposes it as a pane that is not the main one. The constructor binds the item to the
 * given container and sets every option once, so nothing needs to be called afterwards. The pane
 * docks at the bottom and starts minimized. It can be moved only to the top or bottom, cannot be
 * hidden, and has no splitter or region border.
 */
using System.ComponentModel;
using AddinExpress.XL;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;

namespace Obsalin.NETClient.Excel2016.Common.ADXExcelTaskPanesCollectionItems
{
    public class ExcelDocumentNotesLinksTaskPaneCollItem : IADXExcelTaskPanesCollectionItem
    {
        private readonly ADXExcelTaskPanesCollectionItem adxTaskPaneToIntegrateItem;

        public ExcelDocumentNotesLinksTaskPaneCollItem(IContainer container)
        {
            adxTaskPaneToIntegrateItem = new ADXExcelTaskPanesCollectionItem(container);
            adxTaskPaneToIntegrateItem.Splitter = ADXExcelSplitter.None;
            adxTaskPaneToIntegrateItem.TaskPaneClassName = "Obsalin.NETClient.Excel2016.PresentationLayer.Controls.ExcelDocumentDataADXTaskPane";
            adxTaskPaneToIntegrateItem.AllowedDropPositions = ADXExcelAllowedDropPositions.Top | ADXExcelAllowedDropPositions.Bottom;
            adxTaskPaneToIntegrateItem.IsHiddenStateAllowed = false;
            adxTaskPaneToIntegrateItem.DefaultRegionState = ADXRegionState.Minimized;
            adxTaskPaneToIntegrateItem.Position = ADXExcelTaskPanePosition.Bottom;
            adxTaskPaneToIntegrateItem.UseOfficeThemeForBackground = true;
            adxTaskPaneToIntegrateItem.RegionBorder = ADXRegionBorderStyle.None;
        }

        /// <summary>
        /// Returns the same instance on every call, because the field is readonly and set only in
        /// the constructor.
        /// </summary>
        public ADXExcelTaskPanesCollectionItem ADXTaskPaneToIntegrateItem
        {
            get
            {
                return adxTaskPaneToIntegrateItem;
            }
        }

        /// <summary>
        /// Always false, which tells callers that this pane is not the main one.
        /// </summary>
        public bool IsMainTaskPane
        {
            get
            {
                return false;
            }
        }
    }
}
