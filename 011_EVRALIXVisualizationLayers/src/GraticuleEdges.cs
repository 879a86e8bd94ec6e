using System;

namespace EVRALIX.Visualization.Layers;

/// <summary>
/// Viewport edges that carry graticule labels.
/// </summary>
[Flags]
public enum GraticuleEdges
{
    None = 0,
    Left = 1,
    Right = 2,
    Bottom = 4,
    Top = 8,
    /// <summary>
    /// All is the union of the four edges: 1 | 2 | 4 | 8 = 15.
    /// </summary>
    All = 15,
}
