/*
 * Event handlers for the grid-generation form's expanding (rotated rectangular) grid, its polar
 * grid and its right-click menu on the drawing panel. Most handlers read their inputs from text
 * boxes with TryParse, so text that does not parse counts as zero. Each handler derives one
 * missing quantity (a corner, a cell size, a growth factor, a cell count, an angle or a ring
 * count) through the Geometry and RectangularGrid helpers and writes it back formatted. Marker
 * callbacks from the drawn grid run the other way: a dragged control point updates the boxes and
 * regenerates the grid. ShowContextMenu stores the click position in m_pos, and
 * ContextMenuItemClick later turns it into world coordinates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using EVRALIX.Common.Geometry;  // Geometry functions
using EVRALIX.Common.Griding;   // Grids
using EVRALIX.Common.ViewLayers;    // Layers

namespace EVRALIX
{
    public partial class frm_GridGeneration : Form
    {
        #region '=== Expanding Grid ==='
        /// <summary>
        /// Fits the rotated bounding rectangle around all polygons at the angle in txtERA and seeds
        /// the nine control markers of m_grd_ext from it. pts[0] and pts[2] are used as opposite
        /// corners, lower-left and upper-right. Nothing changes when no bound is returned.
        /// </summary>
        private void btnCalEPtLL_Click(object sender, EventArgs e)
        {
            double sumX = 0;
            double sumY = 0;
            double dAngle = 0;
            double.TryParse(txtERA.Text, out dAngle);

            Point3D mid;
            Point3D[] pts = Geometry.ComputeRotatedBound(m_polygons.Objects, dAngle);
            if (pts != null)
            {
                txtEX1.Text = FormatCoordinate(pts[0].X);
                txtEY1.Text = FormatCoordinate(pts[0].Y);
                txtEX2.Text = FormatCoordinate(pts[2].X);
                txtEY2.Text = FormatCoordinate(pts[2].Y);

                // Marker layout: corner i goes to index 2i+1 and the midpoint of the edge from
                // corner i to corner i+1 goes to 2i+2. The % 4 wraps the last edge, so for i = 3
                // the corner is at 7 and the midpoint of corner 3 to corner 0 is at 8. Index 0 is
                // the center.
                for (int i = 0; i < 4; i++)
                {
                    sumX += pts[i].X;
                    sumY += pts[i].Y;

                    mid = Geometry.MidPoint(pts[i], pts[(i + 1) % 4]);
                    m_grd_ext.Controls[2 * i + 1].Assign(pts[i].X, pts[i].Y);   // corners
                    m_grd_ext.Controls[2 * i + 2].Assign(mid.X, mid.Y); // midpoints
                }
                // The mean of the four corners of a rectangle is its center. Corners (0,0),
                // (10,0), (10,4) and (0,4) give (5,2).
                sumX /= 4.0;
                sumY /= 4.0;
                m_grd_ext.Controls[0].Assign(sumX, sumY);   // center
                txtEX0.Text = FormatCoordinate(sumX);
                txtEY0.Text = FormatCoordinate(sumY);

                ReDraw();
            }
        }
        /// <summary>
        /// Places the upper-right corner as though every cell had the minimum size: the span
        /// (nx*dMinDx, ny*dMinDy) is rotated by -dA and added to the lower-left corner. With angle
        /// 0, nx = 10, dMinDx = 5, ny = 4 and dMinDy = 5, the corner lies at (50, 20) from the
        /// lower-left.
        /// </summary>
        private void btnCalEPtUR_Click(object sender, EventArgs e)
        {
            double dA, dX0, dY0, dMinDx, dMinDy, dGfx, dGfy, ddX, ddY, dX, dY;
            double.TryParse(txtERA.Text, out dA);
            double.TryParse(txtEX1.Text, out dX0);
            double.TryParse(txtEY1.Text, out dY0);
            double.TryParse(txtEMinDX.Text, out dMinDx);
            double.TryParse(txtEMinDY.Text, out dMinDy);
            double.TryParse(txtEXG.Text, out dGfx);
            double.TryParse(txtEYG.Text, out dGfy);
            int nx, ny;
            int.TryParse(txtENX.Text, out nx);
            int.TryParse(txtENY.Text, out ny);

            // A box that did not parse gives zero, which fails this test and leaves the
            // upper-right boxes as they were.
            if (nx > 0 && dMinDx > 0 && ny > 0 && dMinDy > 0)
            {
                Geometry.Rotate(-dA, nx * dMinDx, ny * dMinDy, out ddX, out ddY);
                dX = dX0 + ddX;
                dY = dY0 + ddY;
                txtEX2.Text = FormatCoordinate(dX);
                txtEY2.Text = FormatCoordinate(dY);
            }
        }
        /// <summary>
        /// Solves the smallest cell size along each axis. The focal center and the upper-right
        /// corner are rotated by dA about the lower-left corner. x0 and y0 are then the focal
        /// offsets, and dW and dH are the spans from the focal point to the far corner.
        /// </summary>
        private void btnCalEStartSize_Click(object sender, EventArgs e)
        {
            double dA, dMaxDx, dMaxDy, dW, dH;
            double.TryParse(txtERA.Text, out dA);
            Point3D origin = Geometry.GetPoint(txtEX0.Text, txtEY0.Text);
            Point3D lower_left = Geometry.GetPoint(txtEX1.Text, txtEY1.Text);
            Point3D upper_right = Geometry.GetPoint(txtEX2.Text, txtEY2.Text);
            double dGfx, dGfy;
            double.TryParse(txtEXG.Text, out dGfx);
            double.TryParse(txtEYG.Text, out dGfy);
            int nx, ny;
            int.TryParse(txtENX.Text, out nx);
            int.TryParse(txtENY.Text, out ny);

            double x0 = 0, y0 = 0;
            Geometry.Rotate(dA, lower_left, origin, out x0, out y0);    // left corner
            double x1 = 0, y1 = 0;
            Geometry.Rotate(dA, lower_left, upper_right, out x1, out y1); // right corner
            dW = x1 - x0;
            dH = y1 - y0;

            // The starting guess is the uniform size x1/nx (100 over 10 cells gives 10).
            // SolveCellSize then refines it in place from the growth factor, the focal offset, the
            // span and the count. The refined value goes into the minimum-size box.
            if (x1 > 0 && nx > 0)
            {
                dMaxDx = x1 / nx;
                RectangularGrid.SolveCellSize(ref dMaxDx, dGfx, x0, dW, nx);
                txtEMinDX.Text = FormatCellSize(dMaxDx);
            }
            if (y1 > 0 && ny > 0)
            {
                dMaxDy = y1 / ny;
                RectangularGrid.SolveCellSize(ref dMaxDy, dGfy, y0, dH, ny);
                txtEMinDY.Text = FormatCellSize(dMaxDy);
            }
        }
        /// <summary>
        /// Computes the largest cell size on each axis from the rotated lower-left to upper-right
        /// extent, the cell count and the growth factor. These values have no guard, so zero counts
        /// or spans reach CalMaxStep unchanged.
        /// </summary>
        private void btnCalEEndSize_Click(object sender, EventArgs e)
        {
            double dA, dMaxDx, dMaxDy;
            double.TryParse(txtERA.Text, out dA);
            Point3D lower_left = Geometry.GetPoint(txtEX1.Text, txtEY1.Text);
            Point3D upper_right = Geometry.GetPoint(txtEX2.Text, txtEY2.Text);
            double dGfx, dGfy;
            double.TryParse(txtEXG.Text, out dGfx);
            double.TryParse(txtEYG.Text, out dGfy);
            int nx, ny;
            int.TryParse(txtENX.Text, out nx);
            int.TryParse(txtENY.Text, out ny);

            double x = 0, y = 0;
            Geometry.Rotate(dA, lower_left, upper_right, out x, out y);
            dMaxDx = RectangularGrid.CalMaxStep(x, nx, dGfx);
            dMaxDy = RectangularGrid.CalMaxStep(y, ny, dGfy);
            txtEMaxDX.Text = FormatCellSize(dMaxDx);
            txtEMaxDY.Text = FormatCellSize(dMaxDy);
        }
        /// <summary>
        /// Fits the growth factors. CalGrowthFactor first gives an estimate from the full extent,
        /// the count and the minimum and maximum sizes.
        /// </summary>
        private void btnCalEFactor_Click(object sender, EventArgs e)
        {
            // (1) Find the points
            double dA, dMinDx, dMinDy, dMaxDx, dMaxDy, dx0 = 0, dy0 = 0, dx1 = 0, dy1 = 0, dx = 0, dy = 0, dgx = 1, dgy = 1;
            int nx, ny;

            double.TryParse(txtERA.Text, out dA);
            Point3D origin = Geometry.GetPoint(txtEX0.Text, txtEY0.Text);
            Point3D lower_left = Geometry.GetPoint(txtEX1.Text, txtEY1.Text);
            Point3D upper_right = Geometry.GetPoint(txtEX2.Text, txtEY2.Text);
            double.TryParse(txtEMinDX.Text, out dMinDx);
            double.TryParse(txtEMaxDX.Text, out dMaxDx);
            double.TryParse(txtEMinDY.Text, out dMinDy);
            double.TryParse(txtEMaxDY.Text, out dMaxDy);
            int.TryParse(txtENX.Text, out nx);
            int.TryParse(txtENY.Text, out ny);
            Geometry.Rotate(dA, lower_left, origin, out dx0, out dy0);
            Geometry.Rotate(dA, lower_left, upper_right, out dx1, out dy1);
            dx = dx1 - dx0;
            dy = dy1 - dy0;

            // (2) Compute the growth factors
            dgx = RectangularGrid.CalGrowthFactor(dx1, nx, dMinDx, dMaxDx);
            dgy = RectangularGrid.CalGrowthFactor(dy1, ny, dMinDy, dMaxDy);
            // Refining needs a positive focal offset, a positive span beyond it, a positive
            // minimum size and a positive count. Otherwise the first estimate stays.
            if (dx0 > 0 && dx > 0 && dMinDx > 0 && nx > 0)
            {
                RectangularGrid.SolveGrowthFactor(ref dgx, dMinDx, dx0, dx, nx);
            }
            if (dy0 > 0 && dy > 0 && dMinDy > 0 && ny > 0)
            {
                RectangularGrid.SolveGrowthFactor(ref dgy, dMinDy, dy0, dy, ny);
            }
            // Growth factors are shown to three decimals, so 1.2 is written as "1.200".
            txtEXG.Text = dgx.ToString("F3");
            txtEYG.Text = dgy.ToString("F3");
        }
        /// <summary>
        /// Derives the cell counts on both axes with CalStepCount. It uses the rotated lower-left
        /// to upper-right extent, the growth factor and the minimum and maximum cell sizes.
        /// </summary>
        private void btnCalECellCnt_Click(object sender, EventArgs e)
        {
            double dA, dMinDx, dMinDy, dMaxDx, dMaxDy, dx0 = 0, dy0 = 0, dx1 = 0, dy1 = 0, dX, dY, dGx, dGy;
            int nx = 0, ny = 0;
            double.TryParse(txtERA.Text, out dA);
            Point3D lower_left = Geometry.GetPoint(txtEX1.Text, txtEY1.Text);
            Point3D upper_right = Geometry.GetPoint(txtEX2.Text, txtEY2.Text);
            Point3D origin = Geometry.GetPoint(txtEX0.Text, txtEY0.Text);
            double.TryParse(txtEMinDX.Text, out dMinDx);
            double.TryParse(txtEMaxDX.Text, out dMaxDx);
            double.TryParse(txtEMinDY.Text, out dMinDy);
            double.TryParse(txtEMaxDY.Text, out dMaxDy);
            double.TryParse(txtEXG.Text, out dGx);
            double.TryParse(txtEYG.Text, out dGy);

            Geometry.Rotate(dA, lower_left, upper_right, out dx1, out dy1);
            nx = RectangularGrid.CalStepCount(dx1, dGx, dMinDx, dMaxDx);
            ny = RectangularGrid.CalStepCount(dy1, dGy, dMinDy, dMaxDy);
            txtENX.Text = nx.ToString();
            txtENY.Text = ny.ToString();
        }
        /// <summary>
        /// The sender is the moved point itself. Its coordinates are echoed into the focal-point
        /// boxes, and senders of any other type are ignored.
        /// </summary>
        private void OnExtGridFocalMoved(object sender, EventArgs e)
        {
            if (sender is Point3D)
            {
                Point3D p = sender as Point3D;
                txtEX0.Text = FormatCoordinate(p.X);
                txtEY0.Text = FormatCoordinate(p.Y);
            }
        }
        /// <summary>
        /// Runs after a control marker of the rectangular grid is dragged. When the angle parses,
        /// each corner is rebuilt from its two neighbouring edge midpoints so the outline stays a
        /// rectangle at that angle. The grid's Center, LL and UR are then copied from markers 0, 1
        /// and 5, and the grid is regenerated.
        /// </summary>
        private void OnExtGridControlUpdated(object sender, EventArgs e)
        {
            if (m_grid is RectangularGrid)
            {
                RectangularGrid grid = m_grid as RectangularGrid;

                double dAngle = 0, dCosA = 1, dSinA = 0;
                if (GetAngle(txtERA.Text, out dAngle, out dCosA, out dSinA))
                {
                    // Each corner uses the bottom or top midpoint (2 or 6) as its horizontal edge
                    // and the left or right midpoint (8 or 4) as its vertical edge, matching the
                    // layout set by btnCalEPtLL_Click.
                    UpdateCorner(grid.Controls[1], grid.Controls[2], grid.Controls[8], dCosA, dSinA);     // LL, bottom, left
                    UpdateCorner(grid.Controls[3], grid.Controls[2], grid.Controls[4], dCosA, dSinA);     // LR, bottom, right
                    UpdateCorner(grid.Controls[5], grid.Controls[6], grid.Controls[4], dCosA, dSinA);     // UR, top, right
                    UpdateCorner(grid.Controls[7], grid.Controls[6], grid.Controls[8], dCosA, dSinA);     // UL, top, left
                }
                txtEX1.Text = FormatCoordinate(grid.Controls[1].X);
                txtEY1.Text = FormatCoordinate(grid.Controls[1].Y);
                txtEX2.Text = FormatCoordinate(grid.Controls[5].X);
                txtEY2.Text = FormatCoordinate(grid.Controls[5].Y);

                grid.Center.Assign(grid.Controls[0].X, grid.Controls[0].Y);
                grid.LL.Assign(grid.Controls[1].X, grid.Controls[1].Y);
                grid.UR.Assign(grid.Controls[5].X, grid.Controls[5].Y);
                grid.GenerateGrid();
            }
        }
        /// <summary>
        /// Converts the angle in degrees to radians (multiplying by pi/180) and returns its cosine
        /// and sine. 30 degrees gives about 0.5236 rad, cos 0.866 and sin 0.5. On text that does
        /// not parse, it returns false with the identity values 0, 1 and 0.
        /// </summary>
        private bool GetAngle(string textValue, out double angle, out double cosA, out double sinA)
        {
            angle = 0;
            cosA = 1;
            sinA = 0;
            if (double.TryParse(textValue, out angle))  // in degree
            {
                angle *= 0.017453292519943295;  // to radian
                cosA = Math.Cos(angle);
                sinA = Math.Sin(angle);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Moves pt to the point where the line through horz along (cosA, sinA) meets the line
        /// through vert along (-sinA, cosA). That point is the solution of the two
        /// perpendicular-projection equations, expanded here. At angle 0 this gives x = vert.X and
        /// y = horz.Y.
        /// </summary>
        private void UpdateCorner(Marker pt, Marker horz, Marker vert, double cosA, double sinA)
        {
            double f11 = cosA * cosA;
            double f22 = sinA * sinA;
            double f12 = cosA * sinA;
            double x = f11 * vert.X + f22 * horz.X + f12 * (vert.Y - horz.Y);
            double y = f11 * horz.Y + f22 * vert.Y + f12 * (vert.X - horz.X);
            pt.Assign(x, y);
        }
        #endregion

        #region '=== Polar Grid'
        /// <summary>
        /// Writes the polar text boxes straight into the fields of m_grd_pol, where a box that does
        /// not parse sets its field to zero. It returns true in every case; the caller checks
        /// Center for null.
        /// </summary>
        private bool GetPolarGridParameters()
        {
            double.TryParse(txtPSA.Text, out m_grd_pol.A1);
            double.TryParse(txtPEA.Text, out m_grd_pol.A2);
            double.TryParse(txtPDA.Text, out m_grd_pol.dA);
            double.TryParse(txtPMinR.Text, out m_grd_pol.R1);
            double.TryParse(txtPMaxR.Text, out m_grd_pol.R2);
            double.TryParse(txtPAR.Text, out m_grd_pol.Aspect);
            int.TryParse(txtPNA.Text, out m_grd_pol.NX);
            int.TryParse(txtPNR.Text, out m_grd_pol.NY);
            m_grd_pol.Center = Geometry.GetPoint(txtPX0.Text, txtPY0.Text);

            return true;
        }
        /// <summary>
        /// Reads the parameters, returns early on no center or a radius below 0.001, and otherwise
        /// generates the grid. It then shows the grid's R1, NX and NY. The grid becomes current
        /// only when both counts are positive.
        /// </summary>
        private void GeneratePolarGrid()
        {
            GetPolarGridParameters();

            if (m_grd_pol.Center == null)
                return;

            if (m_grd_pol.R1 < 0.001 || m_grd_pol.R2 < 0.001)
            {
                MessageBox.Show("The radius is too small!\nThe grid is not generated.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            m_grd_pol.GenerateGrid();
            txtPMinR.Text = FormatCellSize(m_grd_pol.R1);
            txtPNA.Text = m_grd_pol.NX.ToString();
            txtPNR.Text = m_grd_pol.NY.ToString();
            m_ready = m_grd_pol.NX > 0 && m_grd_pol.NY > 0;
            if (m_ready)
            {
                SetGrid(m_grd_pol);
            }
            // With no polygons and no map entries, the view bounds are widened to the grid and the
            // full extent is shown. Otherwise the current view is just redrawn.
            if (m_polygons.Objects.Count == 0 && lstMap.Items.Count == 0)
            {
                m_bounds.Check(m_grd_pol.Bounds);
                ViewFullExtent();
            }
            else
            {
                ReDraw();
            }
        }
        /// <summary>
        /// Proposes a focal point centered horizontally below the polygons' bounding box, a quarter
        /// of the box height under its bottom edge. X from 0 to 200 and Y from 0 to 100 gives (100,
        /// -25). With no polygons it gives (0, 0).
        /// </summary>
        private void btnCalPPt0_Click(object sender, EventArgs e)
        {
            double x = 0;
            double y = 0;
            if (m_polygons.Objects.Count > 0)
            {
                // Compute extents of the polygon
                Bounds bnd = m_polygons.Bounds;
                double minX = bnd.Min.X;
                double minY = bnd.Min.Y;
                double maxX = bnd.Max.X;
                double maxY = bnd.Max.Y;
                x = 0.5 * (minX + maxX);
                y = minY - 0.25 * (maxY - minY);
            }
            txtPX0.Text = FormatCoordinate(x);
            txtPY0.Text = FormatCoordinate(y);
        }
        /// <summary>
        /// Scans every polygon vertex around the focal point for the smallest and largest radius
        /// and compass angle. The results fill the start angle, end angle, minimum radius and
        /// maximum radius boxes.
        /// </summary>
        private void btnCalPStartA_Click(object sender, EventArgs e)
        {
            double dxx, dyy, dRR, nnaa, dFac = 180.0 / Math.PI;
            Point3D forcal = Geometry.GetPoint(txtPX0.Text, txtPY0.Text);
            if (forcal == null)
                return;
            Point3D orilcal = m_polygons.Centroid;
            // Each angle is wrapped into the 360-degree window that starts at smalA, so the
            // minimum and maximum stay on one side of the seam. smalA defaults to -180 when the
            // polygons have no centroid.
            double smalA = -180;
            if (orilcal != null)
            {
                smalA = Geometry.GetAngle(orilcal, forcal, -180);
            }
            double largA = smalA + 360;

            double minR = double.MaxValue;
            double maxR = 0;
            double smalAng = double.MaxValue;
            double largAng = double.MinValue;
            int count = 0;
            foreach (Polyline3D polyline in m_polygons.Objects)
            {
                foreach (Point3D pt in polyline.Points)
                {
                    dxx = pt.X - forcal.X;
                    dyy = pt.Y - forcal.Y;
                    dRR = Math.Sqrt(dxx * dxx + dyy * dyy);
                    // Compass-style angle, clockwise from +Y: a vertex due north gives 0 and one
                    // due east gives 90.
                    nnaa = 90 - Math.Atan2(dyy, dxx) * dFac;
                    while (nnaa < smalA)
                    {
                        nnaa += 360;
                    }
                    while (nnaa > largA)
                    {
                        nnaa -= 360;
                    }

                    if (minR > dRR)
                        minR = dRR;
                    if (maxR < dRR)
                        maxR = dRR;
                    if (smalAng > nnaa)
                        smalAng = nnaa;
                    if (largAng < nnaa)
                        largAng = nnaa;

                    count++;
                }
            }
            // Results are written only when more than two vertices were scanned. With fewer, the
            // boxes keep their old values.
            if (count > 2)
            {
                txtPSA.Text = smalAng.ToString("F3");
                txtPEA.Text = largAng.ToString("F3");
                txtPMinR.Text = FormatCellSize(minR);
                txtPMaxR.Text = FormatCellSize(maxR);
            }
        }
        /// <summary>
        /// End angle = start + count * increment; for example 10 + 6 * 15 = 100.
        /// </summary>
        private void btnCalPEndA_Click(object sender, EventArgs e)
        {
            double begA, largAng, dA;
            double.TryParse(txtPSA.Text, out begA);
            double.TryParse(txtPDA.Text, out dA);
            int nArc;
            int.TryParse(txtPNA.Text, out nArc);
            if (nArc > 0 && dA > 0)
            {
                largAng = begA + nArc * dA;
                txtPEA.Text = largAng.ToString("F3");
            }
        }
        /// <summary>
        /// Increment = (end - start) / count; for example (100 - 10) / 6 = 15. A span that is zero
        /// or negative leaves the box unchanged.
        /// </summary>
        private void btnCalPIncA_Click(object sender, EventArgs e)
        {
            double begA, largAng, dang;
            double.TryParse(txtPSA.Text, out begA);
            double.TryParse(txtPEA.Text, out largAng);
            int nArc;
            int.TryParse(txtPNA.Text, out nArc);
            
            dang = largAng - begA;
            if (nArc > 0 && dang > 0)
            {
                dang /= nArc;
                txtPDA.Text = dang.ToString("F3");
            }
        }
        private void btnCalPNumA_Click(object sender, EventArgs e)
        {
            double begA, largAng, dang;
            double.TryParse(txtPSA.Text, out begA);
            double.TryParse(txtPEA.Text, out largAng);
            double.TryParse(txtPDA.Text, out dang);

            int nArc;
            double divA = largAng - begA;
            if (dang > 0 && divA > 0)
            {
                // Actually division is rounded
                nArc = (int)(divA / dang + 0.5);
                txtPNA.Text = nArc.ToString();
            }
        }
        /// <summary>
        /// Counts the radial rings. The ratio (1 - t) / (1 + t), with t = tan(dA/2), makes each
        /// ring as thick as 2*r_mid*tan(dA/2), the width of a cell at its mean radius. Starting at
        /// Aspect * R2, the radius is multiplied by the ratio until it is at most R1.
        /// </summary>
        private void btnCalPNumR_Click(object sender, EventArgs e)
        {
            double smR, lgR;
            double dang;
            double.TryParse(txtPDA.Text, out dang);
            double.TryParse(txtPMinR.Text, out smR);
            double.TryParse(txtPMaxR.Text, out lgR);
            double ddR;
            double.TryParse(txtPAR.Text, out ddR);
            if (smR < 0.001 || lgR < 0.001)
            {
                MessageBox.Show("The radius is too small!\nThe grid is not generated.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            double outR, ratio;
            int count;
            // For increments between 0 and 180 degrees the ratio lies between 0 and 1, so the loop
            // ends. dA = 10 gives a ratio of about 0.839, and R2 = 100 with R1 = 50 steps through
            // 83.9, 70.4, 59.1 and 49.6, a count of 4.
            if (dang > 0 && lgR - smR > 0)
            {
                double tanVal = Math.Tan(0.5 * dang * Math.PI / 180);
                ratio = (1 - tanVal) / (1 + tanVal);
                List<double> radius = new List<double>();
                outR = ddR * lgR;
                radius.Add(outR);
                while (outR > smR)
                {
                    outR *= ratio;
                    radius.Add(outR);
                }

                count = radius.Count - 1;
                txtPNR.Text = count.ToString();
            }
        }
        /// <summary>
        /// Shows the moved focal point. If the current grid is polar, it reloads the angle, radius
        /// and aspect settings from the boxes and regenerates the grid. It then shows the resulting
        /// counts and minimum radius.
        /// </summary>
        private void OnPolarGridFocalMoved(object sender, EventArgs e)
        {
            if (sender is Point3D)
            {
                Point3D p = sender as Point3D;
                txtPX0.Text = FormatCoordinate(p.X);
                txtPY0.Text = FormatCoordinate(p.Y);
                if (m_grid is PolarGrid)
                {
                    PolarGrid pg = m_grid as PolarGrid;
                    double.TryParse(txtPSA.Text, out pg.A1);
                    double.TryParse(txtPEA.Text, out pg.A2);
                    double.TryParse(txtPDA.Text, out pg.dA);
                    double.TryParse(txtPMinR.Text, out pg.R1);
                    double.TryParse(txtPMaxR.Text, out pg.R2);
                    double.TryParse(txtPAR.Text, out pg.Aspect);
                    pg.GenerateGrid();
                    txtPNA.Text = pg.NX.ToString();
                    txtPNR.Text = pg.NY.ToString();
                    txtPMinR.Text = FormatCellSize(pg.R1);
                }
            }
        }
        /// <summary>
        /// Runs after a polar marker is dragged. The grid's own fields are copied into the boxes,
        /// the grid is regenerated, and the new counts are shown.
        /// </summary>
        private void OnPolarGridControlUpdated(object sender, EventArgs e)
        {
            if (m_grid is PolarGrid)
            {
                PolarGrid grid = m_grid as PolarGrid;
                txtPSA.Text = grid.A1.ToString("F3");
                txtPEA.Text = grid.A2.ToString("F3");
                txtPDA.Text = grid.dA.ToString("F3");
                txtPMinR.Text = FormatCellSize(grid.R1);
                txtPMaxR.Text = FormatCellSize(grid.R2);
                txtPAR.Text = grid.Aspect.ToString("F3");
                grid.GenerateGrid();
                txtPNA.Text = grid.NX.ToString();
                txtPNR.Text = grid.NY.ToString();
            }
        }
        #endregion

        #region '=== Context menu (set points, flip, transpose, etc.)'
        /// <summary>
        /// Rebuilds the menu on every show so its entries follow the selected grid type and whether
        /// a grid exists. pos is kept in m_pos for the click handler.
        /// </summary>
        public void ShowContextMenu(Point pos)
        {
            m_pos = pos;

            m_menu.Items.Clear();
            
            AddContextMenuItem(("View Full Extent"), ActionMode.ViewFullExtent);
            if (rdbUniform.Checked)
            {
                AddContextMenuItem(("Set Lower-Left Point"), ActionMode.SetLowerLeft);
                AddContextMenuItem(("Set Upper-Right Point"), ActionMode.SetUpperRight);
            }
            else if (rdbExpanding.Checked)
            {
                AddContextMenuItem(("Set Forcal Point"), ActionMode.SetForcalPoint);
            }
            else if (rdbPolar.Checked)
            {
                AddContextMenuItem(("Set Forcal Point"), ActionMode.SetForcalPoint);
            }

            if (m_grid != null)
            {
                AddContextMenuItem(("Activate Grid Cell"), ActionMode.ActiveGridCell);
                AddContextMenuItem(("Deactivate Grid Cell"), ActionMode.DeactiveGridCell);

                // The "-" text adds a separator line to the tool strip.
                m_menu.Items.Add("-");
                AddContextMenuItem(("Flip I"), ActionMode.FlipI);
                AddContextMenuItem(("Flip J"), ActionMode.FlipJ);
                AddContextMenuItem(("Tranpose I <-> J"), ActionMode.TransposeIJ);
            }

            m_menu.Show(panel2, pos);
        }
        /// <summary>
        /// Every item shares one click handler, and its ActionMode in Tag tells the handler which
        /// action to run.
        /// </summary>
        private void AddContextMenuItem(string text, ActionMode tag)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, new EventHandler(ContextMenuItemClick));
            item.Tag = tag;
            m_menu.Items.Add(item);
        }
        /// <summary>
        /// Uses the position saved when the menu opened, not the current mouse position. A focal
        /// point is written to both the expanding and the polar boxes whatever grid type is
        /// selected.
        /// </summary>
        private void ContextMenuItemClick(object sender, EventArgs e)
        {
            Point3D p;
            switch ((ActionMode)(sender as ToolStripMenuItem).Tag)
            {
                case ActionMode.ViewFullExtent:
                    ViewFullExtent();
                    break;

                case ActionMode.SetForcalPoint:
                    p = m_view2d.FromScreen(m_pos);
                    this.txtEX0.Text = FormatCoordinate(p.X);
                    this.txtEY0.Text = FormatCoordinate(p.Y);
                    this.txtPX0.Text = FormatCoordinate(p.X);
                    this.txtPY0.Text = FormatCoordinate(p.Y);
                    break;

                case ActionMode.SetLowerLeft:
                    p = m_view2d.FromScreen(m_pos);
                    (double pX, double pY) = ToUniformDisplay(p.X, p.Y);
                    txtUX1.Text = pX.ToString("F3");
                    txtUY1.Text = pY.ToString("F3");
                    txtEX1.Text = FormatCoordinate(p.X);
                    txtEY1.Text = FormatCoordinate(p.Y);
                    break;

                case ActionMode.SetUpperRight:
                    p = m_view2d.FromScreen(m_pos);
                    (pX, pY) = ToUniformDisplay(p.X, p.Y);
                    txtUX2.Text = pX.ToString("F3");
                    txtUY2.Text = pY.ToString("F3");
                    txtEX2.Text = FormatCoordinate(p.X);
                    txtEY2.Text = FormatCoordinate(p.Y);
                    break;

                // Each grid edit checks m_grid again before changing it, then redraws so the new
                // I/J order shows.
                case ActionMode.FlipI:
                    if (m_grid != null)
                    {
                        m_grid.FlipI();
                        this.ReDraw();
                    }
                    break;


                case ActionMode.FlipJ:
                    if (m_grid != null)
                    {
                        m_grid.FlipJ();
                        this.ReDraw();
                    }
                    break;

                case ActionMode.TransposeIJ:
                    if (m_grid != null)
                    {
                        m_grid.Transpose();
                        this.ReDraw();
                    }
                    break;
            }
        }
        #endregion
    }
}
