using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EVRALIX.Visualization.Composition;

/// <summary>
/// The editing selection over a <see cref="LayerTree"/>. Two properties,
/// deliberately distinct: <see cref="Active"/> is the single leaf the edit and
/// geometry paths act on, always <c>null</c> or a leaf live in this tree;
/// <see cref="Selected"/> is the set click gestures add to and remove from,
/// any node kind at all. Subscribers use either property's own
/// <see cref="INotifyPropertyChanged"/> event, or the shared
/// <see cref="Changed"/> event. Constructed over an existing
/// <see cref="LayerTree"/>, whose <see cref="LayerTree.Changed"/> event it
/// subscribes to.
/// <para>
/// Reconciles against the tree's own <see cref="LayerTree.Changed"/> event, but
/// only when its change reported <see cref="LayerTreeChangedEventArgs.StructureChanged"/>:
/// a node no longer in the tree is cleared from <see cref="Active"/> or
/// dropped from <see cref="Selected"/> rather than leaving a dangling
/// reference.
/// </para>
/// </summary>
public sealed class LayerTreeSelection : INotifyPropertyChanged
{
    private readonly LayerTree _tree;
    private LayerLeafNode? _active;
    /// <summary>
    /// Always in tree order, with no duplicates, and only live nodes after every mutation or
    /// reconcile.
    /// </summary>
    private IReadOnlyList<LayerTreeNode> _selected = Array.Empty<LayerTreeNode>();

    /// <summary>
    /// Subscribes to <paramref name="tree"/>'s
    /// <see cref="LayerTree.Changed"/> for the selection's own lifetime.
    /// </summary>
    public LayerTreeSelection(LayerTree tree)
    {
        _tree = tree ?? throw new ArgumentNullException(nameof(tree));
        _tree.Changed += OnTreeChanged;
    }

    /// <summary>
    /// The active edit target: <c>null</c>, or a leaf live in this tree. It
    /// need not be a member of <see cref="Selected"/>.
    /// </summary>
    public LayerLeafNode? Active => _active;

    /// <summary>
    /// The selection: live nodes in this tree, any kind, group or leaf; it
    /// need not contain <see cref="Active"/>, and may be empty. Normalized to
    /// tree order after every mutation, so <c>Selected[0]</c> and iteration
    /// order are stable however two selections over the same node set were
    /// built.
    /// </summary>
    public IReadOnlyList<LayerTreeNode> Selected => _selected;

    /// <summary>
    /// Raised when either <see cref="Active"/> or <see cref="Selected"/> (or
    /// both) actually changed — the single shared event subscribers can
    /// handle instead of <see cref="PropertyChanged"/>. Distinct from
    /// <see cref="LayerTree.Changed"/>: a selection change is the panel's
    /// state, not the document.
    /// </summary>
    public event EventHandler? Changed;

    /// <summary>
    /// Raised for <see cref="Active"/> or <see cref="Selected"/> actually
    /// changing, naming the property that changed.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Sets <see cref="Active"/> — must be <c>null</c>, or a leaf live in this
    /// tree; raises only when the value actually changes.
    /// </summary>
    /// <exception cref="ArgumentException"><paramref name="leaf"/> is not live
    /// in this tree.</exception>
    public void SetActive(LayerLeafNode? leaf)
    {
        // Null is always accepted. Any other leaf must belong to this tree, and that is checked
        // before the no-op test.
        if (leaf != null && !IsLive(leaf))
        {
            throw new ArgumentException(
                $"{nameof(SetActive)}: node '{leaf.Id}' (\"{leaf.Name}\") is not in this selection's tree.",
                nameof(leaf));
        }

        if (ReferenceEquals(_active, leaf))
        {
            return;
        }

        _active = leaf;
        Notify(nameof(Active));
    }

