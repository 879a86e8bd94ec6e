using EVRALIX.Visualization.Geometry;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// Stateful 2D camera: world box <-> pixel transform for the plot renderer. Owns the viewport pixel size.
/// </summary>
/// <remarks>
/// Y convention: world Y increases UPWARDS; screen Y increases downwards.
///
/// <see cref="Pan"/> translates the view box and never changes its span, so the zoom (world-per-pixel)
/// stays constant across panning. Only <see cref="ZoomToScreenRect"/>, <see cref="ZoomAt"/> and
/// <see cref="SetViewBox"/> change the span.
/// </remarks>
public sealed class Camera2D : IViewport
{
    // Cached rotation trig; recomputed only on RotationDegrees set.
    private double _sinA;
    private double _rotationDegrees;
    /// <summary>
    /// Starts at cos(0) = 1 so a camera whose rotation is never set maps with no rotation.
    /// </summary>
    private double _cosA = 1.0;

    public Camera2D(Bounds2d viewBox, int widthPx, int heightPx)
    {
        // Width and height stay positive for the camera's lifetime; Resize ignores non-positive
        // sizes, so WorldPerPixel never divides by zero.
        if (widthPx <= 0 || heightPx <= 0) throw new ArgumentOutOfRangeException(nameof(widthPx), "Viewport pixel size must be positive.");
        if (viewBox.Width <= 0.0 || viewBox.Height <= 0.0) throw new ArgumentException("View box must have positive area.", nameof(viewBox));
        _viewBox = viewBox;
        WidthPx = widthPx;
        HeightPx = heightPx;
    }

    /// <summary>
    /// Builds a camera that never throws from untrusted data. A degenerate or non-finite view-box axis
    /// falls back to a tiny span of <c>max(|center| * 1e-9, 1e-9)</c> around its center (a non-finite
    /// coordinate becomes 0); non-positive pixel size falls back to 1; non-finite rotation to 0;
    /// exaggerations that are not finite and &gt; 0 fall back to 1.
    /// Already-valid arguments pass through unchanged.
    /// </summary>
    public static Camera2D CreateClamped(Bounds2d viewBox, int widthPx, int heightPx,
                                         double rotationDegrees, double exaggerationX, double exaggerationY)
    {
        var (minX, maxX) = ClampAxis(viewBox.MinX, viewBox.MaxX);
        var (minY, maxY) = ClampAxis(viewBox.MinY, viewBox.MaxY);
        return new Camera2D(new Bounds2d(minX, minY, maxX, maxY),
                            widthPx > 0 ? widthPx : 1, heightPx > 0 ? heightPx : 1)
        {
            RotationDegrees = double.IsFinite(rotationDegrees) ? rotationDegrees : 0.0,
            ExaggerationX = Clamped(exaggerationX),
            ExaggerationY = Clamped(exaggerationY)
        };
    }

    /// <summary>
    /// NaN fails the &gt; 0 test, so it also falls back to 1.
    /// </summary>
    private static double Clamped(double value) => value > 0.0 && double.IsFinite(value) ? value : 1.0;

    private static (double Lo, double Hi) ClampAxis(double lo, double hi)
    {
        if (!double.IsFinite(lo)) lo = 0.0;
        if (!double.IsFinite(hi)) hi = 0.0;
        // Swapped ends are reordered rather than rejected, e.g. (5, 1) becomes (1, 5).
        if (lo > hi) (lo, hi) = (hi, lo);                  // inverted axes normalize (raw Bounds2d allows it)
        var span = hi - lo;
        if (span > 0.0 && double.IsFinite(span)) return (lo, hi);
        // Degenerate / non-finite span: center-relative floor.
        var center = lo + span * 0.5;
        // A non-finite span such as -MaxValue..MaxValue gives an infinite center, which is reset
        // to 0.
        if (!double.IsFinite(center)) center = 0.0;
        // The span stays relative to the center, e.g. center 5e9 gives half 5 and span 10, so the
        // span is never lost to rounding of large coordinates.
        var half = Math.Max(Math.Abs(center) * 1e-9, 1e-9);
        lo = center - half;
        hi = center + half;
        // If center ± half still overflows or collapses, fall back to a fixed span around 0.
        return hi > lo && double.IsFinite(hi - lo) ? (lo, hi) : (-1e-9, 1e-9);
    }

