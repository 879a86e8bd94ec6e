/*
 * Keeps an ordered list of map layers for a viewer, loads layers from files into that list, and
 * relays list and UI changes through events. Adding goes through AddLayer, which either appends or
 * regroups the list by layer kind. CheckLayer then ties the layer to this manager and widens the
 * shared extent, RenumberLayers gives one-based IDs, and RefreshData raises the change events
 * unless a layout is loading. File loaders pick a layer class from the extension and, for some
 * formats, a four-byte header signature, and all of them funnel into AddLayer. List order also
 * drives binary save and load of visibility and names, INI section numbering, and the order in
 * which selection queries reach each layer.
 */
#region Imports
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Griding;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System.Collections;
using System.Windows.Forms;
using OpenTK.Mathematics;
using OpenTK.WinForms;
#endregion
#nullable disable
namespace EVRALIX.Common.ViewLayers;

/// <summary>
/// Enumerating the manager walks the layer list directly, in its current lower-to-upper order.
/// </summary>
public class LayerManager : IEnumerable<object>
{
	#region Public Events
	public event EventHandler<EventArgs> OnAddLayer;

	public event EventHandler<EventArgs> OnNewLayer;

	public event EventHandler<EventArgs> OnOpenLayer;

	/// <summary>
	/// Raised by RefreshData with this manager as sender and null arguments.
	/// </summary>
	public event EventHandler<EventArgs> OnChanged;

	public event EventHandler<EventArgs> OnUpdateData;

	public event EventHandler<EventArgs> OnBindData;

	public event EventHandler<EventArgs> OnUpdateLayerControl;

