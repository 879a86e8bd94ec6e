using EVRALIX.Common.Geometry;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EE;

/// <summary>
/// Hosts drag-around wind rose frames over a surface control.
///
/// <para>Each rose is placed beside the point it stands for, kept clear of the roses already there, and pulled
/// back onto the surface when the surface is resized. The surface is repainted whenever a rose moves, resizes
/// or changes visibility.</para>
/// </summary>
public sealed class RoseFrameHost
{
    /// <summary>Space kept between a newly placed rose and its anchor.</summary>
    private const int PlacementOffset = 40;

    /// <summary>How far successive roses are offset when they would otherwise lie exactly on each other.</summary>
    private const int CascadeStep = 24;

    /// <summary>Minimum part of a frame that must stay inside the surface, in pixels.</summary>
    private const int MinVisible = 40;

    /// <summary>The control the roses are placed over.</summary>
    private readonly Control _surface;

    /// <summary>Every rose on the surface, topmost last.</summary>
    private readonly List<RoseFrame> _frames = [];

    /// <summary>The layer each pinned rose was taken from, keyed by frame.</summary>
    private readonly Dictionary<RoseFrame, object> _sources = [];

    /// <summary>
    /// Binds the roses to a surface.
    /// </summary>
    /// <param name="surface">The control the roses are placed over.</param>
    public RoseFrameHost(Control surface)
    {
        // Each resize pulls every visible frame back within reach of the new client area.
        _surface = surface;
        _surface.Resize += (s, e) => KeepAllReachable();
    }

    /// <summary>
    /// The frames currently on the surface, bottom to top. Read-only — add and remove through this type so
    /// the event wiring and the no-overlap rule stay correct.
    /// </summary>
    public IReadOnlyList<RoseFrame> Frames => _frames;

    /// <summary>
    /// The open frame for this rose and depth, if one exists.
    /// </summary>
    /// <param name="roseObject">The <see cref="Cell"/> or <see cref="WindDataSeries"/> being shown.</param>
    /// <param name="layerOption">The layer option the cell is shown at.</param>
    /// <param name="sourceLayer">The layer the rose was pinned from, or null for one without a layer.</param>
    /// <returns>The frame showing that rose at that depth from that layer, or null.</returns>
    public RoseFrame Find(object roseObject, int layerOption, object sourceLayer)
    {
        // Roses match by reference, not Equals, so two distinct objects holding equal data get
        // separate frames.
        foreach (var f in _frames)
        {
            if (!ReferenceEquals(f.RoseObject, roseObject)) continue;

            // A cell rose is keyed by depth too; a station rose is not, so its option is irrelevant.
            if (roseObject is Cell && f.LayerOption != layerOption) continue;

            // A null sourceLayer matches only frames that were added without a source.
            if (!ReferenceEquals(SourceOf(f), sourceLayer)) continue;

            return f;
        } // next

        return null;
    }

    /// <summary>
    /// The layer a frame was pinned from, or null when it has none.
    /// </summary>
    public object SourceOf(RoseFrame rose)
    {
        // Only frames added with a non-null source have an entry.
        return _sources.TryGetValue(rose, out var source) ? source : null;
    }

    /// <summary>
    /// Removes the pinned roses whose layer is no longer open.
    /// </summary>
    public void RemoveOrphans(IReadOnlyCollection<object> layers)
    {
        // Layers are compared by identity, the same way Find compares sources.
        var open = new HashSet<object>(layers, ReferenceEqualityComparer.Instance);

        // Reverse order, since removal shortens the list.
        for(int i = _frames.Count - 1; i >= 0; i--)
        {
            var source = SourceOf(_frames[i]);

            // Frames with no source are never removed here.
            if (source is not null && !open.Contains(source)) Remove(_frames[i]);
        } // next i
    }

