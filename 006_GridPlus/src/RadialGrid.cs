/*
 * Builds a polar sector grid around a focal point. Nodes lie on rays from bearing A1 to A2 in
 * steps of dA, and on radii that shrink geometrically from R2 down to R1. Five handles steer it:
 * handle 0 is the centre, 1 and 3 sit on the middle ray at R1 and R2, and 4 and 2 sit at
 * mid-radius on the A1 and A2 rays. Handles are kept in the viewer's coordinate system and nodes
 * in the grid's own, so GenerateGrid, UpdateControlPoints and Resize convert between the two.
 * Resize reads moved handles back into the parameters and regenerates the grid.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GridPlus
{
    public class RadialGrid : CurvilinearGrid
    {
        protected bool m_Ready;
        public ControlPoint[] Controls;

        public CoordinateSystem _viewCoordSys;
        /// <summary>
        /// Bearings in degrees, measured from +Y toward +X (see the 90 − angle conversions). R1 and
        /// R2 are the inner and outer radii in grid units.
        /// </summary>
        public double A1 = 90;
        public double A2 = 180;
        public double dA = 3;
        public double R1 = 1000;
        public double R2 = 5000;

        public RadialGrid()
        {
            m_type = LayerType.RADIAL_GRID;
            // The other methods rely on slot order: slot 0 is the focal centre and slots 1–4 are
            // the handles placed by UpdateControlPoints.
            Controls = new ControlPoint[5];
            Controls[0] = new ControlPoint(this, 0)
            {
                Type = ControlType.Focal
            };
            for (int n = 1; n < 5; n++)
            {
                Controls[n] = new ControlPoint(this, n)
                {
                    Type = ControlType.Resize
                };
            }
        }
        public RadialGrid(double x0, double y0, CoordinateSystem gridCoordSys, CoordinateSystem viewCoordSys) : this()
        {
            SetCoordSys(gridCoordSys);
            _viewCoordSys = viewCoordSys;
            Controls[0].SetPosition(x0, y0);
        }

        /// <summary>
        /// Clamps the parameters locally: dA defaults to 3 when not positive, R1 is at least 0.01,
        /// and R2 is at most 1e6 and above R1. A2 is raised by whole turns until it exceeds A1, so
        /// A1 = 300, A2 = 30 becomes A2 = 390. The fields themselves are not changed.
        /// </summary>
        public void GenerateGrid(double R1, double R2, double A1, double A2, double dA, double Aspect, CoordinateSystem coordSys)
        {
            double dx, dy, cosA, sinA;
            double D2R = Math.PI / 180;
            double x0 = Controls[0].X;
            double y0 = Controls[0].Y;

            #region Guard Clauses
            if (dA <= 0) dA = 3;
            if (R1 < 0.01) R1 = 0.01;
            if (R2 > 1e6) R2 = 1e6;
            if (R2 <= R1) R2 = R1 + 0.01;
            while (A2 <= A1) A2 += 360;
            #endregion

            List<double> radius = ComputeRadii(dA, R1, R2, Aspect);
            // NX counts radial intervals and NY angular ones, rounded to nearest. E.g. A1 = 90, A2
            // = 180, dA = 3 gives NY = 30, which is 31 rays.
            int NX = radius.Count - 1;
            int NY = (int)((A2 - A1) / dA + 0.5);
            SetGridSize(NY + 1, NX + 1, false);
            R1 = radius[NX];

            ICoordinateTransformation toGrid = Cartography.GetCoordTrans(coordSys, _coordSys);
            ICoordinateTransformation toViewer = Cartography.GetCoordTrans(_coordSys, coordSys);

            // The centre handle is in viewer coordinates. It is moved into the grid's system only
            // when its coordinates are valid there; otherwise it is used as is.
            if (Cartography.IsCoordinatesValid(Controls[0].X, Controls[0].Y, CoordSys))
            {
                (x0, y0) = Cartography.Transform(toGrid, Controls[0].X, Controls[0].Y);
            }

            for (int j = 0; j <= NY; j++)
            {
                // Converts a bearing to a math angle: bearing 0 points along +Y and bearing 90
                // along +X.
                double a = (90 - (A1 + j * dA)) * D2R;
                sinA = Math.Sin(a); cosA = Math.Cos(a);
                for (int i = 0; i <= NX; i++)
                {
                    // Row j follows the rays and column i the radii. radius[0] is the outermost
                    // radius, so column 0 is the outer arc.
                    GridNode node = m_nodes[j, i];
                    double R = radius[i];
                    dx = x0 + R * cosA;
                    dy = y0 + R * sinA;
                    double x = dx; double y = dy;
                    node.X = x;
                    node.Y = y;
                    node.Flag = 1;
                    // Nodes on the last ray or on the innermost radius start no cell, so they are
                    // marked Empty.
                    node.Code = (byte)(j < NY && i < NX ? HasProperties.Property2D : HasProperties.Empty);
                    Bounds.Check(node.X, node.Y, node.Z, i == 0 && j == 0);
                }
            }

            UpdateControlPoints(x0, y0, toViewer);
            m_Ready = true;
        }
        /// <summary>
        /// Uses the fields A1, A2, R1 and R2, not GenerateGrid's clamped copies. Handles 1 and 3
        /// get a direction tangent to the arc; handles 4 and 2 get a direction along their ray.
        /// E.g. A1 = 90, A2 = 180 gives a bisector bearing of 135, which is math angle −45°, so
        /// handles 1 and 3 lie south-east of the centre.
        /// </summary>
        public virtual void UpdateControlPoints(double x0, double y0, ICoordinateTransformation toViewer)
        {
            double x, y;
            double D2R = Math.PI / 180;
            double R, cosA, sinA, angle;
            while (A2 <= A1) A2 += 360;
            angle = (90 - 0.5 * (A1 + A2)) * D2R;
            sinA = Math.Sin(angle);
            cosA = Math.Cos(angle);
            (x, y) = Cartography.Transform(toViewer, x0 + R1 * cosA, y0 + R1 * sinA);
            Controls[1].SetPosition(x, y);
            Controls[1].SetRotation(-sinA, cosA);

            (x, y) = Cartography.Transform(toViewer, x0 + R2 * cosA, y0 + R2 * sinA);
            Controls[3].SetPosition(x, y);
            Controls[3].SetRotation(-sinA, cosA);

            R = 0.5 * (R1 + R2);
            angle = (90 - A1) * D2R;
            sinA = Math.Sin(angle);
            cosA = Math.Cos(angle);
            (x, y) = Cartography.Transform(toViewer, x0 + R * cosA, y0 + R * sinA);
            Controls[4].SetPosition(x, y);
            Controls[4].SetRotation(cosA, sinA);

            angle = (90 - A2) * D2R;
            sinA = Math.Sin(angle);
            cosA = Math.Cos(angle);
            (x, y) = Cartography.Transform(toViewer, x0 + R * cosA, y0 + R * sinA);
            Controls[2].SetPosition(x, y);
            Controls[2].SetRotation(cosA, sinA);
        }
        /// <summary>
        /// Starts at aspect·R2 and multiplies by cof = (1 − tan(dA/2)) / (1 + tan(dA/2)) until a
        /// radius is at or below R1; that last radius is kept. The step R·(1 − cof) is close to
        /// R·dA in radians, the arc between rays, so cells stay near square. E.g. dA = 3 gives cof
        /// ≈ 0.949; with R2 = 5000, R1 = 1000 and aspect 1 this takes 31 steps and yields 32 radii.
        /// If aspect·R2 ≤ R1, the list holds a single radius.
        /// </summary>
        public static List<double> ComputeRadii(double dA, double R1, double R2, double aspect)
        {
            List<double> radius = new();
            double D2R = Math.PI / 180;
            double Z = Math.Tan(0.5 * dA * D2R);
            double cof = (1 - Z) / (1 + Z);

            double R0 = aspect * R2;
            radius.Add(R0);
            while (R0 > R1)
            {
                R0 *= cof;
                radius.Add(R0);
            }
            
            return radius;
        }

        public override void Offset(double dx, double dy)
        {
            foreach (ControlPoint pt in Controls) pt.Offset(dx, dy);
            base.Offset(dx, dy);
        }
        /// <summary>
        /// Converts all five handles to grid coordinates. R1 and R2 become the distances from the
        /// centre to handles 1 and 3, and A1 and A2 become 90 minus the angles of handles 4 and 2
        /// around the centre. dA is kept and the aspect is 1, so the outer radius equals R2.
        /// </summary>
        public override void Resize(bool createNodes, CoordinateSystem coordSys)
        {
            double x, y;
            ICoordinateTransformation toGrid = Cartography.GetCoordTrans(coordSys, _coordSys);
            Point3D[] pts = new Point3D[5];

            for (int n = 0; n < 5; n++)
            {
                (x, y) = Cartography.Transform(toGrid, Controls[n].X, Controls[n].Y);
                pts[n] = new Point3D(x, y, 0);
            }

            R1 = pts[1].Distance(pts[0]);
            R2 = pts[3].Distance(pts[0]);
            A1 = 90 - pts[4].Angle(pts[0]);
            A2 = 90 - pts[2].Angle(pts[0]);

            GenerateGrid(R1, R2, A1, A2, dA, 1, coordSys);
            ReDraw();
        }
        /// <summary>
        /// The hit test is a square of half-width tolerance. Handles are checked before the grid,
        /// and the first match in array order wins.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            foreach (ControlPoint pt in Controls)
            {
                if (Math.Abs(point.X - pt.X) <= tolerance && Math.Abs(point.Y - pt.Y) <= tolerance) return pt;
            }
            return base.GetObjectAt(point, tolerance);
        }
        public override void Draw(Viewer viewer)
        {
            if (!IsVisible) return;
            base.Draw(viewer);

            GL.Color3(Color.Red);
            GL.Begin(PrimitiveType.LineLoop);

            // Walks the four edges of the node array in turn so the LineLoop traces the outline;
            // null nodes are skipped.
            for (int i = 0; i < m_NX; i++)
            {
                GridNode node = m_nodes[i, 0];
                if (node != null) node.Draw(viewer, _toViewer);
            }
            for (int j = 0; j < m_NY; j++)
            {
                GridNode node = m_nodes[m_NX - 1, j];
                if (node != null) node.Draw(viewer, _toViewer);
            }

            for (int i = m_NX - 1; i >= 0; i--)
            {
                GridNode node = m_nodes[i, m_NY - 1];
                if (node != null) node.Draw(viewer, _toViewer);
            }
            for (int j = m_NY - 1; j >= 0; j--)
            {
                GridNode node = m_nodes[0, j];
                if (node != null) node.Draw(viewer, _toViewer);
            }

            GL.End();

            double sizeInWorld = viewer.Distance(4, _fromViewer); //4 pixels on screen

            GL.Color3(Color.Red);
            foreach (ControlPoint pt in Controls)
                pt.Draw(viewer, _toViewer, sizeInWorld);
        }

        /// <summary>
        /// Layout: ready flag, A1, A2, dA, R1, R2, handle count, five doubles per handle, then the
        /// base data. LoadData must read the same order.
        /// </summary>
        public override void SaveData(BinaryWriter writer, bool saveSetting)
        {
            writer.Write(m_Ready);
            writer.Write(A1);
            writer.Write(A2);
            writer.Write(dA);
            writer.Write(R1);
            writer.Write(R2);
            int n = Controls.Length;
            writer.Write(n);
            for (int i = 0; i < n; i++)
            {
                ControlPoint pt = Controls[i];
                pt.Save(writer);
            }
            base.SaveData(writer, saveSetting);
        }

        public override void LoadData(BinaryReader reader, bool loadSetting)
        {
            m_Ready = reader.ReadBoolean();
            A1 = reader.ReadDouble();
            A2 = reader.ReadDouble();
            dA = reader.ReadDouble();
            R1 = reader.ReadDouble();
            R2 = reader.ReadDouble();
            // The count is read to keep the stream aligned, but the handles filled are the five
            // made by the constructor.
            int n = reader.ReadInt32();
            foreach (ControlPoint pt in Controls) pt.Load(reader);
            base.LoadData(reader, loadSetting);
        }
    }
}
