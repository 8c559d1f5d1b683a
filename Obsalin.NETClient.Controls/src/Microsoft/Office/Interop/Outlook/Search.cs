/*
 * Embedded interop declaration of an Outlook advanced search, exposing its results and a Stop
 * call; handlers receive it through the AdvancedSearchComplete delegate.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport]
  [Guid("0006300B-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  public interface Search
  {
      [DispId(64105)]
      Results Results { [MethodImpl(MethodImplOptions.InternalCall), DispId(64105)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(64103)]
    void Stop();
  }
}
