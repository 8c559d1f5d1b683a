using AddinExpress.PP;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn
{
    /// <summary>
    /// The add-in module of Microsoft PowerPoint.
    /// </summary>
    public interface IADXPowerPointAddin : IADXOfficeAddin
    {
        ADXPowerPointTaskPanesManager ADXPowerPointTaskPanesManager { get; }
    }
}
