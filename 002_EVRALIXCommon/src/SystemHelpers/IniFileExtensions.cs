using System.Drawing;
using System.IO;
using System.Windows.Forms;

using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// The IniFile helpers in the forms the callers use: as extensions of the layout writer
    /// (fo.WriteColor("Color={0}", c)), of the section name (section.UpdatePen(...)), and as
    /// static calls taking the IniFile first. Each hands on to the IniFile method of that name.
    /// </summary>
    public static class IniFileExtensions
    {
        public static void WriteColor(this StreamWriter fo, string Key, Color color) => IniFile.WriteColor(fo, Key, color);

        public static void WritePen(this StreamWriter fo, string Prefix, Pen pen) => IniFile.WritePen(fo, Prefix, pen);

        public static void WriteFont(this StreamWriter fo, string Prefix, Font fnt) => IniFile.WriteFont(fo, Prefix, fnt);

        public static void WriteSymbol(this StreamWriter fo, string Prefix, SymbolObject sym) => IniFile.WriteSymbol(fo, Prefix, sym);

        public static void UpdateColor(this string Section, string Key, Color color) => IniFile.UpdateColor(Section, Key, color);

        public static void UpdatePen(this string Section, string Prefix, Pen pen) => IniFile.UpdatePen(Section, Prefix, pen);

        public static void UpdateFont(this string Section, string Prefix, Font fnt) => IniFile.UpdateFont(Section, Prefix, fnt);

        public static void UpdateSymbol(this string Section, string Prefix, SymbolObject sym) => IniFile.UpdateSymbol(Section, Prefix, sym);

        public static Color ReadColor(IniFile fi, string Section, string Key, string color = "ff000000") => fi.ReadColor(Section, Key, color);

        public static Pen ReadPen(IniFile fi, string Section, string Prefix, Pen pen = null) => fi.ReadPen(Section, Prefix, pen);

        public static Font ReadFont(IniFile fi, string Section, string Prefix) => fi.ReadFont(Section, Prefix);

        public static void WritePen(IniFile fi, string Section, string Prefix, Pen pen) => fi.WritePen(Section, Prefix, pen);

        public static void WriteFont(IniFile fi, string Section, string Prefix, Font fnt) => fi.WriteFont(Section, Prefix, fnt);

        public static void ReadControl(IniFile fi, Control ctl, string Section, string Key, bool isLocation = true, bool isShow = true)
            => fi.ReadControl(ctl, Section, Key, isLocation, isShow);
    }
}
