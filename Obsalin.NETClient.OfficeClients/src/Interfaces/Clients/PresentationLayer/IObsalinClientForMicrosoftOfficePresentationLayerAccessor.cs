using Obsalin.NETClient.OfficeClients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.Interfaces.Clients.PresentationLayer
{
    /// <summary>
    /// Typed access to the controls store of a document window's presentation layer.
    /// </summary>
    public interface IObsalinClientForMicrosoftOfficePresentationLayerAccessor<TTaskPane>
    {
        ObsalinClientForMicrosoftOfficeControlsStore<TTaskPane> ControlsStore { get; }
    }
}
