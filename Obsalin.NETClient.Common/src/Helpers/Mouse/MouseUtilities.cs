using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace Obsalin.NETClient.Common.Helpers.Mouse
{
    /// <summary>
    /// Reads the mouse position from the system cursor, which stays right during drag and drop (when WPF's mouse position does not).
    /// </summary>
    public static class MouseUtilities
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(ref Win32Point point);

        /// <summary>
        /// Gets the mouse position relative to the given visual.
        /// </summary>
        public static Point GetMousePosition(Visual relativeTo)
        {
            var mouse = new Win32Point();
            GetCursorPos(ref mouse);
            return relativeTo.PointFromScreen(new Point(mouse.X, mouse.Y));
        }
    }
}
