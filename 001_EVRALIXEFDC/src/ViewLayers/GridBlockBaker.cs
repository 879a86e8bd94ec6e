using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using System.Collections.Generic;

namespace EVRALIX.EFDC.ViewLayers;

/// <summary>
/// Bakes grid blocks into <see cref="ShapeSetLayer.Shape"/> outlines.
/// </summary>
public static class GridBlockBaker
{
    /// <summary>
    /// Appends one shape per block to <paramref name="shapes"/>.
    /// </summary>
    /// <param name="shapes">Target list.</param>
    /// <param name="block">Block with index bounds and cell offsets.</param>
    /// <param name="trans">View-frame transform.</param>
    /// <param name="pen">Stroke pen.</param>
    public static void Bake(List<ShapeSetLayer.Shape> shapes, GridBlock block,
        ICoordinateTransformation trans, PenStyle pen)
    {
        // Each side extends 2.5 cells past the block's index bounds. For example, I1 = 10, I2 = 20
        // and OffsetX = 0 give x from 7.5 to 22.5.
        float x1 = block.I1 - 2.5f + block.OffsetX;
        float x2 = (block.I2 + 2.5f) + block.OffsetX;
        float y1 = block.J1 - 2.5f + block.OffsetY;
        float y2 = (block.J2 + 2.5f) + block.OffsetY;
        // The fifth point repeats the first so the stroke closes the rectangle.
        var rect = new Vector3d[]
        {
            ToView(trans, x1, y1), ToView(trans, x2, y1),
            ToView(trans, x2, y2), ToView(trans, x1, y2),
            ToView(trans, x1, y1)
        };
        shapes.Add(new ShapeSetLayer.Stroke(rect, pen, null));
    }

    private static Vector3d ToView(ICoordinateTransformation trans, double x, double y)
    {
        (x, y) = Cartography.Transform(trans, x, y);
        // Outlines lie flat at z = 0.
        return new Vector3d(x, y, 0.0);
    }
}
