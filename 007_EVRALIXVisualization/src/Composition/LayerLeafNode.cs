using EVRALIX.Visualization.Composition;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Visualization.Composition;

/// <summary>
/// A leaf node: wraps exactly one <see cref="MapLayer"/> and mirrors its tree-level state.
/// </summary>
/// <remarks>
/// Properties here read through to <see cref="Layer"/>, and the <c>Write*</c> methods write straight
/// through to it. The node also keeps the last-synced values of the layer's state, so that
/// <see cref="CollectDrift"/> can detect edits made directly on the layer.
/// </remarks>
public sealed class LayerLeafNode : LayerTreeNode
{
    /// <summary>
    /// The last-synced value of the layer's <see cref="MapLayer.Name"/>.
    /// </summary>
    private string _reportedName;

    /// <summary>Ditto for <see cref="MapLayer.Visible"/>.</summary>
    private bool _reportedVisible;

    /// <summary>Ditto for <see cref="MapLayer.IsSelectable"/>.</summary>
    private bool _reportedSelectable;

    /// <summary>Ditto for <see cref="MapLayer.IsEditable"/>.</summary>
    private bool _reportedEditable;

    /// <summary>Ditto for <see cref="MapLayer.IsLabeled"/>.</summary>
    private bool _reportedLabeled;

    /// <summary>
    /// Last-synced value of the layer's DisplayName, compared by CollectDrift.
    /// </summary>
    private string _reportedDisplayName;

    /// <summary>
    /// Snapshots the layer's current state, so the first CollectDrift reports only edits made after
    /// wrapping.
    /// </summary>
    internal LayerLeafNode(LayerNodeId id, MapLayer layer, string persistentKey)
        : base(id)
    {
        this.Layer = layer;
        this.PersistentKey = persistentKey;
        _reportedName = layer.Name;
        _reportedDisplayName = layer.DisplayName;
        _reportedVisible = layer.Visible;
        _reportedSelectable = layer.IsSelectable;
        _reportedEditable = layer.IsEditable;
        _reportedLabeled = layer.IsLabeled;
    }

    /// <summary>
    /// The layer this node wraps.
    /// </summary>
    public MapLayer Layer { get; }

    /// <summary>
    /// The layer's persistence key, fixed for the node's lifetime.
    /// </summary>
    public string PersistentKey { get; }

    /// <summary>
    /// The wrapped layer's <see cref="MapLayer.Name"/>.
    /// </summary>
    public override string Name
    {
        get
        {
            return this.Layer.Name;
        }
    }

    /// <summary>
    /// The wrapped layer's <see cref="MapLayer.DisplayName"/> — see <see cref="LayerTreeNode.DisplayName"/>.
    /// </summary>
    public override string DisplayName
    {
        get
        {
            return this.Layer.DisplayName;
        }
    }

    /// <summary>
    /// The wrapped layer's <see cref="MapLayer.Visible"/> flag.
    /// </summary>
    public override bool Visible
    {
        get
        {
            return this.Layer.Visible;
        }
    }

    /// <summary>
    /// The wrapped layer's <see cref="MapLayer.IsSelectable"/> flag, read live from the layer.
    /// </summary>
    public bool IsSelectable
    {
        get
        {
            return this.Layer.IsSelectable;
        }
    }

    /// <summary>
    /// The wrapped layer's <see cref="MapLayer.IsEditable"/> flag, read live from the layer.
    /// </summary>
    public bool IsEditable
    {
        get
        {
            return this.Layer.IsEditable;
        }
    }

    /// <summary>
    /// The wrapped layer's <see cref="MapLayer.IsLabeled"/> flag, read live from the layer.
    /// </summary>
    public bool IsLabeled
    {
        get
        {
            return this.Layer.IsLabeled;
        }
    }

    /// <summary>
    /// The Write* methods leave the last-synced values alone, so the next CollectDrift reports the
    /// write as drift unless SyncReportedState runs first.
    /// </summary>
    internal override void WriteName(string name)
    {
        this.Layer.Name = name;
    }