    public int WidthPx { get; private set; }
    public int HeightPx { get; private set; }

    private Bounds2d _viewBox;
    public Bounds2d ViewBox => _viewBox;

    /// <summary>View rotation in degrees about the view-box center.</summary>
    public double RotationDegrees
    {
        get => _rotationDegrees;
        set
        {
            _rotationDegrees = value;
            var a = value * Math.PI / 180.0;
            _sinA = Math.Sin(a);
            _cosA = Math.Cos(a);
        }
    }

    // Independent X/Y exaggeration about the view-box center. Default 1/1 takes the fast path in the
    // transforms; the exaggerated path only runs when an axis differs from 1.0.

    /// <summary>X exaggeration factor. MUST be above 0 and finite (setter throws). Default 1.0.</summary>
    public double ExaggerationX
    {
        get => _exaggerationX;
        // Validated throws on zero, negative, NaN and infinite values; CreateClamped filters these
        // values first.
        set => _exaggerationX = Validated(value, nameof(ExaggerationX));
    }

    /// <summary>Y exaggeration factor. MUST be above 0 and finite (setter throws). Default 1.0.</summary>
    public double ExaggerationY
    {
        get => _exaggerationY;
        set => _exaggerationY = Validated(value, nameof(ExaggerationY));
    }

    private double _exaggerationX = 1.0;
    private double _exaggerationY = 1.0;

    private static double Validated(double value, string name)
        => value > 0.0 && !double.IsInfinity(value)
            ? value
            : throw new ArgumentOutOfRangeException(name, value,
                "Exaggeration must be positive and finite.");

    /// <summary>World units per screen pixel (the larger of the two axes).</summary>
    public double WorldPerPixel => Math.Max(_viewBox.Width / WidthPx, _viewBox.Height / HeightPx);

    /// <summary>World-space rect actually spanned on screen (wider/taller than <see cref="ViewBox"/> to fill non-square px without distortion).</summary>
    public Bounds2d WorldBounds
    {
        get
        {
            var wp = WorldPerPixel;
            var cx = _viewBox.CenterX;
            var cy = _viewBox.CenterY;
            // Centered on the view-box center, so the box's center always maps to the viewport
            // center. With the example above this spans 100 x 100 world units.
            var halfW = wp * WidthPx / 2;
            var halfH = wp * HeightPx / 2;
            return new Bounds2d(cx - halfW, cy - halfH, cx + halfW, cy + halfH);
        }
    }

    /// <summary>Value snapshot of the camera state (view box, pixel size, rotation, exaggeration), for caching.</summary>
    public CameraKey Key() => new(_viewBox, WidthPx, HeightPx, _rotationDegrees, _exaggerationX, _exaggerationY);

    public void Resize(int widthPx, int heightPx)
    {
        // Non-positive sizes are ignored rather than thrown, keeping the positive-size invariant.
        if (widthPx <= 0 || heightPx <= 0) return;
        WidthPx = widthPx;
        HeightPx = heightPx;
    }

    public void SetViewBox(Bounds2d box)
    {
        // Empty or inverted boxes are ignored, so the view box keeps a positive area.
        if (box.Width <= 0.0 || box.Height <= 0.0) return;
        _viewBox = box;
    }

