/*
 * Maps world coordinates onto a pixel plot area and draws points, text, lines, polylines, arcs,
 * rectangles, ellipses and polyline layers with System.Drawing. The view extent and plot area feed
 * ViewChange, which derives one uniform scale plus x and y offsets. ToScreen and FromScreen both
 * read that shared state, so every change to the view or plot area has to pass through ViewChange
 * before drawing. Zoom and pan helpers rebuild the view extent from screen points and then
 * recompute. Screen y grows downward, so world y is flipped against the plot height.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.ViewLayers;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EVRALIX.Common.Graphics
{
    public class Graph2D
	{
		protected Bitmap m_bitmap; // drawing surface
        protected RectangleF m_PlotArea;    // drawing device bounds
        protected RectangleF m_FullExt;
		protected RectangleF m_ViewExt;
		/// <summary>
		/// View extent kept for ViewPreviuos; updated by the ViewExtent setter, SaveView,
		/// ViewFullExtent and ViewPreviuos, but not by SetView, ShiftView or ScaleViewAtPoint.
		/// </summary>
		protected RectangleF m_PrevExt;
		/// <summary>
		/// Pixels per world unit, and the pixel offsets added after scaling, all derived in
		/// ViewChange.
		/// </summary>
		protected float m_Scale = 1.0f;
		protected float m_Xoffset, m_Yoffset;
		public RectangleF PlotArea
		{
			get { return m_PlotArea; }
			set { m_PlotArea = value; Resize(); ViewChange(); }
		}
		public RectangleF FullExtent
		{
			get { return m_FullExt; }
			set { m_FullExt = value; }
		}
		// The visible extent. Top left and bottom right coordinates.
		public RectangleF ViewExtent
		{
			get { return m_ViewExt; }
			set
			{
				// Assigning an equal extent leaves PrevExtent untouched, so a repeated assignment
				// does not overwrite the saved view.
				if (m_ViewExt != value)
				{
					m_PrevExt = m_ViewExt;
					m_ViewExt = value;
					ViewChange();
				}
			}
		}
		public RectangleF PrevExtent {
			get { return m_PrevExt; }
		}
		public int UTMZone;
		public bool isGeoCoordinate = false;

		public Graph2D()
        {
        }

        /// <summary>
        /// Width and height are x2 - x1 and y2 - y1 with no reordering, so (x1, y1) must be the
        /// minimum corner; SetView with four floats follows the same rule.
        /// </summary>
        public void SetExtent(float x1, float y1, float x2, float y2)
		{
			m_FullExt = new RectangleF(x1, y1, x2 - x1, y2 - y1);
		}

		public void SetView(float x1, float y1, float x2, float y2)
		{
			m_ViewExt = new RectangleF(x1, y1, x2 - x1, y2 - y1);
			ViewChange();
		}

		public void SetView(Point3D p1, Point3D p2)
		{
			m_ViewExt = Rectangle(p1, p2);
			ViewChange();
		}

		// Zoom to both points
		public void SetView(PointF p1, PointF p2)
		{
			// Both screen corners go back to world coordinates through the current transform, and
			// the Point3D overload reorders them, so a drag in any direction gives the same view.
			Point3D pv1 = FromScreen(p1);
			Point3D pv2 = FromScreen(p2);
			SetView(pv1, pv2);
		}

		// Zoom to the point and shift it by dx, dy
		public void ShiftView(PointF p1, PointF p2)
		{
			Point3D pv1 = FromScreen(p1);
			Point3D pv2 = FromScreen(p2);
			// Moving the origin by pv1 - pv2 makes the world point that was under p1 appear under
			// p2 after ViewChange, so the map follows the drag; width and height stay the same.
			m_ViewExt.X += (float)(pv1.X - pv2.X);
			m_ViewExt.Y += (float)(pv1.Y - pv2.Y);
			ViewChange();
		}

		/// pt in world coordinates
		/// <param name="pt"></param>
		/// <param name="scale"></param>
		public void ScaleViewAtPoint(Point3D pt, float scale)
		{
			// Keeps pt fixed on screen while the size is multiplied by scale. For example, view X
			// 0, width 100, pt.X 50 and scale 0.5 give x 25 and width 50, spanning 25 to 75 around
			// 50. Scales below 1 zoom in.
			float x = (float)(scale * m_ViewExt.X + (1f - scale) * pt.X);
			float y = (float)(scale * m_ViewExt.Y + (1f - scale) * pt.Y);
			float w = scale * m_ViewExt.Width;
			float h = scale * m_ViewExt.Height;
			m_ViewExt = new RectangleF(x, y, w, h);
			ViewChange();
		}

		public void Resize()
		{
		}

		// View or plot area changed, calc necessary matrices
		public void ViewChange()
		{
			// Are we zoomed to zero area?
			if (m_ViewExt.Width == 0 || m_ViewExt.Height == 0) return;

			// View's aspect ratio, scale in x and y
			float sx = m_PlotArea.Width / m_ViewExt.Width;
			// Reached only for a view of non-zero size; a zero-width or zero-height view returns
			// early and leaves the previous scale and offsets in force.
			float sy = m_PlotArea.Height / m_ViewExt.Height;

			// Smallest scale determines view
			if (sx < sy)
			{
				// The smaller ratio serves both axes so the whole view fits undistorted; the other
				// axis gets spare pixels, split evenly by the centring term.
				m_Scale = sx;
				m_Xoffset = -m_Scale * m_ViewExt.X;
				m_Yoffset = -m_Scale * m_ViewExt.Y + (m_PlotArea.Height - m_Scale * m_ViewExt.Height) / 2;
			}
			else
			{
				m_Scale = sy;
				// Example: plot 800x400 and view 0,0 100x100 give sx 8 and sy 4, so the scale is 4
				// and Xoffset is (800 - 400) / 2 = 200; world 50,50 then lands at pixel 400,200.
				m_Xoffset = -m_Scale * m_ViewExt.X + (m_PlotArea.Width - m_Scale * m_ViewExt.Width) / 2;
				m_Yoffset = -m_Scale * m_ViewExt.Y;
			}
		}

		public void SaveView()
		{
			m_PrevExt = m_ViewExt;
		}

		// Back to previous view
		public void ViewPreviuos()
		{
			// Swaps current and previous rather than overwriting, so two calls return to the
			// starting view.
			RectangleF r = m_ViewExt;
			m_ViewExt = m_PrevExt;
			m_PrevExt = r;
			ViewChange();
		}

		// Zoom All , with adjustment so that there is a boundary of space shown around the map
		public void ViewFullExtent()
		{
			m_PrevExt = m_ViewExt;
			// Adds 10% of the full size on each side: a full extent from 0 to 100 becomes a view
			// from -10 to 110, width 120.
			float w = (float)0.10 * m_FullExt.Width;
			float h = (float)0.10 * m_FullExt.Height;
			m_ViewExt = new RectangleF(m_FullExt.X - w, m_FullExt.Y - h,
									   m_FullExt.Width + 2 * w, m_FullExt.Height + 2 * h);
			ViewChange();
		}

		/// <summary>
		/// Bounding box from the minimum and maximum edges of both; an empty RectangleF still pulls
		/// the result toward its position at 0,0.
		/// </summary>
		public static RectangleF UnionExtent(RectangleF e1, RectangleF e2)
		{
			float X1 = (e1.X < e2.X ? e1.X : e2.X);
			float Y1 = (e1.Y < e2.Y ? e1.Y : e2.Y);
			float X2 = (e1.X + e1.Width > e2.X + e2.Width ? e1.X + e1.Width : e2.X + e2.Width);
			float Y2 = (e1.Y + e1.Height > e2.Y + e2.Height ? e1.Y + e1.Height : e2.Y + e2.Height);
			return new RectangleF(X1,Y1,X2-X1,Y2-Y1);
		}

		/// <summary>
		/// Orders the corners per axis, so width and height come out non-negative whichever corner
		/// comes first.
		/// </summary>
		public static RectangleF Rectangle(PointF p1, PointF p2)
		{
			float xmin;
			float ymin;
			float xmax;
			float ymax;

			if (p1.X < p2.X) { xmin = p1.X; xmax = p2.X; }
			else { xmin = p2.X; xmax = p1.X; }
			if (p1.Y < p2.Y) { ymin = p1.Y; ymax = p2.Y; }
			else { ymin = p2.Y; ymax = p1.Y; }
            return new RectangleF(xmin, ymin, xmax - xmin, ymax - ymin);
        }

		public static RectangleF Rectangle(Point3D p1, Point3D p2)
		{
			double xmin;
			double ymin;
			double xmax;
			double ymax;

			if (p1.X < p2.X) { xmin = p1.X; xmax = p2.X; }
			else { xmin = p2.X; xmax = p1.X; }
			if (p1.Y < p2.Y) { ymin = p1.Y; ymax = p2.Y; }
			else { ymin = p2.Y; ymax = p1.Y; }
            return new RectangleF((float) xmin, (float) ymin, (float) (xmax - xmin), (float) (ymax - ymin));
        }


		public PointF ToScreen(Point3D point)
		{
            // A null point maps to PointF.Empty, pixel 0,0, instead of throwing.
            if (point == null) return PointF.Empty;
            double X = point.X;
            double Y = point.Y;
            float xnew;
            float ynew;
            // With isGeoCoordinate set, X and Y first go through Projection.Geo_2_UTM in zone
            // UTMZone, so the view extent must be in those projected units.
            if (isGeoCoordinate)
            {
                Projection proj = new Projection
                {
                    Zone = UTMZone
                };

                proj.Geo_2_UTM(point.X, point.Y, out X, out Y);
            }
            xnew = (float)(m_Scale * (X) + m_Xoffset);
            // Subtracting from the plot height flips y so that larger world y is drawn higher.
            ynew = m_PlotArea.Height - (float)(m_Scale * (Y) + m_Yoffset);
            return new PointF(xnew, ynew);
        }

		public Point3D FromScreen(PointF point)
		{
			// Inverts the scale, offset and y flip of ToScreen only; the Geo_2_UTM step is not
			// undone, so results are in the same plane as the view extent.
			double X = (point.X - m_Xoffset) / m_Scale;
			double Y = (m_PlotArea.Height - point.Y - m_Yoffset) / m_Scale;
			return new Point3D(X, Y, 0.0);
		}

		/// <summary>
		/// Converts a pixel distance to a map distance
		/// </summary>
		/// <param name="distance">The pixel distance, 10 pixels for example</param>
		/// <returns>The map distance</returns>
		public float Scaled(int distance)
		{
			// Example: at 4 pixels per unit, 10 pixels is 2.5 map units.
			return distance / m_Scale;
		}
		public void DrawPoint(System.Drawing.Graphics g, Point3D point, Pen pen = null, Brush brush = null, float size = 4, PointStyle style = PointStyle.Square)
		{
			// Size is in pixels and every shape is centred on the projected point; Cross draws a
			// filled square behind its two strokes.
			if (style == PointStyle.Hidden) return;
			pen = pen ?? Pens.Black;
			brush = brush ?? (new SolidBrush(System.Drawing.Color.Yellow)); // Default color if unspecified from symbology
			PointF xy = ToScreen(point);
			switch (style)
			{
				case PointStyle.Square:
					g.FillRectangle(brush, xy.X - size / 2, xy.Y - size / 2, size, size);
					g.DrawRectangle(pen, xy.X - size / 2, xy.Y - size / 2, size, size);
					break;
				case PointStyle.Circle:
					g.FillEllipse(brush, xy.X - size / 2, xy.Y - size / 2, size, size);
					g.DrawEllipse(pen, xy.X - size / 2, xy.Y - size / 2, size, size);
					break;
				case PointStyle.Cross:
					g.FillRectangle(brush, xy.X - size / 2, xy.Y - size / 2, size, size);
					g.DrawLine(pen, xy.X - size / 2, xy.Y, xy.X + size / 2, xy.Y);
					g.DrawLine(pen, xy.X, xy.Y - size / 2, xy.X, xy.Y + size / 2);
					break;
				case PointStyle.CrossCircle:
                    g.FillEllipse(brush, xy.X - size / 2, xy.Y - size / 2, size, size);
                    g.DrawEllipse(pen, xy.X - size / 2, xy.Y - size / 2, size, size);
                    g.DrawLine(pen, xy.X - size / 2, xy.Y, xy.X + size / 2, xy.Y);
                    g.DrawLine(pen, xy.X, xy.Y - size / 2, xy.X, xy.Y + size / 2);
                    break;
			}
		}

		public void DrawString(System.Drawing.Graphics g, string text, Point3D point, Font font, Brush brush = null)
		{
			brush = brush ?? Brushes.Black;
			// The projected point becomes the text's top-left corner, not its centre.
			PointF xy = ToScreen(point);
			g.DrawString(text, font, brush, xy);
		}

		public void DrawLine(System.Drawing.Graphics g, Point3D pt1, Point3D pt2, Pen pen = null)
		{
			if (pt1 == null || pt2 == null) return;
			if (pen == null) pen = Pens.Black;
			PointF xy1 = ToScreen(pt1);
			PointF xy2 = ToScreen(pt2);
			g.DrawLine(pen, xy1, xy2);
		}

		public void DrawPolyline(System.Drawing.Graphics g, Polyline3D line, Pen pen=null)
		{
			// Each consecutive pair of points becomes one segment, reusing the previously
			// projected point.
			if (line.Points.Count < 2) return;
			if (pen == null) pen = Pens.Black;
			PointF pt_prev = ToScreen(line.Points[0]);
			PointF pt_new;
			for (int i = 1; i < line.Points.Count; i++)
			{
				pt_new = ToScreen(line.Points[i]);
				g.DrawLine(pen, pt_prev, pt_new);
				pt_prev = pt_new;
			}
		}

		public void DrawArc(System.Drawing.Graphics g, Point3D pt, float radius, float start, float end, Pen pen = null)
		{
			// Radius is in world units and is turned into pixels here.
			radius *= m_Scale;
			if (pen == null) pen = Pens.Black;
			PointF p = ToScreen(pt);
			float x = (p.X - radius);
			float y = (p.Y - radius);
			float d = 2 * radius;
			float s = end - start;
			// GDI+ measures angles clockwise from the positive x axis, so adding 270 puts angle 0
			// at the top; start 0 and end 90 sweep from top to right.
			g.DrawArc(pen, x, y, d, d, 270 + start, s);
		}

		public void DrawRectangle(System.Drawing.Graphics g, Point3D pt, float w, float h, Pen pen=null)
		{
			if (pen == null) pen = Pens.Black;
			PointF p = ToScreen(pt);
			// Width and height are pixels, not world units, so the shape keeps its size when
			// zooming; DrawEllipse does the same.
			float x = p.X - w / 2;
			float y = p.Y - h / 2;
			g.DrawRectangle(pen, x, y, w, h);
		}

		public void DrawEllipse(System.Drawing.Graphics g, Point3D pt, float w, float h, Pen pen = null)
		{
			if (pen == null) pen = Pens.Black;
			PointF p = ToScreen(pt);
			float x = p.X - w / 2;
			float y = p.Y - h / 2;
			g.DrawEllipse(pen, x, y, w, h);
		}
        public void DrawLayer(System.Drawing.Graphics g, Layer layer, Pen pen=null)
        {
			if (pen == null) pen = Pens.Black;
            // Every object is drawn with the same pen, one DrawPolyline call each, so polylines
            // with fewer than two points are skipped.
            foreach (Polyline3D poly in layer.Objects)
            {
                DrawPolyline(g, poly, pen);
            }
        }
	}
}
