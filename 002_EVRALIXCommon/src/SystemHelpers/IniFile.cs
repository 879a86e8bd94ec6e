using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;

using OpenTK.Mathematics;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// This is a helper class to read and write common ini files.
    /// </summary>
    public partial class IniFile : IDisposable
    {
        /// <summary>
        /// The pipe delimits numeric character codes in encoded strings, so a literal pipe must
        /// itself be written as its code.
        /// </summary>
        const string EscapeChar = "|";

        /// <summary>
        /// Writes the unicode string.
        /// </summary>
        /// <param name="ApplicationName">Name of the application.</param>
        /// <param name="KeyName">Name of the key.</param>
        /// <param name="Value">The value.</param>
        /// <param name="FileName">Name of the file.</param>
        public void WritePrivateProfileStringUnicode(string ApplicationName,
            string KeyName, string Value, string FileName)
        {
            // escape the | since its used as the encoding char
            string encodedValue = this.EncodeUnicodeString(Value);
        }


        /// <summary>
        /// Encodes the unicode string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public string EncodeUnicodeString(string value)
        {
            // escape the | since its used as the encoding char
            string escapedValue = value.Replace(EscapeChar,
                EscapeChar + Convert.ToUInt16(
                Char.Parse(EscapeChar)).ToString() + EscapeChar);
            // Pure-ASCII input is returned after only the pipe escape. For example, "a|b" becomes
            // "a|124|b".
            if (IsUnicode(escapedValue))
            {
                string strTmp, strReturn = "";

                // Walks the string one character at a time, using a one-based counter.
                for (int t = 1; t < escapedValue.Length + 1; t++)
                {
                    strTmp = escapedValue.Substring(t - 1, 1);
                    try
                    {
                        // Characters above 255 are replaced by their code between pipes. For
                        // example, a character with code 937 becomes "|937|". Characters from 128
                        // to 255 pass through unchanged.
                        if (Convert.ToInt32(strTmp[0]) > 255 ||
                            Convert.ToInt32(strTmp[0]) < 0)
                        {
                            strTmp = EscapeChar +
                                Convert.ToInt32(strTmp[0]).ToString() +
                                EscapeChar;
                        }
                        strReturn += strTmp;
                    }
                    catch { }
                }

                return strReturn;
            }
            else
                return escapedValue;
        }

        bool IsUnicode(string input)
        {
            // ASCII encodes every character as one byte, while UTF-8 uses two or more bytes for
            // any character above 127. The two counts therefore differ exactly when a non-ASCII
            // character is present.
            var asciiBytesCount = Encoding.ASCII.GetByteCount(input);
            var unicodBytesCount = Encoding.UTF8.GetByteCount(input);
            return asciiBytesCount != unicodBytesCount;
        }
        /// <summary>
        /// Reads the color.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Key">The key.</param>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public Color ReadColor(string Section, string Key, string color = "ff000000")
        {
            // The default is a hex string in the same layout that WriteColor produces.
            string v = ReadString(Section, Key, color);
            if (string.IsNullOrEmpty(v))
            {
                v = color;
            }
            return ColorRamp.HexToColor(v);
        }

        /// <summary>
        /// A missing or empty value yields Transparent rather than a fallback colour.
        /// </summary>
        public Color ReadBgColor(string Section, string Key)
        {
            string v = ReadString(Section, Key, "");
            if (string.IsNullOrEmpty(v))
            {
                return Color.Transparent;
            }
            return ColorRamp.HexToColor(v);
        }

        /// <summary>
        /// Writes the color.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Key">The key.</param>
        /// <param name="color">The color.</param>
        public void WriteColor(string Section, string Key, Color color)
        {
            // ToArgb places alpha first, so opaque red is written as "ffff0000". Negative ARGB
            // values format as their 32-bit two's-complement hex.
            WriteString(Section, Key, string.Format("{0:x8}", color.ToArgb()));
            Flush();
        }

        /// <summary>
        /// Writes the color.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="Key">The key.</param>
        /// <param name="color">The color.</param>
        public static void WriteColor(StreamWriter fo, string Key, Color color)
        {
            fo.WriteLine(Key, string.Format("{0:x8}", color.ToArgb()));
        }


        /// <summary>
        /// Updates the color.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Key">The key.</param>
        /// <param name="color">The color.</param>
        public static void UpdateColor(string Section, string Key, Color color)
        {
            string val = string.Format("{0:x8}", color.ToArgb());
            // This updates only the current session's settings. No file is written.
            CommonLib.SaveSettingSession(Section, Key, val);
        }

        /// <summary>
        /// Reads the pen.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="pen">The pen.</param>
        /// <returns></returns>
        public Pen ReadPen(string Section, string Prefix, Pen pen = null)
        {

            // A pen passed in is modified in place and returned. Its current style, width and
            // colour serve as the defaults for missing keys.
            if (pen == null)
            {
                pen = new Pen(Color.Black);
            }
            int nPenStyle = ReadInteger(Section, Prefix + ".Style", (int)pen.DashStyle);
            float fPenSize = (float)ReadDouble(Section, Prefix + ".Size", pen.Width);
            // The pen's current colour is converted to hex so it can act as the string default for
            // ReadColor.
            string v = ColorRamp.HexConverter(pen.Color);
            pen.Color = ReadColor(Section, Prefix + ".Color", v);
            pen.DashStyle = (DashStyle)nPenStyle;
            pen.Width = fPenSize;
            return pen;
        }

        /// <summary>
        /// Writes the pen.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="pen">The pen.</param>
        public void WritePen(string Section, string Prefix, Pen pen)
        {
            WriteInteger(Section, Prefix + ".Style", (int)pen.DashStyle);
            WriteDouble(Section, Prefix + ".Size", pen.Width);
            WriteColor(Section, Prefix + ".Color", pen.Color);
            Flush();
        }

        public static void WritePen(StreamWriter fo, string Prefix, Pen pen)
        {
            fo.WriteLine(Prefix + ".Style={0}", (int)pen.DashStyle);
            fo.WriteLine(Prefix + ".Size={0}", pen.Width);
            WriteColor(fo, Prefix + ".Color={0}", pen.Color);
        }

        /// <summary>
        /// Updates the pen.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="pen">The pen.</param>
        public static void UpdatePen(string Section, string Prefix, Pen pen)
        {

            CommonLib.SaveSettingSession(Section, Prefix + ".Style", ((int)pen.DashStyle).ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".Size", pen.Width.ToString());
            UpdateColor(Section, Prefix + ".Color", pen.Color);
        }

        /// <summary>
        /// Reads the symbol.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <returns></returns>
        public SymbolObject ReadSymbol(string Section, string Prefix)
        {
            // Style defaults to 1 when the key is missing.
            int nSymType = ReadInteger(Section, Prefix + ".Style", 1);
            Color fillColor = ReadColor(Section, Prefix + ".FillColor", "ff0000");
            SymbolObject symObj = new SymbolObject((SymbolStyle)nSymType, fillColor);
            // The symbol's constructed size is the default when the key is missing.
            symObj.Size = (float)ReadDouble(Section, Prefix + ".Size", symObj.Size);
            // The symbol's existing outline pen is updated in place by ReadPen.
            symObj.Outline = ReadPen(Section, Prefix + ".Outline", symObj.Outline);
            // Both flags default to true when missing.
            symObj.IsOutline = ReadBoolean(Section, Prefix + ".IsOutline", true);
            symObj.IsPixels = ReadBoolean(Section, Prefix + ".IsPixels", true);
            return symObj;
        }

        /// <summary>
        /// Writes the symbol.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="sym">The sym.</param>
        public void WriteSymbol(string Section, string Prefix, SymbolObject sym)
        {
            // Size is truncated to an integer on write, so a size of 2.7 reads back as 2.
            WriteInteger(Section, Prefix + ".Size", (int)sym.Size);
            WritePen(Section, Prefix + ".Outline", sym.Outline);
            WriteColor(Section, Prefix + ".FillColor", sym.FillColor);
            WriteInteger(Section, Prefix + ".Style", (int)sym.Style);
            WriteBoolean(Section, Prefix + ".IsOutline", sym.IsOutline);
            WriteBoolean(Section, Prefix + ".IsPixels", sym.IsPixels);
            Flush();
        }

        /// <summary>
        /// Writes the symbol.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="sym">The sym.</param>
        public static void WriteSymbol(StreamWriter fo, string Prefix, SymbolObject sym)
        {
            fo.WriteLine(Prefix + ".Size={0}", (int)sym.Size);
            WritePen(fo, Prefix + ".Outline", sym.Outline);
            WriteColor(fo, Prefix + ".FillColor={0}", sym.FillColor);
            fo.WriteLine(Prefix + ".Style={0}", (int)sym.Style);
            // Booleans are written as "True" or "False", which ReadBoolean accepts through the
            // first letter.
            fo.WriteLine(Prefix + ".IsOutline={0}", sym.IsOutline);
            fo.WriteLine(Prefix + ".IsPixels={0}", sym.IsPixels);
        }

        /// <summary>
        /// Updates the symbol.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="sym">The sym.</param>
        public static void UpdateSymbol(string Section, string Prefix, SymbolObject sym)
        {
            // Size is truncated to an integer, matching WriteSymbol.
            CommonLib.SaveSettingSession(Section, Prefix + ".Size", ((int)sym.Size).ToString());
            UpdatePen(Section, Prefix + ".Outline", sym.Outline);
            UpdateColor(Section, Prefix + ".FillColor", sym.FillColor);
            CommonLib.SaveSettingSession(Section, Prefix + ".Style", ((int)sym.Style).ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".IsOutline", sym.IsOutline.ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".IsPixels", sym.IsPixels.ToString());
        }

        /// <summary>
        /// Reads the font.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <returns></returns>
        public Font ReadFont(string Section, string Prefix)
        {
            // When missing, the font name falls back to StringConstants.FontName and the size to
            // 10.
            string fName = ReadString(Section, Prefix + ".Name", StringConstants.FontName);
            float fSize = (float)ReadDouble(Section, Prefix + ".Size", 10);
            // A default FontStyle is Regular (0). Each flag read as true is OR-ed in.
            FontStyle fStyle = new FontStyle();
            if (ReadBoolean(Section, Prefix + ".Bold", false))
            {
                fStyle |= FontStyle.Bold;
            }
            if (ReadBoolean(Section, Prefix + ".Italic", false))
            {
                fStyle |= FontStyle.Italic;
            }
            if (ReadBoolean(Section, Prefix + ".Underline", false))
            {
                fStyle |= FontStyle.Underline;
            }
            if (ReadBoolean(Section, Prefix + ".Strikeout", false))
            {
                fStyle |= FontStyle.Strikeout;
            }
            return new Font(fName, fSize, fStyle);
        }

        /// <summary>
        /// Writes the font.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="fnt">The FNT.</param>
        public void WriteFont(string Section, string Prefix, Font fnt)
        {
            // A null font writes nothing, so any previously stored values stay in the file.
            if (fnt == null)
            {
                return;
            }

            WriteString(Section, Prefix + ".Name", fnt.Name);
            WriteDouble(Section, Prefix + ".Size", fnt.Size);
            WriteBoolean(Section, Prefix + ".Bold", fnt.Bold);
            WriteBoolean(Section, Prefix + ".Italic", fnt.Italic);
            WriteBoolean(Section, Prefix + ".Underline", fnt.Underline);
            WriteBoolean(Section, Prefix + ".Strikeout", fnt.Strikeout);
            Flush();
        }

        /// <summary>
        /// Writes the font.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="fnt">The FNT.</param>
        public static void WriteFont(StreamWriter fo, string Prefix, Font fnt)
        {
            if (fnt == null)
            {
                return;
            }
            fo.WriteLine(Prefix + ".Name={0}", fnt.Name);
            fo.WriteLine(Prefix + ".Size={0}", fnt.Size);
            fo.WriteLine(Prefix + ".Bold={0}", fnt.Bold);
            fo.WriteLine(Prefix + ".Italic={0}", fnt.Italic);
            fo.WriteLine(Prefix + ".Underline={0}", fnt.Underline);
            fo.WriteLine(Prefix + ".Strikeout={0}", fnt.Strikeout);
        }

        /// <summary>
        /// Updates the font.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Prefix">The prefix.</param>
        /// <param name="fnt">The FNT.</param>
        public static void UpdateFont(string Section, string Prefix, Font fnt)
        {
            // A null font leaves the session settings unchanged.
            if (fnt == null)
            {
                return;
            }
            CommonLib.SaveSettingSession(Section, Prefix + ".Name", fnt.Name.ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".Size", fnt.Size.ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".Bold", fnt.Bold.ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".Italic", fnt.Italic.ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".Underline", fnt.Underline.ToString());
            CommonLib.SaveSettingSession(Section, Prefix + ".Strikeout",
                fnt.Strikeout.ToString());
        }


        /// <summary>
        /// Reads the rectangle.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Key">The key.</param>
        /// <param name="strRect">The string RECT.</param>
        /// <returns></returns>
        public Rectangle ReadRectangle(string Section, string Key, string strRect = "0,0,100,100")
        {
            // These defaults apply only when fewer than four fields are stored. A field that is
            // present but fails to parse becomes 0, because TryParse sets its out value to 0 on
            // failure.
            int v2 = 0;
            int v3 = 0;
            int v4 = 100;
            int v5 = 100;

            string strPoly = ReadString(Section, Key, strRect);
            strPoly = strPoly.Trim();
            if (string.IsNullOrWhiteSpace(strPoly) == false)
            {
                // Stored as "left,top,width,height", for example "10,20,300,200".
                var results = Regex.Split(strPoly, ",");
                if (results.Length > 3)
                {
                    int.TryParse(results[0], out v2);
                    int.TryParse(results[1], out v3);
                    int.TryParse(results[2], out v4);
                    int.TryParse(results[3], out v5);
                }
            }

            return new Rectangle(v2, v3, v4, v5);
        }

        /// <summary>
        /// Writes the rectangle.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Key">The key.</param>
        /// <param name="rect">The RECT.</param>
        public void WriteRectangle(string Section, string Key, Rectangle rect)
        {
            // The third and fourth fields are width and height, not right and bottom. This matches
            // ReadRectangle.
            WriteString(Section, Key, string.Format("{0},{1},{2},{3}", rect.Left, rect.Top, rect.Width, rect.Height));
            Flush();
        }

        /// <summary>
        /// Reads the control.
        /// </summary>
        /// <param name="ctl">The TSTL.</param>
        /// <param name="Section">The section.</param>
        /// <param name="Key">The key.</param>
        public void ReadControl(Control ctl, string Section, string Key, bool isLocation = true, bool isShow = true)
        {
            // Only used when the stored value has at least five fields.
            bool isVisible = true;
            int v2 = 0;
            int v3 = 0;
            int v4 = 100;
            int v5 = 100;

            string ctlRc = ReadString(Section, Key, "");
            if (string.IsNullOrWhiteSpace(ctlRc) == false)
            {
                var results = Regex.Split(ctlRc, ",");
                // Five fields are expected: visibility, left, top, width, height. For example,
                // "True,10,20,300,200". With fewer fields the control is left untouched.
                if (results.Length > 4)
                {
                    // An unparsable visibility field sets isVisible to false, because TryParse
                    // writes false on failure.
                    bool.TryParse(results[0], out isVisible);
                    int.TryParse(results[1], out v2);
                    int.TryParse(results[2], out v3);
                    int.TryParse(results[3], out v4);
                    int.TryParse(results[4], out v5);
                    if (isShow)
                        ctl.Visible = isVisible;
                    if (isLocation)
                    {
                        ctl.Left = v2;
                        ctl.Top = v3;
                    }
                    // Size is applied even when isLocation is false, so callers can restore only
                    // the size.
                    ctl.Width = v4;
                    ctl.Height = v5;
                }
            }
        }

        /// <summary>
        /// Writes the control.
        /// </summary>
        /// <param name="Section">The section.</param>
        /// <param name="Key">The key.</param>
        /// <param name="ctl">The TSTL.</param>
        public void WriteControl(string Section, string Key, Control ctl)
        {
            // Field order must match ReadControl: visibility first, then left, top, width and
            // height.
            WriteString(Section, Key, string.Format("{0},{1},{2},{3},{4}", ctl.Visible, ctl.Left,
                ctl.Top, ctl.Width, ctl.Height));
            Flush();
        }
        /// <summary>
        /// Writes the point F.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="point">The point.</param>
        public void WritePointF(string section, string key, PointF point)
        {
            // A constant third field of 0 keeps the same three-field layout as Point3D. ReadPointF
            // reads only the first two fields.
            WriteString(section, key, string.Format("{0},{1},{2}", point.X, point.Y, 0));
            Flush();
        }

        /// <summary>
        /// Reads the point F.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public PointF ReadPointF(string section, string key, string defaultValue)
        {
            float ptX = 0;
            float ptY = 0;
            string v1 = ReadString(section, key, defaultValue);
            if (v1 != null)
            {
                string[] ss = Regex.Split(v1.Trim(), ",");
                // Fewer than two fields leave the point at (0, 0). Each field that fails to parse
                // becomes 0.
                if (ss.Length > 1)
                {
                    float.TryParse(ss[0], out ptX);
                    float.TryParse(ss[1], out ptY);
                }
            }
            return new PointF(ptX, ptY);
        }

        /// <summary>
        /// Writes the point3 d.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="point">The point.</param>
        public void WritePoint3D(string section, string key, Point3D point)
        {
            // A null point writes nothing.
            if (point == null)
                return;
            WriteString(section, key, string.Format("{0},{1},{2}",
                point.X, point.Y, point.Z));
            Flush();
        }

        /// <summary>
        /// Reads the point3 d.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public Point3D ReadPoint3D(string section, string key, string defaultValue)
        {
            // Returns null when the value has fewer than two fields or when X or Y fail to parse.
            // A missing or unparsable Z becomes 0. The fields are comma-separated, so they are read
            // with the invariant culture's decimal point.
            Point3D pt = null;
            string v1 = ReadString(section, key, defaultValue);
            if (v1 == null)
                return pt;
            string[] ss = Regex.Split(v1.Trim(), ",");
            if (ss.Length > 1)
            {
                double ptx = 0;
                double pty = 0;
                double ptxz = 0;
                if (ss.Length > 2)
                    double.TryParse(ss[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ptxz);
                if (double.TryParse(ss[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ptx) && double.TryParse(ss[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pty))
                {
                    pt = new Point3D(ptx, pty, ptxz);
                }
            }
            return pt;
        }

        /// <summary>
        /// Writes the vector3.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="point">The point.</param>
        public void WriteVector3(string section, string key, Vector3 point)
        {
            WriteString(section, key, string.Format("{0},{1},{2}",
                point.X, point.Y, point.Z));
            Flush();
        }

        /// <summary>
        /// Reads the vector3.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public Vector3 ReadVector3(string section, string key, string defaultValue)
        {
            Vector3 pt = new Vector3(0, 0, 0);
            string v1 = ReadString(section, key, defaultValue);
            if (v1 == null)
                return pt;
            // Parentheses are stripped so values wrapped as "(x, y, z)" parse the same as "x,y,z".
            v1 = v1.Replace("(", "");
            v1 = v1.Replace(")", "");
            string[] ss = Regex.Split(v1.Trim(), ",");
            if (ss.Length > 1)
            {
                float ptx = 0;
                float pty = 0;
                float ptxz = 0;
                if (ss.Length > 2)
                    float.TryParse(ss[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ptxz);
                // If X or Y fail to parse, the zero vector is returned. The partly parsed values
                // are not used. As in ReadPoint3D, the fields use the invariant decimal point.
                if (float.TryParse(ss[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ptx) && float.TryParse(ss[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pty))
                {
                    pt = new Vector3(ptx, pty, ptxz);
                }
            }
            return pt;
        }
    }
}
