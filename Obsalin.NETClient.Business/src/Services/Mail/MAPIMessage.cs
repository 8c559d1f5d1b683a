/*
 * Mirrors a Simple MAPI message in unmanaged memory: fields keep their declaration order, integers
 * marshal as unsigned 32-bit values and text fields as ANSI string pointers. Originator,
 * Recipients and Files are raw IntPtr values, so the caller builds and frees the arrays they point
 * to, and RecipientCount and FileCount give those arrays' lengths.
 */
using System;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Business.Services.Mail
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MAPIMessage
    {
        [MarshalAs(UnmanagedType.U4)]
        public Int32 Reserved;

        [MarshalAs(UnmanagedType.LPStr)]
        public string Subject;

        [MarshalAs(UnmanagedType.LPStr)]
        public string NoteText;

        [MarshalAs(UnmanagedType.LPStr)]
        public string MessageType;

        [MarshalAs(UnmanagedType.LPStr)]
        public string DateReceived;

        [MarshalAs(UnmanagedType.LPStr)]
        public string ConversationID;

        [MarshalAs(UnmanagedType.U4)]
        public int Flags;

        // Note: structure is different for send and receive
        public IntPtr Originator;

        [MarshalAs(UnmanagedType.U4)]
        public int RecipientCount;

        public IntPtr Recipients;

        [MarshalAs(UnmanagedType.U4)]
        public int FileCount;

        public IntPtr Files;
    }
}
