using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using MongoDB.Bson.IO;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.ViewLayers
{
	/// <summary>
	/// Header of a layer record in a project or undo file: record size (header included), action,
	/// time, layer type and the layer's GUID. The layer manager's record has an empty GUID.
	/// </summary>
	public class RecordHeader
	{
		public long Size;
		public int ActionType;
		public DateTime Time;
		public int LayerType;
		public Guid GUID;
		/// <summary>Name, visibility and selectability, which a project record (Layer.Write) also carries.</summary>
		public string Name;
		public bool Visible = true;
		public bool Selectable = true;
	}

	/// <summary>
	/// Base of the map layers: name, visibility and flags, bounds and coordinate system, context
	/// menu, display lists, selection and editing hooks, and the settings and data the views save.
	/// The derived layers draw themselves and override what they support.
	/// </summary>
	public class Layer
	{
		#region Fields
		protected string m_name = "";
		protected string m_layerType = "Layer";
		protected LayerType m_type = LayerType.Undefined;
		protected LayerType[] m_formats = new LayerType[0];
		protected bool m_visible = true;
		protected bool m_isView3D = false;
		protected bool m_labeled = false;
		protected bool m_legend = true;
		protected bool m_savelabel = false;
		protected bool m_smooth = false;
		protected float m_size = 1.0f;
		protected bool m_showmarker = false;
		protected bool m_showline = true;
		protected bool m_active = true, m_selected = false;   // written to the layer files (BoundaryLayer)
		protected string m_label_format = "F2";
		/// <summary>Set when the layer has new content to draw (tiles arrived); cleared once drawn.</summary>
		protected bool _invalid = false;
		protected Pen m_line = new Pen(Color.Black);
		protected ColorRamp m_colorramp = new ColorRamp();
		protected EVRALIX.Common.Graphics.Controls.ColorBar m_colorbar;
		protected int _utmZone;
		protected ShadingStyle m_shading = ShadingStyle.Color;
		protected Viewer m_viewer;
		protected LayerManager m_manager;
		protected List<object> m_objects = new List<object>();
		protected LabelList m_label_list = new LabelList();
		protected Bounds m_bounds = new Bounds();
		protected string m_fileName = "";
		// Made with the layer: the layers' InitContexMenu overrides clear and fill it.
		protected ContextMenuStrip m_menu = new ContextMenuStrip();
		protected int m_gl_id = -1;
		protected int m_gl_label = -1;

		// 3D mesh of the layers drawn as surfaces (DEM, TIN, model layers): vertex, colour, normal,
		// index and texture coordinate arrays, and their buffers m_vbo: [0] index count,
		// [1] vertices, [2] indices, [3] normals, [4] texture coordinates, [5] colours.
		protected Vector3[] m_vertices;
		protected Vector4[] m_colors;
		protected Vector3[] m_normals;
		protected int[] m_indices;
		protected Vector2[] m_texcoords;
		protected int m_texId = 0;
		protected int[] m_vbo = new int[6];
		protected bool m_wireframe = false;
		protected PolygonMode m_frontmode = PolygonMode.Fill;
		protected PolygonMode m_backmode = PolygonMode.Fill;

		protected CoordinateSystem _coordSys;
		protected string _coordSysInfo = "";
		protected bool _spatialRef = false;
		/// <summary>
		/// Layer to viewer coordinates and back, set by UpdateTransformations; null when both use
		/// the same system.
		/// </summary>
		protected ICoordinateTransformation _toViewer;
		protected ICoordinateTransformation _fromViewer;
		#endregion

		#region Events
		/// <summary>Raised with the layer's bounds in viewer coordinates as sender.</summary>
		public event EventHandler<EventArgs> OnViewExtent;
		/// <summary>Raised with the bounds the view should pan to as sender.</summary>
		public event EventHandler OnViewMoving;
		public event EventHandler OnModifyData;
		public event EventHandler OnToggleVisibility;
		public event EventHandler PropertiesChanged;
		/// <summary>Raised, with the layer as sender, when its Remove menu item has taken it out of its manager.</summary>
		public event EventHandler<EventArgs> LayerRemoved;
		/// <summary>Raised when the layer needs the view to repaint.</summary>
		public EventHandler Invalidated;
		#endregion

		#region Construction
		public Layer()
		{
			GUID = Guid.NewGuid();
		}

		public Layer(int id) : this()
		{
			ID = id;
		}

		public Layer(Viewer viewer, bool isView3D = false) : this()
		{
			m_viewer = viewer;
			m_isView3D = isView3D;
		}
		#endregion

		#region Properties
		public int ID { get; set; }
		public Guid GUID { get; set; }

		public virtual string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public LayerType Type
		{
			get { return m_type; }
			set { m_type = value; }
		}

		public LayerType[] Formats { get { return m_formats; } }

		public virtual bool IsVisible
		{
			get { return m_visible; }
			set
			{
				if (m_visible == value) return;
				m_visible = value;
				OnToggleVisibility?.Invoke(this, EventArgs.Empty);
			}
		}

		public bool IsView3D
		{
			get { return m_isView3D; }
			set { m_isView3D = value; }
		}

		public bool IsLabeled
		{
			get { return m_labeled; }
			set { m_labeled = value; }
		}

		public bool IsLegendOn
		{
			get { return m_legend; }
			set { m_legend = value; }
		}

		public bool IsSmooth
		{
			get { return m_smooth; }
			set { m_smooth = value; }
		}

		public bool IsSelectable { get; set; } = true;
		public bool IsEditable { get { return m_editable; } set { if (m_editable == value) return; m_editable = value; OnEditableChanged?.Invoke(this, EventArgs.Empty); } }
		private bool m_editable = false;
		/// <summary>Raised when IsEditable changes (the grid layer shows its cell-map editing item by it).</summary>
		public event EventHandler OnEditableChanged;
		public bool IsModified { get; set; } = false;
		/// <summary>Set once the layer has drawn; cleared by ReDraw.</summary>
		public bool IsReDrawn { get; set; } = false;

		/// <summary>Current model time and its index, as the view last set them.</summary>
		public double Time { get; set; }
		public int TimeIdx { get; set; }

		/// <summary>Whether the layer takes the view's time when the view steps through time.</summary>
		public virtual bool FollowsViewTime { get { return false; } }

		/// <summary>Takes the view's time: Time becomes the days from BaseDate.</summary>
		public virtual void SetTime(DateTime time) { Time = time.Subtract(BaseDate).TotalDays; }

		/// <summary>The date the layer's times count days from (Time 1.5 is 36 hours after it).</summary>
		public DateTime BaseDate { get; set; }

		public Graphics.Controls.ColorBar ColorBar
		{
			get { return m_colorbar; }
			set { m_colorbar = value; }
		}

		public virtual Viewer Viewer
		{
			get { return m_viewer; }
			set { m_viewer = value; }
		}

		public LayerManager Manager
		{
			get { return m_manager; }
			set { m_manager = value; }
		}

		public List<object> Objects { get { return m_objects; } set { m_objects = value; } }

		public LabelList Labels
		{
			get { return m_label_list; }
			set { m_label_list = value; }
		}

		public virtual Bounds Bounds
		{
			get { return m_bounds; }
			set { m_bounds = value; }
		}

		public string FileName
		{
			get { return m_fileName; }
			set { m_fileName = value; }
		}

		public virtual CoordinateSystem CoordSys
		{
			get { return _coordSys; }
			set { _coordSys = value; }
		}

		public string CoordSysInfo
		{
			get { return _coordSysInfo; }
			set { _coordSysInfo = value; }
		}

		/// <summary>True when the layer's coordinates are known to be spatially referenced.</summary>
		public bool IsSpatialRef
		{
			get { return _spatialRef; }
			set { _spatialRef = value; }
		}

		/// <summary>UTM zone of the layer's data (negative south); 0 when it has none.</summary>
		public int UtmZone { get { return _utmZone; } set { _utmZone = value; } }

		/// <summary>Whether the layer draws its lines (a grid its grid lines).</summary>
		public bool IsLineVisible { get { return m_showline; } set { m_showline = value; } }

		/// <summary>The layer's point/marker size (m_size).</summary>
		public float Size { get { return m_size; } set { m_size = value; } }

		/// <summary>What shows the layer in a layer list (a TreeNode), if anything does.</summary>
		public object Parent { get; set; }

		/// <summary>Sets the limits of the layer's colour ramp (when it has one).</summary>
		public virtual void SetColorRamp(double zmin, double zmax)
		{
			m_colorramp?.SetLimits(zmin, zmax);
		}

		public ShadingStyle ShadingStyle { get { return m_shading; } set { m_shading = value; } }

		public ColorRamp ColorRamp
		{
			get { return m_colorramp; }
			set { m_colorramp = value; }
		}

		/// <summary>Symbol drawn at the layer's points.</summary>
		public SymbolObject Symbol { get; set; } = new SymbolObject();

		/// <summary>Number format of the layer's labels.</summary>
		public string LabelFormat
		{
			get { return m_label_format; }
			set { m_label_format = value; }
		}

		public Pen LineStyle
		{
			get { return m_line; }
			set { m_line = value; }
		}

		public ContextMenuStrip Menu
		{
			get { return m_menu != null && m_menu.Items.Count > 0 ? m_menu : InitContexMenu(); }
		}

		/// <summary>Band of the layer list the layer is kept in.</summary>
		public virtual ZBand ZBand { get { return ZBand.MapLayer; } }

		/// <summary>3D pass the layer draws in.</summary>
		public virtual ScenePass ScenePass { get { return ScenePass.Opaque; } }
		#endregion

		#region Naming
		/// <summary>Name of the form "Overlay 3" from the layer kind and ID.</summary>
		protected void SetDefaultName()
		{
			m_name = string.Format("{0} {1}", m_layerType, ID);
		}

		/// <summary>
		/// Next free number of the layer kind: when the name is a default name with a number at or
		/// above <paramref name="id"/>, the next one after it.
		/// </summary>
		protected int CheckID(int id)
		{
			string prefix = m_layerType + " ";
			if (m_name != null && m_name.StartsWith(prefix) && int.TryParse(m_name.Substring(prefix.Length), out int n) && n >= id)
				return n + 1;
			return id;
		}

		public override string ToString()
		{
			return m_name;
		}
		#endregion

		#region Drawing
		public virtual void Draw(Viewer viewer)
		{
			m_viewer = viewer;
			IsReDrawn = true;
		}

		public virtual void Draw3D(Viewer viewer, bool selectionMode = false)
		{
		}

		/// <summary>Update3D at the layer's current time.</summary>
		public void Update3D(Viewer viewer) => Update3D(viewer, Time, TimeIdx);

		public virtual void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
		{
			Time = time;
			TimeIdx = timeIdx;
		}

		/// <summary>Draws the layer into the 3D scene; false when the layer has no scene arm.</summary>
		public virtual bool DrawScene(IRenderContext ctx, in SceneState state, IViewport view)
		{
			return false;
		}

		public virtual LegendContent GetLegend()
		{
			return null;
		}

		/// <summary>Marks the layer for drawing again on the next paint.</summary>
		public virtual void ReDraw()
		{
			IsReDrawn = false;
			ClearDisplayList();
		}

		public virtual void RedrawLabels()
		{
			if (m_gl_label > 0)
				GL.DeleteLists(m_gl_label, 1);
			m_gl_label = -1;
		}

		public virtual void ViewChanged()
		{
		}

		public virtual void LoadTexture()
		{
		}

		/// <summary>
		/// Starts recording the layer's display list; false when the list is already recorded and
		/// only needs to be called.
		/// </summary>
		protected bool BeginDisplayList()
		{
			if (m_gl_id > 0) return false;
			m_gl_id = GL.GenLists(1);
			GL.NewList(m_gl_id, ListMode.Compile);
			return true;
		}

		protected void EndDisplayList()
		{
			GL.EndList();
		}

		protected void CallDisplayList()
		{
			if (m_gl_id > 0)
				GL.CallList(m_gl_id);
		}

		public virtual void ClearDisplayList()
		{
			if (m_gl_id > 0)
				GL.DeleteLists(m_gl_id, 1);
			m_gl_id = -1;
		}

		/// <summary>
		/// Sets the transformations between the layer's and the viewer's coordinate systems.
		/// </summary>
		public void UpdateTransformations(Viewer viewer)
		{
			if (viewer != null) m_viewer = viewer;
			CoordinateSystem viewCs = m_viewer?.CoordSys;
			if (_coordSys == null || viewCs == null || ReferenceEquals(_coordSys, viewCs) || _coordSys.EqualParams(viewCs))
			{
				_toViewer = null;
				_fromViewer = null;
				return;
			}
			_toViewer = Cartography.GetCoordTrans(_coordSys, viewCs);
			_fromViewer = Cartography.GetCoordTrans(viewCs, _coordSys);
		}
		#endregion

		#region 3D mesh
		public static Vector4 Color2Vector4(Color color)
		{
			return new Vector4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
		}

		/// <summary>
		/// Unit normal of each vertex: the sum of the normals of the triangles around it, each
		/// weighted by the triangle's area.
		/// </summary>
		public static Vector3d[] BuildVertexNormals(Vector3d[] positions, int[] triangles)
		{
			Vector3d[] normals = new Vector3d[positions.Length];
			for (int t = 0; t + 2 < triangles.Length; t += 3)
			{
				int a = triangles[t], b = triangles[t + 1], c = triangles[t + 2];
				Vector3d n = Vector3d.Cross(positions[b] - positions[a], positions[c] - positions[a]);
				normals[a] += n;
				normals[b] += n;
				normals[c] += n;
			}
			for (int i = 0; i < normals.Length; i++)
			{
				double len = normals[i].Length;
				normals[i] = len > 0 ? normals[i] / len : new Vector3d(0, 0, 1);
			}
			return normals;
		}

		/// <summary>Loads the mesh arrays into the buffers when the viewer's GL has them.</summary>
		protected void UpdateVBO()
		{
			ClearVBO();
			if (m_viewer != null && m_viewer.VersionGL >= Viewer.OpenGL15)
				LoadVBO();
		}

		public virtual void LoadVBO()
		{
			m_vbo[0] = m_indices?.Length ?? 0;
			if (m_vertices != null) m_vbo[1] = LoadBuffer(BufferTarget.ArrayBuffer, m_vertices, Vector3.SizeInBytes);
			if (m_indices != null) m_vbo[2] = LoadBuffer(BufferTarget.ElementArrayBuffer, m_indices, sizeof(int));
			if (m_normals != null) m_vbo[3] = LoadBuffer(BufferTarget.ArrayBuffer, m_normals, Vector3.SizeInBytes);
			if (m_texcoords != null) m_vbo[4] = LoadBuffer(BufferTarget.ArrayBuffer, m_texcoords, 2 * sizeof(float));
			if (m_colors != null) m_vbo[5] = LoadBuffer(BufferTarget.ArrayBuffer, m_colors, Vector4.SizeInBytes);
			GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
			GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
		}

		private static int LoadBuffer<T>(BufferTarget target, T[] data, int itemSize) where T : struct
		{
			GL.GenBuffers(1, out int id);
			GL.BindBuffer(target, id);
			GL.BufferData(target, data.Length * itemSize, data, BufferUsageHint.StaticDraw);
			return id;
		}

		public virtual void ClearVBO()
		{
			for (int i = 1; i < m_vbo.Length; i++)
			{
				if (m_vbo[i] > 0) GL.DeleteBuffer(m_vbo[i]);
				m_vbo[i] = 0;
			}
			m_vbo[0] = 0;
		}

		/// <summary>Draws the mesh from its buffers.</summary>
		public virtual void DrawVBO(Viewer viewer, PrimitiveType type, bool texturing, bool selectionMode = false)
		{
			if (m_vbo[1] == 0 || m_vbo[2] == 0) return;
			GL.EnableClientState(ArrayCap.VertexArray);
			GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[1]);
			GL.VertexPointer(3, VertexPointerType.Float, 0, IntPtr.Zero);
			if (m_vbo[3] > 0)
			{
				GL.EnableClientState(ArrayCap.NormalArray);
				GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[3]);
				GL.NormalPointer(NormalPointerType.Float, 0, IntPtr.Zero);
			}
			if (m_vbo[5] > 0 && !selectionMode)
			{
				GL.EnableClientState(ArrayCap.ColorArray);
				GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[5]);
				GL.ColorPointer(4, ColorPointerType.Float, 0, IntPtr.Zero);
			}
			if (texturing && m_vbo[4] > 0)
			{
				GL.EnableClientState(ArrayCap.TextureCoordArray);
				GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[4]);
				GL.TexCoordPointer(2, TexCoordPointerType.Float, 0, IntPtr.Zero);
			}
			GL.BindBuffer(BufferTarget.ElementArrayBuffer, m_vbo[2]);
			GL.DrawElements(type, m_vbo[0], DrawElementsType.UnsignedInt, 0);
			GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
			GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
			DisableArrays();
		}

		/// <summary>Draws the mesh from client-side arrays.</summary>
		public virtual void DrawVertexArrays(Viewer viewer, PrimitiveType type, bool texturing, bool selectionMode = false)
		{
			if (m_vertices == null || m_indices == null) return;
			GL.EnableClientState(ArrayCap.VertexArray);
			GL.VertexPointer(3, VertexPointerType.Float, 0, m_vertices);
			if (m_colors != null && !selectionMode)
			{
				GL.EnableClientState(ArrayCap.ColorArray);
				GL.ColorPointer(4, ColorPointerType.Float, 0, m_colors);
			}
			GL.DrawElements(type, m_indices.Length, DrawElementsType.UnsignedInt, m_indices);
			DisableArrays();
		}

		/// <summary>Draws the mesh vertex by vertex.</summary>
		public virtual void DrawImmediate(Viewer viewer, PrimitiveType type, bool texturing, bool selectionMode = false)
		{
			if (m_vertices == null || m_indices == null) return;
			GL.Begin(type);
			foreach (int i in m_indices)
			{
				if (m_colors != null && !selectionMode) GL.Color4(m_colors[i].X, m_colors[i].Y, m_colors[i].Z, m_colors[i].W);
				if (m_normals != null) GL.Normal3(new[] { m_normals[i].X, m_normals[i].Y, m_normals[i].Z });
				if (texturing && m_texcoords != null) GL.TexCoord2(m_texcoords[i].X, m_texcoords[i].Y);
				GL.Vertex3(m_vertices[i].X, m_vertices[i].Y, m_vertices[i].Z);
			}
			GL.End();
		}

		private static void DisableArrays()
		{
			GL.DisableClientState(ArrayCap.VertexArray);
			GL.DisableClientState(ArrayCap.NormalArray);
			GL.DisableClientState(ArrayCap.ColorArray);
			GL.DisableClientState(ArrayCap.TextureCoordArray);
		}
		#endregion

		#region Coordinate system
		public virtual void SetCoordSys(CoordinateSystem coordSys, bool update = false)
		{
			_coordSys = coordSys;
			_spatialRef = coordSys != null;
			if (coordSys != null) _coordSysInfo = coordSys.WKT;
			if (update) UpdateBounds();
		}

		/// <summary>Converts the layer's coordinates into <paramref name="coordSys"/>.</summary>
		public virtual void ConvertToCoordSys(CoordinateSystem coordSys)
		{
			SetCoordSys(coordSys, true);
		}

		/// <summary>Asks for the coordinate system the layer's coordinates are in; true when one was set.</summary>
		public bool DefineCoordinateSystemClick()
		{
			using (frmProjection frm = new frmProjection(_coordSys, UtmZone))
			{
				if (frm.ShowDialog() != DialogResult.OK) return false;
				SetCoordSys(frm.CoordSys, true);
				return true;
			}
		}

		/// <summary>Asks for a coordinate system and converts the layer's coordinates into it; true when converted.</summary>
		public bool ConvertCoordinatesClick()
		{
			using (frmProjection frm = new frmProjection(_coordSys, UtmZone))
			{
				if (frm.ShowDialog() != DialogResult.OK) return false;
				ConvertToCoordSys(frm.CoordSys);
				return true;
			}
		}

		/// <summary>Reads the .prj file beside the data file, if there is one.</summary>
		public void LoadProjectionFile(string fileName)
		{
			string prj = Path.ChangeExtension(fileName, ".prj");
			if (!File.Exists(prj)) return;
			_coordSysInfo = File.ReadAllText(prj);
			_coordSys = Cartography.GetCoordSys(_coordSysInfo);
			_spatialRef = _coordSys != null;
		}

		public virtual void UpdateBounds()
		{
		}

		public virtual void ChangeUnitSystem(UnitSystem unit_system, bool change = true)
		{
		}
		#endregion

		#region Selection and editing
		public virtual object GetObjectAt(Point3D point, float tolerance)
		{
			return null;
		}

		public virtual object GetObjectAt(Viewer viewer, Ray3D r_m, float tolerance)
		{
			return null;
		}

		public virtual object GetNodeAt(Point3D point, float tolerance)
		{
			return null;
		}

		/// <summary>
		/// Picks this layer's object at the point into sel; a layer with nothing to pick returns false.
		/// </summary>
		public virtual bool SelectObjectAt<T>(ref T sel, Point3D pt, float tolerance, bool reset = false) where T : Selection
		{
			return false;
		}

		public virtual SelectedObject GetSelectedObject(int[] indices)
		{
			return null;
		}

		public virtual void SelectByPoint(Selection selection, Point3D pt)
		{
			object obj = GetObjectAt(pt, 0.0f);
			if (obj != null) selection.Add(obj);
		}

		public virtual void SelectByLine(Selection selection, Point3D pt1, Point3D pt2)
		{
		}

		public virtual void SelectByRectangle(Selection selection, Point3D pt1, Point3D pt2)
		{
		}

		public virtual void SelectByCirle(Selection selection, Point3D pt1, Point3D pt2)
		{
		}

		public virtual void SelectByPolygon(Selection selection, Point3D[] polygon)
		{
		}

		public virtual void SelectByPolyline(Selection selection, Point3D[] polyline)
		{
		}

		public virtual void ClearSelection()
		{
		}

		public virtual object AddPoint(Point3D pt, float tol, int flag = 0)
		{
			return null;
		}

		public virtual object AddLine(object polyline)
		{
			return null;
		}

		public virtual object FindPointAt(Point3D pt, float tol)
		{
			return null;
		}

		public virtual object DeleteNodeAt(Point3D pt, float tol)
		{
			return null;
		}

		public virtual object SplitAt(Point3D pt, float tol, bool addPoint = true)
		{
			return null;
		}

		public virtual object JoinAt(Point3D pt, float tol)
		{
			return null;
		}

		public virtual string GetInfo()
		{
			return m_name;
		}
		#endregion

		#region Context menu
		public virtual ContextMenuStrip InitContexMenu()
		{
			m_menu = new ContextMenuStrip();
			AddMenuItem("Zoom to Layer", ViewExtentClick);
			AddMenuItem("Properties ...", ChangePropertiesClick);
			m_menu.Items.Add(new ToolStripSeparator());
			AddMenuItem("Remove", RemoveLayerClick);
			return m_menu;
		}

		/// <summary>Adds an item (its Tag set to tag); the text "-" adds a separator and returns null.</summary>
		protected ToolStripMenuItem AddMenuItem(string text, EventHandler handler = null, object tag = null)
		{
			if (m_menu == null) m_menu = new ContextMenuStrip();
			if (text == "-")
			{
				m_menu.Items.Add(new ToolStripSeparator());
				return null;
			}
			ToolStripMenuItem item = new ToolStripMenuItem(text, null, handler) { Tag = tag };
			m_menu.Items.Add(item);
			return item;
		}

		/// <summary>Asks the view to zoom to the layer's bounds.</summary>
		public virtual void ViewExtentClick(object sender, EventArgs e)
		{
			Bounds bounds = m_bounds;
			if (bounds == null) return;
			if (_toViewer != null) bounds = bounds.Transform(_toViewer);
			OnViewExtent?.Invoke(bounds, e);
		}

		/// <summary>Asks the view to pan to the given bounds.</summary>
		protected void ViewMoving(Bounds bounds, EventArgs e)
		{
			OnViewMoving?.Invoke(bounds, e);
		}

		public virtual void ChangePropertiesClick(object sender, EventArgs e)
		{
		}

		public virtual void ModifyDataClick(object sender, EventArgs e)
		{
			OnModifyData?.Invoke(this, e);
		}

		public virtual void RefreshClick(object sender, EventArgs e)
		{
			ReDraw();
			m_manager?.RefreshData(this);
		}

		public virtual void ExportDataClick(object sender, EventArgs e)
		{
		}

		/// <summary>Removes the layer from its manager.</summary>
		public virtual void RemoveLayerClick(object sender, EventArgs e)
		{
			m_manager?.Remove(this);
			LayerRemoved?.Invoke(this, EventArgs.Empty);
		}

		public virtual void OnPropertiesChanged(object sender, EventArgs e)
		{
			IsReDrawn = false;
			PropertiesChanged?.Invoke(sender, e);
		}
		#endregion

		#region Files and settings
		public virtual void LoadFromFile(string fileName, object options = null)
		{
			m_fileName = fileName;
		}

		public virtual void WriteToFile(string fileName, CoordinateSystem coordSys)
		{
		}

		/// <summary>Reads only the layer's name from its section.</summary>
		public void GetIniLayerName(IniFile fi, string Section)
		{
			m_name = fi.ReadString(Section, "Name", m_name);
		}

		/// <summary>
		/// Reads the layer's type (the Type each layer writes in its section) and its common
		/// fields; a layout loader builds the real layer from this type.
		/// </summary>
		public void ReadIniType(IniFile fi, string Section)
		{
			m_type = (LayerType)fi.ReadInteger(Section, "Type", (int)m_type);
			m_fileName = fi.ReadString(Section, "FileName", m_fileName);
			ReadIniFile(fi, Section);
		}

		public virtual void ReadIniFile(IniFile fi, string Section)
		{
			m_name = fi.ReadString(Section, "Name", m_name);
			m_visible = fi.ReadBoolean(Section, "Visible", m_visible);
			m_legend = fi.ReadBoolean(Section, "LegendOn", m_legend);
		}

		public virtual void WriteIniFile(IniFile fi, string Section)
		{
			fi.WriteString(Section, "Name", m_name);
			fi.WriteBoolean(Section, "Visible", m_visible);
			fi.WriteBoolean(Section, "LegendOn", m_legend);
		}

		public virtual void WriteIniFile(StreamWriter fo, string Section)
		{
			// Each layer's section starts here: its header, then the Type that ReadIniType reads.
			fo.WriteLine("[{0}]", Section);
			fo.WriteLine("Type={0}", (int)m_type);
			fo.WriteLine("FileName={0}", m_fileName);
			fo.WriteLine("Name={0}", m_name);
			fo.WriteLine("Visible={0}", m_visible);
			fo.WriteLine("LegendOn={0}", m_legend);
		}

		public virtual void ReadSection(string FileName, string Section)
		{
			ReadIniFile(new IniFile(FileName), Section);
		}

		public virtual void WriteSection(string FileName, string Section)
		{
			WriteIniFile(new IniFile(FileName), Section);
		}

		public virtual void ReadData(IBsonReader reader)
		{
		}

		public virtual void WriteData(IBsonWriter writer)
		{
		}

		/// <summary>
		/// Writes the layer as one document of a project file: the header (type, GUID, time,
		/// name, visibility, selectability) and then the layer's own data (WriteData).
		/// </summary>
		public virtual void Write(IBsonWriter writer)
		{
			writer.WriteStartDocument();
			writer.WriteInt32("type", (int)m_type);
			writer.WriteString("guid", GUID.ToString());
			writer.WriteDouble("time", DateTime.Now.ToOADate());
			writer.WriteString("name", m_name ?? "");
			writer.WriteBoolean("visible", m_visible);
			writer.WriteBoolean("selectable", IsSelectable);
			WriteData(writer);
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Reads the header that Write puts at the start of a layer document, leaving the reader
		/// on the layer's data (for ReadData).
		/// </summary>
		public static RecordHeader ReadHeader(IBsonReader reader)
		{
			RecordHeader h = new RecordHeader();
			h.LayerType = reader.ReadInt32("type");
			h.GUID = Guid.Parse(reader.ReadString("guid"));
			h.Time = DateTime.FromOADate(reader.ReadDouble("time"));
			h.Name = reader.ReadString("name");
			h.Visible = reader.ReadBoolean("visible");
			h.Selectable = reader.ReadBoolean("selectable");
			return h;
		}

		/// <summary>Gives the layer the type, GUID, name, visibility and selectability of a record header.</summary>
		public virtual void UpdateHeader(RecordHeader header)
		{
			m_type = (LayerType)header.LayerType;
			GUID = header.GUID;
			if (header.Name != null) m_name = header.Name;
			m_visible = header.Visible;
			IsSelectable = header.Selectable;
		}

		/// <summary>
		/// Writes the layer's state. The base writes name, visibility and flags; a layer writing
		/// its own data writes this first.
		/// </summary>
		public virtual void SaveData(BinaryWriter writer, bool saveSetting)
		{
			writer.Write(m_name ?? "");
			writer.Write(m_visible);
			writer.Write(m_legend);
			writer.Write(m_labeled);
			writer.Write(m_fileName ?? "");
			writer.Write(_coordSysInfo ?? "");
		}

		public virtual void LoadData(BinaryReader reader, bool loadSetting)
		{
			m_name = reader.ReadString();
			m_visible = reader.ReadBoolean();
			m_legend = reader.ReadBoolean();
			m_labeled = reader.ReadBoolean();
			m_fileName = reader.ReadString();
			_coordSysInfo = reader.ReadString();
			_coordSys = string.IsNullOrEmpty(_coordSysInfo) ? null : Cartography.GetCoordSys(_coordSysInfo);
		}

		public virtual void WriteUndoRedo(BinaryWriter writer)
		{
			SaveData(writer, false);
		}

		public virtual void ReadUndoRedo(BinaryReader reader)
		{
			LoadData(reader, false);
		}

		/// <summary>
		/// Writes one record: the header, then the data, then the record size over the header's
		/// first field. Returns the position after the record.
		/// </summary>
		public virtual long Save(BinaryWriter writer, int actionType = 0)
		{
			long posBegin = writer.BaseStream.Position;
			writer.Write(0L);
			writer.Write(actionType);
			writer.Write(DateTime.Now.ToOADate());
			writer.Write((int)m_type);
			byte[] id = GUID.ToByteArray();
			writer.Write(id, 0, id.Length);
			SaveData(writer, true);
			long posEnd = writer.BaseStream.Position;
			writer.BaseStream.Position = posBegin;
			writer.Write(posEnd - posBegin);
			writer.BaseStream.Position = posEnd;
			return posEnd;
		}

		/// <summary>Writes an undo record of the layer's data, without its settings.</summary>
		public virtual long SaveUndo(BinaryWriter writer, int actionType)
		{
			long posBegin = writer.BaseStream.Position;
			writer.Write(0L);
			writer.Write(actionType);
			writer.Write(DateTime.Now.ToOADate());
			writer.Write((int)m_type);
			byte[] id = GUID.ToByteArray();
			writer.Write(id, 0, id.Length);
			WriteUndoRedo(writer);
			long posEnd = writer.BaseStream.Position;
			writer.BaseStream.Position = posBegin;
			writer.Write(posEnd - posBegin);
			writer.BaseStream.Position = posEnd;
			return posEnd;
		}

		/// <summary>
		/// Reads a record header. Files of the old format have no action field
		/// (<paramref name="loadAction"/> false).
		/// </summary>
		public static RecordHeader LoadHeader(BinaryReader reader, bool loadAction)
		{
			RecordHeader h = new RecordHeader();
			h.Size = reader.ReadInt64();
			if (loadAction) h.ActionType = reader.ReadInt32();
			h.Time = DateTime.FromOADate(reader.ReadDouble());
			h.LayerType = reader.ReadInt32();
			h.GUID = new Guid(reader.ReadBytes(16));
			return h;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			ClearDisplayList();
			if (disposing) m_menu?.Dispose();
		}
		#endregion
	}
}
