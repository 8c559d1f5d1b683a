/*
 * Wraps a Word document: it exposes the document as Core, saves it, and closes it using the
 * save-changes value from the closing settings. IsChangedEventIssueEnabled starts as true and is
 * only stored here.
 */
using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;
using Word = Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.Word2016.Common.Wrapper
{
    /// <summary>
    /// An open Word document as the office document of the add-in.
    /// </summary>
    public class WordDocumentWrapper : IOfficeDocument
    {
        public WordDocumentWrapper(Word.Document document)
        {
            WordDocument = document;
        }

        public Word.Document WordDocument { get; }

        public object Core => WordDocument;

        public bool IsChangedEventIssueEnabled { get; set; } = true;

        public void Save()
        {
            WordDocument.Save();
        }

        public void Close(WordDocumentClosingSettings closingSettings)
        {
            // closingSettings must not be null; its SaveChanges value is passed to Word's Close as
            // is.
            WordDocument.Close(closingSettings.SaveChanges);
        }
    }
}
