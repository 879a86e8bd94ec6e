/*
 * Builds an annular-sector mesh around Center. Its nodes lie on NX+1 rays spaced dA degrees apart
 * from A1, and on NY+1 radii that shrink geometrically from Aspect*R2 inward to about R1.
 * GenerateGrid fills the inherited X, Y and Code arrays, then places the nine Controls markers
 * that DrawControl draws and GetControlAt hit-tests. UpdateFromControls reads the centre, radii
 * and angles back from those markers and calls GenerateGrid again, so nodes and markers are always
 * rebuilt together.
 */
using System;
using System.Drawing;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using System.Collections.Generic;
using EVRALIX.Common.SystemHelpers;
namespace EVRALIX.Common.Griding
{
    // formal class to define structured grid
    public class PolarGrid : RegularGrid
    {
        public double Aspect = 1;
        public double A1; // from A1 and A2: in degree
        public double A2;
        public double dA;  // step angle in degree
        public double R1; // from R1 and R2
        public double R2;
        public override void GenerateGrid()
        {
            double RAD = Math.PI / 180;
            double radius, angle, cosine, sine;
            // Radii run from the outside in, so column j=0 is the outer arc and j=NY the inner
            // one.
            List<double> radii = ComputeRadii(dA, R1, R2, Aspect);
            NY = radii.Count - 1;
            // Adding 0.5 rounds to the nearest whole number of steps. For example, A1=0, A2=45,
            // dA=10 gives 4.5+0.5, so NX=5 and the last ray lies at 50 degrees, not at A2.
            NX = (int)((A2 - A1) / dA + 0.5);
            X = new double[NX + 1, NY + 1];
            Y = new double[NX + 1, NY + 1];
            Code = new byte[NX + 1, NY + 1];
            // R1 is overwritten with the innermost radius actually reached, which is at or below
            // the requested value.
            R1 = radii[NY];
            for (int i = 0; i <= NX; i++)
            {
                // Angles are compass-style: 0 points along +Y and positive values turn towards +X,
                // hence 90 minus the angle.
                angle = (90 - (A1 + i * dA)) * RAD;
                sine = Math.Sin(angle);
                cosine = Math.Cos(angle);
                for (int j = 0; j <= NY; j++)
                {
                    radius = radii[j];
                    X[i, j] = Center.X + radius * cosine;
                    Y[i, j] = Center.Y + radius * sine;
                    // The last row and column hold only closing nodes. So cells with i<NX and j<NY
                    // are DOMAIN, and the rest are OUTSIDE.
                    Code[i, j] = (byte)((i < NX && j < NY) ? Boundary.BOUNDCODE.DOMAIN : Boundary.BOUNDCODE.OUTSIDE);
                    Bounds.Check(X[i, j], Y[i, j], 0, i == 0 && j == 0);
                }
            }
            UpdateControlPoints();
            // Handles 2 and 6 sit on the middle ray at R1 and R2. Handle 6 uses R2, while the
            // outer arc lies at Aspect*R2.
            angle = (90 - 0.5 * (A1 + A2)) * RAD;
            sine = Math.Sin(angle);
            cosine = Math.Cos(angle);
            Controls[2] = new Marker(Center.X + R1 * cosine, Center.Y + R1 * sine, 2);
            Controls[6] = new Marker(Center.X + R2 * cosine, Center.Y + R2 * sine, 6);
            // Only the even handles 2, 4, 6 and 8 get MouseUpdateGrid; handle 0 was given
            // MouseMoveFocal in UpdateControlPoints.
            for (int i = 2; i < 9; i += 2)
            {
                Controls[i].OnChanged += new EventHandler(MouseUpdateGrid);
            }
            Ready = true;
        }
        /// <summary>
        /// Each radius is the previous one times (1-t)/(1+t), with t=tan(dA/2). For example, dA=10,
        /// R2=100, aspect=1, R1=50 gives a factor of about 0.839 and radii 100, 83.9, 70.4, 59.1,
        /// 49.6. The list ends at the first value not above R1. With dA at or below 0 the factor is
        /// at least 1, so the loop never ends while R exceeds R1.
        /// </summary>
        public static List<double> ComputeRadii(double dA, double R1, double R2, double aspect) // from dA, R1, and R2: in degree
        {
            const double RAD = Math.PI/180;
            double sA2 = Math.Tan(0.5 * dA * RAD);
            double aspectProg = (1 - sA2) / (1 + sA2); // aspect progression
            List<double> values = new List<double>();
            double R = aspect * R2;
            values.Add(R);
            while (R > R1)
            {
                R *= aspectProg;
                values.Add(R);
            }
            return values;
        }


