/*
 * Holds one triangle mesh with its GL buffer objects and placement, and draws, boxes and picks it
 * in a map viewer. LoadFromFile takes the arrays from the first object the Collada loader returns,
 * clears notLoadAgain and calls LoadVBO, which fills the VBO slots. Draw builds buffers on first
 * use when VBO[0] is 0. If no buffers exist, it draws in immediate mode. Draw, DrawBox and
 * GetObjectAt all place the vertices through the same ModelMatrix, so what is picked and boxed
 * matches what is drawn. The VBO array and notLoadAgain are the state shared between loading,
 * clearing and drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.FileFormats;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Common.OpenGL
{
    /// <summary>
    /// A 3D model shown by an overlay layer (a loaded .dae model, a device of an MHK layer, the
    /// surface of a 3D layer): its triangles (Vertices, Indices, Colors, Normals) and their
    /// buffer objects, and its placement (Position in the layer's coordinates, ScaleFactor,
    /// Rotation in degrees). VBO keeps the buffers as the layers lay them out: [0] index count,
    /// [1] vertices, [2] indices, [3] normals, [5] colors.
    /// </summary>
    [Serializable]
    public class Object3D
    {
        public int ID;
        public string Name = "";
        public string FilePath = "";
        public bool Visible = true;
        public bool IsLegendOn = true;
        public bool useColor;
        public Color ObjectColor = Color.Gray;
        public bool WireFrame;
        public bool CullFace;
        public PolygonMode FrontMode = PolygonMode.Fill;
        public PolygonMode BackMode = PolygonMode.Fill;
        public bool useTime;
        public float TimeControl;
        /// <summary>Set once the buffers are loaded; the settings dialog clears it to reload.</summary>
        public bool notLoadAgain;

        public Point3D Position = new Point3D(0, 0, 0);
        public Vector3 ScaleFactor = new Vector3(1, 1, 1);
        public Vector3 Rotation = Vector3.Zero;
        public Vector3 Min;
        public Vector3 Max;

        public Vector3[] Vertices;
        public int[] Indices;
        public Vector4[] Colors;
        public Vector3[] Normals;
        public int[] VBO = new int[6];

        public Object3D() : this(0) { }

        public Object3D(int id)
        {
            // The parameterless constructor passes 0, which leaves Name empty; a positive id gives
            // e.g. "Object_7".
            ID = id;
            Name = id > 0 ? "Object_" + id : "";
        }

        #region Buffers
        /// <summary>Makes a GL array buffer holding data; returns its id (0 with a message when GL refuses).</summary>
        public static int SetArrayBuffer<T>(T[] data, int size, string error) where T : struct
        {
            // Null or empty data makes no buffer and returns 0, which every VBO slot and Draw read
            // as "no buffer". Size is bytes per element: 100 Vector3 vertices at
            // Vector3.SizeInBytes (12) upload 1200 bytes.
            if (data == null || data.Length == 0) return 0;
            int id;
            GL.GenBuffers(1, out id);
            GL.BindBuffer(BufferTarget.ArrayBuffer, id);
            GL.BufferData(BufferTarget.ArrayBuffer, data.Length * size, data, BufferUsageHint.StaticDraw);
            // Unbinding leaves no array buffer bound, so later GL calls made by the caller are not
            // tied to this buffer.
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
            // GL.GetError returns the pending error flag, which may have been set by an earlier GL
            // call as well as by this upload.
            if (GL.GetError() != ErrorCode.NoError)
            {
                Console.WriteLine(error);
                return 0;
            }
            return id;
        }

        /// <summary>Makes a GL element buffer holding the indices; returns its id (0 when GL refuses).</summary>
        public static int SetElementArrayBuffer(int[] indices, string error)
        {
            if (indices == null || indices.Length == 0) return 0;
            int id;
            GL.GenBuffers(1, out id);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, id);
            // Byte size is count times 4: 36 indices upload 144 bytes, which Draw later reads as
            // UnsignedInt.
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(int), indices, BufferUsageHint.StaticDraw);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            if (GL.GetError() != ErrorCode.NoError)
            {
                Console.WriteLine(error);
                return 0;
            }
            return id;
        }

        public void ClearVBO()
        {
            // Slot 0 holds an index count, not a buffer id, so deletion starts at slot 1.
            for (int i = 1; i < VBO.Length; i++)
            {
                if (VBO[i] != 0) GL.DeleteBuffer(VBO[i]);
                VBO[i] = 0;
            }
            // A zero count makes the next Draw call LoadVBO again.
            VBO[0] = 0;
        }

        public void LoadVBO(Viewer viewer)
        {
            // Once buffers are built, further calls return early. LoadFromFile clears notLoadAgain
            // to force a rebuild for new arrays.
            if (notLoadAgain && VBO[0] != 0) return;
            // Without arrays or a viewer, or with VersionGL below 1500, the buffers are left as
            // they were. If none were ever built, Draw takes its immediate-mode branch.
            if (Vertices == null || Indices == null || viewer == null || viewer.VersionGL < 1500) return;
            ClearVBO();
            VBO[1] = SetArrayBuffer(Vertices, Vector3.SizeInBytes, "Vertex array is not loaded correctly");
            VBO[2] = SetElementArrayBuffer(Indices, "Element array is not loaded correctly");
            // Normals and colors get a buffer only with one entry per vertex, because DrawElements
            // indexes them with the vertex indices. A mismatched array leaves its slot 0, and Draw
            // then skips it.
            if (Normals != null && Normals.Length == Vertices.Length)
                VBO[3] = SetArrayBuffer(Normals, Vector3.SizeInBytes, "Normal array is not loaded correctly");
            if (Colors != null && Colors.Length == Vertices.Length)
                VBO[5] = SetArrayBuffer(Colors, Vector4.SizeInBytes, "Color array is not loaded correctly");
            // This stores the number of indices, not triangles: 12 triangles give 36, passed
            // straight to DrawElements.
            VBO[0] = Indices.Length;
            notLoadAgain = true;
        }
        #endregion

        #region Placement
        /// <summary>
        /// The model matrix: scale, rotation (degrees about X, Y, Z), then the position carried
        /// into the viewer's coordinates. An object never placed (position 0,0,0) keeps its
        /// vertices where they are: those are already in the viewer's coordinates.
        /// </summary>
        public Matrix4d ModelMatrix(ICoordinateTransformation trans)
        {
            Vector3d translation = Vector3d.Zero;
            // A null Position also gives no translation. Only X and Y go through the
            // transformation; Z is used as stored.
            if (Position != null && (Position.X != 0 || Position.Y != 0 || Position.Z != 0))
            {
                (double x, double y) = Cartography.Transform(trans, Position.X, Position.Y);
                translation = new Vector3d(x, y, Position.Z);
            }
            return SceneObject.BuildTransform(translation, new Vector3d(Rotation.X, Rotation.Y, Rotation.Z),
                                              new Vector3d(ScaleFactor.X, ScaleFactor.Y, ScaleFactor.Z));
        }

        /// <summary>
        /// Applies the model matrix in double precision and returns to float, so the box and
        /// picking see the vertices where Draw puts them.
        /// </summary>
        private Vector3 ToWorld(Vector3 v, Matrix4d m)
        {
            Vector3d r = Vector3d.TransformPosition(new Vector3d(v.X, v.Y, v.Z), m);
            return new Vector3((float)r.X, (float)r.Y, (float)r.Z);
        }

        /// <summary>Moves the object by a world delta (dragging in the 2D and 3D views).</summary>
        public void OnMouseMove(float dx, float dy, float dz)
        {
            // Deltas add up over moves. An object at 0,0,0 that is moved becomes placed, and
            // ModelMatrix then starts translating it.
            Position = new Point3D(Position.X + dx, Position.Y + dy, Position.Z + dz);
        }

        public void ChangeCoordSys(ICoordinateTransformation trans)
        {
            // Z is kept because the transformation carries only X and Y.
            if (trans == null || Position == null) return;
            (double x, double y) = Cartography.Transform(trans, Position.X, Position.Y);
            Position = new Point3D(x, y, Position.Z);
        }

        /// <summary>
        /// With time control on, the object shows from its TimeControl until the next larger
        /// time of the layer's list.
        /// </summary>
        public void CheckTime(double time, List<float> timeCtrlArray)
        {
            // With time control off, Visible is left as it is.
            if (!useTime) return;
            float next = float.MaxValue;
            if (timeCtrlArray != null)
                foreach (float t in timeCtrlArray)
                    if (t > TimeControl && t < next) next = t;
            // Example: TimeControl 10 and list {0, 10, 20, 30} give next 20, so the object shows
            // for 10 <= time < 20. With no larger entry, next stays float.MaxValue and the object
            // shows from TimeControl on.
            Visible = time >= TimeControl && time < next;
        }

        /// <summary>Centres the model on X/Y, puts its base at Z 0 and brings its largest side to 1.</summary>
        public void Normalize()
        {
            if (Vertices == null || Vertices.Length == 0) return;
            // Min and Max must already bound the current vertices; the loader supplies them.
            Vector3 size = Max - Min;
            float extent = Math.Max(size.X, Math.Max(size.Y, size.Z));
            // A zero-size model uses 1 so the division below cannot divide by zero.
            if (extent <= 0) extent = 1;
            Vector3 origin = new Vector3((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, Min.Z);
            for (int i = 0; i < Vertices.Length; i++)
                Vertices[i] = (Vertices[i] - origin) / extent;
            // Bounds are mapped the same way so DrawBox still encloses the moved vertices.
            Min = (Min - origin) / extent;
            Max = (Max - origin) / extent;
        }

        /// <summary>As Normalize, then sized to a tenth of the viewer's width.</summary>
        public void Normalize2D(Viewer viewer)
        {
            Normalize();
            if (viewer?.Bounds == null) return;
            // Bounds spanning 0 to 5000 in X give scale 500 on every axis, so a model of size 1
            // spans 500 units.
            float s = (float)((viewer.Bounds.Max.X - viewer.Bounds.Min.X) / 10);
            if (s > 0) ScaleFactor = new Vector3(s, s, s);
        }

        public void LoadFromFile(string fileName, View3D viewer, ICoordinateTransformation trans)
        {
            if (!File.Exists(fileName)) return;
            var loaded = new List<object>();
            if (!ColladaModel.LoadColladaFile(fileName, loaded, Position, viewer?.Bounds, viewer, true)) return;
            // A missing file, a failed load, or a first item that is not an Object3D leaves this
            // object unchanged. Only the first loaded item is used.
            if (loaded.Count == 0 || !(loaded[0] is Object3D o)) return;
            Vertices = o.Vertices;
            Indices = o.Indices;
            Colors = o.Colors;
            Normals = o.Normals;
            Min = o.Min;
            Max = o.Max;
            FilePath = fileName;
            // Cleared so LoadVBO rebuilds even though VBO[0] still counts an earlier model.
            // LoadVBO's ClearVBO deletes the old buffers.
            notLoadAgain = false;
            LoadVBO(viewer);
        }
        #endregion

        #region Drawing and picking
        public void Draw(Viewer viewer, ICoordinateTransformation trans, bool selectionMode = false)
        {
            if (!Visible) return;
            // The first draw with no buffers builds them here.
            if (VBO[0] == 0) LoadVBO(viewer);

            // The push keeps this model matrix from affecting later drawing. PushClientAttrib
            // saves the client array state that PopClientAttrib restores at the end.
            GL.PushMatrix();
            Matrix4d m = ModelMatrix(trans);
            GL.MultMatrix(ref m);
            GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);
            if (CullFace) GL.Enable(EnableCap.CullFace);
            if (WireFrame) GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);

            // Per-vertex colors are used only when useColor is off, not in selection mode, and a
            // color buffer exists. Otherwise the whole model is drawn in ObjectColor.
            bool vertexColors = !useColor && !selectionMode && VBO[5] != 0;
            if (!vertexColors) GL.Color4(ObjectColor);
            // The index count, vertex buffer and element buffer must all exist. Normals and colors
            // are optional.
            if (VBO[0] != 0 && VBO[1] != 0 && VBO[2] != 0)
            {
                if (vertexColors)
                {
                    GL.BindBuffer(BufferTarget.ArrayBuffer, VBO[5]);
                    GL.ColorPointer(4, ColorPointerType.Float, Vector4.SizeInBytes, IntPtr.Zero);
                    GL.EnableClientState(ArrayCap.ColorArray);
                }
                if (VBO[3] != 0)
                {
                    GL.BindBuffer(BufferTarget.ArrayBuffer, VBO[3]);
                    GL.NormalPointer(NormalPointerType.Float, Vector3.SizeInBytes, IntPtr.Zero);
                    GL.EnableClientState(ArrayCap.NormalArray);
                }
                GL.BindBuffer(BufferTarget.ArrayBuffer, VBO[1]);
                GL.VertexPointer(3, VertexPointerType.Float, Vector3.SizeInBytes, IntPtr.Zero);
                GL.EnableClientState(ArrayCap.VertexArray);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, VBO[2]);
                GL.DrawElements(PrimitiveType.Triangles, VBO[0], DrawElementsType.UnsignedInt, IntPtr.Zero);
                // All three arrays are disabled, even ones not enabled, so the next draw inherits
                // none pointing into these buffers.
                GL.DisableClientState(ArrayCap.VertexArray);
                GL.DisableClientState(ArrayCap.NormalArray);
                GL.DisableClientState(ArrayCap.ColorArray);
                GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            }
            else if (Vertices != null && Indices != null)
            {
                // No buffer objects (GL below 1.5): immediate mode.
                GL.Begin(PrimitiveType.Triangles);
                // Each index emits one vertex, and every three form a triangle. Colors and normals
                // are sent only where their arrays reach that index.
                foreach (int i in Indices)
                {
                    if (vertexColors && Colors != null && i < Colors.Length) GL.Color4(Colors[i]);
                    if (Normals != null && i < Normals.Length) GL.Normal3(Normals[i]);
                    GL.Vertex3(Vertices[i]);
                }
                GL.End();
            }

            // Both faces are set back to Fill after wireframe drawing.
            if (WireFrame) GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            if (CullFace) GL.Disable(EnableCap.CullFace);
            GL.PopClientAttrib();
            GL.PopMatrix();
        }

        /// <summary>The selection box: the model's bounds drawn as lines.</summary>
        public void DrawBox(Viewer viewer, ICoordinateTransformation trans)
        {
            Matrix4d m = ModelMatrix(trans);
            // Bits of i choose Max per axis (bit 0 X, bit 1 Y, bit 2 Z): corner 5, binary 101, is
            // (Max.X, Min.Y, Max.Z).
            Vector3[] c = new Vector3[8];
            for (int i = 0; i < 8; i++)
                c[i] = ToWorld(new Vector3((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y,
                                           (i & 4) == 0 ? Min.Z : Max.Z), m);
            // The list holds 12 corner pairs: four edges at Min.Z, four at Max.Z, and four joining
            // them.
            int[] edges = { 0, 1, 1, 3, 3, 2, 2, 0, 4, 5, 5, 7, 7, 6, 6, 4, 0, 4, 1, 5, 2, 6, 3, 7 };
            GL.Begin(PrimitiveType.Lines);
            foreach (int e in edges) GL.Vertex3(c[e]);
            GL.End();
        }

        /// <summary>This object when the ray hits one of its triangles, else null.</summary>
        public object GetObjectAt(Ray3D ray, ICoordinateTransformation trans, float tolerance)
        {
            if (!Visible || Vertices == null || Indices == null) return null;
            Matrix4d m = ModelMatrix(trans);
            // Steps one triangle at a time; the bound i + 2 ignores a trailing incomplete triple.
            // The loop returns on the first hit.
            for (int i = 0; i + 2 < Indices.Length; i += 3)
            {
                if (ray.IntersectTriangle(ToWorld(Vertices[Indices[i]], m), ToWorld(Vertices[Indices[i + 1]], m),
                                          ToWorld(Vertices[Indices[i + 2]], m)))
                    return this;
            }
            return null;
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
