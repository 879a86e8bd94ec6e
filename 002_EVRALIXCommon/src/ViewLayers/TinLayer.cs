/*
 * Displays a triangulated surface held in a TriangleMesh. The layer builds or loads the mesh and
 * copies its counts, points, edges and triangle indices into its own fields through GetFromMesh.
 * It then sets the colour ramp to the mesh's Z range, and Update3D fills and uploads the vertex,
 * colour and normal arrays. Draw recomputes only vertex positions each frame, applying Z factor
 * and datum, then renders triangles and optional edge lines. Settings and mesh persist through
 * BSON and binary streams, and the mesh can also be exported as text or trimmed of long edges.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Globalization;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using OpenTK.Graphics.OpenGL;
using Mesh = OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

using EVRALIX.Common.Graphics;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;


namespace EVRALIX.Common.ViewLayers
{
    public class TinLayer : Layer
    {
        #region Properties
        protected float m_datum;
        /// <summary>
        /// Vertical exaggeration applied as factor * Z + datum when placing vertices; for example Z
        /// = 5 with factor 2 and datum 10 is drawn at 20. Colours still use the raw Z.
        /// </summary>
        protected float m_zfactor = 1.0f;

        /// <summary>
        /// Stays null until BuildTIN creates it, and every method forwarding to it depends on that;
        /// the fields below are cached from it by GetFromMesh.
        /// </summary>
        protected TriangleMesh m_mesh;
        protected int m_npoints, m_ntriangles, m_nedges;
        protected List<Point3D> m_points;
        /// <summary>
        /// Holds two vertex indices per edge, m_nedges edges in all.
        /// </summary>
        protected int[] m_edges;

        public float Factor
        {
            get { return m_zfactor ; }
            set { m_zfactor = value ;}
        }

        public float Datum
        {
            get { return m_datum; }
            set { m_datum = value; }
        }

        #endregion

        #region Constructor

        public TinLayer(Viewer viewer, bool isView3D = false)
        {
            m_viewer = viewer;
            m_type = LayerType.TIN;
            m_isView3D = isView3D;
            m_showline = false;
            m_shading = ShadingStyle.NodeGradient;
            InitContexMenu();
        }
        #endregion

        #region Method
        /// <summary>
        /// Reprojects only when update is true and a previous system exists: the mesh converts
        /// itself, and each cached point is converted with an old-to-new transformation. Otherwise
        /// the base class just records the new system without touching coordinates.
        /// </summary>
        public override void SetCoordSys(CoordinateSystem coordSys, bool update = false)
        {
            if (coordSys == _coordSys) return;
            if(_coordSys != null && update)
            {
                // A failure while reprojecting is reported and the layer keeps its old system. A
                // failure partway through can leave the mesh and the point list in different
                // systems.
                try
                {
                    ICoordinateTransformation trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    m_mesh.ChangeCoordSys(coordSys);
                    if(m_points != null)
                    {
                        foreach (Point3D p in m_points) p.ConvertCoordSys(trans);
                    }

                }
                catch(Exception ex) { ErrorHelpers.Instance.GenericErrorHandler(ex); return; }
            }
            base.SetCoordSys(coordSys, update);
        }

        /// <summary>
        /// Always replaces the mesh. Colour limits are set before Update3D, so vertex colours from
        /// that pass use the new ramp limits.
        /// </summary>
        public void BuildTIN(object data = null, double tol = 1.0e-6)
        {
            m_mesh = new TriangleMesh();
            m_mesh.CoordSys = _coordSys;
            m_mesh.BuildMesh(data, tol);
            GetFromMesh();
            m_colorramp.SetLimits((float)m_bounds.Min.Z, (float)m_bounds.Max.Z);
            Update3D(m_viewer);
        }

        /// <summary>
        /// Called after every build, load or edge removal; Draw and Update3D loop over m_npoints
        /// and m_ntriangles, so counts must agree with the arrays fetched here.
        /// </summary>
        private void GetFromMesh()
        {
            m_bounds.Assign(m_mesh.Bounds);
            m_npoints = m_mesh.NumVertices;
            m_ntriangles = m_mesh.NumTri;
            m_nedges = m_mesh.NumEdges;
            m_points = m_mesh.Points;
            m_edges = m_mesh.Edges;
            m_indices = m_mesh.Triangles;
        }

        /// <summary>
        /// Refreshes cached mesh data only; vertex, colour and normal arrays are not rebuilt, so
        /// RemoveLongTrianglesClick follows this with Update3D and ReDraw.
        /// </summary>
        public void RemoveEdges(double maxLength)
        {
            m_mesh.RemoveEdges(maxLength);
            GetFromMesh();
        }


        public OverlayLayer BuildOutline()
        {
            return m_mesh.BuildOutline();
        }

        /// <summary>
        /// Repositions every vertex each frame so factor, datum or viewer changes show without
        /// rebuilding colours or normals. m_vertices must already hold m_npoints entries, which
        /// Update3D allocates. Push and pop restore the client vertex-array state that the drawing
        /// helpers change.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            bool selectionMode = false;
            if (!m_visible) return;
            UpdateTransformations(viewer);

            bool texturing;
            texturing = m_texId > 0 && m_texcoords != null && m_texcoords.Length > 0;

            GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);
            for (int i = 0; i < m_npoints; i++)
            {
                Point3D p = m_points[i];
                m_vertices[i] = viewer.Forward(p.X, p.Y, (float)(m_zfactor * p.Z + m_datum), _toViewer);
            }
            UpdateVBO();
            DrawTIN(viewer, texturing, selectionMode);
            if (m_showline)
            {
                DrawMesh(viewer);
            }
            GL.PopClientAttrib();
        }

        /// <summary>
        /// Wireframe draws both faces as lines; otherwise each face side uses its own polygon mode.
        /// The path follows viewer.VersionGL: 1500 or more uses the VBO, 1100 to 1499 vertex
        /// arrays, lower values immediate mode, so 1200 takes the vertex-array path. Texture state
        /// is cleared afterwards so later drawing is untextured.
        /// </summary>
        private void DrawTIN(Viewer viewer, bool texturing, bool selectionMode = false)
        {
            if (texturing)
            {
                GL.Enable(EnableCap.Texture2D);
                GL.BindTexture(TextureTarget.Texture2D, m_texId);
            }
            if (m_wireframe)
            {
                GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
            }
            else
            {
                GL.PolygonMode(MaterialFace.Front, m_frontmode);
                GL.PolygonMode(MaterialFace.Back, m_backmode);
            }
            if (viewer.VersionGL >= 1500)
            {
                DrawVBO(viewer, PrimitiveType.Triangles, texturing, selectionMode);
            }
            else if (viewer.VersionGL >= 1100)
            {
                DrawVertexArrays(viewer, PrimitiveType.Triangles, texturing, selectionMode);
            }
            else
            {
                DrawImmediate(viewer, PrimitiveType.Triangles, texturing, selectionMode);
            }
            if (texturing)
            {
                GL.BindTexture(TextureTarget.Texture2D, 0);
                GL.Disable(EnableCap.Texture2D);
            }
        }

        /// <summary>
        /// Sends 2 * m_nedges indices from client-side arrays, e.g. 3 edges send 6, in the line
        /// colour; nothing is drawn without edges.
        /// </summary>
        private void DrawMesh(Viewer viewer)
        {
            if (m_nedges > 0 && m_edges != null)
            {
                GL.Color3(m_line.Color);
                GL.EnableClientState(ArrayCap.VertexArray);
                GL.VertexPointer(3, VertexPointerType.Float, 0, m_vertices);
                GL.DrawElements(PrimitiveType.Lines, 2 * m_nedges, DrawElementsType.UnsignedInt, m_edges);
                GL.DisableClientState(ArrayCap.VertexArray);
            }
        }

        /// <summary>
        /// Rebuilds all per-vertex arrays: positions with factor and datum, colours from the ramp
        /// at raw Z so they match the limits taken from mesh bounds, and normals. The VBO is
        /// uploaded only after all three arrays are complete.
        /// </summary>
        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
        {
            m_viewer = viewer;
            UpdateTransformations(viewer);

            m_vertices = new Mesh.Vector3[m_npoints];
            m_colors = new Mesh.Vector4[m_npoints];
            m_normals = new Mesh.Vector3[m_npoints];

            for (int i = 0; i < m_npoints; i++)
            {
                Point3D p = m_points[i];
                Mesh.Vector3 v = viewer.Forward(p.X, p.Y, (float)(m_zfactor * p.Z + m_datum), _toViewer);
                Color color = m_colorramp.Interpolate((float)p.Z, false);
                m_vertices[i] = v;
                m_colors[i] = Color2Vector4(color);
                m_normals[i] = new Mesh.Vector3();
            }

            // Each vertex normal is the sum of NormalVector over every triangle using it, computed
            // on unscaled points, then normalized below. Triangle i reads indices 3i to 3i+2, so
            // triangle 2 reads entries 6, 7 and 8.
            for (int i = 0; i < m_ntriangles; i++)
            {
                int ib = m_indices[3 * i];
                int im = m_indices[3 * i + 1];
                int ie = m_indices[3 * i + 2];
                Mesh.Vector3 v = Geometry.Geometry.NormalVector(m_points[ib], m_points[im], m_points[ie]);
                m_normals[ib] += v;
                m_normals[im] += v;
                m_normals[ie] += v;
            }

            for(int i = 0; i < m_npoints; i++)
            {
                m_normals[i].Normalize();
            }

            UpdateVBO();
        }

        public int GetTriangle(double x, double y)
        {
            return m_mesh.GetTriangle(x, y);
        }

        public float Interpolate(double x, double y)
        {
            return m_mesh.Interpolate(x, y);
        }

        public Polyline3D GetProfile(Polyline3D line, CoordinateSystem coordSys)
        {
            return m_mesh.GetProfile(line, coordSys);
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// InitContexMenu
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            // Clearing first keeps repeated calls from duplicating items; a "-" text entry becomes
            // a separator.
            m_menu.Items.Clear();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, new EventHandler(ChangePropertiesClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, new EventHandler(ViewExtentClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Remove Long Triangles...", null, new EventHandler(RemoveLongTrianglesClick)));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Save To File...", null, new EventHandler(ExportToFileClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Export Boundary...", null, new EventHandler(ExportBoundaryClick)));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, new EventHandler(RemoveLayerClick)));

            return m_menu;
        }

        /// <summary>
        /// Accepts only a positive number parsed with the current culture; cancel, bad text or zero
        /// leave the mesh unchanged. On success edges are removed, GPU arrays rebuilt, the view
        /// redrawn and property listeners notified, in that order.
        /// </summary>
        private void RemoveLongTrianglesClick(object sender, EventArgs e)
        {
            double value = 0;
            string str = string.Format("{0}", value);
            SystemHelpers.InputBoxResult result = SystemHelpers.InputBox.Show("Enter Maximum Distance (m): ", "Specify Maximum Distance", str);

            if(result.ReturnCode == DialogResult.OK && double.TryParse(result.Text.Trim(), out value) && value > 0)
            {
                RemoveEdges(value);
                Update3D(m_viewer);
                ReDraw();
                OnPropertiesChanged(sender, e);
            }
        }

        /// <summary>
        /// Exports nothing when the outline is null or empty; otherwise it is given this layer's
        /// system with update false before its own export runs.
        /// </summary>
        private void ExportBoundaryClick(object sender, EventArgs e)
        {
            OverlayLayer line = BuildOutline();
            if (line == null || line.Count == 0) return;
            line.SetCoordSys(_coordSys, false);
            line.ExportDataClick(sender, e);

        }

        private void ExportToFileClick(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "TIN Files (*.tin)|*.tin";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                WriteToFile(saveFileDialog.FileName, CoordSys);
            }

        }

        /// <summary>
        /// Writes JSON-like text. Each vertex and element is prefixed by its own index. Numbers use
        /// the invariant culture, so the decimal separator never clashes with the field separators.
        /// </summary>
        public override void WriteToFile(String fileName, CoordinateSystem coordSys)
        {
            if (m_points == null || m_indices == null) return;

            using (StreamWriter writer = new StreamWriter(fileName))
            {
                writer.WriteLine("{");
                writer.WriteLine("\"number_of_vertices\":{0},", m_points.Count);
                writer.WriteLine("\"number_of_elements\":{0},", m_ntriangles);
                writer.WriteLine("\"vertices\":[");
                for (int i = 0; i < m_points.Count; i++)
                {
                    Point3D p = m_points[i];
                    // Every entry after the first starts with a comma, so vertex 0 at (1.5, 2, 3)
                    // is written as [0,1.5,2,3].
                    if (i > 0) writer.Write(",");
                    writer.Write(string.Format(CultureInfo.InvariantCulture, "[{0},{1},{2},{3}", i, p.X, p.Y, p.Z));
                    writer.WriteLine("]");
                }
                writer.WriteLine("],");
                writer.WriteLine("\"elements\":[");
                for (int i = 0; i < m_ntriangles; i++)
                {
                    if (i > 0) writer.Write(",");
                    writer.Write("[{0}", i);
                    for (int j = 0; j < 3; j++)
                    {
                        writer.Write(",{0}", m_indices[3 * i + j]);
                    }
                    writer.WriteLine("]");
                }
                writer.WriteLine("]");
                writer.WriteLine("}");
            }

        }

        /// <summary>
        /// Settings are written before the mesh, and ReadData reads them in the same order. Any
        /// change to this layout has to keep both sides in step.
        /// </summary>
        public override void WriteData(IBsonWriter writer)
        {
            writer.WriteDouble("zFactor", m_zfactor);
            writer.WriteDouble("datum", m_datum);
            m_mesh.WriteData(writer);
        }

        /// <summary>
        /// Reads settings in WriteData's order, narrowing the stored doubles to float, then
        /// rebuilds cached data, ramp limits and GPU arrays as BuildTIN does.
        /// </summary>
        public override void ReadData(IBsonReader reader)
        {
            m_zfactor = (float)reader.ReadDouble("zFactor");
            m_datum = (float)reader.ReadDouble("datum");
            m_mesh.ReadData(reader);
            GetFromMesh();
            m_colorramp.SetLimits((float)m_bounds.Min.Z, (float)m_bounds.Max.Z);
            Update3D(m_viewer);
        }

        /// <summary>
        /// The mesh comes first and settings follow only when saveSetting is true, so LoadData must
        /// receive the same flag to stay in step. A null file name becomes an empty string because
        /// BinaryWriter cannot write a null string.
        /// </summary>
        public override void SaveData(BinaryWriter writer, bool saveSetting)
        {
            m_mesh.SaveData(writer);

            if (saveSetting)
            {
                writer.Write(String.IsNullOrEmpty(FileName) ? "" : FileName);
                writer.Write(m_zfactor);
                writer.Write(m_datum);
                writer.Write(Name);
            }
        }

        /// <summary>
        /// Factor and datum are read as singles, matching the floats SaveData writes; cached data,
        /// ramp limits and GPU arrays are rebuilt afterwards.
        /// </summary>
        public override void LoadData(BinaryReader reader, bool loadSetting)
        {
            m_mesh.LoadData(reader);

            if (loadSetting)
            {
                FileName = reader.ReadString();
                m_zfactor = reader.ReadSingle();
                m_datum = reader.ReadSingle();
                Name = reader.ReadString();
            }

            GetFromMesh();
            m_colorramp.SetLimits((float)m_bounds.Min.Z, (float)m_bounds.Max.Z);
            Update3D(m_viewer);
        }
        #endregion

    }

}
