using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using Obsalin.NETClient.Common.Native.Input;

namespace Obsalin.NETClient.Common.Native
{
    /// <summary>
    ///     Wrapper around win32 native methods
    /// </summary>
    public static class NativeMethods
    {
        #region Users

        /// <summary>
        ///     Synthesizes keystrokes, mouse motions, and button clicks.
        /// </summary>
        /// <param name="nInputs">The number of structures in the pInputs array.</param>
        /// <param name="pInputs">
        ///     An array of INPUT structures. Each structure represents an event to be inserted into the keyboard or mouse input
        ///     stream.
        /// </param>
        /// <param name="cbSize">The size, in bytes, of an INPUT structure.</param>
        /// <returns>
        ///     The function returns the number of events that it successfully inserted into an input stream; otherwise 0, if
        ///     an exceptions occurs.
        /// </returns>
        [DllImport("user32.dll", EntryPoint = "SendInput")]
        internal static extern uint SendInput(uint nInputs, [In] [MarshalAs(UnmanagedType.LPArray)] InputContainer[] pInputs, int cbSize);

        #endregion Users
    }
}
