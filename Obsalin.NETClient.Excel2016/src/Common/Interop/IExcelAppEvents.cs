/*
 * Declares a late-bound COM dispatch interface for Excel application-level events. When an
 * implementing class is connected as a sink, each call arrives through IDispatch::Invoke and is
 * routed by the DispId on each method, not by method name or position. Parameters are marshalled
 * explicitly: sheet arguments come as raw IDispatch objects, workbook, range and window arguments
 * as typed interop interfaces, and flags as VARIANT_BOOL. Methods with a ref bool Cancel let the
 * handler pass a decision back to Excel.
 */
namespace Obsalin.NETClient.Excel2016.Common.Interop
{
   using System;
   using System.Runtime.InteropServices;
   using System.Runtime.InteropServices.ComTypes;
   using Microsoft.Office.Core;
   using Microsoft.Office.Interop.Excel;

   #pragma warning disable 1591


    [Guid("00024413-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]    
    [ComVisible(true)]
    public interface IExcelAppEvents
    {
        /// <summary>
        /// Each DispId must match the number Excel passes to Invoke for that event. A wrong number
        /// means the handler is not reached for that event, while renaming the method has no effect
        /// on dispatch.
        /// </summary>
        [DispId(1565)]
        void NewWorkbook([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB);

        /// <summary>
        /// The sheet arrives as an object marshalled as IDispatch, so a handler must cast or
        /// type-test it before use.
        /// </summary>
        [DispId(1558)]
        void SheetSelectionChange([MarshalAs(UnmanagedType.IDispatch), In] object oSheet, [MarshalAs(UnmanagedType.Interface), In] Range oTarget);

        /// <summary>
        /// Cancel is a VARIANT_BOOL marshalled in and out, so a true assigned in the handler is
        /// copied back to Excel when the call returns. Every method here returns void, so these ref
        /// Cancel flags are the only values this interface sends back.
        /// </summary>
        [DispId(1559)]
        void SheetBeforeDoubleClick([MarshalAs(UnmanagedType.IDispatch), In] object oSheet, [MarshalAs(UnmanagedType.Interface), In] Range oTarget, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(1560)]
        void SheetBeforeRightClick([MarshalAs(UnmanagedType.IDispatch), In] object oSheet, [MarshalAs(UnmanagedType.Interface), In] Range oTarget, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);
        
        [DispId(1561)]
        void SheetActivate([MarshalAs(UnmanagedType.IDispatch), In] object oSheet);

        [DispId(1562)]
        void SheetDeactivate([MarshalAs(UnmanagedType.IDispatch), In] object oSheet);

        [DispId(1563)]
        void SheetCalculate([MarshalAs(UnmanagedType.IDispatch), In] object oSheet);

        [DispId(1564)]
        void SheetChange([MarshalAs(UnmanagedType.IDispatch), In] object oSheet, [MarshalAs(UnmanagedType.Interface), In] Range oTarget);      

        /// <summary>
        /// Workbook events take the _Workbook interop interface, as do the other workbook-level
        /// methods here.
        /// </summary>
        [DispId(1567)]
        void WorkbookOpen([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB);

        [DispId(1568)]
        void WorkbookActivate([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB);

        [DispId(1569)]
        void WorkbookDeactivate([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB);

        [DispId(1570)]
        void WorkbookBeforeClose([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        /// <summary>
        /// SaveUI is input only, so changing it in a handler is not seen by Excel; only Cancel is
        /// marshalled back.
        /// </summary>
        [DispId(1571)]
        void WorkbookBeforeSave([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.VariantBool), In] bool SaveUI, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(1572)]
        void WorkbookBeforePrint([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(1573)]
        void WorkbookNewSheet([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.IDispatch), In] object oSheet);

        [DispId(1574)]
        void WorkbookAddinInstall([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB);

        [DispId(1575)]
        void WorkbookAddinUninstall([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB);

        /// <summary>
        /// Window events carry both the workbook and the Window as separate typed interfaces. Their
        /// DispIds are lower than those of the workbook events above, which is fine because
        /// dispatch does not depend on declaration order.
        /// </summary>
        [DispId(1554)]
        void WindowResize([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] Window oWn);

        [DispId(1556)]
        void WindowActivate([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] Window oWn);

        [DispId(1557)]
        void WindowDeactivate([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB,  [MarshalAs(UnmanagedType.Interface), In] Window oWn);

        [DispId(1854)]
        void SheetFollowHyperlink([MarshalAs(UnmanagedType.IDispatch), In] object oSheet, [MarshalAs(UnmanagedType.Interface), In] Hyperlink oTarget);

        [DispId(2157)]
        void SheetPivotTableUpdate([MarshalAs(UnmanagedType.IDispatch), In] object oSheet, [MarshalAs(UnmanagedType.Interface), In] PivotTable oTarget);
      
        [DispId(2160)]
        void WorkbookPivotTableCloseConnection([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] PivotTable oTarget);

        [DispId(2161)]
        void WorkbookPivotTableOpenConnection([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] PivotTable oTarget);

        /// <summary>
        /// Enum parameters such as MsoSyncEventType have no MarshalAs and travel as their
        /// underlying integer value.
        /// </summary>
        [DispId(2289)]
        void WorkbookSync([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [In] MsoSyncEventType SyncType);

        /// <summary>
        /// sUrl has no MarshalAs, so it uses the default COM string marshalling, a BSTR.
        /// </summary>
        [DispId(2290)]
        void WorkbookBeforeXmlImport([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] XmlMap oMap, [In] string sUrl, [MarshalAs(UnmanagedType.VariantBool), In] bool IsRefresh, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(2291)]
        void WorkbookAfterXmlImport([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] XmlMap oMap, [MarshalAs(UnmanagedType.VariantBool), In] bool IsRefresh, [In] XlXmlImportResult Result);

        [DispId(2292)]
        void WorkbookBeforeXmlExport([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] XmlMap oMap, [In] string sUrl, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(2293)]
        void WorkbookAfterXmlExport([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [MarshalAs(UnmanagedType.Interface), In] XmlMap oMap, [In] string sUrl, [In] XlXmlExportResult Result);
        
        [DispId(2611)]
        void WorkbookRowsetComplete([MarshalAs(UnmanagedType.Interface), In] _Workbook oWB, [In] string sDesciption, [In] string sSheet, [MarshalAs(UnmanagedType.VariantBool), In] bool Success);
        
        /// <summary>
        /// AfterCalculate takes no arguments, so a handler cannot tell from the call which workbook
        /// was recalculated.
        /// </summary>
        [DispId(2612)]
        void AfterCalculate();

        [DispId(2895)]
        void SheetPivotTableAfterValueChange([MarshalAs(UnmanagedType.IDispatch), In] object Sh, [MarshalAs(UnmanagedType.Interface), In] PivotTable TargetPivotTable, [MarshalAs(UnmanagedType.Interface), In] Range TargetRange);

        /// <summary>
        /// ValueChangeStart and ValueChangeEnd are plain integers passed by value. The allocate and
        /// commit variants can be cancelled, while the discard variant below has no Cancel.
        /// </summary>
        [DispId(2896)]
        void SheetPivotTableBeforeAllocateChanges([MarshalAs(UnmanagedType.IDispatch), In] object Sh, [MarshalAs(UnmanagedType.Interface), In] PivotTable TargetPivotTable, [In] int ValueChangeStart, [In] int ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(2897)]
        void SheetPivotTableBeforeCommitChanges([MarshalAs(UnmanagedType.IDispatch), In] object Sh, [MarshalAs(UnmanagedType.Interface), In] PivotTable TargetPivotTable, [In] int ValueChangeStart, [In] int ValueChangeEnd, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(2898)]
        void SheetPivotTableBeforeDiscardChanges([MarshalAs(UnmanagedType.IDispatch), In] object Sh, [MarshalAs(UnmanagedType.Interface), In] PivotTable TargetPivotTable, [In] int ValueChangeStart, [In] int ValueChangeEnd);

        /// <summary>
        /// Protected view events receive a ProtectedViewWindow instead of a workbook and window
        /// pair.
        /// </summary>
        [DispId(2903)]
        void ProtectedViewWindowOpen([MarshalAs(UnmanagedType.Interface), In] ProtectedViewWindow Pvw);

        [DispId(2905)]
        void ProtectedViewWindowBeforeEdit([MarshalAs(UnmanagedType.Interface), In] ProtectedViewWindow Pvw, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(2906)]
        void ProtectedViewWindowBeforeClose([MarshalAs(UnmanagedType.Interface), In] ProtectedViewWindow Pvw, [In] XlProtectedViewCloseReason Reason, [MarshalAs(UnmanagedType.VariantBool), In, Out] ref bool Cancel);

        [DispId(2908)]
        void ProtectedViewWindowResize([MarshalAs(UnmanagedType.Interface), In] ProtectedViewWindow Pvw);

        [DispId(2909)]
        void ProtectedViewWindowActivate([MarshalAs(UnmanagedType.Interface), In] ProtectedViewWindow Pvw);

        [DispId(2910)]
        void ProtectedViewWindowDeactivate([MarshalAs(UnmanagedType.Interface), In] ProtectedViewWindow Pvw);

        [DispId(2911)]
        void WorkbookAfterSave([MarshalAs(UnmanagedType.Interface), In] _Workbook Wb, [MarshalAs(UnmanagedType.VariantBool), In] bool Success);

        [DispId(2912)]
        void WorkbookNewChart([MarshalAs(UnmanagedType.Interface), In] _Workbook Wb, [MarshalAs(UnmanagedType.Interface), In] _Chart Ch);

        [DispId(3075)]
        void SheetLensGalleryRenderComplete([MarshalAs(UnmanagedType.IDispatch), In] object Sh);

        [DispId(3076)]
        void SheetTableUpdate([MarshalAs(UnmanagedType.IDispatch), In] object Sh, [MarshalAs(UnmanagedType.Interface), In] TableObject Target);

        /// <summary>
        /// This method is declared before DispId 3079. Because calls are matched by DispId,
        /// reordering members does not change which handler runs.
        /// </summary>
        [DispId(3080)]
        void WorkbookModelChange([MarshalAs(UnmanagedType.Interface), In] _Workbook Wb, [MarshalAs(UnmanagedType.Interface), In] ModelChanges Changes);

        /// <summary>
        /// Sh, like the other sheet parameters, is an untyped IDispatch object that the handler
        /// must cast.
        /// </summary>
        [DispId(3079)]
        void SheetBeforeDelete([MarshalAs(UnmanagedType.IDispatch), In] object Sh);
    }

    #pragma warning restore 1591
}
