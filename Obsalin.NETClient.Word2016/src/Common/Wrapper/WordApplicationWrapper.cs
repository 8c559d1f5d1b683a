/*
 * Keeps one wrapper per Word window, keyed by window handle, and one per Word document, which all
 * windows of that document share. Initialize must run first: it stores the Word application,
 * creates the ribbon and menu wrappers, and listens for DocumentBeforeClose. When a document
 * closes, its windows are unregistered and disposed and its document wrapper is dropped. Windows
 * are added only through CreateNewWindow, and open documents are found by full path for archive
 * previews and checkouts. Dispose detaches the event and disposes the remaining windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Controls.Common.Functions;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Obsalin.NETClient.OfficeClients.Wrapper;
using Word = Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.Word2016.Common.Wrapper
{
    /// <summary>
    /// The Word application of the add-in: follows its documents and windows and keeps a window wrapper (with its own
    /// presentation and business layer) per Word window.
    /// </summary>
    public class WordApplicationWrapper : IDisposable
    {
        private static WordApplicationWrapper _instance;

        /// <summary>
        /// Keyed by the handle Word reports as Window.Hwnd.
        /// </summary>
        private readonly Dictionary<IntPtr, WordWindowWrapper> _windows = new Dictionary<IntPtr, WordWindowWrapper>();
        /// <summary>
        /// Entries are matched by reference to the Word.Document object, not by file path.
        /// </summary>
        private readonly List<WordDocumentWrapper> _documents = new List<WordDocumentWrapper>();

        public static WordApplicationWrapper Instance => _instance ?? (_instance = new WordApplicationWrapper());

        public bool IsInitialized { get; private set; }

        public Word._Application Application { get; private set; }

        public OfficeApplicationVersion Version { get; private set; }

        /// <summary>
        /// Word shows each document in its own window.
        /// </summary>
        public bool IsMultiDocumentViewOn => true;

        public OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftWordRibbonBar { get; private set; }

        public OfficeMenuWrapper ObsalinClientForMicrosoftWordOfficeMenu { get; private set; }

        /// <summary>
        /// Returns zero when Word has no windows, so ActiveWindow is read only when a window
        /// exists.
        /// </summary>
        public IntPtr ActiveWindowHandle => Application.Windows.Count == 0 ? IntPtr.Zero : new IntPtr(Application.ActiveWindow.Hwnd);

        public WordWindowWrapper ActiveWordWindow => GetWindow(ActiveWindowHandle);

        public void Initialize(Word._Application application)
        {
            // Throws on null before any state has been set.
            Application = application ?? throw new ArgumentNullException(nameof(application));
            Version = ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion();
            ObsalinClientForMicrosoftWordRibbonBar = new OBSALINClientForMicrosoftOfficeRibbonBarWrapper();
            ObsalinClientForMicrosoftWordOfficeMenu = new OfficeMenuWrapper();
            ((Word.ApplicationEvents4_Event)application).DocumentBeforeClose += OnDocumentBeforeClose;
            IsInitialized = true;
        }

        public WordDocumentWrapper GetActiveWordDocument() => ActiveWordWindow?.Document;

        /// <summary>
        /// Asks the document services which file holds the archive document opened for viewing,
        /// passing the active window's business layer (null without one) and the full names of all
        /// open documents, then wraps the open document with that path.
        /// </summary>
        public WordDocumentWrapper GetPreviewWordDocumentOf(FWDocument archiveDocument) => GetWordDocumentFromFile(OfficeDocumentServices.GetFileOpenedForViewOf(archiveDocument, ActiveWordWindow?.BusinessLayer, Application.Documents.Cast<Word.Document>().Select(d => d.FullName)));

        /// <summary>
        /// Returns null for a null archive document or an empty checkout path.
        /// </summary>
        public WordDocumentWrapper GetCheckOutWordDocumentOf(FWDocument archiveDocument) => GetWordDocumentFromFile(archiveDocument?.CheckedoutFile);

        /// <summary>
        /// Failures are logged and returned in the result instead of thrown: Exception is set,
        /// while Result and IsSuccessfullyExecuted are left untouched.
        /// </summary>
        public FunctionResult<Word.Document, Exception> OpenDocument(DocumentDescriptor documentDescriptor, OfficeDocumentOpeningSettings openingSettings)
        {
            var result = new FunctionResult<Word.Document, Exception>();

            try
            {
                result.Result = Application.Documents.Open(documentDescriptor.DocumentFilePath, ReadOnly: openingSettings.ReadOnly);
                result.IsSuccessfullyExecuted = true;
            }
            catch (Exception ex)
            {
                // The ?. keeps this log call working when a null descriptor made the open call
                // throw; the path then simply drops out of the message.
                this.LogError("Opening " + documentDescriptor?.DocumentFilePath + " failed.", ex);
                result.Exception = ex;
            }

            return result;
        }

        /// <summary>
        /// The cast to Word.Application is what gives access to CommandBars, which runs the
        /// built-in command with that idMso.
        /// </summary>
        public void ExecuteMso(string idMso)
        {
            ((Word.Application)Application).CommandBars.ExecuteMso(idMso);
        }

        public void CloseDocument(WordDocumentWrapper document, WordDocumentClosingSettings closingSettings)
        {
            document?.Close(closingSettings);
        }

        /// <summary>
        /// The wrapper of the Word window with the given handle, or null when the add-in knows no such window.
        /// </summary>
        public WordWindowWrapper GetWindow(IntPtr windowHandle)
        {
            _windows.TryGetValue(windowHandle, out WordWindowWrapper window);

            return window;
        }

        public WordWindowWrapper CreateNewWindow(Word.Window window)
        {
            // The window's document is looked up or added in _documents, so all windows of one
            // document share a wrapper; any wrapper already stored under the same handle is
            // replaced.
            var windowWrapper = new WordWindowWrapper(window, GetDocument(window.Document));
            _windows[windowWrapper.WindowHandle] = windowWrapper;

            return windowWrapper;
        }

        public void Dispose()
        {
            if (IsInitialized)
            {
                ((Word.ApplicationEvents4_Event)Application).DocumentBeforeClose -= OnDocumentBeforeClose;
            }

            // ToList takes a snapshot of the values before the windows are disposed.
            foreach (WordWindowWrapper window in _windows.Values.ToList())
            {
                window.Dispose();
            }

            // The application reference and the ribbon and menu wrappers stay set after Dispose;
            // only IsInitialized is reset.
            _windows.Clear();
            _documents.Clear();
            IsInitialized = false;
        }

        private WordDocumentWrapper GetWordDocumentFromFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // Path.GetFullPath turns a relative path into an absolute one before it is compared,
            // ignoring case, with each open document's FullName, so C:\Docs\A.docx matches
            // c:\docs\a.docx.
            Word.Document document = Application.Documents.Cast<Word.Document>().FirstOrDefault(d => string.Equals(d.FullName, Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase));

            return document == null ? null : GetDocument(document);
        }

        private WordDocumentWrapper GetDocument(Word.Document document)
        {
            // Found only when Word returns the same object reference; otherwise a new wrapper is
            // added.
            WordDocumentWrapper wrapper = _documents.FirstOrDefault(d => ReferenceEquals(d.WordDocument, document));

            if (wrapper == null)
            {
                _documents.Add(wrapper = new WordDocumentWrapper(document));
            }

            return wrapper;
        }

        /// <summary>
        /// Does nothing when an earlier handler has already cancelled the close. Otherwise each
        /// window showing the document is unregistered at once so lookups stop finding it, and the
        /// document wrapper is then dropped.
        /// </summary>
        private void OnDocumentBeforeClose(Word.Document document, ref bool cancel)
        {
            if (cancel)
            {
                return;
            }

            // ToList is needed because the loop removes entries from _windows.
            foreach (WordWindowWrapper window in _windows.Values.Where(w => ReferenceEquals(w.Document?.WordDocument, document)).ToList())
            {
                // disposed once the running function has returned: a function that closes the document goes on with the window's layers
                _windows.Remove(window.WindowHandle);
                Function.InvokeWhenNoFunctionRuns(window.Dispose);
            }

            _documents.RemoveAll(d => ReferenceEquals(d.WordDocument, document));
        }
    }
}
