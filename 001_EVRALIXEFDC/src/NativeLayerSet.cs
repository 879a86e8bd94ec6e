using System;
using System.Collections.Generic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.EFDC
{
  /// <summary>
  /// The shared 2D-native wiring of an EFDC shape layer: one gate per
  /// sync against the layer's visibility and the viewer, a sync
  /// revision, an optional parallel label shape layer with its bake
  /// guard, and the layer array the scene syncs and draws.
  /// </summary>
  public sealed class NativeLayerSet
  {
    /// <summary>
    /// This is either the caller's array as given or a copy with the label layer appended last.
    /// </summary>
    private readonly MapLayer[] m_layers;
    private readonly ShapeSetLayer? m_labels;
    private int m_labelRevision;

    public NativeLayerSet(params MapLayer[] layers) : this(null, layers) { }

    /// <summary>
    /// The layers with their parallel label shape layer appended —
    /// <paramref name="labelsName"/> null for layers that never carry
    /// a label list.
    /// </summary>
    public NativeLayerSet(string? labelsName, params MapLayer[] layers)
    {
      // Without a labels name, the passed array is kept without copying and m_labels stays null.
      if (labelsName is null)
        m_layers = layers;
      else
      {
        m_labels = new ShapeSetLayer { Name = labelsName };
        m_layers = new MapLayer[layers.Length + 1];
        layers.CopyTo(m_layers, 0);
        // The label layer always sits last, after the caller's layers.
        m_layers[layers.Length] = m_labels;
      }
    }

    public IReadOnlyList<MapLayer> Layers => m_layers;

    /// <summary>
    /// The parallel label shape layer, when one was wired.
    /// </summary>
    public ShapeSetLayer? Labels => m_labels;

    /// <summary>
    /// The sync revision: bumped by every edit the layer knows about,
    /// so a change re-records through the sync-gated native path.
    /// </summary>
    public int Revision { get; private set; }

    /// <summary>
    /// Count of parallel-label bakes.
    /// </summary>
    public int LabelBakes { get; private set; }

    /// <summary>
    /// A record-affecting property changed: re-record on the next sync.
    /// </summary>
    public void Invalidate() => Revision++;

    /// <summary>
    /// Parallel labels only: bumping this re-bakes the label shapes
    /// without changing the sync revision.
    /// </summary>
    public void InvalidateLabels() => m_labelRevision++;

    /// <summary>
    /// The per-sync gate: set every layer's visibility to
    /// (visible &amp;&amp; viewer is not null) — and, for the parallel
    /// label shape layer, &amp;&amp; <paramref name="labeled"/>. Returns
    /// whether drawing is allowed.
    /// </summary>
    public bool Gate(bool visible, Viewer? viewer, bool labeled = false)
    {
      bool on = visible && viewer != null;
      foreach (var l in m_layers)
        l.Visible = ReferenceEquals(l, m_labels) ? on && labeled : on;
      return on;
    }

    /// <summary>
    /// Populates the label shape layer from the layer's label list,
    /// keyed on (viewer, list, count, digest, label revision, revision,
    /// transforms): an identical state costs nothing.
    /// </summary>
    public void SyncLabels(Viewer viewer, LabelList? labels, ICoordinateTransformation toViewer,
      ICoordinateTransformation? fromViewer, int digest = 0,
      Func<TextLabel, bool>? drawable = null)
    {
      // Revision is part of the key, so Invalidate re-bakes the labels as well as the records.
      var state = new LabelState(viewer, labels, labels?.Count ?? 0, digest, m_labelRevision,
        Revision, toViewer, fromViewer);
      if (!m_labelGuard.ShouldBake(state))
        return;

      LabelBakes++;
      var baker = new LabelShapeBaker { Viewer = viewer, ToViewer = toViewer, FromViewer = fromViewer };
      var shapes = new List<ShapeSetLayer.Shape>();
      if (labels != null)
        foreach (var label in labels)
          if (drawable == null || drawable(label))
            baker.Bake(shapes, label);
      // This is only valid when a labels name was given to the constructor, because m_labels is
      // null otherwise.
      m_labels!.SetShapes(shapes);
    }

    private readonly record struct LabelState(object? Viewer, object? Labels, int Count, int Digest,
      int LabelRevision, int Revision, object? ToViewer, object? FromViewer)
    {
      /// <summary>
      /// The list, viewer and transforms compare by reference, so a label list edited in place
      /// needs a Count, digest or revision change to re-bake.
      /// </summary>
      public bool Equals(LabelState o) =>
        Viewer == o.Viewer && Labels == o.Labels && Count == o.Count && Digest == o.Digest
        && LabelRevision == o.LabelRevision && Revision == o.Revision
        && ToViewer == o.ToViewer && FromViewer == o.FromViewer;

      /// <summary>
      /// Only value fields are hashed. States equal under Equals have equal fields, so they always
      /// hash alike.
      /// </summary>
      public override int GetHashCode() => HashCode.Combine(Count, Digest, LabelRevision, Revision);
    }

    private readonly BakeGuard<LabelState> m_labelGuard = new();
  }
}
