using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Helpers
{
    public static class ComHelper
    {
        /// <summary>
        /// Releases the runtime callable wrapper of a COM object; other objects and null are ignored.
        /// </summary>
        public static void Release(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                Marshal.ReleaseComObject(comObject);
            }
        }

        /// <summary>
        /// Releases the runtime callable wrapper of a COM object finally; other objects and null are ignored.
        /// </summary>
        public static void FinalRelease(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                Marshal.FinalReleaseComObject(comObject);
            }
        }
    }
}
