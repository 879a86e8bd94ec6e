namespace EVRALIX.Visualization.Composition;

/// <summary>
/// A flattened, display-ready view of one <see cref="LayerTreeNode"/>: its identity, names,
/// icon, visibility mark, and how deep it sits in the composition tree.
/// </summary>
/// <param name="Node">The node this row describes.</param>
/// <param name="Depth">
/// 0 for the root composition group's own direct children; each nesting level below that adds one.
/// </param>
/// <param name="IsGroup">
/// <c>true</c> for a <see cref="LayerGroupNode"/>, not for a leaf.
/// </param>
/// <param name="HasChildren">Whether the node can expand.</param>
/// <param name="Name">The node's name.</param>
/// <param name="DisplayName">Display-ready label for the Layers panel and other UI.</param>
/// <param name="IconKey">Resource key of the row's icon, or <c>null</c> when there is none.</param>
/// <param name="Mark">The node's <see cref="VisibilityMark"/>.</param>
/// <param name="IsExpanded">Whether this row's group is currently expanded.</param>
/// <param name="IsSelectable">Snapshot of the node's selectable flag.</param>
/// <param name="IsEditable">Snapshot of the node's editable flag.</param>
/// <param name="IsLabeled">Snapshot of the node's labeled flag.</param>
/// <param name="IsActive">Whether this row's leaf is the active layer.</param>
/// <param name="IsSelected">Whether this row's leaf is part of the current selection.</param>
public readonly record struct LayerRow(
    LayerTreeNode Node,
    int Depth,
    bool IsGroup,
    bool HasChildren,
    string Name,
    string DisplayName,
    string IconKey,
    VisibilityMark Mark,
    bool IsExpanded,
    bool IsSelectable,
    bool IsEditable,
    bool IsLabeled,
    bool IsActive,
    bool IsSelected);
