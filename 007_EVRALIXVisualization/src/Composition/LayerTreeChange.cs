namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    /// <summary>
    /// Prevents external derivation; the nested sealed records are the
    /// complete set of change kinds.
    /// </summary>
    private protected LayerTreeChange()
    {
    }
}
