/*
 * Width and height pair that IOleObject.SetExtent and GetExtent exchange.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SizeLimit
    {
        public int cx;
        public int cy;
    }
}
