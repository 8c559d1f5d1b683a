using Microsoft.Office.Core;
using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Obsalin.NETClient.PowerPoint2016.Common.Wrapper
{
    /// <summary>
    /// An open PowerPoint presentation as the office document of the add-in.
    /// </summary>
    public class PowerPointDocumentWrapper : IOfficeDocument
    {
        public PowerPointDocumentWrapper(PowerPoint.Presentation presentation)
        {
            PowerPointDocument = presentation;
        }

        public PowerPoint.Presentation PowerPointDocument { get; }

        public object Core => PowerPointDocument;

        public bool IsChangedEventIssueEnabled { get; set; } = true;

        public void Save()
        {
            PowerPointDocument.Save();
        }

        /// <summary>
        /// Closes the presentation; PowerPoint asks nothing on close, so its changes are saved first only when the settings
        /// say to save them without asking.
        /// </summary>
        public void Close(OfficeDocumentClosingSettings closingSettings)
        {
            if (closingSettings.SuppressSavingQuestionDialog && !closingSettings.DiscardChanges && PowerPointDocument.Saved == MsoTriState.msoFalse)
            {
                PowerPointDocument.Save();
            }

            PowerPointDocument.Close();
        }
    }
}
