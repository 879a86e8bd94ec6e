// Polyfill: Control.DeviceDpi (WinForms .NET 4.7+), which RoseFrame calls and Mono's WinForms
// lacks. The DPI is the screen's (as 017's ControlDpiPolyfill).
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
        }
    }
}
