namespace Obsalin.NETClient.Excel2016.Common.Adapter
{
    using System;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;
    using Obsalin.NETClient.Excel2016.Common.Services;
    using Obsalin.NETClient.Excel2016.Common.Wrapper;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.Helpers.Descriptor;
    using Obsalin.NETClient.Common.Helpers.Generic;
    using Obsalin.NETClient.Common.Helpers.Office;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.OfficeClients.Application;
    using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
    using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;
    using Obsalin.NETClient.OfficeClients.Services.Document;
    using Obsalin.NETClient.OfficeClients.Wrapper;
    using Obsalin.NETClient.Business.Services;
    using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
    using Obsalin.NETClient.StaticData;

    ///  <summary>
    /// Adapter of a Excel application.
    ///  It should provide access to the properties and operations of a Excel application inside the OBSALIN Client Excel2016 addin.
    ///  The adapter virtualizes (extracts) Excel implementation details.
    ///  </summary>
    public class ExcelApplicationAdapter : IMicrosoftExcel
    {
        /// <summary>
        /// Excel application wrapper
        /// </summary>
        protected ExcelApplicationWrapper ExcelApplicationWrapper { get; set; }

        /// <summary>
        /// Constructor of ExcelApplicationAdapter 
        /// </summary>
        /// <param name="excelApplicationWrapper"> is ExcelApplicationWrapper </param>
        public ExcelApplicationAdapter(ExcelApplicationWrapper excelApplicationWrapper)
        {
            if (excelApplicationWrapper == null)
            {
                throw new ArgumentNullException("excelApplicationWrapper");
            }

            this.ExcelApplicationWrapper = excelApplicationWrapper;
        }

        /// <summary>
        /// Type of the office application
        /// </summary>
        public OfficeApplication ApplicationType
        {
            get
            {
                return OfficeApplication.MicrosoftExcel;
            }
        }

        /// <summary>
        /// Office application version
        /// </summary>
        public OfficeApplicationVersion Version
        {
            get
            {
                return this.ExcelApplicationWrapper.Version;
            }
        }

