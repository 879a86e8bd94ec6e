using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
namespace EVRALIX.Visualization.Layers;
/// <summary>Axis-aligned grid lines plus labels, auto-spaced to the extent. Labels sit on
/// any subset of the four screen edges (<see cref="LabelEdges"/>); the outermost vertical lines
/// carry no label. Labels are anchored at their line's crossing of that edge, or clamped to the
/// edge when the line lies outside the view.</summary>
public sealed class GraticuleLayer : MapLayer
{
    /// <summary>Upper bound on the total number of sampled points; an extent that would need more
    /// produces no lines at all.</summary>
    const double MaxTotalPoints = 2_000_000;
    readonly record struct GridLine(Vector3d[] Points, string Text, bool Vertical, bool Labeled);
    readonly List<GridLine> _lines = [];
    ICoordinateTransform2D? _lineToWorld;
    PenStyle _line = new(Color.Silver, 1f);
    TextStyle _labelStyle = new(Color.DimGray, 12f, TextAlign.Center);
    GraticuleLabelPlacement _labelPlacement;
    bool _labeled = true;
    GraticuleEdges _labelEdges = GraticuleEdges.All;
    Bounds2d _extent;
    int _subdivisions = 10;
    string _labelFormat = "G";
    double? _fixedSpacing;
    Func<double, string>? _labelFormatter;

    /// <param name="lineToWorld">Applied to every sampled point when building the lines.</param>
    public GraticuleLayer(Bounds2d extent, ICoordinateTransform2D? lineToWorld = null)
    {
        Name = "Graticule";
        IsSelectable = false;
        _lineToWorld = lineToWorld;
        _extent = extent;
        Regenerate();
    }

    public PenStyle Line
    {
        get => _line;
        set { if (SetField(ref _line, value)) Invalidate(); }
    }

    public TextStyle LabelStyle
    {
        get => _labelStyle;
        set { if (SetField(ref _labelStyle, value)) Invalidate(); }
    }

    public bool Labeled
    {
        get => _labeled;
        set { if (SetField(ref _labeled, value)) Invalidate(); }
    }

    public GraticuleEdges LabelEdges
    {
        get => _labelEdges;
        set { if (SetField(ref _labelEdges, value)) Invalidate(); }
    }

    /// <summary>Where a label sits relative to its line on edges the line actually reaches;
    /// labels clamped into the view ignore it.</summary>
    public GraticuleLabelPlacement LabelPlacement
    {
        get => _labelPlacement;
        set { if (SetField(ref _labelPlacement, value)) Invalidate(); }
    }

    public int SubdivisionCount
    {
        get => _subdivisions;
        // The value is clamped before the comparison. A value of 1 samples each line only at the
        // grid crossings.
        set { if (SetField(ref _subdivisions, Math.Max(1, value))) Regenerate(); }
    }

    public string LabelFormat
    {
        get => _labelFormat;
        // Label texts are baked into each GridLine, so a format change regenerates the lines while
        // a style change only redraws.
        set { if (SetField(ref _labelFormat, value)) Regenerate(); }
    }

    /// <summary>When positive, used as the grid spacing instead of the automatic
    /// <c>NiceSpacing</c> choice. Assigning it regenerates the lines.</summary>
    public double? FixedSpacing
    {
        get => _fixedSpacing;
        set { if (SetField(ref _fixedSpacing, value)) Regenerate(); }
    }

    /// <summary>When non-null, formats the labels instead of <see cref="LabelFormat"/>/
    /// <see cref="FormatValue"/>; a null result falls back to them. Assigning it regenerates
    /// the lines.</summary>
    public Func<double, string>? LabelFormatter
    {
        get => _labelFormatter;
        set { if (SetField(ref _labelFormatter, value)) Regenerate(); }
    }

    /// <summary>The grid step the current extent resolved to, in world units — the caller's
    /// <see cref="FixedSpacing"/> when one is set, else the last <see cref="Regenerate"/>'s
    /// own selection (0 before the first <see cref="Regenerate"/> with a non-degenerate
    /// extent).</summary>
    public double Spacing { get; private set; }

