using EVRALIX.Visualization.Layers;

namespace EVRALIX.Visualization.Query;

/// <summary>
/// How <see cref="SelectionModel.Apply"/> folds in a batch of newly-picked hits.
/// </summary>
public enum SelectionChange
{
    /// <summary>Discard the current selection and use only the new hits.</summary>
    Replace,

    /// <summary>Keep the current selection and add the new hits, skipping any feature that
    /// is already selected, including repeats within the batch.</summary>
    Add,

    /// <summary>
    /// Remove a hit that is already selected, add one that is not, each individually.
    /// </summary>
    Toggle,

    /// <summary>Remove each of the new hits if it is currently selected.</summary>
    Remove,
}

/// <summary>
/// Selection state for a viewport: which <see cref="FeatureHit"/>s are currently selected,
/// plus a <see cref="SelectionGesture"/> report for each completed gesture.
/// </summary>
/// <remarks>
/// <para>
/// <see cref="SelectionModel.Changed"/> fires when an operation may have changed selection
/// membership; <see cref="SelectionModel.Applied"/> fires once per call regardless. The
/// instance is plain mutable state; use it on one thread at a time.
/// </para>
/// </remarks>
public sealed class SelectionModel
{
    private readonly List<FeatureHit> _items = [];

    /// <summary>Currently selected hits across every layer, in insertion order.</summary>
    public IReadOnlyList<FeatureHit> Items => _items;

    /// <summary>Currently selected hits from one specific layer, in insertion order.</summary>
    public IEnumerable<FeatureHit> ItemsFor(MapLayer layer) =>
        _items.Where(h => ReferenceEquals(h.Layer, layer));

    /// <summary>Whether a specific <c>(layer, featureIndex)</c> is currently selected.</summary>
    public bool Contains(MapLayer layer, int featureIndex)
    {
        foreach (FeatureHit item in _items)
        {
            if (ReferenceEquals(item.Layer, layer) && item.FeatureIndex == featureIndex)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Fires when <see cref="Apply"/>/<see cref="Clear"/> changed the selection.
    /// </summary>
    public event EventHandler? Changed;

    /// <summary>
    /// Fires once per <see cref="Apply"/>/<see cref="Clear"/> call, carrying both the hits
    /// and the <see cref="SelectionChange"/> mode — also when no hits were given.
    /// </summary>
    public event EventHandler<SelectionGesture>? Applied;

    /// <summary>
    /// Fold a gesture's hits into the current selection using <paramref name="change"/>'s
    /// semantics (see <see cref="SelectionChange"/>). <see cref="SelectionChange.Toggle"/>
    /// checks each hit against the selection as it stands at that point, so two entries for
    /// the same feature within one batch cancel out. Raises at most one
    /// <see cref="Changed"/> notification, then always fires <see cref="Applied"/> once.
    /// </summary>
    public void Apply(
        IEnumerable<FeatureHit> hits,
        SelectionChange change = SelectionChange.Replace)
    {
        // Enumerates the hits once, so a lazy sequence is not re-run. This same list is what
        // Applied reports.
        var batch = hits.ToList();

        bool changed = false;
        switch (change)
        {
            case SelectionChange.Replace:
                // Counts as a change whenever either side is non-empty, even if the batch matches
                // the old selection. Empty replacing empty raises no Changed.
                changed = _items.Count > 0 || batch.Count > 0;
                _items.Clear();
                _items.AddRange(batch);
                break;
            case SelectionChange.Add:
                // Contains runs per element after earlier hits were added. A batch [A, A] with A
                // unselected adds A once.
                foreach (FeatureHit hit in batch.Where(h => !Contains(h.Layer, h.FeatureIndex)))
                {
                    _items.Add(hit);
                    changed = true;
                }
                break;
            case SelectionChange.Toggle:
                foreach (FeatureHit hit in batch)
                {
                    // Identity is the layer reference plus the feature index. Other fields, such
                    // as ScreenDistance, are ignored.
                    int index = _items.FindIndex(
                        h => ReferenceEquals(h.Layer, hit.Layer) && h.FeatureIndex == hit.FeatureIndex);
                    if (index >= 0)
                    {
                        _items.RemoveAt(index);
                    }
                    else
                    {
                        _items.Add(hit);
                    }

                    // Set for every processed hit, so a cancelling pair like [A, A] still raises
                    // Changed.
                    changed = true;
                }
                break;
            case SelectionChange.Remove:
                foreach (FeatureHit hit in batch)
                {
                    // Replace copies its batch unfiltered, so a feature can appear more than once.
                    // Each hit here removes only the first match.
                    int index = _items.FindIndex(
                        h => ReferenceEquals(h.Layer, hit.Layer) && h.FeatureIndex == hit.FeatureIndex);
                    if (index >= 0)
                    {
                        _items.RemoveAt(index);
                        changed = true;
                    }
                }
                break;
        }

        // Changed always fires before Applied, so Applied listeners see the final selection.
        if (changed)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        Applied?.Invoke(this, new SelectionGesture(batch, change));
    }

    /// <summary>
    /// Discard the whole selection and report an empty <c>Replace</c> batch via
    /// <see cref="Applied"/>.
    /// </summary>
    public void Clear()
    {
        bool changed = _items.Count > 0;
        _items.Clear();
        if (changed)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        // Reported as an empty Replace, so listeners handle Clear like any other gesture.
        Applied?.Invoke(this, new SelectionGesture(Array.Empty<FeatureHit>(), SelectionChange.Replace));
    }
}
