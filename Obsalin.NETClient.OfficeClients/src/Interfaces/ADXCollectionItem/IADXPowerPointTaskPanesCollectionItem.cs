using AddinExpress.PP;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem
{
    /// <summary>
    /// Descriptor of a Microsoft PowerPoint task pane: the item registered with the PowerPoint task panes manager.
    /// </summary>
    public interface IADXPowerPointTaskPanesCollectionItem : IOfficeTaskPanesCollectionItem
    {
        ADXPowerPointTaskPanesCollectionItem ADXTaskPaneToIntegrateItem { get; }
    }
}