    internal override void WriteVisible(bool value)
    {
        this.Layer.Visible = value;
    }

    internal void WriteSelectable(bool value)
    {
        this.Layer.IsSelectable = value;
    }

    internal void WriteEditable(bool value)
    {
        this.Layer.IsEditable = value;
    }

    internal void WriteLabeled(bool value)
    {
        this.Layer.IsLabeled = value;
    }

    /// <summary>
    /// Re-snapshots all six synced values (name, display name, visible, selectable, editable,
    /// labeled) from the layer.
    /// </summary>
    internal void SyncReportedState()
    {
        _reportedName = this.Layer.Name;
        _reportedDisplayName = this.Layer.DisplayName;
        _reportedVisible = this.Layer.Visible;
        _reportedSelectable = this.Layer.IsSelectable;
        _reportedEditable = this.Layer.IsEditable;
        _reportedLabeled = this.Layer.IsLabeled;
    }

    /// <summary>
    /// Compares this node's stored state against the layer's current state. For any property that
    /// disagrees, appends the forward operation (for the drift report) and its inverse (to restore
    /// the stored value) to <paramref name="drifted"/> and <paramref name="restore"/>, and that
    /// property's name to <paramref name="properties"/>. Afterwards the stored state is re-synced
    /// from the layer.
    /// </summary>
    internal void CollectDrift(List<LayerTreeChange> drifted, List<LayerTreeChange> restore, List<string> properties)
    {
        // Ordinal comparison, so a rename that only changes letter case still counts as drift.
        if (!string.Equals(_reportedName, this.Layer.Name, StringComparison.Ordinal))
        {
            // The forward and inverse values must be read here, before the re-sync at the end
            // overwrites the stored values.
            drifted.Add(new LayerTreeChange.Rename(Id, this.Layer.Name));
            restore.Add(new LayerTreeChange.Rename(Id, _reportedName));
            properties.Add(nameof(LayerTreeNode.Name));
        }

        if (!string.Equals(_reportedDisplayName, this.Layer.DisplayName, StringComparison.Ordinal))
        {
            // TouchDisplayName carries no value, so the same operation goes into both the drift
            // list and the restore list.
            drifted.Add(new LayerTreeChange.TouchDisplayName(Id));
            restore.Add(new LayerTreeChange.TouchDisplayName(Id));
            properties.Add(nameof(LayerTreeNode.DisplayName));
        }

        if (_reportedVisible != this.Layer.Visible)
        {
            drifted.Add(new LayerTreeChange.SetVisible(Id, this.Layer.Visible));
            restore.Add(new LayerTreeChange.SetVisible(Id, _reportedVisible));
            properties.Add(nameof(LayerTreeNode.Visible));
            // A change in visibility also changes effective visibility, so both property names are
            // reported.
            properties.Add(nameof(LayerTreeNode.EffectiveVisible));
        }

        if (_reportedSelectable != this.Layer.IsSelectable)
        {
            drifted.Add(new LayerTreeChange.SetSelectable(Id, this.Layer.IsSelectable));
            restore.Add(new LayerTreeChange.SetSelectable(Id, _reportedSelectable));
            properties.Add(nameof(IsSelectable));
        }

        if (_reportedEditable != this.Layer.IsEditable)
        {
            drifted.Add(new LayerTreeChange.SetEditable(Id, this.Layer.IsEditable));
            restore.Add(new LayerTreeChange.SetEditable(Id, _reportedEditable));
            properties.Add(nameof(IsEditable));
        }

        if (_reportedLabeled != this.Layer.IsLabeled)
        {
            drifted.Add(new LayerTreeChange.SetLabeled(Id, this.Layer.IsLabeled));
            restore.Add(new LayerTreeChange.SetLabeled(Id, _reportedLabeled));
            properties.Add(nameof(IsLabeled));
        }

        // Re-syncing after the comparison means each edit is reported once, and an immediate
        // second call finds no drift. The lists are only appended to, so one set of lists can
        // collect drift from many leaves, in the order checked above.
        this.SyncReportedState();
    }
}