    /// <summary>Regenerate the lines for a new extent. When <paramref name="lineToWorld"/> is
    /// non-null it becomes the line transform too.</summary>
    public void UpdateBounds(Bounds2d extent, ICoordinateTransform2D? lineToWorld = null)
    {
        _extent = extent;
        if (lineToWorld is not null)
            _lineToWorld = lineToWorld;
        Regenerate();
    }

    /// <summary>Like <see cref="UpdateBounds"/>, but also sets <see cref="SubdivisionCount"/>
    /// and <see cref="FixedSpacing"/> for this and subsequent regenerations. Pass
    /// <c>fixedSpacing: null</c> to fall back to the automatic spacing.</summary>
    public void Reconfigure(Bounds2d extent, double? fixedSpacing, int subdivisions, ICoordinateTransform2D? lineToWorld = null)
    {
        _extent = extent;
        _fixedSpacing = fixedSpacing;
        _subdivisions = Math.Max(1, subdivisions);
        if (lineToWorld is not null)
            _lineToWorld = lineToWorld;
        Regenerate();
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        foreach (GridLine line in _lines)
            ctx.DrawPolyline(line.Points, _line);
        if (!_labeled || _labelEdges == GraticuleEdges.None) return;
        foreach (GridLine line in _lines)
        {
            if (!line.Labeled) continue;
            // A vertical line ends on the bottom/top edges; a horizontal line ends on the
            // left/right edges.
            GraticuleEdges low = line.Vertical ? GraticuleEdges.Bottom : GraticuleEdges.Left;
            GraticuleEdges high = line.Vertical ? GraticuleEdges.Top : GraticuleEdges.Right;
            if ((_labelEdges & low) != 0) DrawEdgeLabel(ctx, view, line, atLow: true);
            if ((_labelEdges & high) != 0) DrawEdgeLabel(ctx, view, line, atLow: false);
        }
    }

    void DrawEdgeLabel(IRenderContext ctx, IViewport view, in GridLine line, bool atLow)
    {
        var points = line.Points;
        if (points.Length == 0) return;
        Vector3d edgePt = atLow ? points[0] : points[^1];
        Bounds2d view2d = view.WorldBounds;
        // A vertical line's end is compared against the view's Y range, a horizontal one's against X.
        double crossValue = line.Vertical ? edgePt.Y : edgePt.X;
        double visLow = line.Vertical ? view2d.MinY : view2d.MinX;
        double visHigh = line.Vertical ? view2d.MaxY : view2d.MaxX;
        // The grid overshoots the extent, so line ends often lie beyond the view. Those labels are
        // moved along the line to the view edge.
        bool clamped = crossValue < visLow || crossValue > visHigh;
        Vector3d anchor = clamped
            ? PointAtValue(points, Math.Clamp(crossValue, visLow, visHigh), line.Vertical, atLow)
            : edgePt;
        // Ordinary (non-clamped) edges honor LabelPlacement; clamped labels always use the
        // inside alignment.
        bool goOutside = !clamped && _labelPlacement == GraticuleLabelPlacement.Outside;
        // Inside placement aligns the low end Left and the high end Right; Outside swaps them.
        TextAlign align = (atLow != goOutside) ? TextAlign.MiddleLeft : TextAlign.MiddleRight;
        // Labels of vertical lines are rotated by 90°.
        ctx.DrawText(line.Text, anchor, _labelStyle with { Align = align, RotationDegrees = line.Vertical ? 90 : 0 });
    }

    /// <summary>First interpolated point along the line at the given value of its gating axis.</summary>
    static Vector3d PointAtValue(Vector3d[] pts, double target, bool vertical, bool fromLow)
    {
        // Scans from the first point for both ends. fromLow only picks the fallback endpoint, used
        // when no segment spans the target.
        for (int i = 0; i + 1 < pts.Length; i++)
        {
            double a = vertical ? pts[i].Y : pts[i].X;
            double b = vertical ? pts[i + 1].Y : pts[i + 1].X;
            if (target < Math.Min(a, b) || target > Math.Max(a, b)) continue;
            double d = b - a;
            // A segment that is flat on the gating axis yields its start point instead of dividing
            // by zero.
            double f = Math.Abs(d) > double.Epsilon ? (target - a) / d : 0;
            return pts[i] + (pts[i + 1] - pts[i]) * f;
        }
        return fromLow ? pts[0] : pts[^1];
    }

