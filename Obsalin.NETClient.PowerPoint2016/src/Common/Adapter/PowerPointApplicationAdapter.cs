/*
 * Adapts a PowerPoint application wrapper to the shared Office application interface that the
 * client code uses. Most members forward straight to the wrapper that the constructor stores. The
 * adapter itself builds the PowerPoint-specific open, save and close settings, and it converts the
 * typed open result into an object result. The largest method replaces every slide of an open
 * presentation with the slides of a downloaded archive document. It does this in a set order:
 * clear the preview directory, download, copy to temp, silence change events, delete, insert,
 * save, and finally restore the events.
 */
using System;
using Obsalin.NETClient.Business;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Office;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.PowerPoint2016.Common.Services;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;
using Obsalin.NETClient.StaticData;
using Obsalin.NETClient.PowerPoint2016.Common.Wrapper;
using Obsalin.NETClient.OfficeClients.Wrapper;
using Microsoft.Office.Interop.PowerPoint;
using Obsalin.NETClient.Common.Helpers.Generic;

namespace Obsalin.NETClient.PowerPoint2016.Common.Adapter
{
    public class PowerPointApplicationAdapter : IMicrosoftPowerPoint
    {

        #region constructors

        /// <summary>
        /// Rejecting null here means that every other member can use the wrapper without checking
        /// it first.
        /// </summary>
        public PowerPointApplicationAdapter(PowerPointApplicationWrapper powerPointApplicationWrapper)
        {
            if(powerPointApplicationWrapper == null)
            {
                throw new ArgumentNullException("powerPointApplicationWrapper");
            }

            PowerPointApplicationWrapper = powerPointApplicationWrapper;
        }

        #endregion

        #region public members

        public _Application Application
        {
            get { return PowerPointApplicationWrapper.Application; }
        }

        public OfficeApplicationVersion Version
        {
            get { return PowerPointApplicationWrapper.Version; }
        }

        public bool IsMultiDocumentViewOn
        {
            get
            {
                // The default stays false when the wrapper is not yet initialized or when reading
                // the flag throws, so callers never see an exception from this getter.
                bool isMultiDocumentViewOn = false;

                if(PowerPointApplicationWrapper.IsInitialized)
                {
                    try
                    {
                        isMultiDocumentViewOn = PowerPointApplicationWrapper.IsMultiDocumentViewOn; 
                    }
                    catch {}
                }

                return isMultiDocumentViewOn;
            }
        }

        public OfficeApplication ApplicationType
        {
            get { return OfficeApplication.PowerPoint; }
        }

        public string ApplicationName
        {
            get { return Messages.OfficePowerPoint; }
        }

        public OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftPowerPointRibbonBar
        {
            get { return PowerPointApplicationWrapper.ObsalinClientForMicrosoftPowerPointRibbonBar; }
        }

        public OfficeMenuWrapper ObsalinClientForMicrosoftPowerPointOfficeMenu
        {
            get { return PowerPointApplicationWrapper.ObsalinClientForMicrosoftPowerPointOfficeMenu; }
        }

        public IOfficeDocument GetActiveOfficeDocument()
        {
            return PowerPointApplicationWrapper.GetActivePowerPointDocument();
        }

        public void ExecuteMso(string idMso)
        {
            PowerPointApplicationWrapper.ExecuteMso(idMso);
        }

        public IntPtr GetPowerPointActiveWindowHandle()
        {
            return PowerPointApplicationWrapper.ActiveWindowHandle;
        }

        /// <summary>
        /// Only the read-only flag comes from the caller; the two tri-state flags are fixed to the
        /// same values that OpenDocument uses.
        /// </summary>
        public OfficeDocumentOpeningSettings GetDocumentOpeningSettings(bool openDocumentReadyOnly)
        {
            return new PowerPointDocumentOpeningSettings(openDocumentReadyOnly,
                                                         Microsoft.Office.Core.MsoTriState.msoFalse,
                                                         Microsoft.Office.Core.MsoTriState.msoTrue);

        }

        /// <summary>
        /// The caller chooses the target path, but the file format is always PowerPoint's default
        /// save type.
        /// </summary>
        public OfficeDocumentSavingSettings GetDocumentSavingSettings(string filePath)
        {
            return new PowerPointDocumentSavingSettings(filePath,
                                                        Microsoft.Office.Interop.PowerPoint.PpSaveAsFileType.ppSaveAsDefault);
        }

        /// <summary>
        /// The caller can pass saveChanges, which defaults to true; the second flag is always
        /// false.
        /// </summary>
        public OfficeDocumentClosingSettings GetDocumentClosingSettings(bool saveChanges = true)
        {
            return new OfficeDocumentClosingSettings(saveChanges, false);
        }

        /// <summary>
        /// The read-only flag is always false here, whatever the opening settings would say. The
        /// typed Presentation result is copied field by field into an object-typed result, so
        /// callers see the same exception, success flag and presentation.
        /// </summary>
        public FunctionResult<object, Exception> OpenDocument(DocumentDescriptor documentDescriptor)
        {
            FunctionResult<Microsoft.Office.Interop.PowerPoint.Presentation, Exception> functionResult = PowerPointApplicationWrapper.OpenDocument(documentDescriptor,
                                                                                                  new PowerPointDocumentOpeningSettings(false,
                                                                                                                                        Microsoft.Office.Core.MsoTriState.msoFalse,
                                                                                                                                        Microsoft.Office.Core.MsoTriState.msoTrue));

            return new FunctionResult<Object, Exception>()
                                     {
                                         Exception = functionResult.Exception,
                                         IsSuccessfullyExecuted = functionResult.IsSuccessfullyExecuted,
                                         Result = functionResult.Result
                                     };
        }

