using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obsalin.NETClient.Excel2016.Common.Wrapper
{
    /// <summary>
    /// An open Excel workbook as the office document of the add-in.
    /// </summary>
    public class ExcelDocumentWrapper : IOfficeDocument
    {
        public ExcelDocumentWrapper(Excel._Workbook workbook)
        {
            ExcelDocument = workbook;
        }

        public Excel._Workbook ExcelDocument { get; }

        public object Core => ExcelDocument;

        public bool IsChangedEventIssueEnabled { get; set; } = true;

        public void Save()
        {
            ExcelDocument.Save();
        }

        /// <summary>
        /// Closes the workbook: discarding its changes, saving them without asking, or (the default) as Excel asks.
        /// </summary>
        public void Close(OfficeDocumentClosingSettings closingSettings)
        {
            object saveChanges = closingSettings.DiscardChanges ? false : closingSettings.SuppressSavingQuestionDialog ? (object)true : System.Type.Missing;
            ExcelDocument.Close(saveChanges);
        }
    }
}
