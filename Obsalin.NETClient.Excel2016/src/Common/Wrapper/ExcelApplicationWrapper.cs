/*
 * Tracks the host Excel application as a singleton created on first access. Initialize must run
 * first: it stores the application and subscribes, through an events sink, to workbook-open,
 * new-workbook, window-activate and before-close. These events keep the active window current and
 * register one document wrapper per workbook. On close they drop the workbook's window wrappers
 * and its document. Window wrappers are created only through CreateNewWindow, keyed by window
 * handle, and found by GetWindow and ActiveExcelWindow. Dispose unsubscribes and disposes them,
 * leaving the same instance to be initialized again.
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
using Obsalin.NETClient.Excel2016.Common.Interop;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.OfficeClients.Services.Document;
using Obsalin.NETClient.OfficeClients.Wrapper;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obsalin.NETClient.Excel2016.Common.Wrapper
{
    /// <summary>
    /// The Excel application of the add-in: follows its workbooks and windows through the application events sink
    /// and keeps a window wrapper (with its own presentation and business layer) per Excel window.
    /// </summary>
    public class ExcelApplicationWrapper : IDisposable
    {
        /// <summary>
        /// Created on first access, without locking.
        /// </summary>
        private static ExcelApplicationWrapper _instance;

        /// <summary>
        /// Keyed by the window's Hwnd. Entries are added only by CreateNewWindow and removed when
        /// their workbook closes or on Dispose.
        /// </summary>
        private readonly Dictionary<IntPtr, ExcelWindowWrapper> _windows = new Dictionary<IntPtr, ExcelWindowWrapper>();
        /// <summary>
        /// At most one wrapper per workbook object, matched by reference in GetDocument.
        /// </summary>
        private readonly List<ExcelDocumentWrapper> _documents = new List<ExcelDocumentWrapper>();
        private ApplicationEventsSink _applicationEventsSink;
        /// <summary>
        /// Set by the open and activate events, and cleared when its workbook closes.
        /// </summary>
        private Excel.Window _activeWindow;

        public static ExcelApplicationWrapper Instance => _instance ?? (_instance = new ExcelApplicationWrapper());

        public Excel._Application Application { get; private set; }

        public OfficeApplicationVersion Version { get; private set; }

        /// <summary>
        /// Excel 2013 and later show each workbook in its own window.
        /// </summary>
        public bool IsMultiDocumentViewOn => true;

        public OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftExcelRibbonBar { get; private set; }

        public OfficeMenuWrapper ObsalinClientForMicrosoftExcelOfficeMenu { get; private set; }

        /// <summary>
        /// The handle of the window last activated; while none is known (Excel raises no event for the workbook it
        /// starts with), of Excel's active window.
        /// </summary>
        public IntPtr ActiveWindowHandle => (_activeWindow ?? (_activeWindow = Application?.ActiveWindow)) == null ? IntPtr.Zero : new IntPtr(_activeWindow.Hwnd);

        /// <summary>
        /// Null while no wrapper is registered for the active handle, for example before
        /// CreateNewWindow has run for that window.
        /// </summary>
        public ExcelWindowWrapper ActiveExcelWindow => GetWindow(ActiveWindowHandle);

        /// <summary>
        /// The old sink is removed before the null check, so a call with null still unsubscribes
        /// the previous sink before throwing.
        /// </summary>
        public void Initialize(Excel._Application application)
        {
            RemoveHostEventHandlers();
            Application = application ?? throw new ArgumentNullException(nameof(application));
            Version = ObsalinClientForMicrosoftOfficeAddInModule.ResolveOfficeApplicationVersion();
            ObsalinClientForMicrosoftExcelRibbonBar = new OBSALINClientForMicrosoftOfficeRibbonBarWrapper();
            ObsalinClientForMicrosoftExcelOfficeMenu = new OfficeMenuWrapper();

            _applicationEventsSink = new ApplicationEventsSink(application);
            _applicationEventsSink.WorkbookOpen += OnWorkbookOpened;
            _applicationEventsSink.NewWorkbook += OnWorkbookOpened;
            _applicationEventsSink.WindowActivate += OnWindowActivate;
            _applicationEventsSink.WorkbookBeforeClose += OnWorkbookBeforeClose;
        }

        /// <summary>
        /// Compares file names without extension and ignoring case, whatever the folder.
        /// "C:\a\Report.xlsx" matches an open "report.xlsm".
        /// </summary>
        public bool IsExcelDocumentWithNameAlreadyOpened(string pathToDocument)
        {
            string name = Path.GetFileNameWithoutExtension(pathToDocument);

            return Application.Workbooks.Cast<Excel._Workbook>().Any(w => string.Equals(Path.GetFileNameWithoutExtension(w.Name), name, StringComparison.OrdinalIgnoreCase));
        }

        public ExcelDocumentWrapper GetActiveExcelDocument() => ActiveExcelWindow?.Document;

        /// <summary>
        /// Passes the active window's business layer (null when no window wrapper is active) and
        /// the full names of all open workbooks to the document services.
        /// </summary>
        public ExcelDocumentWrapper GetPreviewExcelDocumentOf(FWDocument archiveDocument) => GetExcelDocumentFromFile(OfficeDocumentServices.GetFileOpenedForViewOf(archiveDocument, ActiveExcelWindow?.BusinessLayer, Application.Workbooks.Cast<Excel._Workbook>().Select(w => w.FullName)));

        /// <summary>
        /// A null document gives a null path, and GetExcelDocumentFromFile then returns null.
        /// </summary>
        public ExcelDocumentWrapper GetCheckOutExcelDocumentOf(FWDocument archiveDocument) => GetExcelDocumentFromFile(archiveDocument?.CheckedoutFile);

        /// <summary>
        /// The open workbook of the given file, or null.
        /// </summary>
        public ExcelDocumentWrapper GetExcelDocumentFromFile(string filePath)
        {
            // An empty or null path returns null without touching Excel.
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // The path is made absolute with GetFullPath, relative paths against the current
            // directory, and compared with each workbook's FullName, ignoring case.
            Excel._Workbook workbook = Application.Workbooks.Cast<Excel._Workbook>().FirstOrDefault(w => string.Equals(w.FullName, Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase));

            return workbook == null ? null : GetDocument(workbook);
        }

        /// <summary>
        /// Failures are logged and returned in the result's Exception instead of thrown. The third
        /// argument of Workbooks.Open is ReadOnly, and Type.Missing leaves every other option at
        /// Excel's default.
        /// </summary>
        public FunctionResult<Excel.Workbook, Exception> OpenDocument(DocumentDescriptor documentDescriptor, OfficeDocumentOpeningSettings openingSettings)
        {
            var result = new FunctionResult<Excel.Workbook, Exception>();

            try
            {
                result.Result = Application.Workbooks.Open(documentDescriptor.DocumentFilePath, Type.Missing, openingSettings.ReadOnly, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                result.IsSuccessfullyExecuted = true;
            }
            catch (Exception ex)
            {
                this.LogError("Opening " + documentDescriptor?.DocumentFilePath + " failed.", ex);
                result.Exception = ex;
            }

            return result;
        }

        /// <summary>
        /// The cast to Excel.Application gives access to CommandBars.
        /// </summary>
        public void ExecuteMso(string idMso)
        {
            ((Excel.Application)Application).CommandBars.ExecuteMso(idMso);
        }

        /// <summary>
        /// A null document is ignored.
        /// </summary>
        public void CloseDocument(ExcelDocumentWrapper document, OfficeDocumentClosingSettings closingSettings)
        {
            document?.Close(closingSettings);
        }

        /// <summary>
        /// The wrapper of the Excel window with the given handle, or null when the add-in knows no such window.
        /// </summary>
        public ExcelWindowWrapper GetWindow(IntPtr windowHandle)
        {
            // TryGetValue leaves window null when the handle is not registered.
            _windows.TryGetValue(windowHandle, out ExcelWindowWrapper window);

            return window;
        }

        /// <summary>
        /// The workbook is taken from the window's Parent. A wrapper already stored under the same
        /// handle is overwritten.
        /// </summary>
        public ExcelWindowWrapper CreateNewWindow(Excel.Window window)
        {
            var windowWrapper = new ExcelWindowWrapper(window, GetDocument((Excel._Workbook)window.Parent));
            _windows[windowWrapper.WindowHandle] = windowWrapper;

            return windowWrapper;
        }

        /// <summary>
        /// Does nothing when no sink is attached, so it can run again from Initialize, Dispose and
        /// add-in shutdown. Afterwards no event updates _activeWindow.
        /// </summary>
        public void RemoveHostEventHandlers()
        {
            if (_applicationEventsSink != null)
            {
                _applicationEventsSink.WorkbookOpen -= OnWorkbookOpened;
                _applicationEventsSink.NewWorkbook -= OnWorkbookOpened;
                _applicationEventsSink.WindowActivate -= OnWindowActivate;
                _applicationEventsSink.WorkbookBeforeClose -= OnWorkbookBeforeClose;
                _applicationEventsSink.Dispose();
                _applicationEventsSink = null;
            }
        }

        /// <summary>
        /// Clears the dictionaries but keeps the instance as the singleton, so Instance returns
        /// this object afterwards.
        /// </summary>
        public void Dispose()
        {
            RemoveHostEventHandlers();

            foreach (ExcelWindowWrapper window in _windows.Values.ToList())
            {
                window.Dispose();
            }

            _windows.Clear();
            _documents.Clear();
            _activeWindow = null;
        }

        internal bool IsActive(ExcelWindowWrapper window) => window.WindowHandle == ActiveWindowHandle;

        private ExcelDocumentWrapper GetDocument(Excel._Workbook workbook)
        {
            ExcelDocumentWrapper document = _documents.FirstOrDefault(d => ReferenceEquals(d.ExcelDocument, workbook));

            if (document == null)
            {
                _documents.Add(document = new ExcelDocumentWrapper(workbook));
            }

            return document;
        }

        /// <summary>
        /// Both opening and creating a workbook land here. Windows[1] is the workbook's first
        /// window, since Excel collections start at 1.
        /// </summary>
        private void OnWorkbookOpened(Excel._Workbook workbook)
        {
            GetDocument(workbook);
            _activeWindow = ((Excel.Workbook)workbook).Windows[1];
        }

        private void OnWindowActivate(Excel._Workbook workbook, Excel.Window window)
        {
            _activeWindow = window;
        }

        /// <summary>
        /// A cancel already set by another handler leaves every wrapper in place.
        /// </summary>
        private void OnWorkbookBeforeClose(Excel._Workbook workbook, ref bool cancel)
        {
            if (cancel)
            {
                return;
            }

            // ToList takes a snapshot first, since removing from _windows while enumerating it
            // would throw.
            foreach (ExcelWindowWrapper window in _windows.Values.Where(w => ReferenceEquals(w.Document?.ExcelDocument, workbook)).ToList())
            {
                // disposed once the running function has returned: a function that closes the document goes on with the window's layers
                _windows.Remove(window.WindowHandle);
                Function.InvokeWhenNoFunctionRuns(window.Dispose);
            }

            _documents.RemoveAll(d => ReferenceEquals(d.ExcelDocument, workbook));

            // Clearing the field makes ActiveWindowHandle fall back to Excel's active window on
            // its next read.
            if (_activeWindow != null && ReferenceEquals(_activeWindow.Parent, workbook))
            {
                _activeWindow = null;
            }
        }
    }
}
