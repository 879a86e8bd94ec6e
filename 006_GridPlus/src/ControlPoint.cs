/*
 * Holds one draggable grid handle: a position inherited from Point3D plus a direction stored as a
 * cosine/sine pair. The direction feeds LineCoeffs, which turns the handle into a line through its
 * position, and the tick that Draw shows for Resize handles. Save and Load write and read the same
 * five doubles in a fixed order.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.IO;

namespace GridPlus
{
    public class ControlPoint : Point3D
    {
        public CurvilinearGrid Grid;
        public int ID;
        public ControlType Type = ControlType.Resize;
        public bool Visible = true;
        /// <summary>
        /// Direction of the handle as a cosine/sine pair. The defaults (cos 1, sin 0) point along
        /// +X until SetRotation is called. Nothing here normalises the pair, so callers pass a unit
        /// vector.
        /// </summary>
        protected double m_sinA;
        protected double m_cosA = 1;

        public ControlPoint(CurvilinearGrid grid, int id)
        {
            Grid = grid; ID = id;
        }
        public void Offset(double dx, double dy)
        {
            X += dx; Y += dy;
        }
        public void SetPosition(double x, double y)
        {
            X = x;
            Y = y;
        }
        public void SetRotation(double cosA, double sinA)
        {
            m_sinA = sinA;
            m_cosA = cosA;
        }

        /// <summary>
        /// Returns a, b, c of the line a·x + b·y + c = 0 that passes through (X, Y) and runs along
        /// (cos, sin). E.g. cos 1, sin 0 at (5, 2) gives 0·x − y + 2 = 0, the line y = 2.
        /// </summary>
        public double[] LineCoeffs()
        {
            double[] line = new double[3];
            line[0] = m_sinA;
            line[1] = -m_cosA;
            line[2] = -(X * m_sinA - Y * m_cosA);
            return line;
        }
        /// <summary>
        /// Load reads the fields in exactly this order, so the two methods must change together.
        /// </summary>
        public void Save(BinaryWriter writer)
        {
            writer.Write(X);
            writer.Write(Y);
            writer.Write(Z);
            writer.Write(m_sinA);
            writer.Write(m_cosA);
        }
        public void Load(BinaryReader reader)
        {
            X = reader.ReadDouble();
            Y = reader.ReadDouble();
            Z = reader.ReadDouble();
            m_sinA = reader.ReadDouble();
            m_cosA = reader.ReadDouble();
        }
        /// <summary>
        /// Draws an eight-sided outline of radius size around the point. Focal handles add a cross
        /// with arms of 2·size, Resize handles add a tick, and any other type draws only the
        /// outline.
        /// </summary>
        public void Draw(Viewer viewer, ICoordinateTransformation trans, double size)
        {
            GL.Begin(PrimitiveType.LineLoop);
            for (int n = 0; n < 8; n++)
            {
                double angle = n * Math.PI / 4;
                viewer.Vertex(X + size * Math.Cos(angle), Y + size * Math.Sin(angle), 0, trans);
            }
            GL.End();

            GL.Begin(PrimitiveType.Lines);
            switch (Type)
            {
                case ControlType.Focal:
                    viewer.Vertex(X - 2 * size, Y, 0, trans);
                    viewer.Vertex(X + 2 * size, Y, 0, trans);
                    viewer.Vertex(X, Y - 2 * size, 0, trans);
                    viewer.Vertex(X, Y + 2 * size, 0, trans);
                    break;
                case ControlType.Resize:
                    // Offsetting by (−sin, cos) turns the tick 90° from the stored direction. With
                    // cos 1, sin 0 the tick is vertical, with a half-length of 3·size.
                    double dx = 3 * size * m_sinA;
                    double dy = 3 * size * m_cosA;
                    viewer.Vertex(X - dx, Y + dy, 0, trans);
                    viewer.Vertex(X + dx, Y - dy, 0, trans);
                    break;
            }
            GL.End();
        }
    }
}
