/*
 * Extends Point3D with a caption, visibility switches for the whole item, its text and its marker,
 * plus a symbol and a label style. None of these fields carry logic of their own.
 */
using System;

namespace EVRALIX.Common.Geometry
{
    public class Annotation : Point3D
    {
        /// <summary>
        /// Data reads and writes the inherited m_object field, the same storage behind Point3D.Tag,
        /// so setting one replaces the other.
        /// </summary>
        public object Data
        {
            get { return m_object; }
            set { m_object = value; }
        }
        public string Text;
        public bool IsVisible = true;
        public bool IsTextVisible = true;
        public bool IsMarkerVisible = true;
        private SymbolObject m_symbol;
        public SymbolObject Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value; }
        }
        private Graphics.LabelStyle m_label;
        public Graphics.LabelStyle LabelFormat
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public Annotation()
        {
        }
        public Annotation(double x, double y, double z) : base(x,y,z)
        {
        }

        public override string ToString()
        {
            return String.Format("Annotation({0:F2},{1:F2},{2:F2}):{3}", X, Y, Z, Text);
        }
    }
}
