using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Obsalin.NETClient.Business.Helpers;
using Obsalin.NETClient.Business.Services;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.Wrapper;
using Obsalin.NETClient.Excel2016.Common.Wrapper;
using Obsalin.NETClient.OfficeClients.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.Common.Helpers.Descriptor;

namespace Obsalin.NETClient.Excel2016.Common.Services
{
    public class Excel2016DocumentServices : ExcelDocumentServices
    {
        /// <summary>
        /// Merges the content of excel documents.
        /// </summary>
        /// <param name="destinationExcelDocument">The destination excel document.</param>
        /// <param name="pathToSourceExcelDocument">The path to source excel document.</param>
        /// <exception cref="ArgumentNullException">Parameter destinationExcelDocument must not be null. </exception>
        /// <exception cref="ArgumentException">Merging of excel documents failed. Given path to source excel document for merging could not be found or does not exists.</exception>
        public virtual void ReplaceWorkSheetsOfBy(ExcelDocumentWrapper destinationExcelDocument, string pathToSourceExcelDocument)
        {
            if (destinationExcelDocument == null)
            {
                throw new ArgumentNullException("destinationExcelDocument");
            }

            if ((String.IsNullOrEmpty(pathToSourceExcelDocument) == true) || (File.Exists(pathToSourceExcelDocument) == false))
            {
                throw new ArgumentException("Merging of excel documents failed. Given path to source excel document for merging could not be found or does not exists.");
            }
            
            Workbook externalWorkbook = null;
            Sheets visibleExternalWorksheets = null;
            Sheets visibleInternalWorkSheets = null;

            try
            {
                DocumentDescriptor sourceExcelDocumentDescriptor = new DocumentDescriptor()
                {
                    ApplicationSection = ApplicationSections.Archive,
                    DocumentFilePath = pathToSourceExcelDocument,
                    IsFromArchive = false,
                    State = DocumentStates.Archived
                };
                OfficeDocumentOpeningSettings settings = new OfficeDocumentOpeningSettings(false);

                externalWorkbook = ExcelApplicationWrapper.Instance.OpenDocument(sourceExcelDocumentDescriptor, settings).Result;
                Microsoft.Office.Interop.Excel._Workbook internalWorkbook = destinationExcelDocument.ExcelDocument;

                visibleExternalWorksheets = externalWorkbook != null ? externalWorkbook.Sheets : null; 
                visibleInternalWorkSheets = internalWorkbook != null ? internalWorkbook.Sheets : null;

                Microsoft.Office.Interop.Excel.Windows extWin = externalWorkbook.Windows;
                Microsoft.Office.Interop.Excel.Window win = extWin[1];
                win.Visible = false;

                bool macroEnabled = false;
                try
                {
                    ExcelApplicationWrapper.Instance.Application.DisplayAlerts = false;
                }
                catch (COMException)
                {
                    macroEnabled = true;
                }
               
                try
                {
                    internalWorkbook.ExclusiveAccess();

                    if (macroEnabled)
                    {
                        SendKeys.Send("{ENTER}");
                    }
                }
                catch (COMException)
                {
                    // ignored
                }
                
                int countOfVisibleWorksheets = visibleInternalWorkSheets.Count;
                string[] visibleWorksheetsNames = new string[countOfVisibleWorksheets+1];

                // remember names of visible internal excel worksheets
                for (int i = 1; i < countOfVisibleWorksheets + 1; i++)
                {
                    Worksheet worksheet = visibleInternalWorkSheets[i];
                    visibleWorksheetsNames[i] = worksheet.Name;
                }

                int countOfMergedWorksheets = 0;

                for (int i = 1; i <= visibleExternalWorksheets.Count; i++)
                {
                    Worksheet externalWorksheet = visibleExternalWorksheets[i];
                    // copy worksheet after last worksheet in the destination workbook
                    externalWorksheet.Copy(Type.Missing, visibleInternalWorkSheets[countOfVisibleWorksheets+countOfMergedWorksheets]);
                    Worksheet movedWorksheet = visibleInternalWorkSheets[countOfVisibleWorksheets+countOfMergedWorksheets];
                    movedWorksheet.Visible = XlSheetVisibility.xlSheetHidden;
                    countOfMergedWorksheets++;
                }

                // remove original (visible) worksheets 
                for (int i = 1; i < countOfVisibleWorksheets + 1; i++)
                {
                    Worksheet worksheet = visibleInternalWorkSheets[1];
                    worksheet.Visible = XlSheetVisibility.xlSheetHidden;
                    worksheet.Delete();

                    if (macroEnabled)
                    {
                        SendKeys.Send("{ENTER}");
                    }
                }

                // restore names and set visible
                for (int i = 1; i < countOfVisibleWorksheets + 1; i++)
                {
                    Worksheet worksheet = visibleInternalWorkSheets[i];
                    worksheet.Name = visibleWorksheetsNames[i];
                    worksheet.Visible = XlSheetVisibility.xlSheetVisible;
                }

                Worksheet workSheetFirst = visibleInternalWorkSheets[1];
                workSheetFirst.Select(Type.Missing);

                // close external workbook without saving it
                ExcelDocumentWrapper externalExcelDocument = ExcelApplicationWrapper.Instance.GetExcelDocumentFromFile(pathToSourceExcelDocument);

                externalExcelDocument.Close(new OfficeDocumentClosingSettings(suppressSavingQuestionDialog: false, discardChanges: true));

                destinationExcelDocument.Save();
            }
            finally
            {
                ComHelper.Release(visibleExternalWorksheets);
                ComHelper.Release(externalWorkbook);
                ComHelper.Release(visibleInternalWorkSheets);
            }
        }

