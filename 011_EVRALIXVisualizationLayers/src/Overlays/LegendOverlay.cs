using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>Screen-anchored legend panel driven by a <see cref="LegendPanelContent"/> model. It lays out its own columns.</summary>
public sealed class LegendOverlay : Overlay
{
    private LegendPanelContent? _content;
    private ITextRasterizer?    _textMeasurer;


    private LegendPanelContent? _laidOut;                                        // content the layout was measured for
    private float               _width, _height;                                 // panel size, pixels
    private float[]             _cols = new float[3];                            // layout columns: min text, max text, label widths
    private (float Width, float Height) _titleSize, _timeSize;                   // measured title and time text
    private float               _refRowH;                                        // measured height of a reference row
    private string[]            _scaleTexts = Array.Empty<string>();
    private RowMetrics[]        _rowMetrics = Array.Empty<RowMetrics>();
    private float[]             _annHeights = Array.Empty<float>();

    public LegendOverlay()
    {
        Draggable = true;
    }

    /// <summary>What the legend is the legend of — titles, rows, ramp stops, text styles.</summary>
    public LegendPanelContent? Content
    {
        get => _content;
        set { if (SetField(ref _content, value)) Invalidate(); }
    }

    /// <summary>Measures the title and value text.</summary>
    public ITextRasterizer? TextMeasurer
    {
        get => _textMeasurer;
        set { if (SetField(ref _textMeasurer, value)) { _laidOut = null; Invalidate(); } }
    }

    // The layout's columns are min text | ramp | max text | label: the ramp is a fixed-width swatch, min texts right-align against
    // the ramp's left edge, max texts start right after its right edge.

    // layout x of a column, relative to the panel's left edge. Everything in the layout pass is layout-relative (not overlay-relative);
    // the overlay offset is added once at draw time.
    private float XRamp(LegendPanelContent c) => c.Padding + _cols[0] + c.Gap;                                 // colored left edge; text after it at XMax
    private float XMax(LegendPanelContent c)  => c.Padding + _cols[0] + c.Gap + c.ColorRangeWidth + c.Gap;    // right of ramp: maximum
    /// <summary>
    /// Example: Padding 8, min column 40, Gap 4, ramp 60 and max column 30 put labels at x 150.
    /// </summary>
    private float XTitle(LegendPanelContent c) => c.Padding + _cols[0] + c.Gap + c.ColorRangeWidth + c.Gap + _cols[1] + c.Gap;   // remaining width: title label
    /// <summary>
    /// Pushing short labels right by their shortfall makes every min text end at the same x.
    /// Example: a column of 40 and a label of 25 start the text 15 px further right.
    /// </summary>
    private float XMin(LegendPanelContent c, float labelWidth) => c.Padding + (_cols[0] - labelWidth) + c.Gap; // left of ramp: minimum (short labels right-pushed)

    private static (string MinText, string MaxText) RampEndpoints(LegendRamp r)
    {
        // An explicit text wins over formatting the numeric endpoint with Format.
        var min = r.MinimumText ?? r.Minimum.ToString(r.Format);
        var max = r.MaximumText ?? r.Maximum.ToString(r.Format);
        return r.Reversed ? (max, min) : (min, max);                  // Reversed swaps the displayed endpoints, not the stops
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        if (!EnsureLayout()) return;
        var L = Content!;

        var size = Placement.Resolve(view, new Vector2d(_width, _height));
        double ox = size.X, oy = size.Y;

        if (L.BackgroundColor is { } bg)
            ctx.FillPolygon(FillRect(ox, oy, _width, _height), new FillStyle(bg));
        // The outline's right and bottom edges move in by the pen width, which keeps the far side
        // of the stroke within _width by _height.
        if (L.BorderPen is { } border)
            ctx.DrawPolyline(OutlineRect(ox, oy, _width - border.Width, _height - border.Width), border);

        float y = L.Padding;
        if (L.Title != "")
        {
            y += L.Padding / 2.0f;
            float x = (_width - _titleSize.Width) / 2.0f;
            ctx.DrawText(L.Title, new Vector3d(ox + x, oy + y, 0), L.TitleStyle with { Align = TextAlign.TopLeft });
            y += L.Gap + _titleSize.Height;
        }
        if (L.TimeText != "")
        {
            float x = (_width - _timeSize.Width) / 2.0f;
            ctx.DrawText(L.TimeText, new Vector3d(ox + x, oy + y, 0), L.TimeStyle with { Align = TextAlign.TopLeft });
            y += L.Gap + _timeSize.Height;
            y += L.Gap;
        }

        // Rows first, then the annotations below them.
        for (int i = 0; i < L.Rows.Count; i++)
            PaintRow(ctx, L, L.Rows[i], in _rowMetrics[i], _scaleTexts[i], ox, oy, ref y);
        // Annotations start at the ramp's left edge and advance by Gap plus their measured height.
        for (int i = 0; i < L.Annotations.Count; i++)
        {
            var ann = L.Annotations[i];
            ctx.DrawText(ann.Text, new Vector3d(ox + XRamp(L), oy + y, 0), L.RowStyle with { Align = TextAlign.TopLeft });
            y += L.Gap + _annHeights[i];
        }
    }

