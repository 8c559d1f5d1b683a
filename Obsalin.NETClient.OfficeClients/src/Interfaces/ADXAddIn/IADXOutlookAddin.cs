using AddinExpress.OL;

namespace Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn
{
    /// <summary>
    /// The add-in module of Microsoft Outlook.
    /// </summary>
    public interface IADXOutlookAddin : IADXOfficeAddin
    {
        ADXOlFormsManager ADXOlFormsManager { get; }
    }
}
