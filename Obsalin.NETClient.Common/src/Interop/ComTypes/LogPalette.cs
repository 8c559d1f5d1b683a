/*
 * Sequential layout of a logical palette, passed by reference to IOleObject.SetColorScheme.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LogPalette
    {
        public ushort version;
        public ushort numEntries;
        /// <summary>
        /// Marshaled inline with exactly one entry.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public PaletteEntry[] entries;
    }
}
