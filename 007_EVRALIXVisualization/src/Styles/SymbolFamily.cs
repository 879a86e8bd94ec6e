namespace EVRALIX.Visualization.Styles;

/// <summary>Shape family governing stored size semantics.</summary>
public enum SymbolFamily
{
    /// <summary>
    /// None is the zero value, so an unset family reads as None.
    /// </summary>
    None,

    /// <summary>Polygon marker shapes.</summary>
    Polygon,

    /// <summary>Ray marker shapes.</summary>
    Ray,

    /// <summary>Flow-direction strip shapes.</summary>
    Strip,
}