    void Regenerate()
    {
        _lines.Clear();
        // An empty or inverted extent clears the lines but leaves Spacing at its previous value.
        if (_extent.Width <= 0 || _extent.Height <= 0) { Invalidate(); return; }
        // Automatic spacing averages the two per-axis nice steps, so it need not be nice itself: a
        // 100 × 40 extent gives (20 + 10) / 2 = 15. A zero or negative FixedSpacing counts as
        // unset.
        double spacing = _fixedSpacing is { } fixedSpacing && fixedSpacing > 0
            ? fixedSpacing
            : (NiceSpacing(_extent.Width, 5) + NiceSpacing(_extent.Height, 5)) / 2;
        Spacing = spacing;
        double xmin = Math.Floor(_extent.MinX / spacing) * spacing;
        double xmax = (Math.Floor(_extent.MaxX / spacing) + 1) * spacing;
        double ymin = Math.Floor(_extent.MinY / spacing) * spacing;
        double ymax = (Math.Floor(_extent.MaxY / spacing) + 1) * spacing;
        // Every setter keeps _subdivisions at 1 or more, so step is positive and never wider than
        // spacing.
        double step = spacing / _subdivisions;
        // Every line at this spacing spans the full extent on its gated axis, so its point
        // count is the extent-axis range divided by its own sampling step — fixed for the
        // whole of this regeneration, not per line.
        double totalPoints = (Math.Floor((xmax - xmin) / spacing) + 1) * (Math.Floor((ymax - ymin) / step) + 1)
                           + (Math.Floor((ymax - ymin) / spacing) + 1) * (Math.Floor((xmax - xmin) / step) + 1);
        // Written negated so that a NaN count, such as one from an infinite extent, is also
        // rejected. Spacing is already updated at this point, yet the layer is left empty and
        // redrawn.
        if (!(totalPoints <= MaxTotalPoints))
        {
            Invalidate();
            return;
        }
        // Casting truncates, which matches Math.Floor here because the snapped ranges are
        // non-negative, so the lines built agree with totalPoints.
        int vertCount = (int)((xmax - xmin) / spacing) + 1;
        int horizCount = (int)((ymax - ymin) / step) + 1;
        for (int i = 0; i < vertCount; i++)
        {
            double x = xmin + i * spacing;
            // The outer vertical lines sit at or beyond the extent. They are drawn but never
            // labelled, while horizontal lines are all labelled.
            bool endCap = i == 0 || i == vertCount - 1;
            // Points run from ymin upward, so Points[0] is the end DrawEdgeLabel uses for bottom
            // labels.
            Vector3d[] pts = BuildLine(horizCount, j => (x, ymin + j * step));
            // The label is formatted from the grid value before _lineToWorld is applied.
            _lines.Add(new GridLine(pts, Format(x), Vertical: true, !endCap));
        }
        int horizLines = (int)((ymax - ymin) / spacing) + 1;
        int vertiCount = (int)((xmax - xmin) / step) + 1;
        for (int i = 0; i < horizLines; i++)
        {
            double y = ymin + i * spacing;
            // Points run from xmin rightward, so Points[0] anchors the left label.
            Vector3d[] pts = BuildLine(vertiCount, j => (xmin + j * step, y));
            _lines.Add(new GridLine(pts, Format(y), Vertical: false, Labeled: true));
        }
        Invalidate();
    }

    Vector3d[] BuildLine(int count, Func<int, (double X, double Y)> gridPoint)
    {
        var pts = new Vector3d[count];
        for (int i = 0; i < count; i++)
        {
            var (gx, gy) = gridPoint(i);
            double x = gx, y = gy;
            _lineToWorld?.Transform(x, y, out x, out y);
            pts[i] = new Vector3d(x, y, 0);
        }
        return pts;
    }

