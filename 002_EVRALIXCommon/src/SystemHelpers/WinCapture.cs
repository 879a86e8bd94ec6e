using OpenTK.Graphics.OpenGL;
using OpenTK.WinForms;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    public class WinCapture
    {
        public const string USER32_DLL = "user32.dll";

        [DllImport(USER32_DLL)]
        private static extern int SetForegroundWindow(IntPtr hWnd);
        private const int SW_RESTORE = 9;
        [DllImport(USER32_DLL)]
        private static extern IntPtr ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport(USER32_DLL)]
        public static extern IntPtr GetWindowRect(IntPtr hWnd, out Rect rect);

        /// <summary>
        /// Converts a point of the control to a location on the screen that shows it.
        /// </summary>
        /// <param name="self">The control.</param>
        /// <param name="location">The point in client coordinates.</param>
        /// <returns>The point relative to the control's screen.</returns>
        public static Point PointToCurrentScreen(Control self, Point location)
        {
            var current = Screen.FromControl(self);
            Point actualLocation = self.PointToScreen(location);
            return new Point(actualLocation.X - current.Bounds.Left, actualLocation.Y - current.Bounds.Top);
        }
        [DllImport(USER32_DLL)]
        public static extern bool PrintWindow(IntPtr hWnd, IntPtr hdcBlt, Int32 nFlags);

        /// <summary>
        /// If w or h is 0, the window's own size from GetWindowRect is used.
        /// </summary>
        public static Bitmap PrintWindow(IntPtr hwnd, int w = 0, int h = 0)
        {
            Rect r;
            try { GetWindowRect(hwnd, out r); }
            catch (EntryPointNotFoundException) { return DrawWindow(Control.FromHandle(hwnd), w, h); }
            int width;
            int height;
            if (w == 0 || h == 0)
            {
                width = r.Width;
                height = r.Height;
            }
            else
            {
                width = w;
                height = h;
            }

            Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // The device context must be released before the graphics object is disposed; only
            // then does the bitmap hold the drawn pixels.
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp);
            IntPtr hdcBitmap = graphics.GetHdc();

            PrintWindow(hwnd, hdcBitmap, 0);

            graphics.ReleaseHdc(hdcBitmap);
            graphics.Dispose();
            return bmp;
        }

        /// <summary>
        /// Where user32 lacks GetWindowRect/PrintWindow (Mono), the window and its child controls
        /// draw themselves (DrawToBitmap draws one control without its children), at the window's
        /// size or w x h.
        /// </summary>
        private static Bitmap DrawWindow(Control c, int w, int h)
        {
            Bitmap bmp = new Bitmap(w == 0 || h == 0 ? c.Width : w, w == 0 || h == 0 ? c.Height : h, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (var g = System.Drawing.Graphics.FromImage(bmp))
                DrawControl(c, g, Point.Empty);
            return bmp;
        }

        private static void DrawControl(Control c, System.Drawing.Graphics g, Point at)
        {
            if (c.Width <= 0 || c.Height <= 0) return;
            using (var b = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
                g.DrawImage(b, at);
            }
            // Children lie in the client area, which starts past the border and title bar; the
            // first control in the collection is the topmost, so it is drawn last.
            Point client = c.PointToScreen(Point.Empty), outer = c.Parent == null ? c.Location : c.Parent.PointToScreen(c.Location);
            for (int i = c.Controls.Count - 1; i >= 0; i--)
                if (c.Controls[i].Visible)
                    DrawControl(c.Controls[i], g, new Point(at.X + client.X - outer.X + c.Controls[i].Left, at.Y + client.Y - outer.Y + c.Controls[i].Top));
        }

        /// <summary>
        /// The rectangle is in client coordinates with the top row at 0. OpenGL counts rows from
        /// the bottom, so y is flipped; e.g. client height 600, r.Y 100, height 200 gives y 300.
        /// </summary>
        public static Bitmap OpenGL2Bitmap(GLControl control, Rectangle r)
        {
            int x = r.X;
            int y = control.ClientSize.Height - r.Y - r.Height;
            var rect = new Rectangle(0, 0, r.Width, r.Height);
            Bitmap bmp = new Bitmap(rect.Width, rect.Height);
            // 24bpp rows are padded to 4 bytes, which matches the default pack alignment of
            // ReadPixels.
            var data = bmp.LockBits(rect, ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            GL.ReadPixels(x, y, r.Width, r.Height, OpenTK.Graphics.OpenGL.PixelFormat.Bgr, PixelType.UnsignedByte, data.Scan0);
            bmp.UnlockBits(data);
            // ReadPixels returns the bottom row first, so the image is flipped to put the top row
            // first.
            bmp.RotateFlip(RotateFlipType.RotateNoneFlipY);
            return bmp;
        }
    }
}
