using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// The settings helpers for fonts, pens, colours and control placement, named as their
    /// callers (charts, controls, contour settings) call them; each hands on to
    /// <see cref="IniFile"/>, which holds the reading and writing.
    /// </summary>
    public static class IniFileExtensions
    {
        public static Color ReadColor(IniFile fi, string section, string key, string color = "ff000000")
            => fi.ReadColor(section, key, color);

        public static void WriteColor(this StreamWriter fo, string key, Color color)
            => IniFile.WriteColor(fo, key, color);

        public static void UpdateColor(string section, string key, Color color)
            => IniFile.UpdateColor(section, key, color);

        public static Font ReadFont(IniFile fi, string section, string prefix)
            => fi.ReadFont(section, prefix);

        public static void WriteFont(IniFile fi, string section, string prefix, Font font)
            => fi.WriteFont(section, prefix, font);

        public static void WriteFont(this StreamWriter fo, string prefix, Font font)
            => IniFile.WriteFont(fo, prefix, font);

        public static void UpdateFont(string section, string prefix, Font font)
            => IniFile.UpdateFont(section, prefix, font);

        /// <summary>A pen passed in supplies the defaults and is changed in place.</summary>
        public static Pen ReadPen(IniFile fi, string section, string prefix, Pen pen = null)
            => fi.ReadPen(section, prefix, pen);

        public static void WritePen(IniFile fi, string section, string prefix, Pen pen)
            => fi.WritePen(section, prefix, pen);

        public static void WritePen(this StreamWriter fo, string prefix, Pen pen)
            => IniFile.WritePen(fo, prefix, pen);

        public static void UpdatePen(string section, string prefix, Pen pen)
            => IniFile.UpdatePen(section, prefix, pen);

        public static void ReadControl(IniFile fi, Control ctl, string section, string key, bool isLocation = true, bool isShow = true)
            => fi.ReadControl(ctl, section, key, isLocation, isShow);
    }
}
