/*
 * Mirrors Win32 CWPRETSTRUCT: the message result comes first, then the same fields as
 * CallWindowProcData.
 */
using System;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CallWindowProcReturnData
    {
        public IntPtr LResult;
        public IntPtr LParam;
        public IntPtr WParam;
        public uint Msg;
        public IntPtr Hwnd;
    }
}
