/*
 * Embedded interop declaration of an Outlook folder with its parent, entry id, subfolders, items
 * and name; Folders and Items return further COM collections.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("00063006-0000-0000-C000-000000000046")]
  [ComImport]
  [TypeIdentifier]
  public interface MAPIFolder
  {
      /// <summary>
      /// Marshaled as IDispatch because the parent may be another folder or, for a top-level
      /// folder, the namespace, so callers must cast it.
      /// </summary>
      [DispId(61441)]
      object Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(61441)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

      /// <summary>
      /// Identifier assigned by the store, which Outlook uses to find the folder again.
      /// </summary>
      [DispId(61470)]
      string EntryID { [MethodImpl(MethodImplOptions.InternalCall), DispId(61470)] [return: MarshalAs(UnmanagedType.BStr)] get; }

      [DispId(8451)]
      Folders Folders { [MethodImpl(MethodImplOptions.InternalCall), DispId(8451)] [return: MarshalAs(UnmanagedType.Interface)] get; }

      [DispId(12544)]
      Items Items { [MethodImpl(MethodImplOptions.InternalCall), DispId(12544)] [return: MarshalAs(UnmanagedType.Interface)] get; }

      [DispId(12289)]
      string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(12289)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12289)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
  }
}
