namespace EVRALIX.Visualization.Scene3D.Input;

/// <summary>
/// Input sensitivities for the orbit / dolly / fly operations of a <see cref="Scene3D.Camera3D"/>.
/// </summary>
public sealed class Navigation3DOptions
{
    /// <summary>Degrees of orbit per pixel of pointer motion.</summary>
    public double OrbitSensitivity { get; set; } = 0.25;

    /// <summary>Dolly factor per wheel notch (distance * factor).</summary>
    public double DollyStepPerNotch { get; set; } = 0.9;

    /// <summary>
    /// Fraction of the current orbit <see cref="Scene3D.Camera3D.Distance"/> travelled per unit
    /// of fly/strafe input, so the step scales with the view rather than being a fixed
    /// distance.
    /// </summary>
    public double FlyFraction { get; set; } = 0.05;

}
