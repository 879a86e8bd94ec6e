using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.Json;

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Contouring;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;

using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The top layer of the cell pane: colored contour bands and contour lines/labels.
    ///
    /// Bands are filled as polygons colored from the <see cref="ColorRamp"/>, lines emit 
    /// one polyline per contour segment, and labels are collected into <see cref="Labels"/>
    /// for a separate shape-bake pass (<see cref="ContourLabelMapLayer"/>).
    /// </summary>
    public sealed class ContourMapLayer : MapLayer
    {
        /// <summary>The EFDC contour model state (levels, regions, segments).</summary>
        private EE_Contour m_contour;

        public ContourMapLayer(EE_Contour contour, ColorRamp ramp)
            : this()
        {
            m_contour = contour ?? throw new ArgumentNullException(nameof(contour));
            // The ramp may be null here, but Render uses it without a check once levels exist.
            ColorRamp = ramp;
        }

        /// <summary>How contour lines/labels are drawn. Fills come from <see cref="ColorRamp"/>.</summary>
        public ContourStyle Style { get; set; } = new();

        /// <summary>
        /// The contour's value labels - one <see cref="TextLabel"/> per spacing interval 
        /// along the lines, baked to shapes by the contour's <see cref="ContourLabelMapLayer"/>.
        /// Rebuilt on every render that shows lines, cleared otherwise.
        /// </summary>
        public LabelList Labels { get; } = new();

        public ContourMapLayer() { this.Name = "Contour"; this.IsSelectable = false; }

        /// <summary>The contour this layer draws - null until the model's first contour exists.</summary>
        public EE_Contour Contour { get => m_contour; set => m_contour = value; }

        /// <summary>
        /// The band/line palette.
        /// </summary>
        public ColorRamp ColorRamp { get; set; }

        /// <summary>
        /// Model-to-view; null draws the contour grid in place. Applied at emit so the
        /// contour data is never mutated.
        /// </summary>
        public ICoordinateTransform2D LayerToView { get; set; }

        public override void Render(IRenderContext ctx, IViewport view)
        {
            if (m_contour is null)
                return;

            float[] levels = m_contour.Levels;
            if (levels is null || levels.Length == 0)
                return;

            // let the colour ramp know what our contour data range is, so it can
            // return the correct colours.
            this.ColorRamp.SetLimits(levels[0], levels[levels.Length - 1]);
            // Set again on every render, so a reverse flag set directly on the ramp does not last.
            this.ColorRamp.IsReverse = m_contour.IsReverse;
            // and the labels use the style font
            this.Labels.Style.Font = this.Style.LabelFont;

            // Fills are drawn before lines so the lines sit on top.
            if (m_contour.FillColor)
                RenderFills(ctx, levels);

            if (m_contour.ShowLines)
                RenderLines(ctx, view, levels);
            else
                this.Labels.Clear();
        }

        private void RenderFills(IRenderContext ctx, float[] levels)
        {
            int n = levels.Length;
            IReadOnlyList<Visualization.Contouring.ContourRegion> regions = m_contour.CRegions;

            for (int i = 0; i < regions.Count; i++)
            {
                // Region values are clamped into the level range before the color lookup; with
                // levels 0..10, a value of 12 is colored as 10.
                float v = regions[i].Value;
                if (v > levels[n - 1])
                    v = levels[n - 1];
                else if (v < levels[0])
                    v = levels[0];

                Color c = this.ColorRamp.Interpolate(v, false);
                List<Vector2d> pts = regions[i].Points;
                Vector3d[] tri = new Vector3d[pts.Count];
                for (int k = 0; k < pts.Count; k++)
                    tri[k] = ToView(pts[k].X, pts[k].Y);

                ctx.FillPolygon(tri, new FillStyle(c));
            }
        }

        private void RenderLines(IRenderContext ctx, IViewport view, float[] levels)
        {
            this.Labels.Clear();
            List<LinkedList<Vector2>>[] segments = m_contour.Segments;

            // Segments are indexed by level, so they need at least one entry per level. A null
            // entry means no line at that level.
            for (int c = 0; c < levels.Length; c++)
            {
                List<LinkedList<Vector2>> level = segments[c];
                if (level is null)
                    continue;

                bool major = m_contour.IsMajor(levels[c]);

                // pen color
                PenStyle pen = (major ? this.Style.MajorLines : this.Style.MinorLines).ToPenStyle();
                // Only the color is replaced; the width and the rest of the pen come from the
                // style.
                if (m_contour.LinesUseColorRamp)
                    pen = pen with { Color = ColorRamp.Interpolate(levels[c], false) };

                string label = m_contour.FormatLevel(levels[c]);

                for (int i = 0; i < level.Count; i++)
                {
                    LinkedList<Vector2> linked = level[i];
                    EmitPolyline(ctx, linked, in pen);

                    if (major ? this.m_contour.LabelWithMajor : this.m_contour.LabelWithMinor)
                        AddLabels(view, linked, label);
                }
            }
        }

        /// <summary>
        /// Emit one contour segment as a polyline, applying the model-to-view transform at emit.
        /// </summary>
        private void EmitPolyline(IRenderContext ctx, LinkedList<Vector2> linked, in PenStyle style)
        {
            // A segment with fewer than two points cannot form a line and is skipped.
            if (linked is null || linked.Count < 2)
                return;

            Vector3d[] pts = new Vector3d[linked.Count];
            int i = 0;
            foreach (Vector2 p in linked)
                pts[i++] = ToView(p.X, p.Y);
            ctx.DrawPolyline(pts, in style);
        }

        /// <summary>Lay down value labels along the polyline once the screen path passes each interval.</summary>
        private void AddLabels(IViewport view, LinkedList<Vector2> linked, string zvalue)
        {
            if (linked is null || m_contour.LabelSpacing <= 0)
                return;

            double distance = 0; // screen path length, in inches at 96 DPI
            double dx = 0;       // path length at the previous vertex
            double chunk = m_contour.LabelSpacing;
            bool first = true;
            Vector2 lastWorld = new Vector2();
            Vector2d lastScreen = new Vector2d();

            foreach (Vector2 p in linked)
            {
                // Screen distances use the transformed point, but the label itself is placed from
                // the untransformed point.
                Vector2d screenPt = view.WorldToScreen(ToView(p.X, p.Y));

                if (first)
                {
                    first = false;
                    lastWorld = p;
                    lastScreen = screenPt;
                    continue;
                }

                double factor = 0; // screen
                // Pixels are turned into inches at 96 per inch, so LabelSpacing is in inches of
                // screen path; for example, 144 px adds 1.5.
                factor += (screenPt - lastScreen).Length / 96.0; // 96 DPI

                dx = distance;
                distance += factor;

                // Strictly greater, so with spacing 1.5 a 288 px (3.0 in) first segment gets one
                // label at its midpoint. The second label is placed only once the path passes 3.0.
                // No label is placed at the start of the path.
                while (distance > chunk)
                {
                    // path distance from the previous vertex to the label
                    double d = chunk - dx;

                    // on-screen segment distance
                    double wd = distance - dx;
                    // This is always in [0, 1): dx <= chunk < distance, so wd > 0, and a
                    // zero-length segment never reaches this loop.
                    double ext = d / wd;

                    // the interpolated label position on this screen segment
                    double wx = lastWorld.X + (p.X - lastWorld.X) * ext;
                    double wy = lastWorld.Y + (p.Y - lastWorld.Y) * ext;

                    TextLabel label = new TextLabel(wx, wy, 0, zvalue);
                    label.Angle = ReadableAngle(screenPt - lastScreen);
                    label.Style.Align = (int)this.Style.LabelAlign;
                    this.Labels.Add(label);

                    chunk += m_contour.LabelSpacing; // next label
                }

                lastWorld = p;
                lastScreen = screenPt;
            }
        }

        /// <summary>
        /// A label angle in degrees along a screen-space segment, folded into (-90, 90] 
        /// so the text never reads upside down. A near-zero segment gives 0.
        /// </summary>
        public static float ReadableAngle(Vector2d screenDelta)
        {
            if (screenDelta.LengthSquared < 1e-12)
                return 0;

            // For example, (-1, 0) gives 180, which folds to 0, and (0, -1) gives -90, which folds
            // to 90.
            double deg = Math.Atan2(screenDelta.Y, screenDelta.X) * 180.0 / Math.PI;
            if (deg > 90)
                deg -= 180;
            else if (deg <= -90)
                deg += 180;

            return (float)deg;
        }

        /// <summary>
        /// Apply the optional <see cref="LayerToView"/> transform at emit. 
        /// <see cref="EE_Contour.CRegions"/> and <see cref="EE_Contour.Segments"/>
        /// are never mutated - the transform is a render-layer concern.
        /// </summary>
        private Vector3d ToView(double x, double y)
        {
            // The transform overwrites x and y in place. With no transform the point passes
            // through unchanged, and z is always 0.
            LayerToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0);
        }
    }
}
