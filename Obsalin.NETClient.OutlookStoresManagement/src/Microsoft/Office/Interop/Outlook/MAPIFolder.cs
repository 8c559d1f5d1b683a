/*
 * Declares an embedded COM interop view of an Outlook folder, limited to the members this program
 * reads: identity, name, full path, owning store and application, child folders, items and storage
 * items. Each member is called through its dispatch id, so the ids must match Outlook's type
 * library for a call to reach the right member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
  [TypeIdentifier]
  [Guid("00063006-0000-0000-C000-000000000046")]
  [ComImport]
  public interface MAPIFolder
  {
    [DispId(61440)]
    Application Application
    {
      [DispId(61440)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }

    [DispId(12550)]
    OlItemType DefaultItemType
    {
      [DispId(12550)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    [DispId(61470)]
    string EntryID
    {
      [DispId(61470)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(8451)]
    Folders Folders
    {
      [DispId(8451)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }

    [DispId(12544)]
    Items Items
    {
      [DispId(12544)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }

    [DispId(12289)]
    string Name
    {
      [DispId(12289)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      // Name is the only writable member here; the setter passes the new name to Outlook as a
      // BSTR.
      [DispId(12289)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    /// <summary>
    /// StorageIdentifier is read according to StorageIdentifierType, which chooses subject, entry
    /// id or message class from OlStorageIdentifierType.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(64264)]
    StorageItem GetStorage([In] [MarshalAs(UnmanagedType.BStr)] string StorageIdentifier, [In] OlStorageIdentifierType StorageIdentifierType);

    [DispId(64145)]
    string FullFolderPath
    {
      [DispId(64145)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(64217)]
    Store Store
    {
      [DispId(64217)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
  }
}
