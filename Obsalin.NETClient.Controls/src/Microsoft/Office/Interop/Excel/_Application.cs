/*
 * Embedded COM interop declaration of the parts of Excel's Application object that the program
 * uses: command bars, the workbooks collection, the default name property, visibility, the window
 * handle and Quit.
 */
namespace Microsoft.Office.Interop.Excel
{
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using _Type = System.Type;
using _Exception = System.Exception;
using _ComTypes = System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using _String = System.String;
using _IntPtr = System.IntPtr;
using _TypeLibVersionAttribute = System.Runtime.InteropServices.TypeLibVersionAttribute;
using Core = Microsoft.Office.Core;
using Helper = System.Runtime.InteropServices.Marshal;
using Math = System.Math;

[Guid("000208D5-0000-0000-C000-000000000046")]
[TypeIdentifier]
[ComImport]
[DefaultMember("_Default")]
public partial interface _Application
{
      [DispId(1439)]
      Microsoft.Office.Core.CommandBars CommandBars { [MethodImpl(MethodImplOptions.InternalCall), DispId(1439)] [return: MarshalAs(UnmanagedType.Interface)] get; }

      [DispId(572)]
      Workbooks Workbooks { [MethodImpl(MethodImplOptions.InternalCall), DispId(572)] [return: MarshalAs(UnmanagedType.Interface)] get; }

      /// <summary>
      /// Dispatch id 0 makes this the object's default property, matching the DefaultMember
      /// attribute on the interface.
      /// </summary>
      [DispId(0)]
      string _Default { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(302)]
    void Quit();
  
      /// <summary>
      /// LCIDConversion(0) on both accessors makes the marshaler pass the locale id as the first
      /// unmanaged argument, ahead of the value in the setter.
      /// </summary>
      [DispId(558)]
      bool Visible { [MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(0), DispId(558)] get; [MethodImpl(MethodImplOptions.InternalCall), LCIDConversion(0), DispId(558)] [param: In] set; }

      /// <summary>
      /// Handle of Excel's top-level window, returned as a 32-bit int rather than an IntPtr.
      /// </summary>
      [DispId(1950)]
int Hwnd { [MethodImpl(MethodImplOptions.InternalCall), DispId(1950)] get; }
}
}
