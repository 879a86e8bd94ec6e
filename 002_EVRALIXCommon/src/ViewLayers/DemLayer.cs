/*
 * Holds a regular elevation grid, reads it from several ASCII and binary grid formats, and draws
 * it through OpenGL as colored points or as a triangulated surface. Each loader fills m_data, the
 * extent, the cell sizes and m_trans, then sets the color-ramp limits. Drawing (Draw →
 * UpdateVertices → UpdateIndices(MX, MY) → UpdateVBO) samples every m_stepX-th column and
 * m_stepY-th row, places each node with VertexCoords and the viewer's Forward mapping, and builds
 * shared vertex normals. Editing methods (ConvertHeight, CutoffHeight, FlipNorthSouth, SinkDEM)
 * change m_data or the separate sink grid and then ask for a redraw. Settings and data persist
 * through INI sections, BSON documents and a binary layout whose write and read orders must stay
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using Projection = EVRALIX.Common.Mapping.Projection;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers.Settings;
using System.Threading.Tasks;
using System.IO.Compression;

namespace EVRALIX.Common.ViewLayers
{
	/// <summary>
	/// m_data is indexed [row, column] with NY rows and NX columns. Map positions are mostly Xmin +
	/// column*DX and Ymin + row*DY. Where m_flipY is set, several methods mirror the row before
	/// computing Y.
	/// </summary>
	public class DemLayer : RasterLayer
	{
		/// <summary>
		/// Byte length of the VerticalMapper file last read; otherwise it is only carried through
		/// SaveData and LoadData.
		/// </summary>
		protected long m_fileSize;
		/// <summary>
		/// Version character from the VerticalMapper header. Like the description, unit and
		/// coordinate-system strings below, it is only filled by ReadGridVM or LoadData.
		/// </summary>
		protected char m_ver;
		/// <summary>
		/// Column count. m_data is allocated as [m_NY, m_NX], so NX is the second index everywhere.
		/// </summary>
		protected int m_NX;
		protected int m_NY;
		protected string m_desc;
		protected string m_zunit;
		protected string m_coordsys;
		/// <summary>
		/// Unit id and flag bits from the VerticalMapper header. When bit 0x20 of m_flags is set,
		/// ReadGridVM reads one extra byte per node after the heights.
		/// </summary>
		protected byte m_zunitid;
		protected byte m_flags;
		/// <summary>
		/// Grid extent. Depending on the reader it spans cell edges (ArcGIS, Surfer) or the first
		/// and last node (VerticalMapper, TB2), so DX is extent/NX in some places and extent/(NX-1)
		/// in others.
		/// </summary>
		protected double m_Xmin;
		protected double m_Xmax;
		protected double m_Ymin;
		protected double m_Ymax;
		/// <summary>
		/// Height range used for the color-ramp limits and the bounds; loaders either scan the data
		/// for it or take it from the file header.
		/// </summary>
		protected float m_Zmin;
		protected float m_Zmax;
		/// <summary>
		/// Sentinel for missing cells. Coloring, vertex building and interpolation treat this value
		/// and NaN alike.
		/// </summary>
		protected float m_nodata = -999;
		/// <summary>
		/// Only written and read back by SaveData and LoadData.
		/// </summary>
		protected float m_minZ = float.NaN;

		/// <summary>
		/// Cell spacing in map units. Interpolate, GetProfile, VertexCoords and SelectByPolygon use
		/// it directly, while several other methods recompute a local DX/DY from the extent.
		/// </summary>
		protected double m_DX;
		protected double m_DY;
		protected float[,] m_data;
		/// <summary>
		/// Hillshade intensity per node, filled by ComputeHillShade; border rows and columns hold
		/// NaN.
		/// </summary>
		protected float[,] m_shade;
		/// <summary>
		/// Alternative heights from a sink function, indexed like m_data by display row. Used
		/// instead of m_data when m_useSink is set and the value is not NaN.
		/// </summary>
		protected float[,] m_sink;
		/// <summary>
		/// Per-node normal sums from ComputeNormals, read by DrawVertex. The vectors are not
		/// normalized.
		/// </summary>
		protected float[,][] m_norm;
		protected bool m_latlon;
		/// <summary>
		/// Height added after scaling by m_zfactor in Update3D, so nodata cells sit exactly at this
		/// height.
		/// </summary>
		protected float m_datum;
		protected int m_pointSize = 4;
		/// <summary>
		/// 0 draws points and other values draw triangles; DrawOld also treats 2 as a surface with
		/// per-vertex normals.
		/// </summary>
		protected int m_viewMode = 1;
		/// <summary>
		/// Sampling stride in columns and rows. A 1000-column grid with step 4 yields 250 columns
		/// of vertices.
		/// </summary>
		protected int m_stepX = 1;
		protected int m_stepY = 1;
		/// <summary>
		/// When false, VertexCoords uses height 0, so the grid is drawn flat.
		/// </summary>
		protected bool m_show3D = true;
		/// <summary>
		/// Exposed through IsVector. When true, loaders call LoadTexture after reading.
		/// </summary>
		protected bool m_raster = true;
		public int NX { get { return m_NX; } }
		public int NY { get { return m_NY; } }
		public double DX { get { return m_DX; } }
		public double DY { get { return m_DY; } }
		public double Xmin { get { return m_Xmin; } }
		public double Xmax { get { return m_Xmax; } }
		public double Ymin { get { return m_Ymin; } }
		public double Ymax { get { return m_Ymax; } }
		public float Zmin { get { return m_Zmin; } }
		public float Zmax { get { return m_Zmax; } }
		public float Azimuth { get { return m_azimuth; } set { m_azimuth = value; } }
		public float Zenith { get { return m_angle; } set { m_angle = value; } }
		public float Factor { get { return m_zfactor; } set { m_zfactor = value; } }
		public float Datum { get { return m_datum; } set { m_datum = value; } }
		public float SinkFactor { get { return m_sinkScale; } set { m_sinkScale = value; } }
		public float SinkOffset { get { return m_sinkShift; } set { m_sinkShift = value; } }
		public bool UseSink { get { return m_useSink; } set { m_useSink = value; } }
		public bool UseOverlay { get { return m_useOverlay; } set { m_useOverlay = value; } }

		public bool FlipY { get { return m_flipY; } set { m_flipY = value; } }
		public int ViewMode { get { return m_viewMode; } set { m_viewMode = value; } }
		/// <summary>
		/// Any value outside 1..NX-1 falls back to 1; with NX = 100, both 0 and 100 give 1. StepY
		/// applies the same rule against NY.
		/// </summary>
		public int StepX { get { return m_stepX; } set { m_stepX = (value > 0 && value < m_NX ? value : 1); } }
		public int StepY { get { return m_stepY; } set { m_stepY = (value > 0 && value < m_NY ? value : 1); } }
		public int PointSize { get { return m_pointSize; } set { m_pointSize = value; } }
		public bool Show3D { get { return m_show3D; } set { m_show3D = value; } }

		public bool IsLatLon { get { return m_latlon; } set { m_latlon = value; } }
		public string FileOverlay { get { return m_fileOverlay; } set { m_fileOverlay = value; } }
		public float NoData { get { return m_nodata; } set { m_nodata = value; } }
		/// <summary>
		/// Turning this on with no texture id loads a texture. Any change resets m_list to -1.
		/// </summary>
		public bool IsVector { get { return m_raster; } set { if (m_raster != value) { m_raster = value; if (m_raster && m_texId < 0) { LoadTexture(); } m_list = -1; } } }
		public bool IsShadedRelief { get { return m_hillshade; } set { if (m_hillshade != value) { m_hillshade = value; LoadTexture(); m_list = -1; } } }
		protected bool m_hillshade = true;

		/// <summary>
		/// Compass-style light azimuth (default 315) and light elevation (default 45) in degrees,
		/// consumed by ComputeHillShade. ReadGridVM overwrites both with values from the file.
		/// </summary>
		protected float m_azimuth = 315;
		protected float m_angle = 45;
		/// <summary>
		/// Vertical scale applied to heights in Update3D and to slopes in ComputeHillShade.
		/// </summary>
		protected float m_zfactor = 1f;
		/// <summary>
		/// Sink heights are drawn at m_sinkScale * value + m_sinkShift; with the defaults, a sink
		/// value of 10 lands at 13.
		/// </summary>
		protected float m_sinkScale = 1.5f;
		protected float m_sinkShift = -2;
		/// <summary>
		/// Read from VerticalMapper files and persisted with the layer settings.
		/// </summary>
		protected byte m_contrast;
		protected byte m_brightness = 255;
		protected bool m_useSink = false;
		protected bool m_flipY = false;
		protected bool m_useOverlay = false;
		protected string m_fileOverlay = "";

		/// <summary>
		/// Height function received as the constructor's data argument. The parameterless SinkDEM
		/// reuses it, for example at the end of ReadIniFile.
		/// </summary>
		protected Func<double, double, float> m_sinkFunc;
		/// <summary>
		/// Outline polylines that SetCoordSys reprojects and TestHoleClick writes out.
		/// </summary>
		private List<Polyline3D> m_boundaries = null;

		/// <summary>
		/// Raised by the "Sink ..." context-menu item with the layer as sender.
		/// </summary>
		public EventHandler OnSink;

		/// <summary>
		/// A data argument is kept as the sink function only when it has the matching delegate
		/// type; other values are ignored. The height factor starts as the inverse of the viewer's
		/// vertical exaggeration, so an exaggeration of 2 gives m_zfactor 0.5.
		/// </summary>
		public DemLayer(Viewer viewer, bool isView3D = false, object data = null) : base(viewer, false)
		{
			m_type = LayerType.DEM;
			m_wireframe = false;				// default: no wireframe
			m_frontmode = PolygonMode.Fill;
			m_backmode = PolygonMode.Fill;

			m_formats = new LayerType[] {
			   LayerType.DEM_ArcGIS_Ascii,
			   LayerType.DEM_Surfer_Ascii,
			   LayerType.DEM_Surfer_6,
			   LayerType.DEM_Surfer_7,
			   LayerType.DEM_VerticalMapper,
			   LayerType.DEM_TB2
			};
			if (data is Func<double, double, float>)
				m_sinkFunc = data as Func<double, double, float>;

			// m_isView3D must be set before InitContexMenu, which leaves out "Zoom to Layer" in 3D
			// views.
			m_isView3D = isView3D;
			if (viewer.VerticalExaggeration > 0)
				m_zfactor = 1f / viewer.VerticalExaggeration;
			InitContexMenu();
		}

		/// <summary>
		/// Moves the stored extent and outlines into the new system only when update is true and a
		/// system was set before. Only the two corner points are transformed; DX and DY keep their
		/// old values. If the transformation throws, the error is reported and the base call is
		/// skipped, so the layer keeps its previous coordinate system.
		/// </summary>
		public override void SetCoordSys(CoordinateSystem coordSys, bool update = false)
		{
			if (coordSys == _coordSys)
				return;
			if (_coordSys != null && update)
			{
				try
				{
					ICoordinateTransformation coordTrans = Cartography.GetCoordTrans(_coordSys, coordSys);
					//calc m_xmin and m_ymin
					(m_Xmin, m_Ymin) = Cartography.Transform(coordTrans, m_Xmin, m_Ymin);
					(m_Xmax, m_Ymax) = Cartography.Transform(coordTrans, m_Xmax, m_Ymax);
					if (m_boundaries != null)
						foreach (Polyline3D pl in m_boundaries)
							pl.ChangeCoordSys(coordTrans);
				}
				catch (Exception ex)
				{
					ErrorHelpers.Instance.GenericErrorHandler(ex);
					return;
				}
			}
			base.SetCoordSys(coordSys, update);
		}

		/// <summary>
		/// Applies z' = scale*z + offset to every cell that is not nodata; NaN cells stay NaN. The
		/// range is rebuilt with Min/Max because a negative scale swaps the ends: scale -1, offset
		/// 0 turns Zmin 10, Zmax 50 into Zmin -50, Zmax -10.
		/// </summary>
		public void ConvertHeight(float scale, float offset)
		{
			for (int i = 0; i < m_NY; i++)
			{
				for (int j = 0; j < m_NX; j++)
				{
					if (m_data[i, j] != m_nodata) m_data[i, j] = scale * m_data[i, j] + offset;
				}
			}
			(m_Zmin, m_Zmax) = (Math.Min(scale * m_Zmin, scale * m_Zmax) + offset, Math.Max(scale * m_Zmin, scale * m_Zmax) + offset);
			ReDraw();
		}

		/// <summary>
		/// Cells at or below `below`, or at or above `above`, become NaN. A threshold equal to
		/// nodata or NaN disables that side. With below 0 and above 100, a cell of 0 or 100 is
		/// removed and 50 is kept. The range is then rescanned; comparisons with NaN are false, so
		/// removed cells do not affect Zmin or Zmax.
		/// </summary>
		public void CutoffHeight(float below, float above)
		{
			m_Zmin = float.MaxValue;
			m_Zmax = float.MinValue;

			for (int i = 0; i < m_NY; i++)
			{
				for (int j = 0; j < m_NX; j++)
				{
					if (below != m_nodata && !float.IsNaN(below) && m_data[i, j] <= below)
						m_data[i, j] = float.NaN;
					if (above != m_nodata && !float.IsNaN(above) && m_data[i, j] >= above)
						m_data[i, j] = float.NaN;
					if (m_Zmin > m_data[i, j])
						m_Zmin = m_data[i, j];
					if (m_Zmax < m_data[i, j])
						m_Zmax = m_data[i, j];
				}
			}
			ReDraw();
		}

		/// <summary>
		/// Swaps row i with row NY-1-i for the lower half of the rows. With NY = 5 it swaps 0↔4 and
		/// 1↔3, and the middle row stays in place. The temp array only needs NX elements, because
		/// Array.Copy works on the flattened storage.
		/// </summary>
		public void FlipNorthSouth()
		{
			float[,] temp = new float[m_NX, 1];
			for (int i = 0; i < m_NY / 2; i++)
			{
				int j = m_NY - i - 1;
				// get a row of row_array[i]
				Array.Copy(m_data, i * m_NX, temp, 0, m_NX);
				// Array.Copy views the 2-D array in row-major order, so offset i*NX is the first
				// cell of row i; this copies row j over row i.
				Array.Copy(m_data, j * m_NX, m_data, i * m_NX, m_NX);
				// set row j as row i
				Array.Copy(temp, 0, m_data, j * m_NX, m_NX);
			}
			ReDraw();
		}

		/// <summary>
		/// Clears m_useSink first, so a null function leaves sinking off and returns false.
		/// Otherwise the function is evaluated at every node position, using a spacing of
		/// extent/NX, into a fresh m_sink. The method returns true after requesting a redraw.
		/// </summary>
		public bool SinkDEM(Func<double, double, float> func)
		{
			m_useSink = false;
			if (func == null)
				return m_useSink;
			double x, y;
			double DX = (m_Xmax - m_Xmin) / m_NX;
			double DY = (m_Ymax - m_Ymin) / m_NY;
			m_sink = new float[m_NY, m_NX];
			for (int row = 0; row < m_NY; row++)
			{
				// The row used for Y is mirrored when m_flipY is set, while the result is stored
				// at the unmirrored row, which is how Update3D reads m_sink.
				int i = (m_flipY ? m_NY - 1 - row : row);
				y = m_Ymin + i * DY;
				for (int col = 0; col < m_NX; col++)
				{
					x = m_Xmin + col * DX;
					m_sink[row, col] = func(x, y);
				}
			}
			m_useSink = true;
			ReDraw();
			return m_useSink;
		}

		public void SinkDEM()
		{
			if (m_sinkFunc != null)
				SinkDEM(m_sinkFunc);
		}

		/// <summary>
		/// Computes a per-node illumination from a 3x3 gradient, the slope and the aspect. It needs
		/// at least 3 rows and columns for any interior result; grids with no rows or columns
		/// return without allocating m_shade.
		/// </summary>
		public void ComputeHillShade()
		{
			if (m_NX <= 0 || m_NY <= 0)
				return;

			double dx, dy, cosa, sina, azimuth;

			// Cell sizes come from m_trans, so a loader must fill it first; a negative Y step is
			// made positive.
			dx = m_trans[0];
			dy = m_trans[3];
			if (dy < 0)
				dy = -dy;

			// Converts the compass azimuth into a math angle measured from the x axis: the default
			// 315 becomes 360 - 315 + 90 = 135 degrees.
			azimuth = 360 - m_azimuth + 90;
			if (azimuth >= 360)
				azimuth -= 360;
			azimuth *= Math.PI / 180.0;
			// The zenith angle is 90 minus the light elevation; the default 45 stays 45.
			double angle = (90 - m_angle) * Math.PI / 180.0;
			cosa = Math.Cos(angle);
			sina = Math.Sin(angle);

			m_shade = new float[m_NY, m_NX];
			// Interior rows run in parallel. Each iteration writes only its own row of m_shade and
			// only reads m_data.
			Parallel.For(1, m_NY - 1, i =>
			{
				double fx, fy, asp, grad;
				for (int j = 1; j < m_NX - 1; j++)
				{
					// d = (sum of right) - (sum of left) / scaleFactor
					fx = ((m_data[i + 1, j + 1] + 2 * m_data[i + 1, j] + m_data[i + 1, j - 1])
											- (m_data[i - 1, j + 1] + 2 * m_data[i - 1, j] + m_data[i - 1, j - 1])) / (8 * dx);
					// d = (sum of bottom) - (sum of top) / scaleFactor
					fy = ((m_data[i - 1, j - 1] + 2 * m_data[i, j - 1] + m_data[i + 1, j - 1])
											- (m_data[i - 1, j + 1] + 2 * m_data[i, j + 1] + m_data[i + 1, j + 1])) / (8 * dy);

					// Aspect is the direction of the gradient, normalized to 0..2π. When fx is 0,
					// the sign of fy picks π/2 or 3π/2, and a flat cell gets 0.
					if (fx != 0)
					{
						asp = Math.Atan2(fy, -fx);
						if (asp < 0)
							asp += 2 * Math.PI;    // normalized dedian, change to 0 - 360 degree
					}
					else if (fy > 0)
						asp = 0.5 * Math.PI;
					else if (fy < 0)
						asp = 1.5 * Math.PI;
					else
						asp = 0;
					// The slope angle comes from the gradient magnitude scaled by m_zfactor. Shade
					// is the standard cosine of the angle between the surface and the light,
					// clamped at 0. A flat cell gets cos(zenith), about 0.707 at the default 45.
					grad = Math.Sqrt(fx * fx + fy * fy);
					grad = Math.Atan(m_zfactor * grad);//gradient dedian, degree = atan(grad) * 180.0 / Math.PI;
					m_shade[i, j] = (float)(cosa * Math.Cos(grad) + sina * Math.Sin(grad) * Math.Cos(azimuth - asp));
					if (m_shade[i, j] < 0)
						m_shade[i, j] = 0;
				}
			});
			// Border nodes lack a full 3x3 neighbourhood and are marked NaN; GetBitmap then uses
			// the plain ramp color there.
			for (int i = 0; i < m_NX; i++)
			{
				m_shade[0, i] = float.NaN;
				m_shade[m_NY - 1, i] = float.NaN;
			}
			for (int i = 0; i < m_NY; i++)
			{
				m_shade[i, 0] = float.NaN;
				m_shade[i, m_NX - 1] = float.NaN;
			}
		}

		/// <summary>
		/// Builds an NX by NY bitmap from the color ramp, darkening each pixel by its shade factor
		/// when hillshading is on. It reads m_shade, so ComputeHillShade must have run before it is
		/// used with m_hillshade set. Alpha comes from the ramp color.
		/// </summary>
		public System.Drawing.Bitmap GetBitmap()
		{
			if (m_NX <= 0 || m_NY <= 0)
				return null;

			float value;
			byte R, G, B;
			byte a = 255;
			System.Drawing.Color color = System.Drawing.Color.White;

			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(m_NX, m_NY);
			// Convert Data to Color Array
			for (int i = 0; i < m_NY; i++)
			{
				// Image rows run top-down while grid row 0 is the southern edge, so row i goes to
				// pixel row NY-1-i.
				int ii = m_NY - i - 1;
				for (int j = 0; j < m_NX; j++)
				{
					value = m_data[i, j];
					color = m_colorramp.Interpolate(value);
					if (m_hillshade && !float.IsNaN(m_shade[i, j]))
					{
						R = (byte)(m_shade[i, j] * color.R);
						G = (byte)(m_shade[i, j] * color.G);
						B = (byte)(m_shade[i, j] * color.B);
					}
					else
					{
						R = color.R;
						G = color.G;
						B = color.B;
					}

					bmp.SetPixel(j, ii, System.Drawing.Color.FromArgb(color.A, R, G, B));
				}
			}
			return bmp;
		}

		public bool IsValid(int row, int col)
		{
			return (row >= 0 && row < m_NY && col >= 0 && col < m_NX);
		}

		/// <summary>
		/// Returns 1, meaning no darkening, when no shade grid exists or the node is outside the
		/// grid.
		/// </summary>
		public float GetIntensity(int row, int col)
		{
			if (m_shade != null && IsValid(row, col))
				return m_shade[row, col];
			else
				return 1;
		}

		/// <summary>
		/// Missing cells, either nodata or NaN, map to Transparent so they drop out of rendering;
		/// other values go through the color ramp.
		/// </summary>
		public System.Drawing.Color GetColor(float value)
		{
			if (value == m_nodata || float.IsNaN(value))
				return Color.Transparent;
			return m_colorramp.Interpolate(value);
		}

		/// <summary>
		/// Returns NaN for positions outside the grid and for magnitudes above one million, so
		/// large sentinel values read as missing.
		/// </summary>
		public float GetData(int i, int j)
		{
			if (!IsValid(i, j))
				return float.NaN;
			if (Math.Abs(m_data[i, j]) > 1000000)
				return float.NaN;
			return m_data[i, j];
		}

		/// <summary>
		/// Flat row-major index: with NX = 10, idx 23 is row 2, column 3.
		/// </summary>
		public float GetData(int idx)
		{
			int i = idx / m_NX;
			int j = idx % m_NX;
			return GetData(i, j);
		}

		/// <summary>
		/// Writes through the same row-major index; an index outside the grid is ignored without
		/// error.
		/// </summary>
		public void SetData(int idx, double value)
		{
			int i = idx / m_NX;
			int j = idx % m_NX;
			if (i >= 0 && i < m_NY && j >= 0 && j < m_NX)
				m_data[i, j] = (!Double.IsNaN(value) ? (float)value : float.NaN);
		}

		/// <summary>
		/// Samples heights along a polyline. Besides each vertex, it adds a point wherever a
		/// segment crosses a vertical or horizontal grid line, with z averaged from the two cells
		/// sharing that line. When coordSys differs from the layer's system, every output point is
		/// converted to it. Vertices outside the grid get NaN heights.
		/// </summary>
		public Polyline3D GetProfile(Polyline3D line, CoordinateSystem coordSys)
		{
			double x, y, z;
			Tuple<int, int> rc;
			ICoordinateTransformation coordTrans = null;
			if (coordSys != null && coordSys != _coordSys)
			{
				coordTrans = Cartography.GetCoordTrans(_coordSys, coordSys);
			}
			Polyline3D pl = new Polyline3D();
			int numPoints = line.PointCount;
			Point3D prev = line.Points[0];
			// The start cell comes from the first vertex; rows are taken from Y directly, without
			// m_flipY.
			int j2 = (int)Math.Floor((prev.X - m_Xmin) / m_DX);         //column
			int i2 = (int)Math.Floor((prev.Y - m_Ymin) / m_DY);         //row

			z = IsValid(i2, j2) ? m_data[i2, j2] : float.NaN;
			x = prev.X;
			y = prev.Y;
			(x, y) = Cartography.Transform(coordTrans, prev.X, prev.Y);
			pl.Add(new Point3D(x, y, z));
			for (int k = 0; k < numPoints - 1; k++)
			{
				Point3D next = line.Points[k + 1];
				int j1 = (int)Math.Floor((next.X - m_Xmin) / m_DX);     //column
				int i1 = (int)Math.Floor((next.Y - m_Ymin) / m_DY);     //row
				// The direction of travel through columns and rows is +1, -1 or 0 per segment.
				int stepJ = (j1 > j2) ? 1 : ((j1 < j2) ? -1 : 0);
				int stepI = (i1 > i2) ? 1 : ((i1 < i2) ? -1 : 0);
				double slopX = (next.X - prev.X);
				double slopY = (next.Y - prev.Y);
				List<Point3D> list = new List<Point3D>();
				HashSet<Tuple<int, int>> visits = new HashSet<Tuple<int, int>>();
				// Visits the column lines between the two cells. Moving from column 2 to column 5,
				// j takes 3, 4 and 5; moving from 5 to 2, it takes 5, 4 and 3. The loop only runs
				// when the endpoints fall in different columns, so slopX is not zero inside it.
				int j = (stepJ > 0 ? j2 + 1 : j2);
				for (; stepJ != 0 && j != (stepJ > 0 ? j1 + 1 : j1); j += stepJ)
				{
					x = m_Xmin + j * m_DX;
					y = prev.Y + slopY / slopX * (x - prev.X);
					int i = (int)Math.Floor((y - m_Ymin) / m_DY);       //row
					rc = new Tuple<int, int>(i, j);
					if (IsValid(i, j) && !visits.Contains(rc))
					{
						// A crossing at column line j lies between cells j-1 and j, so z is their
						// mean; on the first column only cell 0 exists.
						z = (j == 0 ? m_data[i, j] : (m_data[i, j] + m_data[i, j - 1]) / 2);
						(x, y) = Cartography.Transform(coordTrans, x, y);
						list.Add(new Point3D(x, y, z));
						visits.Add(rc);
					}
				}
				// The same walk over horizontal lines y = Ymin + ii*DY, with z averaged from the
				// cells on either side of the line.
				int ii = (stepI > 0 ? i2 + 1 : i2);
				for (; stepI != 0 && ii != (stepI > 0 ? i1 + 1 : i1); ii += stepI)
				{
					y = m_Ymin + ii * m_DY;
					x = prev.X + slopX / slopY * (y - prev.Y);
					j = (int)Math.Floor((x - m_Xmin) / m_DX); // column
					rc = new Tuple<int, int>(ii, j);
					if (IsValid(ii, j) && !visits.Contains(rc))
					{
						z = (ii == 0 ? m_data[ii, j] : (m_data[ii, j] + m_data[ii - 1, j]) / 2);
						(x, y) = Cartography.Transform(coordTrans, x, y);
						list.Add(new Point3D(x, y, z));
						visits.Add(rc);
					}
				}
				//add interpolated Points to polyline
				if (list.Count > 0)
				{
					// Crossings from both walks are merged by sorting along the dominant direction
					// of the segment, so points appear in travel order.
					if (Math.Abs(slopX) > Math.Abs(slopY))
					{
						if (slopX > 0)
							list = list.OrderBy(pt => pt.X).ToList();
						else
							list = list.OrderByDescending(pt => pt.X).ToList();
					}
					else
					{
						if (slopY > 0)
							list = list.OrderBy(pt => pt.Y).ToList();
						else
							list = list.OrderByDescending(pt => pt.Y).ToList();
					}
					foreach (Point3D pt in list)
						pl.Add(pt);
				}
				// The end vertex takes its own cell's value, or NaN outside the grid.
				z = IsValid(i1, j1) ? m_data[i1, j1] : float.NaN;
				x = next.X;
				y = next.Y;
				(x, y) = Cartography.Transform(coordTrans, next.X, next.Y);
				pl.Add(new Point3D(x, y, z));

				// The end point becomes the next segment's start, so each shared vertex is added
				// once.
				prev = next;
				j2 = j1;
				i2 = i1;
			}
			return pl;
		}

		/// <summary>
		/// Maps grid corner (i, j) to viewer space. The corner touches up to four cells, (i,j),
		/// (i,j-1), (i-1,j) and (i-1,j-1); z is the mean of those that exist and are neither nodata
		/// nor NaN, and NaN if none qualify. Index i may equal NY, and j may equal NX, for the far
		/// edge.
		/// </summary>
		public float[] VertexCoords(int i, int j, Projection prj, bool isGeographic)
		{
			double x = m_Xmin;
			double y = m_Ymin;

			x += j * m_DX;
			y += i * m_DY;

			float zk = 0;
			if (m_show3D)
			{
				int m = 0;
				if (i < m_NY && j < m_NX && m_data[i, j] != m_nodata && !float.IsNaN(m_data[i, j]))
				{
					zk += m_data[i, j];
					m++;
				}
				if (i < m_NY && j > 0 && m_data[i, j - 1] != m_nodata && !float.IsNaN(m_data[i, j - 1]))
				{
					zk += m_data[i, j - 1]; m++;
				}
				if (i > 0 && j < m_NX && m_data[i - 1, j] != m_nodata && !float.IsNaN(m_data[i - 1, j]))
				{
					zk += m_data[i - 1, j]; m++;
				}
				if (i > 0 && j > 0 && m_data[i - 1, j - 1] != m_nodata && !float.IsNaN(m_data[i - 1, j - 1]))
				{
					zk += m_data[i - 1, j - 1]; m++;
				}
				// For example, neighbouring cells of 10, 12, nodata and 14 give (10 + 12 + 14) / 3
				// = 12.
				zk = (m > 0 ? zk / m : float.NaN);
			}
			var coord = m_viewer.Forward(x, y, zk, _toViewer);
			return new float[] { coord.X, coord.Y, coord.Z };
		}

		/// <summary>
		/// Accumulates, for every node, the sum of the face normals of the quads that touch it. The
		/// resulting vectors in m_norm are used by DrawSurface through DrawVertex.
		/// </summary>
		public void ComputeNormals()
		{
			bool isGeographic = (CoordSys.WKT == GeographicCoordinateSystem.WGS84.WKT);
			Projection prj = (isGeographic ? new Projection() { Zone = Projection.UtmZone(m_Xmin, m_Ymin) } : null);

			// An existing array is reused, but every entry is replaced by a zero vector before
			// summing.
			m_norm = m_norm ?? new float[m_NY, m_NX][];
			for (int i = 0; i < m_NY; i++)
			{
				for (int j = 0; j < m_NX; j++)
				{
					m_norm[i, j] = new[] { 0f, 0f, 0f };
				}
			}

			Parallel.For(0, m_NY - 1, i =>
			 {
				 float[] norValue;             // normal vector
				 float[][] n = new float[4][];
				 for (int j = 0; j < m_NX - 1; j++)
				 {
					 n[0] = VertexCoords(i, j, prj, isGeographic);
					 n[1] = VertexCoords(i + 1, j, prj, isGeographic);
					 n[2] = VertexCoords(i + 1, j + 1, prj, isGeographic);
					 n[3] = VertexCoords(i, j + 1, prj, isGeographic);
					 // The face normal comes from corners (i+1, j+1), (i+1, j) and (i, j) in that
					 // order, and is added to all four corners of the quad.
					 norValue = Geometry.Geometry.NormalVector(n[2], n[1], n[0]);
					 for (int k = 0; k < 3; k++)
					 {
						 m_norm[i, j][k] += norValue[k];             //Right side 
						 m_norm[i + 1, j][k] += norValue[k];         //Down right
						 m_norm[i + 1, j + 1][k] += norValue[k];     //Down left side
						 m_norm[i, j + 1][k] += norValue[k];         //Down left
					 }
				 }
			 });
		}

		/// <summary>
		/// Builds m_indices for the field-free path: one point per sampled node in view mode 0,
		/// otherwise two triangles per sampled cell.
		/// </summary>
		public void UpdateIndices()
		{
			// Indices point into the full grid (row*NX + column) even though only every step-th
			// node is used.
			int MX = m_NX / m_stepX; // modValue MOD 
			int MY = m_NY / m_stepY;
			List<int> indices = new List<int>();
			if (m_viewMode == 0)
			{
				// Draw points - index only
				for (int i = 0; i < MY - 1; i++)
				{
					int ii = i * m_stepY;
					for (int j = 0; j < MX - 1; j++)
					{
						int jj = j * m_stepX;
						indices.Add(ii * m_NX + jj);
					}
				}
			}
			else
			{
				float nz1, nz2, nz3, nz4;
				for (int i = 0; i < MY - 1; i++)
				{
					int ii = i * m_stepY;
					int iip = ii + m_stepY;
					for (int j = 0; j < MX - 1; j++)
					{
						int jj = j * m_stepX;
						int jjp = jj + m_stepX;
						nz1 = m_data[ii, jj];
						nz2 = m_data[ii, jjp];
						nz3 = m_data[iip, jjp]; //down right
						nz4 = m_data[iip, jj];
						// Splits each quad along its flatter diagonal. With corners nz1 = 0, nz3 =
						// 10, nz2 = 4, nz4 = 5, the 1–3 difference of 10 exceeds the 2–4
						// difference of 1, so both triangles share the 2–4 edge.
						if (Math.Abs(nz3 - nz1) > Math.Abs(nz4 - nz2))
						{
							indices.Add(ii * m_NX + jj);
							indices.Add(ii * m_NX + jjp);
							indices.Add(iip * m_NX + jj);
							indices.Add(ii * m_NX + jjp);
							indices.Add(iip * m_NX + jjp);
							indices.Add(iip * m_NX + jj);
						}
						else
						{
							indices.Add(ii * m_NX + jj);
							indices.Add(ii * m_NX + jjp);
							indices.Add(iip * m_NX + jjp);
							indices.Add(iip * m_NX + jjp);
							indices.Add(iip * m_NX + jj);
							indices.Add(ii * m_NX + jj);
						}
					}
				}
			}
			m_indices = indices.ToArray();
		}

		/// <summary>
		/// Rebuilds vertices and indices from the current data, sink and step settings on every
		/// call, then draws points or the 3D surface.
		/// </summary>
		public override void Draw(Viewer viewer)
		{
			if (!m_visible)
				return;
			UpdateTransformations(viewer);
			UpdateVertices();
			if (m_viewMode == 0)
				DrawPoints();
			else
				Draw3D(viewer);
		}

		/// <summary>
		/// Draws m_indices as smoothed points from client-side arrays, with the element count taken
		/// from m_vbo[0]. The client states are disabled afterwards so they do not carry over into
		/// later drawing.
		/// </summary>
		public void DrawPoints()
		{
			GL.Enable(EnableCap.PointSmooth);
			GL.PointSize(m_pointSize);

			GL.EnableClientState(ArrayCap.VertexArray);
			GL.VertexPointer(3, VertexPointerType.Float, 0, m_vertices);
			GL.EnableClientState(ArrayCap.ColorArray);
			GL.ColorPointer(4, ColorPointerType.Float, 0, m_colors);
			GL.DrawElements(PrimitiveType.Points, m_vbo[0], DrawElementsType.UnsignedInt, m_indices);
			GL.DisableClientState(ArrayCap.ColorArray);
			GL.DisableClientState(ArrayCap.VertexArray);

			GL.Disable(EnableCap.PointSmooth);
		}

		/// <summary>
		/// Builds full-resolution vertex, color and zeroed normal arrays in viewer coordinates.
		/// Sink heights replace data heights where enabled. Indices and normals are then
		/// accumulated over the full NX by NY grid, and the buffers are uploaded.
		/// </summary>
		public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
		{
			m_viewer = viewer;
			UpdateTransformations(viewer);

			float value;
			double x, y;
			double DX = (m_Xmax - m_Xmin) / m_NX;
			double DY = (m_Ymax - m_Ymin) / m_NY;
			m_vertices = new Vector3[m_NX * m_NY];
			m_colors = new Vector4[m_NX * m_NY];
			m_normals = new Vector3[m_NX * m_NY];
			Vector3 vertex;
			for (int row = 0; row < m_NY; row++)
			{
				int i = (m_flipY ? m_NY - 1 - row : row);
				y = m_Ymin + i * DY;
				for (int col = 0; col < m_NX; col++)
				{
					x = m_Xmin + col * DX;
					// A sink node uses m_sinkScale * value + m_sinkShift; a sink value of nodata
					// is placed at m_sinkShift.
					if (m_useSink && m_sink != null && !float.IsNaN(m_sink[row, col]))
					{
						value = m_sink[row, col];
						if (value == m_nodata || float.IsNaN(value))
							vertex = viewer.Forward(x, y, m_sinkScale * 0 + m_sinkShift, _toViewer);
						else
							vertex = viewer.Forward(x, y, m_sinkScale * value + m_sinkShift, _toViewer);
					}
					else
					{
						value = m_data[row, col];
						// Data heights become m_zfactor * value + m_datum, so with factor 0.5 and
						// datum 100 a height of 40 is drawn at 120. Missing cells sit at the
						// datum, and GetColor makes them transparent.
						if (value == m_nodata || float.IsNaN(value))
							vertex = viewer.Forward(x, y, m_zfactor * 0 + m_datum, _toViewer);
						else
							vertex = viewer.Forward(x, y, m_zfactor * value + m_datum, _toViewer);
					}

					m_vertices[row * m_NX + col] = vertex;
					m_colors[row * m_NX + col] = Color2Vector4(GetColor(value));
					m_normals[row * m_NX + col] = new Vector3();
				}
			}
			UpdateIndices(m_NX, m_NY);
			UpdateVBO();
		}

		// Parallel update for normals
		private void SetFace(int NX, int i1, int j1, int i2, int j2, int i3, int j3, ref List<int> indices, object[] normalLocks)
		{
			int id1 = i1 * NX + j1; // right
			int id2 = i2 * NX + j2;     // down right
			int id3 = i3 * NX + j3;     // down left
			Vector3 v1 = m_vertices[id1];
			Vector3 v2 = m_vertices[id2];
			Vector3 v3 = m_vertices[id3];
			Vector3 node = Vector3.Cross(v2 - v1, v3 - v1);
			// Lock each vertex for normal array
			lock (normalLocks[id1])
			{
				// Each vertex has its own lock because neighbouring rows, handled by different
				// threads, share vertices.
				m_normals[id1] += node;
			}
			lock (normalLocks[id2])
			{
				m_normals[id2] += node;
			}
			lock (normalLocks[id3])
			{
				m_normals[id3] += node;
			}

			indices.Add(id1);
			indices.Add(id2);
			indices.Add(id3);
		}



		/// <summary>
		/// Drapes another raster layer's texture over the surface by reusing its texture id and
		/// asking it for a texture coordinate at every node's map position. Rows are mirrored with
		/// m_flipY, as in Update3D. Layers without a positive texture id are ignored.
		/// </summary>
		public void UpdateTexture(RasterLayer layer)
		{
			if (layer == null || layer.TextureId <= 0)
				return;

			m_texId = layer.TextureId;
			float x, y;
			double DX = (m_Xmax - m_Xmin) / m_NX;
			double DY = (m_Ymax - m_Ymin) / m_NY;
			m_texcoords = new Vector2[m_NX * m_NY];
			for (int row = 0; row < m_NY; row++)
			{
				int i = (m_flipY ? m_NY - 1 - row : row);
				y = (float)(m_Ymin + i * DY);
				for (int col = 0; col < m_NX; col++)
				{
					x = (float)(m_Xmin + col * DX);
					m_texcoords[row * m_NX + col] = layer.TexCoord(x, y);
				}
			}
			UpdateVBO();
		}

		/// <summary>
		/// Draws the triangle mesh, optionally textured with the overlay. The path is chosen by the
		/// GL version number: 1500 or higher uses VBOs, 1100 to 1499 uses vertex arrays, and
		/// anything lower draws in immediate mode. For example, 1400 takes the vertex-array path.
		/// </summary>
		public override void Draw3D(Viewer viewer, bool selectionMode = false)
		{
			if (!m_visible)
				return;
			UpdateTransformations(viewer);

			GL.PushClientAttrib(ClientAttribMask.ClientVertexArrayBit);

			if (m_wireframe)
			{
				GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Line);
			}
			else
			{
				GL.PolygonMode(MaterialFace.Front, m_frontmode);
				GL.PolygonMode(MaterialFace.Back, m_backmode);
			}
			// The overlay is drawn only when it is switched on, a texture is bound and texture
			// coordinates exist; alpha blending lets transparent texels show the mesh color.
			bool overlay = m_useOverlay && m_texId > 0 && m_texcoords != null && m_texcoords.Length > 0;
			if (overlay)
			{
				GL.Enable(EnableCap.Blend);
				GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
				GL.Enable(EnableCap.Texture2D);
				GL.BindTexture(TextureTarget.Texture2D, m_texId);
			}
			if (viewer.VersionGL >= 1500)
				DrawVBO(viewer, PrimitiveType.Triangles, overlay, selectionMode);
			else if (viewer.VersionGL >= 1100)
				DrawVertexArrays(viewer, PrimitiveType.Triangles, overlay, selectionMode);
			else
				DrawImmediate(viewer, PrimitiveType.Triangles, overlay, selectionMode);
			if (overlay)
			{
				GL.BindTexture(TextureTarget.Texture2D, 0);
				GL.Disable(EnableCap.Texture2D);
			}
			// Restores the client vertex-array state pushed at the start; the polygon mode set
			// above is left as it is.
			GL.PopClientAttrib();
		}

		/// <summary>
		/// Older immediate-mode renderer that records its drawing into a display list.
		/// </summary>
		public void DrawOld(Viewer viewer)
		{
			if (!m_visible)
				return;
			// A display list is built only when m_gl_id is not positive, and nothing is recorded
			// while the viewer animates. CallDisplayList then replays the list.
			if (m_gl_id <= 0)
			{
				float[][] vs = new float[4][];
				// If no display list yet defined
				if (!viewer.IsAnimate)
					BeginDisplayList();
				if (m_viewMode == 0)
				{
					DrawPoints();
				}
				else if (m_viewMode == 2)
				{
					// DrawSurface reads m_norm, so the normals must be computed first.
					ComputeNormals();
					DrawSurface();
				}
				else
				{
					bool isGeographic = (CoordSys.WKT == GeographicCoordinateSystem.WGS84.WKT);
					Projection prj = (isGeographic ? new Projection() { Zone = Projection.UtmZone(m_Xmin, m_Ymin) } : null);
					for (int i = 0; i < m_NY - 1; i++)
					{
						GL.Begin(PrimitiveType.Quads);
						for (int j = 0; j < m_NX - 1; j++)
						{
							vs[0] = VertexCoords(i, j, prj, isGeographic);
							vs[1] = VertexCoords(i + 1, j, prj, isGeographic);
							vs[2] = VertexCoords(i + 1, j + 1, prj, isGeographic);
							vs[3] = VertexCoords(i, j + 1, prj, isGeographic);
							// Each quad gets one flat color from its lower-left cell value.
							GL.Color3(GetColor(m_data[i, j]));
							// No normal - no shading
							for (int k = 0; k < 4; k++)
								m_viewer.Vertex(vs[k], _toViewer);
						}
						GL.End();
					}
				}
				if (!viewer.IsAnimate)
					EndDisplayList();
			}
			CallDisplayList();
		}

		/// <summary>
		/// Emits one immediate-mode vertex colored by its third coordinate and lit with the node's
		/// accumulated normal from m_norm.
		/// </summary>
		public void DrawVertex(int i, int j, float[] v)
		{
			GL.Color3(GetColor(v[2]));
			GL.Normal3(m_norm[i, j]);
			m_viewer.Vertex(v, _toViewer);                  // Right side
		}

		/// <summary>
		/// Immediate-mode triangles over the sampled grid with per-vertex normals.
		/// </summary>
		public void DrawSurface()
		{
			int i, j, ii, jj, iip, jjp;
			bool isGeographic = (CoordSys.WKT == GeographicCoordinateSystem.WGS84.WKT);
			Projection prj = (isGeographic ? new Projection() { Zone = Projection.UtmZone(m_Xmin, m_Ymin) } : null);
			float[][] n = new float[4][];
			int MX = m_NX / m_stepX; // scale NX based on step
			int MY = m_NY / m_stepY;
			GL.Begin(PrimitiveType.Triangles);
			for (i = 0; i < MY - 1; i++)
			{
				// Here jj holds the sampled row and ii the column, with iip and jjp as the next
				// row and column.
				jj = i * m_stepY;
				iip = jj + m_stepY;
				for (j = 0; j < MX - 1; j++)
				{
					ii = j * m_stepX;
					jjp = ii + m_stepX;
					n[0] = VertexCoords(jj, ii, prj, isGeographic);
					n[1] = VertexCoords(jj, jjp, prj, isGeographic);
					n[2] = VertexCoords(iip, jjp, prj, isGeographic);
					n[3] = VertexCoords(iip, ii, prj, isGeographic);
					// Uses the same diagonal choice as UpdateIndices, but on the averaged corner
					// heights returned by VertexCoords.
					if (Math.Abs(n[2][2] - n[0][2]) > Math.Abs(n[3][2] - n[1][2]))
					{
						DrawVertex(jj, ii, n[0]);
						DrawVertex(jj, jjp, n[1]);
						DrawVertex(iip, ii, n[3]);
						DrawVertex(jj, jjp, n[1]);
						DrawVertex(iip, jjp, n[2]);
						DrawVertex(iip, ii, n[3]);
					}
					else
					{
						DrawVertex(jj, ii, n[0]);
						DrawVertex(jj, jjp, n[1]);
						DrawVertex(iip, jjp, n[2]);
						DrawVertex(iip, jjp, n[2]);
						DrawVertex(iip, ii, n[3]);
						DrawVertex(jj, ii, n[0]);
					}
				}
			}
			GL.End();
		}

		/// <summary>
		/// Builds sampled vertex arrays with normalized, area-weighted normals and a fixed index
		/// layout of six entries per cell, then uploads them.
		/// </summary>
		public void UpdateHillShade()
		{
			bool isGeographic = (CoordSys.WKT == GeographicCoordinateSystem.WGS84.WKT);
			Projection prj = (isGeographic ? new Projection() { Zone = Projection.UtmZone(m_Xmin, m_Ymin) } : null);

			float factor = 1f / 255;
			int MX = m_NX / m_stepX; // modValue MOD 
			int MY = m_NY / m_stepY;

			int NN = MX * MY;
			// For MX = 4 and MY = 3 this gives NN = 12 vertices and FN = 3 * 2 * 6 = 36 indices.
			int FN = (MX - 1) * (MY - 1) * (2 * 3); // 2 face per cell; each has 3 vertices

			m_vertices = new Vector3[NN];
			m_colors = new Vector4[NN];
			m_normals = new Vector3[NN];
			m_indices = new int[FN];
			// Each (i, j) writes only its own slot, so the rows can run in parallel; the factor
			// 1/255 turns byte channels into 0..1 floats.
			Parallel.For(0, MY, i =>
			{
				for (int j = 0; j < MX; j++)
				{
					int index = i * MX + j;
					float[] v = VertexCoords(i * m_stepY, j * m_stepX, prj, isGeographic);
					Color clr = GetColor(v[2]);
					m_vertices[index] = new Vector3(v[0], v[1], v[2] );
					m_colors[index] = new Vector4(factor * clr.R, factor * clr.G, factor *clr.B, factor * clr.A);
					m_normals[index] = new Vector3(0, 0, 0);
				}
			});
			/* Update Indices */
			for (int i = 0; i < MY - 1; i++)
			{
				for (int j = 0; j < MX - 1; j++)
				{
					// Slot of the cell's six indices in m_indices, in row-major cell order.
					int ti = 6 * (i * (MX - 1) + j); //cell index
					int i1 = i * MX + j; // point for cell i,j
					int i2 = i * MX + (j + 1); // point for cell i,j+1
					int i3 = (i + 1) * MX + (j + 1); // point for cell i+1,j+1
					int i4 = (i + 1) * MX + j; // point for cell  i+1,j
					Vector3 v1 = m_vertices[i1];
					Vector3 v2 = m_vertices[i2];
					Vector3 v3 = m_vertices[i3];
					Vector3 v4 = m_vertices[i4];
					// Splits along the flatter diagonal, as in UpdateIndices, with both triangles
					// wound the same way.
					if (Math.Abs(v3[2] - v1[2]) > Math.Abs(v4[2] - v2[2]))
					{
						Vector3 vsum = Vector3.Cross(v2 - v3, v4 - v3);
						m_normals[i2] += vsum;
						m_normals[i3] += vsum;
						m_normals[i4] += vsum;
						m_indices[ti] = i2;
						m_indices[ti + 1] = i3;
						m_indices[ti + 2] = i4;

						vsum = Vector3.Cross(v4 - v1, v2 - v1);
						m_normals[i4] += vsum;
						m_normals[i1] += vsum;
						m_normals[i2] += vsum;
						m_indices[ti + 3] = i4;
						m_indices[ti + 4] = i2;
						m_indices[ti + 5] = i1;
					}
					else
					{
						Vector3 vsum = Vector3.Cross(v1 - v2, v3 - v2);
						m_normals[i1] += vsum;
						m_normals[i2] += vsum;
						m_normals[i3] += vsum;
						m_indices[ti] = i1;
						m_indices[ti + 1] = i2;
						m_indices[ti + 2] = i3;

						vsum = Vector3.Cross(v3 - v4, v1 - v4);
						m_normals[i3] += vsum;
						m_normals[i4] += vsum;
						m_normals[i1] += vsum;
						m_indices[ti + 3] = i3;
						m_indices[ti + 4] = i4;
						m_indices[ti + 5] = i1;
					}
				}
			}
			// Normals are normalized only after every face has contributed.
			for (int i = 0; i < MY; i++)
			{
				for (int j = 0; j < MX; j++)
				{
					int index = i * MX + j;
					m_normals[index].Normalize();
				}
			}
			UpdateVBO();
		}

		/// <summary>
		/// Builds the sampled vertex, color and normal arrays used by Draw, then indices and
		/// buffers.
		/// </summary>
		private void UpdateVertices()
		{
			float value = 0;
			Color color;
			int MX = m_NX / m_stepX; // modValue MOD 
			int MY = m_NY / m_stepY;
			m_vertices = new Vector3[MX * MY];
			m_colors = new Vector4[MX * MY];
			m_normals = new Vector3[MX * MY];
			// The null-conditional lets this run before a coordinate system is set.
			bool isGeographic = (CoordSys?.WKT == GeographicCoordinateSystem.WGS84.WKT);
			Projection prj = (isGeographic ? new Projection() { Zone = Projection.UtmZone(m_Xmin, m_Ymin) } : null);

			for (int i = 0; i < MY; i++)
			{
				for (int j = 0; j < MX; j++)
				{
					int index = i * MX + j;
					float[] v = VertexCoords(i * m_stepY, j * m_stepX, prj, isGeographic);
					// Color comes from the sink value where the sink is active and defined;
					// otherwise it comes from the data value.
					value = m_useSink && m_sink != null && !float.IsNaN(m_sink[i * m_stepY, j * m_stepX]) ? m_sink[i * m_stepY, j * m_stepX] : m_data[i * m_stepY, j * m_stepX];

					// Nodata becomes NaN so GetColor returns Transparent.
					if (value == m_nodata || float.IsNaN(value))
						value = float.NaN;
					color = GetColor(value);
					m_vertices[index] = new Vector3(v[0], v[1], v[2]);
					m_colors[index] = Color2Vector4(color);
					m_normals[index] = new Vector3(0, 0, 0);
				}
			}
			UpdateIndices(MX, MY);
			UpdateVBO();
		}

		/// <summary>
		/// Builds the triangle indices and vertex normals for an MX by MY sampled grid in parallel
		/// over rows. Vertex arrays must already hold the sampled positions, because SetFace reads
		/// them.
		/// </summary>
		private void UpdateIndices(int MX, int MY)
		{
			int NN = MY * MX;
			object[] normalLocks = new object[NN];
			for (int i = 0; i < NN; i++)
				normalLocks[i] = new object();
			// Each worker appends faces to its own list; the finished lists are collected in a
			// thread-safe bag.
			var localIndices = new ConcurrentBag<List<int>>();
			Parallel.For(0, MY - 1,   // Thread-local lists (starts as empty)
				() => new List<int>(),  // Partition method
				(int i, ParallelLoopState state, List<int> localList) => {
					for (int j = 0; j < MX - 1; j++)
					{
						int fi = 6 * (i * (MX - 1) + j); //face index
						// The diagonal is chosen from m_data heights at the sampled nodes, even
						// when sink heights are drawn.
						if (Math.Abs(m_data[(i + 1) * m_stepY, (j + 1) * m_stepX] - m_data[i * m_stepY, j * m_stepX]) > Math.Abs(m_data[(i + 1) * m_stepY, j * m_stepX] - m_data[i * m_stepY, (j + 1) * m_stepX]))
						{
							// m_flipY selects a different vertex order for each pair of faces.
							if (m_flipY)
							{
								SetFace(MX, i, j, i + 1, j, i, j + 1, ref localList, normalLocks);				//i1 = right cell; i2 = down; i3 = down right 
								SetFace(MX, i, j + 1, i + 1, j, i + 1, j + 1, ref localList, normalLocks);      //i1 = right cell; i2 = down; i3 = down left
							}
							else
							{
								SetFace(MX, i, j + 1, i + 1, j, i, j, ref localList, normalLocks);				//i1 = right cell; i2 = down; i3 = down right 
								SetFace(MX, i + 1, j + 1, i + 1, j, i, j + 1, ref localList, normalLocks);      //i1 = right cell; i2 = down; i3 = down left
							}
						}
						else
						{
							if (m_flipY)
							{
								SetFace(MX, i, j, i + 1, j, i + 1, j + 1, ref localList, normalLocks);			//i1 = right cell; i2 = down; i3 = down right 
								SetFace(MX, i, j + 1, i, j, i + 1, j + 1, ref localList, normalLocks);			//i1 = right cell; i2 = down; i3 = down right 
							}
							else
							{
								SetFace(MX, i + 1, j + 1, i + 1, j, i, j, ref localList, normalLocks);
								SetFace(MX, i + 1, j + 1, i, j, i, j + 1, ref localList, normalLocks);
							}
						}
					}
					return localList;
				},
				(List<int> finalResult) => { localIndices.Add(finalResult); }
			);

			// Triangle order is not fixed between runs, since the bag's order depends on
			// scheduling; each triangle is complete in itself.
			m_indices = localIndices.SelectMany(l => l).ToArray();
			// Each row normalizes only its own vertices, after all faces have been added.
			Parallel.For(0, MY, i => {
				for (int j = 0; j < MX; j++)
				{
					m_normals[i * MX + j].Normalize();
				}
			
			});
		}

		/// <summary>
		/// Does nothing here, so the calls made by the loaders and by IsVector leave texture state
		/// unchanged.
		/// </summary>
		public override void LoadTexture()
		{
		}

		/// <summary>
		/// "Zoom to Layer" is offered only in the 2D view.
		/// </summary>
		public override ContextMenuStrip InitContexMenu()
		{
			m_menu = new ContextMenuStrip();
			m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
			if (!m_isView3D)
				m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
			m_menu.Items.Add(new ToolStripMenuItem("Sink ...", null, SinkDemClick));
			m_menu.Items.Add(new ToolStripMenuItem("Save As ...", null, ExportDataClick));
			m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
			return m_menu;
		}

		/// <summary>
		/// After the dialog is accepted, the indices and full-resolution vertices are rebuilt
		/// before the redraw and the manager refresh, and listeners are notified last.
		/// </summary>
		public override void ChangePropertiesClick(Object sender, EventArgs e)
		{
			frmDemOptions frm = new frmDemOptions(this);
			if (frm.ShowDialog() == DialogResult.OK)
			{
				UpdateIndices();
				Update3D(m_viewer, this.Time, this.TimeIdx);
				ReDraw();
				m_manager.RefreshData(null);
				OnPropertiesChanged(sender, e);
			}
		}

		public override void ViewExtentClick(Object sender, EventArgs e)
		{
			base.ViewExtentClick(sender, e);
		}

		/// <summary>
		/// Errors from any writer are shown in a message box instead of propagating.
		/// </summary>
		public override void ExportDataClick(Object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Title = "Export DEM";
				dlg.Filter = "ArcGIS ASCII Grid|*.asc|Surfer ASCII Grid|*.grd|TB2 Grid|*.tb2|XYZ Data File|*.xyz";
				dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
					// FilterIndex is 1-based and follows the filter order: 1 asc, 2 grd, 3 tb2, 4
					// xyz.
					switch (dlg.FilterIndex)
					{
						case 1:
							this.WriteGridArcGISAscii(dlg.FileName);
							break;
						case 2:
							this.WriteGridSurferAscii(dlg.FileName);
							break;
						case 3:
							WriteGridTB2(dlg.FileName);
							break;
						case 4:
							this.ExportXYZ(dlg.FileName);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Writes m_boundaries as blocks, one per polyline, to a chosen file.
		/// </summary>
		public void TestHoleClick(Object sender, EventArgs e)
		{
			if (m_boundaries == null || m_boundaries.Count == 0)
				return;
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = "Export DEM Holes";
			dlg.Filter = "Boundary|*.ldb|All Files|*.*";
			dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				using (StreamWriter writer = new StreamWriter(dlg.FileName))
				{
					foreach (Polyline3D pl in m_boundaries)
					{
						writer.WriteLine(pl.Name);
						// Each block has a name line, a line with the point count followed by 3,
						// then one X Y Z line per point with three decimals.
						writer.WriteLine("{0} {1}", pl.PointCount, 3);
						foreach (Point3D pt in pl.Points)
							writer.WriteLine("{0:f3} {1:f3} {2:f3}", pt.X, pt.Y, pt.Z);
					}
				}
			}
		}

		/// <summary>
		/// Finds outlines of masked regions. insideHoles is a flat row-major flag array of NX*NY
		/// cells. A first pass collects boundary corners of hole cells next to non-hole cells; a
		/// second pass repeatedly starts at one collected corner and walks neighbouring corners
		/// into one "DEM outline" polyline until the set is empty.
		/// </summary>
		public List<Polyline3D> HoleBoundary(bool[] insideHoles)
		{
			int i, j, index;
			int d = 0, d0 = 0;//cell boundary: top, bottom, right, left. Clockwise: 0, 1, 2, 3
			Func<int, int, bool> nonHoleCell = (r, c) => c >= 0 && c < m_NY && r >= 0 && r < m_NX && insideHoles[c * m_NX + r] == false;
			Func<int, int, bool> isHoleCell = (c, r) => r >= 0 && r < m_NY && c >= 0 && c < m_NX && insideHoles[r * m_NX + c] == true;
			HashSet<(int r, int c, int d)> set = new HashSet<(int r, int c, int d)>();
			List<Polyline3D> plines = new List<Polyline3D>();
			for (i = 0; i < m_NY; i++)
			{
				for (j = 0; j < m_NX; j++)
				{
					//find the cell of a hole
					if (!nonHoleCell(i, j))
					{
						//find the boundary between the hole and the non-hole cell
						if (isHoleCell(i, j + 1) && isHoleCell(i - 1, j) && isHoleCell(i, j - 1) && isHoleCell(i + 1, j))
							continue;
						// A hole cell facing a non-hole neighbour records the two corner codes of
						// that shared side: top gives 3 and 0, bottom 1 and 2, left 2 and 3, right
						// 0 and 1. The set discards duplicates from shared corners.
						if (nonHoleCell(i - 1, j))				//top
						{
							set.Add((i, j, 3));
							set.Add((i, j, 0));
						}
						if (nonHoleCell(i + 1, j))				//bottom
						{
							set.Add((i, j, 1));
							set.Add((i, j, 2));
						}
						if (nonHoleCell(i, j - 1))				//left
						{
							set.Add((i, j, 2));
							set.Add((i, j, 3));
						}
						if (nonHoleCell(i, j + 1))				//right
						{
							set.Add((i, j, 0));
							set.Add((i, j, 1));
						}
					}
				}
			}

			float x, y, z;
			double DX = (m_Xmax - m_Xmin) / m_NX;
			double DY = (m_Ymax - m_Ymin) / m_NY;
			// Each pass of this loop produces one polyline; entries removed while walking are not
			// visited again.
			while (set.Count > 0)
			{
				Polyline3D pl = new Polyline3D();
				pl.Name = "DEM outline";

				var first = set.First();
				i = first.r;
				j = first.c;
				d0 = first.d;
				// The start row is mirrored for map coordinates when m_flipY is set.
				if (m_flipY)
					i = m_NY - 1 - i;
				x = (float)(m_Xmin + j * DX);
				y = (float)(m_Ymin + i * DY);
				z = m_data[i, j];
				index = i * m_NX + j;
				d = d0;

				while (set.Count > 0)
				{
					// Corner code to point: 0 is (x-DX/2, y-DY/2), 1 is (x+DX/2, y-DY/2), 2 is
					// (x+DX/2, y+DY/2), 3 is (x-DX/2, y+DY/2).
					switch (d)
					{
						case 0:
							pl.Add(new Point3D((x - DX / 2), (y - DY / 2), z));
							break;
						case 1:
							pl.Add(new Point3D((x + DX / 2), (y - DY / 2), z));
							break;
						case 2:
							pl.Add(new Point3D((x + DX / 2), (y + DY / 2), z));
							break;
						case 3:
							pl.Add(new Point3D((x - DX / 2), (y + DY / 2), z));
							break;
					}

					set.Remove(first);
					// The next corner is taken from a diagonal hole neighbour first, then a side
					// hole neighbour, then the next corner of the same cell; the matching corner
					// of the neighbour is also dropped from the set.
					if (d == 0)
					{
						if (nonHoleCell(i - 1, j) && isHoleCell(i - 1, j + 1))
						{
							set.Remove((i - 1, j + 1, 1));
							first = (i - 1, j + 1, 0);
						}
						else if (nonHoleCell(i - 1, j + 1) && isHoleCell(i, j + 1))
						{
							set.Remove((i, j + 1, 3));
							first = (i, j + 1, 0);
						}
						else if (nonHoleCell(i, j + 1))
							first = (i, j, 1);
					}
					else if (d == 1)
					{
						if (nonHoleCell(i, j + 1) && isHoleCell(i + 1, j + 1))
						{
							set.Remove((i + 1, j + 1, 3));
							first = (i + 1, j + 1, 0);
						}
						else if (nonHoleCell(i + 1, j + 1) && isHoleCell(i + 1, j))
						{
							set.Remove((i + 1, j, 0));
							first = (i + 1, j, 1);
						}
						else if (nonHoleCell(i + 1, j))
							first = (i, j, 2);
					}
					else if (d == 2)
					{
						if (nonHoleCell(i + 1, j) && isHoleCell(i + 1, j - 1))
						{
							set.Remove((i + 1, j - 1, 0));
							first = (i + 1, j - 1, 1);
						}
						else if (nonHoleCell(i + 1, j - 1) && isHoleCell(i, j - 1))
						{
							set.Remove((i, j - 1, 1));
							first = (i, j - 1, 2);
						}
						else if (nonHoleCell(i, j - 1))
							first = (i, j, 3);
					}
					else if (d == 3)
					{
						if (nonHoleCell(i, j - 1) && isHoleCell(i - 1, j - 1))
						{
							set.Remove((i - 1, j - 1, 1));
							first = (i - 1, j - 1, 2);
						}
						else if (nonHoleCell(i - 1, j - 1) && isHoleCell(i - 1, j))
						{
							set.Remove((i - 1, j, 2));
							first = (i - 1, j, 3);
						}
						else if (nonHoleCell(i - 1, j))
							first = (i, j, 0);
					}
					i = first.r;
					j = first.c;
					d = first.d;

					// The walk stops on returning to the start corner, when the next corner has
					// already been consumed, or after 4*NX*NY points as a guard against endless
					// loops.
					if (d == d0 && index == i * m_NX + j)
						break;
					if (!set.Contains(first))
						break;
					if (pl.PointCount > 4 * m_NX * m_NY)
						break;
				}
				plines.Add(pl);
			}

			return plines;
		}

		/// <summary>
		/// Raises OnSink with the layer as sender when anyone has subscribed.
		/// </summary>
		public void SinkDemClick(Object sender, EventArgs e)
		{
			if (OnSink != null)
				OnSink(this, e);
		}

		/// <summary>
		/// Returns a point carrying the interpolated height, or null outside the extent or where
		/// all four neighbours are missing; tolerance is not used.
		/// </summary>
		public override Object GetObjectAt(Point3D point, float tolerance)
		{
			float z = float.NaN;
			double x = point.X;
			double y = point.Y;
			if (x >= m_Xmin && x <= m_Xmax && y >= m_Ymin && y <= m_Ymax)
			{
				z = Interpolate(point.X, point.Y);
			}
			return !float.IsNaN(z) ? new Point3D(point.X, point.Y, z) : null;
		}

		/// <summary>
		/// Picks the cell under the point and adds it to the selection with that cell's raw height.
		/// </summary>
		public override void SelectByPoint(Selection selection, Point3D pt)
		{
			if (pt.X >= m_Xmin && pt.X <= m_Xmax && pt.Y >= m_Ymin && pt.Y <= m_Ymax)
			{
				// Cell from the proportion of the extent: with Xmin 0, Xmax 100 and NX 50, x = 37
				// gives column 18.
				int j = (int)((pt.X - m_Xmin) * m_NX / (m_Xmax - m_Xmin));
				int i = (int)((pt.Y - m_Ymin) * m_NY / (m_Ymax - m_Ymin));
				if (m_flipY)
					i = m_NY - 1 - i;
				if (i >= 0 && i < m_NY && j >= 0 && j < m_NX)
				{
					selection.Add(new Point3D(pt.X, pt.Y, m_data[i, j]));
					selection.Layer = this;
					selection.Type = Type;
				}
			}
		}

		/// <summary>
		/// Selects every node whose position Xmin + j*DX, Ymin + i*DY lies inside the polygon,
		/// adding flat row-major indices. Layer and type are set only if something was added.
		/// </summary>
		public override void SelectByPolygon(Selection selection, Point3D[] polygon)
		{
			bool added = false;
			for (int i = 0; i < m_NY; i++)
			{
				for (int j = 0; j < m_NX; j++)
				{
					double x = m_Xmin + j * m_DX;
					double y = m_Ymin + i * m_DY;
					if (Geometry.Geometry.InsidePolygon(x, y, polygon))
					{
						selection.Add(i * m_NX + j);
						added = true;
					}
				}
			}
			if (added)
			{
				selection.Layer = this;
				selection.Type = Type;
			}
		}


		// DEM data interpolation using Inverse-distance weighting (IDW)
		public float Interpolate(double xx, double yy)
		{
			double x = xx;
			double y = yy;
			double rc = (x - m_Xmin) / m_DX;
			double cc = (y - m_Ymin) / m_DY;
			int col = (int)rc;
			int row = (int)cc;
			if (col < 0 || col > m_NX - 1 || row < 0 || row > m_NY - 1)
				return float.NaN;
			// On the last column or row the cell index steps back one so col+1 and row+1 stay
			// inside the grid.
			if (col >= m_NX - 1)
				col--;
			if (row >= m_NY - 1)
				row--;

			double[] d = new double[4];
			double[] v = new double[4];
			double x1 = m_Xmin + col * m_DX;
			double y1 = m_Ymin + row * m_DY;
			double x2 = m_Xmin + (col + 1) * m_DX;
			double y2 = m_Ymin + (row + 1) * m_DY;

			d[0] = Weight(x1 - x, y1 - y);
			d[1] = Weight(x2 - x, y1 - y);
			d[2] = Weight(x2 - x, y2 - y);
			d[3] = Weight(x1 - x, y2 - y);
			v[0] = m_data[row, col];
			v[1] = m_data[row, col + 1];
			v[2] = m_data[row + 1, col + 1];
			v[3] = m_data[row + 1, col];
			double sum_d = 0;
			double sum_v = 0;
			// Missing corners are dropped and the remaining weights renormalized; if all four are
			// missing, the sum stays 0 and the result is NaN.
			for (int i = 0; i < 4; i++)
			{
				if (!double.IsNaN(v[i]) && v[i] != m_nodata)
				{
					sum_v += d[i] * v[i];
					sum_d += d[i];
				}
			}
			if (sum_d <= 0)
				return float.NaN;
			return (float)(sum_v / sum_d);
		}

		/// <summary>
		/// Inverse squared distance, capped at 1e9 when the squared distance is below 1e-9, so a
		/// point on a node takes that node's value.
		/// </summary>
		private double Weight(double dX, double dY)
		{
			double d = dX * dX + dY * dY;
			if (Math.Abs(d) < 1.0E-09)
				return 1.0E+09;
			return 1.0 / d;
		}

		/// <summary>
		/// Replaces the grid from a flat row-major array whose row i starts at i*nx; the extent is
		/// derived as origin + size*spacing. NaN values stay NaN and are skipped in the range scan.
		/// m_ready is false while the arrays are inconsistent.
		/// </summary>
		public void SetData(int nx, int ny, double dx, double dy, double x1, double y1, float[] data, float nodata)
		{
			m_ready = false;
			m_NX = nx;
			m_NY = ny;
			m_DX = dx;
			m_DY = dy;
			m_Xmin = x1;
			m_Ymin = y1;
			m_Xmax = m_Xmin + m_DX * m_NX;
			m_Ymax = m_Ymin + m_DY * m_NY;
			m_data = new float[m_NY, m_NX];
			m_Zmin = float.MaxValue;
			m_Zmax = float.MinValue;
			m_nodata = nodata;
			for (int i = 0; i < m_NY; i++)
			{
				for (int j = 0; j < m_NX; j++)
				{
					float value = data[i * m_NX + j];
					if (!float.IsNaN(value))
					{
						m_data[i, j] = value;
						if (m_Zmin > value)
							m_Zmin = value;
						if (m_Zmax < value)
							m_Zmax = value;
					}
					else
						m_data[i, j] = float.NaN;
				}
			}
			//get extent
			m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
			m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
			m_colorramp.SetLimits(m_Zmin, m_Zmax);
			m_type = LayerType.DEM_ArcGIS_Ascii;

			// The origin in m_trans is the lower-left corner itself, without the half-cell shift
			// the file readers apply.
			m_trans[0] = m_DX;
			m_trans[1] = 0;
			m_trans[2] = 0;
			m_trans[3] = m_DY;
			m_trans[4] = m_Xmin;
			m_trans[5] = m_Ymin;

			if (m_raster)
				LoadTexture();
			// The new data is taken as unflipped.
			m_flipY = false;
			m_ready = true;
		}

		/// <summary>
		/// Picks a reader from the first four characters of the file, compared without regard to
		/// case. If none matches, a .tb2 extension selects the TB2 reader.
		/// </summary>
		public override void LoadFromFile(string fileName, object options = null)
		{
			m_ready = false;
			Name = Path.GetFileNameWithoutExtension(fileName);
			m_fileName = fileName; // as Layer.LoadFromFile: a project file names the DEM's file (WriteData)
			string signature = LayerManager.ReadSignature(fileName, 4);
			// ESRI ASCII grid keys may be in either case ("ncols" is the usual form).
			switch (signature.ToUpperInvariant())
			{
				case "NCOL":
					m_type = LayerType.DEM_ArcGIS_Ascii;
					ReadGridArcGISAscii(fileName);
					break;
				case "DSAA":
					m_type = LayerType.DEM_Surfer_Ascii;
					ReadGridSurferAscii(fileName);
					break;
				case "DSBB":
					m_type = LayerType.DEM_Surfer_6;
					ReadGridSurfer6(fileName);
					break;
				case "DSRB":
					m_type = LayerType.DEM_Surfer_7;
					ReadGridSurfer7(fileName);
					break;
				case "HGPC":
					m_type = LayerType.DEM_VerticalMapper;
					ReadGridVM(fileName);
					break;
				default:                                           //check for TB2 text file
					string ext = Path.GetExtension(fileName);
					string extension = ext.ToLower();
					// A file with an unknown signature and any other extension loads nothing,
					// leaving m_ready false.
					if (extension == ".tb2")
					{
						m_type = LayerType.DEM_TB2;
						ReadGridTB2(fileName);
					}
					break;
			}
			// A sidecar projection file is consulted only when no spatial reference came from the
			// file itself.
			if (_coordSys == null || !_spatialRef)
				LoadProjectionFile(fileName);
		}

		// VerticalMapper grid file
		public void ReadGridVM(string fileName)
		{
			m_ready = false;

			m_fileName = fileName;
			FileInfo fileInfo = new FileInfo(m_fileName);
			m_fileSize = fileInfo.Length;
			if (m_fileSize > 1024 + 4)
			{
				string sCode;
				int n;
				FileStream fileStream = new FileStream(m_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				BinaryReader binReader = new BinaryReader(fileStream);
				fileStream.Position = 0;
				char[] code = binReader.ReadChars(4);
				sCode = new string(code);
				m_ver = binReader.ReadChar();
				int vr2 = binReader.ReadInt32();
				m_NX = (int)binReader.ReadInt16();
				m_NY = (int)binReader.ReadInt16();

				m_Xmin = binReader.ReadDouble();        //range of X values
				m_Xmax = binReader.ReadDouble();
				m_Ymin = binReader.ReadDouble();        //range of Y values 
				m_Ymax = binReader.ReadDouble();
				m_Zmin = binReader.ReadSingle();        //range of Z values 
				m_Zmax = binReader.ReadSingle();
				float m_scale = binReader.ReadSingle(); //resolution in 0.01mm per grid step
				float m_rot = binReader.ReadSingle();   // true north in radians

				char[] charDesc = binReader.ReadChars(32);
				m_desc = new string(charDesc);          //description text, zero-terminated 
				char[] charUnit = binReader.ReadChars(32);
				m_zunit = new string(charUnit);         //units for Z axis, zero-terminated (default : "m")
				// Coordinate-system text is read from the fixed offset 256.
				fileStream.Position = 256;
				char[] coordCode = binReader.ReadChars(256);
				m_coordsys = new string(coordCode);     //code for coordinate system, zero-terminated

				m_zunitid = binReader.ReadByte();       //unit id. see SURFACECONST.ZUNIT_...
				m_flags = binReader.ReadByte();         //flags. see SURFACECONST.FLAG_...
				int m_mtime = (int)binReader.ReadInt16();           //last time modification (dos format) seems to be 0.
				ReadColorTable(binReader, m_scale, m_rot);
				fileStream.Position = 966;
				m_azimuth = binReader.ReadSingle(); //azimuth in radians: 0..2pi
				m_angle = binReader.ReadSingle();   //0..pi
				m_contrast = binReader.ReadByte();  //0..255
				m_brightness = binReader.ReadByte();//0..255
				fileStream.Position = 1023;
				m_size = binReader.ReadByte();      // 1 for data aligned on 1024, 2 for 2048
				// Requires two bytes per node after the header; a 100 by 50 grid needs at least
				// 1024 + 10000 bytes.
				if (sCode == "HGPC" && m_fileSize >= 1024 + 2 * m_NX * m_NY)
				{
					fileStream.Position = 1024;
					m_data = new float[m_NY, m_NX];
					// Values are stored from the top row down, so the first record fills row NY-1.
					for (int i = m_NY - 1; i >= 0; i--)
					{
						for (int j = 0; j < m_NX; j++)
						{
							n = (int)binReader.ReadInt16();
							// Adding 65536 to negative shorts reads them as unsigned 0..65535.
							if (n < 0) { n += 65536; }
							if (n > 0)
							{
								// Code 0 means nodata; codes 1..65535 map linearly onto
								// Zmin..Zmax, so 1 gives Zmin and 65535 gives Zmax.
								m_data[i, j] = m_Zmin + (m_Zmax - m_Zmin) * (n - 1f) / 65534f;
							}
							else
							{
								m_data[i, j] = m_nodata;
							}
						}
					}
					// The optional byte block is read and discarded.
					if ((m_flags & 0x20) == 0x20 && m_fileSize >= 1024 + 3 * m_NX * m_NY)
					{
						float radPerIndex = 0.003921569f;
						for (int i = m_NY - 1; i >= 0; i--)
						{
							for (int j = 0; j < m_NX; j++)
							{
								n = binReader.ReadByte();
							}
						}
					}
					m_ready = true;
				}
				binReader.Close();
				fileStream.Close();
				m_type = LayerType.DEM_VerticalMapper;

				m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
				m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
				// Extents here are node positions, so spacing divides by NX-1: Xmin 0, Xmax 100
				// and 11 columns give DX 10.
				m_DX = (m_Xmax - m_Xmin) / (m_NX - 1);
				m_DY = (m_Ymax - m_Ymin) / (m_NY - 1);
				m_trans[0] = m_DX;
				m_trans[1] = 0;
				m_trans[2] = 0;
				m_trans[3] = m_DY;
				m_trans[4] = m_Xmin;
				m_trans[5] = m_Ymin;
				if (m_raster)
					LoadTexture();
				// The layer's coordinate system is parsed from the header text, and _spatialRef
				// records whether parsing produced one.
				_coordSys = Cartography.ReadMapinfoCoordSys(m_coordsys);
				_spatialRef = CoordSys != null;
			}
		}

		//get colors directly from the file
		public void ReadColorTable(BinaryReader reader, float zmin, float zmax)
		{
			int size = reader.ReadInt16();
			Color[] colors = new Color[size];
			float[] values = new float[size];
			for (int j = 0; j < size; j++)
			{
				values[j] = reader.ReadSingle();
				byte A = reader.ReadByte();
				byte R = reader.ReadByte();
				byte B = reader.ReadByte();
				colors[j] = Color.FromArgb((int)A, (int)R, (int)B);
			}
			m_colorramp.SetLimits(zmin, zmax);
			//use the file's colorramp
			m_colorramp.SetColors(colors, values);
		}

		/// <summary>
		/// Reads an ESRI ASCII grid: six header lines, then the values, which may be spread over
		/// any number of lines and split on whitespace or commas. Read errors are reported, and the
		/// header values read so far still feed the bounds and m_trans below.
		/// </summary>
		public void ReadGridArcGISAscii(string fileName)
		{
			m_ready = false;
			if (!File.Exists(fileName))
				return;
			int i, j;
			string line;
			try
			{
				using (StreamReader reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					line = reader.ReadLine();
					// Each value is taken from a fixed character offset after its key (6, 10, 9
					// and 13 characters), so each key and its separator must fit that width.
					m_NX = Utilities.ParseInt(line.Substring(6), m_NX);
					line = reader.ReadLine();
					m_NY = Utilities.ParseInt(line.Substring(6), m_NY);
					line = reader.ReadLine();
					m_Xmin = Utilities.ParseDblSafe(line.Substring(10), m_Xmin);
					line = reader.ReadLine();
					m_Ymin = Utilities.ParseDblSafe(line.Substring(10), m_Ymin);
					line = reader.ReadLine();
					double cellsize = Utilities.ParseDblSafe(line.Substring(9), 0);
					line = reader.ReadLine();
					m_nodata = Utilities.ParseFltSafe(line.Substring(13), m_nodata);

					m_data = new float[m_NY, m_NX];
					m_DX = cellsize;
					m_DY = cellsize;
					m_Xmax = m_Xmin + m_DX * m_NX;
					m_Ymax = m_Ymin + m_DY * m_NY;
					m_Zmin = float.MaxValue;
					m_Zmax = float.MinValue;
					long k = 0;
					// k counts values read so far; extra values after NX*NY are not read.
					while (!reader.EndOfStream && k < (long)m_NX * (long)m_NY)
					{
						line = reader.ReadLine();
						string[] tokens = Regex.Split(line.Trim(), @"[\s,]+");
						for (int m = 0; m < tokens.Length; m++)
						{
							// The first value belongs to the northern row, so row index NY-1 is
							// filled first and row 0 is the southern edge.
							i = m_NY - 1 - (int)(k / (long)m_NX);
							j = (int)(k % (long)m_NX);
							// An unparsable token keeps the cell's previous value, which is 0 in
							// the new array.
							m_data[i, j] = Utilities.ParseFltSafe(tokens[m], m_data[i, j]);
							if (m_data[i, j] != m_nodata)
							{
								if (m_Zmin > m_data[i, j])
									m_Zmin = m_data[i, j];
								if (m_Zmax < m_data[i, j])
									m_Zmax = m_data[i, j];
							}
							k++;
						}
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
			m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
			m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
			m_colorramp.SetLimits(m_Zmin, m_Zmax);
			m_type = LayerType.DEM_ArcGIS_Ascii;

			m_trans[0] = m_DX;
			m_trans[1] = 0;
			m_trans[2] = 0;
			m_trans[3] = m_DY;
			// The origin in m_trans is shifted to the first cell centre: xllcorner 1000 with
			// cellsize 10 gives 1005.
			m_trans[4] = m_Xmin + 0.5 * m_DX;
			m_trans[5] = m_Ymin + 0.5 * m_DY;

			if (m_raster)
				LoadTexture();
			LoadProjectionFile(fileName);
			m_ready = true;
		}

		/// <summary>
		/// Writes the ArcGIS layout that ReadGridArcGISAscii reads back: header from the bounds,
		/// then rows from the northern one down.
		/// </summary>
		public void WriteGridArcGISAscii(string strFileName)
		{
			try
			{
				using (StreamWriter file = new StreamWriter(strFileName))
				{
					file.WriteLine("NCOLS {0}", m_NX);
					file.WriteLine("NROWS {0}", m_NY);
					file.WriteLine("XLLCORNER {0}", m_bounds.Min.X);       //cell-based coordinates: west & South
					file.WriteLine("YLLCORNER {0}", m_bounds.Min.Y);
					// Cell size is recovered as bounds width / NX, so it assumes square cells.
					file.WriteLine("CELLSIZE {0}", m_bounds.SizeX / m_NX);
					file.WriteLine("NODATA_VALUE {0}", m_nodata);
					for (int i = m_NY - 1; i >= 0; i--)
					{
						for (int j = 0; j < m_NX; j++)
							file.Write("{0} ", m_data[i, j]);
						file.WriteLine();
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(strFileName, ex, true);
			}
		}

		/// <summary>
		/// Reads a Surfer ASCII grid: dimensions, then x, y and z ranges, then the values in row
		/// order.
		/// </summary>
		public void ReadGridSurferAscii(string fileName)
		{
			m_ready = false;
			if (!File.Exists(fileName))
				return;
			int i, j;
			string line;
			try
			{
				using (StreamReader file = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					line = file.ReadLine();             //"DSAA"
					// The first line must be exactly "DSAA"; otherwise the method returns with
					// m_ready false.
					if (!line.Equals("DSAA"))
					{
						Console.WriteLine("File is not Surfer Grid.");
						return;
					}

					line = file.ReadLine();
					string[] tokens = Regex.Split(line.Trim(), @"[\s,]+");
					if (tokens.Length > 1)
					{
						m_NX = Utilities.ParseInt(tokens[0], m_NX);
						m_NY = Utilities.ParseInt(tokens[1], m_NY);
					}

					line = file.ReadLine();             //x-min - x-max
					tokens = Regex.Split(line.Trim(), @"[\s,]+");
					if (tokens.Length > 1)
					{
						m_Xmin = Utilities.ParseDblSafe(tokens[0], m_Xmin);
						m_Xmax = Utilities.ParseDblSafe(tokens[1], m_Xmax);
					}

					line = file.ReadLine();             //y-min - y-max
					tokens = Regex.Split(line.Trim(), @"[\s,]+");
					if (tokens.Length > 1)
					{
						m_Ymin = Utilities.ParseDblSafe(tokens[0], m_Ymin);
						m_Ymax = Utilities.ParseDblSafe(tokens[1], m_Ymax);
					}

					line = file.ReadLine();             //z-min - z-max
					tokens = Regex.Split(line.Trim(), @"[\s,]+");
					if (tokens.Length > 1)
					{
						m_Zmin = Utilities.ParseFltSafe(tokens[0], m_Zmin);
						m_Zmax = Utilities.ParseFltSafe(tokens[1], m_Zmax);
					}

					m_data = new float[m_NY, m_NX];
					long k = 0;
					while (!file.EndOfStream && k < (long)m_NX * (long)m_NY)
					{
						line = file.ReadLine();
						tokens = Regex.Split(line.Trim(), @"[\s,]+");
						for (int m = 0; m < tokens.Length; m++)
						{
							// Empty tokens are skipped so they do not consume a grid position.
							if (string.IsNullOrEmpty(tokens[m]))
								continue;
							// Unlike the ArcGIS reader, the first value goes to row 0.
							i = (int)(k / (long)m_NX);
							j = (int)(k % (long)m_NX);
							m_data[i, j] = Utilities.ParseFltSafe(tokens[m], m_data[i, j]);
							k++;
						}
					}
					// Bounds and ramp limits use the header's z range, not a scan of the data.
					m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
					m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
					m_colorramp.SetLimits(m_Zmin, m_Zmax);

					m_type = LayerType.DEM_Surfer_Ascii;
					// Spacing is extent/NX here, even though the origin below is shifted half a
					// cell.
					m_DX = (m_Xmax - m_Xmin) / m_NX;
					m_DY = (m_Ymax - m_Ymin) / m_NY;

					m_trans[0] = m_DX;
					m_trans[1] = 0;
					m_trans[2] = 0;
					m_trans[3] = m_DY;
					m_trans[4] = m_Xmin + 0.5 * m_DX;
					m_trans[5] = m_Ymin + 0.5 * m_DY;

					if (m_raster)
						LoadTexture();
					m_ready = true;
				}
				// The projection file is read after the reader is closed.
				LoadProjectionFile(fileName);
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Writes rows from row 0 upward, matching ReadGridSurferAscii.
		/// </summary>
		public void WriteGridSurferAscii(string strFileName)
		{
			try
			{
				using (StreamWriter file = new StreamWriter(strFileName))
				{
					file.WriteLine("DSAA");
					file.WriteLine("{0} {1}", m_NX, m_NY);
					file.WriteLine("{0} {1}", m_bounds.Min.X, m_bounds.Max.X);
					file.WriteLine("{0} {1}", m_bounds.Min.Y, m_bounds.Max.Y);
					file.WriteLine("{0} {1}", m_bounds.Min.Z, m_bounds.Max.Z);
					for (int i = 0; i < m_NY; i++)
					{
						for (int j = 0; j < m_NX; j++)
							file.Write("{0} ", m_data[i, j]);
						file.WriteLine();
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(strFileName, ex, true);
			}
		}

		/// <summary>
		/// Reads a Surfer 6 binary grid: 16-bit dimensions, double ranges, then NX*NY floats with
		/// row 0 first. Values are not checked against nodata.
		/// </summary>
		public void ReadGridSurfer6(string fileName)
		{
			m_ready = false;
			if (!File.Exists(fileName))
				return;
			int i, j;
			FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			BinaryReader reader = new BinaryReader(fileStream);
			fileStream.Position = 0;
			char[] id = reader.ReadChars(4);
			string sID = new string(id);
			if (!sID.Equals("DSBB"))
			{
				Console.WriteLine("File is not Surfer 6 Grid.");
				reader.Close();
				fileStream.Close();
				return;
			}
			// Dimensions are 16-bit in this format, limiting each side to 32767.
			m_NX = (int)reader.ReadInt16();
			m_NY = (int)reader.ReadInt16();
			m_Xmin = reader.ReadDouble();
			m_Xmax = reader.ReadDouble();
			m_Ymin = reader.ReadDouble();
			m_Ymax = reader.ReadDouble();
			m_Zmin = (float)reader.ReadDouble();
			m_Zmax = (float)reader.ReadDouble();

			m_data = new float[m_NY, m_NX];
			for (i = 0; i < m_NY; i++)
			{
				for (j = 0; j < m_NX; j++)
				{
					m_data[i, j] = reader.ReadSingle();
				}
			}
			reader.Close();
			fileStream.Close();
			m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
			m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
			m_colorramp.SetLimits(m_Zmin, m_Zmax);

			m_type = LayerType.DEM_Surfer_6;
			m_DX = (m_Xmax - m_Xmin) / m_NX;
			m_DY = (m_Ymax - m_Ymin) / m_NY;

			m_trans[0] = m_DX;
			m_trans[1] = 0;
			m_trans[2] = 0;
			m_trans[3] = m_DY;
			m_trans[4] = m_Xmin + 0.5 * m_DX;
			m_trans[5] = m_Ymin + 0.5 * m_DY;

			if (m_raster)
				LoadTexture();
			LoadProjectionFile(fileName);
			m_ready = true;
		}

		/// <summary>
		/// Reads a Surfer 7 binary grid as a sequence of tagged sections. GRID sets size, origin,
		/// spacing and range; DATA holds the heights; FLTI holds fault polylines.
		/// </summary>
		public void ReadGridSurfer7(string fileName)
		{
			m_ready = false;
			if (!File.Exists(fileName))
				return;
			int i, j;
			double overlayValue = 1.0E+4;
			FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			BinaryReader reader = new BinaryReader(fileStream);
			fileStream.Position = 0;
			// Each section begins with a 32-bit label and a 32-bit length; labels are compared as
			// integers, named in the trailing comments.
			while (fileStream.Position < fileStream.Length)
			{
				Int32 label = reader.ReadInt32();
				Int32 len = reader.ReadInt32();                 //length of this section
				if (label == 1112691524)       //'DSRB'
				{
					Int32 numLines = reader.ReadInt32();
				}
				else if (label == 1145655879)     //'GRID'
				{
					// Surfer 7 stores rows before columns.
					m_NY = reader.ReadInt32();
					m_NX = reader.ReadInt32();
					m_Xmin = reader.ReadDouble();
					m_Ymin = reader.ReadDouble();
					m_DX = reader.ReadDouble();
					m_DY = reader.ReadDouble();
					m_Zmin = (float)reader.ReadDouble();
					m_Zmax = (float)reader.ReadDouble();
					double blank = reader.ReadDouble();
					// Heights at or above this value are turned into nodata when DATA is read;
					// until a GRID section is seen, it is 1e4.
					overlayValue = reader.ReadDouble();
				}
				else if (label == 1096040772)                    //'DATA' - there is only 1 data section
				{
					// Rejects negative sizes and grids whose 8-byte values would not fit in the
					// remaining file, for example 1000 by 1000 needing 8,000,000 bytes.
					if (m_NX < 0 || m_NY < 0 || (long)m_NX * (long)m_NY * 8L > fileStream.Length - fileStream.Position)
						throw new InvalidDataException("Invalid Surfer 7 grid dimensions.");
					m_data = new float[m_NY, m_NX];
					for (i = 0; i < m_NY; i++)
					{
						for (j = 0; j < m_NX; j++)
						{
							m_data[i, j] = (float)reader.ReadDouble();
							if (m_data[i, j] >= overlayValue)
								m_data[i, j] = m_nodata;
						}
					}
				}
				else if (label == 1230261318)         //'FLTI'
				{
					//Vector data:
					Int32 numPolylines = reader.ReadInt32();
					Int32 numVertices = reader.ReadInt32();
					// Each vertex takes 16 bytes, so the count is checked against the bytes left.
					if (numVertices < 0 || (long)numVertices * 16L > fileStream.Length - fileStream.Position)
						throw new InvalidDataException("Invalid Surfer 7 vertex count.");
					double[,] verticePoints = new double[numVertices, 2];
					for (i = 0; i < numVertices; i++)
					{
						verticePoints[i, 0] = reader.ReadDouble();
						verticePoints[i, 1] = reader.ReadDouble();
					}
					/*Polylines*/
					OverlayLayer overlay = new OverlayLayer(m_viewer);
					for (i = 0; i < numPolylines; i++)
					{
						int start = reader.ReadInt32();
						int npoints = reader.ReadInt32();
						// A polyline's range start..start+npoints must lie within the vertex
						// table; start 8 with 5 points needs at least 13 vertices.
						if (start < 0 || npoints < 0 || (long)start + npoints > numVertices)
							throw new InvalidDataException("Invalid Surfer 7 polyline range.");
						Polyline3D pl = new Polyline3D();
						for (j = 0; j < npoints; j++)
							pl.Add(verticePoints[start + j, 0], verticePoints[start + j, 1], 0);
						overlay.Add(pl);
					}
				}
			}
			reader.Close();
			fileStream.Close();
			m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
			m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
			m_colorramp.SetLimits(m_Zmin, m_Zmax);

			m_type = LayerType.DEM_Surfer_7;
			m_trans[0] = m_DX;
			m_trans[1] = 0;
			m_trans[2] = 0;
			m_trans[3] = m_DY;
			m_trans[4] = m_Xmin + 0.5 * m_DX;
			m_trans[5] = m_Ymin + 0.5 * m_DY;

			if (m_raster)
				LoadTexture();
			LoadProjectionFile(fileName);
			m_ready = true;
		}

		/// <summary>
		/// Reads a TB2 text grid: an optional projection line, the column count and one
		/// x-coordinate per line, the row count and one y-coordinate per line, a total count, then
		/// one z value per line with row 0 first.
		/// </summary>
		public void ReadGridTB2(string fileName)
		{
			m_ready = false;
			if (!File.Exists(fileName))
				return;
			int j, i;
			string line = "";
			string[] tokens;
			float[] rowValues, colValues;
			char[] delimiterChars = { ' ', '\t', ',', ';' };
			try
			{
				using (StreamReader reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					line = reader.ReadLine();
					// Both prefixes are 12 characters long, so the WKT starts at offset 12.
					if (line.StartsWith("*Projection=") || line.StartsWith("$Projection="))
					{
						_coordSysInfo = line.Substring(12);
						_coordSys = Cartography.GetCoordSys(_coordSysInfo);
						_spatialRef = true;
						line = reader.ReadLine();
					}

					tokens = line.Trim().Split(delimiterChars);
					m_NX = Utilities.ParseInt(tokens[0], m_NX);
					rowValues = new float[m_NX];
					m_Xmin = double.MaxValue;
					m_Xmax = double.MinValue;
					for (j = 0; j < m_NX; j++)
					{
						line = reader.ReadLine();
						rowValues[j] = Utilities.ParseFlt(line, rowValues[j]);
					}
					tokens = reader.ReadLine().Trim().Split(delimiterChars);
					m_NY = Utilities.ParseInt(tokens[0], m_NY);
					colValues = new float[m_NY];

					m_Ymin = double.MaxValue;
					m_Ymax = double.MinValue;
					for (i = 0; i < m_NY; i++)
					{
						line = reader.ReadLine();
						colValues[i] = Utilities.ParseFlt(line, colValues[i]);
					}
					tokens = reader.ReadLine().Trim().Split(delimiterChars);
					// The total count is parsed, but the reader relies on NX and NY alone.
					int NN = Utilities.ParseInt(tokens[0], 0);

					m_data = new float[m_NY, m_NX];
					m_Zmin = float.MaxValue;
					m_Zmax = float.MinValue;

					// Vertex arrays are sized for the current step so they match the new grid
					// before the next draw.
					int MX = m_NX / m_stepX;                  // scale NX based on step
					int MY = m_NY / m_stepY;
					m_vertices = new Vector3[MX * MY];
					m_colors = new Vector4[MX * MY];
					m_normals = new Vector3[MX * MY];
					for (i = 0; i < m_NY; i++)
					{
						for (j = 0; j < m_NX; j++)
						{
							line = reader.ReadLine();
							m_data[i, j] = Utilities.ParseFlt(line, m_data[i, j]);
							// Nodata and NaN are stored as NaN and left out of the range.
							if (m_data[i, j] != m_nodata && !float.IsNaN(m_data[i, j]))
							{
								if (m_Zmin > m_data[i, j])
									m_Zmin = m_data[i, j];
								if (m_Zmax < m_data[i, j])
									m_Zmax = m_data[i, j];
							}
							else
								m_data[i, j] = float.NaN;
							// The extent is the min and max of the coordinate lists, so their
							// order in the file does not matter.
							if (m_Xmin > rowValues[j])
								m_Xmin = rowValues[j];
							if (m_Xmax < rowValues[j])
								m_Xmax = rowValues[j];
							if (m_Ymin > colValues[i])
								m_Ymin = colValues[i];
							if (m_Ymax < colValues[i])
								m_Ymax = colValues[i];
						}
					}
					m_colorramp.SetLimits(m_Zmin, m_Zmax);
					m_type = LayerType.DEM_TB2;
					// Coordinates are node positions: x values 0, 10 and 20 give DX = 20 / 2 = 10.
					m_DX = (m_Xmax - m_Xmin) / (m_NX-1);
					m_DY = (m_Ymax - m_Ymin) / (m_NY-1);
					m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
					m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
					m_trans[0] = m_DX;
					m_trans[1] = 0;
					m_trans[2] = 0;
					m_trans[3] = m_DY;
					// The origin is the first node itself, with no half-cell shift.
					m_trans[4] = m_Xmin;
					m_trans[5] = m_Ymin;

					if (m_raster)
						LoadTexture();
					m_ready = true;
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Writes the TB2 layout read by ReadGridTB2, including a projection line it recognizes.
		/// </summary>
		public void WriteGridTB2(string fileName)
		{
			try
			{
				// Node coordinates come from m_trans, so an ArcGIS grid with xllcorner 1000 and
				// cellsize 10 is written with x values 1005, 1015 and so on.
				double Xmin = m_trans[4];
				double Ymin = m_trans[5];
				double dx = m_trans[0];
				double dy = m_trans[3];
				using (StreamWriter writer = new StreamWriter(fileName))
				{
					if (_coordSys != null)
						writer.WriteLine("*Projection={0}", _coordSys.WKT);

					writer.WriteLine("{0}", m_NX);
					for (int j = 0; j < m_NX; j++)
						writer.WriteLine("{0} ", Xmin + j * dx);
					writer.WriteLine("{0}", m_NY);
					for (int i = 0; i < m_NY; i++)
						writer.WriteLine("{0} ", Ymin + i * dy);
					writer.WriteLine("{0}", m_NX * m_NY);
					for (int i = 0; i < m_NY; i++)
					{
						for (int j = 0; j < m_NX; j++)
							writer.WriteLine("{0} ", m_data[i, j]);
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Writes one "x y z" line per cell that is not nodata, with a projection line first when a
		/// coordinate system is set. NaN cells are still written, and y follows m_flipY.
		/// </summary>
		public void ExportXYZ(string fileName)
		{
			try
			{
				float x, y;
				double DX = (m_Xmax - m_Xmin) / m_NX;
				double DY = (m_Ymax - m_Ymin) / m_NY;
				using (StreamWriter file = new StreamWriter(fileName))
				{
					if (_coordSys != null)
						file.WriteLine("*Projection={0}", _coordSys.WKT);
					for (int row = 0; row < m_NY; row++)
					{
						int i = (m_flipY ? m_NY - 1 - row : row);
						y = (float)(m_Ymin + i * DY);
						for (int col = 0; col < m_NX; col++)
						{
							if (m_data[row, col] != m_nodata)
							{
								x = (float)(m_Xmin + col * DX);
								file.WriteLine("{0} {1} {2}", x, y, m_data[row, col]);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Writes the display settings as key=value lines after the common layer keys.
		/// </summary>
		public override void WriteIniFile(StreamWriter fo, string Section)
		{
			WriteLayerIniFile(fo, Section);
			fo.WriteLine("Type={0}", (int)m_type);
			fo.WriteLine("Title={0}", Name);
			fo.WriteLine("FileOverlay={0}", m_fileOverlay);
			fo.WriteLine("Azimuth={0}", m_azimuth);
			fo.WriteLine("Zenith={0}", m_angle);
			fo.WriteLine("Factor={0}", m_zfactor);
			fo.WriteLine("Datum={0}", m_datum);
			fo.WriteLine("SinkFactor={0}", m_sinkScale);
			fo.WriteLine("SinkOffset={0}", m_sinkShift);
			fo.WriteLine("UseSink={0}", m_useSink);

			fo.WriteLine("UseOverlay={0}", m_useOverlay);
			fo.WriteLine("FlipY={0}", m_flipY);
			fo.WriteLine("IsVector={0}", m_raster);
			fo.WriteLine("IsShadedRelief={0}", m_hillshade);
			fo.WriteLine("NoData={0}", m_nodata);

			// m_trans is written with invariant culture and commas between values; the other
			// numbers use the current culture's formatting.
			string trans = "";
			for (int i = 0; i < 6; i++)
				trans += m_trans[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			fo.WriteLine("Transformation={0}", trans.Substring(0, trans.Length - 1));
		}

		/// <summary>
		/// Restores the settings written by WriteIniFile; the defaults match the field
		/// initializers. Overlay, flip and sink are then applied to the already loaded data.
		/// </summary>
		public override void ReadIniFile(IniFile fi, string Section)
		{
			base.ReadIniFile(fi, Section);
			m_type = (LayerType)fi.ReadInteger(Section, "Type", 0);
			Name = fi.ReadString(Section, "Title", "");
			m_fileOverlay = fi.ReadString(Section, "FileOverlay", "");
			m_azimuth = (float)fi.ReadDouble(Section, "Azimuth", 315.0);
			m_angle = (float)fi.ReadDouble(Section, "Zenith", 45.0);
			m_zfactor = (float)fi.ReadDouble(Section, "Factor", 1.0);
			m_datum = (float)fi.ReadDouble(Section, "Datum", 0.0);
			m_sinkScale = (float)fi.ReadDouble(Section, "SinkFactor", 1.5);
			m_sinkShift = (float)fi.ReadDouble(Section, "SinkOffset", -2.0);
			m_useSink = fi.ReadBoolean(Section, "UseSink", false);
			m_useOverlay = fi.ReadBoolean(Section, "UseOverlay", false);
			m_flipY = fi.ReadBoolean(Section, "FlipY", false);
			m_raster = fi.ReadBoolean(Section, "IsVector", true);
			m_hillshade = fi.ReadBoolean(Section, "IsShadedRelief", true);
			// Without a NoData key, the current sentinel is kept.
			m_nodata = (float)fi.ReadDouble(Section, "NoData", m_nodata);

			String smallArray = fi.ReadString(Section, "Transformation", "");
			string[] tokens = smallArray.Split(',');
			// The transformation is applied only with at least six entries; an entry that fails to
			// parse leaves that slot unchanged.
			if (tokens.Length >= 6)
			{
				for (int i = 0; i < 6; i++)
				{
					if (double.TryParse(tokens[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v)) m_trans[i] = v;
				}
			}
			// The overlay raster is loaded and draped only if its file still exists.
			if (m_useOverlay)
			{
				if (File.Exists(m_fileOverlay))
				{
					RasterLayer layer = new RasterLayer(Viewer, false);
					layer.LoadFromFile(m_fileOverlay);
					UpdateTexture(layer);
				}
			}

			if (m_flipY)                                            // just data must be flip, not the transformation and vertices.
			{
				FlipNorthSouth();
			}
			// Sink heights are recomputed after the flip, from the function given to the
			// constructor.
			if (m_useSink)
				SinkDEM();
		}

		/// <summary>
		/// MongoDB serialization
		/// </summary>
		/// <param name="writer"></param>
		public override void WriteData(IBsonWriter writer)
		{
			// When the source file exists, only its name is stored and the grid itself is not;
			// otherwise the whole grid goes into the document. Display settings follow in both
			// cases.
			if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
				writer.WriteString("fileName", FileName);
			else
			{
				writer.WriteInt32("nx", m_NX);
				writer.WriteInt32("ny", m_NY);
				writer.WriteDouble("dx",m_DX);
				writer.WriteDouble("dy",m_DY);
				writer.WriteDouble("xmin", m_Xmin);
				writer.WriteDouble("ymin", m_Ymin);
				writer.WriteDouble("zmin", m_Zmin);
				writer.WriteDouble("xmax",m_Xmax);
				writer.WriteDouble("ymax",m_Ymax);
				writer.WriteDouble("zmax",m_Zmax);
				writer.WriteDouble("nodata", m_nodata);
				// Heights are stored as doubles in row-major order, row 0 first.
				writer.WriteStartArray("data");
				for (int i = 0; i < m_NY; i++)
				{
					for (int j = 0; j < m_NX; j++)
						writer.WriteDouble(m_data[i,j]);
				}
				writer.WriteEndArray();
			}
			writer.WriteInt32("pointSize", m_pointSize);
			writer.WriteInt32("viewMode", m_viewMode);
			writer.WriteInt32("stepX", m_stepX);
			writer.WriteInt32("stepY", m_stepY);
			writer.WriteDouble("azimuth", m_azimuth);
			writer.WriteDouble("angle", m_angle);
			writer.WriteDouble("zfactor", m_zfactor);
			writer.WriteDouble("datum", m_datum);
			writer.WriteDouble("sinkScale", m_sinkScale);
			writer.WriteDouble("sinkShift", m_sinkShift);
			writer.WriteInt32("contrast", m_contrast);
			writer.WriteInt32("brightness", m_brightness);
			writer.WriteBoolean("useSink", m_useSink);
			writer.WriteBoolean("flipY", m_flipY);
			writer.WriteBoolean("useOverlay", m_useOverlay);
			writer.WriteString("fileOverlay", m_fileOverlay);
			writer.WriteBoolean("raster", m_raster);
			writer.WriteBoolean("latlon", m_latlon);
			writer.WriteBoolean("hillshade", m_hillshade);
		}

		/// <summary>
		/// Reads elements in any order, dispatching on BSON type and name. Anything not consumed is
		/// skipped so the loop can move to the next element.
		/// </summary>
		public override void ReadData(IBsonReader reader)
		{
			while (reader.ReadBsonType() != BsonType.EndOfDocument)
			{
				string name = reader.ReadName();
				switch (reader.GetCurrentBsonType())
				{
					case BsonType.String:
						{
							if (name == "fileName")
								FileName = reader.ReadString();
							else if (name == "fileOverlay")
								m_fileOverlay = reader.ReadString();
						}
						break;
					case BsonType.Int32:
						{
							if (name == "nx")
								m_NX = reader.ReadInt32();
							else if (name == "ny")
								m_NY = reader.ReadInt32();
							else if (name == "pointSize")
								m_pointSize = reader.ReadInt32();
							else if (name == "viewMode")
								m_viewMode = reader.ReadInt32();
							else if (name == "stepX")
								m_stepX = reader.ReadInt32();
							else if (name == "stepY")
								m_stepY = reader.ReadInt32();
							else if (name == "contrast")
								m_contrast = (byte)reader.ReadInt32();
							else if (name == "brightness")
								m_brightness = (byte)reader.ReadInt32();
						}
						break;
					case BsonType.Double:
						{
							if (name == "dx")
								m_DX = reader.ReadDouble();
							else if (name == "dy")
								m_DY = reader.ReadDouble();
							else if (name == "xmin")
								m_Xmin = reader.ReadDouble();
							else if (name == "ymin")
								m_Ymin = reader.ReadDouble();
							else if (name == "zmin")
								m_Zmin = (float)reader.ReadDouble();
							else if (name == "xmax")
								m_Xmax = reader.ReadDouble();
							else if (name == "ymax")
								m_Ymax = reader.ReadDouble();
							else if (name == "zmax")
								m_Zmax = (float)reader.ReadDouble();
							else if (name == "nodata")
								m_nodata = (float)reader.ReadDouble();
						}
						break;
					case BsonType.Boolean:
						{
							if (name == "flipY")
								m_flipY = reader.ReadBoolean();
							else if (name == "useSink")
								m_useSink = reader.ReadBoolean();
							else if (name == "useOverlay")
								m_useOverlay = reader.ReadBoolean();
							else if (name == "raster")
								m_raster = reader.ReadBoolean();
							else if (name == "latlon")
								m_latlon = reader.ReadBoolean();
							else if (name == "hillshade")
								m_hillshade = reader.ReadBoolean();
						}
						break;
					case BsonType.Binary:
						{
							byte[] bytes = reader.ReadBytes();
							if (name == "id" && bytes.Length == 16)
								GUID = new Guid(bytes);
						}
						break;
					case BsonType.Array:
						{
							// The array is read only if "nx" and "ny" came earlier, as WriteData
							// places them; otherwise it is skipped below.
							if(name == "data" && m_NX > 0 && m_NY > 0)
							{
								m_data = new float[m_NY, m_NX];
								reader.ReadStartArray();
								for (int i = 0; i < m_NY; i++)
								{
									for (int j = 0; j < m_NX; j++)
										m_data[i,j] = (float)reader.ReadDouble();
								}
								reader.ReadEndArray();
							}
						}
						break;
					default:
						break;
				}
				if (reader.State == BsonReaderState.Name)
					reader.SkipName();
				if (reader.State == BsonReaderState.Value)
					reader.SkipValue();
			}
		}
		/// <summary>
		/// Writes the grid header and heights, then optionally the settings block. LoadData reads
		/// in exactly this order, so both methods must change together.
		/// </summary>
		public override void SaveData(BinaryWriter writer, bool saveSetting)
		{
			writer.Write(m_NX);
			writer.Write(m_NY);
			writer.Write(m_DX);
			writer.Write(m_DY);
			writer.Write(m_Xmin);
			writer.Write(m_Ymin);
			writer.Write(m_Zmin);
			writer.Write(m_Xmax);
			writer.Write(m_Ymax);
			writer.Write(m_Zmax);
			writer.Write(m_nodata);

			for (int i = 0; i < m_NY; i++)
			{
				for (int j = 0; j < m_NX; j++)
				{
					writer.Write(m_data[i, j]);
				}
			}

			if (saveSetting)
			{
				// A null file name is written as an empty string, since BinaryWriter cannot write
				// null.
				writer.Write(string.IsNullOrEmpty(FileName) ? "" : FileName);

				writer.Write(m_ver);
				writer.Write(!string.IsNullOrEmpty(m_desc) ? m_desc : "");
				writer.Write(!string.IsNullOrEmpty(m_zunit) ? m_zunit : "");
				writer.Write(!string.IsNullOrEmpty(m_coordsys) ? m_coordsys : "");
				writer.Write(m_zunitid);
				writer.Write(m_flags);
				writer.Write(m_minZ);
				writer.Write(m_pointSize);
				writer.Write(m_viewMode);
				writer.Write(m_stepX);
				writer.Write(m_stepY);
				writer.Write(m_azimuth);
				writer.Write(m_angle);
				writer.Write(m_zfactor);
				writer.Write(m_datum);
				writer.Write(m_sinkScale);
				writer.Write(m_sinkShift);

				writer.Write(m_contrast);
				writer.Write(m_brightness);
				writer.Write(m_useSink);
				writer.Write(m_flipY);
				writer.Write(m_show3D);
				writer.Write(m_useOverlay);
				writer.Write(!string.IsNullOrEmpty(m_fileOverlay) ? m_fileOverlay : "");
				writer.Write(m_raster);
				writer.Write(m_latlon);
				writer.Write(m_hillshade);
				writer.Write(m_fileSize);
				writer.Write(Name);
			}
		}

		/// <summary>
		/// Reads the layout written by SaveData. The heights are read as one block of NX*NY*4
		/// bytes, and m_trans is rebuilt with a half-cell origin shift.
		/// </summary>
		public override void LoadData(BinaryReader reader, bool loadSetting)
		{
			m_NX = reader.ReadInt32();
			m_NY = reader.ReadInt32();
			m_DX = reader.ReadDouble();
			m_DY = reader.ReadDouble();
			m_Xmin = reader.ReadDouble();
			m_Ymin = reader.ReadDouble();
			m_Zmin = reader.ReadSingle();
			m_Xmax = reader.ReadDouble();
			m_Ymax = reader.ReadDouble();
			m_Zmax = reader.ReadSingle();
			m_nodata = reader.ReadSingle();

			Bounds.Reset();
			byte[] bytes = reader.ReadBytes(m_NX * m_NY * 4);
			m_data = new float[m_NY, m_NX];
			int ctr = 0;
			for (int i = 0; i < m_NY; i++)
			{
				for (int j = 0; j < m_NX; j++)
				{
					// Each 4-byte group is one float in the writer's byte order.
					m_data[i, j] = BitConverter.ToSingle(bytes, ctr);
					ctr += 4;
				}
			}
			if (loadSetting)
			{
				//layer settings
				FileName = reader.ReadString();

				m_ver = reader.ReadChar();
				m_desc = reader.ReadString();
				m_zunit = reader.ReadString();
				m_coordsys = reader.ReadString();
				m_zunitid = reader.ReadByte();
				m_flags = reader.ReadByte();
				m_minZ = reader.ReadSingle();
				m_pointSize = reader.ReadInt32();
				m_viewMode = reader.ReadInt32();
				m_stepX = reader.ReadInt32();
				m_stepY = reader.ReadInt32();
				m_azimuth = reader.ReadSingle();
				m_angle = reader.ReadSingle();
				m_zfactor = reader.ReadSingle();
				m_datum = reader.ReadSingle();
				m_sinkScale = reader.ReadSingle();
				m_sinkShift = reader.ReadSingle();

				m_contrast = reader.ReadByte();
				m_brightness = reader.ReadByte();
				m_useSink = reader.ReadBoolean();
				m_flipY = reader.ReadBoolean();
				m_show3D = reader.ReadBoolean();
				m_useOverlay = reader.ReadBoolean();
				m_fileOverlay = reader.ReadString();
				m_raster = reader.ReadBoolean();
				m_latlon = reader.ReadBoolean();
				m_hillshade = reader.ReadBoolean();
				m_fileSize = reader.ReadInt64();
				Name = reader.ReadString();
			}

			// Bounds are rebuilt from the stored extent after being reset above.
			m_bounds.Add(m_Xmin, m_Ymin, m_Zmin);
			m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);
			m_colorramp.SetLimits(m_Zmin, m_Zmax);

			m_trans[0] = m_DX;
			m_trans[1] = 0;
			m_trans[2] = 0;
			m_trans[3] = m_DY;
			m_trans[4] = m_Xmin + 0.5 * m_DX;
			m_trans[5] = m_Ymin + 0.5 * m_DY;

			if (m_raster)
				LoadTexture();
			m_ready = true;
			ReDraw();
		}

		/// <summary>
		/// Rebuilds the extent, bounds and m_trans for another coordinate system. The lower-left
		/// corner is transformed, and the far corner is set NX*DX and NY*DY away before being
		/// transformed as well. DX and DY keep their values, and errors are reported rather than
		/// thrown.
		/// </summary>
		public override void ConvertToCoordSys(CoordinateSystem coordSys)
		{
			try
			{
				ICoordinateTransformation coordTrans = null;
				if (coordSys != null && coordSys != _coordSys)
				{
					CoordinateTransformationFactory coordTransFactory = new CoordinateTransformationFactory();
					coordTrans = coordTransFactory.CreateFromCoordinateSystems(_coordSys, coordSys);
				}
				// Starts the bounds afresh so extents from the old system do not remain.
				m_bounds = new Bounds();        // reset bounds

				double x = m_Xmin;
				double y = m_Ymin;
				(x, y) = Cartography.Transform(coordTrans, m_Xmin, m_Ymin);

				double x0 = m_Xmin;
				double y0 = m_Ymin;
				m_Xmin = x;
				m_Ymin = y;
				m_bounds.Add(x, y, m_Zmin);

				// For a WGS84 target, the far corner is computed from the UTM position of the new
				// lower-left corner in its UTM zone, plus the grid size in metres.
				if (coordSys.WKT == GeographicCoordinateSystem.WGS84.WKT)
				{
					double p = 0;
					double q = 0; 
					Projection prj = new Projection { Zone = Projection.UtmZone(m_Xmin, m_Ymin) };
					prj.Geo_2_UTM(m_Xmin, m_Ymin, out p, out q);
					m_Xmax = p + m_NX * m_DX;
					m_Ymax = q + m_NY * m_DY;
				}
				else
				{
					m_Xmax = m_Xmin + m_NX * m_DX;
					m_Ymax = m_Ymin + m_NY * m_DY;
				}
				(x, y) = Cartography.Transform(coordTrans, m_Xmax, m_Ymax);

				m_Xmax = x;
				m_Ymax = y;
				m_bounds.Add(m_Xmax, m_Ymax, m_Zmax);

				m_colorramp.SetLimits(m_Zmin, m_Zmax);

				// The origin in m_trans gets the same half-cell shift as the file readers, in UTM
				// metres for a WGS84 target.
				m_trans[0] = m_DX;
				m_trans[1] = 0;
				m_trans[2] = 0;
				m_trans[3] = m_DY;

				if (coordSys.WKT == GeographicCoordinateSystem.WGS84.WKT)
				{
					double p = 0;
					double q = 0;
					Projection prj = new Projection { Zone = Projection.UtmZone(m_Xmin, m_Ymin) };
					prj.Geo_2_UTM(m_Xmin, m_Ymin, out p, out q);
					m_trans[4] = p + 0.5 * m_DX;
					m_trans[5] = q + 0.5 * m_DY;
				} else
				{
					m_trans[4] = m_Xmin + 0.5 * m_DX;
					m_trans[5] = m_Ymin + 0.5 * m_DY;
				}
			}
			catch (Exception ex)
			{
				ErrorHelpers.Instance.GenericErrorHandler(ex);
			}
		}
	}
}