         /// <summary>
        /// Gets the office application name
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return Messages.OfficeExcel;
            }
        }

        /// <summary>
        /// Excel application
        /// </summary>
        public _Application Application
        {
            get
            {
                return this.ExcelApplicationWrapper.Application;
            }
        }

        /// <summary>
        /// <c>true</c> indicates if multi document view is on.
        /// <c>false</c> indicates if multi document view is off
        /// </summary>
        public bool IsMultiDocumentViewOn
        {
            get
            {
                return this.ExcelApplicationWrapper.IsMultiDocumentViewOn;
            }
        }

        /// <summary>
        /// Ribbon Bar, application-wide
        /// </summary>
        public OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftExcelRibbonBar
        {
            get
            {
                return this.ExcelApplicationWrapper.ObsalinClientForMicrosoftExcelRibbonBar;
            }
        }

        /// <summary>
        /// Excel Office Menu
        /// </summary>
        public OfficeMenuWrapper ObsalinClientForMicrosoftExcelOfficeMenu
        {
            get
            {
                return this.ExcelApplicationWrapper.ObsalinClientForMicrosoftExcelOfficeMenu;
            }
        }

        /// <summary>
        /// Gets handle of the currently active excel window
        /// </summary>
        public IntPtr GetExcelActiveWindowHandle()
        {
            return this.ExcelApplicationWrapper.ActiveWindowHandle;
        }

        /// <summary>
        /// Checks if there is a excel document which will be with the given filename already opened
        /// </summary>
        /// <param name="pathToDocument">path of document</param>
        /// <returns><c>true</c> if so, otherwise <c>false</c></returns>
        public bool IsExcelDocumentWithNameAlreadyOpened(string pathToDocument)
        {
            bool isAlreadyOpened = this.ExcelApplicationWrapper.IsExcelDocumentWithNameAlreadyOpened(pathToDocument);

            return isAlreadyOpened;
        }

        /// <summary>
        /// Gets the active office document
        /// </summary>
        /// <returns>the active office document</returns>
        public IOfficeDocument GetActiveOfficeDocument()
        {
            IOfficeDocument officeDocument = this.ExcelApplicationWrapper.GetActiveExcelDocument();

            return officeDocument;
        }

        /// <summary>
        /// Gets the specific office document opening settings
        /// </summary>
        /// <param name="openDocumentReadyOnly"><c>true</c> if the document will be opened readonly</param>
        public OfficeDocumentOpeningSettings GetDocumentOpeningSettings(bool openDocumentReadyOnly)
        {
            OfficeDocumentOpeningSettings openSettings = new OfficeDocumentOpeningSettings(openDocumentReadyOnly);

            return openSettings;
        }

        /// <summary>
        ///  Gets the specific office document saving settings
        /// </summary>
        /// <param name="filePath">physical location for saving the documentr</param>
        public OfficeDocumentSavingSettings GetDocumentSavingSettings(string filePath)
        {
            OfficeDocumentSavingSettings saveSettings = new ExcelDocumentSavingSettings(filePath);

            return saveSettings;
        }

        /// <summary>
        /// Gets the document closing settings
        /// </summary>
        /// <param name="saveChanges">if <c>true</c> the document gets saved on close</param>
        public OfficeDocumentClosingSettings GetDocumentClosingSettings(bool saveChanges = true)
        {
            OfficeDocumentClosingSettings closingSettings = new OfficeDocumentClosingSettings(saveChanges, false);
            return closingSettings;
        }

        /// <summary>
        /// Opens a document which is represented by the specified document descriptor
        /// </summary>
        /// <param name="documentDescriptor">represents document to open</param>
        /// <returns>result of the opening, holding the opened workbook on success</returns>
        public FunctionResult<object, Exception> OpenDocument(DocumentDescriptor documentDescriptor)
        {
            OfficeDocumentOpeningSettings openSettings =
                new OfficeDocumentOpeningSettings(documentDescriptor.State == DocumentStates.Preview);

            var openDocumentResult = this.ExcelApplicationWrapper.OpenDocument(documentDescriptor, openSettings);

            var result = new FunctionResult<object, Exception>
                                           {
                                               Exception = openDocumentResult.Exception,
                                               IsSuccessfullyExecuted = openDocumentResult.IsSuccessfullyExecuted,
                                               Result = openDocumentResult.Result
                                           };

            return result;
        }

        /// <summary>
        /// Gets a preview excel document of a given archive document
        /// </summary>
        /// <param name="archiveDocument">archive document</param>
        public IOfficeDocument GetPreviewOfficeDocumentOf(FWDocument archiveDocument)
        {
            IOfficeDocument preview = this.ExcelApplicationWrapper.GetPreviewExcelDocumentOf(archiveDocument);

            return preview;
        }

        /// <summary>
        /// Executes mso identified by a specific idMso
        /// </summary>
        /// <param name="idMso">unique mso id</param>
        public void ExecuteMso(string idMso)
        {
            this.ExcelApplicationWrapper.ExecuteMso(idMso);
        }

        /// <summary>
        /// Gets a checkout excel document of a given archive document
        /// </summary>
        /// <param name="archiveDocument">archive document</param>
        /// <returns>checkout document</returns>
        public IOfficeDocument GetCheckOutOfficeDocumentOf(FWDocument archiveDocument)
        {
            IOfficeDocument checkout = this.ExcelApplicationWrapper.GetCheckOutExcelDocumentOf(archiveDocument);

            return checkout;
        }

        /// <summary>
        /// Closes a given excel document
        /// </summary>
        /// <param name="documentToClose">document to close</param>
        /// <param name="closingSettings">saving specific excel settings</param>
        public void CloseDocument(IOfficeDocument documentToClose, OfficeDocumentClosingSettings closingSettings)
        {
            OfficeDocumentClosingSettings saveSettingsReceived = closingSettings;

            this.ExcelApplicationWrapper.CloseDocument(documentToClose as ExcelDocumentWrapper, saveSettingsReceived);
        }

        /// <summary>
        /// Queries for open documents
        /// </summary>
        /// <returns>
        /// <c>true</c> if count of open documents is higher than zero.
        /// <c>false</c> if count of open documents is zero.
        /// </returns>
        public bool IsAnyDocumentOpened()
        {           
            var workBooks = this.ExcelApplicationWrapper.Application.Workbooks;            
            return workBooks.Count > 0;            
        }

        /// <summary>
        /// Replaces the content of a document by the content of another document.
        /// Only the excel worksheet content is replaced.
        /// </summary>
        /// <param name="documentToReplace">document where content to be replaced</param>
        /// <param name="documentWithReplacingContent">document which content is used for replacing</param>
        public void ReplaceContentOfDocumentBy(IOfficeDocument documentToReplace, FWDocument documentWithReplacingContent)
        {
            try
            {
                if (documentToReplace != null && documentWithReplacingContent != null
                    && OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(documentWithReplacingContent.DownloadFilePath) ==
                   OfficeApplication.MicrosoftExcel)
                {                    
                    Excel2016DocumentServices excelDocumentServices =
                        this.ExcelApplicationWrapper.ActiveExcelWindow.BusinessLayer.DocumentServices as Excel2016DocumentServices;

                    // delete possible old folder Task (preview)
                    string previewFilesFolder = this.ExcelApplicationWrapper.ActiveExcelWindow.BusinessLayer.DataBase.ApplicationDocumentPreviewFilesDirectory;
                    excelDocumentServices.DeleteDirectoryEntries(previewFilesFolder);

                    // download excel original file into special temp folder
                    documentWithReplacingContent.Download();
                    string localFilePathOfPreview = excelDocumentServices.CopyArchiveDocumentIntoTempFolder(documentWithReplacingContent.Id,
                                                                                            documentWithReplacingContent.Name + "(1)",
                                                                                            documentWithReplacingContent.LocalFile, previewFilesFolder);
                    excelDocumentServices.ReplaceWorkSheetsOfBy(documentToReplace as ExcelDocumentWrapper,
                                                                localFilePathOfPreview);

                }
            }
            catch (Exception ex)
            {
                throw new Exception("while replacing document content by content of " + documentWithReplacingContent.Name + " an error occured: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the focus on the active excel window
        /// </summary>
        public void Focus()
        {
            NativeMethods.SetFocus(this.ExcelApplicationWrapper.ActiveWindowHandle);
        }
    }
}