    protected override Vector2d MeasureContent(IViewport view)
        => EnsureLayout() ? new Vector2d(_width, _height) : default;

    /// <summary>Natural panel size.</summary>
    public Vector2d MeasuredSize => EnsureLayout() ? new Vector2d(_width, _height) : Vector2d.Zero;

    /// <summary>Lays out the content. Returns false until both a content and a measurer are set; measurement is cached per content identity.</summary>
    private bool EnsureLayout()
    {
        var c = Content;
        var t = TextMeasurer;
        // Without both of these, Render draws nothing and the measured size is zero.
        if (c is null || t is null) return false;

        var scales = ResolveScaleTexts(c);
        // Scale captions are recomputed on every call because their delegate can return new text
        // while the content stays equal. A change in either one forces a fresh layout.
        if (_laidOut is not null && _laidOut.Equals(c) && SameScaleTexts(scales))
            return _width > 0 && _height > 0;

        ComputeLayout(c, t, scales);
        _laidOut = c;
        _scaleTexts = scales;
        return _width > 0 && _height > 0;
    }

    // Only vector rows have scale captions, produced by their delegate from the ramp width.
    private static string[] ResolveScaleTexts(LegendPanelContent c)
    {
        var scales = new string[c.Rows.Count];
        for (int i = 0; i < c.Rows.Count; i++)
            if (c.Rows[i] is LegendVector v)
                scales[i] = v.ScaleText?.Invoke(c.ColorRangeWidth) ?? "";
        return scales;
    }

    private bool SameScaleTexts(string[] scales)
    {
        if (scales.Length != _scaleTexts.Length) return false;
        for (int i = 0; i < scales.Length; i++)
            if (scales[i] != _scaleTexts[i]) return false;
        return true;
    }

    // Vertical extent is the sum of every element's row plus the Gaps framing; horizontal is max(columns, longest title) plus both Paddings
    // and the column Gaps. The min and max columns each match the longest text on their side.
    private void ComputeLayout(LegendPanelContent c, ITextRasterizer t, string[] scales)
    {
        float height = c.Padding;
        float width = 0;

        _titleSize = c.Title != "" ? t.Measure(c.Title, c.TitleStyle) : default;
        if (c.Title != "") { height += c.Gap + _titleSize.Height; if (width < _titleSize.Width) width = _titleSize.Width; }
        _timeSize = c.TimeText != "" ? t.Measure(c.TimeText, c.TimeStyle) : default;
        if (c.TimeText != "") { height += c.Gap + _timeSize.Height; if (width < _timeSize.Width) width = _timeSize.Width; }

        (_, _refRowH) = t.Measure("H", c.RowStyle);

        // Columns restart at zero on every pass so they can shrink when the content changes. The
        // fields are replaced only after every row and annotation has been measured.
        var cols = new float[3];
        var rowMetrics = new RowMetrics[c.Rows.Count];
        var annHeights = new float[c.Annotations.Count];
        // Slots run from 0 through Rows.Count inclusive. Each annotation is measured in the slot
        // given by its MeasureAfterRow clamped to that range, before the row in the same slot, so
        // slot Rows.Count comes after the last row. Example: with 2 rows, -3 lands in slot 0 and
        // 99 in slot 2. The slot decides which ramp and label widths already exist when an
        // annotation's overflow is charged to the label column.
        for (int slot = 0; slot <= c.Rows.Count; slot++)
        {
            for (int i = 0; i < c.Annotations.Count; i++)
            {
                if (Math.Clamp(c.Annotations[i].MeasureAfterRow, 0, c.Rows.Count) != slot) continue;
                var (aw, ah) = t.Measure(c.Annotations[i].Text, c.RowStyle);
                annHeights[i] = ah;
                // An annotation spans the ramp, max and label columns, and any shortfall is added
                // to the label column. Example: ramp 60, max column 20, label column 30 and a 150
                // px annotation give a label column of 70.
                if (cols[2] + cols[1] + c.ColorRangeWidth < aw)                          // the title column yields first — a wide footer makes the panel wider, not a fatter ramp
                    cols[2] = aw - cols[1] - c.ColorRangeWidth;
                height += c.Gap + ah;
            }
            if (slot < c.Rows.Count)
                rowMetrics[slot] = MeasureRow(c, t, c.Rows[slot], scales[slot], cols, ref height);
        }
        // Row columns count toward the width only when there are rows or annotations, or when a
        // sample column is requested. Otherwise the title and time texts alone set the width.
        if (c.IncludeSampleColumn || c.Rows.Count + c.Annotations.Count > 0)
        {
            float rowsWidth = c.ColorRangeWidth + cols[0] + cols[1] + cols[2];
            if (width < rowsWidth) width = rowsWidth;
        }

        _cols = cols;
        _rowMetrics = rowMetrics;
        _annHeights = annHeights;
        // Sizes truncate to whole pixels. Example: height 97.6 with Gap 4 gives 109, and width 200
        // with Padding 8 and Gap 4 gives 228.
        _height = (int)(height + 3.0f * c.Gap);
        _width = (int)(width + 2.0f * c.Padding + 3 * c.Gap);                              // horizontal framing: both Paddings and the three column Gaps
    }

