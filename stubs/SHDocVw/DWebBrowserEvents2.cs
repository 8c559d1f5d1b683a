// Stand-in for SHDocVw (Microsoft Internet Controls): the event interface of the browser control, with the two events the code handles.
// Its event delegates are the first commit's copies in Obsalin.NETClient.Workflows/src/SHDocVw.
using System.Runtime.InteropServices;

namespace SHDocVw
{
    /// <summary>
    /// Events of the browser control, delivered through its connection point to a sink that implements this interface.
    /// </summary>
    [ComImport]
    [Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWebBrowserEvents2
    {
        [DispId(106)]
        void DownloadBegin();

        [DispId(252)]
        void NavigateComplete2([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In, MarshalAs(UnmanagedType.Struct)] ref object URL);
    }
}
