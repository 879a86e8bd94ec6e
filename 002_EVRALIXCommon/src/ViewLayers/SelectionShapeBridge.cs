using System;
using System.Collections.Generic;
using System.Drawing;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Visualization.Styles;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Visualization.Styles.SymbolStyle;
using SymbolShape = EVRALIX.Visualization.Styles.SymbolShape;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Builds selection highlights (markers, boxes, outlines) as <c>ShapeSetLayer.Shape</c>
    /// items, in the frame given by a <see cref="ToScene"/> mapping: <see cref="Flat"/> for the
    /// 2-D map, <see cref="Elevated"/> for the 3-D scene.
    /// </summary>
    /// <remarks>
    /// Like <see cref="CursorShapeBridge"/>, the helpers only append to the caller's list.
    /// </remarks>
    public static class SelectionShapeBridge
    {
        /// <summary>Maps a native-world point to the frame the shapes are drawn in.</summary>
        public delegate Vector3d ToScene(double x, double y, double z);

        /// <summary>Map frame: x and y go through the transform, every point lies at Z = 0.</summary>
        public static ToScene Flat(ICoordinateTransformation trans)
        {
            return (x, y, z) =>
            {
                var (vx, vy) = Cartography.Transform(trans, x, y);
                return new Vector3d(vx, vy, 0.0);
            };
        }

        /// <summary>Scene frame: x and y go through the transform, z is kept.</summary>
        public static ToScene Elevated(ICoordinateTransformation trans)
        {
            return (x, y, z) =>
            {
                var (vx, vy) = Cartography.Transform(trans, x, y);
                return new Vector3d(vx, vy, z);
            };
        }

        /// <summary>One square mark of the given pixel size at each point.</summary>
        public static void BakeMarks(List<ShapeSetLayer.Shape> shapes, IReadOnlyList<Vector3d> points, Color color, float sizePx)
        {
            // No points, or a zero size, adds nothing.
            if (points == null || points.Count == 0 || sizePx <= 0f) return;
            var pts = new Vector3d[points.Count];
            for (int i = 0; i < pts.Length; i++) pts[i] = points[i];
            shapes.Add(new ShapeSetLayer.Marks(pts, new SymbolStyle(color, sizePx, SymbolShape.Square)));
        }

        /// <summary>
        /// Square box of half-size <paramref name="halfSize"/> (native units) centred on (x, y):
        /// filled with <paramref name="fill"/> and outlined with <paramref name="outline"/>.
        /// </summary>
        public static void BakeBoxMarker(List<ShapeSetLayer.Shape> shapes, double x, double y, double halfSize,
            ToScene toScene, Color fill, PenStyle outline)
        {
            if (toScene == null) return;
            var corners = new[]
            {
                toScene(x - halfSize, y - halfSize, 0.0),
                toScene(x + halfSize, y - halfSize, 0.0),
                toScene(x + halfSize, y + halfSize, 0.0),
                toScene(x - halfSize, y + halfSize, 0.0),
            };
            shapes.Add(new ShapeSetLayer.Fill(corners, new FillStyle(fill)));
            shapes.Add(new ShapeSetLayer.Stroke(new[] { corners[0], corners[1], corners[2], corners[3], corners[0] }, outline));
        }

        /// <summary>
        /// The polyline's path as one stroke; with a positive <paramref name="vertexSizePx"/>, a
        /// mark of <paramref name="vertexColor"/> on each vertex as well.
        /// </summary>
        public static void BakeOutline(List<ShapeSetLayer.Shape> shapes, Polyline3D line, ToScene toScene,
            PenStyle pen, Color vertexColor, float vertexSizePx)
        {
            if (line?.Points == null || toScene == null) return;
            var pts = new List<Vector3d>(line.Points.Count);
            foreach (var p in line.Points)
            {
                // Null vertices are skipped.
                if (p != null) pts.Add(toScene(p.X, p.Y, p.Z));
            }
            if (pts.Count >= 2) shapes.Add(new ShapeSetLayer.Stroke(pts.ToArray(), pen));
            BakeMarks(shapes, pts, vertexColor, vertexSizePx);
        }
    }
}