    // Per-row metrics for one slot: its measured label height, and for ramps the min/max texts' widths (the shared min and max
    // columns grow to the widest of them). Matches the draw cases below.
    private static RowMetrics MeasureRow(LegendPanelContent c, ITextRasterizer t, LegendItem item, string scale, float[] cols, ref float height)
    {
        float minW = 0.0f, maxW = 0.0f;
        // The local measurers write minW and maxW through the closure and grow the shared cols
        // array in place. Rows other than ramps and LPT ramps leave both at 0.
        var (labelW, labelH) = item switch
        {
            LegendRamp ramp => measureRamp(ramp),
            LegendVector  => measureDelimitedText(scale),
            LegendLptRamp lpt => measureLpt(lpt),
            _ => t.Measure(item.Label, c.RowStyle),
        };
        if (cols[2] < labelW) cols[2] = labelW;
        height += c.Gap + labelH;
        return new RowMetrics(LabelH: labelH, MinW: minW, MaxW: maxW);

        (float Width, float Height) measureRamp(LegendRamp ramp)
        {
            // Endpoints come through RampEndpoints, so a reversed ramp measures each text on the
            // side where it is drawn.
            var (minT, maxT) = RampEndpoints(ramp);
            (minW, _) = t.Measure(minT, c.RowStyle);
            if (cols[0] < minW) cols[0] = minW;
            (maxW, _) = t.Measure(maxT, c.RowStyle);
            if (cols[1] < maxW) cols[1] = maxW;
            return t.Measure(ramp.Label, c.RowStyle);
        }

        // Vector rows put their scale caption in the max column.
        (float Width, float Height) measureDelimitedText(string scale)
        {
            if (!string.IsNullOrEmpty(scale))
            {
                (maxW, _) = t.Measure(scale, c.RowStyle);
                if (cols[1] < maxW) cols[1] = maxW;
            }
            return t.Measure(item.Label, c.RowStyle);
        }

        // LPT ramps carry their own min/max texts.
        (float, float) measureLpt(LegendLptRamp ramp)
        {
            (minW, _) = t.Measure(ramp.MinText, c.RowStyle);
            if (cols[0] < minW) cols[0] = minW;
            (maxW, _) = t.Measure(ramp.MaxText, c.RowStyle);
            if (cols[1] < maxW) cols[1] = maxW;
            return t.Measure(ramp.Label, c.RowStyle);
        }
    }

