using System;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Scene3D;

/// <summary>
/// Import path for legacy camera data: a camera position/reference pair (optionally with
/// its rotation) becomes a <see cref="CameraOrbitState"/>.
/// </summary>
public static class LegacyCameraImporter
{
    /// <summary>
    /// Position/reference pair: <c>reference</c> is the orbit Target, the returned
    /// <c>Distance</c> is <c>|position − reference|</c>, and Yaw/Pitch are the unit
    /// direction's <c>atan2(Y, X)</c> / <c>asin(Z)</c> in degrees. When
    /// <paramref name="position"/> == <paramref name="reference"/> the result is
    /// <c>Target=reference, Distance=0, Yaw=0, Pitch=0</c>.
    /// </summary>
    public static CameraOrbitState Import(Vector3d position, Vector3d reference)
    {
        // The offset runs from reference to position, the same direction as Camera3D's OffsetDir.
        // ToCamera therefore puts the eye back at position, within the pitch limit.
        Vector3d delta = position - reference;
        double distance = delta.Length;
        double yaw = 0;
        double pitch = 0;
        // With coincident points there is no direction, so yaw and pitch stay 0 instead of
        // becoming NaN from 0/0.
        if (distance > 0)
        {
            Vector3d dir = delta / distance;
            // The clamp guards Asin against rounding past ±1. Pitch is not limited to ±89.9 here;
            // Camera3D's Pitch setter does that when the state is applied.
            pitch = Math.Asin(Math.Clamp(dir.Z, -1.0, 1.0)) * 180.0 / Math.PI;
            yaw = Math.Atan2(dir.Y, dir.X) * 180.0 / Math.PI;
        }
        return new CameraOrbitState(reference, distance, yaw, pitch);
    }

    /// <summary>
    /// Position/reference import that also receives the legacy 3x3 rotation rows. The rotation
    /// is not used: yaw/pitch, distance and target come from the position/reference pair
    /// alone, so this returns the same state <see cref="Import(Vector3d,Vector3d)"/> does.
    /// </summary>
    public static CameraOrbitState Import(
        Vector3d rotationX,
        Vector3d rotationY,
        Vector3d rotationZ,
        Vector3d position,
        Vector3d reference)
        => Import(position, reference);
}
