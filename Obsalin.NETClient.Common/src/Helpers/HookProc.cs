using System;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Signature for windows hook event
    /// </summary>
    /// <param name="nCode"></param>
    /// <param name="wParam"></param>
    /// <param name="lParam"></param>
    /// <returns></returns>
    public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
}
