/*
 * Opens a document, converting PowerPoint files to PDF first. After checking the file, the
 * database layer and its temp directory, a file PowerPoint can open is opened through the shared
 * application wrapper, saved as PDF into the emptied temp directory, then closed and released. The
 * PDF is handed to the base OpenDocument, while files of other applications go straight to the
 * base implementation.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.PowerPoint;

using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Obsalin.NETClient.PowerPoint2016.Common.Wrapper;

namespace Obsalin.NETClient.PowerPoint2016.Common.Services {
  public class PowerPoint2016DocumentServices : OfficeDocumentServices {
    public override void OpenDocument(string file, bool openInEditMode) {
      if(string.IsNullOrEmpty(file) || !File.Exists(file)) throw new ArgumentException("Opening document failed. Document could not be found or does not exists.");

      if(this.DataBase == null) throw new InvalidOperationException("Opening document failed. Reference to database layer is null.");
      if(string.IsNullOrEmpty(this.DataBase.ApplicationTempFilesDirectory) || !Directory.Exists(this.DataBase.ApplicationTempFilesDirectory)) throw new InvalidOperationException("Opening document failed. Defined path to temporary directory in database layer could not be found or does not exists.");

      //Test if document extension is supported!
      if(OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(file) == OfficeApplication.PowerPointApplication) {
        // Emptying the temp directory before each conversion removes PDFs left over from earlier
        // opens.
        this.DeleteDirectoryEntries(this.DataBase.ApplicationTempFilesDirectory);

        string fileName = Path.GetFileNameWithoutExtension(file);
        string pdfFullFileAndPassNameInDb = this.VerifyDestinationPathForANewFile(this.DataBase.ApplicationTempFilesDirectory, fileName, "pdf");

        Presentation presentation = null;

        try {
          // Opens read-only, not untitled and without a window, so the user never sees the source
          // presentation.
          presentation = PowerPointApplicationWrapper.Instance.Application.Presentations.Open(file, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
          // The third argument is the embed-TrueType-fonts setting, left mixed.
          presentation.SaveAs(pdfFullFileAndPassNameInDb, PpSaveAsFileType.ppSaveAsPDF, Microsoft.Office.Core.MsoTriState.msoTriStateMixed);

        } finally {
          if(presentation != null) {
            // The nested finally releases the COM object even when Close throws, so PowerPoint is
            // not left holding the presentation.
            try {
              presentation.Close();
            } finally {
              ComHelper.Release(presentation);
              presentation = null;
            }
          }
        }

        // If no PDF was written, the method returns without opening anything and without raising
        // an error.
        if(!string.IsNullOrEmpty(pdfFullFileAndPassNameInDb) && File.Exists(pdfFullFileAndPassNameInDb)) base.OpenDocument(pdfFullFileAndPassNameInDb, openInEditMode);

      } else base.OpenDocument(file, openInEditMode);
    }
  }
}
