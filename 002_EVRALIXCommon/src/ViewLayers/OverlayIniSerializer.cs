/*
 * Saves and restores an overlay's visibility and pixel rectangle as one comma-separated value of
 * five fields. The writers resolve the overlay's placement against the viewport size, round the
 * position and content size to integers, and write either a prefixed CTL= line to a stream or an
 * IniFile entry. The readers parse that value back into an OverlayRect. They can also rebuild an
 * OverlayPlacement from it for the viewport size given at read time, so the rectangle is
 * re-anchored against that size.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Overlays;
using OpenTK.Mathematics;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Writes and reads overlay positions as "visible,left,top,width,height".
    /// </summary>
    public static class OverlayIniSerializer
    {
        public static void WriteControl(StreamWriter fo, string prefix, Overlay overlay,
                                        int viewportWidth, int viewportHeight, Vector2d contentSize)
        {
            // The placement is resolved to an absolute top-left for this viewport size before
            // saving, so the stored value is in pixels rather than an anchor.
            Vector2d position = overlay.Placement.Resolve(viewportWidth, viewportHeight, contentSize);
            WriteControl(fo, prefix, overlay.Visible,
                         (int)Math.Round(position.X), (int)Math.Round(position.Y),
                         (int)Math.Round(contentSize.X), (int)Math.Round(contentSize.Y));
        }

        public static void WriteControl(StreamWriter fo, string prefix, bool visible,
                                        int left, int top, int width, int height)
        {
            // A non-empty prefix gets a trailing dot unless it already has one; for example, Map
            // gives Map.CTL=. An empty prefix writes plain CTL=.
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
                prefix += ".";
            // The bool is written as True or False, which bool.TryParse reads back.
            fo.WriteLine(prefix + "CTL={0},{1},{2},{3},{4}", visible, left, top, width, height);
        }

        public static void WriteControl(IniFile fi, string section, string key, Overlay overlay,
                                        int viewportWidth, int viewportHeight, Vector2d contentSize)
        {
            Vector2d position = overlay.Placement.Resolve(viewportWidth, viewportHeight, contentSize);
            fi.WriteString(section, key, string.Format("{0},{1},{2},{3},{4}",
                overlay.Visible,
                (int)Math.Round(position.X), (int)Math.Round(position.Y),
                (int)Math.Round(contentSize.X), (int)Math.Round(contentSize.Y)));
        }

        public static bool TryReadControl(IniFile fi, string section, string key,
                                          out bool visible, out OverlayRect rect)
        {
            // When nothing is stored, the outputs default to visible true and a default rectangle.
            visible = true;
            rect = default;
            string value = fi.ReadString(section, key, "");
            if (string.IsNullOrEmpty(value))
                return false;

            string[] fields = Regex.Split(value, ",");
            // At least five fields are required; any extra fields are ignored.
            if (fields.Length <= 4)
                return false;

            // Parse results are not checked. An unparsable number becomes 0, an unparsable flag
            // becomes false, and the method still returns true.
            bool.TryParse(fields[0], out visible);
            int.TryParse(fields[1], out int left);
            int.TryParse(fields[2], out int top);
            int.TryParse(fields[3], out int width);
            int.TryParse(fields[4], out int height);
            rect = new OverlayRect(left, top, width, height);
            return true;
        }

        public static bool TryReadControl(IniFile fi, string section, string key,
                                          int viewportWidth, int viewportHeight,
                                          out bool visible, out OverlayPlacement placement, out OverlayRect rect)
        {
            // A top-left placement at 0,0 is what callers get back when nothing could be read.
            placement = OverlayPlacement.At(OverlayAnchor.TopLeft, 0d, 0d);
            if (!TryReadControl(fi, section, key, out visible, out rect))
                return false;

            // FromRect turns the stored top-left and size back into a placement for the viewport
            // size given here.
            placement = OverlayPlacement.FromRect(viewportWidth, viewportHeight,
                                                  new Vector2d(rect.Left, rect.Top),
                                                  new Vector2d(rect.Width, rect.Height));
            return true;
        }

        /// <summary>
        /// The overlay rectangle in whole pixels, as stored.
        /// </summary>
        public readonly record struct OverlayRect(int Left, int Top, int Width, int Height);
    }
}
