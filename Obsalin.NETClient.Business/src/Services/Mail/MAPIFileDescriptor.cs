/*
 * Describes one file attachment for Simple MAPI calls: sequential layout and the MarshalAs
 * attributes make the three integers marshal as unsigned 32-bit values and both strings as ANSI
 * pointers, while type stays a raw pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Business.Services.Mail
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MAPIFileDescriptor
    {
        [MarshalAs(UnmanagedType.U4)]
        public int reserved;     // unused (0)

        [MarshalAs(UnmanagedType.U4)]
        public int flags;        // 0

        [MarshalAs(UnmanagedType.U4)]
        public int position; // can be -1

        [MarshalAs(UnmanagedType.LPStr)]
        public string path;

        [MarshalAs(UnmanagedType.LPStr)]
        public string name;   // can be null

        public IntPtr type;       // ignored on att., can be null
    }
}
