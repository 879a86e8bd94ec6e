/*
 * Pointer tools for the 2D view, each turning press, move and release events into calls on the
 * owning form, which holds the actual measuring, selecting, band-drawing and node-moving logic. A
 * handler that returns false leaves the event unhandled by the tool, and most tools do that for
 * the right button. Three tools keep no state of their own. The region tool does: a left press
 * records the anchor and sets a drag flag, and the left release turns anchor and release point
 * into a spatial filter. In polygon mode it collects one vertex per left click until another
 * button finishes the shape.
 */
using System.Collections.Generic;
using System.Drawing;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Query;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.EE;

/// <summary>Measurement / sample probe. Left-click = MeasureClick (first /
/// vertex / sample), middle-click = end or edit-node test, drag = rubber-band.</summary>
internal sealed class View2DMeasurementTool : EVRALIX.Visualization.Input.ToolBase
{
    private readonly frmView2D _form;
    /// <summary>
    /// The null check here lets every handler call _form without its own check.
    /// </summary>
    public View2DMeasurementTool(frmView2D form) => _form = form ?? throw new System.ArgumentNullException(nameof(form));
    public override string Name => "View2DMeasurement";

    public override bool OnPointerDown(PointerEvent e)
    {
        // Right presses are left unhandled. Left and middle presses are routed to the form, and
        // every other press is also reported as handled without any action.
        if (e.Button == PointerButton.Right) return false;
        if (e.Button == PointerButton.Left) _form.MeasureClick(e);
        else if (e.Button == PointerButton.Middle) _form.MeasureEndOrEditPolyline(e);
        return true;
    }
    /// <summary>
    /// Move and release results come straight from the form, so the form decides whether those
    /// events count as handled.
    /// </summary>
    public override bool OnPointerMove(PointerEvent e) => _form.MeasureMove(e);
    public override bool OnPointerUp(PointerEvent e) => _form.PointerRelease(e);
}

/// <summary>A tool with a single left-click handler (pick cell, add polyline
/// vertex, ...). Middle or right = alternate.</summary>
internal sealed class View2DClickTool : EVRALIX.Visualization.Input.ToolBase
{
    private readonly string _name;
    /// <summary>
    /// _right runs on the right button (the RMC of the status prompts) and on the middle button.
    /// It is optional and skipped when null.
    /// </summary>
    private readonly System.Action<System.Drawing.Point> _left;
    private readonly System.Action<System.Drawing.Point> _right;
    /// <summary>
    /// The left action is required and throws on null. The right action defaults to null, and a
    /// missing right action makes middle and right presses do nothing.
    /// </summary>
    public View2DClickTool(string name, System.Action<System.Drawing.Point> left, System.Action<System.Drawing.Point> right = null)
    { _name = name; _left = left ?? throw new System.ArgumentNullException(nameof(left)); _right = right; }
    public override string Name => _name;

    public override bool OnPointerDown(PointerEvent e)
    {
        // The int casts truncate the screen point, so (10.9, 3.2) becomes (10, 3).
        var screen = new System.Drawing.Point((int)e.ScreenPoint.X, (int)e.ScreenPoint.Y);
        if (e.Button == PointerButton.Left) _left(screen);
        else if (e.Button == PointerButton.Middle || e.Button == PointerButton.Right) _right?.Invoke(screen);
        return true;
    }
    /// <summary>
    /// Moves and releases are swallowed for every button except the right one, even though no
    /// action runs for them. A right press, by contrast, is consumed and runs _right.
    /// </summary>
    public override bool OnPointerMove(PointerEvent e) => e.Button != PointerButton.Right;
    public override bool OnPointerUp(PointerEvent e) => e.Button != PointerButton.Right;
}

// ----------------------------------------------------------------------
// Library-hit selection.
// ----------------------------------------------------------------------

/// <summary>
/// Selection tool expressed in the visualization layer's native hit-test terms:
/// the click builds a SpatialFilter, the host queries the layer tree, and the
/// result is handed to the form's selection gesture.
/// </summary>
internal sealed class View2DSelectTool : EVRALIX.Visualization.Input.Tools.SelectTool
{
    private readonly frmView2D _form;
    public View2DSelectTool(frmView2D form) => _form = form ?? throw new System.ArgumentNullException(nameof(form));
    public override string Name => "View2DSelect";

    public override bool OnPointerDown(PointerEvent e)
    {
        // The tolerance is re-read from the form on every press, before the base handling, so
        // QueryHits uses the form's current setting without the tool being recreated.
        TolerancePx = _form.SelectTolerancePx;
        return base.OnPointerDown(e);
    }

    protected override System.Collections.Generic.IEnumerable<EVRALIX.Visualization.Query.FeatureHit> QueryHits(PointerEvent e)
        => _form.QueryLayerTree(EVRALIX.Visualization.Query.SpatialFilter.Point(e.ScreenPoint, TolerancePx));

    protected override bool HandleGesture(PointerEvent e,
        System.Collections.Generic.IReadOnlyList<EVRALIX.Visualization.Query.FeatureHit> hits)
    {
        // Hits are passed on unchanged, and the form's result becomes the gesture result.
        return _form.LibrarySelectGesture(e, hits);
    }
    public override bool OnPointerMove(PointerEvent e) => _form.SelectDragMove(e);
    public override bool OnPointerUp(PointerEvent e) => _form.PointerRelease(e);
}

/// <summary>
/// Region selection: rectangle, circle and line are dragged with the left
/// button; a polygon is built vertex by vertex. The finished shape is applied
/// as a SpatialFilter.
/// </summary>
internal sealed class View2DRegionSelectTool : EVRALIX.Visualization.Input.ToolBase
{
    internal enum Region { Rectangle, Circle, Line, Polygon }

