namespace Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument
{
    /// <summary>
    /// Settings for closing a Word document: it is saved without asking, or its changes are discarded.
    /// </summary>
    public class WordDocumentClosingSettings : OfficeDocumentClosingSettings
    {
        public WordDocumentClosingSettings(bool saveChanges)
            : base(true, !saveChanges)
        {
            this.SaveChanges = saveChanges;
        }

        public bool SaveChanges { get; }
    }
}