    /// <summary>
    /// Sets <see cref="Selected"/> — every node must be live in this tree, and
    /// may be a group or a leaf. Duplicates are dropped (first occurrence
    /// wins). The stored selection is normalized to tree order before the
    /// no-op/changed comparison, so two sets over the same node set can never
    /// differ by arrival order alone, and a repeat of the current selection is
    /// a no-op.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="nodes"/> is
    /// null.</exception>
    /// <exception cref="ArgumentException">A node is null, or not live in
    /// this tree.</exception>
    public void SetSelected(IReadOnlyList<LayerTreeNode> nodes)
    {
        if (nodes == null)
        {
            throw new ArgumentNullException(nameof(nodes));
        }

        // Keeps the first occurrence, so [A, B, A] becomes [A, B] before it is sorted into tree
        // order.
        List<LayerTreeNode> pruned = new(nodes.Count);
        HashSet<LayerTreeNode> seen = new();
        foreach (LayerTreeNode node in nodes)
        {
            // The whole list is validated before any state changes, so a throw leaves the
            // selection untouched.
            if (node == null)
            {
                throw new ArgumentException($"{nameof(SetSelected)}: the node list contains a null entry.", nameof(nodes));
            }

            if (!IsLive(node))
            {
                throw new ArgumentException(
                    $"{nameof(SetSelected)}: node '{node.Id}' (\"{node.Name}\") is not in this selection's tree.",
                    nameof(nodes));
            }

            if (seen.Add(node))
            {
                pruned.Add(node);
            }
        }

        // Normalized to tree order before the no-op check and the store — so
        // the two can never disagree about which arrangement the selection
        // actually settled on.
        List<LayerTreeNode> ordered = InDisplayOrder(pruned);
        // A repeat of the current selection raises no events.
        if (SameSequence(_selected, ordered))
        {
            return;
        }

        _selected = new ReadOnlyCollection<LayerTreeNode>(ordered);
        Notify(nameof(Selected));
    }

    private void OnTreeChanged(object? sender, LayerTreeChangedEventArgs e)
    {
        // Only a structural change can detach a node; content edits leave the
        // selection as it is.
        if (!e.StructureChanged)
        {
            return;
        }

        bool activeChanged = false;
        if (_active != null && !IsLive(_active))
        {
            _active = null;
            activeChanged = true;
        }

        // A filter that keeps the existing order. It is then re-sorted, because a move can reorder
        // surviving nodes without removing any.
        List<LayerTreeNode> pruned = new(_selected.Count);
        foreach (LayerTreeNode node in _selected)
        {
            if (IsLive(node))
            {
                pruned.Add(node);
            }
        }

        List<LayerTreeNode> ordered = InDisplayOrder(pruned);
        bool selectedChanged = !SameSequence(_selected, ordered);
        if (selectedChanged)
        {
            _selected = new ReadOnlyCollection<LayerTreeNode>(ordered);
        }

        // PropertyChanged first, then Changed.
        if (activeChanged)
        {
            RaisePropertyChanged(nameof(Active));
        }

        if (selectedChanged)
        {
            RaisePropertyChanged(nameof(Selected));
        }

        // Changed fires once even when both properties changed, whereas Notify fires once per
        // property.
        if (activeChanged || selectedChanged)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Liveness test: the node's <c>Tree</c> is, by reference, the tree this
    /// selection was built over.
    /// </summary>
    private bool IsLive(LayerTreeNode node) => ReferenceEquals(node.Tree, _tree);

    /// <summary>
    /// Tree-order normalization: one walk of the tree's descendants, filtered
    /// to the nodes actually in <paramref name="nodes"/>. An empty or
    /// single-element list is returned as it is, since there is no ordering
    /// to resolve.
    /// </summary>
    private List<LayerTreeNode> InDisplayOrder(List<LayerTreeNode> nodes)
    {
        // Returns the caller's own list for fewer than two nodes. Callers wrap the result, so it
        // must not be changed afterwards.
        if (nodes.Count < 2)
        {
            return nodes;
        }

        HashSet<LayerTreeNode> wanted = new(nodes);
        List<LayerTreeNode> ordered = new(nodes.Count);
        // One pass over the whole tree per call, so the cost grows with tree size, not with
        // selection size.
        foreach (LayerTreeNode node in _tree.Descendants())
        {
            if (wanted.Contains(node))
            {
                ordered.Add(node);
            }
        }

        return ordered;
    }

    /// <summary>
    /// Reference-equality sequence comparison.
    /// </summary>
    private static bool SameSequence(IReadOnlyList<LayerTreeNode> left, IReadOnlyList<LayerTreeNode> right)
    {
        if (left.Count != right.Count)
        {
            return false;
        }

        for (int i = 0; i < left.Count; i++)
        {
            if (!ReferenceEquals(left[i], right[i]))
            {
                return false;
            }
        }

        return true;
    }

    private void Notify(string propertyName)
    {
        RaisePropertyChanged(propertyName);
        // Always PropertyChanged first, then Changed, matching the order in OnTreeChanged.
        Changed?.Invoke(this, EventArgs.Empty);
    }

    private void RaisePropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