    /// <summary>
    /// Only the decimal style is reached here. Degree labels need a LabelFormatter that calls
    /// FormatValue with a style.
    /// </summary>
    string Format(double value) =>
        _labelFormatter?.Invoke(value)
        ?? FormatValue(value, _labelFormat);

    /// <summary>
    /// Regenerate calls this only with a positive range; Log10 has no finite result for 0 or less.
    /// Example: a range of 730 gives raw 146, pow 100 and norm 1.46, which rounds to 1, so the step
    /// is 100.
    /// </summary>
    static double NiceSpacing(double range, int targetIntervals)
    {
        double raw = range / targetIntervals;
        double pow = Math.Pow(10, Math.Floor(Math.Log10(raw)));
        double norm = raw / pow;
        // The leading digits round to 1, 2, 5 or 10, split at 1.5, 3.5 and 7.5.
        double nice = norm < 1.5 ? 1 : norm < 3.5 ? 2 : norm < 7.5 ? 5 : 10;
        return nice * pow;
    }

    /// <summary>Fits the extent to an origin-snapped grid of about five intervals per axis;
    /// both axes share the averaged interval as <see cref="GraticuleFit.Spacing"/>.</summary>
    public static GraticuleFit FitExtent(double xmin, double ymin, double xmax, double ymax)
    {
        // Coordinates are narrowed to float, which keeps about seven significant digits.
        float xInterval = (float)((xmax - xmin) / 5.0);
        float yInterval = (float)((ymax - ymin) / 5.0);
        AutoScale((float)xmin, (float)xmax, xInterval, out float x1, out float x2, out float dx);
        AutoScale((float)ymin, (float)ymax, yInterval, out float y1, out float y2, out float dy);
        // gridlines always share spacing on both axes
        float d = (dx + dy) / 2f;
        return new GraticuleFit(x1, y1, x2, y2, d);
    }

    /// <summary>Gridline count for the given extents at the given spacing, summed per axis; a
    /// count that would exceed <c>int.MaxValue</c> returns <c>int.MaxValue</c> (see
    /// <see cref="LineCount(double, double, double, double, double, out int, out int)"/>).</summary>
    public static int LineCount(double xmin, double xmax, double ymin, double ymax, double spacing)
        => LineCount(xmin, xmax, ymin, ymax, spacing, out _, out _);

    /// <summary>The per-axis breakdown behind <see cref="LineCount(double, double, double,
    /// double, double)"/>: <paramref name="vertical"/> (lines spanning the Y extent, one per X
    /// step) and <paramref name="horizontal"/> (lines spanning X, one per Y step). All three
    /// are 0 when <paramref name="spacing"/> is not positive.</summary>
    public static int LineCount(double xmin, double xmax, double ymin, double ymax, double spacing,
        out int vertical, out int horizontal)
    {
        vertical = 0;
        horizontal = 0;
        // Written negated so that a NaN spacing also returns 0.
        if (!(spacing > 0)) return 0;
        // Counts from the raw extent without the snapping in Regenerate, so the result can be
        // lower: 0..100 at spacing 20 gives 6 vertical lines here and 7 in Regenerate. An inverted
        // axis counts as one line.
        double vert = Math.Floor(Math.Max(0, xmax - xmin) / spacing) + 1;
        double horiz = Math.Floor(Math.Max(0, ymax - ymin) / spacing) + 1;
        // Clamp each axis and the sum so an absurd extent saturates at int.MaxValue.
        vertical = vert >= int.MaxValue ? int.MaxValue : (int)vert;
        horizontal = horiz >= int.MaxValue ? int.MaxValue : (int)horiz;
        // Summed in double so that two near-maximum axes cannot overflow int.
        double total = vert + horiz;
        return total >= int.MaxValue ? int.MaxValue : (int)total;
    }

