namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// Composite-or-miss cache of the world pass. Implementations are
/// backend-specific.
/// </summary>
public interface IWorldPassCache {
    /// <summary>
    /// Attempts to replay cached geometry under a view; true when it drew.
    /// </summary>
    bool TryDraw(in WorldKey key, IViewport view);

    /// <summary>
    /// Prepares a render-to-world-pass scope; returns true when the body must
    /// run, false to replay the cache. A <c>true</c> return obliges the caller
    /// to invoke <see cref="End"/>, including for exceptions.
    /// </summary>
    bool Begin(in WorldKey key, IViewport view);

    /// <summary>
    /// Closes the render-to-world-pass scope armed by <see cref="Begin"/>. Pass
    /// <c>true</c> when the scope's body rendered world geometry, <c>false</c>
    /// otherwise.
    /// </summary>
    void End(bool worldRendered);
}
