namespace EVRALIX.Visualization.Layers;

/// <summary>Result of <see cref="GraticuleLayer.FitExtent"/>: the fitted extent and the shared
/// grid interval <see cref="Spacing"/> of both axes.</summary>
public readonly record struct GraticuleFit(
    double MinX,
    double MinY,
    double MaxX,
    double MaxY,
    double Spacing);