	public event EventHandler<EventArgs> OnPropertiesChanged;
	/// <summary>Raised when the layer list has changed (RenumberLayers runs after every change).</summary>
	public event EventHandler OnLayerListChanged;
	#endregion
	#region Variables
	/// <summary>
	/// Entries are typed object, but the methods that cast treat them as Layer. A layer's position
	/// gives both its lower-to-upper order and its one-based ID minus one.
	/// </summary>
	protected List<object> m_layers = new ();
	/// <summary>
	/// Combined extent, in the _coordSys system. CheckLayer resets it from the first layer and
	/// widens it with later ones, and the file loaders widen it again with each new layer's own
	/// bounds.
	/// </summary>
	protected Bounds m_bounds = new ();
	protected Form m_parent;
	protected UnitSystem m_unit;
	/// <summary>
	/// Target system for the shared extent; the constructor sets it to WGS84 and this class does
	/// not change it afterwards.
	/// </summary>
	private ProjNet.CoordinateSystems.CoordinateSystem _coordSys;
	// OpenGL
	protected GLControl m_control;
	protected Viewer m_viewer;
	/// <summary>
	/// Time window stored by TakeTime and copied into layers created by LoadVectorDAEFile.
	/// </summary>
	public double m_Tbegin, m_Tend;
	/// <summary>
	/// While true, RefreshData raises nothing, so bulk changes during a layout load do not fire
	/// per-change events.
	/// </summary>
	public bool LoadingLayout;
	#endregion
	#region Constructor
	public LayerManager (Viewer viewer)
	{
		m_viewer = viewer;
		_coordSys = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
	}
	#endregion
	#region Properties
	public int Count => m_layers.Count;
	public Form Parent
	{
		get { return m_parent; }
		set { m_parent = value; }
	}
	public Viewer Viewer { get { return m_viewer; } }
	public UnitSystem UnitSystemType { get { return m_unit; } }
	/// <summary>
	/// Does nothing when the unit system is unchanged. Otherwise it stores the new system and
	/// pushes it to every layer, passing true as the second argument.
	/// </summary>
	public virtual void ChangeUnitSystem (UnitSystem unit_system)
	{
		if (m_unit == unit_system)
			return;
		m_unit = unit_system;
		foreach (Layer layer in m_layers)
		{
			layer.ChangeUnitSystem (unit_system, true);
		}
	}
	/// <summary>
	/// Reading outside 0..Count-1 gives null, and writing there is ignored. A write replaces the
	/// entry without disposing the old one or renumbering, and only Layer values are passed to
	/// CheckLayer.
	/// </summary>
	public object this[int index]
	{
		get {
			if (index < 0 || index >= m_layers.Count)
				return null;
			return m_layers[index];
		}
		set {
			if (index >= 0 && index < m_layers.Count)
			{
				m_layers[index] = value;
				if (value is Layer)
					CheckLayer((Layer)value);
			}
		}
	}
	/// <summary>
	/// The setter adopts the given list itself rather than a copy, so later changes by the caller
	/// show up here. It checks each Layer for bounds but neither renumbers nor raises change
	/// events.
	/// </summary>
	public List<object> Layers
	{
		get { return m_layers; }
		set
		{
			m_layers = value;
			foreach (object layer in m_layers)
			{
				if (layer is Layer)
					CheckLayer((Layer)layer);
			}
		}
	}
	/// <summary>
	/// Indices are not range-checked here, so List throws on a bad one. IDs are renumbered, but
	/// RefreshData is not called.
	/// </summary>
	public void Swap (int indexA, int indexB)
	{
		object layer = m_layers[indexA];
		m_layers[indexA] = m_layers[indexB];
		m_layers[indexB] = layer;
		RenumberLayers ();
	}
	#endregion
	#region Functions
	/// <summary>
	/// Empties the list without disposing the layers, unlike Remove and RemoveAt, and leaves the
	/// shared extent as it was.
	/// </summary>
	public void Clear ()
	{
		m_layers.Clear ();
		RefreshData ();
	}
	/// <summary>
	/// Each entry goes through AddReorder, so the whole batch ends up grouped by layer kind
	/// whatever its input order. Renumbering and a single refresh happen once, after the loop.
	/// </summary>
	public void AddRange (object[] layers)
	{
		foreach (object layer in layers)
		{
			AddReorder (layer);
			if (layer is Layer) CheckLayer ((Layer)layer);
		}
		RenumberLayers ();
		RefreshData ();
	}
	/// <summary>
	/// Inserts at the exact index with no regrouping; List throws if index is past Count.
	/// </summary>
	public void Insert (int index, object layer)
	{
		m_layers.Insert (index, layer);
		if (layer is Layer)
			CheckLayer ((Layer)layer);
		RenumberLayers ();
		RefreshData ();
	}
	/// <summary>
	/// The object is disposed before removal, even when it is not in the list, so callers must not
	/// keep using it.
	/// </summary>
	public void Remove (object layer)
	{
		// dispose layer
		IDisposable iLayer = layer as IDisposable;
		if (iLayer != null)
			iLayer.Dispose ();
		m_layers.Remove (layer);
		RenumberLayers ();
		RefreshData ();
	}
	public void RemoveAt (int index)
	{
		if (index >= 0 && index < m_layers.Count)
		{
			// dispose layer
			IDisposable iLayer = m_layers[index] as IDisposable;
			if (iLayer != null)
				iLayer.Dispose ();
			m_layers.RemoveAt (index);
			RenumberLayers ();
			RefreshData ();
		}
	}
	/// <summary>
	/// Out-of-range or equal indices do nothing. Because the layer is removed first, moving it down
	/// places it just before the layer that held newix: with [A,B,C,D], Move(0,2) gives [B,A,C,D].
	/// Moving to the last index appends, so Move(0,3) gives [B,C,D,A].
	/// </summary>
	public void Move (int oldix, int newix)
	{
		if (oldix < 0 || oldix >= m_layers.Count)
			return;
		if (newix < 0 || newix >= m_layers.Count)
			return;
		if (newix == oldix)
			return;
		object layer = m_layers[oldix];
		m_layers.RemoveAt (oldix);
		if (newix < oldix)
			m_layers.Insert (newix, layer);
		else if (newix < m_layers.Count)
			m_layers.Insert (newix - 1, layer);
		else
			m_layers.Add (layer);
		RenumberLayers ();
		RefreshData ();
	}
	/// <summary>
	/// Attaches the layer to this manager and, when the layer has a coordinate system, reprojects
	/// its bounds into WGS84 to update the shared extent. If the list holds one entry the extent is
	/// replaced; otherwise it is only widened. AddLayer adds the layer before calling this, so
	/// Count already includes it.
	/// </summary>
	public void CheckLayer (Layer layer, bool boundCheck = true)
	{
		layer.Manager = this;
		if (boundCheck && layer.CoordSys != null)
		{
			ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation coordTrans = Cartography.GetCoordTrans (layer.CoordSys, _coordSys);
			Bounds bounds;
			// A failed reprojection is swallowed and leaves the extent untouched rather than
			// aborting the add.
			try { bounds = layer.Bounds.Transform (coordTrans); }
			catch { bounds = null; }
			if (bounds != null) // for case of exception, e.g., marker locations to leftbottom are outside the representative earth area.
			{
				if (m_layers.Count > 1)
					m_bounds.Check (bounds);
				else
					m_bounds.Assign (bounds);
			}
		}
	}
	#endregion
	#region Event Handlers
	/// <summary>
	/// These click handlers only forward the sender and arguments to the matching event, so UI
	/// controls can be wired straight to the manager.
	/// </summary>
	public void AddLayerClick (Object sender, EventArgs e)
	{
		if (OnAddLayer != null)
			OnAddLayer (sender, e);
	}
	public void OpenLayerClick (Object sender, EventArgs e)
	{
		if (OnOpenLayer != null)
			OnOpenLayer (sender, e);
	}
	public void NewLayerClick (Object sender, EventArgs e)
	{
		if (OnNewLayer != null)
			OnNewLayer (sender, e);
	}
	public void PropertiesChanged (object sender, EventArgs e)
	{
		if (OnPropertiesChanged != null)
			OnPropertiesChanged (sender, e);
	}
	public void UpdateLayerControl (object sender, EventArgs e)
	{
		if (OnUpdateLayerControl != null)
			OnUpdateLayerControl (sender, e);
	}
	#endregion

	/// <summary>
	/// With isOrder false, or an empty list, the layer is appended at the end; otherwise AddReorder
	/// places it in its kind group. The viewer is set next, then bounds are checked, IDs renumbered
	/// and change events raised. That order means IDs and extent are current when listeners run.
	/// </summary>
	public virtual void AddLayer (Layer layer, bool isOrder = true, bool boundCheck = true)
	{
		if (m_layers.Count == 0 || !isOrder)
		{
			m_layers.Add (layer);
		}
		else
		{
			AddReorder (layer);
		}
		layer.Viewer = m_viewer;
		CheckLayer (layer, boundCheck);
		RenumberLayers ();
		RefreshData ();
	}

