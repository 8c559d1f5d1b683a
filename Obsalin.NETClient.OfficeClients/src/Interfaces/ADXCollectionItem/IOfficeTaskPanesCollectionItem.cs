namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem
{
    /// <summary>
    /// Descriptor of a task pane that the add-in integrates into its host.
    /// </summary>
    public interface IOfficeTaskPanesCollectionItem
    {
        bool IsMainTaskPane { get; }
    }
}
