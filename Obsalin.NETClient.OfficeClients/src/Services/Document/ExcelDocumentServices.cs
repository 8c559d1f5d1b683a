namespace Obsalin.NETClient.OfficeClients.Services.Document
{
    /// <summary>
    /// Document services of Microsoft Excel.
    /// </summary>
    public class ExcelDocumentServices : OfficeDocumentServices
    {
    }
}
