/*
 * Draws the regions and polylines already cached in an EE_Contour onto a GDI+ surface. Draw first
 * stretches the ramp between the first and last contour level, so every later color lookup depends
 * on that call. It then fills regions when FillColor is set, and after that either strokes lines
 * with their labels or, when lines are hidden but labelling is on, places labels alone. Labels are
 * placed at fixed path-length steps along each polyline and rotated to match the local segment.
 * Any exception during drawing is caught and written to the console, and the surface keeps
 * whatever had been drawn before it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Contouring;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;

namespace EVRALIX.EEChart
{
    /// <summary>
    /// Draws a pre-computed EE_Contour's cached regions and line segments onto a
    /// GDI+ Graphics surface. Drawing-only contract: holds a reference to an
    /// EE_Contour that was computed BEFORE this object was constructed, plus the
    /// color ramp to draw with and the pen/style choices — and NOTHING else. No
    /// ctx, no mEditor, no grid, no data.
    /// </summary>
    public sealed class ContourGdiPainter
    {
        readonly EE_Contour m_contour;            // pre-computed, immutable-to-rendering
        readonly ColorRamp m_ramp;
        readonly ContourStyle m_style;            // pens + label font/align, from the host
        /// <summary>
        /// Its Font is replaced from m_style on every Draw, while the Brush and TextColor that
        /// DrawText uses keep LabelStyle's defaults.
        /// </summary>
        readonly LabelStyle m_labelStyle = new LabelStyle();

        /// <param name="contour">A fully-computed contour (regions + segments cached). Must not be null.</param>
        /// <param name="ramp">Color ramp to draw fills/lines with.</param>
        /// <param name="style">Resolved pens/label font/align. Null to use default ContourStyle.</param>
        public ContourGdiPainter(EE_Contour contour, ColorRamp ramp, ContourStyle style)
        {
            m_contour = contour ?? throw new ArgumentNullException(nameof(contour));
            m_ramp = ramp;
            m_style = style ?? new ContourStyle();
        }

        public void Draw(Graphics g)
        {
            try
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // With no levels, nothing is drawn, not even fills.
                int ilevel = m_contour.Levels != null ? m_contour.Levels.Length : 0;
                if (ilevel == 0)
                    return;

                // For example, levels {0, 5, 10} give the ramp the range 0 to 10, and both fills
                // and ramp-colored lines interpolate inside it.
                m_ramp.SetLimits(m_contour.Levels[0], m_contour.Levels[ilevel - 1]);

                m_labelStyle.Font = m_style.LabelFont;

                if (m_contour.FillColor)
                    FillColors(g);

                // Labels drawn along lines and labels drawn alone never both run in one Draw.
                if (m_contour.ShowLines)
                    DrawLines(g);
                else if (m_contour.LabelWithMajor || m_contour.LabelWithMinor)
                    DrawLabelsOnly(g);
            }
            catch (Exception e)
            {
                Console.Write("Failed to draw contour. Error: " + e.Message);
            }
        }

        // =====================  draw  =====================

        private void DrawLines(Graphics g)
        {
            float[] levels = m_contour.Levels;
            List<LinkedList<Vector2>>[] segments = m_contour.Segments;

            for (int j = 0; j < levels.Length; j++)
            {
                // Segments is indexed in step with Levels, and each entry holds every polyline for
                // that level.
                List<LinkedList<Vector2>> line = segments[j];
                if (line == null) continue;

                bool ismajor = m_contour.IsMajor(levels[j]);
                string zvalue = m_contour.FormatLevel(levels[j]);
                Pen pen = ismajor ? m_style.MajorLines : m_style.MinorLines;

                // This overwrites the Color of the pen held by the style, so after Draw the
                // style's pen keeps the color of the last level it drew.
                if (m_contour.LinesUseColorRamp)
                    pen.Color = m_ramp.Interpolate(levels[j], false);

                for (int ii = 0; ii < line.Count; ii++)
                {
                    LinkedList<Vector2> lc = line[ii];
                    m_contour.RemoveSpikes(lc);
                    DrawLines(g, lc, pen);

                    // Major levels always pass this test. DrawLabels then drops everything only
                    // when neither LabelWithMajor nor LabelWithMinor is set.
                    if (m_contour.LabelWithMinor | ismajor)
                        DrawLabels(g, lc, zvalue);
                }
            }
        }

        /// <summary>
        /// Runs the same per-level and per-polyline walk as DrawLines and applies the same
        /// major/minor filter, but never strokes a segment.
        /// </summary>
        private void DrawLabelsOnly(Graphics g)
        {
            float[] levels = m_contour.Levels;
            List<LinkedList<Vector2>>[] segments = m_contour.Segments;

            // Label-only variant draws labels without drawing the line segments.
            for (int j = 0; j < levels.Length; j++)
            {
                List<LinkedList<Vector2>> line = segments[j];
                if (line == null) continue;

                bool ismajor = m_contour.IsMajor(levels[j]);
                if (!(m_contour.LabelWithMinor | ismajor))
                    continue;

                string zvalue = m_contour.FormatLevel(levels[j]);

                for (int ii = 0; ii < line.Count; ii++)
                {
                    LinkedList<Vector2> lc = line[ii];
                    m_contour.RemoveSpikes(lc);
                    DrawLabels(g, lc, zvalue);
                }
            }
        }

        private void DrawLines(Graphics g, LinkedList<Vector2> linked, Pen pen)
        {
            if (linked == null) return;

            PointF[] pts = new PointF[linked.Count];
            int ii = 0;
            foreach (Vector2 vv in linked)
            {
                pts[ii] = new PointF(vv.X, vv.Y);
                ii += 1;
            }

            g.DrawLines(pen, pts);
        }

        /// <summary>
        /// Walks the polyline while adding up its path length, and puts one label each time the
        /// total passes the next multiple of LabelSpacing.
        /// </summary>
        private void DrawLabels(Graphics g, LinkedList<Vector2> linked, string zvalue)
        {
            if (linked == null) return;
            if (!m_contour.LabelWithMajor && !m_contour.LabelWithMinor) return;

            double angle;
            double cumulative = 0, lasttotal = 0;
            Vector2 lastxy = new Vector2();

            double lspacings = m_contour.LabelSpacing;
            // The -999 marks that no previous vertex has been read yet, so the first vertex only
            // sets the start point.
            lastxy.X = -999;

            foreach (var vv in linked)
            {
                if (lastxy.X == -999)
                {
                    lastxy.X = vv.X;
                    lastxy.Y = vv.Y;
                    continue;
                }

                lasttotal = cumulative;
                // Each segment's length is divided by 96 before it is added, and the total is
                // compared against LabelSpacing on that scale.
                cumulative += Math.Sqrt(Math.Pow(vv.X - lastxy.X, 2) + Math.Pow(vv.Y - lastxy.Y, 2)) / 96.0;

                // Several labels can fall on one long segment. For example, with spacing 1, a
                // total of 0.5 before the segment and 2.5 after it, labels land 25% and 75% along
                // the segment, and the next threshold becomes 3.
                while (cumulative > lspacings)
                {
                    double fraction = (lspacings - lasttotal);
                    double range2 = cumulative - lasttotal;

                    double xtmp = lastxy.X + (vv.X - lastxy.X) * fraction / range2;
                    double ytmp = lastxy.Y + (vv.Y - lastxy.Y) * fraction / range2;

                    TextLabel ll = new TextLabel(xtmp, ytmp, 0, zvalue);

                    // A vertical segment gets π/2 and a zero-length one gets 0. Otherwise Atan of
                    // the slope keeps the angle within ±π/2, so the text never appears upside
                    // down.
                    if (Math.Abs(vv.X - lastxy.X) < Constants.EPSILON6)
                    {
                        if (Math.Abs(vv.Y - lastxy.Y) < Constants.EPSILON6)
                            angle = 0.0;
                        else
                            angle = (Math.PI / 2.0);
                    }
                    else
                    {
                        angle = (lastxy.Y - vv.Y) / (lastxy.X - vv.X);
                        angle = Math.Atan(angle);
                    }

                    ll.Angle = (float)angle;
                    ll.Style.Align = (int)m_style.LabelAlign;

                    // Contour labels get the outline halo so colored fill behind them doesn't
                    // bleed through and the text stays legible.
                    DrawText(g, ll, angle, true);
                    lspacings = lspacings + m_contour.LabelSpacing;
                }

                lastxy.X = vv.X;
                lastxy.Y = vv.Y;
            }
        }

        /// <summary>
        /// Moves the anchor by half the text height at right angles to the label for TopCenter and
        /// BottomCenter, then translates and rotates the surface so the text can be drawn at the
        /// origin.
        /// </summary>
        private void DrawText(Graphics g, TextLabel label, double angle = 0, bool outlined = true)
        {
            double xx, yy;

            SizeF size = g.MeasureString(label.Text, m_style.LabelFont);

            xx = label.Position.X;
            yy = label.Position.Y;

            if (label.Style.Align == (int)EVRALIX.Common.Geometry.TextAlign.TopCenter)
            {
                xx = xx + size.Height * Math.Sin(angle) / 2;
                yy = yy - size.Height * Math.Cos(angle) / 2;
            }
            else if (label.Style.Align == (int)EVRALIX.Common.Geometry.TextAlign.BottomCenter)
            {
                xx = xx - size.Height * Math.Sin(angle) / 2;
                yy = yy + size.Height * Math.Cos(angle) / 2;
            }

            g.TranslateTransform((float)xx, (float)yy, MatrixOrder.Append);
            g.RotateTransform((float)(angle * 180.0 / Math.PI));

            if (!outlined)
                g.DrawString(label.Text, m_labelStyle.Font, m_labelStyle.Brush, -size.Width / 2, -size.Height / 2);
            else
                CustomDraw.DrawOutlinedText(g, label.Text, m_labelStyle.Font, 0, 0, new Pen(m_labelStyle.TextColor), null);

            // Resets to the identity transform, not to any transform the Graphics carried before
            // this call.
            g.ResetTransform();
        }

        private void FillColors(Graphics g)
        {
            Brush brush;
            float[] levels = m_contour.Levels;
            int lnum = levels != null ? levels.Length : 0;

            IReadOnlyList<EVRALIX.Visualization.Contouring.ContourRegion> regions = m_contour.CRegions;
            for (int i = 0; i < regions.Count; i++)
            {
                float zvalue = regions[i].Value;
                if (lnum > 0)
                {
                    // Region values are clamped to the first and last levels. For example, with
                    // levels 0 to 10, a region valued 12 is filled with the color for 10.
                    if (zvalue > levels[lnum - 1]) zvalue = levels[lnum - 1];
                    else if (zvalue < levels[0]) zvalue = levels[0];
                }
                Color color = m_ramp.Interpolate(zvalue, false);
                brush = new SolidBrush(color);

                PointF[] pts = new PointF[regions[i].Points.Count];
                for (int ii = 0; ii < regions[i].Points.Count; ii++)
                    pts[ii] = new PointF((float)regions[i].Points[ii].X, (float)regions[i].Points[ii].Y);

                g.FillPolygon(brush, pts);
            }
        }
    }
}
