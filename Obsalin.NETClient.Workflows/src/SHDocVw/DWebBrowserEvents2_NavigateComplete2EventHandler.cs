using System.Runtime.InteropServices;

namespace SHDocVw
{
    /// <summary>
    /// Contains information that the instance of the WebBrowser control has navigated to a new location.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("EAB22AC0-30C1-11CF-A7EB-0000C05BAE0B", "SHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler")]
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In, MarshalAs(UnmanagedType.Struct)] ref object URL);
}
