/*
 * Holds the options for saving a PowerPoint presentation: the target path kept by the base class
 * and a PpSaveAsFileType format, both fixed at construction.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument
{
    /// <summary>
    /// Settings for saving a PowerPoint presentation.
    /// </summary>
    public class PowerPointDocumentSavingSettings : OfficeDocumentSavingSettings
    {
        public PowerPointDocumentSavingSettings(string filePath, PpSaveAsFileType fileFormat)
            : base(filePath)
        {
            this.FileFormat = fileFormat;
        }

        public PpSaveAsFileType FileFormat { get; }
    }
}
