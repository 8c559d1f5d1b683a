/*
 * Matches Win32 MOUSEHOOKSTRUCT: X and Y form the cursor point, then come the window, hit-test
 * code and extra info.
 */
using System;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct MOUSEHOOKSTRUCT
    {
        public int X;
        public int Y;
        public IntPtr Hwnd;
        public int HittestCode;
        public IntPtr ExtraInfo;
    }
}
