/*
 * Draws a 2D vector (arrow) layer from a model grid's velocity-style component arrays, either at
 * sampled grid cell centroids or at the points of a separate "velocity map" overlay. Update2DH
 * takes the raw component arrays and fills hz with one row per centroid or map point, holding
 * [magnitude, x, y, third component] in display units and tracking the magnitude extremes. Draw,
 * GenerateLables and the export methods all read hz in that same order. Map mode applies only when
 * m_loc_map > 0 and m_loc exists; it requires m_loc to be built before Update2DH so that hz
 * indices line up with the map's points. Settings persist through the ini read and write pair, and
 * ReadIniFile rebuilds the map, data and labels in that order.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.OpenGL;

using OpenTK.Graphics.OpenGL;

using NetTopologySuite.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.Features;

using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
	public class EE_Vector2D : EFDC_Layer
	{
		/// <summary>
		/// User-facing colour limits; m_minVal and m_maxVal below hold the magnitude extremes
		/// actually found in hz, and SetAutoColorRange copies those into these.
		/// </summary>
		protected float m_min;
		protected float m_max;
		protected float m_minVal;
		protected float m_maxVal;
		/// <summary>
		/// Arrow length factor: screen units per unit of vector magnitude. Both constructors
		/// replace this default with the primary screen's horizontal DPI.
		/// </summary>
		protected float m_scale = 96;
		/// <summary>
		/// Arrow shape values passed straight to viewer.DrawVector2D and DrawArrow. m_head is the
		/// fraction of the arrow's length taken by the head, and m_width is the head half-width as
		/// a fraction of that length.
		/// </summary>
		protected float m_position = 0.5F;
		protected float m_head = 0.25F;
		protected float m_width = 0.075F;

		/// <summary>
		/// Raw component arrays as last handed to Update2DH, indexed [component][cell]. They are
		/// kept so that a later Update2DH(null) can rebuild hz, for example after a map or unit
		/// change.
		/// </summary>
		protected float[][] m_data;
		/// <summary>
		/// Processed rows, one per grid cell (centroid mode) or per map point (map mode), each
		/// [magnitude, x, y, third]. A row stays null in map mode where interpolation gave NaN.
		/// </summary>
		protected float[][] hz;
		protected int		m_layer;
		/// <summary>
		/// Skip counts for sampling the grid: a value of s draws every (s+1)th column or row,
		/// starting at index s+1.
		/// </summary>
		protected int		m_skipI;
		protected int		m_skipJ;
		protected int		m_skipK;
		protected bool		m_fill;
		protected bool		m_ready;
		protected bool		m_useramp;

		//velocity map
		protected int		m_loc_map;
		/// <summary>
		/// Regular velocity-map spacing in model units; both are zero when no regular map has been
		/// computed or read.
		/// </summary>
		protected double	m_loc_deltaX;
		protected double	m_loc_deltaY;
		protected string	m_loc_file = "";
		/// <summary>
		/// Velocity-map points. Their polyline point order defines the row order of hz in map mode.
		/// </summary>
		protected OverlayLayer m_loc;

		public int LegendType;
		/// <summary>
		/// When true, arrows are drawn at a constant length of m_scale along the vector's
		/// direction, ignoring magnitude.
		/// </summary>
		public bool isFixedLegth;

        public EE_Vector2D(int id) : base(id)
        {
			m_type = LayerType.Vector2D;
			DpiType dpi_type = DpiType.Effective;
			uint scaleX, scaleY;
			Screen screen = Screen.PrimaryScreen;
			// The effective DPI replaces the field default, so arrow length starts at roughly one
			// inch per unit of magnitude at the screen's DPI.
			screen.GetDpi(dpi_type, out scaleX, out scaleY);
			m_scale = (float) scaleX;

		}

		public EE_Vector2D(int id, Model model, Parameter.Parameter par, float[][] data, View3DType type3D) : base(id, model, par)
		{
			m_type = LayerType.Vector2D; 
			Type3D = type3D;

			//set default
			DpiType dpi_type = DpiType.Effective;
			uint scaleX, scaleY;
			Screen screen = Screen.PrimaryScreen;
			screen.GetDpi(dpi_type, out scaleX, out scaleY);
			m_scale = (float) scaleX;

			//initialize anyways
			m_model = model;
			m_par = par;
			if(m_par != null)
			{
				//set layer name and units
				Name = m_par.Name;
				m_units = m_par.DisplayUnits;
			}

			// With no data the layer keeps an empty hz, and Draw and GenerateLables return early
			// until Update2DH is given values.
			if(data != null)
			{
				//set default velocity maps
				if(m_loc_map == 1)
				{
					InitializeVelMap();
				}

				//initialize values
				Update2DH(data);
				GenerateLables();
			}

			//add manupulate layer to context menu
   			InitContexMenu();
		}

		/// <summary>
		/// Each display setter calls ClearDisplayList so the next Draw rebuilds the arrows with the
		/// new value.
		/// </summary>
		public float Scale { get { return m_scale; } set { m_scale = value; ClearDisplayList(); } }
		public float Position { get { return m_position; } set { m_position = value; ClearDisplayList(); } }
		public float HeadLength { get { return m_head; } set { m_head = value; ClearDisplayList(); } }
		public float HeadWidth { get { return m_width; } set { m_width = value; ClearDisplayList(); } }
		public bool FilledHead { get { return m_fill; } set { m_fill = value; ClearDisplayList(); } }
		public int SkipI { get { return m_skipI; } set {  if(m_skipI != value) { m_skipI = value; } ClearDisplayList(); } }
		public int SkipJ { get { return m_skipJ; } set {  if(m_skipJ != value) { m_skipJ = value; } ClearDisplayList(); } }
		public int SkipK { get { return m_skipK; } set { if(m_skipK != value) { m_skipK = value; } ClearDisplayList(); } }
		public bool UseRamp { get { return m_useramp; } set { if(m_useramp != value) { m_useramp = value; } ClearDisplayList(); } }

		public int VelMapOpt { get { return m_loc_map; } set { if(m_loc_map != value) { m_loc_map = value; } ClearDisplayList(); } }

		public float[][] Values { get { return hz; } }
		/// <summary>
		/// Returns the x component (hz column 1), or 0 when hz has not been built or the value is
		/// NaN.
		/// </summary>
		public float VX(int index)
		{
			if(hz != null)
			{
				if(float.IsNaN(hz[index][1]))
				{ return 0; }
				else
				{ return hz[index][1]; }
			}
			else
			{ return 0; }
		}
		/// <summary>
		/// Returns the y component (hz column 2), substituting 0 for NaN.
		/// </summary>
		public float VY(int index) { if(float.IsNaN(hz[index][2])) { return 0; } else { return hz[index][2]; }  }

		public string VelMapFile { get { return m_loc_file; } set {  m_loc_file = value; } }
		public double VelDeltaX { get { return m_loc_deltaX; } }
		public double VelDeltaY { get { return m_loc_deltaY; } }

		public float Min { get { return m_min; } set { m_min = value; ClearDisplayList(); } }
		public float Max { get { return m_max; } set { m_max = value; ClearDisplayList(); } }
		public float MinVal { get { return m_minVal; } }
		public float MaxVal { get { return m_maxVal; } }

		/// <summary>
		/// Returns the centroid of grid cell i with Z taken from hz column n (0 = magnitude by
		/// default). It returns null when the model, grid or hz is missing, or when i is outside
		/// either the cell list or hz.
		/// </summary>
		public Point3D Point3D(int i, int n = 0)
		{
			if(m_model == null || m_model.Grid == null || hz == null || i < 0 || i >= m_model.Grid.Cells.Count || i >= hz.Length)
			{
				return null;
			}

			Cell cell = m_model.Grid.Cells[i];
			return new Point3D(cell.Xc, cell.Yc, hz[i][n]);
		}
		
		/// <summary>
		/// Rebuilds text labels from hz, walking the same points in the same order as Draw. Each
		/// label shows column 0 (the magnitude) formatted with m_label_format. Only positive
		/// magnitudes get a label, so zero-velocity points stay unlabelled.
		/// </summary>
		public void GenerateLables()
		{	//clear the list
			m_label_list.Clear();

			//don't do anything if this is a 3D layer
			if(m_isView3D || hz == null)
			{ return; }

			if(m_loc_map > 0 && m_loc != null)
			{
				LabelStyle ls = new LabelStyle();

				// i advances once per map point, including null rows, so it stays aligned with the
				// hz rows built by BuildLocationValues.
				int i = 0;
				foreach(Object ob in m_loc.Objects)
				{
					if(ob is Polyline3D)
					{
						foreach(Point3D pt in (ob as Polyline3D).Points)
						{
							if(hz[i] == null) { i++; continue; }
							float vx = hz[i][0], vy = hz[i][1], vz = hz[i][2];

							if(vx > 0)
							{
								TextLabel tl = new TextLabel(pt, vx.ToString(m_label_format), ls);
								m_label_list.Add(tl);
							}
							i++;//i through monitored cells
						}
					}
				}
			}
			else
			{
				// Grid indices are 1-based. For example, with m_skipJ = 1 the rows visited are J =
				// 2, 4, 6, ….
				for(int J = m_skipJ + 1; J <= m_model.Grid.JC; J += (m_skipJ+1))
				{
					for(int I = m_skipI + 1; I <= m_model.Grid.IC; I += (m_skipI+1))
					{
						Cell cell = m_model.Grid.Cell(I, J);
						if(cell != null && cell.IsActive)
						{
							// Cell IDs are 1-based, while hz rows are 0-based in grid cell order.
							int i = cell.ID - 1;
							float vx = hz[i][0], vy = hz[i][1], vz = hz[i][2];

							if(vx > 0)
							{
								TextLabel tl = new TextLabel(cell.Xc, cell.Yc, 0.0, vx.ToString(m_label_format));
								m_label_list.Add(tl);
							}
						}
					}//i through cell
				}//j through cell
			}
		}

		/// <summary>
		/// Initialize map to db grid
		/// </summary>
		public void InitializeVelMap()
		{
			// Takes the layer bounds divided by the cell counts as an average cell size, then
			// rounds it to a coarser spacing. Under 100, it becomes round(d/10)*50: 37 → 3.7 → 4 →
			// 200. Otherwise it becomes round(d/100)*500: 340 → 3.4 → 3 → 1500. An average below 5
			// rounds to 0, and then no map is built.
			m_loc_deltaX = (m_bounds.Max.X - m_bounds.Min.X)/m_model.Grid.IC;
			m_loc_deltaY = (m_bounds.Max.Y - m_bounds.Min.Y)/m_model.Grid.JC;

			if(m_loc_deltaX < 100)
			{ m_loc_deltaX = Math.Round(m_loc_deltaX/10, 0) * 50; }
			else
			{ m_loc_deltaX = Math.Round(m_loc_deltaX/100, 0) * 500; }

			if(m_loc_deltaY < 100)
			{ m_loc_deltaY = Math.Round(m_loc_deltaY/10, 0) * 50; }
			else
			{ m_loc_deltaY = Math.Round(m_loc_deltaY/100, 0) * 500; }


			if(m_loc_deltaX != 0 && m_loc_deltaY != 0)
			{
				BuildVelMap(m_loc_deltaX, m_loc_deltaY);
			}
		}

		/// <summary>
		/// Build map from shape file 
		/// </summary>
		/// <param name="fileName"></param>
		public void BuildVelMap(string fileName)
		{
			// Remembering the file name lets WriteIniFile persist it, and lets ReadIniFile rebuild
			// the map from the same file.
			m_loc_file = fileName;

			OverlayLayer lay = new OverlayLayer();
            lay.ReadFromFile(fileName, true);
			BuildVelMap(lay);
		}

		/// <summary>
		/// Build map on a regular spacing
		/// </summary>
		/// <param name="deltaX"></param>
		/// <param name="deltaY"></param>
		public void BuildVelMap(double deltaX, double deltaY)
		{
			// Clearing the file name marks the map as a regular spacing rather than a file, so
			// ReadIniFile rebuilds it from DeltaX and DeltaY instead.
			m_loc_file = "";
			m_loc_deltaX = deltaX;
			m_loc_deltaY = deltaY;
			m_loc = CreateVelMapLayer(deltaX, deltaY);
		}

		/// <summary>
		/// Merges every polyline of the read layer into one polyline, keeping only points that fall
		/// inside at least one grid cell. The cell search stops at the first hit, so each point is
		/// kept once.
		/// </summary>
		private void BuildVelMap(OverlayLayer lay)
		{
			m_loc = new OverlayLayer();

			//copy selcted layers
			Polyline3D newPL = new Polyline3D();
			// The layer bounds are reset and then grown only from the kept points, so later Zoom
			// to Layer and InitializeVelMap work from the map's extent.
			this.Bounds.Reset();
			
			foreach(Object ob in lay.Objects)
			{
				if(ob is Polyline3D)
				{
					foreach(Point3D pt in (ob as Polyline3D).Points)
					{
						foreach(Cell cell in m_model.Grid.Cells)
						{
							if(cell.IsPointInside(pt.X, pt.Y))
							{
								newPL.Add(pt);
								break;
							}
						}
					}
				}
			}

			this.Bounds.Check(newPL.Bounds);
			m_loc.Add(newPL);
			// hz is not rebuilt here; callers such as ReadIniFile follow with Update2DH so the
			// rows match the new point order.
			ClearDisplayList();
		}

		/// <summary>
		/// Create new overlay layer
		/// </summary>
		/// <param name="deltaX"></param>
		/// <param name="deltaY"></param>
		private OverlayLayer CreateVelMapLayer(double deltaX, double deltaY)
		{
			// Lays a regular lattice starting one unit inside the lower-left corner of the bounds.
			// It then keeps, for each grid cell, only the first lattice point in list order that
			// lies inside that cell. Each cell therefore contributes at most one point, and
			// lattice points in cells already represented are dropped.
			Cursor.Current = Cursors.WaitCursor;

			OverlayLayer lay = new OverlayLayer();
			var coordinateSystem = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			lay.SetCoordSys(coordinateSystem, false);

			Polyline3D newPL = new Polyline3D();
			newPL.CoordSys = lay.CoordSys;

			List<Point3D> points = new List<Point3D>();
			// In a 3D view the lattice covers the viewer's bounds instead of the layer's own
			// bounds.
			if(m_viewer != null && m_isView3D)
			{
				for (double x = m_viewer.Bounds.Min.X+1; x < m_viewer.Bounds.Max.X; x += deltaX)
				{
					for (double y = m_viewer.Bounds.Min.Y+1; y < m_viewer.Bounds.Max.Y; y += deltaY)
					{
						points.Add(new Point3D(x, y, 0));
					}
				}
			}
			else
			{
				for (double x = m_bounds.Min.X+1; x < m_bounds.Max.X; x += deltaX)
				{
					for (double y = m_bounds.Min.Y+1; y < m_bounds.Max.Y; y += deltaY)
					{
						points.Add(new Point3D(x, y, 0));
					}
				}
			}

			// Get the total count of points without calling it in the loop body
			int countP = points.Count;

			// Get the total cell count (LC) once
			int CellCount = m_model.Grid.LC;

			// Create a thread-safe collection to store the results
			ConcurrentBag<Point3D> results = new ConcurrentBag<Point3D>();

			// Use Parallel.For to parallelize the loop
			Parallel.For(0, CellCount, (cellIndex) =>
			{
				Cell cell = m_model.Grid.Cells[cellIndex];

				// Iterate over the points to check if they are inside the cell
				for (int ptIndex = 0; ptIndex < countP; ptIndex++)
				{
					Point3D pt = points[ptIndex];
					if (cell.IsPointInside(pt.X, pt.Y))
					{
						// Add points inside the cell to the concurrent bag
						results.Add(pt);
						break; // Once a point is found inside a cell, break to avoid unnecessary checks
					}
				}
			});

			// Add points to the polyline collection (after parallel processing)
			newPL.AddPoints(results.ToList());
			points = null; // Set points to null after the collection is done

			lay.Add(newPL);

			Cursor.Current = Cursors.Default;

			return lay;
		}

		/// <summary>
		/// Export velocity map
		/// </summary>
		/// <param name="delX"></param>
		/// <param name="delY"></param>
		/// <param name="fileName"></param>
		public void ExportVelMap(double delX, double delY, String fileName)
		{
			// Builds a separate lattice with the given spacing for export only, leaving the
			// layer's own m_loc unchanged.
			OverlayLayer lay = CreateVelMapLayer(delX, delY);

			var coordinateSystem = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			lay.SetCoordSys(coordinateSystem, false);

			bool btemp = lay.ExportToFile(fileName, lay.CoordSys);
			if(btemp == true)
			{
				// Nothing is shown when ExportToFile returns false.
				DialogService.Show("Data have been exported successfully to\n" + fileName);
			}
		}

		/// <summary>
		/// Cleat velocity map
		/// </summary>
		public void ClearVelMap()
		{
			// Turns map mode off, then still recomputes the default regular spacing and lattice.
			// m_loc stays populated but is ignored while m_loc_map is 0.
			m_loc_map = 0;
			InitializeVelMap();
		}

		/// <summary>
		/// Writes tab-separated X, Y and 0 for each active cell in the same skipped sampling used
		/// by Draw. Any I/O exception is reported through CommonLib instead of being thrown.
		/// </summary>
		public void ExportCentroids(string fileName)
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(fileName))
				{
					for(int J = m_skipJ + 1; J <= m_model.Grid.JC; J += (m_skipJ+1))
					{
						for(int I = m_skipI + 1; I <= m_model.Grid.IC; I += (m_skipI+1))
						{
							Cell cell = m_model.Grid.Cell(I, J);
							if(cell != null && cell.IsActive)
							{ sw.WriteLine("{0}\t{1}\t{2}", cell.Xc, cell.Yc, 0); }
						}
					}
				}
			}
			catch(Exception e)
			{
				CommonLib.ShowReadWriteFileError(fileName, e);
			}
		}

		public void SetAutoColorRange()
		{
			m_min = m_minVal;
			m_max = m_maxVal;
			// The ramp must be given the same limits, because Draw colours arrows through
			// m_colorramp rather than m_min and m_max.
			m_colorramp.SetLimits(m_min, m_max);
		}

		/// <summary>
		/// Re-expresses stored values in the new unit system by passing them through
		/// m_par.DisplayValue. This covers hz columns 0 to 2, the colour limits and the ramp
		/// limits. It is skipped when the unit system is unchanged, or when the parameter has no
		/// defined unit system.
		/// </summary>
		public override void ChangeUnitSystem(UnitSystem unit_system, bool change = true)
		{
			if(m_unit == unit_system)
			{ return; }
			m_unit = unit_system;

			//has this layer been associated with any parameter
			if(m_par != null && m_par.UnitSystem != UnitSystem.None_Defined)
			{
				//get the current min/mix limits
				if(hz != null)
				{
					for(int i = 0; i < hz.Length; i++)
					{
						if(hz[i] == null) continue;
						// Only columns 0 to 2 (magnitude, x, y) are converted here; column 3 keeps
						// its earlier units.
						for(int j = 0; j < 3; j++)
						{
							hz[i][j] = (float)(m_par.DisplayValue(hz[i][j]));
						}
					}
				}

				m_min = (float)(m_par.DisplayValue(m_min));
				m_max = (float)(m_par.DisplayValue(m_max));
				if(m_colorramp != null)
				{
					float vmin = (float)(m_par.DisplayValue(m_colorramp.MinValue));
					float vmax = (float)(m_par.DisplayValue(m_colorramp.MaxValue));
					m_colorramp.SetLimits(vmin, vmax);
				}
			}
		}

		#region public void Update2DH(float[][] values)

		/// <summary>
		/// Update 2D horizontal arrows using new set of values
		/// </summary>
		/// <param name="values"></param>
		public void Update2DH(float[][] values)
		{
			// A null argument keeps the previously stored arrays, so settings changes can rebuild
			// hz without new data.
			if(values != null)
			{ m_data = values; }

			if(m_data == null)
			{ return; }

			// Zeroed here so that when hz is not rebuilt, the extremes are not left over from an
			// earlier dataset.
			m_minVal = 0;
			m_maxVal = 0;

			bool bReady = false;
			// Map mode is attempted first. If it has no points to work with it returns false, and
			// the layer falls back to one row per grid cell.
			if(m_loc_map > 0 && m_loc != null)
			{  bReady = BuildLocationValues(m_data); }

			if(!bReady)
			{ BuildCentroidValues(m_data); }

			//check and set limits for color ramp
			if(m_colorramp.IsAuto)
			{ SetAutoColorRange(); }

			m_ready = true;
		}

		#region private void BuildCentroidValues(float[][] values)
		/// <summary>
		/// Build velocity for all grid centroids
		/// </summary>
		/// <param name="values"></param>
		private void BuildCentroidValues(float[][] values)
		{
			// One row per grid cell, with values[0] and values[1] as x and y. The magnitude is
			// their Euclidean norm: x = 3 and y = 4 give a magnitude of 5. values[2], when
			// present, is stored in column 3, and column 3 is 0 otherwise.
			float vx;
			m_minVal = float.MaxValue;
			m_maxVal = float.MinValue;

			hz = new float[m_model.Grid.LC][];
			for(int i = 0; i < m_model.Grid.LC; i++)
			{
				hz[i] = new float[4];
				double mag = 0;
				for(int j = 0; j < 2; j++)
				{
					// Converted to display units when a parameter is attached; otherwise raw
					// values are stored.
					vx = (float)(m_par == null ? values[j][i] : m_par.DisplayValue(values[j][i]));
					hz[i][j+1] = vx;
					mag += vx*vx;
				}
				mag = Math.Sqrt(mag);
				hz[i][0] = (float)mag;
				if(values.Length > 2)
				{ hz[i][3] = (float)(m_par == null ? values[2][i] : m_par.DisplayValue(values[2][i])); }

				//record extreams
				if(m_maxVal < mag)
				{  m_maxVal = (float)mag; }
				if(m_minVal > mag)
				{  m_minVal = (float)mag; }
			}
		}
		#endregion

		#region private bool BuildLocationValues(float[][] values)
		/// <summary>
		/// Build velocity for monitor points
		/// </summary>
		/// <param name="values"></param>
		private bool BuildLocationValues(float[][] values)
		{
			//sanity check
			if(m_loc == null)
			{ return false; }

			//count the number of layers with points
			int pointCount = 0;
			foreach(Object ob in m_loc.Objects)
			{
				if(ob is Polyline3D)
				{
					pointCount += (ob as Polyline3D).PointCount;
				}
			}
			if(pointCount == 0)
			{ return false; }

			//set up data
			double[] 	cell_x = new double[m_model.Grid.LC];
			double[] 	cell_y = new double[m_model.Grid.LC];
			float[] 	hx = new float[m_model.Grid.LC];
			float[] 	hy = new float[m_model.Grid.LC];
			float[] 	hzc = new float[m_model.Grid.LC];

			//build data in arrays
			float max = 0F;
			for(int i = 0; i < m_model.Grid.LC; i++)
			{
				Cell cell = m_model.Grid.Cells[i];
				// The tallest SelectionHeight plus 10 becomes the Z of every map point, which
				// lifts map arrows above the grid surface and gives shapefile points their Z.
				max = (cell.SelectionHeight > max ? cell.SelectionHeight : max);
				cell_x[i] = cell.Xc;
				cell_y[i] = cell.Yc;
				hx[i] =(float)( m_par == null ? values[0][i] : m_par.DisplayValue(values[0][i]));
				hy[i] =(float)( m_par == null ? values[1][i] : m_par.DisplayValue(values[1][i]));
				if(values.Length > 2)
				{ hzc[i] = (float)(m_par == null ? values[2][i] : m_par.DisplayValue(values[2][i])); }
			}

			max += 10F;
			
			hz = new float[pointCount][];
			// If every point is NaN, these stay at float.MinValue and float.MaxValue, and
			// SetAutoColorRange would pass those on.
			m_maxVal = float.MinValue;
			m_minVal = float.MaxValue;
			int ind = 0;
			foreach(Object ob in m_loc.Objects)
			{
				if(ob is Polyline3D)
				{
					foreach(Point3D pt in (ob as Polyline3D).Points)
					{
                        float vx = Interpolation2D.Interpolate_XYZ((double)pt.X, (double)pt.Y, cell_x, cell_y, hx, float.NaN, 3.0, 3);
                        float vy = Interpolation2D.Interpolate_XYZ((double)pt.X, (double)pt.Y, cell_x, cell_y, hy, float.NaN, 3.0, 3);
						float vZ = Interpolation2D.Interpolate_XYZ((double)pt.X, (double)pt.Y, cell_x, cell_y, hzc, float.NaN, 3.0, 3);
						if(!float.IsNaN(vx) && !float.IsNaN(vy))
						{
							float mag = (float)(Math.Sqrt((double)(vx*vx + vy*vy)));
							hz[ind] = new float[4];
							hz[ind][0] = mag;
							hz[ind][1] = vx;
							hz[ind][2] = vy;
							hz[ind][3] = vZ;

							//record extreams
							if(m_maxVal < mag)
							{  m_maxVal = mag; }
							if(m_minVal > mag)
							{  m_minVal = mag; }
						}
						ind++;
						pt.Z = max;
					}
				}
			}

			return true;
		}
		#endregion

		#endregion

		#region public override void Draw3D(Viewer viewer, bool selectionMode = false)
		/// <summary>
		/// Draw 3D 
		/// </summary>
		/// <param name="viewer"></param>
		/// <param name="selectionMode"></param>
		public override void Draw3D(Viewer viewer, bool selectionMode = false)
		{
			// Uses the same drawing as 2D; the height of each arrow comes from Type3D or from the
			// map point Z.
			Draw(viewer);
		}
		#endregion

		#region public override void Draw(Viewer viewer)
		/// <summary>
		/// Standard
		/// </summary>
		/// <param name="viewer"></param>
		public override void Draw(Viewer viewer)
		{
			if(!m_visible || hz == null)
			{  return; }

			// Refreshes _toViewer and _fromViewer before they are used. m_scale is then turned
			// from screen units into model distance, so arrow length stays constant on screen when
			// zooming.
			UpdateTransformations(viewer);
			
			double scale = viewer.Distance(m_scale, _fromViewer);
			Color lc = m_line.Color;

			//set up drawinging
			GL.Disable(EnableCap.Light0);
			GL.Disable(EnableCap.Lighting);

			if(m_line.Width > 0)
			{ GL.LineWidth(m_line.Width); }

			// The ramp is used only when it has at least two colours and the user enabled it;
			// otherwise every arrow uses the line colour.
			bool useramp = (m_colorramp != null && m_colorramp.Count > 1 && UseRamp);
			GL.Color4(lc);

			if(m_loc_map > 0 && m_loc != null)
			{
				int i = 0;
				foreach(Object ob in m_loc.Objects)
				{
					if(ob is Polyline3D)
					{
						foreach(Point3D pt in (ob as Polyline3D).Points)
						{
							if(hz[i] == null) { i++; continue; }
							// Here vx holds column 0 (the magnitude, used for the ramp colour),
							// while vy and vz hold the x and y components that set the arrow's
							// direction and length.
							float vx = hz[i][0], vy = hz[i][1];
							float vz = hz[i][2];
							if(useramp)
							{
								lc = m_colorramp.Interpolate(vx, false);
								GL.Color4(lc);
							}
							// For fixed length, only the direction is taken from atan2(y, x), so
							// (3, 4) and (30, 40) draw identical arrows of length scale.
							if(isFixedLegth)
							{
								double angle = Math.Atan2(vz, vy);
                                viewer.DrawVector2D(pt.X, pt.Y, pt.Z, scale*Math.Cos(angle), scale*Math.Sin(angle), m_position, m_head, m_width, m_fill, (m_line.Width > 0), _toViewer);
							}
							else
							{
                                // Proportional arrows: model-space length is the component times
                                // scale, so a magnitude of 2 draws twice as long as a magnitude of
                                // 1.
                                viewer.DrawVector2D(pt.X, pt.Y, pt.Z, vy*scale, vz*scale, m_position, m_head, m_width, m_fill, (m_line.Width > 0), _toViewer);
							}

							i++;//i through monitored cells
						}
					}
				}
			}
			else
			{
				for(int J = m_skipJ + 1; J <= m_model.Grid.JC; J += (m_skipJ+1))
				{
					for(int I = m_skipI + 1; I <= m_model.Grid.IC; I += (m_skipI+1))
					{
						Cell cell = m_model.Grid.Cell(I, J);
						if(cell != null && cell.IsActive)
						{
							int i = cell.ID - 1;
							float vx = hz[i][0], vy = hz[i][1];
							float vz = hz[i][2];
							if(useramp)
							{
								lc = m_colorramp.Interpolate(vx, false);
								GL.Color4(lc);
							}
							float height = 0;
							// Arrow height follows the active 3D view: the water surface, the bed
							// elevation (BELV), or the selection height plus 10 for vector
							// surfaces. It is 0 for any other view.
							if(Type3D == View3DType.SurfaceGradient || Type3D == View3DType.SurfaceShade)
							{ height = cell.SurfaceElevation; }
							else if(Type3D == View3DType.BottomGradient || Type3D == View3DType.BottomShade)
							{ height = cell.BELV; }
							else if(Type3D == View3DType.VectorSurface)
							{ height = cell.SelectionHeight+10; }

							if(isFixedLegth)
							{
								double angle = Math.Atan2(vz, vy);
								viewer.DrawVector2D(cell.Xc, cell.Yc, height, scale*Math.Cos(angle), scale*Math.Sin(angle), m_position, m_head, m_width, m_fill, (m_line.Width > 0), _toViewer);
							}
							else
							{
								viewer.DrawVector2D(cell.Xc, cell.Yc, height, vy*scale, vz*scale, m_position, m_head, m_width, m_fill, (m_line.Width > 0), _toViewer);
							}
						}
					}//i through cell
				}//j through cell
			}

			if( IsLabeled )
			{
				m_label_list.Draw(viewer, _toViewer);
			}
		}
		#endregion

		/// <summary>
		/// Draws one arrow with GDI+ from pt1 to the tip at pt2. The head base sits head×length
		/// back from the tip, and its corners are offset perpendicularly by width times the arrow
		/// vector. For example, (0,0)→(100,0) with 0.25 and 0.075 gives the base (75,0) and the
		/// corners (75,−7.5) and (75,7.5). A legend arrow uses a fresh 1-pixel pen and fixed head
		/// proportions.
		/// </summary>
		public void DrawArrow(Graphics g, PointF pt1, PointF pt2, bool isLegend = false)
		{
			Pen p = (isLegend ? new Pen(m_line.Color, 1) : m_line);
			float head = (isLegend ? 0.25F : m_head);
			float width = (isLegend ? 0.075F : m_width);

			float deltaX, deltaY, xX, yY;
			deltaX = pt2.X - pt1.X;
			deltaY = pt2.Y - pt1.Y;

			xX = width*deltaY;
			yY = width*deltaX;

			PointF mpt = new PointF(pt2.X - head*deltaX, pt2.Y - head*deltaY);
			PointF[] ppts = new PointF[3];
			ppts[0] = pt2;
			ppts[1] = new PointF(mpt.X + xX, mpt.Y - yY);
			ppts[2] = new PointF(mpt.X - xX, mpt.Y + yY);

			// A zero-width pen suppresses the shaft, but the head is still drawn.
			if(p.Width > 0)
			{ g.DrawLine(p, pt1, pt2); }
			if(m_fill)
			{ 
				g.FillPolygon(new SolidBrush(p.Color), ppts); 
				g.DrawPolygon(p, ppts);
			}
			else 
			{ 
				g.DrawLine(p, ppts[0], ppts[1]); 
				g.DrawLine(p, ppts[0], ppts[2]); 
			}
		}

		/// <summary>
		/// Builds the legend caption for an arrow of the given screen width. In proportional mode
		/// the value is width/m_scale in the layer units, so a 96-unit arrow with m_scale 96 reads
		/// as 1. In fixed-length mode only a caption with the unit prefix is returned.
		/// </summary>
		public string ScaleFormat(float width)
		{
			if(isFixedLegth)
			{
				float val = (float)(this.Parameter.DisplayValue(m_scale/width));
				return string.Format("Fixed Length {0}", Units.AsPrefix());
			}
			else
			{
				return ((double)(width/m_scale)).ToString(m_label_format) + " " + Units.Abbr;
			}
		}

		#region public override void ChangePropertiesClick(System.Object sender, System.EventArgs e)
        /// <summary>
        /// Shows the options dialog modally, then refreshes the manager's data and raises the
        /// properties-changed event regardless of how the dialog was closed.
        /// </summary>
        public override void ChangePropertiesClick(System.Object sender, System.EventArgs e)
        {
			frmVector2DOptions fAGLY = new frmVector2DOptions(this);
			Utilities.SetControlCenter(Manager.Parent, fAGLY);
			fAGLY.ShowDialog(Manager.Parent);

			//refresh layer
			m_manager.RefreshData(null);
			
			//call any attached properties click defined at higher level
			OnPropertiesChanged(sender, e);
		}
		#endregion

        #region public override ContextMenuStrip InitContexMenu()
        /// <summary>
		/// Initialize context menu
		/// </summary>
		public override ContextMenuStrip InitContexMenu()
		{
			//rebuild
			m_menu = new ContextMenuStrip();

			//add biult-in options
			m_menu.Items.Add( new ToolStripMenuItem( "Properties ...", null, ChangePropertiesClick) );
			if(!m_isView3D)
			{ m_menu.Items.Add( new ToolStripMenuItem( "Zoom to Layer", null, ViewExtentClick) ); }
			m_menu.Items.Add( new ToolStripMenuItem( "Edit ...", null, ModifyDataClick) );
			if(!this.FixedLayer)
			{ AddMenuItem( "Time Aggregate ...", AggregateLayerClick); }//add statistics
			m_menu.Items.Add( new ToolStripMenuItem( "Export to ...", null, ExportDataClick) );
			m_menu.Items.Add( new ToolStripMenuItem( "Remove", null, RemoveLayerClick) );
			
			//return
			return m_menu;
		}
        #endregion

		#region public void AggregateLayerClick(object sender, EventArgs e)
		public void AggregateLayerClick(object sender, EventArgs e)
		{
			// Needs a manager with a live control, because a confirmed aggregation is shown by
			// invalidating that control.
			if(m_manager != null && m_manager.Control != null)
			{
				frmTimeAggregate frmAgg = new frmTimeAggregate(m_manager, this, this.TimeArray);
				Utilities.SetControlCenter(Manager.Parent, frmAgg);
				if(frmAgg.ShowDialog(Manager.Parent) == DialogResult.OK)
				{
					m_manager.Control.Invalidate();
				}
			}
		}
		#endregion

		#region public void ExportDataClick(object sender, System.EventArgs e)
		public void ExportDataClick(object sender, System.EventArgs e)
		{
			bool bSuccess = false;
			try
			{
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Title = "Save Data File";
				saveFileDialog.Filter = "Tecplot Files (*.plt;*.szplt)|*.plt;*.szplt|All Files (*.*)|*.*|Data Files (*.dat)|*.dat|Shapefile (*.shp)|*.shp";
				saveFileDialog.FilterIndex = 1;
				saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
				if(saveFileDialog.ShowDialog(Manager.Parent) == DialogResult.OK)
				{
					FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
					// FilterIndex is 1-based and follows the order of the Filter string. Tecplot
					// uses its own writer; "All Files" and ".dat" both write the tab-separated
					// text format; ".shp" writes a shapefile.
					switch(saveFileDialog.FilterIndex)
					{
						case 1: bSuccess = ExportTecplot(saveFileDialog.FileName); break;
					    case 2: case 3: bSuccess = ExportVectorData(saveFileDialog.FileName); break;
						case 4: bSuccess = ExportShapefile(saveFileDialog.FileName); break;
					}
					if(bSuccess == true)
					{
						DialogService.Show("Exported successfully to " + saveFileDialog.FileName);
					}
				}
			}
			catch (System.Exception ex)
			{
				DialogService.Show(ex.Message, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		private float Magnitude(float x, float y)
		{
			return (float)Math.Sqrt(x * x + y * y);
		}
	
		private float Direction(float x, float y)
		{
			// Converts radians to degrees. atan2(x, y) measures the angle clockwise from the +y
			// axis, and negative results are wrapped up by 360. For example, (1, 0) gives 90 and
			// (−1, 0) gives 270.
			float dir = (float)(57.29577951308232 * Math.Atan2(x, y));
			for(; dir < 0; dir += 360) ;
			return dir;
		}

		/// <summary>
		/// Writes one tab-separated row per point that has valid x and y: position, the x, y and
		/// third components, magnitude and direction. It walks the same points and skipping as
		/// Draw. The tecplot flag is not read in this method.
		/// </summary>
		public void ExportVectorData(StreamWriter fo, bool tecplot=false)
		{
			float mag, vx, vy, vz;

			if(m_loc_map > 0 && m_loc != null)
			{
				int i = 0;
				foreach(Object ob in m_loc.Objects)
				{
					if(ob is Polyline3D)
					{
						foreach(Point3D pt in (ob as Polyline3D).Points)
						{
							if(hz[i] == null) { i++; continue; }
							mag = hz[i][0];
							vx = hz[i][1];
							vy = hz[i][2];
							vz = hz[i][3];

							// The magnitude is recomputed from x and y rather than taken from
							// column 0, so it matches the written components.
							if(!float.IsNaN(vx) && !float.IsNaN(vy))
							{	
							    fo.WriteLine("{0}\t{1}\t{2:F6}\t{3:F6}\t{4:F6}\t{5:F3}\t{6:F3}", 
								pt.X, pt.Y, vx, vy, vz, Magnitude(vx,vy), Direction(vx, vy));
							}

							i++;//i through monitored cells
						}
					}
				}
			}
			else
			{
				for(int J = m_skipJ + 1; J <= m_model.Grid.JC; J += (m_skipJ+1))
				{
					for(int I = m_skipI + 1; I <= m_model.Grid.IC; I += (m_skipI+1))
					{
						Cell cell = m_model.Grid.Cell(I, J);
						if(cell != null && cell.IsActive)
						{
							int i = cell.ID - 1;
							mag = hz[i][0];
							vx = hz[i][1];
							vy = hz[i][2];
							vz = hz[i][3];

							if(!float.IsNaN(vx) && !float.IsNaN(vy))
							{
							    fo.WriteLine("{0}\t{1}\t{2:F6}\t{3:F6}\t{4:F6}\t{5:F3}\t{6:F3}", 
								cell.Xc, cell.Yc, vx, vy, vz, Magnitude(vx,vy), Direction(vx, vy));
							}
						}
					}//i through cell
				}//j through cell
			}
		}

		/// <summary>
		/// Writes a Tecplot-style TITLE and VARIABLES header ahead of the rows. Success is judged
		/// by whether the file exists afterwards, and any exception is reported and turned into
		/// false.
		/// </summary>
		public bool ExportVectorData(string fileName)
		{
			try
			{		
				Cursor.Current = Cursors.WaitCursor;
				using ( StreamWriter sw = new StreamWriter(fileName) )
				{		
					//write out header
					sw.WriteLine("TITLE = \"{0}\"", Parameter.Desc);
					sw.WriteLine("VARIABLES = \"X\", \"Y\", \"VX\", \"VY\", \"VZ\", \"Magnitude\", \"Direction\"");
					ExportVectorData(sw);
				}
				Cursor.Current = Cursors.Default;
				return File.Exists(fileName);
			}
			catch(Exception e)
			{
				Cursor.Current = Cursors.Default;
				CommonLib.ShowReadWriteFileError(fileName, e);
			}
			return false;
		}

		/// <summary>
		/// Writes one feature per valid point, with attributes matching the text export. In map
		/// mode each feature is a 3D point whose Z is the lifted height from BuildLocationValues;
		/// in grid mode each feature is the cell's polygon outline. A projection file for the
		/// model's UTM zone is written beside the shapefile.
		/// </summary>
		public bool ExportShapefile(string fileName)
		{
			float mag, vx, vy, vz;

			//values
			int i = 0;
			int j = 0;

			//shapefile variables
			GeometryFactory geometryFactory = new GeometryFactory();
			ShapefileDataWriter writer = new ShapefileDataWriter(fileName, geometryFactory);
			var header = new DbaseFileHeader();

            // Add fields along with their desired type, length and decimal
            header.AddColumn("X", 'N', 10, 3);
			header.AddColumn("Y", 'N', 10, 3);
			header.AddColumn("VX", 'N', 10, 6);
			header.AddColumn("VY", 'N', 10, 6);
			header.AddColumn("VZ", 'N', 10, 6);
			header.AddColumn("Magnitude", 'N', 10, 3);
			header.AddColumn("Direction", 'N', 10, 3);
   			
            //write common header section
			writer.Header = header;
			List<Feature> features = new List<Feature>();

			if(m_loc_map > 0 && m_loc != null)
			{
				foreach(Object ob in m_loc.Objects)
				{
					if(ob is Polyline3D)
					{
						foreach(Point3D pt in (ob as Polyline3D).Points)
						{
							if(hz[j] == null) { j++; continue; }
							mag = hz[j][0];
							vx = hz[j][1];
							vy = hz[j][2];
							vz = hz[j][3];

							if(!float.IsNaN(vx) && !float.IsNaN(vy))
							{	
								NetTopologySuite.Geometries.Point point = new NetTopologySuite.Geometries.Point(pt.X, pt.Y, pt.Z);
								AttributesTable attributes = new AttributesTable();
								attributes.Add("X", pt.X);
								attributes.Add("Y", pt.Y);
								attributes.Add("VX", vx);
								attributes.Add("VY", vy);
								attributes.Add("VZ", vz);
								attributes.Add("Magnitude", Magnitude(vx,vy));
								attributes.Add("Direction", Direction(vx, vy));
								Feature feature = new Feature(point, attributes);
								features.Add(feature);
								j++;
							}
						}
					}
				}
			}
			else
			{
				for(int J = m_skipJ + 1; J <= m_model.Grid.JC; J += (m_skipJ+1))
				{
					for(int I = m_skipI + 1; I <= m_model.Grid.IC; I += (m_skipI+1))
					{
						Cell cell = m_model.Grid.Cell(I, J);
						if(cell != null && cell.IsActive)
						{
							i = cell.ID - 1;
							vx = hz[i][1];
							vy = hz[i][2];
							vz = hz[i][3];

							if(!float.IsNaN(vx) && !float.IsNaN(vy))
							{
								//polygon
								List<Point3D> pts = cell.GetPoints(true);
								// Each cell outline becomes the polygon's shell, keeping the Z of
								// each vertex.
								Coordinate[] coords = new Coordinate[pts.Count];
								for(int k = 0; k < pts.Count; k++)
								{  coords[k] = new CoordinateZ( pts[k].X, pts[k].Y, pts[k].Z ); }
								Polygon polygon = new Polygon(new LinearRing(coords));

								AttributesTable attributes = new AttributesTable();
								attributes.Add("X", cell.Xc);
								attributes.Add("Y", cell.Yc);
								attributes.Add("VX", vx);
								attributes.Add("VY", vy);
								attributes.Add("VZ", vz);
								attributes.Add("Magnitude", Magnitude(vx,vy));
								attributes.Add("Direction", Direction(vx, vy));
								Feature feature = new Feature(polygon, attributes);
								features.Add(feature);
								j++;
							}
						}
					}//i through cell
				}//j through cell
			}
			//write out data
			writer.Write(features);
			Projection.WriteProjectionFile(fileName, m_model.UTMZ);
			return true;
		}

		public override void WriteIniFile(StreamWriter fo, string Section)
		{
			// In this stream form the base section is written first and the layer keys follow; the
			// key names match what ReadIniFile expects.
			base.WriteIniFile(fo, Section);
			fo.WriteLine("Min={0}", m_min);
			fo.WriteLine("Max={0}", m_max);
			fo.WriteLine("Scale={0}", m_scale);
			fo.WriteLine("FixedLength={0}", isFixedLegth);
			fo.WriteLine("Position={0}", m_position);
			fo.WriteLine("HeadLength={0}", m_head);
			fo.WriteLine("HeadWidth={0}", m_width);
			fo.WriteLine("HeadFill={0}", m_fill);
			fo.WriteLine("UseColorRamp={0}", m_useramp);

			fo.WriteLine("SkipI={0}",m_skipI); 
			fo.WriteLine("SkipJ={0}",m_skipJ); 

			//velocity map
			fo.WriteLine("DeltaX={0}", m_loc_deltaX);
			fo.WriteLine("DeltaY={0}", m_loc_deltaY);
			fo.WriteLine("UseMap={0}", m_loc_map);
			fo.WriteLine("MapFile={0}", m_loc_file);
			fo.WriteLine("LegendType={0}", LegendType);
		}

		/// <summary>
		/// Saves the same keys as the stream form, plus LayerId. Here the base section is written
		/// last.
		/// </summary>
		public override void WriteIniFile(IniFile fi, string Section)
		{
			//save parameters
			fi.WriteInteger(Section, "LayerId", m_layer);

			//save properties
			fi.WriteDouble(Section, "Min", m_min);
			fi.WriteDouble(Section, "Max", m_max);
			fi.WriteDouble(Section, "Scale", m_scale);
			fi.WriteBoolean(Section, "FixedLength", isFixedLegth);
			fi.WriteDouble(Section, "Position", m_position);
			fi.WriteDouble(Section, "HeadLength", m_head);
			fi.WriteDouble(Section, "HeadWidth", m_width);
			fi.WriteBoolean(Section, "HeadFill", m_fill);
			fi.WriteBoolean(Section, "UseColorRamp", m_useramp);

			fi.WriteInteger(Section, "SkipI",m_skipI); 
			fi.WriteInteger(Section, "SkipJ",m_skipJ); 

			//velocity map
			fi.WriteDouble(Section, "DeltaX", m_loc_deltaX);
			fi.WriteDouble(Section, "DeltaY", m_loc_deltaY);
			fi.WriteInteger(Section, "UseMap", m_loc_map);
			fi.WriteString(Section, "MapFile", m_loc_file);
			fi.WriteInteger(Section, "LegendType", LegendType);

			base.WriteIniFile(fi, Section);
		}

		/// <summary>
		/// Restores settings with fallback defaults, then rebuilds the derived state in order:
		/// velocity map, then hz via Update2DH(null) from the held arrays, then labels, then a
		/// redraw. Building the map before Update2DH is what lets map-mode rows line up with the
		/// map points.
		/// </summary>
		public override void ReadIniFile(IniFile fi, string Section)
		{
			//read layer parameters
			m_layer = fi.ReadInteger(Section, "LayerId", 0);

			//read layer properties
			m_min = (float)fi.ReadDouble(Section, "Min", 0);
			m_max = (float)fi.ReadDouble(Section, "Max", 0);
			// The ini default of 500 applies only when the key is missing and, once read, replaces
			// the DPI value set by the constructor.
			m_scale = (float)fi.ReadDouble(Section, "Scale", 500);
			isFixedLegth = fi.ReadBoolean(Section, "FixedLength", false);
			m_position = (float)fi.ReadDouble(Section, "Position", 0.5);
			m_head = (float)fi.ReadDouble(Section, "HeadLength", 0.25);
            m_width = (float)fi.ReadDouble(Section, "HeadWidth", 0.05000000074505806);
			m_fill = fi.ReadBoolean(Section, "HeadFill", false);
			m_useramp = fi.ReadBoolean(Section, "UseColorRamp", false);

			m_skipI = fi.ReadInteger(Section, "SkipI",0); 
			m_skipJ = fi.ReadInteger(Section, "SkipJ",0); 

			//velocity map
			m_loc_deltaX = fi.ReadDouble(Section, "DeltaX",0);
			m_loc_deltaY = fi.ReadDouble(Section, "DeltaY",0);
			m_loc_map = fi.ReadInteger(Section, "UseMap",0);
			m_loc_file = fi.ReadString(Section, "MapFile","");
			LegendType = fi.ReadInteger(Section, "LegendType", 0);

			base.ReadIniFile( fi, Section );

			// A readable map file is loaded first. If a regular spacing is also stored with UseMap
			// = 1, that lattice then replaces it.
			if(File.Exists(m_loc_file))
			{ BuildVelMap(m_loc_file); }
			if(m_loc_map == 1 && m_loc_deltaX > 0 && m_loc_deltaY > 0)
			{ BuildVelMap(m_loc_deltaX, m_loc_deltaY); }

			//rebuild data, then the labels from it
			Update2DH(null);
			GenerateLables();

			//push out update
			ReDraw();
		}
	}
}
