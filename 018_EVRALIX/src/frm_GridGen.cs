/*
 * Backs the grid-generation form for three grid kinds: uniform, expanding (rectangular with
 * growing cells) and polar. Button handlers read the text boxes, work out one missing parameter
 * such as a cell count, a corner, a cell size, a growth factor or an angle, and write it back,
 * mostly with three decimals. The generate methods copy the boxes into the grid objects, call
 * GenerateGrid and write the results back. When both cell counts are positive they set m_ready and
 * pass the grid to SetGrid. Marker handlers keep the nine control markers rectangular at the
 * rotation angle and regenerate. A box that fails to parse leaves its value at zero, because
 * TryParse outputs the default on failure.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Griding;

#pragma warning disable 1591

namespace EVRALIX
{
	public partial class frm_GridGen : Form
	{
		# region UNIFORM

		/// <summary>
		/// Fills the uniform cell counts from the domain size and spacing. For example x1=0, x2=10
		/// and dx=3 give 10/3+0.5=3.83, which truncates to 3. When the width or spacing is zero or
		/// negative, the count box keeps its old text.
		/// </summary>
		private void btnCalUCellCnt_Click(object sender, EventArgs e)
		{
			double angle;
			double.TryParse(txtURA.Text, out angle);

			double x1, y1, x2, y2, dx, dy;
			double.TryParse(txtUX1.Text, out x1);
			double.TryParse(txtUY1.Text, out y1);
			double.TryParse(txtUX2.Text, out x2);
			double.TryParse(txtUY2.Text, out y2);
			double.TryParse(txtUDX.Text, out dx);
			double.TryParse(txtUDY.Text, out dy);

			// Taking the absolute value lets the two corners be entered in either order.
			double w = Math.Abs(x2 - x1);
			double h = Math.Abs(y2 - y1);

			if (w > 0 && dx > 0)
			{
				int nx = (int)(w / dx + 0.5);
				txtUNX.Text = nx.ToString();
			}
			if (h > 0 && dy > 0)
			{
				int ny = (int)(h / dy + 0.5);
				txtUNY.Text = ny.ToString();
			}
		}

		/// <summary>
		/// Event handler for updates of the uniform grid control points
		/// </summary>
		/// <param name="sender">point</param>
		/// <param name="e">EventArgs</param>
		private void OnUniformGridControlUpdated(object sender, EventArgs e)
		{
			// These defaults give an unrotated frame, which is used when the angle box does not
			// parse.
			double angle = 0.0; double cosA = 1; double sinA = 0;

			// angle --> sinA & cosA
			if (m_grid == null) { return; }
			RegularGrid grd = m_grid;

			// The four corner markers are recomputed only when the angle parses. Odd markers 1, 3,
			// 5 and 7 are corners, and each takes its two neighbouring even markers as horz and
			// vert. Dragging an edge midpoint therefore moves both adjacent corners.
			if (GetAngle(txtURA.Text, out angle, out cosA, out sinA))
			{
				UpdateCorner(grd.Controls[1], grd.Controls[2], grd.Controls[8], cosA, sinA);
				UpdateCorner(grd.Controls[3], grd.Controls[2], grd.Controls[4], cosA, sinA);
				UpdateCorner(grd.Controls[5], grd.Controls[6], grd.Controls[4], cosA, sinA);
				UpdateCorner(grd.Controls[7], grd.Controls[6], grd.Controls[8], cosA, sinA);
			}

			// Markers 1 and 5 are taken as the two opposite corners shown in the boxes.
			txtUX1.Text = grd.Controls[1].X.ToString("F3");
			txtUY1.Text = grd.Controls[1].Y.ToString("F3");
			txtUX2.Text = grd.Controls[5].X.ToString("F3");
			txtUY2.Text = grd.Controls[5].Y.ToString("F3");

			// Center, LL and UR are refreshed from markers 0, 1 and 5 before GenerateGrid is
			// called.
			grd.Center.Assign(grd.Controls[0].X, grd.Controls[0].Y, 0);
			grd.LL.Assign(grd.Controls[1].X, grd.Controls[1].Y, 0);
			grd.UR.Assign(grd.Controls[5].X, grd.Controls[5].Y, 0);
			grd.GenerateGrid();
		}

		# endregion UNIFORM

		# region EXPANDING

		/// <summary>
		/// Event handler for OnGridDomainRotated
		/// </summary>
		/// <param name="sender">point</param>
		/// <param name="e">EventArgs</param>
		private void OnGridDomainRotated(object sender, EventArgs e)
		{
			// The sender is the moved center point. Any other sender type is ignored.
			if (sender is Point3D)
			{
				Point3D pt = sender as Point3D;
				txtPX0.Text = pt.X.ToString("F3");
				txtPY0.Text = pt.Y.ToString("F3");
				// Recomputes the start and end angles and the radii from the polygons around the
				// new center, so the parse below reads the refreshed values.
				btnCalPStartA_Click(sender, e);
				double a1, a2, da, r1, r2;
				if (m_grid != null && m_grid is PolarGrid
					&& double.TryParse(txtPSA.Text, out a1) && double.TryParse(txtPEA.Text, out a2)
					&& double.TryParse(txtPDA.Text, out da) && double.TryParse(txtPMinR.Text, out r1)
					&& double.TryParse(txtPMaxR.Text, out r2))
				{
					PolarGrid pgrid = m_grid as PolarGrid;
					// The polar grid is updated only when all five fields parse as numbers.
					pgrid.A1 = a1;
					// Assignments happen only inside this branch, so one unparsable field leaves
					// the polar grid unchanged.
					pgrid.A2 = a2;
					pgrid.dA = da;
					pgrid.R1 = r1;
					pgrid.R2 = r2;
					pgrid.GenerateGrid();
					// After generation, the grid's counts and R1 are written back to their boxes.
					txtPNA.Text = pgrid.NX.ToString();
					txtPNR.Text = pgrid.NY.ToString();
					txtPMinR.Text = pgrid.R1.ToString("F");
				}
			}
		}

		/// <summary>
		/// Loads every expanding-grid setting from the boxes into m_grd_ext. It returns false only
		/// when one of the three points fails to parse. The rotation is read before that check, so
		/// it is updated even on a false return.
		/// </summary>
		private bool GetExpandingGridParameters()
		{
			double.TryParse(txtERA.Text, out m_grd_ext.Rotation);
			Point3D pt0 = Geometry.GetPoint(txtEX0.Text, txtEY0.Text);
			Point3D pt1 = Geometry.GetPoint(txtEX1.Text, txtEY1.Text);
			Point3D pt2 = Geometry.GetPoint(txtEX2.Text, txtEY2.Text);

			if (pt0 == null || pt1 == null || pt2 == null) { return false; }
			// Marker 0 follows the center so the drawn focal point matches the typed one.
			m_grd_ext.Controls[0].Assign(pt0.X, pt0.Y, false);
			m_grd_ext.Center.Assign(pt0.X, pt0.Y, 0);
			m_grd_ext.LL.Assign(pt1.X, pt1.Y, 0);
			m_grd_ext.UR.Assign(pt2.X, pt2.Y, 0);
			// rectangular grid
			double.TryParse(txtEMinDX.Text, out m_grd_ext.MinDX);
			double.TryParse(txtEMinDY.Text, out m_grd_ext.MinDY);
			double.TryParse(txtEMaxDX.Text, out m_grd_ext.MaxDX);
			double.TryParse(txtEMaxDY.Text, out m_grd_ext.MaxDY);
			double.TryParse(txtEXG.Text, out m_grd_ext.FactorX);
			double.TryParse(txtEYG.Text, out m_grd_ext.FactorY);
			int.TryParse(txtENX.Text, out m_grd_ext.NX);
			int.TryParse(txtENY.Text, out m_grd_ext.NY);
			return true;
		}

		/// <summary>
		/// Generates the expanding grid from the boxes, then writes back the counts, sizes and
		/// factors that the grid ends up with.
		/// </summary>
		private void GenerateExpandingGrid()
		{
			GetExpandingGridParameters();

			if (GetExpandingGridParameters())
			{
				m_grd_ext.GenerateGrid();
				m_grd_ext.UpdateControlPoints();
				txtENX.Text = m_grd_ext.NX.ToString();
				txtENY.Text = m_grd_ext.NY.ToString();
				txtEMinDX.Text = m_grd_ext.MinDX.ToString("F3");
				txtEMinDY.Text = m_grd_ext.MinDY.ToString("F3");
				txtEMaxDX.Text = m_grd_ext.MaxDX.ToString("F3");
				txtEMaxDY.Text = m_grd_ext.MaxDY.ToString("F3");
				txtEXG.Text = m_grd_ext.FactorX.ToString("F3");
				txtEYG.Text = m_grd_ext.FactorY.ToString("F3");

				// The grid becomes the active one only when both counts are positive.
				m_ready = m_grd_ext.NX > 0 && m_grd_ext.NY > 0;
				if (m_ready) { SetGrid(m_grd_ext); }
				// bounding box update
				if (m_polygons.Objects.Count == 0 && lstMap.Items.Count == 0)
				{
					m_bounds.Check(m_grd_ext.Bounds);
					ViewFullExtent();
				}
				else
				{
					ReDraw();
				}
			}
		}

		/// <summary>
		/// Sets the expanding-grid corners and markers from the rotated bounding box of all
		/// polygons. Entry 0 goes to the first corner boxes and entry 2 to the second.
		/// </summary>
		private void btnCalEPtLL_Click(object sender, EventArgs e)
		{
			double cx = 0, cy = 0; Point3D mid;
			double angle;
			double.TryParse(txtERA.Text, out angle);

			Point3D[] LL_UR_UL_LR = Geometry.ComputeRotatedBound(m_polygons.Objects, angle);
			// A null result leaves the boxes and markers unchanged.
			if (LL_UR_UL_LR != null)
			{
				txtEX1.Text = LL_UR_UL_LR[0].X.ToString("F3");
				txtEY1.Text = LL_UR_UL_LR[0].Y.ToString("F3");
				txtEX2.Text = LL_UR_UL_LR[2].X.ToString("F3");
				txtEY2.Text = LL_UR_UL_LR[2].Y.ToString("F3");

				// Corner i goes to marker 2i+1. The midpoint between corner i and the next corner
				// goes to marker 2i+2, with the modulo wrapping back to corner 0. For i=3, corner
				// 3 becomes marker 7 and the midpoint of corners 3 and 0 becomes marker 8.
				for (int i = 0; i < 4; i++)
				{
					cx += LL_UR_UL_LR[i].X;
					cy += LL_UR_UL_LR[i].Y;
					mid = Geometry.MidPoint(LL_UR_UL_LR[i], LL_UR_UL_LR[(i + 1) % 4]);
					m_grd_ext.Controls[2 * i + 1].Assign(LL_UR_UL_LR[i].X, LL_UR_UL_LR[i].Y, false);
					m_grd_ext.Controls[2 * i + 2].Assign(mid.X, mid.Y, false);
				}
				// The center is the mean of the four corners.
				cx /= 4; cy /= 4;
				m_grd_ext.Controls[0].Assign(cx, cy, false);
				txtEX0.Text = cx.ToString("F3");
				txtEY0.Text = cy.ToString("F3");
				ReDraw();
			}
		}

		/// <summary>
		/// Derives the second corner from the first one plus the extent of nx cells of size dx by
		/// ny cells of size dy, rotated by the negative angle. For example, nx=10 and dx=2 give a
		/// 20-unit extent along the grid's x axis.
		/// </summary>
		private void btnCalEPtUR_Click(object sender, EventArgs e)
		{
			double x1, y1, x2, y2, dx, dy, gx, gy, w, h, ang;
			double.TryParse(txtERA.Text, out ang);
			double.TryParse(txtEX1.Text, out x1);
			double.TryParse(txtEY1.Text, out y1);
			double.TryParse(txtEMinDX.Text, out dx);
			double.TryParse(txtEMinDY.Text, out dy);
			double.TryParse(txtEXG.Text, out gx);
			double.TryParse(txtEYG.Text, out gy);
			int nx, ny;
			int.TryParse(txtENX.Text, out nx);
			int.TryParse(txtENY.Text, out ny);

			if (nx > 0 && dx > 0 && ny > 0 && dy > 0)
			{
				// The computation runs only when both counts and both sizes are positive.
				Geometry.Rotate(-ang, nx * dx, ny * dy, out w, out h);
				x2 = x1 + w;
				y2 = y1 + h;
				txtEX2.Text = x2.ToString("F3");
				txtEY2.Text = y2.ToString("F3");
			}
		}

		/// <summary>
		/// Solves the starting cell sizes from the corners, center, growth factors and counts.
		/// </summary>
		private void btnCalEStartSize_Click(object sender, EventArgs e)
		{
			// User must specify ROTATION angle, BL and UR coordinates, growth factor, and NX and NY;
			double angle; 
			double.TryParse(txtERA.Text, out angle);

			double h, v, dx, dy, gx, gy, tx, ty;
			double tw, th;
			int nx, ny;

			Point3D pt0 = Geometry.GetPoint(txtEX0.Text, txtEY0.Text); //center
			Point3D pt1 = Geometry.GetPoint(txtEX1.Text, txtEY1.Text); //LL
			Point3D pt2 = Geometry.GetPoint(txtEX2.Text, txtEY2.Text); //UR

			double.TryParse(txtEXG.Text, out gx);
			double.TryParse(txtEYG.Text, out gy);
			int.TryParse(txtENX.Text, out nx);
			int.TryParse(txtENY.Text, out ny);

			// tx and ty are the center's offsets from LL at the given angle, and h and v are UR's
			// offsets. tw and th are what remains beyond the center.
			Geometry.Rotate(angle, pt1, pt0, out tx, out ty);
			Geometry.Rotate(angle, pt1, pt2, out h, out v);

			tw = h - tx;
			th = v - ty;

			if (h > 0 && nx > 0)
			{
				// The uniform size is the initial guess that SolveCellSize refines. For example,
				// h=100 and nx=20 start at 5.
				dx = h / nx;
				RectangularGrid.SolveCellSize(ref dx, gx, tx, tw, nx);
				txtEMinDX.Text = dx.ToString("F3");
			}
			if (v > 0 && ny > 0)
			{
				dy = v / ny;
				RectangularGrid.SolveCellSize(ref dy, gy, ty, th, ny);
				txtEMinDY.Text = dy.ToString("F3");
			}
		}

		/// <summary>
		/// Computes the largest cell sizes from the rotated extents, the counts and the growth
		/// factors. The result is written without checking for zero counts.
		/// </summary>
		private void btnCalEEndSize_Click(object sender, EventArgs e)
		{
			double angle;
			double.TryParse(txtERA.Text, out angle);

			double h, v, dx, dy, gx, gy;
			int nx, ny;

			Point3D pt1 = Geometry.GetPoint(txtEX1.Text, txtEY1.Text); //LL
			Point3D pt2 = Geometry.GetPoint(txtEX2.Text, txtEY2.Text); //UR
			double.TryParse(txtEXG.Text, out gx);
			double.TryParse(txtEYG.Text, out gy);
			int.TryParse(txtENX.Text, out nx);
			int.TryParse(txtENY.Text, out ny);

			Geometry.Rotate(angle, pt1, pt2, out h, out v);

			dx = RectangularGrid.CalMaxStep(h, nx, gx);
			dy = RectangularGrid.CalMaxStep(v, ny, gy);
			txtEMaxDX.Text = dx.ToString("F3");
			txtEMaxDY.Text = dy.ToString("F3");
		}

		/// <summary>
		/// Solves the growth factors. The maximum-size boxes are read into gx and gy and passed to
		/// CalGrowthFactor for the first estimate.
		/// </summary>
		private void btnCalEFactor_Click(object sender, EventArgs e)
		{
			double angle;
			double.TryParse(txtERA.Text, out angle);

			double h, v, gx, gy, tx, ty, th, tv, tg;
			Point3D pt0 = Geometry.GetPoint(txtEX0.Text, txtEY0.Text); //center
			Point3D pt1 = Geometry.GetPoint(txtEX1.Text, txtEY1.Text); //LL
			Point3D pt2 = Geometry.GetPoint(txtEX2.Text, txtEY2.Text); //UR

			double dx, dy;
			int nx, ny;
			double.TryParse(txtEMinDX.Text, out dx);
			double.TryParse(txtEMaxDX.Text, out gx);
			double.TryParse(txtEMinDY.Text, out dy);
			double.TryParse(txtEMaxDY.Text, out gy);
			int.TryParse(txtENX.Text, out nx);
			int.TryParse(txtENY.Text, out ny);

			Geometry.Rotate(angle, pt1, pt0, out tx, out ty);
			Geometry.Rotate(angle, pt1, pt2, out h, out v);

			th = h - tx;
			tv = v - ty;
			tg = RectangularGrid.CalGrowthFactor(h, nx, dx, gx);

			// The estimate is refined only when the center lies strictly between LL and UR on that
			// axis and the size and count are positive. Otherwise the first estimate is kept.
			if (tx > 0 && th > 0 && dx > 0 && nx > 0)
			{
				RectangularGrid.SolveGrowthFactor(ref tg, dx, tx, th, nx);
			}
			gx = tg;

			tg = RectangularGrid.CalGrowthFactor(v, ny, dy, gy);

			if (ty > 0 && tv > 0 && dy > 0 && ny > 0)
			{
				RectangularGrid.SolveGrowthFactor(ref tg, dy, ty, tv, ny);
			}
			gy = tg;

			txtEXG.Text = gx.ToString("F3");
			txtEYG.Text = gy.ToString("F3");
		}

		/// <summary>
		/// Computes the cell counts from the rotated extents, the growth factors and the minimum
		/// and maximum sizes.
		/// </summary>
		private void btnCalECellCnt_Click(object sender, EventArgs e)
		{
			double angle;
			double.TryParse(txtERA.Text, out angle);

			double h, v, mindx, maxdx, mindy, maxdy, gx, gy;

			Point3D pt1 = Geometry.GetPoint(txtEX1.Text, txtEY1.Text); //LL
			Point3D pt2 = Geometry.GetPoint(txtEX2.Text, txtEY2.Text); //UR
			Point3D center = Geometry.GetPoint(txtEX0.Text, txtEY0.Text); //center

			double.TryParse(txtEMinDX.Text, out mindx);
			double.TryParse(txtEMaxDX.Text, out maxdx);
			double.TryParse(txtEMinDY.Text, out mindy);
			double.TryParse(txtEMaxDY.Text, out maxdy);

			// center will not be used here
			double.TryParse(txtEXG.Text, out gx);
			double.TryParse(txtEYG.Text, out gy);

			Geometry.Rotate(angle, pt1, pt2, out h, out v);

			// rectangular grid

			int nx = RectangularGrid.CalStepCount(h, gx, mindx, maxdx);
			int ny = RectangularGrid.CalStepCount(v, gy, mindy, maxdy);

			txtENX.Text = nx.ToString();
			txtENY.Text = ny.ToString();
		}

		/// <summary>
		/// Mirrors a dragged focal marker into the center boxes without regenerating.
		/// </summary>
		private void OnExtGridFocalMoved(object sender, EventArgs e)
		{
			if (sender is Point3D)
			{
				Point3D pt = sender as Point3D;
				txtEX0.Text = pt.X.ToString("F3");
				txtEY0.Text = pt.Y.ToString("F3");
			}
		}

		/// <summary>
		/// Does the same as the uniform handler, but only when the active grid is a
		/// RectangularGrid. Otherwise it does nothing.
		/// </summary>
		private void OnExtGridControlUpdated(object sender, EventArgs e)
		{
			double angle = 0.0; double cosA = 1; double sinA = 0;

			// angle --> sinA & cosA
			if (m_grid is RectangularGrid)
			{
				RectangularGrid grd = m_grid as RectangularGrid;

				if (GetAngle(txtERA.Text, out angle, out cosA, out sinA))
				{
					UpdateCorner(grd.Controls[1], grd.Controls[2], grd.Controls[8], cosA, sinA);
					UpdateCorner(grd.Controls[3], grd.Controls[2], grd.Controls[4], cosA, sinA);
					UpdateCorner(grd.Controls[5], grd.Controls[6], grd.Controls[4], cosA, sinA);
					UpdateCorner(grd.Controls[7], grd.Controls[6], grd.Controls[8], cosA, sinA);
				}

				txtEX1.Text = grd.Controls[1].X.ToString("F3");
				txtEY1.Text = grd.Controls[1].Y.ToString("F3");
				txtEX2.Text = grd.Controls[5].X.ToString("F3");
				txtEY2.Text = grd.Controls[5].Y.ToString("F3");

				grd.Center.Assign(grd.Controls[0].X, grd.Controls[0].Y, 0);
				grd.LL.Assign(grd.Controls[1].X, grd.Controls[1].Y, 0);
				grd.UR.Assign(grd.Controls[5].X, grd.Controls[5].Y, 0);
				grd.GenerateGrid();
			}
		}

		/// <summary>
		/// Converts degrees to radians along with the cosine and sine, so 90 gives cos≈0 and sin=1.
		/// On a parse failure it returns false with angle 0, cos 1 and sin 0.
		/// </summary>
		private bool GetAngle(string textValue, out double angle, out double cosA, out double sinA)
		{
			angle = 0.0; cosA = 1; sinA = 0;
			if (double.TryParse(textValue, out angle))
			{
				angle = angle * (Math.PI / 180.0);
				cosA = Math.Cos(angle);
				sinA = Math.Sin(angle);
				return true;
			}
			return false;
		}

		/// <summary>
		/// UpdateCorner using the general algorithm.
		/// </summary>
		/// <param name="pt">Point to be updated</param>
		/// <param name="horz">Second vertex</param>
		/// <param name="vert">third vertex</param>
		/// <param name="cosA">cosine of the rotation angle</param>
		/// <param name="sinA">sine of the rotation angle</param>
		private void UpdateCorner(Marker pt, Marker horz, Marker vert, double cosA, double sinA)
		{
			// Places pt where the line through horz along the rotated x axis meets the line
			// through vert along the rotated y axis. At angle 0 this reduces to x=vert.X and
			// y=horz.Y.
			double cosSq = cosA * cosA;
			double sinSq = sinA * sinA;
			double mulSn = cosA * sinA;
			double xPt = cosSq * vert.X + sinSq * horz.X + mulSn * (vert.Y - horz.Y);
			double yPt = cosSq * horz.Y + sinSq * vert.Y + mulSn * (vert.X - horz.X);
			pt.Assign(xPt, yPt, false);
		}
		# endregion EXPANDING

		# region POLAR

		/// <summary>
		/// Copies the polar settings into m_grd_pol and always returns true. The center becomes
		/// whatever GetPoint returns, so the caller checks it for null.
		/// </summary>
		private bool GetPolarGridParameters()
		{
			// polar grid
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

		private void GeneratePolarGrid()
		{
			GetPolarGridParameters();
			if (m_grd_pol.Center == null) { return; }
			// Radii below 0.001 stop generation with an error dialog and leave the grid as it was.
			if (m_grd_pol.R1 < 0.001 || m_grd_pol.R2 < 0.001)
			{
				DialogService.Show("The radius is too small!\nThe grid is not generated.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// After generation, R1 and both counts are written back, as in the expanding case.
			m_grd_pol.GenerateGrid();
			txtPMinR.Text = m_grd_pol.R1.ToString("F3");
			txtPNA.Text = m_grd_pol.NX.ToString();
			txtPNR.Text = m_grd_pol.NY.ToString();

			// As with the expanding grid, the grid is made active only when both counts are
			// positive.
			m_ready = m_grd_pol.NX > 0 && m_grd_pol.NY > 0;
			if (m_ready) { SetGrid(m_grd_pol); }

			// bounding box update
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
		/// Proposes a polar center under the polygons, horizontally centered and a quarter of their
		/// height below the bottom edge. With ymin=0 and ymax=100, cy is -25. With no polygons, it
		/// writes 0,0.
		/// </summary>
		private void btnCalPPt0_Click(object sender, EventArgs e)
		{
			double cx = 0, cy = 0;
			if (m_polygons.Objects.Count > 0)
			{
				Bounds bounds = m_polygons.Bounds;
				double xmin = bounds.Min.X;
				double ymin = bounds.Min.Y;
				double xmax = bounds.Max.X;
				double ymax = bounds.Max.Y;
				cx = (xmin + xmax) * 0.5;
				cy = ymin - (ymax - ymin) * 0.25;
			}
			txtPX0.Text = cx.ToString("F3");
			txtPY0.Text = cy.ToString("F3");
		}

		/// <summary>
		/// Fills the start and end angles and the radius range from every polygon vertex around the
		/// center. It stops early when the center does not parse.
		/// </summary>
		private void btnCalPStartA_Click(object sender, EventArgs e)
		{
			double ox, oy, r, a, deg;
			deg = 180 / Math.PI;
			Point3D cen = Geometry.GetPoint(txtPX0.Text, txtPY0.Text);
			if (cen == null) { return; }
			Point3D ctroid = m_polygons.Centroid;

			// The angle window spans 360 degrees from minA, which is derived from the polygon
			// centroid when one exists, and -180 otherwise.
			double minA = -180;
			if (ctroid != null)
			{
				minA = Geometry.GetAngle(ctroid, cen, minA);
			}
			double maxA = minA + 360;

			double maxR = double.MinValue, minR = double.MaxValue;
			double minAng = double.MaxValue, maxAng = double.MinValue;

			int nPt = 0;
			foreach (Polyline3D plg in m_polygons.Objects)
			{
				foreach (Point3D pt in plg.Points)
				{
					ox = pt.X - cen.X;
					oy = pt.Y - cen.Y;
					r = Math.Sqrt(ox * ox + oy * oy);
					// Angles are measured clockwise from the +Y axis in degrees. A vertex due east
					// of the center gives 90, and one due north gives 0.
					a = 90 - Math.Atan2(oy, ox) * deg;
					// Each angle is wrapped into the window so the extremes are compared on one
					// continuous range.
					while (a < minA) { a += 360; }
					while (a > maxA) { a -= 360; }
					if (minR > r) { minR = r; }
					if (maxR < r) { maxR = r; }

					if (minAng > a) { minAng = a; }
					if (maxAng < a) { maxAng = a; }
					nPt++;
				}
			}

			// The boxes are updated only when more than two vertices were seen.
			if (nPt > 2)
			{
				txtPSA.Text = minAng.ToString("F3");
				txtPEA.Text = maxAng.ToString("F3");
				txtPMinR.Text = minR.ToString("F3");
				txtPMaxR.Text = maxR.ToString("F3");
			}
		}

		/// <summary>
		/// End angle = start + count × step. For example, 10 + 12×5 gives 70. Runs only for a
		/// positive count and step.
		/// </summary>
		private void btnCalPEndA_Click(object sender, EventArgs e)
		{
			double dphi, phi;
			double.TryParse(txtPSA.Text, out phi);
			double.TryParse(txtPDA.Text, out dphi);

			int col;
			int.TryParse(txtPNA.Text, out col);

			double ephi;

			if (col > 0 && dphi > 0)
			{
				ephi = phi + col * dphi;
				txtPEA.Text = ephi.ToString("F3");
			}
		}

		/// <summary>
		/// Step = span / count. Runs only for a positive count and a span where the end exceeds the
		/// start.
		/// </summary>
		private void btnCalPIncA_Click(object sender, EventArgs e)
		{
			double dphi, phi, ephi;
			double.TryParse(txtPSA.Text, out phi);
			double.TryParse(txtPEA.Text, out ephi);

			int col;
			int.TryParse(txtPNA.Text, out col);
			double h = ephi - phi;
			if (col > 0 && h > 0)
			{
				dphi = h / col;
				txtPDA.Text = dphi.ToString("F3");
			}
		}

		/// <summary>
		/// Count = span / step, rounded to the nearest whole number. A span of 60 with step 7 gives
		/// 8.57+0.5, which truncates to 9.
		/// </summary>
		private void btnCalPNumA_Click(object sender, EventArgs e)
		{
			double dphi, phi, ephi;
			double.TryParse(txtPSA.Text, out phi);
			double.TryParse(txtPEA.Text, out ephi);
			double.TryParse(txtPDA.Text, out dphi);

			int col;
			double h = ephi - phi;
			if (dphi > 0 && h > 0)
			{
				col = (int)(h / dphi + 0.5);
				txtPNA.Text = col.ToString();
			}
		}
		# endregion POLAR

	}
}