    /// <summary>Click-drag zoom: make the screen rect between the two corners fill the viewport (preserves aspect, center moves to rect center).</summary>
    public void ZoomToScreenRect(in Vector2d screenPt1, in Vector2d screenPt2)
    {
        var w = Math.Abs(screenPt2.X - screenPt1.X);
        var h = Math.Abs(screenPt2.Y - screenPt1.Y);
        if (w <= 0.0 || h <= 0.0) return;

        // Center of the dragged rect, mapped to world so rotation and exaggeration are honored.
        var screenArea = new Vector2d(0.5 * (screenPt1.X + screenPt2.X), 0.5 * (screenPt1.Y + screenPt2.Y));
        var worldCenter = ScreenToWorld(in screenArea);
        // Zoom = the more restrictive (larger world-per-pixel) of the two axes.
        var zx = w / WidthPx;
        var zy = h / HeightPx;
        // Example: 100 x 50 px drag on 400 x 400 px gives zx 0.25 and zy 0.125. Scaling by 0.25
        // keeps the whole dragged rect visible.
        var dominant = Math.Max(zx, zy);
        var halfX = (_viewBox.Width / 2.0) * dominant;
        var halfY = (_viewBox.Height / 2.0) * dominant;
        // dominant is positive here, but the product can underflow to 0 for extreme zoom.
        if (halfX <= 0.0 || halfY <= 0.0) return;
        _viewBox = new Bounds2d(
            worldCenter.X - halfX, worldCenter.Y - halfY,
            worldCenter.X + halfX, worldCenter.Y + halfY);
    }

    /// <summary>Exaggerated box: same center, half-spans scaled by the exaggeration factors. Identity at the default 1/1.</summary>
    public Bounds2d ExaggeratedExtents(Bounds2d worldBox) =>
        ExaggeratedExtents(worldBox, _exaggerationX, _exaggerationY);
    public static Bounds2d ExaggeratedExtents(Bounds2d worldBox, double exaggerationX, double exaggerationY)
    {
        // Example: width 10 and factor 2 give halfW 10, so width 20 around the same center.
        var halfW = 0.5 * worldBox.Width * exaggerationX;
        var halfH = 0.5 * worldBox.Height * exaggerationY;
        var cx = worldBox.CenterX;
        var cy = worldBox.CenterY;
        return new Bounds2d(cx - halfW, cy - halfH, cx + halfW, cy + halfH);
    }

    /// <summary>Translate the view box; size preserved, so the zoom (world-per-pixel) is unchanged. A positive dxWorld
    /// moves the visible window toward +X (content sweeps toward -X).</summary>
    public void Pan(double dxWorld, double dyWorld)
    {
        _viewBox = new Bounds2d(
            _viewBox.MinX + dxWorld, _viewBox.MinY + dyWorld,
            _viewBox.MaxX + dxWorld, _viewBox.MaxY + dyWorld);
    }

    /// <summary>Pan by a screen-pixel drag delta (positive screen-X = rightward, screen-Y = downward).</summary>
    public void PanByScreenDelta(double dxPx, double dyPx)
    {
        var wpp = WorldPerPixel;
        // Negated so the content follows the cursor: dragging 10 px right at 0.5 world/px pans by
        // -5.
        var dxWorld = -dxPx * wpp;
        var dyWorld = +dyPx * wpp; // screen-Y down == world-Y up

        // Rotate the screen-space delta back into the unrotated view-box frame.
        var cos = _cosA;
        var sin = _sinA;
        // Applies the inverse (transpose) of the view rotation.
        var rdx = cos * dxWorld + sin * dyWorld;
        var rdy = -sin * dxWorld + cos * dyWorld;

        // Undo the exaggeration so the content still follows the cursor.
        Pan(rdx / _exaggerationX, rdy / _exaggerationY);
    }

