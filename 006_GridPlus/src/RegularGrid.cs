/*
 * Builds a rectangular, optionally rotated grid around a centre point. Cell sizes start at DX and
 * DY and grow by GrowthX and GrowthY per step away from the centre. Nine handles steer it: 0 is
 * the centre, odd slots 1, 3, 5, 7 are corners counter-clockwise from the lower-left, and even
 * slots 2, 4, 6, 8 are edge midpoints whose direction runs along their edge. GenerateGrid turns
 * the midpoint distances into interval counts, lays out the nodes, then snaps the handles to the
 * outer nodes through UpdateControlPoints. Resize and Rotate edit the handles and nodes directly.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace GridPlus
{
    public class RegularGrid : CurvilinearGrid
    {
        protected bool m_Ready;
        public ControlPoint[] Controls;
        public double DX = 100;
        public double DY = 100;
        public double Rotation;
        public double GrowthX;
        public double GrowthY;
        /// <summary>
        /// Center, LL and UR are kept outside Controls. Center is the pivot for Rotate and where
        /// UpdateControlPoints puts handle 0.
        /// </summary>
        public ControlPoint Center;
        public ControlPoint LL, UR;

        public CoordinateSystem _viewCoordSys;

        public RegularGrid()
        {
            m_type = LayerType.REGULAR_GRID;
            Center = new ControlPoint(this, 0);
            LL = new ControlPoint(this, 1);
            UR = new ControlPoint(this, 2);
            Controls = new ControlPoint[9];
            Controls[0] = new ControlPoint(this, 0)
            {
                Type = ControlType.Focal
            };
            // Odd slots get corner handles whose Changed event rebuilds the grid through
            // MouseRotateGrid. The even slot after each one is a resize midpoint.
            for (int n = 1; n < 9; n += 2)
            {
                Controls[n] = new ControlPoint(this, n)
                {
                    Type = ControlType.Rotation
                };
                Controls[n].Changed += new EventHandler(MouseRotateGrid);
                Controls[n + 1] = new ControlPoint(this, n + 1)
                {
                    Type = ControlType.Resize
                };
            }
        }
        public RegularGrid(Bounds bounds, CoordinateSystem gridCoordSys, CoordinateSystem viewCoordSys) : this()
        {
            SetCoordSys(gridCoordSys);
            _viewCoordSys = viewCoordSys;
            SetBounds(bounds, viewCoordSys);
        }
        /// <summary>
        /// Transforms the centre and two opposite corners of bounds into the grid's system and
        /// takes half the extents as W and H. The corners go at the centre ± (W, H), then the
        /// midpoints are derived and nodes generated. The Bounds field keeps the untransformed box.
        /// </summary>
        public virtual void SetBounds(Bounds bounds, CoordinateSystem coordSys)
        {
            Vector3 size = bounds.Size;
            double W = 0.5 * size.X;
            double H = 0.5 * size.Y;
            Point3D ctr = bounds.Center;
            double x, y;

            ICoordinateTransformation toGrid = Cartography.GetCoordTrans(coordSys, _coordSys);
            (x, y) = Cartography.Transform(toGrid, ctr.X, ctr.Y);
            ctr = new(x, y);
            // The half sizes are taken in the grid's system too (the bounds may be in degrees).
            var (x1, y1) = Cartography.Transform(toGrid, bounds.Min.X, bounds.Min.Y);
            var (x2, y2) = Cartography.Transform(toGrid, bounds.Max.X, bounds.Max.Y);
            W = 0.5 * Math.Abs(x2 - x1);
            H = 0.5 * Math.Abs(y2 - y1);
            Center.Assign(ctr, true);
            Controls[0].Assign(Center, true);

            Bounds.Assign(bounds);

            Controls[1].SetPosition(ctr.X - W, ctr.Y - H);
            Controls[3].SetPosition(ctr.X + W, ctr.Y - H);
            Controls[5].SetPosition(ctr.X + W, ctr.Y + H);
            Controls[7].SetPosition(ctr.X - W, ctr.Y + H);

            // Midpoint 2 lies between corners 1 and 3 (bottom), 4 between 3 and 5 (right), 6
            // between 5 and 7 (top), and 8 between 7 and 1 (left).
            SetControlPoint(2, Controls[1], Controls[3]);
            SetControlPoint(4, Controls[3], Controls[5]);
            SetControlPoint(6, Controls[5], Controls[7]);
            SetControlPoint(8, Controls[7], Controls[1]);
            GenerateGrid(coordSys);
        }

        public override void Draw(Viewer viewer)
        {
            if (!IsVisible) return;
            base.Draw(viewer);

            GL.Color3(Color.Red);
            GL.Begin(PrimitiveType.LineLoop);
            // Connects handles 1 to 8 in slot order, alternating corner and midpoint, so the loop
            // traces the frame.
            for (int n = 1; n < 9; n++)
                viewer.Vertex(Controls[n].X, Controls[n].Y, 0, _toViewer);
            GL.End();

            double sizeInWorld = viewer.Distance(4, _fromViewer); //4 pixels on screen
            GL.Color3(Color.Red);
            foreach (ControlPoint pt in Controls)
                pt.Draw(viewer, _toViewer, sizeInWorld);
        }
        public override object GetObjectAt(Point3D point, float tolerance)
        {
            foreach (ControlPoint pt in Controls)
            {
                if (Math.Abs(point.X - pt.X) <= tolerance && Math.Abs(point.Y - pt.Y) <= tolerance) return pt;
            }
            return base.GetObjectAt(point, tolerance);
        }
        /// <summary>
        /// Counts steps of geometrically growing length until their sum comes within half the next
        /// step of distance, which rounds to the nearest count. E.g. distance 450, size 100, growth
        /// 0 stops at a sum of 400 after 4 steps, while 460 gives 5. The sign of distance is
        /// ignored, and zero gives 0.
        /// </summary>
        private int GetNumberOfIntervals(double distance, double size, double growth)
        {
            if (distance < 0) distance = -distance;
            int n = 0;
            double len = 0;
            while (len < distance - 0.5 * size)
            {
                len += size;
                size *= 1 + growth;
                n++;
            }
            return n;
        }
        public virtual void GenerateGrid(CoordinateSystem coordSys)
        {
            double[] x = new double[5]; double[] y = new double[5];
            double D2R = Math.PI / 180;
            double angle = Rotation * D2R;
            double sinA = Math.Sin(angle);
            double cosA = Math.Cos(angle);
            double x0 = Controls[0].X;
            double y0 = Controls[0].Y;

            for (int n = 0; n < 5; n++)
            {
                double dx = Controls[2 * n].X;
                double dy = Controls[2 * n].Y;
                double X = dx;
                double Y = dy;
                // The negated sine undoes Rotation. Slot 0 is the centre itself, so x[0] and y[0]
                // are 0; x[1] to x[4] come from midpoints 2, 4, 6 and 8.
                Geometry.Rotate(cosA, -sinA, X - x0, Y - y0, ref x[n], ref y[n]);
            }

            // Left uses midpoint 8, right midpoint 4, down midpoint 2 and up midpoint 6.
            int NX1 = GetNumberOfIntervals(x[0] - x[4], DX, GrowthX);
            int NX2 = GetNumberOfIntervals(x[2] - x[0], DX, GrowthX);
            int NY1 = GetNumberOfIntervals(y[0] - y[1], DY, GrowthY);
            int NY2 = GetNumberOfIntervals(y[3] - y[0], DY, GrowthY);

            GenerateGrid(NX1, NX2, NY1, NY2, coordSys);
        }
        /// <summary>
        /// m1 and m2 are the column counts left and right of the centre; n1 and n2 are the row
        /// counts below and above it. Nodes are first placed in a local frame with the centre at
        /// the origin, then rotated by Rotation and shifted to handle 0.
        /// </summary>
        public void GenerateGrid(int m1, int m2, int n1, int n2, CoordinateSystem coordSys)
        {
            double dx0 = 0, dy0 = 0, dx, dy, x0, y0;
            double D2R = Math.PI / 180;
            double angle = Rotation * D2R;
            double sinA = Math.Sin(angle);
            double cosA = Math.Cos(angle);
            x0 = Controls[0].X;
            y0 = Controls[0].Y;


            SetGridSize(m1 + m2 + 1, n1 + n2 + 1, false);

            dx = 0;
            double L1 = DX;
            // Column m1 is the centre line at x = 0, and columns to its left step outward with
            // growing spacing. E.g. DX = 100, GrowthX = 0.5, m1 = 2 puts column 1 at −100 and
            // column 0 at −250.
            for (int n = 0; n < m_NY; n++) m_nodes[m1, n].X = dx;
            for (int i = 1; i < m1 + 1; i++)
            {
                int I = m1 - i;
                dx -= L1; L1 *= 1 + GrowthX;
                for (int m = 0; m < m_NY; m++) m_nodes[I, m].X = dx;
            }

            L1 = DX; dx = 0;
            for (int i = 1; i < m2 + 1; i++)
            {
                int I = m1 + i;
                dx += L1; L1 *= (1 + GrowthX);
                for (int m = 0; m < m_NY; m++) m_nodes[I, m].X = dx;
            }

            // Rows follow the same pattern: row n1 is y = 0, lower indices go negative and higher
            // ones positive.
            dy = 0;
            for (int n = 0; n < m_NX; n++) m_nodes[n, n1].Y = dy;
            L1 = DY;
            for (int i = 1; i < n1 + 1; i++)
            {
                int J = n1 - i;
                dy -= L1; L1 *= 1 + GrowthY;
                for (int n = 0; n < m_NX; n++) m_nodes[n, J].Y = dy;
            }

            L1 = DY; dy = 0;
            for (int j = 1; j < n2 + 1; j++)
            {
                int J = n1 + j;
                dy += L1; L1 *= 1 + GrowthY;
                for (int n = 0; n < m_NX; n++) m_nodes[n, J].Y = dy;
            }

            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    Geometry.Rotate(cosA, sinA, m_nodes[i, j].X, m_nodes[i, j].Y, ref dx0, ref dy0);
                    m_nodes[i, j].X = dx0 + x0;
                    m_nodes[i, j].Y = dy0 + y0;
                    m_nodes[i, j].Flag = 1;
                    // Nodes in the last column or row start no cell and are marked Empty.
                    m_nodes[i, j].Code = (byte)(i < m_NX - 1 && j < m_NY - 1 ? HasProperties.Property2D : HasProperties.Empty);
                    Bounds.Check(m_nodes[i, j].X, m_nodes[i, j].Y, m_nodes[i, j].Z, i == 0 && j == 0);
                }
            }
            // m_Ready must be set first, since UpdateControlPoints returns early without it.
            m_Ready = true;
            UpdateControlPoints();
        }
        /// <summary>
        /// Puts handle idx midway between two corners with the unit direction from n1 to n2, so its
        /// LineCoeffs line is the edge itself. If the corners coincide, d is 0 and the direction
        /// becomes NaN.
        /// </summary>
        private void SetControlPoint(int idx, ControlPoint n1, ControlPoint n2)
        {
            double dx = n2.X - n1.X;
            double dy = n2.Y - n1.Y;
            double d = Math.Sqrt(dx * dx + dy * dy);
            Controls[idx].SetPosition(0.5 * (n1.X + n2.X), 0.5 * (n1.Y + n2.Y));
            Controls[idx].SetRotation(dx / d, dy / d);
        }
        /// <summary>
        /// Snaps the corners to the outer nodes: 1 to node [0,0], 3 to the last column of row 0, 5
        /// to the last column and row, and 7 to column 0 of the last row. The frame then covers
        /// whole cells, and the midpoints are rebuilt from the new corners.
        /// </summary>
        public virtual void UpdateControlPoints()
        {
            if (!m_Ready) return;
            int n1 = m_NX - 1;
            int m1 = m_NY - 1;
            GridNode nw = m_nodes[0, 0];
            GridNode ne = m_nodes[n1, 0];
            GridNode se = m_nodes[n1, m1];
            GridNode sw = m_nodes[0, m1];
            Controls[0].SetPosition(Center.X, Center.Y);
            Controls[1].SetPosition(nw.X, nw.Y);
            Controls[3].SetPosition(ne.X, ne.Y);
            Controls[5].SetPosition(se.X, se.Y);
            Controls[7].SetPosition(sw.X, sw.Y);
            SetControlPoint(2, Controls[1], Controls[3]);
            SetControlPoint(4, Controls[3], Controls[5]);
            SetControlPoint(6, Controls[5], Controls[7]);
            SetControlPoint(8, Controls[7], Controls[1]);
        }
        /// <summary>
        /// Fits a bound at angle Rotation around the four midpoints, stores two of its vertices in
        /// LL and UR, then regenerates from the handles.
        /// </summary>
        public virtual void UpdateFromControls(CoordinateSystem coordSys)
        {
            if (Controls == null || Controls.Length < 9) return;

            var plines = new List<Polyline3D>();
            var pline = new Polyline3D();
            for (int n = 2; n < 9; n += 2) pline.Add(Controls[n].X, Controls[n].Y, 0);
            plines.Add(pline);
            var verts = Geometry.ComputeRotatedBound(plines, Rotation);
            if (verts != null)
            {
                LL.SetCoordinates(verts[0].X, verts[0].Y, 0);
                UR.SetCoordinates(verts[2].X, verts[2].Y, 0);
            }
            GenerateGrid(coordSys);
        }
        public override void Offset(double dx, double dy)
        {
            foreach (ControlPoint pt in Controls) pt.Offset(dx, dy);
            Center.Offset(dx, dy);
            base.Offset(dx, dy);
        }

        /// <summary>
        /// Rebuilds each corner as the intersection of the edge lines through its two neighbouring
        /// midpoints, so dragging a midpoint moves its whole edge. When two lines are parallel, the
        /// corner stays in place. Nodes are regenerated only if createNodes is set.
        /// </summary>
        public override void Resize(bool createNodes, CoordinateSystem coordSys)
        {
            double x, y;
            double[] line1 = Controls[2].LineCoeffs();
            double[] line2 = Controls[4].LineCoeffs();
            double[] line3 = Controls[6].LineCoeffs();
            double[] line4 = Controls[8].LineCoeffs();
            if (LineIntersect(line4, line1, out x, out y)) Controls[1].SetCoordinates(x, y, 0);
            if (LineIntersect(line1, line2, out x, out y)) Controls[3].SetCoordinates(x, y, 0);
            if (LineIntersect(line2, line3, out x, out y)) Controls[5].SetCoordinates(x, y, 0);
            if (LineIntersect(line3, line4, out x, out y)) Controls[7].SetCoordinates(x, y, 0);
            if (createNodes) GenerateGrid(coordSys);
            ReDraw();
        }
        /// <summary>
        /// Turns the nodes and corners about Center by the angle between the rays from Center to
        /// pt1 and to pt2. Each point is rotated back by the first ray's angle and forward by the
        /// second's. Both points must differ from Center, because the code divides by their
        /// distances.
        /// </summary>
        public override void Rotate(Point3D pt1, Point3D pt2, bool createNodes)
        {
            // Rotate the grid approximately based on the first and last
           double x, y, dx, dy, cosA, sinA, cosAP, sinAP, dxP, dyP, AP;
            double x0 = Center.X;
            double y0 = Center.Y;

            double deltax1 = pt1.X - x0; double deltay1 = pt1.Y - y0;
            double d1 = Math.Sqrt(deltax1 * deltax1 + deltay1 * deltay1);
            cosA = deltax1 / d1; sinA = deltay1 / d1;

            double deltax2 = pt2.X - x0; double deltay2 = pt2.Y - y0;
            double d2 = Math.Sqrt(deltax2 * deltax2 + deltay2 * deltay2);
            cosAP = deltax2 / d2; sinAP = deltay2 / d2;
            AP = Math.Atan2(sinAP, cosAP);

            int icol = -1;
            int jrow = -1;
            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    dx = m_nodes[i, j].X - x0;
                    dy = m_nodes[i, j].Y - y0;
                    x = cosA * dx + sinA * dy;
                    y = -sinA * dx + cosA * dy;
                    dxP = cosAP * x - sinAP * y;
                    dyP = sinAP * x + cosAP * y;
                    m_nodes[i, j].X = dxP + x0;
                    m_nodes[i, j].Y = dyP + y0;
                    // Records the first node that has a valid neighbour in the previous column;
                    // that pair later gives the actual column direction.
                    if (icol < 1 && i > 0 && m_nodes[i - 1, j].IsValid) { icol = i; jrow = j; }
                }
            }
            for (int n = 1; n < 9; n += 2)
            {
                dx = Controls[n].X - x0;
                dy = Controls[n].Y - y0;
                x = cosA * dx + sinA * dy;
                y = -sinA * dx + cosA * dy;
                dxP = cosAP * x - sinAP * y;
                dyP = sinAP * x + cosAP * y;
                Controls[n].X = dxP + x0;
                Controls[n].Y = dyP + y0;
            }
            SetControlPoint(2, Controls[1], Controls[3]);
            SetControlPoint(4, Controls[3], Controls[5]);
            SetControlPoint(6, Controls[5], Controls[7]);
            SetControlPoint(8, Controls[7], Controls[1]);
            // Use rotated points:
            if (createNodes && icol > 0)
            {
                // Rotation, in degrees, becomes the direction from the left neighbour to the
                // recorded node.
                dx = m_nodes[icol, jrow].X - m_nodes[icol - 1, jrow].X;
                dy = m_nodes[icol, jrow].Y - m_nodes[icol - 1, jrow].Y;
                d2 = Math.Sqrt(dx * dx + dy * dy);
                cosAP = dx / d2; sinAP = dy / d2;
                AP = Math.Atan2(sinAP, cosAP);
                Rotation = AP * 180 / Math.PI;
            }
            ReDraw();
        }

        protected void MouseMoveFocal(object sender, EventArgs e) {}
        protected void MouseUpdateGrid(object sender, EventArgs e) {}
        protected void MouseRotateGrid(object sender, EventArgs e)
        {
            UpdateFromControls(_viewCoordSys);
        }
        /// <summary>
        /// Solves a·x + b·y + c = 0 and d·x + e·y + f = 0 by Cramer's rule, returning false with
        /// (0, 0) when the determinant is within 1e-12 of zero. E.g. x = 1 as (1, 0, −1) and y = 2
        /// as (0, 1, −2) give den = 1, x = 1, y = 2.
        /// </summary>
        protected bool LineIntersect(double[] line1, double[] line2, out double x, out double y)
        {
            double a, b, c, d, e, f, den;
            a = line1[0]; b = line1[1]; c = line1[2]; d = line2[0]; e = line2[1]; f = line2[2];
            den = a * e - d * b;
            x = 0; y = 0;
            if (Math.Abs(den) > 1e-12)
            {
                x =  (b * f - e * c) / den;
                y = -(a * f - d * c) / den;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Layout: handle count, five doubles per handle, then the base data. LoadData reads the
        /// same order into the nine handles created by the constructor.
        /// </summary>
        public override void SaveData(BinaryWriter writer, bool saveSetting)
        {
            int n = Controls.Length;
            writer.Write(n);
            foreach (ControlPoint pt in Controls) pt.Save(writer);
            base.SaveData(writer, saveSetting);
        }

        public override void LoadData(BinaryReader reader, bool loadSetting)
        {
            int n = reader.ReadInt32();
            foreach (ControlPoint pt in Controls) pt.Load(reader);
            base.LoadData(reader, loadSetting);
        }

        /// <summary>
        /// Counts as cells the non-null nodes whose Code lies strictly between Empty and Property9.
        /// </summary>
        public override string GetInfo()
        {
            var icells = m_nodes.Cast<GridNode>().Where(n => n is not null && n.Code > HasProperties.Empty && n.Code < HasProperties.Property9);
            return $"Regular Grid:\nNumber of cells: {icells.Count()}\nDimensions: {m_NX} × {m_NY}";
        }
    }
}
