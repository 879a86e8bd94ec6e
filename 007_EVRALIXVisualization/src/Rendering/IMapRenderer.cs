using System.Drawing;

namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// Render-target agnostic map renderer. Input arrives as a <see cref="MapScene"/>.
/// Presentation-agnostic on purpose: an interactive surface, vector export, or
/// raster snapshot implements this same two-member interface.
/// </summary>
public interface IMapRenderer
{
    /// <summary>
    /// Paints the scene onto the target's presentation surface.
    /// </summary>
    void RenderFrame(MapScene scene, Color background);

    /// <summary>
    /// Non-interactive paths (print, snapshot tests): draws the scene into an
    /// <see cref="ImageBuffer"/> and returns it.
    /// </summary>
    ImageBuffer RenderToImage(MapScene scene, Color background);
}