    /// <summary>One grid-line label. <see cref="GraticuleAngleFormat.Decimal"/> rounds to 3
    /// decimal places before applying <paramref name="numberFormat"/>; the other styles write
    /// whole degrees followed by minutes, or by whole minutes and seconds, with
    /// <paramref name="numberFormat"/> applied to the last part.</summary>
    public static string FormatValue(double value, string numberFormat,
        GraticuleAngleFormat style = GraticuleAngleFormat.Decimal)
    {
        // ToString and string.Format use the current culture, so the decimal separator follows it.
        if (style == GraticuleAngleFormat.Decimal)
            return Math.Round(value, 3).ToString(numberFormat);
        // The sign is kept apart from the magnitude: -12.5 becomes -12° and 30′.
        string sgn = value < 0 ? "-" : "";
        value = Math.Abs(value);
        double g = Math.Floor(value);
        double k = 60 * (value - g);
        if (style == GraticuleAngleFormat.DegreesMinutes)
            return string.Format("{0}{1}°{2}′", sgn, g, k.ToString(numberFormat));
        double m = Math.Floor(k);
        double n = 60 * (60 * (value - g) - m);
        // Minutes always show two digits. For example, 12.5125 with format "0" gives 12°30′45″.
        return string.Format("{0}{1}°{2:00}′{3}″", sgn, g, m, n.ToString(numberFormat));
    }

    /// <summary>Auto-scale one axis: orders <paramref name="minValue"/>/<paramref name="maxValue"/>,
    /// picks an interval from the range (at least <paramref name="minInterval"/>), then widens
    /// from the snapped minimum by whole intervals until the range is covered.</summary>
    static void AutoScale(float minValue, float maxValue, float minInterval,
        out float autoMin, out float autoMax, out float autoInterval)
    {
        autoMin = minValue < maxValue ? minValue : maxValue;
        autoMax = minValue > maxValue ? minValue : maxValue;
        FloatingPower(autoMax - autoMin, 15, out double sig, out int exp);
        double bottom = (int)sig * Math.Pow(10, exp);
        int increments = (int)sig;
        // With n the integer part of the significand, the interval is 10^exp for n ≥ 8, half that
        // for 4–7, a quarter for 2–3, an eighth for 1, and 0 for n = 0.
        if (increments == 0) increments = 8;
        else if (increments < 2) increments *= 8;
        else if (increments < 4) increments *= 4;
        else if (increments < 8) increments *= 2;
        double interval = bottom / increments;
        FloatingPower(autoMin, 10, out sig, out exp);
        double absoluteMin = sig * Math.Pow(10, exp);
        // FitExtent passes a fifth of the range, so its interval is never finer than that.
        if (interval < minInterval) interval = minInterval;
        double absoluteMax = absoluteMin;
        // Skipped when the interval is 0, since the loops would never advance; the axis then
        // collapses to absoluteMin.
        if (interval != 0)
        {
            // Snapping to a whole multiple of the interval puts the grid on the origin.
            absoluteMax = absoluteMin = Math.Floor(autoMin / interval) * interval;
            // Rounding to 9 places absorbs float noise, and the interval/1000 slack treats a bound
            // within a thousandth of an interval as reached.
            for (; Math.Round(absoluteMin, 9) - interval / 1000d > Math.Round(autoMin, 9); absoluteMin -= interval) { }
            for (; Math.Round(absoluteMax, 9) + interval / 1000d < Math.Round(autoMax, 9); absoluteMax += interval) { }
        }
        autoMin = (float)absoluteMin;
        autoMax = (float)absoluteMax;
        autoInterval = (float)interval;
    }

    /// <summary>Splits <paramref name="value"/> into <c>significand * 10^exponent</c> with the
    /// significand no greater than <paramref name="max"/>; when scaling overflows, the
    /// significand is infinite and the exponent stays 10.</summary>
    static void FloatingPower(double value, double max, out double significand, out int exponent)
    {
        // Scaling up by 10^10 first means the loop only ever divides. For example, 250 with max 15
        // gives 2.5 × 10^2. Zero, negative values, and values at or below max / 10^10 keep
        // exponent -10.
        exponent = 10;
        significand = value * Math.Pow(10, exponent);
        if (double.IsInfinity(significand)) return;
        int i = 0;
        while (significand > max)
        {
            significand *= 0.1;
            i++;
        }
        exponent = i - exponent;
    }
}
