
namespace Obsalin.NETClient.Common.Utils
{
    /// <summary>
    /// Reads what the system registry tells about installed applications.
    /// </summary>
    public static class RegistryUtils
    {
        /// <summary>
        /// Tells whether an application registers the given programmatic id (e.g. "Excel.Application") with a class id.
        /// </summary>
        public static bool IsApplicationInstalledWithProgID(string progId)
        {
            if (string.IsNullOrEmpty(progId))
                return false;

            using (var key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(progId + @"\CLSID"))
            {
                return !string.IsNullOrEmpty(key?.GetValue(null) as string);
            }
        }
    }
}
