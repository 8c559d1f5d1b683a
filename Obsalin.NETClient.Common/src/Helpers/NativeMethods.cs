/*
 * Win32 interop: the HRESULT success constant and the user32 SetFocus import.
 */
using System;
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Helpers
{
	public static class NativeMethods
	{
		public const int S_OK = 0;

		// P/Invokes für PInvoke-Funktionen
		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);
	}
}
