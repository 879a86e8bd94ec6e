using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Layers;

/// <summary>
/// Places a raster on the map: the image maps to the unit square (<c>u</c> right, <c>v</c> down)
/// through an affine transform to world coordinates.
/// </summary>
public sealed class ImageLayer : MapLayer
{
    double[] _unitToWorld = [1, 0, 0, 1, 0, 0];

    public ImageBuffer? Image { get; private set; }
    public IReadOnlyList<double> UnitToWorld => _unitToWorld;

    public void SetImage(ImageBuffer image)
    {
        Image = image;
        Invalidate();
    }

    /// <summary>Affine coefficients <c>(a, b, c, d, tx, ty)</c> placing the unit square in world
    /// coordinates; exactly six are required.</summary>
    public void SetUnitToWorld(ReadOnlySpan<double> coefficients)
    {
        if (coefficients.Length != 6)
            throw new ArgumentException("Expected 6 affine coefficients.", nameof(coefficients));
        // Compared exactly; unchanged coefficients skip the redraw.
        if (coefficients.SequenceEqual(_unitToWorld)) return;
        // The span is copied. A list read earlier from UnitToWorld keeps the old values.
        _unitToWorld = coefficients.ToArray();
        Invalidate();
    }

    /// <summary>Unit-square-to-world coefficients filling <paramref name="extent"/>.</summary>
    public static double[] UnitToWorldFromExtent(Bounds2d extent) =>
        [extent.Width, 0, 0, -extent.Height, extent.MinX, extent.MaxY];

    public override void Render(IRenderContext ctx, IViewport view)
    {
        if (Image is null) return;
        // Scoped push/pop so the placement matrix is removed afterwards.
        using var _ = ctx.PushTransform(ComposeUnitToWorld(_unitToWorld));
        ctx.DrawImage(Image, new Bounds2d(0, 0, 1, 1));
    }

    /// <summary>Placement matrix for the affine coefficients, with the translation in the fourth
    /// row and <c>v</c> flipped to run down.</summary>
    internal static OpenTK.Mathematics.Matrix4d ComposeUnitToWorld(IReadOnlyList<double> c) =>
        new(c[0], c[2], 0, 0,
            -c[1], -c[3], 0, 0,
            0, 0, 1, 0,
            c[4] + c[1], c[5] + c[3], 0, 1);
}
