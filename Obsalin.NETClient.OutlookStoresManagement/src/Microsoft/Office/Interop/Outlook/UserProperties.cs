/*
 * Declares an embedded COM interop view of an item's custom property collection. Properties can be
 * added with a type from OlUserPropertyType, found by name, fetched by index, or enumerated
 * through IEnumerable.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
  [TypeIdentifier]
  [Guid("0006303D-0000-0000-C000-000000000046")]
  [ComImport]
  public interface UserProperties : IEnumerable
  {
    /// <summary>
    /// The two trailing object parameters are optional and marshaled as VARIANTs, so callers may
    /// leave them out.
    /// </summary>
    [DispId(102)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    UserProperty Add([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] OlUserPropertyType Type, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object AddToFolderFields, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object DisplayFormat);

    [DispId(103)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    UserProperty Find([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Custom);

    /// <summary>
    /// Index is marshaled as a VARIANT, so it is passed as an object; dispatch id 0 makes this the
    /// collection's default member.
    /// </summary>
    [DispId(0)]
    UserProperty this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
    {
      [DispId(0)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
  }
}
