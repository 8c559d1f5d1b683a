/*
 * Win32 rectangle of four ints, with a sequential layout so it can be passed to native calls.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Win32 RECT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
