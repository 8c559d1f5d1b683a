/*
 * Embedded interop declaration of Outlook's attachment collection, with its count, enumeration,
 * indexed lookup and Add.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System.Collections;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport]
  [Guid("0006303C-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  public interface Attachments : IEnumerable
  {
      [DispId(80)]
      int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(80)] get; }

      /// <summary>
      /// The index is marshaled as a VARIANT, and Outlook collections count from 1, so the first
      /// attachment is this[1].
      /// </summary>
      [DispId(0)]
      Attachment this[[In][MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// Source can be a file path or an Outlook item, and Type takes an OlAttachmentType value;
    /// omitted optional arguments can be passed as Type.Missing.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(101)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Attachment Add([In][MarshalAs(UnmanagedType.Struct)] object Source, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Type, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Position, [In][Optional][MarshalAs(UnmanagedType.Struct)] object DisplayName);
  }
}