    /// <summary>Zoom about a fixed world point: `factor` is the new view-size / old view-size (below 1 zooms in, above 1 zooms out).</summary>
    public void ZoomAt(Vector2d worldPt, double factor)
    {
        // Each edge keeps its distance ratio to worldPt. Example: box 0..10, point 2, factor 0.5
        // gives 1..6, and the point stays at 20% of the width.
        var newMinX = factor * _viewBox.MinX + ((1.0 - factor) * worldPt.X);
        var newMinY = factor * _viewBox.MinY + ((1.0 - factor) * worldPt.Y);
        var newMaxX = factor * _viewBox.MaxX + ((1.0 - factor) * worldPt.X);
        var newMaxY = factor * _viewBox.MaxY + ((1.0 - factor) * worldPt.Y);
        // Factor 0, or rounding after extreme zoom-in, collapses the box; the old box is kept
        // instead.
        if (newMinX == newMaxX || newMinY == newMaxY) return;
        _viewBox = new Bounds2d(newMinX, newMinY, newMaxX, newMaxY);
    }

    public void ZoomAtScreen(Vector2d screenPt, double factor)
    {
        var worldPt = ScreenToWorld(screenPt);
        // Only X and Y are used; the Z of the unprojected point is always 0.
        ZoomAt(new Vector2d(worldPt.X, worldPt.Y), factor);
    }

    /// <summary>World -> pixel coords; origin top-left, pixel-Y grows as world-Y decreases.</summary>
    public Vector2d WorldToScreen(in Vector3d world)
    {
        var wpp = WorldPerPixel;

        // Rotation is about the view-box center.
        var cx = _viewBox.CenterX;
        var cy = _viewBox.CenterY;

        // Exact comparison: any other value takes the general path. At 1/1 both paths give the
        // same result because WorldBounds is centered on the view-box center.
        if (_exaggerationX == 1.0 && _exaggerationY == 1.0)
        {
            // Default fast path.
            var bounds = WorldBounds;
            var dx = world.X - cx;
            var dy = world.Y - cy;
            var rx = cx + dx * _cosA - dy * _sinA;
            var ry = cy + dx * _sinA + dy * _cosA;
            return new Vector2d((rx - bounds.MinX) / wpp, HeightPx - ((ry - bounds.MinY) / wpp));
        }

        // Exaggerate about the view-box center in pixels, then rotate about the viewport center.
        var ex = _exaggerationX * (world.X - cx) / wpp;
        var ey = _exaggerationY * (world.Y - cy) / wpp;
        return new Vector2d(
            (WidthPx / 2.0) + (ex * _cosA) - (ey * _sinA),
            (HeightPx / 2.0) - ((ex * _sinA) + (ey * _cosA)));
    }

    /// <summary>Pixel -> world coords: the inverse of <see cref="WorldToScreen"/>.</summary>
    public Vector3d ScreenToWorld(in Vector2d screen)
    {
        var wpp = WorldPerPixel;
        var cx = _viewBox.CenterX;
        var cy = _viewBox.CenterY;

        double rDataX, rDataY;
        if (_exaggerationX == 1.0 && _exaggerationY == 1.0)
        {
            // Default fast path.
            var bounds = WorldBounds;
            var sx = bounds.MinX + (screen.X * wpp);
            var sy = bounds.MinY + ((HeightPx - screen.Y) * wpp);
            var px = sx - cx;
            var py = sy - cy;
            // Inverse rotation: the transpose of the matrix used in WorldToScreen.
            rDataX = cx + (px * _cosA) + (py * _sinA);
            rDataY = cy - (px * _sinA) + (py * _cosA);
            return new Vector3d(rDataX, rDataY, 0.0);
        }

        // screen -> unrotated -> un-exaggerate (inverse of the forward map).
        var sx2 = screen.X - (WidthPx / 2.0);
        var sy2 = (HeightPx / 2.0) - screen.Y;

        var rx = (sx2 * _cosA) + (sy2 * _sinA);
        var ry = (-sx2 * _sinA) + (sy2 * _cosA);

        // Division undoes the forward scale; the setters keep both factors positive, so this never
        // divides by zero.
        rDataX = cx + (rx * wpp / _exaggerationX);
        rDataY = cy + (ry * wpp / _exaggerationY);
        return new Vector3d(rDataX, rDataY, 0.0);
    }

