using System;
using System.Collections.Generic;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers;

/// <summary>A world-backed image-tile set: many (image, affine) pairs. Each tile composes the world matrix that maps the image's own unit square into the world,
/// pushes it, draws the image, and pops. An empty set draws nothing.</summary>
public sealed class TileSetLayer : MapLayer
{
    private readonly List<PlacedTile> _tiles = new();

    /// <summary>
    /// Every tile must carry exactly six affine coefficients. A null array or any other length
    /// throws ArgumentException.
    /// </summary>
    public void SetTiles(IEnumerable<PlacedTile> tiles)
    {
        _tiles.Clear();
        foreach (var tile in tiles)
        {
            var unitToWorld = tile.UnitToWorld;
            if (unitToWorld == null || unitToWorld.Length != 6)
            {
                throw new ArgumentException("Each tile needs 6 affine coefficients.", nameof(tiles));
            }

            _tiles.Add(tile);
        }

        Invalidate();
    }

    public override void Render(IRenderContext ctx, Rendering.IViewport view)
    {
        foreach (var tile in _tiles)
        {
            // A tile without an image is kept in the list but not drawn.
            if (tile.Image == null)
            {
                continue;
            }

            // Disposing at the end of each pass pops this tile's matrix before the next tile
            // pushes its own. The unit square then maps through it.
            using var pushed = ctx.PushTransform(ImageLayer.ComposeUnitToWorld(tile.UnitToWorld));
            ctx.DrawImage(tile.Image, new Bounds2d(0, 0, 1, 1));
        }
    }

    public readonly record struct PlacedTile(ImageBuffer Image, double[] UnitToWorld);
}
