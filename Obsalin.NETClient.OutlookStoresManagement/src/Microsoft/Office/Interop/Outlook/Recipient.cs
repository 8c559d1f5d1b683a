/*
 * Declares an embedded COM interop view of an Outlook recipient that exposes only its address
 * entry, which can be read or replaced through dispatch id 121.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
  [TypeIdentifier]
  [Guid("00063045-0000-0000-C000-000000000046")]
  [ComImport]
  public interface Recipient
  {
    [DispId(121)]
    AddressEntry AddressEntry
    {
      [DispId(121)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
      [DispId(121)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In]
      [param: MarshalAs(UnmanagedType.Interface)]
      set;
    }
  }
}
