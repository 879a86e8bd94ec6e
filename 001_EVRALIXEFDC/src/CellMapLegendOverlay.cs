using System;
using System.Drawing;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A cell-map legend: optional title, the categorical entries as a <c>rows x columns</c> grid of
    /// swatch + label (+ count), then the reference swatches. Placed via <see cref="Overlay.Placement"/>. The
    /// legend's size is measured from its content. The backdrop and border are the optional
    /// <see cref="CellMapLegendContent.BackgroundColor"/> / <see cref="CellMapLegendContent.BorderPen"/>
    /// properties; without them the legend is drawn over a transparent background. A <see cref="Draggable"/> scene overlay.
    /// </summary>
    public sealed class CellMapLegendOverlay : Overlay
    {
        private CellMapLegendContent _content;
        private ITextRasterizer _textMeasurer;

        // Legend layout resolved by EnsureLayout (from the content + measurer) and read by MeasureContent
        // / Render. _laidOut is the content it was resolved from, so reassigning an equal record is a cache hit.
        private CellMapLegendContent _laidOut;
        private DomainLegendLayout _layout;
        private float[] _labelWidths = Array.Empty<float>();
        private float[] _countWidths = Array.Empty<float>();
        private float _width;
        private float _height;
        private (float Width, float Height) _titleSize;
        private float _rowTextH, _labelColumn, _countRight, _spaceWidth, _cellsWidth;

        /// <summary>Creates a legend overlay, a Draggable scene overlay.</summary>
        public CellMapLegendOverlay() => Draggable = true;

        /// <summary>The legend to draw; assigning an equal record does not repaint.</summary>
        public CellMapLegendContent Content
        {
            get => _content;
            // Any change to the content goes through Invalidate. EnsureLayout then recomputes only
            // when the new value is not Equals to the one last laid out.
            set { if (SetField(ref _content, value)) Invalidate(); }
        }

        /// <summary>The text rasterizer used to measure the legend's text.</summary>
        public ITextRasterizer TextMeasurer
        {
            get => _textMeasurer;
            // A new measurer clears _laidOut, so EnsureLayout measures the content again with
            // it.
            set { if (SetField(ref _textMeasurer, value)) { _laidOut = null; Invalidate(); } }
        }

        /// <summary>The legend's measured size in pixels, from its content and the <see cref="TextMeasurer"/>
        /// (zero when either is still unset).</summary>
        public Vector2d MeasuredSize => EnsureLayout()
            ? new Vector2d(_width, _height)
            : Vector2d.Zero;

        /// <summary>The legend's resolved row/column grid geometry, lazily placed when measured/rendered, so
        /// any consumer reads the one computation.</summary>
        public DomainLegendLayout MeasuredLayout
        {
            get
            {
                EnsureLayout();
                return _layout;
            }
        }

        /// <summary>
        /// The content's size in pixels. Drives the base <see cref="Overlay.Size"/>, which
        /// anchors the <see cref="Overlay.Placement"/> origin to the overlay's own edges.
        /// </summary>
        protected override Vector2d MeasureContent(IViewport view) =>
            EnsureLayout()
                ? new Vector2d(_width, _height)
                : default;

        /// <summary>
        /// Reuses the over-all legend geometry when the content still matches the cached one, else recomputes
        /// it from the <see cref="Content"/> and the <see cref="TextMeasurer"/>.
        /// </summary>
        private bool EnsureLayout()
        {
            CellMapLegendContent c = Content;
            ITextRasterizer t = TextMeasurer;
            if (c is null || t is null)
            {
                return false;
            }

            // Equals is the cache key, so reassigning content that compares equal reuses the
            // widths without re-measuring.
            if (_laidOut is not null && _laidOut.Equals(c))
            {
                // A zero-width or zero-height layout counts as nothing to draw, both here and on a
                // fresh compute.
                return _width > 0 && _height > 0;
            }

            ComputeLayout(c, t);
            // This is recorded only after ComputeLayout returns, so if measuring throws, the next
            // call computes again.
            _laidOut = c;
            return _width > 0 && _height > 0;
        }

        /// <summary>
        /// Resolves the overall legend geometry/placement from the content, measuring its text with
        /// <paramref name="t"/>.
        /// </summary>
        private void ComputeLayout(CellMapLegendContent c, ITextRasterizer t)
        {
            TextStyle rowStyle = c.RowStyle.AsTextStyle();
            int swatch = c.SwatchWidth;
            int gap = c.Margin;

            // Title and per-row metrics.
            _titleSize = c.Title != "" ? t.Measure(c.Title, c.TitleStyle) : default;
            // The height of "H" centres swatch-fitting labels vertically in PaintRows.
            _rowTextH = t.Measure("H", rowStyle).h;

            // Per-row metrics and the label column's width.
            _labelWidths = new float[c.Rows.Count];
            _countWidths = new float[c.Rows.Count];
            _labelColumn = 0f;
            float maxLabel = 0f;
            bool anyCount = false;
            for (int i = 0; i < c.Rows.Count; i++)
            {
                CellMapLegendRow r = c.Rows[i];
                _labelWidths[i] = t.Measure(r.Label, rowStyle).w;
                if (_labelWidths[i] > maxLabel)
                    maxLabel = _labelWidths[i];
                // Only labels wider than the swatch widen the label column, because narrower
                // labels are centred on the swatch. If every label fits, the column stays 0.
                if (_labelWidths[i] > swatch)
                    _labelColumn = Math.Max(_labelColumn, _labelWidths[i] + gap);
                if (r.Count is { } count)
                {
                    anyCount = true;
                    // Rows without a count keep width 0 and are never right-aligned.
                    _countWidths[i] = t.Measure(count.ToString(), rowStyle).w;
                }
            }

            // The column layout: right-aligned counts, one space, "cells" unit.
            float reserve = c.CountReserveText != ""
                ? t.Measure(c.CountReserveText, rowStyle).w
                : 0f;
            // This is the count column's right edge, relative to the cell's x. For example, swatch
            // 20, gap 4, label column 0 and reserve 30 give 54.
            _countRight = swatch + gap + _labelColumn + reserve;
            _spaceWidth = t.Measure(" ", rowStyle).w;
            // The unit is measured only when some row has a count. Otherwise it takes no room.
            _cellsWidth = anyCount ? t.Measure("cells", rowStyle).w : 0f;

            // The grid fits this many columns of this width within the cap.
            int cellW = anyCount
                ? (int)Math.Ceiling(_countRight + _spaceWidth + _cellsWidth)
                : (int)Math.Ceiling(swatch + gap + maxLabel);
            // Integer division gives the number of whole cells that fit, with at least one column
            // even when one cell exceeds MaxWidth. For example, MaxWidth 400, gap 4 and cellW 92
            // give 396 / 96 = 4. The cellW check keeps a zero divisor out when the gap is 0.
            int gridCols = cellW > 0 ? Math.Max(1, (c.MaxWidth - gap) / (cellW + gap)) : 1;

            // The over-all row/column grid geometry (also lays the column out), then box it up.
            _layout = DomainLegendLayout.Build(
                c.Rows.Count, c.MaxRowsPerColumn, gridCols, cellW, c.RowHeight, gap);

            float width = _layout.Width;
            float height = _layout.ContentBottom + gap;

            // The reference groups, below the entries.
            if (c.Keys.Count > 0)
            {
                // Keys start one gap below the entries, and each takes a row plus a gap. For
                // example, 2 keys with RowHeight 16 and gap 4 add 4 + 2 * 20 = 44. PaintKeys
                // places them at the same offsets.
                height += gap + c.Keys.Count * (c.RowHeight + gap);
                foreach (CellMapLegendKey k in c.Keys)
                {
                    // This is the width one key needs: left gap, swatch, gap, text, right gap.
                    float needed = gap + swatch + gap + t.Measure(k.Text, rowStyle).w + gap;
                    if (width < needed)
                        width = needed;
                }
            }

            // A title wider than the entries widens the box rather than overflowing it.
            if (c.Title != "" && width < _titleSize.Width + 2 * gap)
                width = _titleSize.Width + 2 * gap;

            _width = width;
            _height = height;
        }

        /// <summary>
        /// Draws the legend at its placed origin: optional backdrop and border, the optional
        /// title, the entries as a row/column grid (each a swatch, its label, and a right-aligned
        /// count followed by the unit), then the reference groups below.
        /// </summary>
        public override void Render(IRenderContext ctx, IViewport view)
        {
            if (!EnsureLayout())
            {
                return;
            }

            CellMapLegendContent c = Content;
            TextStyle rowStyle = c.RowStyle.AsTextStyle();

            // The legend's screen origin, from its placement within the overlay's measured size.
            Vector2d origin = Placement.Resolve(view, new Vector2d(_width, _height));
            double ox = origin.X;
            double oy = origin.Y;

            // The optional backdrop, filling the whole legend box.
            if (c.BackgroundColor is { } backdrop)
            {
                ctx.FillPolygon(FillRect(ox, oy, _width, _height), new FillStyle(backdrop));
            }

            if (c.BorderPen is { } border)
            {
                // The border is inset one pixel on each side, so the outline runs inside the
                // measured box.
                ctx.DrawPolyline(OutlineRect(ox + 1, oy + 1, _width - 2, _height - 2), border);
            }

            // The title, across the top.
            if (c.Title != "")
            {
                // The title is centred on the box width. TopLeft alignment is forced because this
                // x is the title's left edge.
                double titleOx = (_width - _titleSize.Width) / 2f;
                ctx.DrawText(
                    c.Title,
                    new Vector3d(
                        ox + titleOx,
                        oy + c.Margin,
                        0),
                        c.TitleStyle with { Align = TextAlign.TopLeft });
            }

            PaintRows(ctx, c, rowStyle, ox, oy);
            PaintKeys(ctx, c, rowStyle, ox, oy);
        }

        /// <summary>Paints each row's swatch and label/count at its resolved column origin.</summary>
        private void PaintRows(IRenderContext ctx, CellMapLegendContent c, TextStyle rowStyle, double ox, double oy)
        {
            int swatch = c.SwatchWidth;
            int stride = c.RowHeight;
            int gap = c.Margin;
            PenStyle swatchPen = new(Color.Black);

            for (int i = 0; i < c.Rows.Count; i++)
            {
                CellMapLegendRow r = c.Rows[i];
                // RowOrigin is relative to the legend origin, so the placed origin is added to it.
                Point p = _layout.RowOrigin(i);
                double x = ox + p.X;
                double y = oy + p.Y;

                ctx.FillPolygon(FillRect(x, y, swatch, stride), new FillStyle(r.Fill));
                ctx.DrawPolyline(OutlineRect(x, y, swatch, stride), swatchPen);

                if (r.Count is not { } count)
                {
                    // A count-less row: the label runs after the swatch, top-aligned.
                    ctx.DrawText(r.Label, new Vector3d(x + swatch + gap, y, 0), rowStyle);
                    continue;
                }

                // Counted rows align their count+unit columns across the legend: a label that fits is
                // centred on the swatch, else it sits to its right; the count right-aligns at the shared column.
                double labelX = _labelWidths[i] <= swatch
                    ? x + (swatch - _labelWidths[i]) / 2f
                    : x + swatch + gap;
                // Only a swatch-fitting label is centred vertically. For example, stride 16 and
                // text height 12 put it at y + 2.
                double labelY = _labelWidths[i] <= swatch ? y + (stride - _rowTextH) / 2f : y;
                ctx.DrawText(r.Label, new Vector3d(labelX, labelY, 0), rowStyle);
                // Counts right-align at the shared _countRight, so the unit column lines up across
                // rows.
                ctx.DrawText(count.ToString(), new Vector3d(x + _countRight - _countWidths[i], y, 0), rowStyle);
                // The unit starts one space width past the count's right edge.
                ctx.DrawText("cells", new Vector3d(x + _countRight + _spaceWidth, y, 0), rowStyle);
            }
        }

        /// <summary>Paints the divider, then one swatch segment or box plus description per reference key.</summary>
        private void PaintKeys(IRenderContext ctx, CellMapLegendContent c, TextStyle rowStyle, double ox, double oy)
        {
            if (c.Keys.Count == 0)
            {
                return;
            }

            int swatch = c.SwatchWidth;
            int stride = c.RowHeight;
            int gap = c.Margin;
            int left = gap;

            // A faint divider separating the entries from the reference groups.
            int dividerY = _layout.ContentBottom;
            ctx.DrawPolyline(
                Segment(ox + left, oy + dividerY + gap / 2, ox + _width - gap, oy + dividerY + gap / 2),
                new PenStyle(Color.LightGray));

            for (int i = 0; i < c.Keys.Count; i++)
            {
                CellMapLegendKey key = c.Keys[i];
                double y = dividerY + gap + i * (stride + gap);

                // A line key's swatch is a short colour segment; a box key's is an outlined square in the colour.
                PenStyle pen = new(key.Color, Math.Max(1f, key.Width));
                if (key.Box)
                {
                    // The box is inset 2 pixels and shrunk by 5. For example, swatch 20 spans x +
                    // 2 to x + 17.
                    ctx.DrawPolyline(OutlineRect(ox + left + 2, oy + y + 2, swatch - 5, stride - 5), pen);
                }
                else
                {
                    // The segment is centred vertically on the key row, using integer stride / 2.
                    ctx.DrawPolyline(
                        Segment(ox + left, oy + y + stride / 2, ox + left + swatch, oy + y + stride / 2),
                        pen);
                }

                ctx.DrawText(key.Text, new Vector3d(ox + left + swatch + gap, oy + y, 0), rowStyle);
            }
        }

        // Local vertex helpers.
        private static Vector3d[] Segment(double x1, double y1, double x2, double y2) =>
            new[] { new Vector3d(x1, y1, 0), new Vector3d(x2, y2, 0) };

        private static Vector3d[] FillRect(double x, double y, double w, double h) =>
            new[]
            {
                new Vector3d(x, y, 0),
                new Vector3d(x + w, y, 0),
                new Vector3d(x + w, y + h, 0),
                new Vector3d(x, y + h, 0),
            };

        /// <summary>
        /// The first vertex is repeated to close the polyline. FillRect passes four corners and
        /// leaves closing to the fill.
        /// </summary>
        private static Vector3d[] OutlineRect(double x, double y, double w, double h) =>
            new[]
            {
                new Vector3d(x, y, 0),
                new Vector3d(x + w, y, 0),
                new Vector3d(x + w, y + h, 0),
                new Vector3d(x, y + h, 0),
                new Vector3d(x, y, 0),
            };
    }
}
