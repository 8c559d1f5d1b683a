/*
 * Embedded interop declaration of an Outlook recipient with its address, display name and type.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [TypeIdentifier]
  [ComImport]
  [Guid("00063045-0000-0000-C000-000000000046")]
  public partial interface Recipient
  {
      [DispId(12291)]
      string Address { [MethodImpl(MethodImplOptions.InternalCall), DispId(12291)] [return: MarshalAs(UnmanagedType.BStr)] get; }

      [DispId(12289)]
      string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(12289)] [return: MarshalAs(UnmanagedType.BStr)] get; }

      /// <summary>
      /// Type is a plain int. For mail items it holds an OlMailRecipientType value, where 1 is To,
      /// 2 is CC and 3 is BCC.
      /// </summary>
      [DispId(3093)]
      int Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(3093)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3093)] [param: In] set; }
  }
}
