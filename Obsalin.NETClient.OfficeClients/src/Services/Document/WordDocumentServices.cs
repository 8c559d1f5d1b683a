namespace Obsalin.NETClient.OfficeClients.Services.Document
{
    /// <summary>
    /// Document services of Microsoft Word.
    /// </summary>
    public class WordDocumentServices : OfficeDocumentServices
    {
    }
}
