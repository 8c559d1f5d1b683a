/*
 * Holds the options for opening a PowerPoint presentation: the read-only flag kept by the base
 * class, plus two MsoTriState values stored exactly as given and only readable afterwards.
 */
using Microsoft.Office.Core;

namespace Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument
{
    /// <summary>
    /// Settings for opening a PowerPoint presentation (Presentations.Open).
    /// </summary>
    public class PowerPointDocumentOpeningSettings : OfficeDocumentOpeningSettings
    {
        public PowerPointDocumentOpeningSettings(bool readOnly, MsoTriState untitled, MsoTriState withWindow)
            : base(readOnly)
        {
            this.Untitled = untitled;
            this.WithWindow = withWindow;
        }

        public MsoTriState Untitled { get; }

        public MsoTriState WithWindow { get; }
    }
}
