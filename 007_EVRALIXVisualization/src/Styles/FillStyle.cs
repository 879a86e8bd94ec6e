using System.Drawing;

namespace EVRALIX.Visualization.Styles;

/// <summary>Immutable fill style: a solid color for area interiors.</summary>
public readonly record struct FillStyle(Color Color);
