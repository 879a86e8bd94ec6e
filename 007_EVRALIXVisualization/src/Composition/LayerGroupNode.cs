using System.Collections.ObjectModel;

namespace EVRALIX.Visualization.Composition;

/// <summary>
/// A group node: an ordered folder of <see cref="LayerTreeNode"/> children.
/// </summary>
public sealed class LayerGroupNode : LayerTreeNode
{
    private string _name;
    private readonly ObservableCollection<LayerTreeNode> _children = [];
    private bool _visible = true;

    internal LayerGroupNode(LayerNodeId id, string name)
        : base(id)
    {
        _name = name;
        // Children is a live read-only view over _children, so it shows every Insert and
        // RemoveChild and forwards their change notifications.
        this.Children = new ReadOnlyObservableCollection<LayerTreeNode>(_children);
    }

    /// <summary>
    /// This group's children.
    /// </summary>
    public ReadOnlyObservableCollection<LayerTreeNode> Children { get; }

    /// <summary>
    /// The user-assigned name. See <see cref="LayerTreeNode.Name"/>.
    /// </summary>
    public override string Name
    {
        get
        {
            return _name;
        }
    }

    /// <summary>
    /// This group's visibility flag, default <see langword="true"/>. Independent of its leaves' flags.
    /// </summary>
    public override bool Visible
    {
        get
        {
            return _visible;
        }
    }

    internal override void WriteName(string name)
    {
        _name = name;
    }

    /// <summary>
    /// Sets only this group's own flag; nothing here cascades to children or leaves.
    /// </summary>
    internal override void WriteVisible(bool value)
    {
        _visible = value;
    }

    internal void Insert(int index, LayerTreeNode child)
    {
        _children.Insert(index, child);
    }

    internal void RemoveChild(LayerTreeNode child)
    {
        // Removing a node that is not a child does nothing.
        _ = _children.Remove(child);
    }

    internal int IndexOf(LayerTreeNode child)
    {
        // Returns -1 when the node is not a direct child.
        return _children.IndexOf(child);
    }
}
