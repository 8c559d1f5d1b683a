/*
 * Embedded COM interop declaration of an Outlook attachment, limited to its names, index and
 * property accessor, and the Delete and SaveAsFile calls.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport]
  [Guid("00063007-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  public interface Attachment
  {
      [DispId(12289)]
      string DisplayName { [MethodImpl(MethodImplOptions.InternalCall), DispId(12289)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12289)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

      /// <summary>
      /// FileName is read-only, while DisplayName can be set and is what Outlook shows, so the two
      /// can differ.
      /// </summary>
      [DispId(14084)]
      string FileName { [MethodImpl(MethodImplOptions.InternalCall), DispId(14084)] [return: MarshalAs(UnmanagedType.BStr)] get; }

      /// <summary>
      /// One-based position of the attachment in its Attachments collection.
      /// </summary>
      [DispId(91)]
      int Index { [MethodImpl(MethodImplOptions.InternalCall), DispId(91)] get; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(105)]
    void Delete();

      [DispId(64253)]
      PropertyAccessor PropertyAccessor { [MethodImpl(MethodImplOptions.InternalCall), DispId(64253)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// Path is a full file path, and the attachment is written to that file.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(104)]
    void SaveAsFile([In][MarshalAs(UnmanagedType.BStr)] string Path);
  }
}
