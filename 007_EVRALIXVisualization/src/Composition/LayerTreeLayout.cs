/*
 * Immutable snapshot of a layer tree: root nodes, each holding its display state, nullable
 * per-layer flags and its own nested child list.
 */
using System.Collections.Generic;

namespace EVRALIX.Visualization.Composition;

public sealed record LayerTreeLayout(IReadOnlyList<LayerTreeLayout.Node> Roots)
{
    public sealed record Node(
        string Id,
        bool IsGroup,
        string Name,
        bool Visible,
        double Opacity,
        bool IsExpanded,
        string PersistentKey,
        bool? IsSelectable,
        bool? IsEditable,
        bool? IsLabeled,
        IReadOnlyList<Node> Children);
}