    private void PaintRow(IRenderContext ctx, LegendPanelContent c, LegendItem item, in RowMetrics m, string scale, double ox, double oy, ref float y)
    {
        switch (item)
        {
            case LegendRamp ramp: PaintRamp(ctx, c, ramp, in m, ox, oy, ref y); break;
            case LegendLine line: PaintLine(ctx, c, line, in m, ox, oy, ref y); break;
            case LegendSymbol sym: PaintSymbol(ctx, c, sym, in m, ox, oy, ref y); break;
            case LegendVector vec: PaintVector(ctx, c, vec, in m, scale ?? "", ox, oy, ref y); break;
            case LegendSwatch sw: PaintSwatch(ctx, c, sw, in m, ox, oy, ref y); break;
            case LegendStationSymbol stn: PaintStationSymbol(ctx, c, stn, in m, ox, oy, ref y); break;
            case LegendMarkerLine ml: PaintMarkerLine(ctx, c, ml, in m, ox, oy, ref y); break;
            case LegendTrack track: PaintTrack(ctx, c, track, in m, ox, oy, ref y); break;
            case LegendMiniGrid grid: PaintMiniGrid(ctx, c, grid, in m, ox, oy, ref y); break;
            case LegendStroke stroke: PaintStroke(ctx, c, stroke, in m, ox, oy, ref y); break;
            case LegendIcon icon: PaintIcon(ctx, c, icon, in m, ox, oy, ref y); break;
            case LegendLptRamp lpt: PaintLptRamp(ctx, c, lpt, in m, ox, oy, ref y); break;
            case LegendDrifter drifter: PaintDrifter(ctx, c, drifter, in m, ox, oy, ref y); break;
            default: PaintCaption(ctx, c, item.Label, in m, ox, oy, ref y); break;             // subheading / other text-only row
        }
    }

    private void DrawRowText(IRenderContext ctx, LegendPanelContent c, string text, double x, double y)
        => ctx.DrawText(text, new Vector3d(x, y, 0), c.RowStyle with { Align = TextAlign.TopLeft });

