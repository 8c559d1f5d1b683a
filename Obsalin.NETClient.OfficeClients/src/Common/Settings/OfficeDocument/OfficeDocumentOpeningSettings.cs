namespace Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument
{
    /// <summary>
    /// Settings for opening a document in an Office host.
    /// </summary>
    public class OfficeDocumentOpeningSettings
    {
        public OfficeDocumentOpeningSettings(bool readOnly)
        {
            this.ReadOnly = readOnly;
        }

        public bool ReadOnly { get; }
    }
}
