/*
 * One four-byte palette color: red, green, blue, then flags, in native order.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct PaletteEntry
    {
        public byte r;
        public byte g;
        public byte b;
        public byte flags;
    }
}
