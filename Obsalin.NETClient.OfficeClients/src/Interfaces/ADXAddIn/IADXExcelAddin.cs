using AddinExpress.XL;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn
{
    /// <summary>
    /// The add-in module of Microsoft Excel.
    /// </summary>
    public interface IADXExcelAddin : IADXOfficeAddin
    {
        ADXExcelTaskPanesManager ADXExcelTaskPanesManager { get; }
    }
}
