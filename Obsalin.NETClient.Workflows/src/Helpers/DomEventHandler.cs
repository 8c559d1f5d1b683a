/*
 * Wraps a managed callback in a COM-visible object whose default dispatch member, DispId 0,
 * forwards all arguments to the callback and returns its result.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Workflows.Helpers
{
    [ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true)]
    public class DomEventHandler
    {
        [ComVisible(false)]
        public delegate void Callback(ref object result, object[] args);
        [ComVisible(false)]
        private readonly Callback _callback;

        public DomEventHandler(Callback callback)
        {
            _callback = callback;
        }

        [DispId(0)]
        public object Method(params object[] args)
        {
            // Starts as Type.Missing, so a callback that never assigns result returns Missing
            // rather than null.
            object result = System.Type.Missing;
            _callback(ref result, args);
            return result;
        }
    }
}
