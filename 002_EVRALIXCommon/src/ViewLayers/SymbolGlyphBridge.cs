using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// A symbol's outline (no fill) in the 3-D scene frame: as <see cref="SymbolShapeBridge"/>, at
    /// height z, through the scene's layer-to-view transform.
    /// </summary>
    public static class SymbolGlyphBridge
    {
        public static void Bake(List<ShapeSetLayer.Shape> shapes, SymbolStyle style, double x, double y, double z,
            float radius, PenStyle pen, ICoordinateTransform2D sceneToView)
        {
            SymbolShapeBridge.Bake(shapes, style, x, y, radius, sceneToView, pen, Color.Transparent, z);
        }
    }
}