        /// <summary>
        /// Shifts the nodes, Center and every marker except Controls[0] by the same amount. The
        /// node arrays are touched only when both counts are positive.
        /// </summary>
        public void Offset(double dX, double dY)
        {
            if (NX > 0 && NY > 0)
            {
                for (int i = 0; i <= NX; i++)
                {
                    for (int j = 0; j <= NY; j++)
                    {
                        X[i, j] += dX;
                        Y[i, j] += dY;
                    }
                }
            }
            Center.Offset(dX, dY);
            if (Controls != null)
            {
                // Starts at 1 because OffsetGrid takes the shift from Controls[0], which has
                // already moved to its new place.
                for (int i = 1; i < Controls.Length; i++)
                {
                    Controls[i].Offset(dX, dY);
                }
            }
        }
        public override Point3D GetControlAt(PointF point, Graph2D viewer, int tol = 4)
        {
            if (Controls == null) return null;
            // Only the focal marker and the even handles are hit-tested; the corner markers cannot
            // be picked.
            for (int i = 0; i < 9; i += 2)
            {
                if (Controls[i] != null && Controls[i].IsClose(point, viewer, tol)) return Controls[i];
            }
            return null;
        }

        public override void UpdateControlPoints()
        {
            Controls[0] = new Marker(Center.X, Center.Y, 0);
            Controls[0].OnChanged += new EventHandler(MouseMoveFocal);
            // Corners 1, 3, 5 and 7 come straight from the node arrays: index 0 is the A1 edge, NX
            // the last ray, j=0 outer and NY inner.
            Controls[1] = new Marker(X[0, 0], Y[0, 0], 1);
            Controls[3] = new Marker(X[NX, 0], Y[NX, 0], 3);
            // Controls[4] and Controls[8] are the midpoints of the first and last radial edges,
            // created with tags 8 and 4 respectively.
            Controls[4] = new Marker(0.5 * (X[0, NY] + X[0, 0]), 0.5 * (Y[0, NY] + Y[0, 0]), 8);
            Controls[5] = new Marker(X[NX, NY], Y[NX, NY], 5);
            Controls[7] = new Marker(X[0, NY], Y[0, NY], 7);
            Controls[8] = new Marker(0.5 * (X[NX, 0] + X[NX, NY]), 0.5 * (Y[NX, 0] + Y[NX, NY]), 4);
          
        }
        public override void UpdateFromControls()
        {
            if (Controls == null || Controls.Length < 9) return;
            Center = new Point3D(Controls[0].X, Controls[0].Y, 0);
            R1 = Controls[0].Distance(Controls[2]);
            R2 = Controls[0].Distance(Controls[6]);
            double angle1 = Geometry.Geometry.GetAngle(Controls[0], Controls[4]);
            // angle2 is then raised by whole turns until it is not below angle1, so the sweep can
            // cross 0. For example, 350 and 20 become A1=350, A2=380.
            double angle2 = Geometry.Geometry.GetAngle(Controls[0], Controls[8]);
            while (angle2 < angle1) angle2 += 360;
            if (angle2 > angle1)
            {
                A1 = angle1;
                A2 = angle2;
            }
            else
            {
                A1 = angle2;
                A2 = angle1;
            }
            // Regenerating also recreates every marker, so the handles snap to the rebuilt grid.
            GenerateGrid();
        }

        private void OffsetGrid(object sender, EventArgs e)
        {
            // Controls[0] has already moved, so its offset from the stored Center is the drag
            // distance.
            double dx = Controls[0].X - Center.X;
            double dy = Controls[0].Y - Center.Y;
            Offset(dx, dy);
        }

        public override void DrawControl(System.Drawing.Graphics g, Graph2D viewer, Pen pen = null)
        {
            // Nothing is drawn until GenerateGrid has set Ready and all nine markers exist.
            if (!Ready || Controls == null || Controls.Length < 9) return;
            if (pen == null) pen = Pens.Red;
            Font font = new Font(StringConstants.FontName, 10.0f);
            viewer.DrawLine(g, Controls[3], Controls[5], pen);
            viewer.DrawLine(g, Controls[7], Controls[1], pen);
            // The inner arc uses R1 as regenerated; the outer arc uses Aspect*R2 to match the
            // outermost node radius.
            viewer.DrawArc(g, Center, (float)R1, (float)A1, (float)A2, pen);
            viewer.DrawArc(g, Center, (float)(Aspect * R2), (float)A1, (float)A2, pen);
            viewer.DrawPoint(g, Controls[0], Pens.Black, Brushes.Red, 6, PointStyle.CrossCircle);
            for (int i = 2; i < 9; i += 2)
            {
                viewer.DrawPoint(g, Controls[i], Pens.Black, Brushes.Yellow, 4, PointStyle.Square);
                // Labels P1 to P4 come from i/2 for handles 2, 4, 6 and 8.
                viewer.DrawString(g, string.Format(" P{0}", i / 2), Controls[i], font);
            }
        }

        public PolarGrid()
            : base()
        {
        }
    }
}
