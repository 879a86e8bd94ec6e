namespace EVRALIX.Visualization.Query;

/// <summary>
/// The full result of one completed tap or marquee, as reported by
/// <see cref="SelectionModel.Applied"/>: the hits (possibly empty) together with the
/// <see cref="SelectionChange"/> mode that was used to fold those hits into the model.
/// </summary>
/// <param name="Hits">The hits, exactly as <see cref="SelectionModel.Apply"/> received them.</param>
/// <param name="Change">The batch mode used.</param>
public sealed record SelectionGesture(IReadOnlyList<FeatureHit> Hits, SelectionChange Change);
