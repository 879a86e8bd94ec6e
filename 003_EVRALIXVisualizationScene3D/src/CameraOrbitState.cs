using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Scene3D;

/// <summary>
/// Observable orbit camera state: orbit <see cref="Target"/>, orbit
/// <see cref="Distance"/>, <see cref="YawDegrees"/> and <see cref="PitchDegrees"/>,
/// comparable by exact value equality.
/// </summary>
public readonly record struct CameraOrbitState(
    Vector3d Target,
    double Distance,
    double YawDegrees,
    double PitchDegrees)
{
    /// <summary>
    /// Builds a standalone orbit camera of the given viewport size carrying this state
    /// (Target/Distance/Yaw/Pitch applied; exaggeration, FOV and scene bounds default).
    /// </summary>
    public Camera3D ToCamera(int widthPx, int heightPx) => new(widthPx, heightPx)
    {
        Target = Target,
        Distance = Distance,
        Yaw = YawDegrees,
        Pitch = PitchDegrees,
    };
}