    /// <summary>
    /// Adds a rose to the surface.
    /// </summary>
    /// <param name="rose">The frame to place.</param>
    /// <param name="anchor">Where on the surface the rose is pinned to, or null to leave it where it is placed.</param>
    /// <param name="sourceLayer">The layer a pinned rose was taken from, or null.</param>
    public void Add(RoseFrame rose, PointF? anchor, object sourceLayer)
    {
        var shown = rose.Visible;

        rose.AddToParent(_surface, false);

        // Keep the visibility the rose had before it was parented.
        rose.Visible = shown;

        // Placement runs before the rose joins _frames, so IsTaken never tests the new rose
        // against itself. It also runs before the events are hooked, so the placing move does not
        // trigger a repaint.
        if (anchor.HasValue) PlaceNear(rose, anchor.Value);

        rose.Move += Frame_Changed;
        rose.Resize += Frame_Changed;
        rose.VisibleChanged += Frame_Changed;
        rose.RemoveRequested += Frame_RemoveRequested;

        _frames.Add(rose);

        // A rose added without a source is outside RemoveOrphans and leaves only through Remove or
        // Clear.
        if (sourceLayer is not null) _sources[rose] = sourceLayer;

        // Bringing the rose to front keeps the z-order in step with _frames, where the topmost is
        // last.
        rose.BringToFront();
        _surface.Invalidate();
    }

    /// <summary>
    /// Returns a hidden rose to the surface.
    /// </summary>
    /// <param name="rose">The frame to show again.</param>
    public void Reveal(RoseFrame rose)
    {
        rose.Visible = true;
        // KeepAllReachable skips hidden frames, so a rose hidden during a resize may lie off the
        // surface until it is fitted here.
        KeepReachable(rose);
        rose.BringToFront();
        _surface.Invalidate();
    }

    /// <summary>
    /// Takes the rose off the surface and disposes it.
    /// </summary>
    public void Remove(RoseFrame rose)
    {
        // A frame that is unknown or already removed is a no-op, so the X button followed by Clear
        // disposes it only once.
        if (!_frames.Remove(rose)) return;

        _sources.Remove(rose);

        // Handlers are detached before the control is taken off and disposed, so nothing raised
        // during removal reaches this host.
        rose.Move -= Frame_Changed;
        rose.Resize -= Frame_Changed;
        rose.VisibleChanged -= Frame_Changed;
        rose.RemoveRequested -= Frame_RemoveRequested;

        _surface.Controls.Remove(rose);
        rose.Dispose();

        _surface.Invalidate();
    }

    /// <summary>
    /// Takes every rose off the surface.
    /// </summary>
    public void Clear()
    {
        for(int i = _frames.Count - 1; i >= 0; i--) Remove(_frames[i]);
    }

    #region Anchors

    /// <summary>
    /// The point a rose is pinned to, or false when it is not about one.
    /// </summary>
    /// <param name="model">The model the rose is shown against.</param>
    /// <param name="rose">The frame to ask about.</param>
    /// <param name="anchor">The point the rose is about, in model coordinates.</param>
    public static bool TryGetAnchor(Model model, RoseFrame rose, out Point3D anchor)
    {
        // anchor stays null whenever the method returns false.
        anchor = null;

        if (rose.RoseObject is Cell cell)
        {
            anchor = new Point3D(cell.Xc, cell.Yc, 0.0);
            return true;
        } // END IF

        if (rose.RoseObject is WindDataSeries series)
        {
            // The station's position is looked up in the horizontal coordinate system.
            var position = model.JsonInputData.CoordinateSystems.Horizontal.PositionOf(series.Station);

            // Returns false for a station with no position, and for any other kind of rose object.
            if (position is not null)
            {
                var (x, y) = position.Value;
                anchor = new Point3D(x, y, 0.0);
                return true;
            } // END IF
        } // END IF

        return false;
    }

    /// <summary>
    /// The end of the leader line, or false when the anchor is inside the frame and no line is drawn.
    /// </summary>
    /// <param name="frame">The rose's bounds on the surface.</param>
    /// <param name="anchor">The point the rose is pinned to, in the same space as <paramref name="frame"/>.</param>
    /// <param name="end">The clipped end of the line, in that space.</param>
    public static bool TryGetLeaderEnd(Rectangle frame, PointF anchor, out PointF end)
    {
        // The end is the anchor clamped to the frame. Frame (100,100,50x50) with anchor (200,120)
        // gives end (150,120) and returns true.
        end = new(Math.Clamp(anchor.X, frame.Left, frame.Right), Math.Clamp(anchor.Y, frame.Top, frame.Bottom));

        return !frame.Contains(Point.Round(anchor));
    }