        public IOfficeDocument GetPreviewOfficeDocumentOf(FWDocument archiveDocument)
        {
            return PowerPointApplicationWrapper.GetPreviewPowerPointDocumentOf(archiveDocument);
        }

        public IOfficeDocument GetCheckOutOfficeDocumentOf(FWDocument archiveDocument)
        {
            return this.PowerPointApplicationWrapper.GetCheckOutPowerPointDocumentOf(archiveDocument);
        }

        public void CloseDocument(IOfficeDocument documentToClose, OfficeDocumentClosingSettings closingSettings)
        {
            // The document is cast with "as", so any document that is not a
            // PowerPointDocumentWrapper reaches the wrapper as null.
            PowerPointApplicationWrapper.CloseDocument(documentToClose as PowerPointDocumentWrapper, closingSettings);
        }

        public bool IsAnyDocumentOpened()
        {
            // This counts every open presentation in the application, not just the ones in the
            // active window.
            return PowerPointApplicationWrapper.Application.Presentations.Count > 0;
        }

        public void ReplaceContentOfDocumentBy(IOfficeDocument documentToReplace, FWDocument documentWithReplacingContent)
        {
            // The method only acts when both arguments are present and the downloaded file path
            // resolves to PowerPoint; in every other case it returns without doing anything.
            if(documentToReplace != null && 
               documentWithReplacingContent != null &&
               OfficeApplicationMembershipFileValidator.FileCanBeOpenedBy(documentWithReplacingContent.DownloadFilePath) == OfficeApplication.PowerPoint)
            {
                PowerPoint2016DocumentServices powerPointDocumentServices = this.PowerPointApplicationWrapper.ActivePowerPointWindow.BusinessLayer.DocumentServices as PowerPoint2016DocumentServices;
                
                string applicationDocumentPreviewFilesDirectory = PowerPointApplicationWrapper.ActivePowerPointWindow.BusinessLayer.DataBase.ApplicationDocumentPreviewFilesDirectory;

                // The preview directory is emptied first, and the temp copy made below is then
                // written into that same directory.
                powerPointDocumentServices.DeleteDirectoryEntries(applicationDocumentPreviewFilesDirectory);

                // download the archive document
                documentWithReplacingContent.Download();
                
                // make a copy of the archive document in the temp directory
                string documentCopyInTempPath = powerPointDocumentServices.CopyArchiveDocumentIntoTempFolder(documentWithReplacingContent.Id,
                                                                                                             documentWithReplacingContent.Name,
                                                                                                             documentWithReplacingContent.LocalFile,
                                                                                                             applicationDocumentPreviewFilesDirectory);

                // Any exception raised inside this block is rethrown as a plain Exception that
                // carries only the document name and the original message. The finally block
                // restores change events whether the block succeeds or fails.
                try
                {
                    // disable change event issue
                    documentToReplace.IsChangedEventIssueEnabled = false;

                    // If Core is not a Presentation, nothing is deleted, inserted or saved, but
                    // change events are still switched off and then on again.
                    var presentation = documentToReplace.Core as Microsoft.Office.Interop.PowerPoint.Presentation;
                    if (presentation != null)
                    {
                        // Calling Range() with no arguments covers every slide, so the Select and
                        // Delete that follow empty the presentation completely.
                        SlideRange slides = presentation.Slides.Range();
                        
                        // delete all slides in the open document
                        slides.Select();
                        slides.Delete();

                        try
                        {
                            // insert copy of the archive document into the open document
                            presentation.Slides.InsertFromFile(documentCopyInTempPath, 0, SlideStart: 1, SlideEnd: -1);
                            // Slides are indexed from 1, so reading Slides[1] on an empty
                            // presentation would fail; the count check prevents that when the
                            // insert added nothing.
                            if (presentation.Slides.Count > 0)
                            {
                                // Ensure first slide is selected
                                presentation.Slides[1].Select();
                            }
                        }
                        catch (System.Runtime.InteropServices.COMException ex)
                        {
                            // Only this one error code is tolerated, and execution then carries on
                            // to Save. Every other COM error is rethrown and then wrapped by the
                            // outer catch.
                            if(ex.ErrorCode != -2147188160) 
                            {
                                throw;
                            }
                        }

                        // save document
                        documentToReplace.Save();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("while replacing document content by content of " + documentWithReplacingContent.Name + " an error occured: " + ex.Message);
                }
                finally
                {
                    // enable change event issue
                    documentToReplace.IsChangedEventIssueEnabled = true;
                }

            }
        }

        public void Focus()
        {
            // This hands Win32 keyboard focus to the active window handle that the wrapper reports
            // at the moment of the call.
            NativeMethods.SetFocus(PowerPointApplicationWrapper.ActiveWindowHandle);
        }

        #endregion

        #region protected members

        /// <summary>
        /// The constructor sets this property; the protected setter lets derived classes replace
        /// the wrapper later.
        /// </summary>
        protected PowerPointApplicationWrapper PowerPointApplicationWrapper { get; set; }

        #endregion
    }
}
