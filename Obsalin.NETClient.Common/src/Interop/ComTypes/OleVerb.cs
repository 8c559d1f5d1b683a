/*
 * Verb record filled by IEnumOleVerb.Next; the fields keep native order and the name marshals as a
 * UTF-16 string pointer.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    [StructLayout(LayoutKind.Sequential)]
    public struct OleVerb
    {
        private readonly int verb;
        [MarshalAs(UnmanagedType.LPWStr)]
        private readonly string verbName;
        private readonly int flags;
        private readonly int attributes;
    }
}
