using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem
{
    /// <summary>
    /// Descriptor of an Outlook form: its id and the forms collection item registered with the forms manager.
    /// </summary>
    public interface IADXOlFormCollectionItem
    {
        ADXOlFormId Id { get; }

        object Item { get; }
    }
}
