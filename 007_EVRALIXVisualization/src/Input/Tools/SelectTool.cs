using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Visualization.Query;

namespace EVRALIX.Visualization.Input.Tools;

/// <summary>
/// Select tool: left click selects the topmost hit, ctrl+click toggles,
/// shift+click adds; right click raises a context request with the hits.
/// Subclasses can take over left clicks in their HandleGesture override
/// and change the hit query in QueryHits.
/// </summary>
public class SelectTool : ToolBase
{
    public override string Name => "Select";

    public override bool OnPointerDown(PointerEvent e)
    {
        if (Owner is null) return false;

        // Hits are ordered nearest first by screen distance; OrderBy is stable, so ties keep the
        // query's order.
        var hits = QueryHits(e).OrderBy(h => h.ScreenDistance).ToList();

        // Right click: context request with the hit list, anchored under the
        // cursor; consumed.
        if (e.Button == PointerButton.Right)
        {
            Owner.RequestContext(new ContextRequest(e.WorldPoint, e.ScreenPoint, hits));
            return true;
        }

        // Every other non-left button is not this tool's: false = not consumed.
        if (e.Button != PointerButton.Left) return false;

        // The override sees the same sorted hit list that selection would use. Returning true
        // skips selection entirely.
        if (HandleGesture(e, hits)) return true;

        // Control is checked before Shift, so Ctrl+Shift toggles.
        var change = e.Modifiers.HasFlag(InputModifiers.Control) ? SelectionChange.Toggle
                   : e.Modifiers.HasFlag(InputModifiers.Shift)   ? SelectionChange.Add
                   : SelectionChange.Replace;
        var top = hits.Take(1); // topmost, filtered by the query mode
        // With a modifier, an empty click is consumed without touching the selection. A plain
        // empty click still calls Apply, passing Replace with no hits.
        if (!top.Any() && change != SelectionChange.Replace) return true; // empty click + modifier: no change
        Owner.Selection.Apply(top, change);
        return true;
    }

    protected virtual IEnumerable<FeatureHit> QueryHits(PointerEvent e)
        => Owner!.Layers.Query(
            SpatialFilter.Point(e.ScreenPoint, TolerancePx), Owner.Camera);

    /// <summary>Left click gestures handled before selection. Default off -
    /// plain click selects the topmost hit.</summary>
    protected virtual bool HandleGesture(PointerEvent e,
        IReadOnlyList<FeatureHit> hits) => false;

    /// <summary>Pick radius in screen pixels.</summary>
    public double TolerancePx { get; set; } = 6.0;
}
