using AddinExpress.WD;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem
{
    /// <summary>
    /// Descriptor of a Microsoft Word task pane: the item registered with the Word task panes manager.
    /// </summary>
    public interface IADXWordTaskPanesCollectionItem : IOfficeTaskPanesCollectionItem
    {
        ADXWordTaskPanesCollectionItem ADXTaskPaneToIntegrateItem { get; }
    }
}
