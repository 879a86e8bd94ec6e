using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common
{
    /// <summary>
    /// The program-wide helpers the forms and readers call as Utilities.*: the parsing of Parse,
    /// the escape and animation flags of long loops, dialog placement, and small math and text
    /// helpers kept by MathHelpers, EnumHelper and ReflectionHelper.
    /// </summary>
    public class Utilities : Parse
    {
        public const int MILLION = 1000 * 1000;
        public const double SECONDS_PER_DAY = 86400.0;

        /// <summary>Set when the user stops a long run with Escape; loops reset it before starting.</summary>
        public static bool isEscape;
        /// <summary>Set while an animation or capture runs.</summary>
        public static bool isAnimating;

        /// <summary>
        /// Lets pending window messages run (so an Escape key press reaches its handler) and, once
        /// Escape was pressed, asks whether to stop. Returns true when the run is to stop.
        /// </summary>
        public static bool AskToESC(string msg)
        {
            Application.DoEvents();
            if (!isEscape) return false;
            if (DialogService.Show("Stop " + msg + "?", "Escape", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                return true;
            isEscape = false;
            return false;
        }

        /// <summary>Places a dialog over the middle of its parent (the screen's middle without one).</summary>
        public static void SetControlCenter(Control parent, Form child)
        {
            if (child == null) return;
            System.Drawing.Rectangle area = parent != null && parent.IsHandleCreated
                ? parent.RectangleToScreen(parent.ClientRectangle)
                : Screen.PrimaryScreen.WorkingArea;
            child.StartPosition = FormStartPosition.Manual;
            child.Location = new System.Drawing.Point(area.Left + (area.Width - child.Width) / 2,
                                                      area.Top + (area.Height - child.Height) / 2);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
        private static extern bool NativeSetProcessDPIAware();

        /// <summary>Marks the process DPI-aware (user32), so Windows does not scale its windows; false where user32 lacks it (Mono on Linux).</summary>
        public static bool SetProcessDPIAware()
        {
            try { return NativeSetProcessDPIAware(); }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) { return false; }
        }

        /// <summary>Reports progress to a background worker; false when cancellation was asked for.</summary>
        public static bool ReportProgress(string msg, int percent, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            if (bgw != null && bgw.CancellationPending)
            {
                if (e != null) e.Cancel = true;
                return false;
            }
            bgw?.ReportProgress(Math.Max(0, Math.Min(100, percent)), msg);
            return true;
        }

        public static string GetDescription(Enum value) => EnumHelper.GetDescription(value);

        public static List<string> GetDescriptionOfType(Type enumType) =>
            Enum.GetValues(enumType).Cast<Enum>().Select(EnumHelper.GetDescription).ToList();

        public static IEnumerable<T> GetEnumerableOfType<T>(params object[] constructorArgs) where T : class =>
            ReflectionHelper.GetEnumerableOfType<T>(constructorArgs);

        public static bool IsBetween(double x, double x1, double x2) => MathHelpers.IsBetween(x, x1, x2);
        public static bool IsClose(double x1, double x2, double epsilon) => MathHelpers.IsClose(x1, x2, epsilon);
        public static double HYPOT(double x, double y) => MathHelpers.HYPOT(x, y);

        public static double Interpolate_Linear(double x, double x1, double y1, double x2, double y2) =>
            x2 == x1 ? y1 : y1 + (y2 - y1) * (x - x1) / (x2 - x1);

        public static void Swap<T>(ref T a, ref T b)
        {
            T t = a;
            a = b;
            b = t;
        }

        public static string TrimCRLF(string text) => text?.TrimEnd('\r', '\n');

        /// <summary>Round axis limits and step for a range (AxisScaling's).</summary>
        public static void AutoScaling(float min_value, float max_value, float min_interval, out float auto_min, out float auto_max, out float auto_interval, out int auto_count)
            => AxisScaling.AutoScaling(min_value, max_value, min_interval, out auto_min, out auto_max, out auto_interval, out auto_count);

        /// <summary>The tile level whose resolution is nearest to unitsPerPixel (BruTile's).</summary>
        public static int GetNearestLevel(IDictionary<int, BruTile.Resolution> resolutions, double unitsPerPixel)
            => BruTile.Utilities.GetNearestLevel(resolutions, unitsPerPixel);

        public static string HexColor(System.Drawing.Color c, bool isWebcolor = false) => Graphics.ColorHelpers.HexColor(c, isWebcolor);

        /// <summary>Replaces the characters a file name may not hold.</summary>
        public static string SanitizeFileName(string fileName, char replacement = '_')
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            return new string(fileName.Select(c => invalid.Contains(c) ? replacement : c).ToArray());
        }

        public static System.Drawing.Size GetTextSize(string text, System.Drawing.Font font) => TextRenderer.MeasureText(text, font);

        /// <summary>The value rounded to the given number of decimals (0: a whole number).</summary>
        public static double Round(double value, int digits)
        {
            return Math.Round(value, digits);
        }

        /// <summary>Deletes a file if it exists; a failure is reported as a file error.</summary>
        public static bool DeleteFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName)) File.Delete(fileName);
                return true;
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
                return false;
            }
        }
            /// <summary>A cursor drawn from the bitmap at its own size, with the hot spot at (hotX, hotY).</summary>
        public static Cursor CreateCursorNoResize(System.Drawing.Bitmap bmp, int hotX, int hotY)
        {
            // Mono's cursor loader reads each row as width/8 bytes: a width that is no multiple of 8 is padded with transparent columns.
            if (bmp.Width % 8 != 0)
            {
                var padded = new System.Drawing.Bitmap((bmp.Width + 7) / 8 * 8, bmp.Height);
                using (var g = System.Drawing.Graphics.FromImage(padded)) g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
                bmp = padded;
            }
            using (var icon = System.Drawing.Icon.FromHandle(bmp.GetHicon()))
            using (var ms = new MemoryStream())
            {
                // A .cur file is an .ico file whose type word is 2 and whose planes/bit-count words hold the hot spot.
                icon.Save(ms);
                byte[] cur = ms.ToArray();
                cur[2] = 2;
                cur[10] = (byte)hotX; cur[11] = (byte)(hotX >> 8);
                cur[12] = (byte)hotY; cur[13] = (byte)(hotY >> 8);
                return new Cursor(new MemoryStream(cur));
            }
        }

        public static Cursor CreateCursor(System.Drawing.Bitmap bmp, System.Drawing.Point hotSpot) => CreateCursorNoResize(bmp, hotSpot.X, hotSpot.Y);

        // World file extensions (first and last letter of the image extension, then 'w'), by image extension.
        static readonly string[,] worldFileExtensions =
        {
            { ".tif", ".tfw" }, { ".tiff", ".tfw" }, { ".jpg", ".jgw" }, { ".jpeg", ".jgw" }, { ".png", ".pgw" },
            { ".bmp", ".bpw" }, { ".gif", ".gfw" }, { ".jp2", ".j2w" }, { ".sid", ".sdw" }, { ".img", ".igw" },
        };

        /// <summary>The world file extension that goes with an image file, e.g. ".jgw" for a .jpg.</summary>
        public static string WorldFileExtension(string imageFileName)
        {
            string ext = Path.GetExtension(imageFileName).ToLowerInvariant();
            for (int i = 0; i < worldFileExtensions.GetLength(0); i++)
                if (worldFileExtensions[i, 0] == ext) return worldFileExtensions[i, 1];
            return ext.Length > 2 ? "." + ext[1] + ext[ext.Length - 1] + "w" : ".wld";
        }

        /// <summary>The extension of the image a world file describes (the one found beside it first), or null if none is known.</summary>
        public static string ImageFileExtension(string worldFileName)
        {
            string ext = Path.GetExtension(worldFileName).ToLowerInvariant();
            string first = null;
            for (int i = 0; i < worldFileExtensions.GetLength(0); i++)
            {
                if (worldFileExtensions[i, 1] != ext) continue;
                first ??= worldFileExtensions[i, 0];
                if (File.Exists(Path.ChangeExtension(worldFileName, worldFileExtensions[i, 0]))) return worldFileExtensions[i, 0];
            }
            return first;
        }
    }
}