    /// <summary>Axis-aligned world bounds of the viewport: the screen corners (0,height) and (width,0) map through the inverse
    /// screen transform; under rotation the other two corners are included as well. Min/Max-normalized so the result is always a valid Bounds2d.</summary>
    public Bounds2d ViewBoxWorld()
    {
        var topLeftScreen = new Vector2d(0.0, HeightPx);
        var bottomRightScreen = new Vector2d(WidthPx, 0.0);
        var wtl = ScreenToWorld(in topLeftScreen);
        var wbr = ScreenToWorld(in bottomRightScreen);

        var minX = Math.Min(wtl.X, wbr.X);
        var maxX = Math.Max(wtl.X, wbr.X);
        var minY = Math.Min(wtl.Y, wbr.Y);
        var maxY = Math.Max(wtl.Y, wbr.Y);

        // Without rotation the screen rect maps to an axis-aligned world rect, so two opposite
        // corners bound it. Under rotation it is a tilted quad and needs all four corners.
        if (_rotationDegrees != 0.0)
        {
            var originScreen = new Vector2d(0.0, 0.0);
            var farScreen = new Vector2d(WidthPx, HeightPx);
            var ft1 = ScreenToWorld(in originScreen);
            var ft2 = ScreenToWorld(in farScreen);
            minX = Math.Min(minX, Math.Min(ft1.X, ft2.X));
            maxX = Math.Max(maxX, Math.Max(ft1.X, ft2.X));
            minY = Math.Min(minY, Math.Min(ft1.Y, ft2.Y));
            maxY = Math.Max(maxY, Math.Max(ft1.Y, ft2.Y));
        }

        return new Bounds2d(minX, minY, maxX, maxY);
    }

    /// <summary>The four viewport screen corners unprojected to world coordinates, in the order (0,0), (width,0), (width,height), (0,height).</summary>
    public Vector3d[] ViewQuadWorld()
    {
        var tl = new Vector2d(0, 0);
        var tr = new Vector2d(WidthPx, 0);
        var br = new Vector2d(WidthPx, HeightPx);
        var bl = new Vector2d(0, HeightPx);
        return
        [
            ScreenToWorld(in tl),
            ScreenToWorld(in tr),
            ScreenToWorld(in br),
            ScreenToWorld(in bl)
        ];
    }

    /// <summary>Maps two world points to screen, takes the screen rect they span and returns the world bounds of its four corners (pure query, no zoom).</summary>
    public Bounds2d ScreenRectToWorld(in Vector3d worldPt1, in Vector3d worldPt2)
    {
        var p1 = WorldToScreen(in worldPt1);
        var p2 = WorldToScreen(in worldPt2);

        var left = Math.Min(p1.X, p2.X);
        var right = Math.Max(p1.X, p2.X);
        var top = Math.Min(p1.Y, p2.Y);
        var bottom = Math.Max(p1.Y, p2.Y);

        // Under rotation the screen rect's corners do not lie on the two input points, so the
        // result can be larger than their own world box.
        Span<Vector2d> screenPts = stackalloc Vector2d[]
        {
            new Vector2d(left, top),     // Top-Left
            new Vector2d(right, top),    // Top-Right
            new Vector2d(right, bottom), // Bottom-Right
            new Vector2d(left, bottom),  // Bottom-Left
        };

        // Start at the extremes so the first corner replaces them.
        var minX = double.MaxValue;
        var minY = double.MaxValue;
        var maxX = double.MinValue;
        var maxY = double.MinValue;

        foreach (var pt in screenPts)
        {
            var world = ScreenToWorld(in pt);
            minX = Math.Min(minX, world.X);
            minY = Math.Min(minY, world.Y);
            maxX = Math.Max(maxX, world.X);
            maxY = Math.Max(maxY, world.Y);
        }

        return new Bounds2d(minX, minY, maxX, maxY);
    }

    Vector2d IViewport.WorldToScreen(in Vector3d world) => WorldToScreen(in world);

    Vector3d IViewport.ScreenToWorld(in Vector2d screen) => ScreenToWorld(in screen);
}
