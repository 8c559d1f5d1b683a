/*
 * Connects to the spreadsheet application's COM connection point and receives every application
 * event through IExcelAppEvents. The constructor looks up the connection point and calls Advise
 * with the sink. Dispose, or the finalizer, later calls Unadvise with the saved cookie. Six events
 * (new workbook, open, after save, before close, window activate and protected view window
 * activate) are passed on to C# event subscribers, and a workbook filter decides whether embedded
 * workbooks take part. In every other case the handler hands each COM argument to ReleaseCom at
 * once. Every handler catches all exceptions and logs them under its own name instead of throwing
 * back into the host.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Excel2016.Extensions;
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

// ReSharper disable once CheckNamespace
namespace Obsalin.NETClient.Excel2016.Common.Interop
{
    /// <summary>
    /// No class interface is generated, so the host reaches this object through the IExcelAppEvents
    /// interface it is advised on; ComVisible lets the sink be handed to COM at all.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class ApplicationEventsSink : IExcelAppEvents, IDisposable
    {
        //`2.0.4.1.9.7 Events and the _Application Object
        //https://msdn.microsoft.com/en-us/library/dn508144.aspx
        //`1.7.6 Custom Events
        //The excel events are different than what is on msdn.
        //76D306A4-0037-11D0-8B67-00A0C917AA78 for office 2007 on
        //00024413-0000-0000-C000-000000000046 for office 2007 or older
        //https://msdn.microsoft.com/en-us/library/office/aa204608(v=office.11).aspx
        private static Guid APP_EVENTS_IID = new Guid("00024413-0000-0000-C000-000000000046");

        /// <summary>
        /// Each subscriber receives the interop objects from the host call unreleased, because the
        /// sink skips ReleaseCom whenever it raises an event.
        /// </summary>
        public delegate void NewWorkbookEventHandler(_Workbook wb);
        public delegate void ProtectedViewWindowActivateEventHandler(ProtectedViewWindow pvw);
        public delegate void WindowActivateEventHandler(_Workbook wb, Window wn);
        public delegate void WorkbookAfterSaveEventHandler(_Workbook wb, bool success);
        /// <summary>
        /// cancel is the host's own ref argument, so a subscriber that sets it to true sends that
        /// value back to the caller of the event.
        /// </summary>
        public delegate void WorkbookBeforeCloseEventHandler(_Workbook wb, ref bool cancel);
        public delegate void WorkbookOpenEventHandler(_Workbook wb);

        /// <summary>
        /// Raised only when at least one handler is attached; with no handler the same host call
        /// releases its arguments instead.
        /// </summary>
        public event NewWorkbookEventHandler NewWorkbook;
        public event WindowActivateEventHandler WindowActivate;
        public event WorkbookAfterSaveEventHandler WorkbookAfterSave;
        public event WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event ProtectedViewWindowActivateEventHandler ProtectedViewWindowActivate;
        public event WorkbookOpenEventHandler WorkbookOpen;

        /// <summary>
        /// Cookie returned by Advise; Dispose passes it to Unadvise to break exactly this
        /// connection.
        /// </summary>
        private readonly int _cookie;
        /// <summary>
        /// Container the connection point came from, kept until Dispose sets it to null.
        /// </summary>
        private IConnectionPointContainer _container;
        /// <summary>
        /// Connection point this sink is advised on; Dispose swaps it to null atomically so
        /// Unadvise runs at most once.
        /// </summary>
        private IConnectionPoint _point;

        public ApplicationEventsSink(_Application app)
        {
            // The as cast yields null when the application object doesn't support the interface,
            // and that is reported as an argument error.
            _container = app as IConnectionPointContainer;

            if (_container == null)
            {
                throw new ArgumentException("The application doesn't implement IConnectionPointContainer.");
            }

            // A null result means the host offers no connection point for APP_EVENTS_IID.
            _container.FindConnectionPoint(ref APP_EVENTS_IID, out _point);

            if (_point == null)
            {
                throw new InvalidOperationException("The application doesn't provide the AppEvents connection point.");
            }

            // Advise is the last step, so when either check above throws, no connection has been
            // made. From here on the host calls into this object until Dispose.
            _point.Advise(this, out _cookie);
        }

        /// <summary>
        /// Runs the same cleanup when Dispose was never called, so the connection is still undone.
        /// </summary>
        ~ApplicationEventsSink()
        {
            Dispose(false);
        }

        /// <summary>
        /// False by default, so events for embedded workbooks are skipped until a caller sets this
        /// to true. ShouldRaiseEvent reads it on every filtered event.
        /// </summary>
        public bool EnableEventsOnEmbeddedWorkbooks { get; set; }

        /// <summary>
        /// Set by the first Dispose call; later calls return without doing anything.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so the finalizer doesn't need to run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The event has no arguments to release, so nothing is done.
        /// </summary>
        void IExcelAppEvents.AfterCalculate()
        {
        }

        /// <summary>
        /// Example: with EnableEventsOnEmbeddedWorkbooks false, an embedded workbook and a
        /// subscriber attached, ShouldRaiseEvent returns false and the workbook is released without
        /// raising NewWorkbook.
        /// </summary>
        void IExcelAppEvents.NewWorkbook(_Workbook oWb)
        {
            try
            {
                // ShouldRaiseEvent comes first, and && skips the subscriber check when it returns
                // false. On the raise path the workbook is not released here.
                if (ShouldRaiseEvent(oWb) && NewWorkbook != null)
                {
                    NewWorkbook(oWb);
                }
                else
                {
                    // Reached both when the workbook is filtered out and when no subscriber is
                    // attached.
                    ReleaseCom(oWb);
                }
            }
            catch (Exception ex)
            {
                // Also catches exceptions thrown by subscribers. A multicast delegate stops at the
                // first handler that throws, so later subscribers aren't called.
                HandleException(ex);
            }
        }

        /// <summary>
        /// This event has no workbook argument, so the embedded-workbook filter doesn't apply and
        /// only the presence of subscribers decides.
        /// </summary>
        void IExcelAppEvents.ProtectedViewWindowActivate(ProtectedViewWindow pvw)
        {
            try
            {
                if (ProtectedViewWindowActivate != null)
                {
                    ProtectedViewWindowActivate(pvw);
                }
                else
                {
                    // No subscriber is attached, so the window is released here instead of being
                    // handed on.
                    ReleaseCom(pvw);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Of the arguments only the window is a COM reference. reason is an enum, and cancel is
        /// left as the host passed it.
        /// </summary>
        void IExcelAppEvents.ProtectedViewWindowBeforeClose(ProtectedViewWindow pvw, XlProtectedViewCloseReason reason,
            ref bool cancel)
        {
            try
            {
                ReleaseCom(pvw);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.ProtectedViewWindowBeforeEdit(ProtectedViewWindow pvw, ref bool cancel)
        {
            try
            {
                ReleaseCom(pvw);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.ProtectedViewWindowDeactivate(ProtectedViewWindow pvw)
        {
            try
            {
                ReleaseCom(pvw);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.ProtectedViewWindowOpen(ProtectedViewWindow pvw)
        {
            try
            {
                ReleaseCom(pvw);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.ProtectedViewWindowResize(ProtectedViewWindow pvw)
        {
            try
            {
                ReleaseCom(pvw);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// The sheet arrives typed as object and is released without inspecting its type.
        /// </summary>
        void IExcelAppEvents.SheetActivate(object oSheet)
        {
            try
            {
                ReleaseCom(oSheet);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Both the sheet and the target range are released. ReleaseCom swallows its own failures,
        /// so a failing first release doesn't skip the second.
        /// </summary>
        void IExcelAppEvents.SheetBeforeDoubleClick(object oSheet, Range oTarget, ref bool cancel)
        {
            try
            {
                ReleaseCom(oSheet);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetBeforeRightClick(object oSheet, Range oTarget, ref bool cancel)
        {
            try
            {
                ReleaseCom(oSheet);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetCalculate(object oSheet)
        {
            try
            {
                ReleaseCom(oSheet);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetChange(object oSheet, Range oTarget)
        {
            try
            {
                ReleaseCom(oSheet);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetDeactivate(object oSheet)
        {
            try
            {
                ReleaseCom(oSheet);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetFollowHyperlink(object oSheet, Hyperlink oTarget)
        {
            try
            {
                ReleaseCom(oSheet);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// All three COM arguments are released. In the pivot table handlers below, the int change
        /// indices need no release.
        /// </summary>
        void IExcelAppEvents.SheetPivotTableAfterValueChange(object sh, PivotTable targetPivotTable,
            Range targetRange)
        {
            try
            {
                ReleaseCom(sh);
                ReleaseCom(targetPivotTable);
                ReleaseCom(targetRange);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetPivotTableBeforeAllocateChanges(object sh, PivotTable targetPivotTable,
            int valueChangeStart,
            int valueChangeEnd, ref bool cancel)
        {
            try
            {
                ReleaseCom(sh);
                ReleaseCom(targetPivotTable);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetPivotTableBeforeCommitChanges(object sh, PivotTable targetPivotTable,
            int valueChangeStart,
            int valueChangeEnd, ref bool cancel)
        {
            try
            {
                ReleaseCom(sh);
                ReleaseCom(targetPivotTable);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetPivotTableBeforeDiscardChanges(
            object sh,
            PivotTable targetPivotTable,
            int valueChangeStart,
            int valueChangeEnd)
        {
            try
            {
                ReleaseCom(sh);
                ReleaseCom(targetPivotTable);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetPivotTableUpdate(object oSheet, PivotTable oTarget)
        {
            try
            {
                ReleaseCom(oSheet);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetSelectionChange(object oSheet, Range oTarget)
        {
            try
            {
                ReleaseCom(oSheet);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// On the raise path both the workbook and the window go to subscribers; on the skip path
        /// both are released.
        /// </summary>
        void IExcelAppEvents.WindowActivate(_Workbook oWb, Window oWn)
        {
            try
            {
                if (ShouldRaiseEvent(oWb) && WindowActivate != null)
                {
                    WindowActivate(oWb, oWn);
                }
                else
                {
                    ReleaseCom(oWb);
                    ReleaseCom(oWn);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WindowDeactivate(_Workbook oWb, Window oWn)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oWn);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WindowResize(_Workbook oWb, Window oWn)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oWn);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookActivate(_Workbook oWb)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookAddinInstall(_Workbook oWb)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookAddinUninstall(_Workbook oWb)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// success is a plain bool from the host and is passed straight through to subscribers.
        /// </summary>
        void IExcelAppEvents.WorkbookAfterSave(_Workbook wb, bool success)
        {
            try
            {
                if (ShouldRaiseEvent(wb) && WorkbookAfterSave != null)
                {
                    WorkbookAfterSave(wb, success);
                }
                else
                {
                    ReleaseCom(wb);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// sUrl and result are value arguments; only the workbook and the XML map are COM
        /// references.
        /// </summary>
        void IExcelAppEvents.WorkbookAfterXmlExport(_Workbook oWb, XmlMap oMap, string sUrl,
            XlXmlExportResult result)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oMap);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookAfterXmlImport(_Workbook oWb, XmlMap oMap, bool isRefresh,
            XlXmlImportResult result)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oMap);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// cancel goes to subscribers by ref, so its value after the handlers have run is what
        /// returns to the host. On the skip path it stays unchanged.
        /// </summary>
        void IExcelAppEvents.WorkbookBeforeClose(_Workbook oWb, ref bool cancel)
        {
            try
            {
                if (ShouldRaiseEvent(oWb) && WorkbookBeforeClose != null)
                {
                    WorkbookBeforeClose(oWb, ref cancel);
                }
                else
                {
                    ReleaseCom(oWb);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookBeforePrint(_Workbook oWb, ref bool cancel)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Nothing is raised and cancel stays as passed, so saving proceeds as the host decided.
        /// </summary>
        void IExcelAppEvents.WorkbookBeforeSave(_Workbook oWb, bool saveUi, ref bool cancel)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookBeforeXmlExport(_Workbook oWb, XmlMap oMap, string sUrl, ref bool cancel)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oMap);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookBeforeXmlImport(_Workbook oWb, XmlMap oMap, string sUrl, bool isRefresh,
            ref bool cancel)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oMap);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookDeactivate(_Workbook oWb)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// The new chart and its workbook are both released.
        /// </summary>
        void IExcelAppEvents.WorkbookNewChart(_Workbook wb, _Chart ch)
        {
            try
            {
                ReleaseCom(wb);
                ReleaseCom(ch);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookNewSheet(_Workbook oWb, object oSheet)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oSheet);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Filtered like NewWorkbook: embedded workbooks are released unless
        /// EnableEventsOnEmbeddedWorkbooks is true.
        /// </summary>
        void IExcelAppEvents.WorkbookOpen(_Workbook oWb)
        {
            try
            {
                if (ShouldRaiseEvent(oWb) && WorkbookOpen != null)
                {
                    WorkbookOpen(oWb);
                }
                else
                {
                    ReleaseCom(oWb);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookPivotTableCloseConnection(_Workbook oWb, PivotTable oTarget)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.WorkbookPivotTableOpenConnection(_Workbook oWb, PivotTable oTarget)
        {
            try
            {
                ReleaseCom(oWb);
                ReleaseCom(oTarget);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// The strings and the bool need no release; only the workbook is a COM reference.
        /// </summary>
        void IExcelAppEvents.WorkbookRowsetComplete(_Workbook oWb, string sDesciption, string sSheet, bool success)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// syncType is an enum value and needs no release.
        /// </summary>
        void IExcelAppEvents.WorkbookSync(_Workbook oWb, Microsoft.Office.Core.MsoSyncEventType syncType)
        {
            try
            {
                ReleaseCom(oWb);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetBeforeDelete(object sh)
        {
            try
            {
                ReleaseCom(sh);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetLensGalleryRenderComplete(object sh)
        {
            try
            {
                ReleaseCom(sh);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        void IExcelAppEvents.SheetTableUpdate(object sh, TableObject target)
        {
            try
            {
                ReleaseCom(sh);
                ReleaseCom(target);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// The model changes object is a COM reference like the workbook, so both are released.
        /// </summary>
        void IExcelAppEvents.WorkbookModelChange(_Workbook wb, ModelChanges changes)
        {
            try
            {
                ReleaseCom(wb);
                ReleaseCom(changes);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        
        /// <summary>
        /// Does the same work for both values of disposing, so the finalizer path also unadvises.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            // Set before cleanup so a second or reentrant call returns at the check above.
            IsDisposed = true;

            _container = null;

            // Exchange reads and clears the field in one step, so two racing calls can't both
            // unadvise.
            var point = Interlocked.Exchange(ref _point, null);

            if (point != null)
            {
                // Unadvise stops the host calling this sink. The connection point's reference is
                // then given to ComHelper.Release.
                point?.Unadvise(_cookie);
                ComHelper.Release(point);
            }
        }

        /// <summary>
        /// Wraps ComHelper.Release and discards any exception, so a failed release never reaches
        /// the handler's catch and never stops later releases in the same handler.
        /// </summary>
        private void ReleaseCom(object o)
        {
            try
            {
                ComHelper.Release(o);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true for every workbook when embedded events are enabled; otherwise
        /// wb.IsEmbedded() decides. Example: with the flag false and IsEmbedded true, the result is
        /// false, so the caller releases the workbook.
        /// </summary>
        private bool ShouldRaiseEvent(_Workbook wb)
        {
            if (EnableEventsOnEmbeddedWorkbooks)
            {
                return true;
            }

            return !wb.IsEmbedded();
        }

        /// <summary>
        /// CallerMemberName fills eventName with the name of the calling handler, so each log entry
        /// names the event it came from. The exception is logged and not rethrown.
        /// </summary>
        private void HandleException(Exception e, [CallerMemberName] string eventName = null)
        {
            this.LogError($"An exception was caught during the {eventName} event.", e);
        }
    }
}