        /// <summary>
        /// Copies the archive document into temporary folder.
        /// For excel archive documents the name of the document will be checked if its already opend in excel
        /// and will be rename to [Document name] - Kopie if its already opened in an excel instance.
        /// </summary>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="filePathToDocumentFile">The file path to document file.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <returns>
        /// Destination path in temporary folder.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Invalid id of archive document. Archive document id must be greater or equal 1.
        /// or
        /// Document file does not exists or could not be found.
        /// </exception>
        public override string CopyArchiveDocumentIntoTempFolder(Int32 documentId, String documentName, String filePathToDocumentFile, String destinationFolder)
       {
           Boolean documentDataExists = ((!(String.IsNullOrEmpty(filePathToDocumentFile))) && (File.Exists(filePathToDocumentFile)));

           if (documentId <= 0)
           {
               throw new ArgumentException("Invalid id of archive document. Archive document id must be greater or equal 1.");
           }

           if (documentDataExists == false)
           {
               throw new ArgumentException("Document file does not exists or could not be found.");
           }

           documentName = ValidateFileName(documentName);

           String openFileExtension = Path.GetExtension(filePathToDocumentFile);

           OfficeApplication openFileProgram = OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(openFileExtension);
           
           // handle different documents with the same names of an excel instance 
           if (OfficeApplication.Excel2016.Equals(openFileProgram) == true)
           {
               documentName = GetUniqueExcelDocumentNameFor(documentName);
           }
          return base.CopyArchiveDocumentIntoTempFolder(documentId, documentName, filePathToDocumentFile, destinationFolder);
    }

        /// <summary>
        /// Returns the given name if the excel document with the given name is not already opened.
        /// Otherwise returns a unique name which appends a copy suffix to the given name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public String GetUniqueExcelDocumentNameFor(String name)
        {
            string documentNameBasedOnGenericName = name;
            int suffix = 0;

            // loop to make temporary copies [Document name] - Kopie / [Document name] - Kopie (1)/ [Document name] - Kopie (2)/ ...
            while (ExcelApplicationWrapper.Instance.IsExcelDocumentWithNameAlreadyOpened(documentNameBasedOnGenericName) == true)
            {
                if (suffix++ == 0)
                {
                    documentNameBasedOnGenericName = String.Format("{0}\u00A0-\u00A0{1}", name, Messages.Copy_Noun);
                }
                else
                {
                    documentNameBasedOnGenericName = String.Format("{0}\u00A0-\u00A0{1}\u00A0({2})", name, Messages.Copy_Noun, suffix);
                }
            }

            return documentNameBasedOnGenericName;
        }
    }
}
