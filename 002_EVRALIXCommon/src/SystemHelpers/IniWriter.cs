using System;
using System.IO;
using System.Drawing;

using OpenTK.Mathematics;
using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// This is a helper class to write common ini files.
    /// </summary>
    public class IniWriter
    {
        /// <summary>
        /// Writes the float array.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="key">The key.</param>
        /// <param name="values">The values.</param>
        public static void WriteFloatArray(StreamWriter fo, string key, float[] values)
        {
            // Builds the same '#'-separated layout as IniFile.WriteFloatArray, so
            // IniFile.ReadFloatArray can read it.
            string tmp = "";

            for (int n = 0; n < values.Length; n++)
            {
                tmp += values[n].ToString() + "#";
            }
            // The trailing separator is dropped, so {1.5, 2} becomes "1.5#2". An empty array
            // yields "key=".
            string v = tmp == "" ? "" : tmp.Substring(0, tmp.Length - 1);
            fo.WriteLine("{0}={1}", key, v);
        }

        /// <summary>
        /// Writes the color.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="key">The key.</param>
        /// <param name="color">The color.</param>
        public static void WriteColor(StreamWriter fo, string key, Color color)
        {
            // Uses the same eight-digit ARGB hex as IniFile.WriteColor, for example "ffff0000" for
            // opaque red.
            string v = string.Format("{0:x8}", color.ToArgb());
            fo.WriteLine("{0}={1}", key, v);
        }


        /// <summary>
        /// Writes the point3 d.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="key">The key.</param>
        /// <param name="point">The point.</param>
        public static void WritePoint3D(StreamWriter fo, string key, Point3D point)
        {
            // A null point writes no line at all.
            if (point == null)
                return;
            fo.WriteLine("{0}={1}", key, string.Format("{0},{1},{2}",
                point.X, point.Y, point.Z));
        }

        /// <summary>
        /// Writes the vector3.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="key">The key.</param>
        /// <param name="v">The v.</param>
        public static void WriteVector3(StreamWriter fo, string key, Vector3 v)
        {
            fo.WriteLine("{0}={1}", key, string.Format("{0},{1},{2}",
                v.X, v.Y, v.Z));
        }

        /// <summary>
        /// Writes the point F.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="key">The key.</param>
        /// <param name="point">The point.</param>
        public static void WritePointF(StreamWriter fo, string key, PointF point)
        {
            // A constant third field of 0 keeps the three-field layout shared with Point3D.
            fo.WriteLine("{0}={1}", key, string.Format("{0},{1},{2}",
                point.X, point.Y, 0));

        }

        /// <summary>
        /// Writes the font.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="fnt">The FNT.</param>
        public static void WriteFont(StreamWriter fo, string prefix, Font fnt)
        {
            // A null font writes no lines.
            if (fnt == null)
                return;
            // A dot is appended only when missing, so "Label" and "Label." produce the same keys.
            // An empty prefix leaves the keys unprefixed.
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
                prefix += ".";
            fo.WriteLine(prefix + "Name={0}", fnt.Name);
            fo.WriteLine(prefix + "Size={0}", fnt.Size);
            fo.WriteLine(prefix + "Bold={0}", fnt.Bold);
            fo.WriteLine(prefix + "Italic={0}", fnt.Italic);
            fo.WriteLine(prefix + "Underline={0}", fnt.Underline);
            fo.WriteLine(prefix + "Strikeout={0}", fnt.Strikeout);
        }

        /// <summary>
        /// Writes the pen.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="pen">The pen.</param>
        public static void WritePen(StreamWriter fo, string prefix, Pen pen)
        {
            // A null pen writes no lines. Inside WriteSymbol, this means the outline keys are
            // simply absent.
            if (pen == null)
                return;
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
                prefix += ".";
            fo.WriteLine(prefix + "Style={0}", (int)pen.DashStyle);
            fo.WriteLine(prefix + "Size={0}", pen.Width);
            // Colour goes under "prefix.Color", matching the key that IniFile.ReadPen expects.
            WriteColor(fo, prefix + "Color", pen.Color);
        }

        /// <summary>
        /// Writes the symbol.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="sym">The sym.</param>
        public static void WriteSymbol(StreamWriter fo, string prefix, SymbolObject sym)
        {
            // A null symbol writes no lines.
            if (sym == null)
                return;
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
                prefix += ".";
            // Size is truncated to an integer. IsOutline and IsPixels are not written here, so
            // IniFile.ReadSymbol falls back to true for both.
            fo.WriteLine(prefix + "Size={0}", (int)sym.Size);
            WritePen(fo, prefix + "Outline", sym.Outline);
            WriteColor(fo, prefix + "FillColor", sym.FillColor);
            fo.WriteLine(prefix + "Style={0}", (int)sym.Style);
        }

        /// <summary>
        /// Writes the control.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="ctl">The TSTL.</param>
        public static void WriteControl(StreamWriter fo, string prefix, System.Windows.Forms.Control ctl)
        {
            // The control goes under the key "prefix.CTL", or "CTL" when the prefix is empty.
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
                prefix += ".";
            // Five fields in the order IniFile.ReadControl expects: visibility, left, top, width,
            // height.
            fo.WriteLine(prefix + "CTL={0},{1},{2},{3},{4}", ctl.Visible, ctl.Left,
                ctl.Top, ctl.Width, ctl.Height);
        }

        /// <summary>
        /// Writes the rectangle.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="prefix">The prefix.</param>
        /// <param name="rect">The RECT.</param>
        public static void WriteRectangle(StreamWriter fo, string prefix, Rectangle rect)
        {
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
                prefix += ".";
            // The rectangle also uses the "CTL" key. It has four fields in the order
            // IniFile.ReadRectangle expects, with width and height rather than right and bottom.
            fo.WriteLine(prefix + "CTL={0},{1},{2},{3}", rect.Left, rect.Top,
                rect.Width, rect.Height);
        }
    }
}
