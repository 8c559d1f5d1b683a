using AddinExpress.XL;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem
{
    /// <summary>
    /// Descriptor of a Microsoft Excel task pane: the item registered with the Excel task panes manager.
    /// </summary>
    public interface IADXExcelTaskPanesCollectionItem : IOfficeTaskPanesCollectionItem
    {
        ADXExcelTaskPanesCollectionItem ADXTaskPaneToIntegrateItem { get; }
    }
}
