/*
 * Adapts a WordApplicationWrapper to the IMicrosoftWord and IMicrosoftOffice interfaces so that
 * shared office-client code can drive Word. Most members simply forward to the wrapper. The
 * settings methods build new settings objects, and OpenDocument repackages the wrapper's result as
 * a FunctionResult<object, Exception>. The heaviest logic is ReplaceContentOfDocumentBy. It clears
 * the preview directory, downloads an archive document and copies it into that directory. It then
 * inserts the copy into an already open Word document and saves it, with change events switched
 * off for the duration.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Windows.Forms;
using _Application = Microsoft.Office.Interop.Word._Application;

namespace Obsalin.NETClient.Word2016.Common.Adapter
{
    using Obsalin.NETClient.Common;
    using Obsalin.NETClient.Common.Helpers;
    using Obsalin.NETClient.Common.Helpers.Descriptor;
    using Obsalin.NETClient.Common.Helpers.Generic;
    using Obsalin.NETClient.Common.Helpers.Office;
    using Obsalin.NETClient.Common.IndexServerFW.Content;
    using Obsalin.NETClient.OfficeClients.Application;
    using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
    using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
    using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;
    using Obsalin.NETClient.OfficeClients.Services.Document;
    using Obsalin.NETClient.OfficeClients.Wrapper;
    using Obsalin.NETClient.Word2016.Common.Wrapper;
    using System.Linq;
    using Exception = System.Exception;

    public class WordApplicationAdapter : IMicrosoftWord, IMicrosoftOffice
    {
        /// <summary>
        /// Rejecting null here lets every forwarding member below use the wrapper without its own
        /// null check.
        /// </summary>
        public WordApplicationAdapter(WordApplicationWrapper wordApplicationWrapper)
        {
            if (wordApplicationWrapper == null)
            {
                throw new ArgumentNullException("wordApplicationWrapper");
            }

            this.WordApplicationWrapper = wordApplicationWrapper;
        }

        public _Application Application => this.WordApplicationWrapper.Application;

        public OfficeApplicationVersion Version => this.WordApplicationWrapper.Version;

        public bool IsMultiDocumentViewOn
        {
            get
            {
                // Defaults to false, and stays false both when the wrapper is not initialized and
                // when reading the wrapper's value throws, because the catch block swallows the
                // exception.
                var result = false;
                if (this.WordApplicationWrapper.IsInitialized)
                {
                    try
                    {
                        result = this.WordApplicationWrapper.IsMultiDocumentViewOn;
                    }
                    catch (Exception)
                    {
                    }
                }

                return result;
            }
        }

        public OfficeApplication ApplicationType => OfficeApplication.OfficeWord;

        public string ApplicationName => Obsalin.NETClient.StaticData.Messages.OfficeWord;

        public OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftWordRibbonBar => this.WordApplicationWrapper.ObsalinClientForMicrosoftWordRibbonBar;

        public OfficeMenuWrapper ObsalinClientForMicrosoftWordOfficeMenu => this.WordApplicationWrapper.ObsalinClientForMicrosoftWordOfficeMenu;

        public IOfficeDocument GetActiveOfficeDocument()
        {
            return this.WordApplicationWrapper.GetActiveWordDocument();
        }

        /// <summary>
        /// Executes a menu based on the menu's mso id.
        /// </summary>
        public void ExecuteMso(string idMso)
        {
            this.WordApplicationWrapper.ExecuteMso(idMso);
        }

        public OfficeDocumentOpeningSettings GetDocumentOpeningSettings(bool openDocumentReadyOnly)
        {
            return new OfficeDocumentOpeningSettings(openDocumentReadyOnly);
        }

        public OfficeDocumentSavingSettings GetDocumentSavingSettings(string filePath)
        {
            return new OfficeDocumentSavingSettings(filePath);
        }

        public OfficeDocumentClosingSettings GetDocumentClosingSettings(bool saveChanges = true)
        {
            // Returns the Word-specific subclass so that the cast in CloseDocument finds the
            // expected type; saveChanges defaults to true.
            return new WordDocumentClosingSettings(saveChanges);
        }

        public FunctionResult<object, Exception> OpenDocument(DocumentDescriptor documentDescriptor)
        {
            // The flag handed to GetDocumentOpeningSettings is true only for documents whose State
            // is DocumentStates.Preview, and false for every other state.
            var openDocumentResult = this.WordApplicationWrapper.OpenDocument(documentDescriptor, this.GetDocumentOpeningSettings(documentDescriptor.State == DocumentStates.Preview));
            return new FunctionResult<object, Exception>
            {
                Exception = openDocumentResult.Exception,
                IsSuccessfullyExecuted = openDocumentResult.IsSuccessfullyExecuted,
                Result = openDocumentResult.Result
            };
        }

        public IOfficeDocument GetPreviewOfficeDocumentOf(FWDocument archiveDocument)
        {
            return this.WordApplicationWrapper.GetPreviewWordDocumentOf(archiveDocument);
        }

        public IOfficeDocument GetCheckOutOfficeDocumentOf(FWDocument archiveDocument)
        {
            return this.WordApplicationWrapper.GetCheckOutWordDocumentOf(archiveDocument);
        }

        public void CloseDocument(IOfficeDocument documentToClose, OfficeDocumentClosingSettings closingSettings)
        {
            // Both arguments go through "as" casts, so a document that is not a
            // WordDocumentWrapper, or settings that are not WordDocumentClosingSettings, reach the
            // wrapper as null.
            this.WordApplicationWrapper.CloseDocument(documentToClose as WordDocumentWrapper, closingSettings as WordDocumentClosingSettings);
        }

        public IntPtr GetWordActiveWindowHandle()
        {
            return this.WordApplicationWrapper.ActiveWindowHandle;
        }

        public bool IsAnyDocumentOpened()
        {
            // Counts the Word Documents collection directly through the interop Application, not
            // through the wrapper's document tracking.
            return this.Application.Documents.Count > 0;
        }

        public void ReplaceContentOfDocumentBy(IOfficeDocument documentToReplace, FWDocument documentWithReplacingContent)
        {
            // Nothing happens, and nothing is thrown, unless both arguments are non-null and the
            // download path maps to Word through FileCanBeOpenedBy.
            if (documentToReplace != null && documentWithReplacingContent != null && documentWithReplacingContent.DownloadFilePath.FileCanBeOpenedBy() == OfficeApplication.OfficeWord)
            {
                var currentWord2016Wnd = this.WordApplicationWrapper.ActiveWordWindow;
                var documentServices = currentWord2016Wnd.BusinessLayer.DocumentServices as WordDocumentServices;
                var previewFilesDirectory = currentWord2016Wnd.BusinessLayer.DataBase.ApplicationDocumentPreviewFilesDirectory;

                // Empties the preview directory first, so the temp copy made below lands in a
                // directory holding no older entries.
                documentServices.DeleteDirectoryEntries(previewFilesDirectory);

                // Download runs before the copy, which reads LocalFile.
                documentWithReplacingContent.Download();
                var documentWithReplacingContentTempFile = documentServices.CopyArchiveDocumentIntoTempFolder(documentWithReplacingContent.Id, documentWithReplacingContent.Name, documentWithReplacingContent.LocalFile, previewFilesDirectory);
                try
                {
                    var wordDoc = documentToReplace.Core as Microsoft.Office.Interop.Word.Document;
                    // Change events stay off while content is swapped and saved; the finally block
                    // turns them back on even when an error occurs.
                    documentToReplace.IsChangedEventIssueEnabled = false;
                    var wordDocEnd = wordDoc.Content.End;
                    var wordDocStart = wordDoc.Content.Start;
                    // The interop Range method takes its bounds as object by reference, so the int
                    // positions are boxed into locals first.
                    object start = wordDocStart;
                    object end = wordDocEnd;
                    // Selects the whole document, from Content.Start to Content.End.
                    wordDoc.Range(ref start, ref end).Select();

                    // Inserts the temp copy into the Content range, then saves the document at its
                    // current path.
                    wordDoc.Content.InsertFile(documentWithReplacingContentTempFile);
                    wordDoc.Save();

                    wordDoc.Content.GoTo();
                }
                catch (Exception exc)
                {
                    // Rethrows as a plain Exception carrying the document name and the original
                    // message; the original exception is not attached as an inner exception, so
                    // its stack trace is lost.
                    throw new Exception("while replacing document content by content of " + documentWithReplacingContent.Name + " an error occured: " + exc.Message);
                }
                finally
                {
                    documentToReplace.IsChangedEventIssueEnabled = true;
                }
            }
        }

        /// <summary>
        /// Sets focus to word application
        /// </summary>
        public void Focus()
        {
            // Uses the same window handle that GetWordActiveWindowHandle returns and passes it to
            // the native SetFocus call.
            NativeMethods.SetFocus(this.WordApplicationWrapper.ActiveWindowHandle);
        }

        /// <summary>
        /// Assigned once in the constructor; the protected setter lets derived classes swap the
        /// wrapper.
        /// </summary>
        protected WordApplicationWrapper WordApplicationWrapper { get; set; }
    }
}
