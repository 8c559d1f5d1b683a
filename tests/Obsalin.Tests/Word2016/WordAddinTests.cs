using System;
using System.IO;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.Word2016;
using Obsalin.NETClient.Word2016.Common.Adapter;
using Obsalin.NETClient.Word2016.Common.Wrapper;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace Obsalin.Tests.Word2016
{
    // The Word add-in below its panes: its module's version gate, and its application wrapper, a window wrapper as the
    // panes create it, and the adapter that the window's layers use, on the Word stand-in.
    [Collection("FWDirectoriesManager")]
    public class WordAddinTests : IDisposable
    {
        readonly AddinArchive archive = new AddinArchive();
        readonly Word.Application word = new Word.Application();

        public WordAddinTests()
        {
            // The configuration that the add-in module makes at its start, which the windows' layers read.
            ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(new ObsalinClientForMicrosoftWordConfigDataBase(OfficeApplicationVersion.MicrosoftOffice2016));
            WordApplicationWrapper.Instance.Initialize(word);
        }

        public void Dispose()
        {
            WordApplicationWrapper.Instance.Dispose();
            archive.Dispose();
        }

        // Where no Office program runs, the version is outside the gate: the module stays inert, and raising AddinInitialize
        // runs nothing. Run by the host example as Word 2016, the module integrates its ribbon.
        [Fact]
        public void AModuleOutsideItsVersionGateStaysInertAndOneInsideItIntegratesItsRibbon()
        {
            Assert.True(AddinArchive.StaysInert(typeof(AddinModule)));
            Assert.Equal(0, AddinArchive.RunHostExample("Word"));
        }

        [Fact]
        public void TheAdapterReplacesTheContentOfTheActiveDocumentByTheArchivedVersionAndSavesIt()
        {
            var archived = archive.Archive(archive.NewFile("Letter.docx", AddinArchive.Document("Archived text")));
            var document = word.Documents.Open(archive.NewFile("Draft.docx", AddinArchive.Document("Draft text")));
            var window = WordApplicationWrapper.Instance.CreateNewWindow(word.ActiveWindow);
            window.BusinessLayer.DataBase.ApplicationDocumentPreviewFilesDirectory = Path.Combine(archive.Dir, "preview");

            new WordApplicationAdapter(WordApplicationWrapper.Instance).ReplaceContentOfDocumentBy(WordApplicationWrapper.Instance.GetActiveWordDocument(), archived);

            Assert.Equal("Archived text\r", document.Content.Text);
            Assert.True(document.Saved);
        }
    }
}
