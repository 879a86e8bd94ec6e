using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.FileFormats;
using OpenTK.Mathematics;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// A 3D volumetric representation of a spatial-temporal dataset.
	/// </summary>
	public class EE_Volume : EE_Surface, IDisposable
	{
		// --- private and protected members ------------
		protected Grid m_grid;
		protected float m_minVal;	// overall min,max for bounding volume
		protected float m_maxVal;
		protected bool m_isUSC;

		// data arrays
		protected float[][] m_data;
		protected float[] m_depth;
		protected float[] m_bottom;
		protected int m_count;
		protected int m_lyrId;
		protected EFDC_Layer[] m_layers;

		public int blankIndex;

		// on/off/etc. states

		private bool m_hasFirstValues;

		/// <summary>
		/// Per triangle of the built mesh: the cell (L) and layer (k) it was
		/// cut from - the 3D pick target.
		/// </summary>
		protected int[] m_pickTriCellL;
		protected int[] m_pickTriLayerK;

		// ----- smooth-field build state (see BuildSmoothField) -----
		/// <summary>The cells the build is restricted to; null = no restriction.</summary>
		private HashSet<int> m_smoothAllowed;
		/// <summary>True when the sediment bed (Bed, TopBottom) is built instead
		/// of the water column.</summary>
		private bool m_smoothBedMode;
		private int m_smoothNK;														// layer count
		private float[][] m_smoothLayerData;										// [L][k] value
		private float[][] m_smoothBedThick;											// [L][k] bed thickness, bed mode only
		private int[] m_smoothK0;													// [L] first layer; null = the cell's own first layer

		/// <summary>
		/// Per built vertex: whether it belongs to the upper face of a layer.
		/// </summary>
		protected List<bool> m_topFaceVertexFlags;

		#region Properties

		public float[][] Data => m_data;

		public int LayerIndex
		{
			get
			{
				return m_lyrId;
			}
			set
			{
				// An index equal to the current one or outside 0..m_count-1 is ignored.
				if ((m_lyrId != value) && (value >= 0) && (value < m_count))
				{
					// get a new layer, find if already interpolated ...
					m_lyrId = value;
					Name = m_layers[m_lyrId].Name;
					// A layer without its own parameter or ramp keeps the current one.
					m_par = m_layers[m_lyrId].Parameter ?? m_par;
					m_colorramp = m_layers[m_lyrId].ColorRamp ?? m_colorramp;

					Update2DH(m_data[m_lyrId]);
				}
			}
		}

		public float Min
		{
			get
			{
				return m_minVal;
			}
			set
			{
				m_minVal = value;
			}
		}

		public float Max
		{
			get
			{
				return m_maxVal;
			}
			set
			{
				m_maxVal = value;
			}
		}
		#endregion

		public EE_Volume(int id, Model model, Parameter.Parameter par, float[] depth, float[] bottom, float[][] data, 
			bool interp = false, int lyrIdx = 0, EVRALIX.EFDC_Layer[] layers = null)
			: base(id)
		{
			m_type = LayerType.REND_3D_VOLUME;
			m_data = data;
			m_depth = depth;
			m_bottom = bottom;
			m_model = model;
			m_grid = model.Grid;
			m_par = par;
			m_group = par.Group;
			m_interp = interp;
			m_count = data.GetLength(0);        // number of layers

			m_lyrId = lyrIdx;
			m_usenormals = true;

			UpdateCoordSys(); // sets coordinate transformations

			Update2DH(data[m_lyrId]);
			// The clip range starts at the current overall min and max.
			LowerClipValue = m_minVal;          // specify the clipping range applied at display
			UpperClipValue = m_maxVal;

			blankIndex = m_blanking;

			// copy the current layer names (re-use for all products but be carefull when changing models) NOTE: should put this in a builder
			if ((layers != null) && (layers.Length == m_count))
			{
				m_layers = layers;
			}
			else
			{
				m_layers = new EFDC_Layer[m_count];

				for (int i = 0; i < m_count; i++)
				{
					m_layers[i] = new EVRALIX.EFDC_Layer(i, model, m_par) { ColorRamp = m_colorramp };
				}
				// Only the default layer set names layer 0. Supplied layers keep their names.
				m_layers[0].Name = "Depth Averaged";
			}

			// set layer name from parameter name if available ...
			if ((m_par != null))
			{
				Name = m_layers[m_lyrId].Name;
				AutoName = Name;
				m_units = m_par.DisplayUnits;
			}
			InitContexMenu(); // set-up right-click menu
		}

		// live build - no depth/bottom/layer data until the first Push
		public EE_Volume(int id, Model model, Parameter.Parameter par)
			: base(id)
		{
			m_type = LayerType.REND_VOLUME;
			m_model = model;
			m_grid = model.Grid;
			m_par = par;
			m_group = par.Group;

			if ((m_par != null))
			{
				Name = m_par.Name;
				AutoName = Name;
				m_units = m_par.DisplayUnits;
			}

			m_usenormals = true;
			UpdateCoordSys();																		// sets coordinate transformations
			// The full float range means no clipping, matching the clipping test in
			// BuildSmoothField.
			LowerClipValue = float.MinValue;														/* no layer data until the first Push */
			UpperClipValue = float.MaxValue;

			blankIndex = m_blanking;
			InitContexMenu();
		}

		/// <summary>
		/// Specify the 3D 'object' that is to be displayed in a 3D scene. This includes
		/// the depth, bottom elevation and data of the product.
		/// </summary>
		/// <param name="viewer"></param>
		/// <param name="time"></param>
		/// <param name="values"></param>
		/// <param name="depth"></param>
		/// <param name="bottom"></param>
		public void BuildVolume(Viewer viewer, double time, float[][] values, float[] depth, float[] bottom, int[] cells = null)
		{
			m_viewer = viewer;

			LayOutFirstValues(time, values, depth, bottom, cells);
			Update3D(viewer, time, TimeIdx, null, cells);											// creates 3D objects I.e., triangles, legends

			//NOTE: see OpenGL viewer Paint etc ...
		}

		/* Lay out the first values: store the data, depth and bottom, build the
		 * vertex map, set the auto color range and apply the parameter's unit system. */
		private void LayOutFirstValues(double time, float[][] values, float[] depth, float[] bottom, int[] cells)
		{
			m_data = values;
			m_depth = depth;
			m_bottom = bottom;

			m_model.Grid.BuildVertexMap(time, depth, bottom, true);

			SetAutoColorRange(cells);

			var desiredUnits = m_par != null && m_par.UnitSystem == UnitSystem.SI_Units
				? UnitSystem.SI_Units : UnitSystem.NONE;
			// change is false here, so blanking is not reset and no refresh key is sent.
			ChangeUnitSystem(desiredUnits, false);

			m_hasFirstValues = true;
		}

		/// <summary>
		/// Receives a volume field product. The first product also lays out the
		/// depth and bottom geometry; products without values are skipped.
		/// </summary>
		public override void Push(FieldProduct product)
		{
			if (product == null)
				throw new ArgumentNullException(nameof(product));
			if (!(product is VolumeField volumeProduct))
				throw new ArgumentException($"{GetType().Name} takes a {nameof(VolumeField)}, not a {product.GetType().Name}.", nameof(product));

			// ----- Empty domain ---------------------------------------------------------
			if (volumeProduct.Values == null)
				return;

			var cells = volumeProduct.Request?.CellSubset;

			// Only the first product lays out depth, bottom and the vertex map. Later products
			// replace only the values.
			if (!m_hasFirstValues)
				LayOutFirstValues(volumeProduct.Time.Time, volumeProduct.Values, volumeProduct.Depth, volumeProduct.Bottom, cells);
			else if (m_par != null && m_par.UnitSystem != UnitSystem.NONE)
			{
				foreach (float[] row in volumeProduct.Values)
					for (int k = 0; row != null && k < row.Length; k++)
						row[k] = m_par.DisplayValue(row[k]);
			}

			m_data = volumeProduct.Values;
			SetAutoColorRange(cells);
		}


		/// <summary> True for the sediment-bed domains (I.e. Bed or Top/Bottom). </summary>
		private bool IsBedDomain
		{
			get
			{
				var par = m_par ?? Parameter;
				var view3D = par?.View3D;
				return view3D == View3DType.Bed || view3D == View3DType.TopBottom;
			}
		}


		public override void SetAutoColorRange(int[] cells = null)
		{
			// The limits start inverted so that the first value found sets both.
			m_minVal = float.MaxValue;
			m_maxVal = float.MinValue;

			if (m_data == null)
				return;

			bool bedDomain = IsBedDomain;

			// ----- Active layer span ------------------------------------------------
			// Bed layers start at 0, water layers at the cell's first layer; the
			// span is limited by the displayed layer range (m_k1..m_k2).
			int KC = bedDomain ? m_model.KB : m_grid.KC;
			int kBegin;
			int kLow;
			// The last layer scanned is min(m_k2, KC) - 1. With a single layer it is set to 1 so
			// that layer 0 is still read as kLow.
			int kEnd = (m_k2 < KC ? m_k2 : KC) - 1;
			if (KC == 1)
				kEnd = 1;

			// ----- Per-element scan -------------------------------------------------
			int cellCount = cells == null ? m_grid.Cells.Count() : cells.Length;
			float val;
			int L, i, j, k;
			for (int cell = 0; cell < cellCount; cell++)
			{
				int cellIdx = cells == null ? cell : cells[cell];
				var c = m_grid.Cells[cellIdx];

				// Skip null and non-plotted cells
				if (c == null || !c.IsPlotted)
					continue;

				float depth = m_depth != null
					? m_depth[cellIdx]
					: c.Depth;

				// Skip dry
				if (!(depth > m_model.HOFF))
					continue;

				L = c.Col - 1;
				j = c.Row - 1;

				// Skip non-plotted
				if (depth <= m_model.HOFF)
					continue;

				// loop start: 0 for bed, the cell's first layer for water
				kBegin = bedDomain ? 0 : c.KL - 1;
				// lower end of the span, limited by the displayed layer range
				kLow = bedDomain ? Math.Max(m_k1 - 1, 0) : (m_k1 > c.KL ? m_k1 : c.KL) - 1;

				// ----- Data matrix -----
				if ((L >= m_i1) && (L <= m_i2) &&
					 (j >= m_j1) && (j <= m_j2))
				{
					for (i = kBegin; i < KC; i++)
					{
						if (i < m_data[cell].Length)
						{
							// Cell-centered; values at in-between nodes are interpolated.
							val = float.NaN;
							// At interior boundaries the two layers are averaged when both are in
							// range, and otherwise the in-range one is used. The lowest layer uses
							// its own value and the top end the layer below it.
							if (i > kLow && i < kEnd)
							{
								if (m_data[cell][i] >= LowerClipValue && m_data[cell][i] <= UpperClipValue &&
									m_data[cell][i - 1] >= LowerClipValue && m_data[cell][i - 1] <= UpperClipValue)
								{
									val = (m_data[cell][i - 1] + m_data[cell][i]) / 2f;
								}
								else if (m_data[cell][i] >= LowerClipValue && m_data[cell][i] <= UpperClipValue)
								{
									val = m_data[cell][i];
								}
								else if (m_data[cell][i - 1] >= LowerClipValue && m_data[cell][i - 1] <= UpperClipValue)
								{
									val = m_data[cell][i - 1];
								}
							}
							else if (i == kLow && m_data[cell][i] >= LowerClipValue && m_data[cell][i] <= UpperClipValue)
							{
								val = m_data[cell][i];
							}
							else if (i > 0 && i == kEnd && m_data[cell][i - 1] >= LowerClipValue && m_data[cell][i - 1] <= UpperClipValue)
								val = m_data[cell][i - 1];

							// Only values inside the displayed span shape the limits. Out-of-range
							// values stay NaN.
							if (i >= kLow && i <= kEnd && !float.IsNaN(val))
							{
								if (m_minVal > val)
									m_minVal = val;
								if (m_maxVal < val)
									m_maxVal = val;
							}
						}
					}
				}
			}

			// just in-case ...
			if (m_maxVal < m_minVal)
			{
				m_minVal = 0f;
				m_maxVal = 1f;
			}

			// Only an automatic ramp takes these limits. A fixed ramp keeps its own.
			if (m_colorramp.IsAuto)
				m_colorramp.SetLimits(m_minVal, m_maxVal);

		}
		
		/// <summary>
		/// Loads the water depth and bottom elevation for the given time and
		/// rebuilds the 3D mesh. Data, when supplied, replaces the current values
		/// and resets the auto color range.
		/// </summary>
		public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cellList = null)
		{
			if (viewer != null)
				m_viewer = viewer;

			// ----- Refresh ---------------------------------------------------------
			UpdateTransformations(viewer);

			// ----- Model -----------------------------------------------------------
			float[][] values = data as float[][];
			if (values != null)
			{
				m_data = values;
				SetAutoColorRange(cellList);
			}

			// Depth and bottom are reloaded from the results on every update. This replaces those
			// given to BuildVolume or Push.
			m_depth = m_model.Results.GetWaterDepth(time, timeIdx);
			m_bottom = m_model.Results.GetBottomElevation(time, timeIdx);

			Grid grid = m_model.Grid;
			// Data with fewer rows than grid cells leaves the previous mesh in place.
			if (grid == null || m_data == null || m_data.Length < grid.LC)
				return;

			BuildSmoothField(cellList);
			// The display list is cleared after the build, so the next paint uses the new streams.
			ClearDisplayList();
		}

		// pick the triangle the ray crosses
		public override object GetObjectAt(Viewer viewer, Ray3D r_m, float tolerance)
		{
			return PickSmoothField(viewer, r_m);
		}


		// ------------------------------------------------------------------
		// Smooth-field volume build
		//
		// Each included cell and layer is a hexahedron whose eight corners are
		// grid vertices at the layer's lower and upper boundaries. Boundary
		// coordinates and values are averaged over the cells sharing a vertex.
		// Faces are clipped to the clip range, faces shared with a drawn
		// neighbour are skipped, and the clip cuts are closed by cap polygons.
		// ------------------------------------------------------------------

		/// <summary>The six faces of a layer hexahedron: lower, upper, then the four sides.</summary>
		private static readonly int[][] HexFaces = new[]
		{
			new[] { 0, 1, 2, 3 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 },
			new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 }
		};


		/// <summary>
		/// Mesh accumulator for the volume build: vertex streams, triangle indices,
		/// the cell and layer of each triangle, and a per-vertex top-face flag.
		/// </summary>
		private sealed class SmoothMeshSink
		{
			public readonly List<Point3D> Raw;
			public readonly List<float> Vals;
			public readonly List<OpenTK.Mathematics.Vector4> Colors;
			public readonly List<int> Indices;
			public readonly List<int> PickL;				// per-triangle cell index
			public readonly List<int> PickK;				// per-triangle layer index
			public readonly List<bool> TopFace;				// per-vertex: from an upper layer face

			public SmoothMeshSink(int vertexHint)
			{
				// The capacities are only hints. The triangle count is estimated as half the
				// vertex count.
				if (vertexHint < 16) vertexHint = 16;
				Raw = new List<Point3D>(vertexHint);
				Vals = new List<float>(vertexHint);
				Colors = new List<OpenTK.Mathematics.Vector4>(vertexHint);
				TopFace = new List<bool>(vertexHint);
				int tris = vertexHint / 2;
				Indices = new List<int>(tris * 3);
				PickL = new List<int>(tris);
				PickK = new List<int>(tris);
			}
		}


		/// <summary>
		/// Builds the filled 3D mesh from the current layer values, restricted to
		/// the given cells when a list is supplied, and hands it to the surface streams.
		/// </summary>
		public void BuildSmoothField(int[] cellList = null)
		{
			m_smoothAllowed = cellList != null ? new HashSet<int>(cellList) : null;
			bool flatShade = !IsInterpolated;										// non-interpolated products colour each layer cell with its own value

			var grid = m_model?.Grid ?? m_grid;
			if (grid == null || m_data == null || m_colorramp == null || m_par == null || !PrepareSmoothDomain(grid))
			{
				// An empty mesh is still committed, so an earlier mesh is neither drawn nor picked
				// after a failed build.
				CommitSmoothField(new SmoothMeshSink(0));
				return;
			}

			string scope = null;
			if (RenderTiming.Enabled)
				scope = $"LC={grid.Cells.Count} KC={m_smoothNK}";

			using (RenderTiming.Begin("Bake.Volume3D", scope))
			{
				bool bedMode = m_smoothBedMode;
				int NK = m_smoothNK;

				// The vertex map is rebuilt from the current depth and bottom on every build.
				grid.BuildVertexMap(Time, m_depth, m_bottom, true);
				int[,] vertexMap = grid.VertexMap;
				Vector3[] vertexBed = grid.VertexBed;
				Vector3[] vertexWsel = grid.VertexWSEL;
				int vertexCount = grid.VertexCount;
				if (vertexMap == null || vertexBed == null || vertexWsel == null || vertexCount <= 0)
				{
					CommitSmoothField(new SmoothMeshSink(0));
					return;
				}

				var mesh = new SmoothMeshSink(grid.Cells.Count * 12);
				// NK layers have NK+1 boundaries, e.g. NK=3 gives boundaries 0..3.
				int NB = NK + 1;															// layer boundaries per vertex column
				float[] nodeCoord = new float[vertexCount * NB];
				int[] nodeCoordCount = new int[vertexCount * NB];
				float[] nodeValue = new float[vertexCount * NB];
				int[] nodeValueCount = new int[vertexCount * NB];
				bool clipping = LowerClipValue > float.MinValue || UpperClipValue < float.MaxValue;
				float[] nodeLayerValue = clipping ? new float[vertexCount * NK] : null;
				int[] nodeLayerCount = clipping ? new int[vertexCount * NK] : null;
				// kTop is the last displayed layer, 0-based, e.g. m_k2=5 and NK=10 give 4. With
				// one layer it is set to 1, but the loops also stop at k < NK, so only layer 0 is
				// built.
				int kTop = Math.Min(m_k2, NK) - 1;
				if (NK == 1)
					kTop = 1;
				int cellCount = grid.Cells.Count;
				float lo = LowerClipValue;
				float hi = UpperClipValue;

				bool[] included = new bool[cellCount];
				int[] cellK0 = new int[cellCount];
				int[] cellKLo = new int[cellCount];
				int[] cornerNodes = new int[cellCount * 4];
				bool[] drawn = new bool[cellCount * NK];

				// ----- Included cells and their corner vertices -----
				for (int L = 0; L < cellCount; L++)
				{
					Cell cell = grid.Cells[L];
					if (!IsSmoothCellIncluded(cell, L, out int i, out int j, out int k0))
						continue;

					// If any corner lies off the vertex map, the whole cell is left out, because
					// its hexahedron cannot be formed.
					bool offGrid = false;
					int corners = L * 4;
					for (int c = 0; c < 4; c++)
					{
						int node = CornerNode(vertexMap, cell, i, j, c);
						cornerNodes[corners + c] = node;
						if (node < 0 || node >= vertexCount)
							offGrid = true;
					}
					if (offGrid)
						continue;

					included[L] = true;
					cellK0[L] = k0;
					// The lowest built layer is the later of the display start (m_k1, 1-based) and
					// the cell's first layer.
					cellKLo[L] = Math.Max(m_k1 - 1, k0);
				}

				// ----- Boundary coordinates and values, summed per vertex -----
				float[] cf = new float[NB];
				float[] boundaryValues = new float[NB];
				for (int L = 0; L < cellCount; L++)
				{
					if (!included[L])
						continue;

					int k0 = cellK0[L];
					CumulativeLayerCoord(grid, L, k0, NK, cf);
					for (int k = k0; k <= NK; k++)
						boundaryValues[k] = CellBoundaryValue(L, k, cellKLo[L], kTop);

					int corners = L * 4;
					for (int c = 0; c < 4; c++)
					{
						int node = cornerNodes[corners + c];
						int nodeBase = node * NB;
						for (int k = k0; k <= NK; k++)
						{
							int idx = nodeBase + k;
							// Coordinates and values are summed over all cells sharing the vertex
							// and averaged below, so neighbouring cells meet at the same height
							// and value.
							nodeCoord[idx] += cf[k];
							nodeCoordCount[idx]++;
							float bv = boundaryValues[k];
							if (!float.IsNaN(bv))
							{
								nodeValue[idx] += bv;
								nodeValueCount[idx]++;
							}
						}

						if (clipping)
						{
							int layerBase = node * NK;
							for (int k = cellKLo[L]; k <= kTop && k < NK; k++)
							{
								float lv = LayerValue(L, k);
								if (!float.IsNaN(lv))
								{
									nodeLayerValue[layerBase + k] += lv;
									nodeLayerCount[layerBase + k]++;
								}
							}
						}
					}
				}

				// ----- Vertex averages -----
				for (int n = 0, idx = 0; n < vertexCount; n++)
				{
					for (int k = 0; k <= NK; k++, idx++)
					{
						// A vertex boundary that no included cell reaches falls back to 0. In the
						// water column the top boundary (k == NK) falls back to 1, the surface
						// fraction.
						nodeCoord[idx] = nodeCoordCount[idx] > 0 ? nodeCoord[idx] / nodeCoordCount[idx] : bedMode ? 0f : k >= NK ? 1f : 0f;
						nodeValue[idx] = nodeValueCount[idx] > 0 ? nodeValue[idx] / nodeValueCount[idx] : float.NaN;
					}
				}
				if (clipping)
				{
					for (int n = 0; n < nodeLayerValue.Length; n++)
						nodeLayerValue[n] = nodeLayerCount[n] > 0 ? nodeLayerValue[n] / nodeLayerCount[n] : float.NaN;
				}

				// ----- Drawn layer cells: in clip range themselves or at a corner -----
				for (int L = 0; L < cellCount; L++)
				{
					if (!included[L])
						continue;

					int row = L * NK;
					int corners = L * 4;
					for (int k = cellKLo[L]; k <= kTop && k < NK; k++)
					{
						// nodeLayerValue exists only while clipping, and the !clipping test
						// short-circuits before it is read.
						bool inRange = !clipping || !ClippedOut(LayerValue(L, k), lo, hi);
						for (int c = 0; c < 4 && !inRange; c++)
							inRange = !ClippedOut(nodeLayerValue[cornerNodes[corners + c] * NK + k], lo, hi);
						drawn[row + k] = inRange;
					}
				}

				// ----- Emit -----
				var hexP = new Vector3d[8];
				var hexV = new float[8];
				var hexK = new long[8];
				var neighbors = new int[4];
				var faceP = new List<Vector3d>(8);
				var faceV = new List<float>(8);
				var faceK = new List<(long Lo, long Hi)>(8);
				// Index 0 holds the cut on the lower clip value, index 1 the cut on the upper.
				var capPt = new[] { new Dictionary<(long Lo, long Hi), Vector3d>(), new Dictionary<(long Lo, long Hi), Vector3d>() };
				var capSeg = new[] { new List<((long Lo, long Hi), (long Lo, long Hi))>(), new List<((long Lo, long Hi), (long Lo, long Hi))>() };
				var loopP = new List<Vector3d>(16);
				var loopV = new List<float>(16);
				var loopUsed = new bool[16];

				for (int L = 0; L < cellCount; L++)
				{
					if (!included[L])
						continue;

					Cell cell = grid.Cells[L];
					int corners = L * 4;
					int kLo = cellKLo[L];
					if (kLo > kTop)
						continue;

					for (int dir = 0; dir < 4; dir++)
					{
						Cell neighbor = NeighborInDirection(cell, dir);
						// A neighbour's position in the cell list is taken as its ID - 1.
						// Neighbours that are not included never count as sharing a face.
						int nL = neighbor != null ? neighbor.ID - 1 : -1;
						neighbors[dir] = nL >= 0 && nL < cellCount && included[nL] ? nL : -1;
					}

					int row = L * NK;
					for (int k = kLo; k <= kTop && k < NK; k++)
					{
						if (!drawn[row + k])
							continue;

						float flatV = flatShade ? CellLayerValue(L, k) : float.NaN;
						bool anyIn = false;
						bool anyBelow = false;
						bool anyAbove = false;

						for (int c = 0; c < 4; c++)
						{
							int node = cornerNodes[corners + c];
							int nodeBase = node * NB;
							for (int h = 0; h < 2; h++)
							{
								int kb = k + h;
								// The value falls back first to the vertex average, then to this
								// cell's own boundary value, and finally to the ramp minimum. This
								// way a corner is never NaN when the clip tests run.
								float val = nodeValue[nodeBase + kb];
								if (float.IsNaN(val))
									val = CellBoundaryValue(L, kb, kLo, kTop);
								if (float.IsNaN(val))
									val = m_colorramp.MinValue;

								int hx = c + 4 * h;
								hexP[hx] = new Vector3d(vertexBed[node].X, vertexBed[node].Y,
									SmoothBoundaryZ(vertexBed, vertexWsel, nodeCoord[nodeBase + kb], node, bedMode));
								hexV[hx] = val;
								// The key is unique per vertex column and per lower (h=0) or upper
								// (h=1) side of this layer cell, e.g. node 37 upper gives 75. Keys
								// are compared only within one layer cell, because the cap tables
								// are cleared for each one, so this layer index need not be part
								// of the key.
								hexK[hx] = node * 2L + h;

								if (val < lo)
									anyBelow = true;
								else if (val > hi)
									anyAbove = true;
								else
									anyIn = true;
							}
						}

						// This skips a layer cell whose eight corner values all lie outside the
						// range on one side. If some corners lie below and others above, a band
						// crosses the range and is still built even with no corner in range.
						if (!anyIn && !(anyBelow && anyAbove))
							continue;

						// Caps are only needed when at least one corner lies outside the range,
						// because only then does the clip cut the hexahedron open.
						bool capped = anyBelow || anyAbove;
						if (capped)
						{
							capPt[0].Clear();
							capPt[1].Clear();
							capSeg[0].Clear();
							capSeg[1].Clear();
						}

						for (int f = 0; f < 6; f++)
						{
							ClipHexFace(HexFaces[f], hexP, hexV, hexK, lo, hi, faceP, faceV, faceK);
							if (capped)
								CollectCapCuts(faceP, faceV, faceK, lo, hi, capPt, capSeg);

							// skip faces shared with a drawn layer cell below, above or beside
							int neighborL = f >= 2 ? neighbors[f - 2] : -1;
							bool shared;
							switch (f)
							{
								case 0:
									// A face shared with another drawn layer cell is emitted by
									// neither cell, so only the outer hull and the cut caps are
									// built.
									shared = k > 0 && drawn[row + k - 1];
									break;
								case 1:
									shared = k + 1 < NK && drawn[row + k + 1];
									break;
								default:
									shared = neighborL >= 0 && drawn[neighborL * NK + k];
									break;
							}

							if (!shared)
								EmitPolygon(mesh, faceP, faceV, L, k, f == 1, flatV);
						}

						if (anyBelow)
							EmitCapLoops(mesh, capPt[0], capSeg[0], lo, L, k, flatV, loopP, loopV, loopUsed);
						if (anyAbove)
							EmitCapLoops(mesh, capPt[1], capSeg[1], hi, L, k, flatV, loopP, loopV, loopUsed);
					}
				}

				// Small leftover pieces are removed only while clipping and only for a positive
				// threshold.
				if (clipping && ClipGroupThreshold > 0)
					DropSmallMeshGroups(mesh, ClipGroupThreshold);

				CommitSmoothField(mesh);
			}
		}


		/// <summary>Hands a finished smooth-field mesh to the surface streams.</summary>
		private void CommitSmoothField(SmoothMeshSink mesh)
		{
			m_vertexts_raw = mesh.Raw;
			m_vertext_values = mesh.Vals;
			m_colors = mesh.Colors.ToArray();
			m_indices = mesh.Indices.ToArray();
			m_pickTriCellL = mesh.PickL.ToArray();
			m_pickTriLayerK = mesh.PickK.ToArray();
			m_topFaceVertexFlags = mesh.TopFace;
		}


		/// <summary>
		/// Layer value at (cell, layer); the color ramp minimum when there is no value.
		/// </summary>
		private float CellLayerValue(int L, int k)
		{
			float v = LayerValue(L, k);
			if (!float.IsNaN(v))
				return v;
			return m_colorramp.MinValue; // value undefined (I.e., A=0, H=0)
		}

		/// <summary>
		/// Straight layer read without index clamping; NaN when the cell or layer
		/// is outside the layer data.
		/// </summary>
		private float LayerValue(int L, int k)
		{
			var layers = m_smoothLayerData;
			if (layers == null || L < 0 || L >= layers.Length ||
				layers[L] == null || k < 0 || k >= layers[L].Length)
				return float.NaN;
			return layers[L][k];
		}

		private static bool ClippedOut(float v, float lo, float hi) => v < lo || v > hi;

		/// <summary>
		/// Mesh-id pick: ray against the built triangle stream in either winding;
		/// the first hit returns its cell and selects its layer.
		/// </summary>
		private object PickSmoothField(Viewer viewer, Ray3D r_m)
		{
			if (viewer == null || r_m == null) return null;
			if (m_vertexts_raw == null || m_vertexts_raw.Count == 0 || m_indices == null) return null;
			if (m_pickTriCellL == null || m_pickTriLayerK == null) return null;
			if (m_model?.Grid?.Cells == null) return null;
			int n = m_vertexts_raw.Count;
			// All vertices are projected on every pick, so the cost grows with the mesh size.
			var screen = new Vector3[n];
			for (int v = 0; v < n; v++)
				screen[v] = viewer.Forward(m_vertexts_raw[v], _toViewer);

			int triCount = m_indices.Length / 3;
			int cellCount = m_model.Grid.Cells.Count;
			// The first crossed triangle in stream order wins. Hits are not sorted by distance.
			for (int t = 0; t < triCount; t++)
			{
				int i0 = m_indices[3 * t], i1 = m_indices[3 * t + 1], i2 = m_indices[3 * t + 2];
				if (i0 < 0 || i0 >= n || i1 < 0 || i1 >= n || i2 < 0 || i2 >= n) continue;
				// Both windings are tested because the fans of faces and caps are not wound the
				// same way.
				if (!r_m.IntersectTriangle(screen[i0], screen[i1], screen[i2], float.PositiveInfinity) &&
					!r_m.IntersectTriangle(screen[i0], screen[i2], screen[i1], float.PositiveInfinity))
					continue;
				if (t >= m_pickTriCellL.Length) continue;
				int cell = m_pickTriCellL[t];
				if (cell < 0 || cell >= cellCount) continue;
				// The hit layer is stored directly, without going through LayerIndex, so no 2D
				// update is triggered.
				m_lyrId = m_pickTriLayerK[t];
				return m_model.Grid.Cells[cell];
			}
			return null;
		}


		/// <summary>
		/// Whether a cell takes part in the build: plotted, in the allowed subset,
		/// with an active first layer, inside the display range, wet, with a
		/// visible color ramp and not entirely in a transparent under/over range.
		/// </summary>
		private bool IsSmoothCellIncluded(Cell cell, int L, out int i, out int j, out int k0)
		{
			i = j = k0 = 0;
			if (cell == null || !cell.IsPlotted)
				return false;

			if (m_smoothAllowed != null && !m_smoothAllowed.Contains(L))
				return false;

			i = cell.Col - 1;
			j = cell.Row - 1;

			/* First layer: per cell from the bed layout, else the cell's own first layer. */
			if (m_smoothK0 != null)
			{
				if (L < 0 || L >= m_smoothK0.Length)
					return false;
				k0 = m_smoothK0[L];
				// k0 of NK or more is the "no active layer" mark set by PrepareBedLayers.
				if (k0 >= m_smoothNK)
					return false;				// no active layer
			}
			else
				k0 = cell.KL - 1;

			if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
				return false;

			float depth = (m_depth != null && L >= 0 && L < m_depth.Length)
				? m_depth[L] : cell.Depth;
			if (depth <= m_model.HOFF)
				return false;

			if (m_colorramp.Opacity <= 0)
				return false;

			// fixed color range: skip cells whose column average lies in a transparent under/over range
			if (!m_colorramp.IsAuto && m_smoothLayerData is { } layerCheck && L >= 0 && L < layerCheck.Length && layerCheck[L] is { } col)
			{
				if (m_colorramp.UnderColor == Color.Transparent && col.Average() < m_colorramp.MinValue)
					return false;
				if (m_colorramp.OverColor == Color.Transparent && col.Average() > m_colorramp.MaxValue)
					return false;
			}

			return true;
		}


		/// <summary>
		/// Selects the smooth-field source for the 3D domain: the water column for
		/// Surface, the sediment bed for Bed and TopBottom; other domains are not built.
		/// </summary>
		private bool PrepareSmoothDomain(Grid grid)
		{
			m_smoothBedThick = null;

			switch (m_par.View3D)
			{
				case View3DType.Surface:
					m_smoothBedMode = false;
					m_smoothNK = grid.KC;
					m_smoothLayerData = m_data;                                             // the water values
					m_smoothK0 = null;                                                     // first layer from each cell
					return m_smoothNK > 0;

				case View3DType.Bed:
				case View3DType.TopBottom:
					m_smoothBedMode = true;
					return PrepareBedLayers(grid);

				default:
					return false;
			}
		}

		// Lays out the bed layers per cell: first layer, thicknesses and values.
		private bool PrepareBedLayers(Grid grid)
		{
			m_smoothNK = 0;
			if (!TryGetBedLayerInputs(out int KB, out int nsedflume, out int[] top, out float[][] thick))
				return false;

			int N = grid.Cells.Count;
			m_smoothNK = KB;
			m_smoothLayerData = new float[N][];                                         // null = no values
			m_smoothBedThick = new float[N][];                                         // null = no thicknesses
			m_smoothK0 = new int[N];
			for (int n = 0; n < N; n++)
			{
				m_smoothK0[n] = KB;                                                // no active layer unless set below
				if (n >= top.Length || n >= thick.Length || thick[n] == null || thick[n].Length != KB) continue;
				// The first active layer depends on the SEDFLUME flag. For example, with KB=5 and
				// top=2, a non-zero flag gives 1 and otherwise 3. Values of KB or more leave the
				// cell without an active layer.
				int k0 = nsedflume > 0 ? (top[n] - 1) : (KB - top[n]);
				if (k0 < 0) k0 = 0;
				if (k0 >= KB) continue;
				m_smoothK0[n] = k0;
				// Thickness and values go through the same GetBedValue call, so their layer order
				// stays aligned.
				m_smoothBedThick[n] = VerticalAggregation.GetBedValue(nsedflume, thick[n]);
				// Values are taken only when the cell holds exactly KB layers. Otherwise the cell
				// keeps null and LayerValue returns NaN.
				if (m_data != null && n < m_data.Length && m_data[n] != null && m_data[n].Length == KB)
					m_smoothLayerData[n] = VerticalAggregation.GetBedValue(nsedflume, m_data[n]);
			}
			return true;
		}


		/// <summary>
		/// Gathers the bed inputs: layer count, SEDFLUME flag, top layer per cell and
		/// layer thicknesses. False when sediment is off or an input is missing.
		/// </summary>
		protected virtual bool TryGetBedLayerInputs(out int KB, out int nsedflume, out int[] top, out float[][] thick)
		{
			KB = 0;
			nsedflume = 0;
			top = null;
			thick = null;

			if (m_model == null || !m_model.IsSedimentOn)
				return false;

			KB = m_model.KB;
			if (KB <= 0)
				return false;

			var botPar = m_model.GetParameter(Parameters.Bed_Top) as BedSedimentTop;
			var thkPar = m_model.GetParameter(Parameters.Bed_Thick) as BedSedimentThickness;
			if (botPar == null || thkPar == null)
				return false;

			top = botPar.GetBedTop(Time, TimeIdx);
			thick = thkPar.GetLayeredValues(Time, TimeIdx, new FieldRequest { ParameterId = thkPar.ID });
			nsedflume = m_model.SedimentBed?.NSEDFLUME ?? 0;

			return top != null && thick != null;
		}


		/// <summary>
		/// Vertical coordinate of a layer boundary at a vertex: in the water column
		/// the bed plus the coordinate times the water column height, in the bed
		/// the bed minus the cumulative thickness; both plus the Z offset.
		/// </summary>
		private float SmoothBoundaryZ(Vector3[] bedN, Vector3[] wselN, float coord, int n, bool bedMode)
		{
			float zb = bedN[n].Z;
			if (!bedMode)
				return zb + coord * (wselN[n].Z - zb) + ZOffset;
			return zb - coord + ZOffset;
		}


		/// <summary>
		/// Cumulative layer-boundary coordinates from the first layer k0:
		/// cf[k+1] = cf[k] + thickness(k). Water: DZC fractions (a column without
		/// thickness gets 1 at the top); bed: the bed layer thicknesses.
		/// </summary>
		private void CumulativeLayerCoord(Grid grid, int L, int k0, int NK, float[] cf)
		{
			// Clearing leaves 0 at boundaries up to k0, so an earlier cell's values do not remain.
			Array.Clear(cf, 0, NK + 1);
			float cum = 0f;
			if (m_smoothBedMode)
			{
                float[] thk = m_smoothBedThick != null && L < m_smoothBedThick.Length ? m_smoothBedThick[L] : null;
                for (int k = k0; k < NK; k++)
				{
					float d = thk != null && k < thk.Length ? thk[k] : 0f;
					if (float.IsNaN(d) || d < 0f) d = 0f;
					cum += d;
					cf[k + 1] = cum;
				}
			}
			else
			{
				for (int k = k0; k < NK; k++)
				{
					float d = grid.DZCK(L, k, 1f);
					if (float.IsNaN(d)) d = 0f;
					cum += d;
					cf[k + 1] = cum;
				}
				// column without thickness: placeholder z-extent
				if (cf[NK] <= 0f)
					cf[NK] = 1f;
			}
		}

		/// <summary>
		/// Value at the boundary between layers k-1 and k of a cell: the average
		/// of both when present and on the same side of the clip range, otherwise
		/// the one that is present or in range; NaN when neither is present.
		/// </summary>
		private float CellBoundaryValue(int L, int k, int kLo, int kHi)
		{
			var layers = m_smoothLayerData;
			if (layers == null || L < 0 || L >= layers.Length || layers[L] == null)
				return float.NaN;
			// Layers beyond kHi or the cell's data are treated as absent.
			int kMax = Math.Min(kHi, layers[L].Length - 1);
			float a = (k - 1) >= kLo && (k - 1) <= kMax ? layers[L][k - 1] : float.NaN;
			float b = k >= kLo && k <= kMax ? layers[L][k] : float.NaN;
			bool aNaN = float.IsNaN(a), bNaN = float.IsNaN(b);
			if (aNaN && bNaN) return float.NaN;
			if (aNaN) return b;
			if (bNaN) return a;
			bool aOut = ClippedOut(a, LowerClipValue, UpperClipValue);
			bool bOut = ClippedOut(b, LowerClipValue, UpperClipValue);
			// When exactly one side is clipped out, the in-range side is used. For example, a=2,
			// b=8 with range [0,5] gives 2.
			if (aOut != bOut) return aOut ? b : a;
			return 0.5f * (a + b);
		}


		/// <summary>Grid vertex of a cell corner; -1 when off the vertex map.</summary>
		private static int CornerNode(int[,] map, Cell cell, int i, int j, int c)
		{
			/* Corner offsets: cells with area walk the corners one way,
			 * cells without area the other */
			int ip, jp;
			// Cells with positive area walk the corners (0,0),(0,1),(1,1),(1,0). The others walk
			// (0,0),(1,0),(1,1),(0,1), which is the opposite winding.
			if (cell.Area > 0)
			{
				ip = c >= 2 ? 1 : 0;
				jp = c == 1 || c == 2 ? 1 : 0;
			}
			else
			{
				ip = c == 1 || c == 2 ? 1 : 0;
				jp = c >= 2 ? 1 : 0;
			}
			int gi = i + ip, uj = j + jp;
			// -1 marks a corner outside the map. BuildSmoothField then drops the cell.
			if (gi < 0 || gi >= map.GetLength(0) || uj < 0 || uj >= map.GetLength(1))
				return -1;
			return map[gi, uj];
		}


		/// <summary>
		/// Clips a hexahedron face against [lo, hi] (Sutherland-Hodgman). Each
		/// output point carries the vertex-key pair of the edge it lies on, so
		/// cut points shared by adjacent faces get the same key.
		/// </summary>
		private static void ClipHexFace(int[] face, Vector3d[] hp, float[] hv, long[] hk,
			float lo, float hi, List<Vector3d> outP, List<float> outV, List<(long Lo, long Hi)> outK)
		{
			outP.Clear();
			outV.Clear();
			outK.Clear();
			for (int e = 0; e < 4; e++)
			{
				int u = face[e], w = face[(e + 1) % 4];
				float vu = hv[u], vw = hv[w];
				// The range is inclusive at both ends, matching ClippedOut.
				if (vu >= lo && vu <= hi)
				{
					outP.Add(hp[u]);
					outV.Add(vu);
					outK.Add((hk[u], hk[u]));
				}
				float t0 = EdgeCrossParam(vu, vw, lo);
				float t1 = EdgeCrossParam(vu, vw, hi);
				bool has0 = !float.IsNaN(t0);
				bool has1 = !float.IsNaN(t1);
				// When one edge crosses both thresholds, the two cut points are added in their
				// order along u→w. This keeps the clipped polygon convex and in winding order. For
				// example, vu=8, vw=0 with range [2,5] gives t1=0.375 before t0=0.75, so the hi
				// cut comes first.
				if (has0 && has1 && t1 < t0)
				{
					AddEdgeCross(hp, hv, hk, u, w, hi, outP, outV, outK);
					AddEdgeCross(hp, hv, hk, u, w, lo, outP, outV, outK);
				}
				else
				{
					if (has0) AddEdgeCross(hp, hv, hk, u, w, lo, outP, outV, outK);
					if (has1) AddEdgeCross(hp, hv, hk, u, w, hi, outP, outV, outK);
				}
			}
		}

		/// <summary>Crossing parameter of an edge value pair at a threshold (NaN = no crossing).</summary>
		private static float EdgeCrossParam(float vu, float vw, float thr)
		{
			// The comparisons are strict, so an endpoint exactly on the threshold gives no
			// crossing. The endpoint itself is already added as in range, which avoids a duplicate
			// point. Example: vu=1, vw=5, thr=2 gives 0.25.
			if ((vu < thr && vw > thr) || (vu > thr && vw < thr))
				return (thr - vu) / (vw - vu);
			return float.NaN;
		}

		private static void AddEdgeCross(Vector3d[] hp, float[] hv, long[] hk, int u, int w, float thr,
			List<Vector3d> outP, List<float> outV, List<(long Lo, long Hi)> outK)
		{
			int lo = u, hi = w;
			// Both endpoints are ordered by key so that two faces sharing an edge interpolate from
			// the same end. They then produce the same cut point to the last bit and the same key
			// pair, which lets CollectCapCuts and EmitCapLoops join cuts from different faces.
			if (hk[lo] > hk[hi]) { lo = w; hi = u; }										// canonical key order
			float f = (thr - hv[lo]) / (hv[hi] - hv[lo]);
			outP.Add(new Vector3d(hp[lo].X + f * (hp[hi].X - hp[lo].X),
				hp[lo].Y + f * (hp[hi].Y - hp[lo].Y), hp[lo].Z + f * (hp[hi].Z - hp[lo].Z)));
			// The cut value is stored as exactly the threshold. CollectCapCuts finds cap points by
			// exact float equality with lo or hi.
			outV.Add(thr);
			outK.Add((hk[lo], hk[hi]));
		}

		/// <summary>
		/// Records the points of a clipped face that lie on the lower or upper clip
		/// value, and joins them pairwise into cap segments.
		/// </summary>
		private static void CollectCapCuts(List<Vector3d> p, List<float> v, List<(long Lo, long Hi)> keys,
			float lo, float hi, Dictionary<(long Lo, long Hi), Vector3d>[] capPt, List<((long Lo, long Hi), (long Lo, long Hi))>[] capSeg)
		{
			Span<int> xi = stackalloc int[8];
			for (int cap = 0; cap < 2; cap++)
			{
				float thr = cap == 0 ? lo : hi;
				int nx = 0;
				// At most 8 cut points per threshold fit the stack buffer. Any further points are
				// ignored.
				for (int q = 0; q < v.Count && nx < 8; q++)
				{
					// This matches exact threshold values, whether they come from AddEdgeCross or
					// from a corner value that equals lo or hi.
					if (v[q] == thr)
					{
						xi[nx++] = q;
					}
				}
				for (int k = 0; k < nx; k++)
				{
					capPt[cap][keys[xi[k]]] = p[xi[k]];
				}
				// Cut points on one threshold are joined in face order as pairs (0,1), (2,3) and
				// so on. A convex clipped face normally has two points per threshold.
				for (int k = 0; k + 1 < nx; k += 2)
				{
					var a = keys[xi[k]];
					var b = keys[xi[k + 1]];
					// A pair with the same key pair has zero length and would break the loop walk.
					if (!(a.Lo == b.Lo && a.Hi == b.Hi))
					{
						capSeg[cap].Add((a, b));
					}
				}
			}
		}

		/// <summary>
		/// Walks a cap's segments into closed loops (greedy, first match) and emits
		/// each loop of at least three points as a polygon.
		/// </summary>
		private void EmitCapLoops(SmoothMeshSink mesh,
			Dictionary<(long Lo, long Hi), Vector3d> pts, List<((long Lo, long Hi), (long Lo, long Hi))> segs,
			float thr, int L, int k, float flatV,
			List<Vector3d> loopP, List<float> loopV, bool[] used)
		{
			int segCount = segs.Count;
			// Fewer than three segments cannot close a polygon. The used flags hold at most 16
			// segments, set by loopUsed in BuildSmoothField, so caps with more segments are not
			// emitted.
			if (segCount < 3 || segCount > used.Length)														// too short for a polygon / more segments than the scratch buffer
			{
				return;
			}
			for (int i = 0; i < segCount; i++)
			{
				used[i] = false;
			}

			for (int s = 0; s < segCount; s++)
			{
				if (used[s])
				{
					continue;
				}
				used[s] = true;
				var startKey = segs[s].Item1;
				var cur = segs[s].Item2;
				if (!pts.TryGetValue(startKey, out Vector3d first) || !pts.TryGetValue(cur, out Vector3d second))
				{
					continue;
				}
				loopP.Clear();
				loopV.Clear();
				loopP.Add(first);
				loopV.Add(thr);
				loopP.Add(second);
				loopV.Add(thr);
				bool closed = false;
				// At most segCount steps are taken, so the walk always ends even when the segments
				// do not close.
				for (int step = 0; step < segCount; step++)
				{
					bool matched = false;
					for (int n = 0; n < segCount; n++)
					{
						if (used[n])
							continue;
						(long Lo, long Hi) next;
						// A segment may be stored in either direction, so both ends are tested
						// against the current key.
						if (segs[n].Item1.Equals(cur))
							next = segs[n].Item2;
						else if (segs[n].Item2.Equals(cur))
							next = segs[n].Item1;
						else
							continue;
						used[n] = true;
						cur = next;
						matched = true;
						if (cur.Equals(startKey))
						{
							closed = true;
							break;
						}
						// If a point was never recorded, the loop stays open and is not emitted.
						if (!pts.TryGetValue(cur, out Vector3d gp))
							break;
						loopP.Add(gp);
						loopV.Add(thr);
						break;
					}
					if (!matched || closed)
						break;
				}
				// Only loops that return to their start key are emitted. Open chains are dropped.
				if (closed && loopP.Count >= 3)
				{
					EmitPolygon(mesh, loopP, loopV, L, k, false, flatV);
				}
			}
		}


		/// <summary>Adds one vertex with its value and ramp color; NaN values take the ramp minimum.</summary>
		private int EmitRaw(SmoothMeshSink mesh, double x, double y, float z, float v, bool topFace)
		{
			if (float.IsNaN(v))
				v = m_colorramp.MinValue;
			mesh.Raw.Add(new Point3D(x, y, z));
			mesh.Vals.Add(v);
			mesh.Colors.Add(m_colorramp.GetColor(v, false));
			mesh.TopFace.Add(topFace);
			return mesh.Raw.Count - 1;
		}

		/// <summary>
		/// Emits a convex polygon as a triangle fan after dropping repeated points;
		/// a non-NaN flat value colours the whole polygon.
		/// </summary>
		private void EmitPolygon(SmoothMeshSink mesh, List<Vector3d> p, List<float> v, int L, int k, bool topFace, float flatV)
		{
			int count = 0;
			for (int e = 0; e < p.Count; e++)
			{
				// Repeated consecutive points, and a last point equal to the first, come from cuts
				// at corners. Fewer than three distinct points emit nothing. The fan assumes a
				// convex polygon.
				if (count > 0 && Coincident(p[count - 1], p[e]))
					continue;
				p[count] = p[e];
				v[count] = v[e];
				count++;
			}
			while (count >= 2 && Coincident(p[0], p[count - 1]))
				count--;
			if (count < 3)
				return;

			bool flat = !float.IsNaN(flatV);
			// Each polygon adds its own vertices, and no vertex is shared between polygons. This
			// is why DropSmallMeshGroups welds vertices by position before grouping.
			int first = EmitRaw(mesh, p[0].X, p[0].Y, (float)p[0].Z, flat ? flatV : v[0], topFace);
			int prev = EmitRaw(mesh, p[1].X, p[1].Y, (float)p[1].Z, flat ? flatV : v[1], topFace);
			for (int i = 2; i < count; i++)
			{
				int cur = EmitRaw(mesh, p[i].X, p[i].Y, (float)p[i].Z, flat ? flatV : v[i], topFace);
				mesh.Indices.Add(first);
				mesh.Indices.Add(prev);
				mesh.Indices.Add(cur);
				mesh.PickL.Add(L);
				mesh.PickK.Add(k);
				prev = cur;
			}
		}

		private static bool Coincident(in Vector3d a, in Vector3d b)
		{
			// The tolerance is absolute, in model coordinates.
			return Math.Abs(a.X - b.X) < 1e-9 && Math.Abs(a.Y - b.Y) < 1e-9 && Math.Abs(a.Z - b.Z) < 1e-9;
		}

		/// <summary>
		/// Removes connected mesh pieces that span no more than the threshold number
		/// of cell layers (clipping leftovers); vertices at the same position connect.
		/// </summary>
		private static void DropSmallMeshGroups(SmoothMeshSink mesh, int threshold)
		{
			int vertexCount = mesh.Raw.Count;
			int triCount = mesh.PickL.Count;
			if (triCount == 0)
				return;

			List<int> indices = mesh.Indices;
			int[] parent = new int[vertexCount];

			int Find(int x)
			{
				while (parent[x] != x)
				{
					// Path halving keeps the trees shallow while finding the root.
					parent[x] = parent[parent[x]];
					x = parent[x];
				}
				return x;
			}

			void Union(int a, int b)
			{
				a = Find(a);
				b = Find(b);
				if (a != b)
					parent[b] = a;
			}

			// weld vertices at the same position
			var firstAt = new Dictionary<(double, double, double), int>(vertexCount);
			for (int v = 0; v < vertexCount; v++)
			{
				Point3D pt = mesh.Raw[v];
				var key = (pt.X, pt.Y, pt.Z);
				if (firstAt.TryGetValue(key, out int w))
					parent[v] = w;
				else
				{
					firstAt.Add(key, v);
					parent[v] = v;
				}
			}

			for (int t = 0; t < triCount; t++)
			{
				Union(indices[3 * t], indices[3 * t + 1]);
				Union(indices[3 * t], indices[3 * t + 2]);
			}

			// group size = number of distinct cell layers in the group
			int[] groupSize = new int[vertexCount];
			var seen = new HashSet<(int, int, int)>();
			int[] triGroup = new int[triCount];
			for (int t = 0; t < triCount; t++)
			{
				int root = Find(indices[3 * t]);
				triGroup[t] = root;
				if (seen.Add((root, mesh.PickL[t], mesh.PickK[t])))
					groupSize[root]++;
			}

			bool[] keep = new bool[vertexCount];
			bool dropped = false;
			for (int t = 0; t < triCount; t++)
			{
				// Groups at or below the threshold are dropped. dropped stays false when all are
				// kept, so the mesh is left as it is.
				if (groupSize[triGroup[t]] <= threshold)
					dropped = true;
				else
					keep[indices[3 * t]] = keep[indices[3 * t + 1]] = keep[indices[3 * t + 2]] = true;
			}
			if (!dropped)
				return;

			int[] remap = new int[vertexCount];
			int kept = 0;
			// Compaction runs in place. kept never exceeds v, so a slot is only overwritten after
			// it has been read.
			for (int v = 0; v < vertexCount; v++)
			{
				if (!keep[v])
					continue;
				remap[v] = kept;
				mesh.Raw[kept] = mesh.Raw[v];
				mesh.Vals[kept] = mesh.Vals[v];
				mesh.Colors[kept] = mesh.Colors[v];
				mesh.TopFace[kept] = mesh.TopFace[v];
				kept++;
			}
			mesh.Raw.RemoveRange(kept, vertexCount - kept);
			mesh.Vals.RemoveRange(kept, vertexCount - kept);
			mesh.Colors.RemoveRange(kept, vertexCount - kept);
			mesh.TopFace.RemoveRange(kept, vertexCount - kept);

			int keptTris = 0;
			for (int t = 0; t < triCount; t++)
			{
				if (groupSize[triGroup[t]] <= threshold)
					continue;
				indices[3 * keptTris] = remap[indices[3 * t]];
				indices[3 * keptTris + 1] = remap[indices[3 * t + 1]];
				indices[3 * keptTris + 2] = remap[indices[3 * t + 2]];
				mesh.PickL[keptTris] = mesh.PickL[t];
				mesh.PickK[keptTris] = mesh.PickK[t];
				keptTris++;
			}
			indices.RemoveRange(3 * keptTris, 3 * (triCount - keptTris));
			mesh.PickL.RemoveRange(keptTris, triCount - keptTris);
			mesh.PickK.RemoveRange(keptTris, triCount - keptTris);
		}

		/// <summary>Neighbouring cell on the side faces 2..5 of the hexahedron (west, north, east, south).</summary>
		private static Cell NeighborInDirection(Cell cell, int dir)
		{
			switch (dir)
			{
				case 0:
					return cell.West;
				case 1:
					return cell.North;
				case 2:
					return cell.East;
				case 3:
					return cell.South;
				default:
					return null;
			}
		}

		/// <summary>Depth bias of the volume's top faces.</summary>
		protected override int SceneTopFaceDepthBias() => -6;

		/// <summary>
		/// Which built vertices belong to upper layer faces; null when there are
		/// none or the flags do not match the vertex stream.
		/// </summary>
		protected override bool[] SceneTopFaceMask()
		{
			if (m_topFaceVertexFlags == null || m_vertexts_raw == null)
				return null;
			int n = m_vertexts_raw.Count;
			if (n == 0 || m_topFaceVertexFlags.Count != n)
				return null;
			var mask = new bool[n];
			bool any = false;
			for (int i = 0; i < n; ++i)
				any |= mask[i] = m_topFaceVertexFlags[i];
			return any ? mask : null;                                      // nothing flagged reads as no mask
		}


		// stores the values at the current UnitSystem.
		// resets frame so no interim drawing is done.
		public override void ChangeUnitSystem(UnitSystem unit_system, bool change = true)
		{
			m_unit = unit_system;

			// Values are converted in place. m_data needs at least LC rows of KC values each.
			if ((m_par != null) && (m_par.UnitSystem != UnitSystem.NONE) && m_data != null)
			{
				if (m_par.View3D == View3DType.Surface)
				{
					for (int i = 0; i < m_model.Grid.LC; i++)
					{
						for (int j = 0; j < m_model.Grid.KC; j++)
						{
							m_data[i][j] = m_par.DisplayValue(m_data[i][j]);
						}
					}
				}
				else if (m_par.View3D == View3DType.Bed || m_par.View3D == View3DType.TopBottom)
				{
					for (int i = 0; i < m_model.Grid.LC; i++)
					{
						for (int j = 0; j < m_model.KB; j++)
						{
							m_data[i][j] = m_par.DisplayValue(m_data[i][j]);
						}
					}
				}

				Min = m_par.DisplayValue(m_minVal);
				Max = m_par.DisplayValue(m_maxVal);
				if (m_colorramp != null)
				{
					float min = m_par.DisplayValue(m_colorramp.MinValue);
					float max = m_par.DisplayValue(m_colorramp.MaxValue);
					m_colorramp.SetLimits(min, max);
				}
			}

			if (change)
			{
				// Blanking is reset and an F5 key is sent to the active window to request a
				// redraw.
				Blanking = 0;
				SendKeys.Send("{F5}");
			}
		}


		// switch layers in V-3DView
		public void ViewLayerClick(object sender, System.EventArgs e)
		{
			// The Tag holds the layer index given to AddMenuItem below.
			Int16 i = Convert.ToInt16((sender as ToolStripMenuItem).Tag);
			LayerIndex = i;
		}

		public override ContextMenuStrip InitContexMenu()
		{
			m_menu = new ContextMenuStrip();

			AddMenuItem("Properties ...", ChangePropertiesClick);
			AddMenuItem("Edit ...", ModifyDataClick);
			AddMenuItem("Clipping/Blanking ...", ClippingClick);
			AddMenuItem("Show Color Bar", ShowColorBarClick);
			if (!m_isView3D)
				m_menu.Items.Add("Zoom to Layer", null, ViewExtentClick);
			AddMenuItem("Export to ...", ExportDataClick);
			AddMenuItem("Remove", RemoveLayerClick);
			AddMenuItem("-");

			// One item per layer, tagged with its index, which ViewLayerClick reads back.
			for (int i = 0; i < m_count; i++)
				AddMenuItem(m_layers[i].Name, ViewLayerClick, i);

			return m_menu;
		}

		/// <summary>
		/// Advanced editor for product and product's data, clipping, contouring ...
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public virtual void ClippingClick(object sender, System.EventArgs e)
        {
            if (LayerSettingsEditor.Current.EditClipping(this, true, Manager?.Parent))
            {
				// rebuild the mesh with the new clipping range
				this.Update3D(m_viewer, Time, TimeIdx, cellList: null);
			}
		}
	}
}
