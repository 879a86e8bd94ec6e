/*
 * Base for nodes of a mutable layer tree that raise property-change notifications. Public state is
 * read-only, and the internal Write, Attach and Detach methods let the owning tree set values and
 * links. Effective visibility and opacity are recomputed on each read by walking up the parent
 * chain.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace EVRALIX.Visualization.Composition;

public abstract class LayerTreeNode : INotifyPropertyChanged
{
    private protected LayerTreeNode(LayerNodeId id) => Id = id;

    public LayerNodeId Id { get; }

    public LayerTree? Tree { get; private set; }
    public LayerGroupNode? Parent { get; private set; }

    public abstract string Name { get; }
    public virtual string DisplayName => Name;

    public abstract bool Visible { get; }
    public double Opacity { get; private set; } = 1.0;
    public bool IsExpanded { get; private set; } = true;

    public bool EffectiveVisible
    {
        get
        {
            // A node is hidden if it or any ancestor is hidden, so a node with no parent depends
            // only on its own flag.
            if (!Visible) return false;
            for (var p = Parent; p is not null; p = p.Parent)
                if (!p.Visible) return false;
            return true;
        }
    }

    public double EffectiveOpacity
    {
        get
        {
            // Multiplies the node's own opacity by each ancestor's, so 0.5 under a 0.8 group gives
            // 0.4.
            var op = Opacity;
            for (var p = Parent; p is not null; p = p.Parent) op *= p.Opacity;
            return op;
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    internal void WriteOpacity(double value) => Opacity = value;
    internal void WriteExpanded(bool value) => IsExpanded = value;

    internal void Attach(LayerTree tree, LayerGroupNode parent)
    {
        Tree = tree;
        Parent = parent;
    }

    internal void Reparent(LayerGroupNode parent) => Parent = parent;

    internal void Detach()
    {
        Tree = null;
        Parent = null;
    }

    /// <summary>
    /// Unlike Detach, this keeps the Parent link and only drops the tree reference.
    /// </summary>
    internal void ClearTree() => Tree = null;

    internal void RaisePropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>
    /// Pre-order walk that yields the node first, then each child's subtree in Children order.
    /// </summary>
    internal System.Collections.Generic.IEnumerable<LayerTreeNode> SelfAndDescendants()
    {
        yield return this;
        if (this is LayerGroupNode g)
            foreach (var c in g.Children)
                foreach (var n in c.SelfAndDescendants())
                    yield return n;
    }

    internal abstract void WriteName(string name);
    internal abstract void WriteVisible(bool value);
}
