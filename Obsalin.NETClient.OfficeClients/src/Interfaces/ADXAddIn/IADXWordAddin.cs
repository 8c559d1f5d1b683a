using AddinExpress.WD;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn
{
    /// <summary>
    /// The add-in module of Microsoft Word.
    /// </summary>
    public interface IADXWordAddin : IADXOfficeAddin
    {
        ADXWordTaskPanesManager ADXWordTaskPanesManager { get; }
    }
}
