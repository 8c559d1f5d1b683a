using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obsalin.NETClient.Common.Helpers
{
    public static class WindowsApi
    {
        /// <summary>
        /// Gets the corner of the primary screen's work area next to the notification area (device pixels).
        /// </summary>
        public static Point GetTrayLocation()
        {
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            return new Point(workingArea.Right, workingArea.Bottom);
        }

        /// <summary>
        /// Gets the horizontal and vertical factors between device pixels and device independent pixels.
        /// </summary>
        public static Tuple<double, double> GetScalingFactors()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return Tuple.Create(graphics.DpiX / 96d, graphics.DpiY / 96d);
            }
        }
    }
}
