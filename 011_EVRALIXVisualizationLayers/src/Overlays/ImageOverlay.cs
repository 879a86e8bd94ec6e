using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>A pixel-anchored raster stamp: a single image positioned in screen space by the overlay placement.</summary>
public sealed class ImageOverlay : Overlay
{
    public ImageBuffer? Image
    {
        get => _image;
        set { if (SetField(ref _image, value)) Invalidate(); }
    }

    /// <summary>The on-screen size, in pixels, of the rendered image. A non-positive size or a missing image is not drawn.</summary>
    public Vector2d DisplaySize
    {
        get => _displaySize;
        set { if (SetField(ref _displaySize, value)) Invalidate(); }
    }

    private ImageBuffer? _image;
    private Vector2d _displaySize;

    public override void Render(IRenderContext ctx, Rendering.IViewport view)
    {
        if (Image == null || DisplaySize.X <= 0 || DisplaySize.Y <= 0)
        {
            return;
        }

        // The display size is passed so the placement can offset by the image's own extent.
        var topLeft = Placement.Resolve(view, DisplaySize);
        // The y pair is passed bottom value first. For example, topLeft (10, 20) with size (100,
        // 50) gives (10, 70, 110, 20).
        var bounds = new Bounds2d(topLeft.X, topLeft.Y + DisplaySize.Y, topLeft.X + DisplaySize.X, topLeft.Y);
        ctx.DrawImage(Image, bounds);
    }

    /// <summary>
    /// Reports DisplaySize even when no image is set.
    /// </summary>
    protected override Vector2d MeasureContent(Rendering.IViewport view) => DisplaySize;
}
