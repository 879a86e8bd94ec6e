/*
 * Turns an Object3D into rendering-engine data through three separate calls. Build copies the
 * vertices and indices, plus per-vertex colors and normals when they are valid, into a mesh with
 * an identity transform and default material. WorldTransform computes the object's placement, and
 * Material computes its drawing style. Build and Material apply the same test of useColor and one
 * color per vertex.
 */
using System;
using System.Drawing;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Converts a viewer's 3D objects to scene objects of the rendering engine.
    /// </summary>
    public static class Object3DSceneBridge
    {
        public static SceneObject Build(Object3D o)
        {
            // Null vertex or index arrays become empty arrays, giving an empty mesh instead of a
            // failure.
            Vector3[] vertices = o.Vertices ?? Array.Empty<Vector3>();
            Vector3d[] positions = new Vector3d[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
                positions[i] = new Vector3d(vertices[i].X, vertices[i].Y, vertices[i].Z);

            int[] indices = o.Indices ?? Array.Empty<int>();

            Color[] colors = null;
            // Per-vertex colors are used only when useColor is false and there is exactly one
            // color per vertex; otherwise colors stay null.
            if (!o.useColor && o.Colors != null && o.Colors.Length == vertices.Length)
            {
                colors = new Color[vertices.Length];
                for (int i = 0; i < vertices.Length; i++)
                    colors[i] = ToColor(o.Colors[i]);
            }

            Vector3d[] normals = null;
            // Normals are kept only when there is exactly one per vertex; otherwise the mesh has
            // none.
            if (o.Normals != null && o.Normals.Length == vertices.Length)
            {
                normals = new Vector3d[vertices.Length];
                for (int i = 0; i < vertices.Length; i++)
                    normals[i] = new Vector3d(o.Normals[i].X, o.Normals[i].Y, o.Normals[i].Z);
            }

            // Placement and style are not set here; WorldTransform and Material compute them.
            return new SceneObject(new MeshData(positions, indices, colors, normals, null, null),
                                   Matrix4d.Identity, default(MaterialStyle));
        }

        /// <summary>
        /// The object's placement in the viewer's world, with the viewer's own
        /// scale divided out.
        /// </summary>
        public static Matrix4d WorldTransform(Object3D o, ICoordinateTransformation toViewer, Vector3d viewerScale)
        {
            (double x, double y) = Cartography.Transform(toViewer, o.Position.X, o.Position.Y);
            Vector3d translation = new Vector3d(x, y, o.Position.Z);
            // Only X and Y of the position go through toViewer, and Z is kept as is. The viewer's
            // scale is divided out: an object scale of 2 with a viewer scale of 4 gives 0.5.
            Vector3d scale = new Vector3d(o.ScaleFactor.X / NonZero(viewerScale.X),
                                          o.ScaleFactor.Y / NonZero(viewerScale.Y),
                                          o.ScaleFactor.Z / NonZero(viewerScale.Z));
            Vector3d rotation = new Vector3d(o.Rotation.X, o.Rotation.Y, o.Rotation.Z);
            return SceneObject.BuildTransform(translation, rotation, scale);
        }

        public static MaterialStyle Material(Object3D o)
        {
            bool vertexColors = !o.useColor && o.Colors != null && o.Vertices != null
                                && o.Colors.Length == o.Vertices.Length;
            // Lighting needs both the global light switch and a normals array.
            bool lit = Light.LightOn && o.Normals != null;
            return new MaterialStyle(o.ObjectColor, vertexColors, lit, 0.2f, 0.7f, 0.4f, 32f, false, 0, o.WireFrame, o.CullFace);
        }

        private static double NonZero(double v)
        {
            // Any |v| below 1e-12 is replaced by 1, so the division leaves the object's scale as
            // it is instead of producing infinity.
            return Math.Abs(v) < 1e-12 ? 1d : v;
        }

        private static Color ToColor(Vector4 c)
        {
            // The Vector4 is read as X, Y, Z, W = red, green, blue, alpha in the range 0..1. For
            // example, 0.5 becomes 128, and values outside 0..1 clamp to 0 or 255.
            return Color.FromArgb(Clamp(c.W), Clamp(c.X), Clamp(c.Y), Clamp(c.Z));
        }

        private static int Clamp(float v)
        {
            return Math.Max(0, Math.Min(255, (int)Math.Round(v * 255f)));
        }
    }
}
