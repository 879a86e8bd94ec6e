/*
 * Draws one value per grid cell as a coloured 3D surface laid over the model's bed or
 * water-surface vertices. SetData stores the values, finds their non-NaN range for the colour ramp
 * and calls Update3D. Update3D makes sure the grid's vertex map and triangle index exist, then
 * fills the Object3D in one of two ways: gradient views average values onto shared corners, and
 * shade views give each cell four corners of its own in one colour. Draw3D renders that object,
 * and GetObjectAt picks a cell with a ray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Drawing;

using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using OpenTK.Mathematics;
using Color = System.Drawing.Color;
using System.IO;

namespace EVRALIX.EFDC
{
    #region Class for 3D bathymetry layers (Inherits from EVRALIX.EFDC.EFDC_Layer)
    /// <summary>
    /// This class represents a <see cref="Layer"/> that contains one dimensional data on the surface of the three dimensional solid like bathymetry
    /// </summary>
    public class EE_Layer3D : EFDC_Layer
    {
        #region Class Properties

        /// <summary>Get a 3 dimensional grid object that contains bounding lines of the The water volume</summary>
        protected Grid m_grid;

        /// <summary>
        /// Smallest and largest non-NaN value from the last SetData, used as colour ramp limits;
        /// with no valid value they stay at float.MaxValue and float.MinValue.
        /// </summary>
        protected float m_zmin;
        protected float m_zmax;

        /// <summary>
        /// Fill modes that Draw3D uses for front and back faces, unless the object is in wire-frame
        /// mode.
        /// </summary>
        public PolygonMode FrontMode 
        {
            get { return m_obj.FrontMode; }
            set { m_obj.FrontMode = value; }
        }
        public PolygonMode BackMode 
        {
            get { return m_obj.BackMode; }
            set { m_obj.BackMode = value; }
        }

        /// <summary>
        /// m_data holds one value per cell in grid cell order. m_map turns a zero-based corner
        /// column and row into a grid vertex id; entries below zero mean there is no vertex.
        /// </summary>
        protected Object3D m_obj;
        protected float[] m_data;
        protected int[,] m_map;

        #endregion

        #region Class Constructor / Definition
        /// <summary>
        /// The grid comes from the model; name and display units come from the parameter when one
        /// is given.
        /// </summary>
        public EE_Layer3D(View3D viewer, int id, Model model, EVRALIX.EFDC.Parameter.Parameter par, View3DType type3D, bool isView3D)
            : base(id, model)
        {
            m_viewer = viewer;
            Type3D = type3D;
            m_grid = model.Grid;
            m_par = par;
            m_group = par.Group;
            if (m_par != null)
            {
                this.Name = m_par.Name;
                m_units = m_par.DisplayUnits;
            }

            m_obj = new Object3D(id);
            m_isView3D = isView3D;
        }

        #endregion

        /// <summary>
        /// m_data must hold at least LC entries, because the scan reads indexes 0 to LC-1. Example:
        /// values {2, NaN, 5} give limits 2 to 5. A given ramp replaces the current one, and a null
        /// one keeps it. A default ramp is made if none exists, so later drawing can use
        /// m_colorramp without a check.
        /// </summary>
        public virtual void SetData(float[] level1, float[] data, ColorRamp clrmp)
        {
            m_data = data;
            m_zmin = float.MaxValue;
            m_zmax = float.MinValue;

            for (int c = 0; c < m_grid.LC; c++)
                if (!float.IsNaN(m_data[c]))
                { 
                    if (m_zmin > m_data[c]) m_zmin = m_data[c];
                    if (m_zmax < m_data[c]) m_zmax = m_data[c];
                }

            if (clrmp != null) m_colorramp = clrmp;
            m_colorramp = m_colorramp ?? new ColorRamp();
            m_colorramp.SetLimits(m_zmin, m_zmax);

            Update3D(m_viewer, Time, TimeIdx, null, null);
        }

        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
        {
            m_viewer = viewer;
            // Without a grid, or with fewer values than cells, nothing is rebuilt and the previous
            // geometry stays.
            if (m_grid == null || m_data == null || m_data.Length < m_grid.LC) return;

            UpdateTransformations(viewer);

            // The vertex map is built from the water depth and bottom elevation at this time. Once
            // it exists, later calls reuse it instead of rebuilding it for a new time.
            if (m_grid.VertexCount == 0 || m_grid.VertexMap == null)
            {
                var depths = m_model.Results.GetWaterDepth(time, timeIdx, null, false, false);
                var bottoms = m_model.Results.GetBottomElevation(time, timeIdx, null, false);
                m_grid.BuildVertexMap(time, depths, bottoms, true);
            }

            if (m_grid.VertexIndex == null)
                m_grid.BuildVertexIndex();
            m_map = m_grid.VertexMap;

            // Shade types go to FlatShading, with one colour per cell; every other type goes to
            // InterpolateCorners, where colour blends across cells.
            if (Type3D == View3DType.SurfaceShade || Type3D == View3DType.BottomShade)
                FlatShading(viewer, time, timeIdx, data);
            else
                InterpolateCorners(viewer, time, timeIdx, data);
        }

        /// <summary>
        /// A vertex is shared by up to four cells, so its value is the mean of the cells that touch
        /// it: a corner between cells holding 2 and 4 gets 3.
        /// </summary>
        public void InterpolateCorners(Viewer viewer, double time, int timeIdx, object data = null)
        {
            var elevs = m_grid.VertexBed;
            int[] count = new int[m_grid.VertexCount];
            float[] values = new float[m_grid.VertexCount];
            int A, B, C, D, E, ABCD;
            System.Array.Clear(count, 0, m_grid.VertexCount);
            System.Array.Clear(values, 0, m_grid.VertexCount);

            for (int i = 0; i < m_grid.LC; i++)
            {
                var cell = m_grid.Cells[i];
                // Cell columns and rows are one-based. A and B give the cell's lower-left corner
                // in the zero-based map, and the corners are (A,B), (A,B+1), (A+1,B+1) and
                // (A+1,B).
                A = cell.Col - 1;
                B = cell.Row - 1;
                C = m_map[A, B];
                D = m_map[A, B + 1];
                E = m_map[A + 1, B + 1];
                ABCD = m_map[A + 1, B];
                int[] ind = new int[] { C, D, E, ABCD };
                foreach(int i1 in ind)
                {
                    if (i1 < 0)
                        continue;
                    values[i1] = values[i1] + m_data[i];
                    count[i1]++;
                }
            }
            ClearVBO();
            var minvel = float.MaxValue;
            var maxvel = float.MinValue;
            var vertices = new Vector3[m_grid.VertexCount];
            for (int v = 0; v < m_grid.VertexCount; v++)
            {
                // A vertex that no cell touches keeps a zero position.
                if (count[v] <= 0)
                    continue;
                values[v] = values[v] / count[v];

                float z = values[v];

                if (minvel > values[v])
                    minvel = values[v];
                if (maxvel < values[v])
                    maxvel = values[v];

                // Gradient views lift the vertex to the water surface or the bed. A type not
                // listed keeps the averaged value itself as height.
                switch (Type3D)
                {
                    case (View3DType.SurfaceShade):
                    case (View3DType.SurfaceGradient):
                        {
                            z = m_grid.VertexWSEL[v].Z;
                            break;
                        }
                    case (View3DType.BottomShade):
                    case (View3DType.BottomGradient):
                        {
                            z = m_grid.VertexBed[v].Z;
                            break;
                        }
                }
                // X and Y always come from the bed vertex. Forward maps model coordinates into the
                // viewer's frame.
                var pnt = new Vector3(elevs[v].X, elevs[v].Y, z);
                vertices[v] = m_viewer.Forward(pnt, _toViewer);
            }

            // Buffer slots: 0 holds the index count, 1 vertices, 2 elements, 3 normals and 5
            // colours. Uploads happen only on GL version 1500 or later, while the arrays on m_obj
            // are always set.
            if (viewer.VersionGL >= 1500)
                m_vbo[1] = Object3D.SetArrayBuffer<Vector3>(vertices, Vector3.SizeInBytes, "Vertex array is not loaded correctly");

            m_obj.Vertices = vertices;
            if (m_colorramp != null)
            {
                var colors = new Vector4[m_grid.VertexCount];
                for (int c = 0; c < m_grid.VertexCount; c++)
                {
                    colors[c] = m_colorramp.GetColor(values[c], false);
                }
                if (viewer.VersionGL >= 1500)
                {
                    m_vbo[5] = Object3D.SetArrayBuffer<Vector4>(colors, Vector4.SizeInBytes, "Color array is not loaded correctly");
                }

                m_obj.Colors = colors;
            }
            if (m_usenormals)
            {
                Vector3[] normals = new Vector3[m_grid.VertexCount];
                System.Array.Clear(normals, 0, m_grid.VertexCount);

                // VertexIndex is read as two triangles per cell, three indices each, so it needs
                // 6*LC entries. Face normals are summed per vertex and then normalised, so larger
                // faces weigh more.
                for (int i = 0; i < m_grid.LC; i++)
                    for (int j = 0; j < 2; j++)
                    {
                        A = m_grid.VertexIndex[3 * (2 * i + j)];
                        B = m_grid.VertexIndex[3 * (2 * i + j) + 1];
                        C = m_grid.VertexIndex[3 * (2 * i + j) + 2];
                        var n = Vector3.Cross(vertices[C] - vertices[A], vertices[A] - vertices[B]);
                        normals[A] += n;
                        normals[B] += n;
                        normals[C] += n;
                    }
                for (int i = 0; i < m_grid.VertexCount; i++)
                    normals[i].Normalize();

                if (viewer.VersionGL >= 1500)
                    m_vbo[3] = Object3D.SetArrayBuffer<Vector3>(normals, Vector3.SizeInBytes, "Normal array is not loaded correctly");

                m_obj.Normals = normals;
            }

            // The element buffer is created only while slot 2 is zero; a nonzero handle there is
            // kept.
            if (m_vbo[2] == 0 && viewer.VersionGL >= 1500)
                m_vbo[2] = Object3D.SetElementArrayBuffer(m_grid.VertexIndex, "Element array is not loaded correctly");

            m_vbo[0] = m_grid.VertexIndex.Length;
            m_obj.Indices = m_grid.VertexIndex;


            m_obj.VBO = m_vbo;
        }

        /// <summary>
        /// Each non-NaN cell gets four vertices of its own in the cell's colour, so colours do not
        /// blend across edges; NaN cells are left out. It relies on SetData having set m_colorramp.
        /// </summary>
        public void FlatShading(Viewer viewer, double time, int timeIdx, object data = null)
        {
            int A, B, C, D, E, ABCD;
            var bp = (Type3D == View3DType.BottomShade || Type3D == View3DType.BottomGradient) ? m_grid.VertexBed : m_grid.VertexWSEL;
            var verts = new List<Vector3>();
            var vcolors = new List<Vector4>();
            var indices = new List<int>();
            int[] idx = new int[4];
            int k = 0;
            for (int i = 0; i < m_grid.LC; i++)
            {
                if (float.IsNaN(m_data[i]))
                    continue;
                var color = m_colorramp.GetColor(m_data[i], false);

                var c = m_grid.Cells[i];

                A = c.Col - 1;
                B = c.Row - 1;
                C = m_map[A, B];
                D = m_map[A, B + 1];
                E = m_map[A + 1, B + 1];
                ABCD = m_map[A + 1, B];
                int[] index = new int[] { C, D, E, ABCD };
                for (int j = 0; j < 4; j++)
                {
                    idx[j] = k++;
                    verts.Add(m_viewer.Forward(bp[index[j]], _toViewer));
                    vcolors.Add(color);
                }

                // Splits the quad along the diagonal whose ends differ less in height. Example: C
                // at 0, E at 4, D at 1 and ABCD at 2 give 4 > 1, so both triangles share edge
                // D–ABCD (idx[1]–idx[3]). Otherwise they share C–E (idx[0]–idx[2]).
                if (Math.Abs(bp[E].Z - bp[C].Z) > Math.Abs(bp[ABCD].Z - bp[D].Z))
                {
                    indices.AddRange(new int[] { idx[3], idx[2], idx[1] });
                    indices.AddRange(new int[] { idx[1], idx[0], idx[3] });
                }
                else
                {
                    indices.AddRange(new int[] { idx[2], idx[1], idx[0] });
                    indices.AddRange(new int[] { idx[0], idx[3], idx[2] });
                }
            }
            ClearVBO();
            m_obj.Vertices = verts.ToArray();
            if (viewer.VersionGL >= 1500)
            {
                m_vbo[1] = Object3D.SetArrayBuffer<Vector3>(m_obj.Vertices, Vector3.SizeInBytes, "Vertex array is not loaded correctly");
            }
            m_obj.Colors = vcolors.ToArray();
            if (viewer.VersionGL >= 1500)
            {
                m_vbo[5] = Object3D.SetArrayBuffer<Vector4>(m_obj.Colors, Vector4.SizeInBytes, "Color array is not loaded correctly");
            }

            m_obj.Indices = indices.ToArray();
            

            if (m_vbo[2] == 0 && viewer.VersionGL >= 1500)
                m_vbo[2] = Object3D.SetElementArrayBuffer(m_obj.Indices, "Element array is not loaded correctly");

            m_vbo[0] = indices.Count;
            m_obj.VBO = m_vbo;
        }

        #region Overides and Methods
        /// <summary>
        /// Hidden layers draw nothing, and wire frame overrides both face modes. Blending,
        /// smoothing and multisampling are on only for this draw, and both faces are set back to
        /// Fill afterwards.
        /// </summary>
        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            if (!m_visible) return;
            UpdateTransformations(viewer);

            if (m_obj.WireFrame)
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            else
            {
                GL.PolygonMode(MaterialFace.Front, m_obj.FrontMode);
                GL.PolygonMode(MaterialFace.Back, m_obj.BackMode);
            }

            if (EVRALIX.Common.OpenGL.Light.LightOn && m_material != null && m_material.UseMaterial)
                m_material.Setup();

            GL.Enable(EnableCap.Blend);
            GL.Enable(EnableCap.LineSmooth);
            GL.Enable(EnableCap.Multisample);
            m_obj.Draw(viewer, _toViewer, selectionMode);
            GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
            GL.Disable(EnableCap.Blend);
            GL.Disable(EnableCap.LineSmooth);
            GL.Disable(EnableCap.Multisample);
        }
        /// <summary>
        /// Tests the triangles C-D-E and C-ABCD-E of each cell, using grid vertex ids to index
        /// m_obj.Vertices. Returns the first cell hit in grid order, not the nearest; returns null
        /// when nothing is hit or no map or vertices exist.
        /// </summary>
        public override object GetObjectAt(Viewer viewer, Ray3D r_m, float tolerance)
        {
            if (m_grid != null)
            {
                m_map = m_map ?? m_grid.VertexMap;
                int A, B, C, D, E, ABCD;
                var verts = m_obj.Vertices;
                if (m_map == null || verts == null) return null;

                foreach (var cell in m_grid.Cells)
                {
                    A = cell.Col - 1;
                    B = cell.Row - 1;
                    C = m_map[A, B];
                    D = m_map[A, B + 1];
                    E = m_map[A + 1, B + 1];
                    ABCD = m_map[A + 1, B];
                    if (r_m.IntersectTriangle(verts[C], verts[D], verts[E], float.PositiveInfinity))
                        return cell;
                    if (r_m.IntersectTriangle(verts[C], verts[ABCD], verts[E], float.PositiveInfinity))
                        return cell;
                }
            }
            return null;
        }


        /// <summary>
        /// A missing file is ignored and leaves the object unchanged.
        /// </summary>
        public void LoadFromFile(string fileName, View3D viewer)
        {
            if (!File.Exists(fileName))
                return;

            m_obj.LoadFromFile(fileName, viewer, _toViewer);
        }
        #endregion
    }
    #endregion

}
