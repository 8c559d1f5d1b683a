/*
 * Tracks the PowerPoint application for the add-in as a singleton created on first read.
 * Initialize must run first: it stores the application, resolves the version, builds the ribbon
 * and menu wrappers and subscribes to presentation closing. Windows are kept by their handle and
 * presentations by their COM reference, one wrapper each, so lookups from windows, archive
 * documents or files all end in the same document wrapper. When a presentation closes, its window
 * wrappers leave the map and are disposed once no function runs, and its document wrapper is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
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
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Obsalin.NETClient.PowerPoint2016.Common.Wrapper
{
    /// <summary>
    /// The PowerPoint application of the add-in: follows its presentations and windows and keeps a window wrapper (with
    /// its own presentation and business layer) per PowerPoint window.
    /// </summary>
    public class PowerPointApplicationWrapper
    {
        private static PowerPointApplicationWrapper _instance;

        /// <summary>
        /// Keyed by window handle; CreateNewWindow replaces any wrapper already stored under the
        /// same handle.
        /// </summary>
        private readonly Dictionary<IntPtr, PowerPointWindowWrapper> _windows = new Dictionary<IntPtr, PowerPointWindowWrapper>();
        /// <summary>
        /// Holds one wrapper per presentation, found by reference equality on the presentation
        /// object, so windows showing the same presentation share it.
        /// </summary>
        private readonly List<PowerPointDocumentWrapper> _documents = new List<PowerPointDocumentWrapper>();

        /// <summary>
        /// Kept for the add-in's lifetime; Application stays null until Initialize has run.
        /// </summary>
        public static PowerPointApplicationWrapper Instance => _instance ?? (_instance = new PowerPointApplicationWrapper());

        public bool IsInitialized { get; private set; }

        public PowerPoint.Application Application { get; private set; }

        public OfficeApplicationVersion Version { get; private set; }

        /// <summary>
        /// PowerPoint 2013 and later show each presentation in its own window.
        /// </summary>
        public bool IsMultiDocumentViewOn => true;

        public OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftPowerPointRibbonBar { get; private set; }

        public OfficeMenuWrapper ObsalinClientForMicrosoftPowerPointOfficeMenu { get; private set; }

        /// <summary>
        /// Zero when PowerPoint has no window open, in which case ActiveWindow is not read;
        /// GetWindow then yields null, and so do ActivePowerPointWindow and the active document.
        /// </summary>
        public IntPtr ActiveWindowHandle => Application.Windows.Count == 0 ? IntPtr.Zero : new IntPtr(Application.ActiveWindow.HWND);

        public PowerPointWindowWrapper ActivePowerPointWindow => GetWindow(ActiveWindowHandle);

        public void Initialize(PowerPoint.Application application)
        {
            Application = application ?? throw new ArgumentNullException(nameof(application));
            Version = ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion();
            ObsalinClientForMicrosoftPowerPointRibbonBar = new OBSALINClientForMicrosoftOfficeRibbonBarWrapper();
            ObsalinClientForMicrosoftPowerPointOfficeMenu = new OfficeMenuWrapper();
            ((PowerPoint.EApplication_Event)application).PresentationClose += OnPresentationClose;
            IsInitialized = true;
        }

        public PowerPointDocumentWrapper GetActivePowerPointDocument() => ActivePowerPointWindow?.Document;

        /// <summary>
        /// The view file of the archive document is resolved against the full names of all open
        /// presentations; with no active window, null is passed as the business layer.
        /// </summary>
        public PowerPointDocumentWrapper GetPreviewPowerPointDocumentOf(FWDocument archiveDocument) => GetPowerPointDocumentFromFile(OfficeDocumentServices.GetFileOpenedForViewOf(archiveDocument, ActivePowerPointWindow?.BusinessLayer, Application.Presentations.Cast<PowerPoint.Presentation>().Select(p => p.FullName)));

        public PowerPointDocumentWrapper GetCheckOutPowerPointDocumentOf(FWDocument archiveDocument) => GetPowerPointDocumentFromFile(archiveDocument?.CheckedoutFile);

        public FunctionResult<PowerPoint.Presentation, Exception> OpenDocument(DocumentDescriptor documentDescriptor, PowerPointDocumentOpeningSettings openingSettings)
        {
            var result = new FunctionResult<PowerPoint.Presentation, Exception>();

            try
            {
                result.Result = Application.Presentations.Open(documentDescriptor.DocumentFilePath, openingSettings.ReadOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse,
                    openingSettings.Untitled, openingSettings.WithWindow);
                result.IsSuccessfullyExecuted = true;
            }
            catch (Exception ex)
            {
                this.LogError("Opening " + documentDescriptor?.DocumentFilePath + " failed.", ex);
                // Failures are logged and handed back in the result, not thrown;
                // IsSuccessfullyExecuted is not set on this path.
                result.Exception = ex;
            }

            return result;
        }

        public void ExecuteMso(string idMso)
        {
            Application.CommandBars.ExecuteMso(idMso);
        }

        public void CloseDocument(PowerPointDocumentWrapper document, OfficeDocumentClosingSettings closingSettings)
        {
            document?.Close(closingSettings);
        }

        /// <summary>
        /// The wrapper of the PowerPoint window with the given handle, or null when the add-in knows no such window.
        /// </summary>
        public PowerPointWindowWrapper GetWindow(IntPtr windowHandle)
        {
            _windows.TryGetValue(windowHandle, out PowerPointWindowWrapper window);

            return window;
        }

        public PowerPointWindowWrapper CreateNewWindow(PowerPoint.DocumentWindow window)
        {
            // The window's presentation goes through GetDocument, so a second window of the same
            // presentation gets the existing document wrapper.
            var windowWrapper = new PowerPointWindowWrapper(window, GetDocument(window.Presentation));
            _windows[windowWrapper.WindowHandle] = windowWrapper;

            return windowWrapper;
        }

        private PowerPointDocumentWrapper GetPowerPointDocumentFromFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // The path is made absolute and compared with each FullName ignoring case. For
            // example, with the current directory C:\Work, "a\b.pptx" matches "C:\WORK\A\B.pptx".
            PowerPoint.Presentation presentation = Application.Presentations.Cast<PowerPoint.Presentation>().FirstOrDefault(p => string.Equals(p.FullName, Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase));

            return presentation == null ? null : GetDocument(presentation);
        }

        private PowerPointDocumentWrapper GetDocument(PowerPoint.Presentation presentation)
        {
            PowerPointDocumentWrapper wrapper = _documents.FirstOrDefault(d => ReferenceEquals(d.PowerPointDocument, presentation));

            if (wrapper == null)
            {
                // A new wrapper is kept until its presentation closes.
                _documents.Add(wrapper = new PowerPointDocumentWrapper(presentation));
            }

            return wrapper;
        }

        private void OnPresentationClose(PowerPoint.Presentation presentation)
        {
            // ToList copies the matches first, because removing from the dictionary while
            // enumerating its values would throw.
            foreach (PowerPointWindowWrapper window in _windows.Values.Where(w => ReferenceEquals(w.Document?.PowerPointDocument, presentation)).ToList())
            {
                // disposed once the running function has returned: a function that closes the document goes on with the window's layers
                _windows.Remove(window.WindowHandle);
                Function.InvokeWhenNoFunctionRuns(window.Dispose);
            }

            // Drops the document wrapper, so the list holds only presentations that are still
            // open.
            _documents.RemoveAll(d => ReferenceEquals(d.PowerPointDocument, presentation));
        }
    }
}
