namespace Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument
{
    /// <summary>
    /// Settings for saving a document of an Office host.
    /// </summary>
    public class OfficeDocumentSavingSettings
    {
        public OfficeDocumentSavingSettings(string filePath)
        {
            this.FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
