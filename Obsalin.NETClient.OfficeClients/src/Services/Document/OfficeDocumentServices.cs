using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OfficeClients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.Services.Document
{
    /// <summary>
    /// Document services of an Office host: the business layer's document services, which can also copy an archive
    /// document into a temporary folder, e.g. to show it as a preview in the host, and open the host's documents in it.
    /// </summary>
    public class OfficeDocumentServices : DocumentService
    {
        /// <summary>
        /// Opens a document of the running Office host in it, through the add-in's adapter (read-only for view); other
        /// files as the business layer's document services do.
        /// </summary>
        public override void OpenDocument(string file, bool openInEditMode)
        {
            IMicrosoftOffice host = ObsalinClientForMicrosoftOfficePresentationLayer.OfficeApplication;
            if (host == null || string.IsNullOrEmpty(file) || OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(file) != host.ApplicationType)
            {
                base.OpenDocument(file, openInEditMode);
                return;
            }

            FunctionResult<object, Exception> result = host.OpenDocument(new DocumentDescriptor
            {
                DocumentFilePath = file,
                IsFromArchive = true,
                State = openInEditMode ? DocumentStates.CheckedOut : DocumentStates.Preview
            });
            if (!result.IsSuccessfullyExecuted)
            {
                throw result.Exception;
            }
        }

        /// <summary>
        /// Of the open files, the copy of the archive document that the Controls assembly's open function puts into the folder of documents
        /// opened for view, beside the side file that names the document; null if none is open.
        /// </summary>
        public static string GetFileOpenedForViewOf(FWDocument archiveDocument, IBusinessLayer businessLayer, IEnumerable<string> openFiles)
        {
            string folder = businessLayer?.DataBase?.OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory;
            if (archiveDocument == null || string.IsNullOrEmpty(folder))
            {
                return null;
            }

            return openFiles.FirstOrDefault(file => string.Equals(Path.GetDirectoryName(Path.GetFullPath(file)), Path.GetFullPath(folder), StringComparison.OrdinalIgnoreCase)
                && new Es8File(file + NETClient.Common.IndexServerFW.Common.Constants.ES8_FILE_EXTENSION).ObjId == archiveDocument.Id.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Copies the file of an archive document into the destination folder, under the document's (valid) name and
        /// the file's extension; a name that is taken gets a number appended.
        /// </summary>
        /// <returns>the path of the copy</returns>
        public virtual string CopyArchiveDocumentIntoTempFolder(int documentId, string documentName, string filePathToDocumentFile, string destinationFolder)
        {
            if (documentId <= 0)
            {
                throw new ArgumentException("Invalid id of archive document. Archive document id must be greater or equal 1.", nameof(documentId));
            }

            if (string.IsNullOrEmpty(filePathToDocumentFile) || !File.Exists(filePathToDocumentFile))
            {
                throw new FileNotFoundException("Document file does not exists or could not be found.", filePathToDocumentFile);
            }

            string destinationFile = this.VerifyDestinationPathForANewFile(destinationFolder, this.ValidateFileName(documentName), Path.GetExtension(filePathToDocumentFile));
            File.Copy(filePathToDocumentFile, destinationFile);
            File.SetAttributes(destinationFile, FileAttributes.Normal);

            return destinationFile;
        }
    }
}
