namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// A fingerprint of everything that was baked into one cached world frame: the world's
/// version and the view (see <see cref="CameraKey"/>) it was rendered from. A cached frame
/// is reused only while both are still equal to what it was built from.
/// </summary>
/// <param name="WorldVersion">The world's version at the time the frame was rendered.</param>
/// <param name="Camera">The viewport the frame was rendered from.</param>
public readonly record struct WorldKey(int WorldVersion, CameraKey Camera);
