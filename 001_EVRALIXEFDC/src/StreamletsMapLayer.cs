using System;
using System.Drawing;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A moving-particle flow layer rendered inside the EFDC map panel. Particles march across the
    /// domain each frame: a head arrow riding a fading tail. The seed box follows the current view.</summary>
    internal sealed class StreamletsMapLayer : MapLayer
    {
        // Eases the tail fade off toward its oldest sample.
        private const double FadeExponent = 1.5;
        // Smallest on-screen step, in pixels, used to size the head arrows.
        private const double MinHeadPixels = 6.0;

        private readonly StreamParticles m_particles;
        private readonly StreamletOptions m_options;
        /// <summary>
        /// Scratch vertex and color buffers shared by the trail and head batches. Only EmitTrails
        /// sizes them, so the heads depend on that call running first.
        /// </summary>
        private Vector3d[] m_pts = Array.Empty<Vector3d>();
        private Color[] m_colors = Array.Empty<Color>();

        /// <summary>Tail and arrow color (resolved from the stream-lines color setting).</summary>
        public Color TrailColor { get; set; } = Color.White;

        /// <summary>Head arrow length factor passed to the glyph builder.</summary>
        public double HeadLength { get; set; } = 0.25;

        /// <summary>Head arrow width factor passed to the glyph builder.</summary>
        public double HeadWidth { get; set; } = 0.05;

        /// <summary>Whether the seed box may re-seed the particle population when it changes.</summary>
        public bool AllowSeedReset { get; set; } = true;

        /// <param name="particles">The shared particle simulation.</param>
        /// <param name="options">The stream-lines configuration.</param>
        public StreamletsMapLayer(StreamParticles particles, StreamletOptions options)
        {
            m_particles = particles ?? throw new ArgumentNullException(nameof(particles));
            m_options = options ?? throw new ArgumentNullException(nameof(options));
            Name = "Streamlets";
            IsSelectable = false;
        }

        /// <summary>World-to-view transform from the panel hook; null draws raw world coordinates.</summary>
        public ICoordinateTransform2D LayerToView { get; set; }

        /// <summary>View-to-world transform from the panel hook; null draws raw world coordinates.</summary>
        public ICoordinateTransform2D ViewToLayer { get; set; }

        /// <summary>How trail samples are colored: solid (off), speed, or scalar magnitude.</summary>
        public StreamColorBySource ColorBySource { get; set; }

        /// <summary>The Current page's ramp; colors trail vertices by speed or decoded scalar.</summary>
        public ColorRamp ColorRamp { get; set; }

        /// <summary>The speed raster, sampled for per-vertex speed color.</summary>
        internal VelocityRaster VelocityRasterSource { get; set; }

        /// <summary>The decoded scalar raster for scalar color, or null.</summary>
        internal ScalarRaster ScalarRasterSource { get; set; }

        /// <summary>Draw calls issued by the most recent Render; used by tests.</summary>
        public int LastBatchCount { get; private set; }

        #region  --- Render ---

        /// <summary>Draws every live particle's tail and head; off or empty renders nothing.</summary>
        public override void Render(IRenderContext ctx, IViewport view)
        {
            // Reset before any early return, so a frame that draws nothing reports zero batches.
            LastBatchCount = 0;
            if (!m_options.On || m_particles.Count == 0) { return; }
            // Runs once per rendered frame. SetSeedBox ignores a box unchanged within its
            // tolerance, so a still view does not rebuild the slot table.
            UpdateSeedBox(view);
            int trailLen = m_particles.TrailLength;
            if (trailLen < 2) { return; }

            var pen = new PenStyle(TrailColor, (float)m_options.Width);
            // Trails go first because they size the shared buffers the heads reuse, and the heads
            // are then drawn over them.
            EmitTrails(ctx, trailLen, in pen);
            EmitHeads(ctx, view, in pen);
        }

        /// <summary>Sets the particle seed box from the current view corners.</summary>
        /// <remarks>The four view corners are projected view-to-world-to-layer; the box is their
        /// bounds widened by 15% on each axis so a pan carries particles in from just off edge.</remarks>
        private void UpdateSeedBox(IViewport view)
        {
            double w = view.WidthPx;
            double h = view.HeightPx;
            // The negated tests also reject NaN sizes; the previous seed box is kept.
            if (!(w > 0.0) || !(h > 0.0)) { return; }

            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            for (int i = 0; i < 4; i++)
            {
                // Corners in order (0,0), (w,0), (w,h), (0,h). All four are projected because
                // under a rotating transform any corner can be the extreme one.
                double cx = (i == 1 || i == 2) ? w : 0.0;
                double cy = (i == 2 || i == 3) ? h : 0.0;
                Vector3d world = view.ScreenToWorld(new Vector2d(cx, cy));
                double lx = world.X, ly = world.Y;
                // A null transform seeds in raw world coordinates.
                if (ViewToLayer != null) { ViewToLayer.Transform(lx, ly, out lx, out ly); }
                // A corner that fails to project leaves the previous box in place.
                if (double.IsNaN(lx) || double.IsNaN(ly)) { return; }
                if (lx < minX) { minX = lx; }
                if (lx > maxX) { maxX = lx; }
                if (ly < minY) { minY = ly; }
                if (ly > maxY) { maxY = ly; }
            }

            double boxW = maxX - minX, boxH = maxY - minY;
            // Example: a box 1000 by 400 layer units gains 150 and 60 on each side, 1300 by 520 in
            // all.
            double band = boxW * 0.15, extentBand = boxH * 0.15;
            m_particles.SetSeedBox(minX - band, minY - extentBand, maxX + band, maxY + extentBand, AllowSeedReset);
        }

        /// <summary>Builds one fading batch over every particle's recorded tail samples.</summary>
        private void EmitTrails(IRenderContext ctx, int trailLen, in PenStyle pen)
        {
            int particles = m_particles.Count;
            // Two vertices per tail segment, at most trailLen - 1 segments. The particles * 4 term
            // covers the four head vertices per particle written later into the same buffers.
            // Example: 1000 particles with trail 20 gives max(38000, 4000).
            EnsureCapacity(Math.Max(particles * (trailLen - 1) * 2, particles * 4));
            bool bySource = ColorBySource != StreamColorBySource.Uniform;
            // With denom = trailLen - 1, the oldest possible sample gets zero alpha in Fade.
            double denom = trailLen - 1;
            int v = 0;

            for (int i = 0; i < particles; i++)
            {
                int valid = m_particles.ValidSamples(i);
                if (valid < 2) { continue; }

                int seg = Math.Min(valid, trailLen);
                double opacity = m_particles.Opacity(i);
                if (!(opacity > 0.0)) { continue; }
                // Segments run from oldest to newest. Each endpoint gets its own alpha, so the
                // fade runs along the tail's length.
                for (int b = seg - 1; b >= 1; b--)
                {
                    m_particles.Sample(i, b, out double ax, out double ay);
                    m_particles.Sample(i, b - 1, out double bx, out double by);
                    // Per-vertex color: the speed/scalar ramp sampled at each endpoint.
                    Color colorA = bySource ? SampleColor(ax, ay) : TrailColor;
                    Color colorB = bySource ? SampleColor(bx, by) : TrailColor;
                    m_pts[v] = ToView(ax, ay); m_colors[v++] = Fade(colorA, b, denom, opacity);
                    m_pts[v] = ToView(bx, by); m_colors[v++] = Fade(colorB, b - 1, denom, opacity);
                }
            }

            // When there is nothing to draw, no batch is counted.
            if (v < 2) { return; }
            ctx.DrawSegments(m_pts.AsSpan(0, v), m_colors.AsSpan(0, v), in pen);
            LastBatchCount++;
        }

        /// <summary>Builds one batch of head arrows, length and width in view space.</summary>
        private void EmitHeads(IRenderContext ctx, IViewport view, in PenStyle pen)
        {
            double scale = HeadScale(view);
            if (!(scale > 0.0)) { return; }

            int particles = m_particles.Count;
            // Five glyph points; only points 2, 3 and 4 are drawn, as the two segments 2–3 and
            // 3–4.
            Span<Vector3d> head = stackalloc Vector3d[5];
            int v = 0;
            bool bySource = ColorBySource != StreamColorBySource.Uniform;

            for (int i = 0; i < particles; i++)
            {
                if (m_particles.ValidSamples(i) < 2) { continue; }

                double opacity = m_particles.Opacity(i);
                if (!(opacity > 0.0)) { continue; }

                m_particles.Sample(i, 0, out double x0, out double y0);
                m_particles.Sample(i, 1, out double x1, out double y1);
                // Direction runs from the previous sample to the newest. A particle that did not
                // move has no direction and gets no head.
                double dx = x0 - x1, dy = y0 - y1;
                double mag = Math.Sqrt(dx * dx + dy * dy);
                if (!(mag > 0.0)) { continue; }
                // Unit direction times the layer length of one on-screen step, so heads keep a
                // fixed pixel size at any zoom.
                dx = dx / mag * scale;
                dy = dy / mag * scale;

                // Glyph points come back in view space; an arrow the glyph builder rejects is skipped.
                if (!VectorGlyphBridge.ComputePoints(head, x0, y0, dx, dy,
                        1.0, HeadLength, HeadWidth, LayerToView, 0.0))
                {
                    continue;
                }
                Color headColor = bySource ? SampleColor(x0, y0) : TrailColor;
                // Heads take only the particle opacity, not the tail fade.
                Color withOpacity = Color.FromArgb(Math.Clamp((int)Math.Round(255.0 * opacity), 0, 255), headColor);
                // Four vertices per head; capacity comes from the particles * 4 term in
                // EmitTrails.
                m_pts[v] = head[2]; m_colors[v++] = withOpacity;
                m_pts[v] = head[3]; m_colors[v++] = withOpacity;
                m_pts[v] = head[3]; m_colors[v++] = withOpacity;
                m_pts[v] = head[4]; m_colors[v++] = withOpacity;
            }

            if (v < 2) { return; }
            ctx.DrawSegments(m_pts.AsSpan(0, v), m_colors.AsSpan(0, v), in pen);
            LastBatchCount++;
        }

        /// <summary>The layer-space length of an on-screen step at the view center, used to size head arrows.</summary>
        private double HeadScale(IViewport view)
        {
            // Example: pen width 3 gives a 9-pixel step; widths of 2 or less use the 6-pixel
            // floor.
            double step = Math.Max(MinHeadPixels, 3.0 * m_options.Width);
            double cx = view.WidthPx * 0.5, cy = view.HeightPx * 0.5;
            Vector3d a = view.ScreenToWorld(new Vector2d(cx, cy));
            Vector3d b = view.ScreenToWorld(new Vector2d(cx + step, cy));
            double ax = a.X, ay = a.Y, bx = b.X, by = b.Y;
            // Both ends pass through the same transform, so the distance is in layer units.
            ViewToLayer?.Transform(ax, ay, out ax, out ay);
            ViewToLayer?.Transform(bx, by, out bx, out by);
            double dx = bx - ax, dy = by - ay;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>Colors one trail vertex from the ColorBySource mode (speed or scalar value);
        /// falls back to the single trail color when there is no ramp or no data here.</summary>
        private Color SampleColor(double x, double y)
        {
            if (ColorRamp == null) { return TrailColor; }

            switch (ColorBySource)
            {
                case StreamColorBySource.Speed:
                    // Where the raster gives no sample, the vertex keeps the trail color.
                    if (VelocityRasterSource != null && VelocityRasterSource.TrySample(x, y, out double vu, out double vv))
                    {
                        return ColorRamp.Interpolate((float)Math.Sqrt(vu * vu + vv * vv), false);
                    }
                    break;

                case StreamColorBySource.Scalar:
                    if (ScalarRasterSource != null && ScalarRasterSource.TrySample(x, y, out double value))
                    {
                        return ColorRamp.Interpolate((float)value, false);
                    }
                    break;
            }

            return TrailColor;
        }

        /// <summary>Projects a layer point into view (drawable) space for the panel's draw frame.</summary>
        private Vector3d ToView(double x, double y)
        {
            LayerToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0.0);
        }

        /// <summary>Grows the scratch buckets; they only ever grow, so steady frames allocate nothing.</summary>
        private void EnsureCapacity(int vertices)
        {
            if (vertices <= m_pts.Length) { return; }

            m_pts = new Vector3d[vertices];
            m_colors = new Color[vertices];
        }

        /// <summary>
        /// Tail alpha eased off with distance from the head: back 0 is the head (full alpha),
        /// back = norm is the oldest sample (zero alpha). With the exponent above 1 the alpha drops
        /// faster toward the tail end.</summary>
        /// <param name="baseColor">Color the fade is applied over.</param>
        /// <param name="back">Number of samples behind the head (0 = head).</param>
        /// <param name="norm">Number of samples between the head and the end point.</param>
        /// <param name="opacity">Whole-particle opacity fade (1 = fully visible).</param>
        private Color Fade(Color baseColor, int back, double norm, double opacity)
        {
            // Example: trail 20, so norm 19; back 10 gives linear 9/19 ≈ 0.474, 0.474^1.5 ≈ 0.326,
            // and alpha ≈ 83 at full opacity. A zero norm keeps full alpha.
            double linear = norm > 0.0 ? (norm - back) / norm : 1.0;
            if (linear < 0.0) { linear = 0.0; }
            else if (linear > 1.0) { linear = 1.0; }

            int alpha = (int)Math.Round(255.0 * Math.Pow(linear, FadeExponent) * opacity);
            return Color.FromArgb(Math.Clamp(alpha, 0, 255), baseColor);
        }
        #endregion
    }
}
