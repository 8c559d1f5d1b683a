namespace Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument
{
    /// <summary>
    /// Settings for saving an Excel workbook.
    /// </summary>
    public class ExcelDocumentSavingSettings : OfficeDocumentSavingSettings
    {
        public ExcelDocumentSavingSettings(string filePath)
            : base(filePath)
        {
        }
    }
}
