/*
 * Declares the parts of Excel's Workbooks collection that the program uses, as an embedded COM
 * interop type: its count, enumeration and the Open call. TypeIdentifier together with the Guid
 * lets the runtime treat this local declaration as the same interface as equal declarations in
 * other assemblies.
 */
namespace Microsoft.Office.Interop.Excel
{
  using _ComTypes = System.Runtime.InteropServices.ComTypes;
  using _Exception = System.Exception;
  using _IntPtr = System.IntPtr;
  using _String = System.String;
  using _Type = System.Type;
  using _TypeLibVersionAttribute = System.Runtime.InteropServices.TypeLibVersionAttribute;
  using Core = Microsoft.Office.Core;
  using Helper = System.Runtime.InteropServices.Marshal;
  using Math = System.Math;
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using System.Runtime.InteropServices.ComTypes;

  [Guid("000208DB-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  [DefaultMember("_Default")]
  public interface Workbooks : IEnumerable
  {
    /// <summary>
    /// Number of workbooks currently open in the Excel instance, read through dispatch id 118.
    /// </summary>
    [DispId(118)]
    int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(118)] get; }

    /// <summary>
    /// Only Filename is required, and each optional argument is marshaled as a VARIANT, so callers
    /// may pass Type.Missing to omit one. LCIDConversion(15) makes the marshaler insert the locale
    /// id at unmanaged argument index 15, which falls right after the 15 declared parameters.
    /// </summary>
    [LCIDConversion(15)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1923)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Workbook Open([In][MarshalAs(UnmanagedType.BStr)] string Filename, [In][Optional][MarshalAs(UnmanagedType.Struct)] object UpdateLinks, [In][Optional][MarshalAs(UnmanagedType.Struct)] object ReadOnly, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Format, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Password, [In][Optional][MarshalAs(UnmanagedType.Struct)] object WriteResPassword, [In][Optional][MarshalAs(UnmanagedType.Struct)] object IgnoreReadOnlyRecommended, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Origin, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Delimiter, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Editable, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Notify, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Converter, [In][Optional][MarshalAs(UnmanagedType.Struct)] object AddToMru, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Local, [In][Optional][MarshalAs(UnmanagedType.Struct)] object CorruptLoad);
  }
}
