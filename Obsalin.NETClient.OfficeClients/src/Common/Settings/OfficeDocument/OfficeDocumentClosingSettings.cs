namespace Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument
{
    /// <summary>
    /// Settings for closing a document of an Office host.
    /// </summary>
    public class OfficeDocumentClosingSettings
    {
        public OfficeDocumentClosingSettings(bool suppressSavingQuestionDialog, bool discardChanges)
        {
            this.SuppressSavingQuestionDialog = suppressSavingQuestionDialog;
            this.DiscardChanges = discardChanges;
        }

        public bool SuppressSavingQuestionDialog { get; }

        public bool DiscardChanges { get; }
    }
}
