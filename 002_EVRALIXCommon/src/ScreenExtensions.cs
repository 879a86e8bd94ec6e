using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using Sentry;

namespace EVRALIX.Common
{
    public static class ScreenExtensions
    {
        /// <summary>Places a dialog over the middle of this control (Utilities.SetControlCenter).</summary>
        public static void SetControlCenter(this Control parent, Form child) => Utilities.SetControlCenter(parent, child);

        [DllImport("User32.dll")]
        private static extern IntPtr MonitorFromPoint([In]System.Drawing.Point pt, [In]uint dwFlags);

        [DllImport("Shcore.dll")]
        private static extern IntPtr GetDpiForMonitor([In]IntPtr hmonitor, [In]DpiType dpiType, out uint dpiX, out uint dpiY);

        /// <summary>
        /// Windows 8 is version 6.2, so 6.2 and anything above, such as 10.0, count as Windows 8 or
        /// newer.
        /// </summary>
        public static bool IsWindows8OrNewer()
        {
            var os = Environment.OSVersion;

            return os.Platform == PlatformID.Win32NT &&
                   (os.Version.Major > 6 || (os.Version.Major == 6 && os.Version.Minor >= 2));
        }

        /// <summary>
        /// Returns the DPI of the monitor holding this screen. Per-monitor DPI is used where
        /// available, otherwise the desktop DPI from a Graphics object.
        /// </summary>
        public static void GetDpi(this Screen screen, DpiType dpiType, out uint dpiX, out uint dpiY)
        {
            // One pixel inside the top-left corner, so the point lies on this screen rather than
            // on its edge.
            var pnt = new System.Drawing.Point(screen.Bounds.Left + 1, screen.Bounds.Top + 1);
            try
            {
                // Nearest-monitor mode always returns a monitor handle, even when the point is off
                // every display.
                var mon = MonitorFromPoint(pnt, 2/*MONITOR_DEFAULTTONEAREST*/);
                // GetDpiForMonitor comes from Shcore.dll, which exists only from Windows 8.1, so a
                // missing entry point is handled below too.
                if (IsWindows8OrNewer())
                {
                    GetDpiForMonitor(mon, dpiType, out dpiX, out dpiY);
                }
                else
                {
                    GetDpifromGraphics(out dpiX, out dpiY);
                }
            }
            catch (EntryPointNotFoundException)
            {
                // Something went wrong, just use a graphics object to determine the screen DPI
                GetDpifromGraphics(out dpiX, out dpiY);
            }
            catch (Exception ex)
            {
                // Something went wrong, just use a graphics object to determine the screen DPI
                GetDpifromGraphics(out dpiX, out dpiY);
                // Unexpected failures are reported, but the caller still gets fallback DPI values.
                SentrySdk.CaptureException(ex);
            }
        }

        private static void GetDpifromGraphics(out uint dpiX, out uint dpiY)
        {
            // A Graphics made from the zero handle reflects the whole desktop, so DPI is the same
            // on every monitor.
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // Casting truncates fractional DPI, for example 96.5 becomes 96.
                dpiX = (uint)graphics.DpiX;
                dpiY = (uint)graphics.DpiY;
            }
        }

        private enum DeviceCaps
        {
            /// <summary>
            /// Logical pixels inch in X
            /// </summary>
            LOGPIXELSX = 88,
            // Horizontal width in pixels
            HORZRES = 8,

            /// <summary>
            /// Horizontal width of entire desktop in pixels
            /// </summary>
            DESKTOPHORZRES = 118,

        }
    }
}
