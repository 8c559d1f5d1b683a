/*
 * Recipient entry of a Simple MAPI message, laid out sequentially so MAPINativeMethods can marshal
 * it into the array MAPISendMail reads; name and address go out as ANSI strings.
 */
using System;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Business.Services.Mail
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MAPIRecipDesc
    {
        [MarshalAs(UnmanagedType.U4)]
        public int reserved;     // unused (0)

        [MarshalAs(UnmanagedType.U4)]
        public int recipClass;   // MAPI_ORIG, MAPI_TO, MAPI_CC, MAPI_BCC

        [MarshalAs(UnmanagedType.LPStr)]
        public string name;

        [MarshalAs(UnmanagedType.LPStr)]
        public string address;

        [MarshalAs(UnmanagedType.U4)]
        public int eIDSize;      // 0

        public IntPtr entryID;   // can be null
    }
}
