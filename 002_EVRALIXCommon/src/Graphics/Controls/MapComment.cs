using System;
using System.Drawing;
using System.IO;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// A free text comment on the map, kept by <see cref="MapCommentHost"/>. Its position is the
    /// host's overlay geometry; Id is the host's number for it (0 until added).
    /// </summary>
    public class MapComment
    {
        public int Id;
        public string Title = "Noname";
        public string Text = "None";
        public Font Font = new Font(StringConstants.FontName, 10, FontStyle.Regular);
        public Color TextColor = Color.Black;
        public Color BgColor = Color.White;
        public bool FillBG = true;
        public bool Border = true;
        public bool Visible = true;

        public MapComment Clone()
        {
            var c = (MapComment)MemberwiseClone();
            c.Font = (Font)Font.Clone();
            return c;
        }

        public override string ToString()
        {
            return Title;
        }

        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine(prefix + ".Title={0}", Title);
            // Line breaks are written escaped so the text stays on one ini line.
            fo.WriteLine(prefix + ".Text={0}", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
            IniFile.WriteColor(fo, prefix + ".Textcolor={0}", TextColor);
            IniFile.WriteColor(fo, prefix + ".Bgcolor={0}", BgColor);
            IniFile.WriteFont(fo, prefix + ".Font", Font);
            fo.WriteLine(prefix + ".useBGTitle={0}", FillBG);
            fo.WriteLine(prefix + ".Border={0}", Border);
            fo.WriteLine(prefix + ".Visible={0}", Visible);
        }

        public static MapComment ReadIniFile(IniFile fi, string section, string prefix)
        {
            var c = new MapComment();
            c.Title = fi.ReadString(section, prefix + ".Title", prefix);
            c.Text = fi.ReadString(section, prefix + ".Text", "None").Replace("\\n", Environment.NewLine);
            c.TextColor = fi.ReadColor(section, prefix + ".Textcolor", "ff000000");
            c.BgColor = fi.ReadColor(section, prefix + ".Bgcolor", "ffffffff");
            c.Font = fi.ReadFont(section, prefix + ".Font");
            c.FillBG = fi.ReadBoolean(section, prefix + ".useBGTitle", true);
            c.Border = fi.ReadBoolean(section, prefix + ".Border", true);
            c.Visible = fi.ReadBoolean(section, prefix + ".Visible", true);
            return c;
        }
    }
}
