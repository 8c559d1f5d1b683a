using System;
using System.IO;
using System.Linq;
using Obsalin.NETClient.Excel2016;
using Obsalin.NETClient.Excel2016.Common.Adapter;
using Obsalin.NETClient.Excel2016.Common.Services;
using Obsalin.NETClient.Excel2016.Common.Wrapper;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.PresentationLayer;
using Obsalin.NETClient.StaticData;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obsalin.Tests.Excel2016
{
    // The Excel add-in below its panes: its module's version gate, and its application wrapper, a window wrapper as the
    // panes create it, and the adapter and document services that the window's layers use, on the Excel stand-in.
    [Collection("FWDirectoriesManager")]
    public class ExcelAddinTests : IDisposable
    {
        readonly AddinArchive archive = new AddinArchive();
        readonly Excel.Application excel = new Excel.Application();

        public ExcelAddinTests()
        {
            // The configuration that the add-in module makes at its start, which the windows' layers read.
            ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(new ObsalinClientForMicrosoftExcelConfigDataBase(OfficeApplicationVersion.Excel2013));
            ExcelApplicationWrapper.Instance.Initialize(excel);
        }

        public void Dispose()
        {
            ExcelApplicationWrapper.Instance.Dispose();
            archive.Dispose();
        }

        Excel.Workbook Open(string file) => excel.Workbooks.Open(file, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

        static string[] SheetNames(Excel.Workbook workbook) => Enumerable.Range(1, workbook.Sheets.Count).Select(i => (string)workbook.Sheets[i].Name).ToArray();

        // Where no Office program runs, the version is outside the gate: the module stays inert, and raising AddinInitialize
        // runs nothing. Run by the host example as Excel 2013, the module integrates its ribbon.
        [Fact]
        public void AModuleOutsideItsVersionGateStaysInertAndOneInsideItIntegratesItsRibbon()
        {
            Assert.True(AddinArchive.StaysInert(typeof(AddinModule)));
            Assert.Equal(0, AddinArchive.RunHostExample("Excel"));
        }

        [Fact]
        public void TheAdapterReplacesTheSheetsOfTheActiveWorkbookByThoseOfAnArchivedVersionAndSavesIt()
        {
            var archived = archive.Archive(archive.NewFile("Budget.xlsx", AddinArchive.Workbook("2025", "2026")));
            var workbook = Open(archive.NewFile("Draft.xlsx", AddinArchive.Workbook("Draft")));
            var window = ExcelApplicationWrapper.Instance.CreateNewWindow(workbook.Windows[1]);
            window.BusinessLayer.DataBase.ApplicationDocumentPreviewFilesDirectory = Path.Combine(archive.Dir, "preview");

            new ExcelApplicationAdapter(ExcelApplicationWrapper.Instance).ReplaceContentOfDocumentBy(ExcelApplicationWrapper.Instance.GetActiveExcelDocument(), archived);

            // The archived sheets take the places of the open ones, the first under the open sheet's name; the archived copy is closed again.
            Assert.Equal(new[] { "Draft", "2026" }, SheetNames(workbook));
            Assert.True(workbook.Saved);
            Assert.Same(workbook, excel.Workbooks.Cast<Excel.Workbook>().Single());
        }

        [Fact]
        public void TheTempCopyOfAnArchivedWorkbookGetsAUniqueNameWhileAWorkbookOfThatNameIsOpen()
        {
            var file = archive.NewFile("Report.xlsx", AddinArchive.Workbook("Q1"));
            var services = new Excel2016DocumentServices();
            var temp = Path.Combine(archive.Dir, "temp");

            Assert.Equal("Report.xlsx", Path.GetFileName(services.CopyArchiveDocumentIntoTempFolder(7, "Report", file, temp)));

            Open(file);
            Assert.Equal($"Report\u00A0-\u00A0{Messages.Copy_Noun}.xlsx", Path.GetFileName(services.CopyArchiveDocumentIntoTempFolder(7, "Report", file, temp)));
        }

        // Excel raises no event for the workbook it starts with: the wrapper takes Excel's active window, so the
        // window's pane finds its document.
        [Fact]
        public void TheWrapperKnowsTheWindowOfTheWorkbookExcelStartedWith()
        {
            ExcelApplicationWrapper.Instance.Dispose();
            var workbook = Open(archive.NewFile("Start.xlsx", AddinArchive.Workbook("Start")));
            ExcelApplicationWrapper.Instance.Initialize(excel);

            var window = ExcelApplicationWrapper.Instance.CreateNewWindow(workbook.Windows[1]);

            Assert.Same(window.Document, new ExcelApplicationAdapter(ExcelApplicationWrapper.Instance).GetActiveOfficeDocument());
        }

        // The Controls assembly's open function views an archived workbook as a copy in the folder of documents opened for view, beside
        // the side file that names it: the document-data pane finds the archive document as the active workbook's preview.
        [Fact]
        public void AWorkbookViewedFromTheArchiveIsThePreviewOfItsArchiveDocument()
        {
            var file = archive.NewFile("Offer.xlsx", AddinArchive.Workbook("Offer"));
            var archived = archive.Archive(file);
            var start = ExcelApplicationWrapper.Instance.CreateNewWindow(Open(archive.NewFile("Start.xlsx", AddinArchive.Workbook("Start"))).Windows[1]);
            string copy = Path.Combine(start.BusinessLayer.DataBase.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory, "Offer.xlsx");
            File.Copy(file, copy, true);
            archived.Conn.Content.DownloadManager.CreateEswFile(copy, archived.Id.ToString());
            ExcelApplicationWrapper.Instance.CreateNewWindow(Open(copy).Windows[1]);

            var adapter = new ExcelApplicationAdapter(ExcelApplicationWrapper.Instance);
            Assert.Same(adapter.GetActiveOfficeDocument(), adapter.GetPreviewOfficeDocumentOf(archived));
        }

        // A workbook viewed from the archive opens in the running Excel, read-only; checked out, for editing.
        [Fact]
        public void AnArchivedWorkbookOpensInTheRunningExcelReadOnlyForView()
        {
            var viewed = archive.NewFile("Offer.xlsx", AddinArchive.Workbook("Offer"));
            var edited = archive.NewFile("Order.xlsx", AddinArchive.Workbook("Order"));
            ObsalinClientForMicrosoftOfficePresentationLayer.OfficeApplication = new ExcelApplicationAdapter(ExcelApplicationWrapper.Instance);
            try
            {
                new Excel2016DocumentServices().OpenDocument(viewed, false);
                new Excel2016DocumentServices().OpenDocument(edited, true);
            }
            finally
            {
                ObsalinClientForMicrosoftOfficePresentationLayer.OfficeApplication = null;
            }

            Assert.Equal(new[] { true, false }, excel.Workbooks.Cast<Excel.Workbook>().Select(w => w.ReadOnly).ToArray());
        }
    }
}
