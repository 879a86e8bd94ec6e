namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// Gates a renderer's expensive <b>bake</b> (label/text texture baking, geometry rebuild, index-buffer
/// fill) so it runs only when the <i>inputs to the bake</i> actually change, never once per frame.
///
/// <para>Renderers call <see cref="ShouldBake"/> with a snapshot of the inputs that feed the bake.
/// Returns <see langword="true"/> the first time (always bake) or on any inputs change;
/// <see langword="false"/> on every redraw where the inputs are unchanged.
/// </para>
///
/// <para>This guard compares snapshots with value equality and does not rely on hashes for correctness.
/// </para>
/// </summary>
public sealed class BakeGuard<TState>
    where TState : struct, IEquatable<TState>
{
    /// <summary>
    /// Holds whatever the last true-returning call passed, whether or not the caller's bake then
    /// succeeded.
    /// </summary>
    private TState _state;           // last baked value-state snapshot, valid when _baked
    /// <summary>
    /// A separate flag is needed because default(TState) may equal the first real snapshot, which
    /// would skip bake #1.
    /// </summary>
    private bool _baked;             // false until the first bake has run; forces bake #1

    /// <summary>
    /// <see langword="true"/> (and records <paramref name="next"/> as the new state) iff a bake is due:
    /// the first call ever, OR the inputs differ per the type's own <see cref="IEquatable{T}"/>
    /// implementation. <see langword="false"/> means "inputs unchanged — skip the expensive bake and
    /// re-use the cached texture/geometry/index-buffer."
    /// </summary>
    public bool ShouldBake(TState next)
    {
        // The state is recorded before the caller bakes, so if that bake fails the same inputs
        // return false next time unless Invalidate is called.
        if (_baked && next.Equals(_state)) return false;
        _state = next;
        _baked = true;
        return true;
    }

    /// <summary>
    /// Force the next <see cref="ShouldBake"/> to return <see langword="true"/>, e.g. after drawing-resource
    /// loss or for an intentional re-bake.
    /// </summary>
    public void Invalidate() => _baked = false;
}