	/// <summary>
	/// Rebuilds the whole list grouped by layer kind, keeping the existing relative order within
	/// each group and placing the new layer last in its group. For example, [tile, overlay1] plus a
	/// raster becomes [tile, raster, overlay1]. TinLayer counts with DEMs, GeoImageLayer with
	/// rasters, and anything unmatched is treated as an overlay.
	/// </summary>
	void AddReorder (object layer)
	{
		int count = m_layers.Count;
		List<object> tiles = new List<object>(),
			rasters = new List<object>(), dems = new List<object>(),
			overlays = new List<object>(), grids = new List<object>();
		Action<object> funcClassify = (lyr) =>
		{
			if (lyr is TileLayer)
				tiles.Add (lyr);
			else if (lyr is DemLayer || lyr is TinLayer)
				dems.Add (lyr);
			else if (lyr is GeoImageLayer || lyr is RasterLayer)
				rasters.Add (lyr);
			else if (lyr is CVL_Grid)
				grids.Add (lyr);
			else
				overlays.Add (lyr);
		};
		// classify group
		for (int ix = 0; ix < count; ix++)
			funcClassify (m_layers[ix]);
		// add
		funcClassify (layer);
		
		// reorder to lower->upper: tiles, raters, dems, grids, overlays
		m_layers.Clear ();
		foreach (var lyr in tiles)
			m_layers.Add (lyr);
		foreach (var lyr in rasters)
			m_layers.Add (lyr);
		foreach (var lyr in dems)
			m_layers.Add (lyr);
		foreach (var lyr in grids)
			m_layers.Add (lyr);
		foreach (var lyr in overlays)
			m_layers.Add (lyr);
	}

