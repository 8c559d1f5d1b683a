/*
 * Declares the few Outlook COM types the add-in uses as embedded interop types, so no Outlook
 * interop assembly has to ship with it. Each type carries a TypeIdentifier, which lets the runtime
 * treat it as the same type as the Outlook type that has the same GUID or name. Callers start from
 * _Application, which returns the active explorer and a namespace. Selections, folders and
 * attachments are then read through the other interfaces. The two delegates match Outlook's quit
 * event and its before-attachment-read event.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// The scope GUID and the full type name together let the runtime match this delegate with
    /// Outlook's own quit handler type.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ApplicationEvents_11_QuitEventHandler")]
    public delegate void ApplicationEvents_11_QuitEventHandler();

    /// <summary>
    /// Only the members the add-in calls are declared, and each DispId must equal the member's
    /// dispatch ID in Outlook's type library.
    /// </summary>
    [ComImport]
    [Guid("00063007-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Attachment
    {
        [DispId(14084)]
        string FileName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(14084)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Path is sent as a BSTR, and Outlook writes the attachment's content to that file path.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(104)]
        void SaveAsFile([In][MarshalAs(UnmanagedType.BStr)] string Path);
    }

    /// <summary>
    /// Cancel is passed by reference, so a handler that sets it to true tells Outlook to stop
    /// reading the attachment.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ItemEvents_10_BeforeAttachmentReadEventHandler")]
    public delegate void ItemEvents_10_BeforeAttachmentReadEventHandler([In][MarshalAs(UnmanagedType.Interface)] Attachment Attachment, [In][Out] ref bool Cancel);

    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface MAPIFolder
    {
        [DispId(64145)]
        string FullFolderPath
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(64145)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    /// <summary>
    /// The values have gaps, and each one must equal Outlook's own constant, because only the
    /// integer crosses the COM boundary.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlDefaultFolders")]
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderJournal = 11,
        olFolderNotes = 12,
        olFolderTasks = 13,
        olFolderDrafts = 16,
        olPublicFoldersAllPublicFolders = 18,
        olFolderConflicts = 19,
        olFolderSyncIssues = 20,
        olFolderLocalFailures = 21,
        olFolderServerFailures = 22,
        olFolderJunk = 23,
        olFolderRssFeeds = 25,
        olFolderToDo = 28,
        olFolderManagedEmail = 29,
        olFolderSuggestedContacts = 30,
    }

    /// <summary>
    /// Outlook collections are 1-based, so valid indexes run from 1 to Count; the collection can
    /// also be walked through IEnumerable.
    /// </summary>
    [ComImport]
    [Guid("00063087-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Selection : IEnumerable
    {
        [DispId(80)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(80)]
            get;
        }

        /// <summary>
        /// DispId 0 is the default member, which makes this the indexer. The index is marshalled as
        /// a VARIANT, and the item comes back as a plain IDispatch object that callers must cast.
        /// </summary>
        [DispId(0)]
        object this[[In][MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }

    [ComImport]
    [Guid("00063001-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface _Application
    {
        [DispId(61440)]
        Application Application
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(61440)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(273)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Explorer ActiveExplorer();

        /// <summary>
        /// Outlook accepts "MAPI" as the namespace type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(272)]
        [return: MarshalAs(UnmanagedType.Interface)]
        NameSpace GetNamespace([In][MarshalAs(UnmanagedType.BStr)] string Type);
    }
}