    private void PaintRamp(IRenderContext ctx, LegendPanelContent c, LegendRamp ramp, in RowMetrics m, double ox, double oy, ref float y)
    {
        var (minTxt, maxTxt) = RampEndpoints(ramp);
        DrawRowText(ctx, c, minTxt, ox + XMin(c, m.MinW), oy + y);
        // The swatch height is the measured height of "H" in the row style. It is the same for
        // every ramp row, whatever that row's own label height.
        FillStops(ctx, c, ramp.Stops, XRamp(c), y, _refRowH, ox, oy);
        DrawRowText(ctx, c, maxTxt, ox + XMax(c), oy + y);
        DrawRowText(ctx, c, ramp.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    private static void FillStops(IRenderContext ctx, LegendPanelContent c, IReadOnlyList<GradientStop> stops, float x, float y, float height, double ox, double oy)
    {
        if (stops is null || stops.Count == 0) return;
        // Position and size truncate to whole pixels, and a swatch under 1 px wide or tall draws
        // nothing. Null or empty stops draw nothing, and a single stop fills solid.
        int px = (int)x, py = (int)y, w = (int)c.ColorRangeWidth, h = (int)height;
        if (w <= 0 || h <= 0) return;
        if (stops.Count == 1)
        {
            ctx.FillPolygon(FillRect(ox + px, oy + py, w, h), new FillStyle(stops[0].Color));
            return;
        }
        // The gradient axis runs from the swatch's truncated left edge across its truncated width,
        // floored at 1 so the division below never divides by zero. Example: x 52.7 and width 60
        // give y0 52 and extent 60, so the first column samples t ≈ 0.008 and the last t ≈ 0.992.
        int y0 = (int)x, extent = Math.Max((int)(x + c.ColorRangeWidth) - y0, 1);   // gradient axis spans the swatch itself, not the row text either side
        // Each 1 px column is its own FillPolygon call, so the number of draw calls grows with the
        // ramp width.
        for (int i = 0; i < w; i++)
        {
            float t = (px + i + 0.5f - y0) / extent;                 // pixel column center, normalized to the axis (points before the first/after the last stop clamp)
            ctx.FillPolygon(FillRect(ox + px + i, oy + py, 1, h), new FillStyle(BlendAt(stops, t)));
        }
    }

    // Linear blend between the two stops bracketing t, per channel, including alpha.
    private static Color BlendAt(IReadOnlyList<GradientStop> stops, float t)
    {
        if (t <= stops[0].Position) return stops[0].Color;
        var last = stops[stops.Count - 1];
        if (t >= last.Position) return last.Color;
        // Stops must be sorted by ascending Position. The first stop at or beyond t closes the
        // bracket.
        for (int i = 1; i < stops.Count; i++)
        {
            if (t > stops[i].Position) continue;
            var a = stops[i - 1]; var b = stops[i];
            // When two stops share a position the span is zero, and the epsilon floor keeps the
            // division finite. Here f comes out as 0, so the earlier stop's color wins.
            float f = (t - a.Position) / Math.Max(b.Position - a.Position, float.Epsilon);
            return Color.FromArgb(Lerp(a.Color.A, b.Color.A, f), Lerp(a.Color.R, b.Color.R, f), Lerp(a.Color.G, b.Color.G, f), Lerp(a.Color.B, b.Color.B, f));
        }
        return last.Color;
    }

    /// <summary>
    /// Rounds to nearest with the default midpoint-to-even rule. Example: from 0 to 255 at f 0.5
    /// gives 127.5, which rounds to 128. While f stays within [0,1], results stay between the two
    /// channel values.
    /// </summary>
    private static int Lerp(int a, int b, float f) => (int)Math.Round(a + (b - a) * f);

    private void PaintLine(IRenderContext ctx, LegendPanelContent c, LegendLine line, in RowMetrics m, double ox, double oy, ref float y)
    {
        // A line row with an empty label draws nothing and leaves y unchanged.
        if (string.IsNullOrEmpty(line.Label)) return;
        float x = XRamp(c);
        ctx.DrawPolyline(Segment(ox + (int)x, oy + (int)(y + m.LabelH / 2), ox + (int)(x + c.ColorRangeWidth), oy + (int)(y + m.LabelH / 2)), line.Pen);
        DrawRowText(ctx, c, line.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    private void PaintSymbol(IRenderContext ctx, LegendPanelContent c, LegendSymbol sym, in RowMetrics m, double ox, double oy, ref float y)
    {
        float size = sym.Symbol.SizePx;
        // Circles and squares fill the same size×size box. Its top-left corner sits at the
        // swatch's horizontal center, on the row's mid-line.
        float x = XRamp(c) + c.ColorRangeWidth / 2;   // center in swatch column
        float localY = y + m.LabelH / 2;
        var fill = new FillStyle(sym.Symbol.Color);
        if (sym.Symbol.Shape == SymbolShape.Circle)
            ctx.FillPolygon(EllipseRing(ox + x + size / 2, oy + localY + size / 2, size / 2), fill);
        else
            ctx.FillPolygon(FillRect(ox + x, oy + localY, size, size), fill);
        DrawRowText(ctx, c, sym.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    private void PaintVector(IRenderContext ctx, LegendPanelContent c, LegendVector vec, in RowMetrics m, string scale, double ox, double oy, ref float y)
    {
        float lineY = y + m.LabelH / 2.0f;
        float x = XRamp(c);

        if (c.BackgroundColor is { } bg && ColorsMatch(vec.Color, bg))                          // keep the arrow visible when it is as dark/light as the background
            ctx.FillPolygon(FillRect(ox + x, oy + y, c.ColorRangeWidth, m.LabelH), new FillStyle(Color.LightGray));
        // The tick is 10 px tall, 5 px to either side of the shaft.
        if (vec.TickPen is { } tick)                                                            // tick at the tail
            ctx.DrawPolyline(Segment(ox + (int)x, oy + (int)lineY - 5, ox + (int)x, oy + (int)lineY + 5), tick);

        DrawArrow(ctx, new Vector2d(ox + (int)x, oy + (int)lineY),
            new Vector2d(ox + (int)(x + c.ColorRangeWidth), oy + (int)lineY),
            vec.Color, vec.Filled, vec.PenWidth, vec.HeadLength, vec.HeadWidth);
        DrawRowText(ctx, c, scale, ox + XMax(c), oy + y);
        DrawRowText(ctx, c, vec.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // V-arrowhead: tips at pt2 pointing along (pt2 - pt1), its back set by head and its spread by width. The shaft is drawn only
    // with a positive pen width; Filled closes the head as a triangle.
    private static void DrawArrow(IRenderContext ctx, Vector2d pt1, Vector2d pt2, Color color, bool filled, float penWidth, float head, float width)
    {
        var pen = new PenStyle(color, penWidth, LineDash.Solid);
        double diffx = pt2.X - pt1.X, diffy = pt2.Y - pt1.Y;
        // Head length and spread scale with the shaft vector itself, not a unit vector, so head
        // and width act as fractions of the arrow's length. (px, -py) is perpendicular to the
        // shaft. Example: a 60 px horizontal shaft with head 0.25 and width 0.1 puts the head's
        // back 15 px behind the tip and its corners 6 px to either side.
        double px = width * diffy, py = width * diffx;
        var back = new Vector2d(pt2.X - head * diffx, pt2.Y - head * diffy);
        var angle = new Vector3d(pt2.X, pt2.Y, 0);
        var side1 = new Vector3d(back.X + px, back.Y - py, 0);
        var side2 = new Vector3d(back.X - px, back.Y + py, 0);

        if (penWidth > 0)
            ctx.DrawPolyline(new[] { new Vector3d(pt1.X, pt1.Y, 0), new Vector3d(pt2.X, pt2.Y, 0) }, pen);
        if (filled)
        {
            ctx.FillPolygon(new[] { angle, side1, side2 }, new FillStyle(color));
            ctx.DrawPolyline(new[] { angle, side1, side2, angle }, pen);
        }
        else
        {
            ctx.DrawPolyline(new[] { angle, side1 }, pen);
            ctx.DrawPolyline(new[] { angle, side2 }, pen);
        }
    }

    private void PaintSwatch(IRenderContext ctx, LegendPanelContent c, LegendSwatch sw, in RowMetrics m, double ox, double oy, ref float y)
    {
        ctx.FillPolygon(FillRect(ox + (int)XRamp(c), oy + (int)y, (int)c.ColorRangeWidth, (int)m.LabelH), new FillStyle(sw.Color));
        DrawRowText(ctx, c, sw.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    private void PaintStationSymbol(IRenderContext ctx, LegendPanelContent c, LegendStationSymbol stn, in RowMetrics m, double ox, double oy, ref float y)
    {
        DrawGlyph(ctx, stn.Glyph, ox + XRamp(c) + c.ColorRangeWidth / 2, oy + y + m.LabelH / 2, stn.Glyph.Radius);
        DrawRowText(ctx, c, stn.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // Both elements, optional either (LineOnTop picks the draw order): the marker's size is capped at 80% of the row's height and scaled by its own Scale.
    private void PaintMarkerLine(IRenderContext ctx, LegendPanelContent c, LegendMarkerLine ml, in RowMetrics m, double ox, double oy, ref float y)
    {
        float x = XRamp(c);
        float rowY = y, labelH = m.LabelH;
        // Local functions can't capture the ref parameter y, so the row's top and label height are
        // copied into rowY and labelH first, and y is written back once at the end.
        void DrawLine()
        {
            if (ml.Line is not { } pen) return;
            ctx.DrawPolyline(Segment(ox + (int)x, oy + (int)(rowY + labelH / 2), ox + (int)(x + c.ColorRangeWidth), oy + (int)(rowY + labelH / 2)), pen);
        }
        void DrawMarker()
        {
            if (ml.Marker is null) return;
            // The cap applies before Scale, so a Scale above 1 can still exceed it. Example: label
            // height 20 and Size 30 cap to 16, and Scale 1.5 then draws at 24.
            float size = ml.Marker.Size > labelH * 0.8f ? labelH * 0.8f : ml.Marker.Size;
            DrawGlyph(ctx, ml.Marker, ox + x + c.ColorRangeWidth / 2, oy + rowY + labelH / 2, size * ml.Marker.Scale);
        }
        if (ml.LineOnTop) { DrawMarker(); DrawLine(); }
        else              { DrawLine(); DrawMarker(); }
        DrawRowText(ctx, c, ml.Label, ox + XTitle(c), oy + rowY);
        y = rowY + c.Gap + labelH;
    }

    // Past and future halves share the row's center — past ending at the current time's marker, future from it on.
    private void PaintTrack(IRenderContext ctx, LegendPanelContent c, LegendTrack track, in RowMetrics m, double ox, double oy, ref float y)
    {
        float x = XRamp(c);
        int rowCenter = (int)(y + m.LabelH / 2);
        ctx.DrawPolyline(Segment(ox + (int)x, oy + rowCenter, ox + (int)(x + c.ColorRangeWidth / 2), oy + rowCenter), track.Past);
        ctx.DrawPolyline(Segment(ox + (int)(x + c.ColorRangeWidth / 2), oy + rowCenter, ox + (int)(x + c.ColorRangeWidth), oy + rowCenter), track.Future);
        // The marker box is MarkerSize+2 on each side. It starts Gap left of the swatch center and
        // ends on the row's mid-line. Example: MarkerSize 6 gives an 8×8 box whose bottom edge
        // sits on the mid-line.
        ctx.FillPolygon(FillRect(ox + x + c.ColorRangeWidth / 2 - c.Gap, oy + y + m.LabelH / 2 - track.MarkerSize - 2, track.MarkerSize + 2, track.MarkerSize + 2), new FillStyle(Color.Gray));
        DrawRowText(ctx, c, track.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // Solid outline with dividing lines at 1/3 and 2/3 of the width and one at half the height.
    private void PaintMiniGrid(IRenderContext ctx, LegendPanelContent c, LegendMiniGrid grid, in RowMetrics m, double ox, double oy, ref float y)
    {
        float x = XRamp(c), width = c.ColorRangeWidth;
        // The grid box is 80% of the label height, centered vertically on the row.
        float cw = m.LabelH * 0.8f;
        float cy = y + m.LabelH / 2 - cw / 2;
        var pen = new PenStyle(grid.Color, grid.Width, LineDash.Solid);
        if (c.BackgroundColor is { } bg && ColorsMatch(grid.Color, bg))                        // keep the grid visible when it is as dark/light as the background
            ctx.FillPolygon(FillRect(ox + x, oy + cy, width, cw), new FillStyle(Color.LightGray));
        ctx.DrawPolyline(OutlineRect(ox + x, oy + cy, width, cw), pen);
        for (int i = 1; i < 3; i++)
        {
            float lx = x + i * (width / 3);
            ctx.DrawPolyline(Segment(ox + lx, oy + cy, ox + lx, oy + cy + cw), pen);
        }
        for (int i = 1; i < 2; i++)
        {
            float ly = cy + i * (cw / 2);
            ctx.DrawPolyline(Segment(ox + x, oy + ly, ox + x + width, oy + ly), pen);
        }
        DrawRowText(ctx, c, grid.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // A polyline traced in the swatch. Points in [0,1]² scale to min(2·LabelH, width) horizontally and half the label height vertically.
    private void PaintStroke(IRenderContext ctx, LegendPanelContent c, LegendStroke stroke, in RowMetrics m, double ox, double oy, ref float y)
    {
        var pts = stroke.Points;
        if (pts is not null && pts.Count > 1)
        {
            float x = XRamp(c);
            // Example: label height 12 and ramp 60 give a box 24 px wide and 6 px tall. Points
            // outside [0,1] are not clamped. With fewer than two points, only the label is drawn.
            float side = Math.Min(2 * m.LabelH, c.ColorRangeWidth);
            float height = 0.5f * m.LabelH;
            float cy = y + (m.LabelH - height) / 2;           // center the stroke vertically in the row
            var line = new Vector3d[pts.Count];
            for (int i = 0; i < pts.Count; i++)
                line[i] = new Vector3d(ox + x + pts[i].X * side, oy + cy + pts[i].Y * height, 0);
            ctx.DrawPolyline(line, stroke.Pen);
        }
        DrawRowText(ctx, c, stroke.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // A raster thumbnail in the swatch, drawn over a silver box.
    private void PaintIcon(IRenderContext ctx, LegendPanelContent c, LegendIcon icon, in RowMetrics m, double ox, double oy, ref float y)
    {
        float x = XRamp(c);
        // The image is at least 4 px tall even when the label is shorter. Example: label height 3
        // gives a box 3 px wide and an image 4 px tall.
        float box = m.LabelH, image = Math.Max(4, m.LabelH - 4);
        float cy = y + 2;
        ctx.FillPolygon(FillRect(ox + x, oy + cy, box, image), new FillStyle(Color.Silver));
        if (icon.Image is not null)
            ctx.DrawImage(icon.Image, new Bounds2d(ox + x, oy + cy + image, ox + x + box, oy + cy));
        DrawRowText(ctx, c, icon.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // LPT ramps draw their own min/max texts; the max text right-aligns in its column.
    private void PaintLptRamp(IRenderContext ctx, LegendPanelContent c, LegendLptRamp ramp, in RowMetrics m, double ox, double oy, ref float y)
    {
        DrawRowText(ctx, c, ramp.MinText, ox + XMin(c, m.MinW), oy + y);
        FillStops(ctx, c, ramp.Stops, XRamp(c), y, _refRowH, ox, oy);
        // Example: a max column of 40 and a 25 px text start the text 15 px into the column.
        DrawRowText(ctx, c, ramp.MaxText, ox + XMax(c) + (_cols[1] - m.MaxW), oy + y);
        DrawRowText(ctx, c, ramp.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // The end glyph sits at the swatch's middle when AtCurrentPos, else at its end. Glyphs are centered on the trail's vertical mid-line.
    private void PaintDrifter(IRenderContext ctx, LegendPanelContent c, LegendDrifter d, in RowMetrics m, double ox, double oy, ref float y)
    {
        float x = XRamp(c);
        float trailY = y + m.LabelH / 2;
        // The trail and the start glyph both begin 2·Gap into the swatch.
        if (d.TracePen is { } pen)
            ctx.DrawPolyline(Segment(ox + x + 2 * c.Gap, oy + trailY, ox + x + c.ColorRangeWidth, oy + trailY), pen);
        if (d.StartSymbol is { } start)
            DrawGlyph(ctx, start, ox + x + 2 * c.Gap, oy + trailY, start.Radius);
        if (d.EndSymbol is { } end)
        {
            float endPos = d.AtCurrentPos ? x + c.ColorRangeWidth / 2 : x + c.ColorRangeWidth;
            DrawGlyph(ctx, end, ox + endPos, oy + trailY, end.Radius);
        }
        DrawRowText(ctx, c, d.Label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // Text-only rows.
    private void PaintCaption(IRenderContext ctx, LegendPanelContent c, string label, in RowMetrics m, double ox, double oy, ref float y)
    {
        DrawRowText(ctx, c, label, ox + XTitle(c), oy + y);
        y += c.Gap + m.LabelH;
    }

    // Ring points are in [-1,1]², scaled to `radius` centered at (cx,cy).
    private static void DrawGlyph(IRenderContext ctx, LegendGlyph glyph, double cx, double cy, float radius)
    {
        var ring = glyph.Ring;
        // An empty ring draws nothing for every shape, text-shaped glyphs included.
        if (ring.Count == 0) return;
        var family = EVRALIX.Visualization.Geometry.SymbolGeometry.FamilyOf(glyph.Shape);
        if (family == SymbolFamily.Polygon)
        {
            // A fan of triangles from the center fills the shape; the ring is then outlined.
            var pts = new Vector3d[ring.Count];
            for (int i = 0; i < ring.Count; i++)
                pts[i] = new Vector3d(cx + radius * ring[i].X, cy - radius * ring[i].Y, 0);
            var fill = new FillStyle(glyph.FillColor);
            var center = new Vector3d(cx, cy, 0);
            // Triangles join consecutive ring points only, so a fully filled shape needs a ring
            // whose last point repeats the first.
            for (int i = 0; i + 1 < pts.Length; i++)
                ctx.FillPolygon(new[] { center, pts[i], pts[i + 1] }, fill);
            ctx.DrawPolyline(pts, new PenStyle(glyph.OutlineColor, glyph.OutlineWidth, LineDash.Solid));
        }
        else if (family == SymbolFamily.Ray)
        {
            var center = new Vector3d(cx, cy, 0);
            var segs = new Vector3d[ring.Count * 2];
            for (int i = 0; i < ring.Count; i++)                // rays from the center to each ring point; y flips for the screen axis
            {
                segs[2 * i] = center;
                segs[2 * i + 1] = new Vector3d(cx + radius * ring[i].X, cy - radius * ring[i].Y, 0);
            }
            ctx.DrawSegments(segs, new PenStyle(glyph.OutlineColor, glyph.OutlineWidth, LineDash.Solid));
        }
        else if (family == SymbolFamily.None)
        {
            // Only these text shapes draw here, as a fixed bold letter at size 10. Any other shape
            // outside the Solid and LineOnly families draws nothing.
            ctx.DrawText("A", new Vector3d(cx, cy, 0),
                new TextStyle(glyph.FillColor, 10, TextAlign.TopLeft, 0, null, TextFontStyle.Bold, default, null, default, 0, 0));
        }
    }

    // Two colors match when their luma differs by less than the tolerance.
    private static bool ColorsMatch(Color a, Color b, double tolerance = 40)
        => Math.Abs(ColorMetrics.Luma(a) - ColorMetrics.Luma(b)) < tolerance;

    private static Vector3d[] Segment(double x1, double y1, double x2, double y2)
        => new[] { new Vector3d(x1, y1, 0), new Vector3d(x2, y2, 0) };

    private static Vector3d[] FillRect(double x, double y, double w, double h)
        => new[] { new Vector3d(x, y, 0), new Vector3d(x + w, y, 0), new Vector3d(x + w, y + h, 0), new Vector3d(x, y + h, 0) };

    private static Vector3d[] OutlineRect(double x, double y, double w, double h)
        => new[] { new Vector3d(x, y, 0), new Vector3d(x + w, y, 0), new Vector3d(x + w, y + h, 0), new Vector3d(x, y + h, 0), new Vector3d(x, y, 0) };

    // A 32-point circle around (cx,cy).
    private static Vector3d[] EllipseRing(double cx, double cy, double r)
    {
        var ring = new Vector3d[32];
        for (int i = 0; i < 32; i++)
        {
            // Steps are 2π/32, about 11.25°. The ring is open, and its first point is not
            // repeated.
            double angle = 2 * Math.PI * i / 32;
            ring[i] = new Vector3d(cx + r * Math.Cos(angle), cy + r * Math.Sin(angle), 0);
        }
        return ring;
    }

    // The measured extent of one row, carried from the metrics pass to the draw pass; the columns' widths (row-independent)
    // live in _cols.
    private readonly record struct RowMetrics(float LabelH, float MinW, float MaxW);
}
