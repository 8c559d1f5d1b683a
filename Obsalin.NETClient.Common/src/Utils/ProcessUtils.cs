using System.Diagnostics;

namespace Obsalin.NETClient.Common.Utils
{
    /// <summary>
    /// Helpers about the running processes.
    /// </summary>
    public static class ProcessUtils
    {
        /// <summary>
        /// Tells whether a process of the given name (without extension, e.g. "EXCEL") runs.
        /// </summary>
        public static bool IsProcessRunning(string processName)
        {
            var processes = Process.GetProcessesByName(processName);
            var isRunning = processes.Length > 0;
            foreach (var process in processes)
                process.Dispose();
            return isRunning;
        }
    }
}
