// Polyfill: the DPI members of WinForms (.NET 4.7+) that the program's windows call and Mono's
// WinForms lacks. Mono raises no DPI change events; the DPI is the screen's.
namespace System.Windows.Forms
{
    internal static class ControlDpiPolyfill
    {
        extension(Control control)
        {
            public int DeviceDpi
            {
                get
                {
                    using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                        return (int)Math.Round(g.DpiX);
                }
            }

            public int LogicalToDeviceUnits(int value) => (int)Math.Round(value * control.DeviceDpi / 96d, MidpointRounding.AwayFromZero);
        }

        extension(SystemInformation)
        {
            public static int GetVerticalScrollBarWidthForDpi(int dpi) => (int)Math.Round(SystemInformation.VerticalScrollBarWidth * dpi / 96d);
        }
    }

    /// <summary>The arguments of a DPI change (never raised under Mono).</summary>
    public class DpiChangedEventArgs : EventArgs
    {
    }
}
