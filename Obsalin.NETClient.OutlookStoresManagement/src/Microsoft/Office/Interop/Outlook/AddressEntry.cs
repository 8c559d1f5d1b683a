/*
 * Declares an embedded COM interop view of the Outlook address entry that exposes just two
 * members, each bound to the Outlook object by its dispatch id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
  [TypeIdentifier]
  [Guid("0006304B-0000-0000-C000-000000000046")]
  [ComImport]
  public partial interface AddressEntry
  {
    [DispId(64241)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    ExchangeUser GetExchangeUser();

    [DispId(64242)]
    OlAddressEntryUserType AddressEntryUserType
    {
      [DispId(64242)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }
  }
}
