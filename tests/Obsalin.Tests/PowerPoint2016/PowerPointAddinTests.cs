using System;
using System.IO;
using Microsoft.Office.Core;
using Obsalin.NETClient.PowerPoint2016;
using Obsalin.NETClient.PowerPoint2016.Common.Adapter;
using Obsalin.NETClient.PowerPoint2016.Common.Services;
using Obsalin.NETClient.PowerPoint2016.Common.Wrapper;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.Configuration.Data;
using Obsalin.NETClient.OfficeClients.PresentationLayer;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Obsalin.Tests.PowerPoint2016
{
    // The PowerPoint add-in below its panes: its module's version gate, and its application wrapper, a window wrapper as
    // the panes create it, and the adapter and document services that the window's layers use, on the PowerPoint stand-in.
    [Collection("FWDirectoriesManager")]
    public class PowerPointAddinTests : IDisposable
    {
        readonly AddinArchive archive = new AddinArchive();
        readonly PowerPoint.Application powerPoint = new PowerPoint.Application();

        public PowerPointAddinTests()
        {
            // The configuration that the add-in module makes at its start, which the windows' layers read.
            ObsalinClientForMicrosoftOfficeBase.InitializeMainAppConfigurationClass(new ObsalinClientForMicrosoftPowerPointConfigDataBase(OfficeApplicationVersion.OfficeApplicationVersion2016));
            PowerPointApplicationWrapper.Instance.Initialize(powerPoint);
        }

        public void Dispose()
        {
            archive.Dispose();
        }

        // The shell that would show the opened file.
        class ShellRecordingServices : PowerPoint2016DocumentServices
        {
            public string Opened;
            protected override void OpenDocumentInternal(string file) => Opened = file;
        }

        // Where no Office program runs, the version is outside the gate: the module stays inert, and raising AddinInitialize
        // runs nothing. Run by the host example as PowerPoint 2016, the module integrates its ribbon.
        [Fact]
        public void AModuleOutsideItsVersionGateStaysInertAndOneInsideItIntegratesItsRibbon()
        {
            Assert.True(AddinArchive.StaysInert(typeof(AddinModule)));
            Assert.Equal(0, AddinArchive.RunHostExample("PowerPoint"));
        }

        [Fact]
        public void TheAdapterReplacesTheSlidesOfTheActivePresentationByTheArchivedVersionAndSavesIt()
        {
            var archived = archive.Archive(archive.NewFile("Pitch.pptx", AddinArchive.Presentation(3)));
            var presentation = powerPoint.Presentations.Open(archive.NewFile("Draft.pptx", AddinArchive.Presentation(1)));
            var window = PowerPointApplicationWrapper.Instance.CreateNewWindow(powerPoint.ActiveWindow);
            window.BusinessLayer.DataBase.ApplicationDocumentPreviewFilesDirectory = Path.Combine(archive.Dir, "preview");

            new PowerPointApplicationAdapter(PowerPointApplicationWrapper.Instance).ReplaceContentOfDocumentBy(PowerPointApplicationWrapper.Instance.GetActivePowerPointDocument(), archived);

            Assert.Equal(3, presentation.Slides.Count);
            Assert.Equal(MsoTriState.msoTrue, presentation.Saved);
        }

        // A presentation viewed from the archive: the Controls assembly's open function copies it into the view folder of the window's layer
        // and hands the copy to the layer's document services, which empty the temp folder before they convert it.
        [Fact]
        public void OpensAPresentationCopiedIntoTheViewFolderOfAWindowsLayerAsPdf()
        {
            using (var layer = new ObsalinClientForMicrosoftPowerPointPresentationLayer(new IntPtr(0x3500), new ShellRecordingServices()))
            {
                var dataBase = layer.BusinessLayer.DataBase;
                var copy = Path.Combine(dataBase.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory, "Pitch.pptx");
                File.Copy(archive.NewFile("Pitch.pptx", AddinArchive.Presentation(2)), copy, true);

                layer.BusinessLayer.DocumentServices.OpenDocument(copy, false);

                var opened = ((ShellRecordingServices)layer.BusinessLayer.DocumentServices).Opened;
                Assert.StartsWith(dataBase.ApplicationTempFilesDirectory, opened);
                Assert.EndsWith("Pitch.pdf", opened);
                Assert.StartsWith("%PDF", File.ReadAllText(opened));
                Assert.Equal(0, powerPoint.Presentations.Count);
            }
        }
    }
}
