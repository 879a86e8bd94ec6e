/*
 * Mutable settings that switch wheel zoom and middle-button panning, both enabled by default.
 */
namespace EVRALIX.Visualization.Input;

public sealed class NavigationOptions
{
    public double WheelZoomFactor { get; set; } = 0.8;
    public bool EnableWheelZoom { get; set; } = true;
    public bool EnableMiddleButtonPan { get; set; } = true;
}