    private readonly frmView2D _form;
    private readonly Region _shape;
    /// <summary>
    /// _anchor is the world point of the last left press and is meaningful only while _dragging is
    /// true.
    /// </summary>
    private Vector3d _anchor;
    private bool _dragging;
    /// <summary>
    /// Holds the polygon vertices in world coordinates. It is cleared when a polygon is finished
    /// and on deactivation.
    /// </summary>
    private readonly List<Vector3d> _vertices = new();

    public View2DRegionSelectTool(frmView2D form, Region shape)
    {
        _form = form ?? throw new System.ArgumentNullException(nameof(form));
        _shape = shape;
    }
    /// <summary>
    /// For example, Region.Circle gives "View2DSelectByCircle".
    /// </summary>
    public override string Name => $"View2DSelectBy{_shape}";

    public override bool OnPointerDown(PointerEvent e)
    {
        if (e.Button == PointerButton.Right) return false;

        if (_shape == Region.Polygon)
        {
            if (e.Button == PointerButton.Left)
            {
                // Each vertex goes both into the local list, which feeds the filter, and into the
                // form's rubber-band drawing.
                _vertices.Add(e.WorldPoint);
                _form.BandPolyAddVertex(e);
                return true;
            }
            // Any other button finishes the polygon, or asks for context
            // when nothing is being drawn.
            if (_form.BandPolyIsDrawing)
            {
                // The filter takes an array copy of the vertices, so clearing the list afterwards
                // leaves the filter intact and the next polygon starts empty.
                _form.FinalizeBandSelection(EVRALIX.Visualization.Query.SpatialFilter.Polygon(_vertices.ToArray()), ResetFrom(e));
                _vertices.Clear();
                _form.BandPolyDone();
            }
            else
                _form.BandContextRequested(e);
            return true;
        }

        if (e.Button == PointerButton.Left)
        {
            _anchor = e.WorldPoint;
            _dragging = true;
            // Line and any unlisted shape map to DrawMode.Line. Polygon never reaches this switch
            // because it returned above.
            _form.BandBegin(_shape switch { Region.Rectangle => EVRALIX.Common.Enums.DrawMode.Box,
                                            Region.Circle => EVRALIX.Common.Enums.DrawMode.Circle, _ => EVRALIX.Common.Enums.DrawMode.Line }, e);
        }
        else
            _form.BandContextRequested(e);
        return true;
    }

    public override bool OnPointerUp(PointerEvent e)
    {
        if (e.Button == PointerButton.Right) return false;
        // Only a left release that follows a left press finalizes the selection. Polygon is
        // excluded because it finishes on a non-left press instead.
        if (e.Button == PointerButton.Left && _dragging && _shape != Region.Polygon)
        {
            _dragging = false;
            _form.FinalizeBandSelection(BuildFilter(e.WorldPoint), ResetFrom(e));
        }
        // BandEnd runs on every non-right release, including releases of polygon clicks and
        // releases with no drag.
        _form.BandEnd();
        return true;
    }
    /// <summary>
    /// Deactivation drops a half-drawn polygon and any pending drag so a reactivated tool starts
    /// fresh.
    /// </summary>
    public override void Deactivate() { _dragging = false; _vertices.Clear(); base.Deactivate(); }

    /// <summary>
    /// Ctrl held = accumulate into the existing selection.
    /// </summary>
    private static bool ResetFrom(PointerEvent e)
        => (e.Modifiers & InputModifiers.Control) == 0;

    /// <summary>
    /// The rectangle is normalized with Min and Max, so a drag in any direction works: anchor (5,8)
    /// and release (2,10) give bounds (2,8)-(5,10). The circle radius is the full 3D distance, so
    /// anchor (0,0,0) and release (3,4,0) give radius 5.
    /// </summary>
    private EVRALIX.Visualization.Query.SpatialFilter BuildFilter(OpenTK.Mathematics.Vector3d up)
        => _shape switch
        {
            Region.Rectangle => EVRALIX.Visualization.Query.SpatialFilter.Rectangle(
                new EVRALIX.Visualization.Geometry.Bounds2d(
                    System.Math.Min(_anchor.X, up.X), System.Math.Min(_anchor.Y, up.Y),
                    System.Math.Max(_anchor.X, up.X), System.Math.Max(_anchor.Y, up.Y))),
            Region.Circle => EVRALIX.Visualization.Query.SpatialFilter.Circle(_anchor, (up - _anchor).Length),
            _ => EVRALIX.Visualization.Query.SpatialFilter.Polyline(new[] { _anchor, up }),
        };
}

/// <summary>Move-node (anchor-point drag). Left-down grabs/moves/places the selected node.</summary>
internal sealed class View2DMoveNodeTool : EVRALIX.Visualization.Input.ToolBase
{
    private readonly frmView2D _form;
    public View2DMoveNodeTool(frmView2D form) => _form = form ?? throw new System.ArgumentNullException(nameof(form));
    public override string Name => "View2DMoveNode";

    public override bool OnPointerDown(PointerEvent e)
    {
        if (e.Button == PointerButton.Right) return false;
        // A middle press cancels the node move, and other non-right buttons are consumed without
        // action.
        if (e.Button == PointerButton.Left) _form.MoveNodeGrab(e);
        else if (e.Button == PointerButton.Middle) _form.MoveNodeCancel();
        return true;
    }
    public override bool OnPointerMove(PointerEvent e)
    {
        if (e.Button == PointerButton.Right) return false;
        _form.MoveNodeMove(e);
        return true;
    }
    public override bool OnPointerUp(PointerEvent e)
    {
        if (e.Button == PointerButton.Right) return false;
        // The release carries no event data to the form, so the release point is not passed on.
        _form.MoveNodeRelease();
        return true;
    }
}