	/// <summary>
	/// IDs are one-based list positions, so every reorder must call this to keep IDs in step. The
	/// list-changed event fires on every call.
	/// </summary>
	public void RenumberLayers ()
	{
		for (int i = 0; i < m_layers.Count; i++)
		{
			if ((Layer)m_layers[i] != null)
				((Layer)m_layers[i]).ID = i + 1;
		}
		OnLayerListChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Raises OnChanged first, then OnUpdateLayerControl, both with null arguments.
	/// </summary>
	public void RefreshData (Layer selected = null)
	{
		if (LoadingLayout) return;
		if (OnChanged != null)
			OnChanged (this, null);
		if (OnUpdateLayerControl != null)
			OnUpdateLayerControl (this, null);
	}
	/// <summary>
	/// Listeners refresh object properties first, and only then is the GL control invalidated, so
	/// the repaint sees the new values. BindData follows the same order with its own event.
	/// </summary>
	public void UpdateData ()
	{
		// update objects properties
		if (OnUpdateData != null)
			OnUpdateData (this, null);
		// redraw objects
		if (m_control != null)
			m_control.Invalidate ();
	}

	public void BindData ()
	{
		// update objects properties
		if (OnBindData != null)
			OnBindData (this, null);
		// redraw objects
		if (m_control != null)
			m_control.Invalidate ();
	}

	/// <summary>
	/// Sets visibility on every layer, then raises a single refresh.
	/// </summary>
	public void Show (bool visible = true)
	{
		foreach (Layer layer in m_layers)
			layer.IsVisible = visible;
		RefreshData ();
	}

	/// <summary>
	/// Compares exact runtime types, so a subclass of type does not match.
	/// </summary>
	public bool HasType (Type type)
	{
		foreach (var lyr in m_layers)
		{
			if (lyr.GetType () == type)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Tries format with ids 1, 2, 3 and so on, and returns the first result that no layer already
	/// uses as its name. With format "Layer {0}" and layers named "Layer 1" and "Layer 2", it
	/// returns "Layer 3". The format needs a {0} placeholder so that each id yields a different
	/// name.
	/// </summary>
	public string GetLayerName (string format)
	{
		string name = "";
		int id = 0;
		bool conflicted = true;
		while (conflicted)
		{
			id++;
			name = string.Format (format, id);
			conflicted = false;
			foreach (Layer layer in m_layers)
			{
				if (layer.Name == name)
				{
					conflicted = true;
					break;
				}
			}
		}
		return name;
	}

	public GLControl Control
	{
		get { return m_control; }
		set { m_control = value; }
	}
	public Bounds Bounds
	{
		get { return m_bounds; }
		set { m_bounds = value; }
	}

	/// <summary>
	/// True as soon as any Layer entry reports changes; non-Layer entries are skipped.
	/// </summary>
	public bool IsModified
	{
		get
		{
			foreach (object obj in m_layers)
			{
				if (obj is Layer)
				{
					if (((Layer)obj).IsModified)
						return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The label layer's bounds are seeded from the shared extent before the file is read, and the
	/// file name is set after loading. The ID passed to the constructor is the next position, but
	/// AddLayer renumbers regardless.
	/// </summary>
	public Layer LoadLabelFile (Viewer viewer, string fileName,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler = null,
		bool isView3D = false, bool isOrder = true)
	{
		string layerName = Path.GetFileNameWithoutExtension (fileName);
		LabelLayer layer =
			new LabelLayer (m_layers.Count + 1, isView3D);
		layer.Viewer = viewer;
		layer.SetCoordSys (coordSys, false);
		layer.Bounds.Assign (m_bounds);
		layer.Name = layerName;
		layer.Type = LayerType.Labels;
		layer.LoadFromFile (fileName, null);
		layer.FileName = fileName;
		AddLayer (layer, isOrder);
		m_bounds.Check (layer.Bounds);
		if (handler != null)
			layer.OnViewExtent += handler;
		return layer;
	}

	/// <summary>
	/// OrthogonalDeviation runs on the loaded grid before it is added, so the grid is complete by
	/// the time CheckLayer and listeners see it.
	/// </summary>
	public Layer LoadGridFile (Viewer viewer, string fileName, string layerName, LayerType type, ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler, bool isView3D = false, bool isOrder = true)
	{
		CVL_Grid layer = new CVL_Grid (m_layers.Count + 1, isView3D);
		layer.Viewer = viewer;
		layer.SetCoordSys (coordSys, false);
		layer.Name = layerName;
		layer.Type = type;
		layer.FileName = fileName;
		layer.LoadFromFile (fileName, null);
		layer.OrthogonalDeviation ();
		if (handler != null)
			layer.OnViewExtent += handler;
		AddLayer (layer, isOrder);
		m_bounds.Check (layer.Bounds);
		return layer;
	}

	/// <summary>
	/// Markers start hidden. An int[] in data supplies the label field from its first element and
	/// the Z field from its second, so it needs at least two elements.
	/// </summary>
	public Layer LoadVectorFile (Viewer viewer, string fileName, string layerName, LayerType fileType,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler, 
		bool isView3D = false,
		bool isOrder = true,
		bool iscreatlabel = true,
		object data = null)
	{
		OverlayLayer layer = new OverlayLayer (m_viewer, isView3D);
		layer.Name = layerName;
		layer.Type = fileType;
		layer.IsShowMarkers = false;
		layer.SetCoordSys (coordSys, false);
		if (data is int[])
		{
			int[] temp = (int[])data;
			layer.lblField = temp[0];
			layer.ZField = temp[1];
		}
        layer.LoadFromFile (fileName, iscreatlabel);
		if (handler != null)
			layer.OnViewExtent += handler;
		layer.FileName = fileName;
		AddLayer (layer, isOrder);
		m_bounds.Check (layer.Bounds);
		return layer;
	}
	/// <summary>
	/// Reprojects the viewer's extent centroid from the viewer's coordinate system into the layer's
	/// to get the placement point, keeping its Z. The layer is set up and added only when the model
	/// file loads; otherwise the returned layer is not in the list.
	/// </summary>
	public Layer LoadVectorDAEFile (Viewer viewer, string fileName, string layerName, LayerType fileType,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler, Vector3 pos,
		bool isView3D = false,
		bool isOrder = true)
	{
		Bounds MyBound = new Bounds ();
		OverlayLayer layer = new OverlayLayer (m_viewer, isView3D);
		layer.Name = layerName;
		layer.Type = fileType;
		layer.SetCoordSys (coordSys, false);
		double x = 0, y = 0;
		ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation coordTrans = Cartography.GetCoordTrans (viewer.CoordSys, coordSys);
		(x, y) = Cartography.Transform (coordTrans, viewer.Bounds.Centroid.X, viewer.Bounds.Centroid.Y);
		Point3D p = new Point3D (x, y, viewer.Bounds.Centroid.Z);
		if (ColladaModel.LoadColladaFile (fileName, layer.Objects, p,
			MyBound, viewer, isView3D))
		{
			// Takes the time window from the most recent TakeTime call.
			layer.TStart = (float)m_Tbegin;
			layer.TEnd = (float)m_Tend;
			layer.isObject = true;
			layer.newBound = m_bounds;
			layer.InitContexMenu ();
			layer.getFilePath (fileName, layer.Objects[^1]);
			layer.FileName = fileName;
			AddLayer (layer, isOrder);
			if (handler != null)
				layer.OnViewExtent += handler;
			m_bounds.Check (layer.Bounds);
		}
		return layer;
	}
	public Layer LoadScatterFile (Viewer viewer, string fileName, string layerName, ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler, bool isView3D = false, bool isOrder = true)
	{
		ScatterLayer layer =
			new ScatterLayer (viewer, m_layers.Count + 1, isView3D);
		layer.Name = layerName;
		layer.SetCoordSys (coordSys, false);
		layer.LoadFromFile (fileName, null);
		layer.FileName = fileName;
		AddLayer (layer, isOrder);
		if (handler != null)
			layer.OnViewExtent += handler;
		m_bounds.Check (layer.Bounds);
		return layer;
	}

	/// <summary>
	/// The wait cursor is shown for the whole read and add. An unknown fileType calls no reader, so
	/// the layer is added without grid data. The layer's PropertiesChanged is routed to this
	/// manager's handler, which raises OnPropertiesChanged.
	/// </summary>
	public Layer LoadDEMFile (Viewer viewer, string fileName, string layerName, LayerType fileType,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler, bool isView3D = false,
		bool isOrder = true, object data = null)
	{
		Application.UseWaitCursor = true;
		DemLayer layer = new DemLayer (viewer, isView3D, data);
		layer.SetCoordSys (coordSys, false);
		switch (fileType)
		{
			case LayerType.DEM_ArcGIS_Ascii:
				layer.ReadGridArcGISAscii (fileName);
				break;
			case LayerType.DEM_Surfer_Ascii:
				layer.ReadGridSurferAscii (fileName);
				break;
			case LayerType.DEM_Surfer_6:
				layer.ReadGridSurfer6 (fileName);
				break;
			case LayerType.DEM_Surfer_7:
				layer.ReadGridSurfer7 (fileName);
				break;
			case LayerType.DEM_VerticalMapper:
				layer.ReadGridVM (fileName);
				break;
			case LayerType.DEM_TB2:
				layer.ReadGridTB2 (fileName);
				break;
		}
		layer.Name = layerName;
		layer.FileName = fileName;
		if (handler != null)
			layer.OnViewExtent += handler;
		layer.PropertiesChanged += PropertiesChanged;
		AddLayer (layer, isOrder);
		m_bounds.Check (layer.Bounds);
		Application.UseWaitCursor = false;
		return layer;
	}

	public Layer LoadRasterFile (Viewer viewer, string fileName, string layerName,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler,
		bool isView3D = false, bool isOrder = true)
	{
		RasterLayer layer = new RasterLayer (viewer, isView3D);
		layer.Name = layerName;
		layer.SetCoordSys (coordSys, false);
		layer.LoadFromFile (fileName, null);
		if (handler != null)
			layer.OnViewExtent += handler;
		AddLayer (layer, isOrder);
		m_bounds.Check (layer.Bounds);
		return layer;
	}

	public Layer LoadGeoreferencedImages (Viewer viewer, string fileName, string layerName,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler,
		bool isView3D = false, bool isOrder = true)
	{
		GeoImageLayer layer = new GeoImageLayer (viewer, m_layers.Count + 1, isView3D);
		layer.Name = layerName;
		layer.SetCoordSys (coordSys, false);
		layer.LoadFromFile (fileName, null);
		if (handler != null)
			layer.OnViewExtent += handler;
		AddLayer (layer, isOrder);
		m_bounds.Check (layer.Bounds);
		return layer;
	}
	public Layer LoadDataFileADCP (Viewer viewer, string fileName, string layerName,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler,
		bool isView3D = false,
		bool isOrder = true)
	{
		// Bounds are seeded from the shared extent and, unlike the other loaders, are not checked
		// back into it after AddLayer.
		ADCPLayer layer = new ADCPLayer (m_layers.Count + 1, isView3D);
		layer.Viewer = viewer;
		layer.Name = layerName;
		layer.IsVisible = true;
		layer.SetCoordSys (coordSys, false);
		layer.Bounds.Assign (m_bounds);
		layer.LoadFromFile (fileName, null);
		if (handler != null)
			layer.OnViewExtent += handler;
		AddLayer (layer, isOrder);
		return layer;
	}

	/// <summary>
	/// Reads up to length bytes from the start of the file and decodes them with the platform
	/// default encoding, for comparison against header signatures. A shorter file gives a shorter
	/// string, and the file must exist because it is opened with FileMode.Open.
	/// </summary>
	public static string ReadSignature (string fileName, int length)
	{
		string s = String.Empty;
		using (var fs = new FileStream (fileName, FileMode.Open))
		using (var r = new BinaryReader (fs))
		{
			r.BaseStream.Seek (0, SeekOrigin.Begin);
			byte[] bytes = r.ReadBytes (length);
			s = System.Text.Encoding.Default.GetString (bytes);
		}
		return s;
	}

	/// <summary>
	/// Chooses the loader from the lower-cased extension. type matters only for .p2d, .asc, .txt
	/// and .dat, where it selects a scatter, vector or ADCP reading. Unmatched extensions, and
	/// cases that break out of the switch, return null.
	/// </summary>
	public Layer LoadLayerFromFile (
		Viewer viewer,
		LayerType type,
		string fileName, 
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler = null,
		bool isView3D = false, bool isOrder = true,
		object data = null, bool iscreatlabel = true, object fields = null)
	{
		string myDir = Path.GetDirectoryName (fileName);
		string layerName = Path.GetFileNameWithoutExtension (fileName);
		string signature;
		switch (Path.GetExtension (fileName).ToLower ())
		{
			case ".gpc":
			case ".cvl":
				return LoadGridFile (viewer, fileName, layerName, LayerType.Grid_CVL, coordSys, handler, isView3D, isOrder);
			case ".xyz":
				return LoadScatterFile (viewer, fileName, layerName, coordSys, handler, isView3D, isOrder);
			case ".tb2":
				return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_TB2, coordSys, handler, isView3D, isOrder, data);
			case ".ldb":
				return LoadVectorFile (viewer, fileName, layerName, LayerType.LandBoundary, coordSys, handler, isView3D, isOrder);
			case ".spl":
				return LoadVectorFile (viewer, fileName, layerName, LayerType.Splines, coordSys, handler, isView3D, isOrder);
			// A .p2d read as vector is always added with ordering on, whatever isOrder says.
			case ".p2d":
				if (type == LayerType.ScatterData)
					return LoadScatterFile (viewer, fileName, layerName, coordSys, handler, isView3D, isOrder);
				else
					return LoadVectorFile (viewer, fileName, layerName, LayerType.Polyline2D, coordSys, handler, isView3D, true);
			case ".bln":
				return LoadVectorFile (viewer, fileName, layerName, LayerType.Shoreline, coordSys, handler, isView3D, isOrder);
			case ".shp":
				return LoadVectorFile (viewer, fileName, layerName, LayerType.Shapefile, coordSys, handler, isView3D, isOrder, iscreatlabel, fields);
			case ".kml":
			case ".kmz":
				return LoadVectorFile (viewer, fileName, layerName, LayerType.Keyhole, coordSys, handler, isView3D, isOrder);
			case ".geo":
				return LoadGeoreferencedImages (viewer, fileName, layerName, coordSys, handler, isView3D, isOrder);
			case ".bpw": case ".sdw": case ".j2w": case ".jgw": case ".pgw":
			case ".tfw": case ".iwg": case ".igw": case ".jpgw": case ".tifw":
				return LoadRasterFile (viewer, fileName, layerName, coordSys, handler, isView3D, isOrder);
			case ".dae":
				return LoadVectorDAEFile (viewer, fileName, layerName, LayerType.Polyline2D, coordSys, handler, viewer.Bounds.Centroid, isView3D, isOrder);
			case ".adcp":
				return LoadDataFileADCP (viewer, fileName, layerName, coordSys, handler, isView3D, isOrder);
			case ".asc":
			case ".txt":
				if (type == LayerType.ADCP)
				{
					LoadDataFileADCP (viewer, fileName, layerName, coordSys, handler, isView3D, isOrder);
					break;
				}
				// Text files whose first four characters, upper-cased, match "NCOL" or "DSAA" load
				// as DEMs. Otherwise only a scatter request is honored; anything else shows an
				// error and returns null.
				signature = ReadSignature (fileName, 4).ToUpper ();
				if (signature.Equals ("NCOL"))
				{
					return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_ArcGIS_Ascii, coordSys, handler, isView3D, isOrder, data);
				}
				else if (signature.Equals ("DSAA"))
				{
					return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_Surfer_Ascii, coordSys, handler, isView3D, isOrder, data);
				}
				else if (type == LayerType.ScatterData)
				{
					return LoadScatterFile (viewer, fileName, layerName, coordSys, handler, isView3D, true);
				}
				DialogService.Show ("Invalid file format!", "Load " + Utilities.GetDescription (type) + " Layer from file.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				break;
			case ".grd":
				// Grid files are told apart by their signature, and a .grd matching none of the
				// listed ones is read as a Delft3D grid.
				signature = ReadSignature (fileName, 4).ToUpper ();
				if (signature.Equals ("NCOL"))
				{
					return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_ArcGIS_Ascii, coordSys, handler, isView3D, isOrder, data);
				}
				else if (signature.Equals ("DSAA"))
				{
					return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_Surfer_Ascii, coordSys, handler, isView3D, isOrder, data);
				}
				else if (signature.Equals ("DSBB"))
				{
					return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_Surfer_6, coordSys, handler, isView3D, isOrder, data);
				}
				else if (signature.Equals ("DSRB"))
				{
					return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_Surfer_7, coordSys, handler, isView3D, isOrder, data);
				}
				else if (signature.Equals ("HGPC"))
				{
					return LoadDEMFile (viewer, fileName, layerName, LayerType.DEM_VerticalMapper, coordSys, handler, isView3D, isOrder, data);
				}
				return LoadGridFile (viewer, fileName, layerName, LayerType.Grid_Delft3D, coordSys, handler, isView3D, isOrder);
			case ".dat":
				if (type == LayerType.Polyline2D)
				{
					return LoadVectorFile (viewer, fileName, layerName, LayerType.Polyline2D, coordSys, handler, isView3D, isOrder);
				}
				else if (type == LayerType.ScatterData)
				{
					return LoadScatterFile (viewer, fileName, layerName, coordSys, handler, isView3D, isOrder);
				}
				break;
		}
		return null;
	}

	public Layer LoadFromFileScatterLayer (Viewer viewer, string fileName,
		ProjNet.CoordinateSystems.CoordinateSystem coordSys,
		EventHandler<EventArgs> handler = null,
		bool isView3D = false, bool isOrder = true)
	{
		string myDir = Path.GetDirectoryName (fileName);
		string layerName = Path.GetFileNameWithoutExtension (fileName);
		switch (Path.GetExtension (fileName).ToLower ())
		{
			case ".xyz":
			case ".dat":
			case ".txt":
				return LoadScatterFile (viewer, fileName, layerName, coordSys, handler, isView3D, true);
			case ".p2d":
				return LoadVectorFile (viewer, fileName, layerName, LayerType.Polyline2D, coordSys, handler, isView3D, true);
			case ".ldb":
				return LoadVectorFile (viewer, fileName, layerName, LayerType.LandBoundary, coordSys, handler, isView3D, true);

		}
		return null;
	}

	/// <summary>
	/// Passes LayerType.Undefined, so type-dependent files such as .dat, or a .txt without a DEM
	/// signature, produce no layer. Any exception during the dialog or the load is shown in a
	/// message box rather than thrown.
	/// </summary>
	public void OpenLayerFromFile (Viewer viewer, ProjNet.CoordinateSystems.CoordinateSystem coordSys)
	{
		try
		{
			OpenFileDialog o = new OpenFileDialog()
			{
				Title = "Open External Layer",
				Filter = "All Files (*.*)|*.*"
					+ "|Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl"
					+ "|Delft3D RGF Grid (*.grd)|*.grd"
					+ "|Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;"
					+ "*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz"
					+ "|ADCP Data|*.adcp;*.plt;*.txt"
					+ "|Georeferenced Images|*.geo;*.jgw;*.jpgw;*.tfw;*.pgw;*.bpw;*.igw;*.j2w;*.sdw"
					+ "|Raster Images|*.jpg;*.gif;*.png;*.bmp",
				FilterIndex = 1,
				RestoreDirectory = true
			};

			if (o.ShowDialog () == DialogResult.OK)
			{
				LoadLayerFromFile (viewer, LayerType.Undefined, o.FileName, coordSys);
			}
		}
		catch (Exception ex)
		{
			DialogService.Show (ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// Writes a header whose first field is a zero placeholder, then writes the data, then seeks
	/// back to overwrite that field with the record's total byte count, header included, and
	/// returns to the end. Starting at position 40 and ending at 140, it writes 100 at 40 and
	/// returns 140. The stream must support seeking.
	/// </summary>
	public virtual long Save (BinaryWriter writer, int actionType)
	{
		long posBegin = writer.BaseStream.Position;
		SaveHeader (writer, actionType);
		SaveData (writer);
		long posEnd = writer.BaseStream.Position;
		long streamCount = posEnd - posBegin;
		writer.BaseStream.Position = posBegin;
		writer.Write (streamCount);
		writer.BaseStream.Position = posEnd;
		return posEnd;
	}

	/// <summary>
	/// Seeks to position, reads the header and then the layer records, and returns the position
	/// after them for the next reader.
	/// </summary>
	public virtual long Load (BinaryReader reader, long position, bool toCreate)
	{
		reader.BaseStream.Position = position;
		LoadHeader (reader, true);
		LoadData (reader, toCreate);
		return reader.BaseStream.Position;
	}

	/// <summary>
	/// Header layout: an 8-byte size, a 4-byte action type, the current time as an 8-byte OLE
	/// automation date, 4-byte flags and a 16-byte empty GUID, 40 bytes in all.
	/// </summary>
	public virtual void SaveHeader (BinaryWriter writer, int actionType)
	{
		long recSize = 0;
		int flags = 0;
		byte[] ifcId = Guid.Empty.ToByteArray ();
		DateTime time = DateTime.Now;
		writer.Write (recSize);
		writer.Write (actionType);
		writer.Write (time.ToOADate ());
		writer.Write (flags);
		writer.Write (ifcId, 0, ifcId.Length);
	}

	public virtual void LoadHeader (BinaryReader reader, bool loadAction)
	{
		RecordHeader h = Layer.LoadHeader (reader, loadAction);
	}

	/// <summary>
	/// Per layer, in list order: the 16-byte GUID, the visibility flag and the name as a
	/// length-prefixed string. LoadData reads the same sequence.
	/// </summary>
	public virtual void SaveData (BinaryWriter writer)
	{
		int cnt = m_layers.Count;
		writer.Write (cnt);
		for (int i = 0; i < cnt; ++i)
		{
			Layer layer = (Layer)m_layers[i];
			byte[] ifcId = layer.GUID.ToByteArray ();
			writer.Write (ifcId, 0, ifcId.Length);
			writer.Write (layer.IsVisible);
			writer.Write (layer.Name);
		}
	}
	// case of selection, project ...
	public virtual void LoadData (BinaryReader reader, bool toCreate)
	{
		// Records are matched to existing layers by GUID, not by position. A record with no match
		// is still read in full so the stream stays aligned, and no layer is created for it.
		int cnt = reader.ReadInt32 ();
		for (int i = 0; i < cnt; ++i)
		{
			byte[] ifcId = reader.ReadBytes (16);
			Guid guid = new Guid (ifcId);
			Layer layer = null;
			for (int j = 0; j < m_layers.Count; ++j)
			{
				Layer cell = (Layer)m_layers[j];
				if (cell.GUID.Equals (guid))
				{
					layer = cell;
					break;
				}
			}
			bool visible = reader.ReadBoolean ();
			string name = reader.ReadString ();
			if (layer != null)
			{
				layer.IsVisible = visible;
				layer.Name = name;
			}
		}
	}
	#region Selection Functions
	public void ClearSelection ()
	{
		foreach (object obj in m_layers)
		{
			if (obj is Layer)
			{
				((Layer)obj).ClearSelection ();
			}
		}
	}

	/// <summary>
	/// Only Layer entries marked selectable take part, and each receives the same selection object
	/// in list order.
	/// </summary>
	public void SelectByPoint (Selection selection, Point3D pt)
	{
		foreach (object obj in m_layers)
		{
			if (obj is Layer)
			{
				Layer layer = (Layer)obj;
				if (layer.IsSelectable)
					layer.SelectByPoint (selection, pt);
			}
		}
	}

	public void SelectByLine (Selection selection, Point3D pt1, Point3D pt2)
	{
		foreach (object obj in m_layers)
		{
			if (obj is Layer)
			{
				Layer layer = (Layer)obj;
				if (layer.IsSelectable)
					layer.SelectByLine (selection, pt1, pt2);
			}
		}
	}

	public void SelectByRectangle (Selection selection, Point3D pt1, Point3D pt2)
	{
		foreach (object obj in m_layers)
		{
			if (obj is Layer)
			{
				Layer layer = (Layer)obj;
				if (layer.IsSelectable)
					layer.SelectByRectangle (selection, pt1, pt2);
			}
		}
	}

	public void SelectByCirle (Selection selection, Point3D pt1, Point3D pt2)
	{
		foreach (object obj in m_layers)
		{
			if (obj is Layer)
			{
				Layer layer = (Layer)obj;
				if (layer.IsSelectable)
					layer.SelectByCirle (selection, pt1, pt2);
			}
		}
	}

	public void SelectByPolygon (Selection selection, Point3D[] polygon)
	{
		foreach (object obj in m_layers)
		{
			if (obj is Layer)
			{
				Layer layer = (Layer)obj;
				if (layer.IsSelectable)
					layer.SelectByPolygon (selection, polygon);
			}
		}
	}

	/// <summary>
	/// A missing file returns silently. Every Polyline3D in the file is applied as a polygon to
	/// each selectable layer, so several polylines give several selection passes; other object
	/// kinds are ignored.
	/// </summary>
	public void SelectByPolygonFile (Selection selection, string fileName)
	{
		if (!File.Exists (fileName)) return;
		OverlayLayer overlayLayer = new OverlayLayer (m_viewer);
		overlayLayer.ReadFromFile (fileName, true);
		foreach (object obj in overlayLayer.Objects)
		{
			if (obj is Polyline3D)
			{
				Point3D[] polyline = (obj as Polyline3D).ToArray ();
				foreach (object entry in m_layers)
				{
					if (entry is Layer)
					{
						Layer layer = (Layer)entry;
						if (layer.IsSelectable)
							layer.SelectByPolygon (selection, polyline);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as SelectByPolygonFile, except that each polyline is applied as a line selection.
	/// </summary>
	public void SelectByPolylineFile (Selection selection, string fileName)
	{
		if (!File.Exists (fileName)) return;
		OverlayLayer overlayLayer = new OverlayLayer (m_viewer);
		overlayLayer.ReadFromFile (fileName, true);
		foreach (object obj in overlayLayer.Objects)
		{
			if (obj is Polyline3D)
			{
				Point3D[] polyline = (obj as Polyline3D).ToArray ();
				foreach (object entry in m_layers)
				{
					if (entry is Layer)
					{
						Layer layer = (Layer)entry;
						if (layer.IsSelectable)
							layer.SelectByPolyline (selection, polyline);
					}
				}
			}
		}
	}
	#endregion


	#region Ini Functions
	/// <summary>Write IniFile of sections of each layer</summary>
	/// <param name="fo">StreamWriter</param>
	/// <param name="section">Section</param>
	public void WriteIniFile (StreamWriter fo, string section)
	{
		// Sections are named from the one-based list position; for example, the third layer under
		// section "View" writes "View.Layer_3".
		int cnt = 0;
		foreach (Layer lyr in m_layers)
		{
			++cnt;
			// A layer that throws is skipped so the rest are still written, and the context menu
			// is rebuilt after each successful write.
			try
			{
				lyr.WriteIniFile (fo, string.Format ("{0}.Layer_{1}", section, cnt));
				lyr.InitContexMenu ();
			}
			catch { }
		}
	}

	/// <summary>Write IniFile of sections of each layer</summary>
	/// <param name="fi">IniFile</param>
	/// <param name="section">Section</param>
	public void WriteIniFile (IniFile fi, string section)
	{
		// Uses the same section naming as the StreamWriter version, but an exception from any
		// layer propagates and stops the write.
		int cnt = 0;
		foreach (Layer lyr in m_layers)
		{
			++cnt;
			lyr.WriteIniFile (fi, section + string.Format (".Layer_{0}", cnt));
		}
	}

	/// <summary>Read IniFile of sections of each layer</summary>
	/// <param name="fi">IniFile</param>
	/// <param name="section">Section</param>
	/// <param name="lyrCnt">Layer Count</param>
	public void ReadIniFile (IniFile fi, string section, int lyrCnt)
	{
		// Matches sections to layers by name, not position. For each layer it scans sections 1 to
		// lyrCnt, reads each section's layer name into a scratch Layer, and applies the first
		// section whose name matches. Layers with no match keep their settings, and layers sharing
		// a name all read the same first matching section.
		Layer layer = new Layer ();
		foreach (Layer lyr in m_layers)
		{
			for (int i = 1; i <= lyrCnt; i++)
			{
				layer.GetIniLayerName (fi, section + string.Format (".Layer_{0}", i));
				if (lyr.Name == layer.Name)
				{
					lyr.ReadIniFile (fi, section + string.Format (".Layer_{0}", i));
					break;
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Stores the time window later copied into model layers by LoadVectorDAEFile.
	/// </summary>
	public void TakeTime(double TBegin, double TEnd)
	{
		m_Tbegin = TBegin;
		m_Tend = TEnd;
	}

	#region IEnumerable
	/// <summary>
	/// Enumerates the live list, so adding or removing layers during a foreach over the manager
	/// makes List throw.
	/// </summary>
	public IEnumerator<object> GetEnumerator ()
	{
		return m_layers.GetEnumerator ();
	}

	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}
	#endregion
}
