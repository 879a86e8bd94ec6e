/*
 * A 3D point with display settings (style, size, outline and fill) that can be moved in X and Y,
 * drawn through a Graph2D viewer, and stored in or loaded from one section of an INI file. Each
 * move method leaves Z alone and raises OnChanged, with null sender and arguments, only when the
 * caller passes true and a handler is attached.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Drawing;

namespace EVRALIX.Common.Geometry
{
    public class Marker : Point3D
    {
        public int ID = 0;
        public PointStyle Style;
        public bool Visible = true;
        public float Size = 4;
        public Pen Outline = Pens.Black;
        public Brush FillStyle = Brushes.Yellow;
        public Color FillColor;
        public EventHandler OnChanged;
        public Marker(double x, double y, double z = 0.0) : base(x, y, z)
        {
        }
        /// <summary>
        /// With an int third argument this overload is chosen: new Marker(1, 2, 5) gets ID 5 and Z
        /// 0.
        /// </summary>
        public Marker(double x, double y, int id = 0) : base(x, y, 0)
        {
            ID = id;
        }

        public void Assign(double x, double y, bool updateFlag)
        {
            X = x;
            Y = y;
            if (updateFlag && OnChanged != null)
                OnChanged.Invoke(null, null);
        }

        /// <summary>
        /// Moves to the midpoint of a and b in X and Y: a = (0, 0) and b = (4, 2) give (2, 1).
        /// </summary>
        public void Assign(Marker a, Marker b, bool updateFlag)
        {
            X = 0.5 * (a.X + b.X);
            Y = 0.5 * (a.Y + b.Y);
            if (updateFlag && OnChanged != null)
                OnChanged.Invoke(null, null);
        }

        public void Offset(double dx, double dy, bool updateFlag)
        {
            X += dx;
            Y += dy;
            if (updateFlag && OnChanged != null)
                OnChanged.Invoke(null, null);
        }

        public void Draw(System.Drawing.Graphics g, Graph2D viewer)
        {
            viewer.DrawPoint(g, this, Outline, Brushes.White, Size, Style);
        }

        /// <summary>
        /// Writes the keys that ReadIniFile reads back; the IniFile is disposed when the using
        /// block ends.
        /// </summary>
        public void WriteIniFile(string fileName, string Section)
        {
            using (IniFile iniFile = new IniFile(fileName))
            {
                iniFile.WriteBoolean(Section, "Visible", Visible);
                iniFile.WriteInteger(Section, "Style", (int)Style);
                iniFile.WriteDouble(Section, "Size", Size);
                iniFile.WritePen(Section, "Outline", Outline);
                iniFile.WriteColor(Section, "FillColor", FillColor);
            }

        }
        public void ReadIniFile(string fileName, string Section)
        {
            using (IniFile iniFile = new IniFile(fileName))
            {
                // A missing key falls back to its default: Visible true, Style 0, Size 4.0, and
                // for FillColor the given colour string.
                Visible = iniFile.ReadBoolean(Section, "Visible", true);
                Style = (PointStyle)iniFile.ReadInteger(Section, "Style", 0);
                Size = (float)iniFile.ReadDouble(Section, "Size", 4.0);
                Outline = iniFile.ReadPen(Section, "Outline");
                FillColor = iniFile.ReadColor(Section, "FillColor", "ff000000");
            }

        }

    }
}