    #endregion

    #region Placement

    /// <summary>
    /// Repaints the surface when a frame moves, resizes or changes visibility.
    /// </summary>
    private void Frame_Changed(object sender, EventArgs e)
    {
        _surface.Invalidate();
    }

    /// <summary>
    /// Honours the X on a frame's own bar by taking the rose off the surface.
    /// </summary>
    private void Frame_RemoveRequested(object sender, EventArgs e)
    {
        Remove((RoseFrame)sender);
    }

    /// <summary>
    /// Places a new frame beside its anchor, starting above and to the right and falling back when that
    /// would put it off the surface or on top of a frame already there.
    /// </summary>
    private void PlaceNear(RoseFrame rose, PointF anchor)
    {
        // Example: anchor (300,200), rose 120x100, surface 400x300. x = 340 would overflow, so it
        // becomes 300-40-120 = 140. y = 200-40-100 = 60. Fit leaves (140,60).
        var area = _surface.ClientSize;

        var x = (int)anchor.X + PlacementOffset;

        if (x + rose.Width > area.Width) x = (int)anchor.X - PlacementOffset - rose.Width;

        var y = (int)anchor.Y - PlacementOffset - rose.Height;

        if (y < 0) y = (int)anchor.Y + PlacementOffset;

        var location = Fit(new Point(x, y), rose.Size, area);

        // A second frame near the same anchor would otherwise hide exactly under the first.
        for(int i = 0; i < 20; i++)
        {
            if (!IsTaken(location)) break;

            location = Fit(new Point(location.X + CascadeStep, location.Y + CascadeStep), rose.Size, area);
        } // next i

        rose.Location = location;
    }

    /// <summary>
    /// True when another visible frame already occupies roughly this spot.
    /// </summary>
    private bool IsTaken(Point location)
    {
        foreach (var f in _frames)
        {
            if (!f.Visible) continue;

            // The 12 px tolerance on both axes is half of CascadeStep, so one cascade step always
            // clears a match.
            if (Math.Abs(f.Left - location.X) < 12 && Math.Abs(f.Top - location.Y) < 12) return true;
        } // next f

        return false;
    }

    /// <summary>
    /// Pulls a frame's location back inside the surface.
    /// </summary>
    private static Point Fit(Point location, Size size, Size area)
    {
        // Min is applied before Max, so a frame larger than the surface is pinned at 0 and its
        // top-left stays visible. For width 100 and frame 150: min(x,-50) gives -50, then max
        // gives 0.
        var x = Math.Max(0, Math.Min(location.X, area.Width - size.Width));
        var y = Math.Max(0, Math.Min(location.Y, area.Height - size.Height));

        return new(x, y);
    }

    /// <summary>
    /// Brings every visible frame back onto the surface, for when the surface is resized.
    /// </summary>
    private void KeepAllReachable()
    {
        foreach (var f in _frames)
        {
            if (f.Visible) KeepReachable(f);
        } // next f
    }

    /// <summary>
    /// Brings a frame back onto the surface if it has been dragged, or left, off it.
    /// </summary>
    private void KeepReachable(RoseFrame rose)
    {
        var area = _surface.ClientSize;

        // A surface with no area, such as when minimised, would otherwise send every frame to
        // (0,0).
        if (area.Width < 1 || area.Height < 1) return;

        // A frame showing at least MinVisible pixels on each side is left where it was dragged.
        // Otherwise it is fitted fully inside the surface, not just to the MinVisible margin.
        var clear = rose.Right >= MinVisible && rose.Bottom >= MinVisible && rose.Left <= area.Width - MinVisible && rose.Top <= area.Height - MinVisible;

        if (!clear) rose.Location = Fit(rose.Location, rose.Size, area);
    }

    #endregion
}
