/*
 * Presents a model grid as a map layer. In 2D it draws each active cell as a line strip, an
 * optional grid outline, and strips that join cell centres through East and North neighbours. In
 * 3D, Update3D turns the grid, optional per-cell depth and bottom arrays and optional sediment
 * layers into a vertex list plus index pairs, which Draw3D renders as lines. Update3D must run
 * before Draw3D, GetObjectAt and ExportTecplotData3D, because they read the m_vertices and
 * m_indices it leaves behind. The context menu routes clicks to cell-map edits,
 * elevation-area-volume tables, and exports of grid nodes, cells, lines and outlines in several
 * text, KML, shapefile, MIF/MID and .plt forms, most of which start from the node averages built
 * by GetGridNodes. Display settings round-trip through the two WriteIniFile overloads and
 * ReadIniFile, which also rebuilds the menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Sentry;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// ToolboxItem(false) keeps the layer out of the designer toolbox, so instances are created in
	/// code through the two constructors below.
	/// </summary>
	[ToolboxItem(false)]
	public class GridLayer : EFDC_Layer
	{
        #region properties
        /// <summary>
        /// Selects the geometry Update3D builds. GridView.None makes Update3D clear the VBO and
        /// return; ReadIniFile casts the stored integer straight back to this enum.
        /// </summary>
        public GridView ViewType = GridView.WaterColumn;
        /// <summary>
        /// When set, both Draw and Draw3D fill Outlines from Grid.Outline(null) on first use and
        /// reuse the cached lines after that.
        /// </summary>
        public bool ShowOutline;
        /// <summary>
        /// Passed to Cell.GetPoints by Draw to choose the point set each cell strip is drawn
        /// through.
        /// </summary>
        public bool UseCorners = true;
        /// <summary>
        /// Turns on the 2D strips that join cell centres through East neighbours along each row;
        /// they are drawn with EastLine.
        /// </summary>
        public bool ShowEast = false;
        /// <summary>
        /// Turns on the 2D strips that join cell centres through North neighbours along each
        /// column; they are drawn with SouthLine.
        /// </summary>
        public bool ShowSouth = false;
        /// <summary>
        /// A Color of Transparent or a DashStyle of Custom hides the outline in both Draw and
        /// Draw3D.
        /// </summary>
        public Pen GridOutline = new Pen(Color.Silver, 0.5f);
        /// <summary>
        /// Follows the same hiding rule as GridOutline. In Draw3D the whole draw, outline included,
        /// sits inside this pen's test, so hiding this pen hides the 3D grid entirely.
        /// </summary>
        public Pen GridLine = new Pen(Color.Silver, 0.5f);
        /// <summary>
        /// Only Color and Width are used: Draw applies them with GL.Color3 and GL.LineWidth rather
        /// than Viewer.SetLineStyle, so DashStyle has no effect on these strips.
        /// </summary>
        public Pen EastLine = new Pen(Color.Red, 1.0f);
        /// <summary>
        /// Like EastLine, only Color and Width reach GL, and only when ShowSouth is set.
        /// </summary>
        public Pen SouthLine = new Pen(Color.Blue, 1.0f);
        /// <summary>
        /// Only the Font of each entry is saved and restored, keyed by one-based position as
        /// Lable_n; ReadIniFile never adds or removes entries.
        /// </summary>
        public List<Label> Lables = new List<Label>();
        /// <summary>
        /// Handled like Lables, with keys UserLable_n; only fonts of entries already in the list
        /// are read back.
        /// </summary>
        public List<Label> UserLables = new List<Label>();
        /// <summary>
        /// Cached grid outline. It stays null until Draw, Draw3D or ExportGridOutlines fills it,
        /// and ExportGridOutlineSHP and ExportTecplotGridOutLines read it directly.
        /// </summary>
        public List<Polyline3D> Outlines;
        public Font LabelFont = new Font(FontFamily.GenericSansSerif, 8f);
        public Color LableBgColor = Color.Transparent;
        public Color LabelColor = Color.Black;
        public ContentAlignment LabelAlign = ContentAlignment.MiddleCenter;
        public bool LabelIJ = true;
        /// <summary>
        /// Label skip steps, default 1; they are persisted by both WriteIniFile overloads and
        /// restored by ReadIniFile.
        /// </summary>
        public int LabelSkipI = 1;
        public int LabelSkipJ = 1;
        #endregion

        #region delegates/events
        /// <summary>
        /// Raised by ViewElevationAreaVolume with the level, volume and area arrays; with no
        /// subscriber, the curves are not computed at all.
        /// </summary>
        public event EventHandler<VolumeElevationEventArgs> OnPlotCurves;
        /// <summary>
        /// Invoked after each cell-map edit from the context menu; the sender is passed through and
        /// the args are null.
        /// </summary>
        public EventHandler OnRefreshInput;
        /// <summary>
        /// Invoked after ConvertGridCoordClick has moved the grid into the chosen coordinate
        /// system.
        /// </summary>
        public EventHandler OnCoordSysChanged;
        #endregion

        #region variables
        /// <summary>
        /// Vertex index for each grid node (i, j), copied from Grid.VertexMap. A cell at zero-based
        /// column i and row j uses [i,j], [i,j+1], [i+1,j+1] and [i+1,j] as its four corners, in
        /// that order.
        /// </summary>
        private int[,] m_map;
        /// <summary>
        /// Bed position per vertex from Grid.VertexBed, indexed by the values held in m_map; it is
        /// paired entry by entry with m_wsel.
        /// </summary>
        private Vector3[] m_bed;
		/// <summary>
		/// Water-surface position per vertex from Grid.VertexWSEL. Update3D treats a corner as dry
		/// where the bed Z in m_bed is above this Z.
		/// </summary>
		private Vector3[] m_wsel;
		/// <summary>
		/// Optional per-cell depths set by SetData3D; when null, Update3D falls back to each
		/// Cell.Depth.
		/// </summary>
		private float[] m_depth;
		/// <summary>
		/// Optional per-cell bottom elevations set by SetData3D; when null, Update3D falls back to
		/// each Cell.BELV.
		/// </summary>
		private float[] m_bottom;
		#endregion
		#region constructors
		/// <summary>
		/// Minimal constructor. It subscribes EditableChanged, which indexes m_menu, so the menu
		/// must exist before the base raises OnEditableChanged.
		/// </summary>
		public GridLayer(int id):base(id)
		{
			m_type = LayerType.GridLayer;
            base.OnEditableChanged += EditableChanged;
		}

		/// <summary>
		/// Sets up the coordinate system first, then opens m_i2, m_j2 and m_k2 to IC - 1, JC - 1
		/// and KC so that Update3D's range tests start at the full grid extent; with a null model,
		/// those bounds keep their base values. InitContexMenu runs last, which also gives
		/// EditableChanged a menu to act on.
		/// </summary>
		public GridLayer(int id, Model model, bool isView3D):this(id)
		{
			ID = id;
			m_model = model;
            m_isView3D = isView3D;
			ShowGrid = true;
			UpdateCoordSys();
            if (m_model != null) {
                m_i2 = model.Grid.IC - 1;
                m_j2 = model.Grid.JC - 1;
                m_k2 = model.Grid.KC;
            }
			InitContexMenu();
		}
		#endregion

		#region public methods
		/// <summary>
		/// Draws in 2D immediate mode. The grid, outline and neighbour strips are emitted only when
		/// m_gl_id is not positive, while labels are drawn either way. Blend, LineSmooth and
		/// Multisample are enabled for the line work and disabled again at the end, so later layers
		/// start with them off.
		/// </summary>
		public override void Draw(Viewer viewer)
		{
			if (!m_visible) { return; }
			UpdateTransformations(viewer);

			if (m_gl_id <= 0) {
				GL.Enable(EnableCap.Blend);
				GL.Enable(EnableCap.LineSmooth);
				GL.Enable(EnableCap.Multisample);

				// Lighting is switched off so the lines keep the pen colour. Each active cell is
				// its own LineStrip, so inactive cells leave gaps instead of being bridged, and Z
				// is fixed at 0.
				if (ShowGrid && GridLine.Color != Color.Transparent && GridLine.DashStyle != System.Drawing.Drawing2D.DashStyle.Custom) {
					GL.Disable(EnableCap.Light0);
					GL.Disable(EnableCap.Lighting);
					Viewer.SetLineStyle(GridLine);
					foreach (Cell cell in m_model.Grid.Cells) {
						if (cell.IsActive) {
							GL.Begin(PrimitiveType.LineStrip);
							List<Point3D> points = cell.GetPoints(UseCorners);
							for (int i = 0; i < points.Count; i++) {
								viewer.Vertex(points[i].X, points[i].Y, 0, _toViewer);
							}
							GL.End();
						}
					}
				}

				if (ShowOutline && GridOutline.Color != Color.Transparent && GridOutline.DashStyle != System.Drawing.Drawing2D.DashStyle.Custom) {
					// The outline is built once and reused; a changed grid keeps the cached lines
					// until the field is reassigned, as ExportGridOutlines does.
					if (m_model != null && Outlines == null) {
						Outlines = m_model.Grid.Outline(null);
					}
					Viewer.SetLineStyle(GridOutline);
					foreach (Polyline3D line in Outlines) {
						line.DrawLinearLines(viewer, _toViewer);
					}
				}

				// East lines join the centres of consecutive cells along each row j. A strip
				// starts at a cell that has an East neighbour and ends at the first cell without
				// one, or at a gap in the map. A strip still open at the end of the row is closed
				// by the gap check on the next row or never; rows run up to JC inclusive.
				if (ShowEast) {
					// Colour and width are set directly, so the pen's DashStyle is not applied to
					// these strips.
					GL.Color3(EastLine.Color);
					GL.LineWidth(EastLine.Width);
					for (int j = 1; j <= m_model.Grid.JC; j++) {
						bool doDraw = false;
						for (int i = 1; i <= m_model.Grid.IC; i++) {
							Cell cell = m_model.Grid.Cell(i, j);
							if (cell != null) {
								// Example: in a row where cells exist at i = 1..4 and only cell 4
								// lacks an East neighbour, the strip opens at cell 1, takes cells
								// 2 and 3, and cell 4 adds the last vertex and closes it.
								if (doDraw) {
									viewer.Vertex(cell.Xc, cell.Yc, 0, _toViewer);
									if (cell.East == null) {
										GL.End();
										doDraw = false;
									}
								} else if (cell.East != null) {
									doDraw = true;
									GL.Begin(PrimitiveType.LineStrip);
									viewer.Vertex(cell.Xc, cell.Yc, 0, _toViewer);
								}
							} else {
								if (doDraw) {
									GL.End();
									doDraw = false;
								}
							}
						}
					}
				}
				// Uses the same strip rules as the East lines, transposed. For each column i the
				// loop walks j upward and follows North neighbours, ending a strip at a cell with
				// no North neighbour or at a gap in the map.
				if (ShowSouth) {
					GL.Color3(SouthLine.Color);
					GL.LineWidth(SouthLine.Width);
					for (int i = 1; i <= m_model.Grid.IC; i++) {
						bool doDraw = false;
						for (int j = 1; j <= m_model.Grid.JC; j++) {
							Cell cell = m_model.Grid.Cell(i, j);
							if (cell != null) {
								if (doDraw) {
									viewer.Vertex(cell.Xc, cell.Yc, 0, _toViewer);
									if (cell.North == null) {
										GL.End();
										doDraw = false;
									}
								} else if (cell.North != null) {
									doDraw = true;
									GL.Begin(PrimitiveType.LineStrip);
									viewer.Vertex(cell.Xc, cell.Yc, 0, _toViewer);
								}
							} else {
								if (doDraw) {
									GL.End();
									doDraw = false;
								}
							}
						}
					}
				}
				// Resets the line width and the states enabled above so later 2D layers are not
				// affected.
				GL.LineWidth(1.0f);
				GL.Disable(EnableCap.Blend);
				GL.Disable(EnableCap.LineSmooth);
				GL.Disable(EnableCap.Multisample);
			}
			// Labels sit outside the m_gl_id test, so they are drawn even when the grid lines are
			// skipped.
			if (IsLabeled) {
				m_label_list.Draw(viewer, _toViewer, m_isView3D);
			}
		}

		#region 3D code
		/// <summary>
		/// Stores the viewer and the per-cell override arrays, then rebuilds the 3D geometry at the
		/// layer's current Time and TimeIdx. Null for either array falls back to the cell values,
		/// and both arrays are read by loop position c in Update3D.
		/// </summary>
		public void SetData3D(View3D viewer, float[] depth, float[] bottom, int[] cellList = null)
		{
			m_viewer = viewer;
			m_depth = depth;
			m_bottom = bottom;
			Update3D(viewer, Time, TimeIdx, null, cellList);
		}

		/// <summary>
		/// True when X or Y is infinite or NaN; Z is not checked.
		/// </summary>
		private bool IsInfinity(Vector3 vec)
		{
			return (float.IsInfinity(vec.X) || float.IsInfinity(vec.Y) || float.IsNaN(vec.X) || float.IsNaN(vec.Y));
		}

		/// <summary>
		/// Rebuilds the 3D line geometry. BuildVertexMap prepares the shared vertex map, bed and
		/// water-surface arrays for the time; corners of partly dry cells are then adjusted, and
		/// each ViewType branch appends vertices to vert and index pairs to indi. Sediment branches
		/// add below-bed layers when the model has sediment on. The result goes to m_vertices and
		/// m_indices and is uploaded by UpdateVBO, and Draw3D draws every two indices as one line.
		/// With cellList, only the listed positions in grid.Cells are visited, and each cell must
		/// also lie inside the m_i1..m_i2, m_j1..m_j2 window.
		/// </summary>
		public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cellList = null)
		{
			// Without a viewer nothing changes, including the previously uploaded VBO.
			if (viewer == null) { return; }
			m_viewer = viewer;
			UpdateTransformations(viewer);
			if (ViewType == GridView.None) {
				ClearVBO();
				return;
			}
			// VertexMap, VertexBed and VertexWSEL are read right after BuildVertexMap is called
			// with this time and the override arrays, so the copies belong to that call.
			Grid grid = m_model.Grid;
			grid.BuildVertexMap(time, m_depth, m_bottom, true);
			m_map = grid.VertexMap;
			int count = grid.VertexCount;
			m_bed = grid.VertexBed;
			m_wsel = grid.VertexWSEL;

			Vector3[] vertices = new Vector3[count];
			Vector3[] colors = new Vector3[count];
			// The number of positions to visit: every cell, or only the listed ones.
			int cellCount = cellList == null ? grid.Cells.Count : cellList.Length;
			int i, j, k, p;
			int kmax = grid.KC;
			int tkmax, tn;
			// tk is the highest zero-based layer drawn. With kmax = 5 and m_k2 = 3 it is 2, and
			// with m_k2 of 5 or more it is 4; a single-layer grid forces tk = 1.
			int tk = (m_k2 < kmax) ? m_k2 - 1 : kmax - 1;
			if (kmax == 1) {
				tk = 1;
			}
			int totVCount = 0;
			int t1, t2, t3, t4;
			int[] indices;
			int[] idx;

			List<Vector3> vert = new List<Vector3>();
			List<int> indi = new List<int>();

			// save the bottom vertex
			for (i = 0; i < count; i++) {
				// vertices starts as the bed and colors as the water surface for every mapped
				// vertex. The dry-cell pass below edits both, and WaterLayer later reads colors.Z
				// - vertices.Z as the water height at a corner.
				vertices[i] = m_bed[i];
				colors[i] = m_wsel[i];
			}
			// adjust the bottom for partially dry cells
			for (int c = 0; c < cellCount; c++) {
				int cell_idx = cellList == null ? c : cellList[c];
				Cell cell = grid.Cells[cell_idx];
				if (cell != null && cell.IsActive) {
					i = cell.Col - 1;
					j = cell.Row - 1;

					// depth comes from m_depth by position c when that array is set; only cells
					// deeper than HOFF are adjusted.
					float depth = m_depth != null ? m_depth[c] : cell.Depth;
					if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2 && depth > m_model.HOFF) {
						t1 = m_map[i, j];
						t2 = m_map[i, j + 1];
						t3 = m_map[i + 1, j + 1];
						t4 = m_map[i + 1, j];
						idx = new int[] { t1, t2, t3, t4 };
						// For each edge p to p+1 of the ring t1..t4 whose two ends both have bed
						// above water, each end is moved to where its own wsel-bed segment meets
						// that of the next corner around the ring (p+3 for p, p+2 for p+1). The
						// same point goes into vertices and colors, so the corner's water height
						// there becomes zero. For p = 3 the edge is t4 to t1 and the partners are
						// t3 and t2. Map entries are checked against 0 and count with
						// Utilities.IsBetween before indexing.
						for (p = 0; p < 4; p++) {
							if (Utilities.IsBetween(idx[p], 0, count) && Utilities.IsBetween(idx[(p + 1) % 4], 0, count) &&
								m_bed[idx[p]].Z > m_wsel[idx[p]].Z && m_bed[idx[(p + 1) % 4]].Z > m_wsel[idx[(p + 1) % 4]].Z) {
								colors[idx[p]] = vertices[idx[p]] = EVRALIX.Common.Geometry.Geometry.IntersectLines_3D(
									m_wsel[idx[p]], m_bed[idx[p]],
									m_wsel[idx[(p + 3) % 4]], m_bed[idx[(p + 3) % 4]]
									);
								vertices[idx[(p + 1) % 4]] = colors[idx[(p + 1) % 4]] = EVRALIX.Common.Geometry.Geometry.IntersectLines_3D(
									m_wsel[idx[(p + 1) % 4]], m_bed[idx[(p + 1) % 4]],
									m_wsel[idx[(p + 2) % 4]], m_bed[idx[(p + 2) % 4]]
									);
							}
						}
					}
				}
			}

			// Top: every mapped vertex is projected from m_wsel in map order, so m_map entries
			// serve directly as indices. Each cell adds its four edges as pairs, so an edge shared
			// by two cells is emitted once per cell.
			if (ViewType == GridView.Top) {
				for (i = 0; i < count; i++) {
					vert.Add(m_viewer.Forward(m_wsel[i], _toViewer, 0));
				}
				for (int c = 0; c < cellCount; c++) {
					int cell_idx = cellList == null ? c : cellList[c];
					Cell cell = grid.Cells[cell_idx];
					if (cell != null && cell.IsActive) {
						i = cell.Col - 1;
						j = cell.Row - 1;
						if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
							t1 = m_map[i, j];
							t2 = m_map[i, j + 1];
							t3 = m_map[i + 1, j + 1];
							t4 = m_map[i + 1, j];
							idx = new int[] { t1, t2, t3, t4 };
							for (p = 0; p < 4; p++) {
								indi.Add(idx[p]);
								indi.Add(idx[(p + 1) % 4]);
							}
						}
					}
				}
			}
			// Bottom: same layout as Top but built from m_bed, passing 0.001f to Forward where Top
			// passes 0.
			if (ViewType == GridView.Bottom) {
				for (i = 0; i < count; i++) {
					vert.Add(m_viewer.Forward(m_bed[i], _toViewer, 0.001f));
				}
				for (int c = 0; c < cellCount; c++) {
					int cell_idx = cellList == null ? c : cellList[c];
					Cell cell = grid.Cells[cell_idx];
					if (cell != null && cell.IsActive) {
						i = cell.Col - 1;
						j = cell.Row - 1;
						if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
							t1 = m_map[i, j];
							t2 = m_map[i, j + 1];
							t3 = m_map[i + 1, j + 1];
							t4 = m_map[i + 1, j];
							idx = new int[] { t1, t2, t3, t4 };
							for (p = 0; p < 4; p++) {
								indi.Add(idx[p]);
								indi.Add(idx[(p + 1) % 4]);
							}
						}
					}
				}
			}


			if (ViewType == GridView.WaterLayer) {
				// WaterLayer builds its own per-cell arrays. Bottoms and depths fall back to the
				// cell values, count becomes the number of cells, and GetCornerValues turns the
				// per-cell bottom and top (bottom + depth) into per-corner values indexed by
				// cell.ID - 1 and corner.
				float[] bottoms = m_bottom ?? grid.Cells.Select(cl => cl.BELV).ToArray();
				float[] depths = m_depth ?? grid.Cells.Select(cl => cl.Depth).ToArray();
				count = bottoms.Length;
				var bot = grid.GetCornerValues(bottoms);
				float[] top = new float[count];
				for (i = 0; i < count; i++) {
					top[i] = bottoms[i] + depths[i];
				}
				var wsel = grid.GetCornerValues(top);
				totVCount = 0;
				idx = new int[4];

				for (int c = 0; c < cellCount; c++) {
					int cell_idx = cellList == null ? c : cellList[c];
					Cell cell = grid.Cells[cell_idx];
					if (cell != null && cell.IsActive) {
						i = cell.Col - 1;
						j = cell.Row - 1;
						k = cell.KL - 1;
						// tn is the first layer drawn: m_k1 - 1 when m_k1 is above KL, otherwise
						// KL - 1.
						tn = m_k1 > cell.KL ? m_k1 - 1 : cell.KL - 1;
						float depth = m_depth != null ? m_depth[c] : cell.Depth;
						if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2 && depth > m_model.HOFF) {
							t1 = m_map[i, j];
							t2 = m_map[i, j + 1];
							t3 = m_map[i + 1, j + 1];
							t4 = m_map[i + 1, j];
							indices = new int[] { t1, t2, t3, t4 };

							float hc = 0;

							// Horizontal rings: hc sums DZCK over the layers passed, and each ring
							// corner is lifted to vertices.Z + (colors.Z - vertices.Z) * hc.
							// Example with KL = 1, kmax = 2, DZCK returning 0.5 per layer, bed 0
							// and surface 4: rings at 0, 2 and 4. These rings take fresh vertex
							// numbers from totVCount rather than map indices.
							for (int l = k; l <= kmax; l++) {
								if (l > k) {
									hc += grid.DZCK(cell_idx, l - 1, 1);
								}
								if (l >= tn && l <= tk + 1) {
									for (p = 0; p < 4; p++) {
										int idxp = indices[p];
										float dpt = colors[idxp].Z - vertices[idxp].Z;
										float z = vertices[idxp].Z + dpt * hc;
										vert.Add(m_viewer.Forward(cell.Nodes[p].Item1, cell.Nodes[p].Item2, z, _toViewer));
										idx[p] = totVCount++;
									}
									for (p = 0; p < 4; p++) {
										indi.Add(idx[p]);
										indi.Add(idx[(p + 1) % 4]);
									}
								}
							}

							// draw the bottom

							float depth1 = m_depth != null ? m_depth[c] : cell.Depth;
							float bedval = m_bottom != null ? m_bottom[c] : cell.BELV;
							hc = 0f;
							float bot1 = 0, wsel1 = 0;
							// Vertical segments per layer: for each drawn layer k, every corner
							// gets a segment running from bot1 to hc of the way between the
							// corner's bottom and top values, so stacked layers meet end to end.
							// Example: with bottom -4, top 0 and DZCK 0.5, layer 0 spans -4 to -2.
							// j is reused here as cell.ID - 1, after the range test that needed
							// the row.
							for (k = cell.KL - 1; k < kmax; k++) {
								hc += grid.DZCK(cell_idx, k, 1);
								if (k >= tn && k <= tk) {
									if (k < kmax - 1) {
										bot1 = hc - grid.DZCK(cell_idx, k, 1);
									}
									for (int m = 0; m < 4; m++) {
										j = cell.ID - 1;
										wsel1 = bot[j][m] + hc * (wsel[j][m] - bot[j][m]);
										vert.Add(m_viewer.Forward(cell.Nodes[m].Item1, cell.Nodes[m].Item2, wsel1, _toViewer));
										indi.Add(totVCount++);
										bedval = bot[cell.ID - 1][m] + bot1 * (wsel[cell.ID - 1][m] - bot[cell.ID - 1][m]);
										vert.Add(m_viewer.Forward(cell.Nodes[m].Item1, cell.Nodes[m].Item2, bedval, _toViewer));
										indi.Add(totVCount++);
									}
								}
							}
						}
					}
				}
			}
			// Column views share the map layout: bed vertices fill 0..count-1 and surface vertices
			// fill count..2count-1, so adding count to a map index moves the same corner to the
			// surface. Each cell emits its bed ring, its surface ring and four verticals, which is
			// six indices per corner.
			if (ViewType == GridView.WaterColumn || ViewType == GridView.WaterBedColumn) {
				for (i = 0; i < count; i++) {
					vert.Add(m_viewer.Forward(m_bed[i], _toViewer));
				}
				for (i = 0; i < count; i++) {   // wsel at the 2nd half of the array
					vert.Add(m_viewer.Forward(m_wsel[i], _toViewer));
				}
				for (int c = 0; c < cellCount; c++) {
					int cell_idx = cellList == null ? c : cellList[c];
					Cell cell = grid.Cells[cell_idx];
					if (cell != null && cell.IsActive) {
						i = cell.Col - 1;
						j = cell.Row - 1;
						k = cell.KL - 1;
						tkmax = m_k1 - 1 > cell.KL ? m_k1 - 1 : cell.KL - 1;
						if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
							t1 = m_map[i, j];
							t2 = m_map[i, j + 1];
							t3 = m_map[i + 1, j + 1];
							t4 = m_map[i + 1, j];
							indices = new int[] { t1, t2, t3, t4 };
							for (p = 0; p < 4; p++) {
								indi.Add(indices[p]);
								indi.Add(indices[(p + 1) % 4]);
								indi.Add(indices[p] + count);
								indi.Add(indices[(p + 1) % 4] + count);
								indi.Add(indices[p]);
								indi.Add(indices[p] + count);
							}
						}
					}
				}
			}
			// Layer outlines build separate vertices per cell from the cell's own bottom and depth
			// rather than the vertex map. Corners shared with neighbours are therefore duplicated,
			// and each cell draws as its own stack of rings.
			if (ViewType == GridView.WaterLayerOutline || ViewType == GridView.WaterBedLayerOutline) {
				totVCount = 0;
				for (int c = 0; c < cellCount; c++) {
					int cell_idx = cellList == null ? c : cellList[c];
					Cell cell = grid.Cells[cell_idx];
					if (cell != null && cell.IsActive) {
						i = cell.Col - 1;
						j = cell.Row - 1;
						if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
							float bedval = m_bottom != null ? m_bottom[c] : cell.BELV;
							float depth = m_depth != null ? m_depth[c] : cell.Depth;
							t1 = m_map[i, j];
							t2 = m_map[i, j + 1];
							t3 = m_map[i + 1, j + 1];
							t4 = m_map[i + 1, j];
							indices = new int[] { t1, t2, t3, t4 };

							idx = new int[8];
							float wsel1 = bedval;
							for (int m = 0; m < 4; m++) {
								vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, wsel1, _toViewer));
								idx[m] = totVCount++;
							}
							for (int m = 0; m < 4; m++) {
								indi.Add(idx[m]);
								indi.Add(idx[(m + 1) % 4]);
							}

							// Each layer raises wsel1 by DZCK(cell_idx, k, depth) and adds a ring.
							// idx[4..7] is overwritten on every pass, so the four verticals below
							// run from the bottom ring to the last ring. Example with KL = 1, kmax
							// = 2, bottom -5 and DZCK 2 per layer: rings at -5, -3 and -1, and
							// verticals from -5 to -1.
							for (k = cell.KL - 1; k < kmax; k++) {
								wsel1 += grid.DZCK(cell_idx, k, depth);
								for (int m = 0; m < 4; m++) {
									vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, wsel1, _toViewer));
									idx[m + 4] = totVCount++;
								}
								for (int m = 0; m < 4; m++) {
									indi.Add(idx[m + 4]);
									indi.Add(idx[(m + 1) % 4 + 4]);
								}
							}
							for (int m = 0; m < 4; m++) {
								indi.Add(idx[m]);
								indi.Add(idx[m + 4]);
							}
						}
					}
				}
			}
			// Column outlines: each cell gets eight new vertices stored as bottom/top pairs per
			// corner, idx[m] at bedval and idx[m + 4] at bedval + depth. Twelve edges join them
			// into a box.
			if (ViewType == GridView.WaterColumnOutline || ViewType == GridView.WaterBedColumnOutline) {
				idx = new int[8];
				totVCount = 0;
				for (int c = 0; c < cellCount; c++) {
					int cell_idx = cellList == null ? c : cellList[c];
					Cell cell = grid.Cells[cell_idx];
					if (cell != null && cell.IsActive) {
						i = cell.Col - 1;
						j = cell.Row - 1;
						if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
							float bedval = m_bottom != null ? m_bottom[c] : cell.BELV;
							float depth = m_depth != null ? m_depth[c] : cell.Depth;

							for (int m = 0; m < 4; m++) {
								vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, bedval, _toViewer));
								idx[m] = totVCount++;
								vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, bedval + depth, _toViewer));
								idx[m + 4] = totVCount++;
							}
							for (int m = 0; m < 4; m++) {
								indi.Add(idx[m]);
								indi.Add(idx[(m + 1) % 4]);
								indi.Add(idx[m + 4]);
								indi.Add(idx[(m + 1) % 4 + 4]);
								indi.Add(idx[m]);
								indi.Add(idx[m + 4]);
							}
						}
					}
				}
			}

			// Domain outline: the eight corners of the grid's min/max box. Indices 0–7 are
			// absolute, which holds because no other branch adds vertices for these two view
			// types.
			if (ViewType == GridView.DomainWaterOutline || ViewType == GridView.DomainWaterBedOutline) {
				float minX = (float)grid.Xmin;
				float minY = (float)grid.Ymin;
				float minZ = (float)grid.Zmin;
				float maxX = (float)grid.Xmax;
				float maxY = (float)grid.Ymax;
				float maxZ = (float)grid.Zmax;
				vert.Add(m_viewer.Forward(minX, minY, minZ, _toViewer));
				vert.Add(m_viewer.Forward(maxX, minY, minZ, _toViewer));
				vert.Add(m_viewer.Forward(maxX, maxY, minZ, _toViewer));
				vert.Add(m_viewer.Forward(minX, maxY, minZ, _toViewer));
				vert.Add(m_viewer.Forward(minX, minY, maxZ, _toViewer));
				vert.Add(m_viewer.Forward(maxX, minY, maxZ, _toViewer));
				vert.Add(m_viewer.Forward(maxX, maxY, maxZ, _toViewer));
				vert.Add(m_viewer.Forward(minX, maxY, maxZ, _toViewer));
				for (p = 0; p < 4; p++) {
					indi.Add(p);
					indi.Add((p + 1) % 4);
				}
				for (p = 0; p < 4; p++) {
					indi.Add(p + 4);
					indi.Add((p + 1) % 4 + 4);
				}
				for (p = 0; p < 4; p++) {
					indi.Add(p);
					indi.Add(p + 4);
				}
			}

			// check for sediment
			if (m_model.IsSedimentOn) {
				// The sediment views need both bed parameters and both arrays for the current Time
				// and TimeIdx. If any of them is missing, nothing is added here and the stored
				// geometry keeps only what the earlier branches produced.
				BedSedimentTop top_layer = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
				BedSedimentThickness thick_ness = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);

				if (top_layer != null && thick_ness != null) {
					int[] bedTops = top_layer.GetBedTop(Time, TimeIdx);
					float[][] sedThicks = thick_ness.GetLayeredValues(Time, TimeIdx, new LayerOptions());
					if (bedTops != null && sedThicks != null) {
						float val = 0;
						int v;
						// BedLayer: the mapped bed vertices go first, so v starts at count and
						// cell rings can use m_map indices directly; each sediment layer then adds
						// a ring below the bed.
						if (ViewType == GridView.BedLayer) {
							for (i = 0; i < count; i++) {
								vert.Add(m_viewer.Forward(m_bed[i], _toViewer));
							}

							v = count;
							for (int c = 0; c < cellCount; c++) {
								int cell_idx = cellList == null ? c : cellList[c];
								Cell cell = grid.Cells[cell_idx];
								if (cell != null && cell.IsActive) {
									i = cell.Col - 1;
									j = cell.Row - 1;
									if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
										t1 = m_map[i, j];
										t2 = m_map[i, j + 1];
										t3 = m_map[i + 1, j + 1];
										t4 = m_map[i + 1, j];
										indices = new int[] { t1, t2, t3, t4 };
										val = 0;
										idx = new int[4];

										for (k = 0; k < 4; k++) {
											indi.Add(indices[k]);
											indi.Add(indices[(k + 1) % 4]);
										}

										// With IsSedZLJ, layers run from bedTops - 1 (0 when
										// bedTops is not positive) up to KB - 1; otherwise they
										// run from the smaller of bedTops and KB, minus one, down
										// to 0. Either way val accumulates thickness downward, so
										// layers 0.5 and 0.3 thick put rings 0.5 and 0.8 below the
										// bed. Each ring also gets a vertical from the bed corner
										// indices[p].
										if (m_model.SedimentModule.IsSedZLJ) {
											var sed_k1 = bedTops[cell_idx] > 0 ? bedTops[cell_idx] - 1 : 0;
											for (k = sed_k1; k < m_model.KB; k++) {
												val -= sedThicks[cell_idx][k];
												for (p = 0; p < 4; p++) {
													var idxp = indices[p];
													vert.Add(m_viewer.Forward(
														m_bed[idxp].X,
														m_bed[idxp].Y,
														m_bed[idxp].Z + val, _toViewer));
													idx[p] = v++;
												}

												for (p = 0; p < 4; p++) {
													indi.Add(idx[p]);
													indi.Add(idx[(p + 1) % 4]);
													indi.Add(indices[p]);
													indi.Add(idx[p]);
												}
											}
										} else {
											var sed_k2 = bedTops[cell_idx] <= m_model.KB ? bedTops[cell_idx] - 1 : m_model.KB - 1;
											for (k = sed_k2; k >= 0; k--) {
												val -= sedThicks[cell_idx][k];
												for (p = 0; p < 4; p++) {
													var idxp = indices[p];
													vert.Add(m_viewer.Forward(
														m_bed[idxp].X,
														m_bed[idxp].Y,
														m_bed[idxp].Z + val, _toViewer));
													idx[p] = v++;
												}

												for (p = 0; p < 4; p++) {
													indi.Add(idx[p]);
													indi.Add(idx[(p + 1) % 4]);
													indi.Add(indices[p]);
													indi.Add(idx[p]);
												}
											}
										}
									}
								}
							}
						}
						// WaterBedLayer: bed vertices sit at 0..count-1 and surface vertices at
						// count..2count-1, so v starts at count * 2. Each cell draws its
						// water-column box, its interior water rings, then sediment rings as in
						// BedLayer.
						if (ViewType == GridView.WaterBedLayer) {
							for (i = 0; i < count; i++) {
								vert.Add(m_viewer.Forward(m_bed[i], _toViewer));
							}
							for (i = 0; i < count; i++) {
								vert.Add(m_viewer.Forward(m_wsel[i], _toViewer));
							}
							v = count * 2;
							indices = new int[4];
							idx = new int[4];
							for (int c = 0; c < cellCount; c++) {
								int cell_idx = cellList == null ? c : cellList[c];
								Cell cell = grid.Cells[cell_idx];
								if (cell != null && cell.IsActive) {
									i = cell.Col - 1;
									j = cell.Row - 1;
									if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
										t1 = m_map[i, j];
										t2 = m_map[i, j + 1];
										t3 = m_map[i + 1, j + 1];
										t4 = m_map[i + 1, j];
										indices = new int[] { t1, t2, t3, t4 };

										float val2 = 0;
										for (p = 0; p < 4; p++) {
											indi.Add(indices[p]);
											indi.Add(indices[(p + 1) % 4]);
											indi.Add(indices[p] + count);
											indi.Add(indices[(p + 1) % 4] + count);
											indi.Add(indices[p]);
											indi.Add(indices[p] + count);
										}

										// draw the wsel
										float hc = 0;
										// Interior water rings: k runs from KL to kmax - 1, and hc
										// adds the DZCK of the layer just passed. A ring is added
										// only for k between m_k1 and m_k2, at bed + (surface -
										// bed) * hc from the mapped vertices. Example with KL = 1,
										// kmax = 3, DZCK 0.25 then 0.5, bed 0 and surface 8: rings
										// at 2 and 6.
										for (k = cell.KL; k < kmax; k++) {
											hc += grid.DZCK(cell_idx, k - 1, 1);
											if (k >= m_k1 && k <= m_k2) {
												for (p = 0; p < 4; p++) {
													int idxp = indices[p];
													float dpt = m_wsel[idxp].Z - m_bed[idxp].Z;
													float z = m_bed[idxp].Z + dpt * hc;
													vert.Add(m_viewer.Forward(m_bed[idxp].X, m_bed[idxp].Y, z, _toViewer));
													idx[p] = v++;
												}
												for (p = 0; p < 4; p++) {
													indi.Add(idx[p]);
													indi.Add(idx[(p + 1) % 4]);
												}
											}
										}

										if (m_model.SedimentModule.IsSedZLJ) {
											var sed_k1 = bedTops[cell_idx] > 0 ? bedTops[cell_idx] - 1 : 0;
											for (k = sed_k1; k < m_model.KB; k++) {
												val2 -= sedThicks[cell_idx][k];
												for (p = 0; p < 4; p++) {
													var idxp = indices[p];
													vert.Add(m_viewer.Forward(
														m_bed[idxp].X,
														m_bed[idxp].Y,
														m_bed[idxp].Z + val2, _toViewer));
													idx[p] = v++;
												}

												for (p = 0; p < 4; p++) {
													indi.Add(idx[p]);
													indi.Add(idx[(p + 1) % 4]);
													indi.Add(indices[p]);
													indi.Add(idx[p]);
												}
											}
										} else {
											var sed_k2 = bedTops[cell_idx] <= m_model.KB ? bedTops[cell_idx] - 1 : m_model.KB - 1;
											for (k = sed_k2; k >= 0; k--) {
												val2 -= sedThicks[cell_idx][k];
												for (p = 0; p < 4; p++) {
													int idxp = indices[p];
													vert.Add(m_viewer.Forward(
														m_bed[idxp].X,
														m_bed[idxp].Y,
														m_bed[idxp].Z + val2,
														_toViewer));
													idx[p] = v++;
												}
												for (p = 0; p < 4; p++) {
													indi.Add(idx[p]);
													indi.Add(idx[(p + 1) % 4]);
													indi.Add(indices[p]);
													indi.Add(idx[p]);
												}
											}
										}
									}
								}
							}
						}
						// Bed layer outlines: each cell gets a ring at its own bottom and a ring
						// after each sediment layer, joined by four verticals from the top ring to
						// the last. totVCount is not reset here, so for WaterBedLayerOutline these
						// vertices follow those of the water branch and the indices stay
						// consistent in the shared list.
						if (ViewType == GridView.BedLayerOutline || ViewType == GridView.WaterBedLayerOutline) {
							idx = new int[8];
							for (int c = 0; c < cellCount; c++) {
								int cell_idx = cellList == null ? c : cellList[c];
								Cell cell = grid.Cells[cell_idx];
								if (cell != null && cell.IsActive) {
									i = cell.Col - 1;
									j = cell.Row - 1;
									if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
										float bedval = m_bottom != null ? m_bottom[c] : cell.BELV;

										for (int m = 0; m < 4; m++) {
											vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, bedval, _toViewer));
											idx[m] = totVCount++;
										}
										for (int m = 0; m < 4; m++) {
											indi.Add(idx[m]);
											indi.Add(idx[(m + 1) % 4]);
										}

										if (m_model.SedimentModule.IsSedZLJ) {
											var sed_k1 = bedTops[cell_idx] > 0 ? bedTops[cell_idx] - 1 : 0;
											for (k = sed_k1; k < m_model.KB; k++) {
												bedval -= sedThicks[cell_idx][k];
												for (int m = 0; m < 4; m++) {
													vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, bedval, _toViewer));
													idx[m + 4] = totVCount++;
												}
												for (int m = 0; m < 4; m++) {
													indi.Add(idx[m + 4]);
													indi.Add(idx[(m + 1) % 4 + 4]);
												}
											}
										} else {
											var sed_k2 = bedTops[cell_idx] <= m_model.KB ? bedTops[cell_idx] - 1 : m_model.KB - 1;
											for (k = sed_k2; k >= 0; k--) {
												bedval -= sedThicks[cell_idx][k];
												for (int m = 0; m < 4; m++) {
													vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, bedval, _toViewer));
													idx[m + 4] = totVCount++;
												}
												for (int m = 0; m < 4; m++) {
													indi.Add(idx[m + 4]);
													indi.Add(idx[(m + 1) % 4 + 4]);
												}
											}
										}

										for (int m = 0; m < 4; m++) {
											indi.Add(idx[m]);
											indi.Add(idx[m + 4]);
										}
									}
								}
							}
						}
						// Bed column outlines use only the total sediment thickness: the layer
						// loops just lower bedval, and a single box is drawn from the bed down to
						// it. totVCount continues from any water branch, as above.
						if (ViewType == GridView.BedColumnOutline || ViewType == GridView.WaterBedColumnOutline) {
							idx = new int[8];

							for (int c = 0; c < cellCount; c++) {
								int cell_idx = cellList == null ? c : cellList[c];
								Cell cell = grid.Cells[cell_idx];
								if (cell != null && cell.IsActive) {
									i = cell.Col - 1;
									j = cell.Row - 1;
									if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2) {
										float bedval = m_bottom != null ? m_bottom[c] : cell.BELV;

										for (int m = 0; m < 4; m++) {
											vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, bedval, _toViewer));
											idx[m] = totVCount++;
										}

										if (m_model.SedimentModule.IsSedZLJ) {
											var sed_k1 = bedTops[cell_idx] > 0 ? bedTops[cell_idx] - 1 : 0;
											for (k = sed_k1; k < m_model.KB; k++) {
												bedval -= sedThicks[cell_idx][k];
											}
										} else {
											var sed_k2 = bedTops[cell_idx] <= m_model.KB ? bedTops[cell_idx] - 1 : m_model.KB - 1;
											for (k = sed_k2; k >= 0; k--) {
												bedval -= sedThicks[cell_idx][k];
											}
										}

										for (int m = 0; m < 4; m++) {
											vert.Add(m_viewer.Forward((float)cell.Nodes[m].Item1, (float)cell.Nodes[m].Item2, bedval, _toViewer));
											idx[m + 4] = totVCount++;
										}

										for (int m = 0; m < 4; m++) {
											indi.Add(idx[m]);
											indi.Add(idx[(m + 1) % 4]);
											indi.Add(idx[m + 4]);
											indi.Add(idx[(m + 1) % 4 + 4]);
											indi.Add(idx[m]);
											indi.Add(idx[m + 4]);
										}
									}
								}
							}
						}
					}
				}
			}

			// GetObjectAt and ExportTecplotData3D read these arrays, so they always reflect the
			// last Update3D call.
			m_vertices = vert.ToArray();
			m_indices = indi.ToArray();

			UpdateVBO();
		}

        /// <summary>
        /// Draws the geometry built by Update3D as GL lines, choosing the path by viewer.VersionGL:
        /// buffer objects from 1500, vertex arrays from 1100, immediate mode below that. Lighting
        /// is disabled for the lines and turned back on through Light.LightOn only if it was on
        /// before.
        /// </summary>
        public override void Draw3D(Viewer viewer, bool selectionMode = false) {
            if (!m_visible || !ShowGrid) { return; }
            UpdateTransformations(viewer);
            
            if (ShowGrid && GridLine.Color != Color.Transparent && GridLine.DashStyle != System.Drawing.Drawing2D.DashStyle.Custom) {
                bool isLightOn = Light.LightOn;
                GL.Disable(EnableCap.Light0);
                GL.Disable(EnableCap.Lighting);

                GL.Enable(EnableCap.Blend);
                GL.Enable(EnableCap.LineSmooth);
                GL.Enable(EnableCap.Multisample);

                Viewer.SetLineStyle(GridLine);
                if (viewer.VersionGL >= 1500) {
                    DrawVBO(viewer, PrimitiveType.Lines, false, selectionMode);
                } else if (viewer.VersionGL >= 1100) {
                    DrawVertexArrays(viewer, PrimitiveType.Lines, false, selectionMode);
                } else {
                    DrawImmediate(viewer, PrimitiveType.Lines, false, selectionMode);
                }

                // The outline is drawn only when the grid lines themselves pass the pen test,
                // because this block sits inside that check.
                if (ShowOutline && GridOutline.Color != Color.Transparent && GridOutline.DashStyle != System.Drawing.Drawing2D.DashStyle.Custom) {
                    if (m_model != null && Outlines == null) {
                        Outlines = m_model.Grid.Outline(null);
                    }
                    Viewer.SetLineStyle(GridOutline);
                    foreach (Polyline3D line in Outlines) {
                        line.DrawLinearLines(viewer, _toViewer);
                    }
                }
                GL.LineWidth(1.0f);
                if (isLightOn) { Light.LightOn = true; }

                GL.Disable(EnableCap.Blend);
                GL.Disable(EnableCap.LineSmooth);
                GL.Disable(EnableCap.Multisample);
            }
        }

		/// <summary>
		/// Node picking in world coordinates; returns null without a model, otherwise whatever
		/// Grid.GetNodeAtPoint returns.
		/// </summary>
		public override object GetNodeAt(Point3D point, float tolerance)
		{
			if (m_model == null) { return null; }
			return m_model.Grid.GetNodeAtPoint(point, tolerance);
		}

        /// <summary>
        /// Point picking yields a grid cell, so this shares GetGridCellAtPoint.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tolerance) {
            return GetGridCellAtPoint(point, tolerance);
        }

		public override object GetGridCellAtPoint(Point3D point, float tolerance)
		{
			if (m_model == null) { return null; }
			return m_model.Grid.GetGridCellAtPoint(point, tolerance);
		}

		public override void ClearSelection()
		{
			if (m_model == null) { return; }
			m_model.Grid.ClearSelection();
		}

		/// <summary>
		/// Ray picking against m_vertices from the last Update3D. Each quad is tested as two
		/// triangles, corners 1-3-2 and 1-4-3, and the first cell hit is returned. A
		/// NullReferenceException is reported through SentrySdk, after which the method returns
		/// null.
		/// </summary>
		public override object GetObjectAt(Viewer viewer, Ray3D r_m, float tolerance)
		{
			object rslt = null;
			try {
				Grid grid = m_model.Grid;
				int[,] map = grid.VertexMap;
				Vector3[] bed = grid.VertexBed;
				int i, j, k;
				int count = m_model.Grid.Cells.Count;
				int kmax = m_model.Grid.KC;
				int tkmax, tn;
				int tk = (m_k2 < kmax) ? m_k2 - 1 : kmax - 1;
				if (kmax == 1) {
					tk = 1;
				}

				int i1, i2, i3, i4;
				// WaterLayer geometry has no vertex map, so this walk replays Update3D's order:
				// four vertices per ring in the first loop and eight per drawn layer in the
				// second, advancing ii in step. ii stays aligned only while this walk visits the
				// same cells and layers, in the same order, as the last Update3D.
				if (ViewType == GridView.WaterLayer) {
					int ii = 0;
					int n = m_bottom.Length;
					for (int c = 0; c < count; c++) {
						Cell cell = m_model.Grid.Cells[c];
						if (cell != null && cell.IsActive) {
							i = cell.Col - 1;
							j = cell.Row - 1;
							k = cell.KL - 1;
							tkmax = m_k1 > cell.KL ? m_k1 - 1 : cell.KL - 1;
							float depth = m_depth != null ? m_depth[c] : cell.Depth;
							if (i >= m_i1 && i <= m_i2 && j >= m_j1 && j <= m_j2 && depth > m_model.HOFF) {
								for (int l = k; l <= kmax; l++) {
									if (l >= tkmax && l <= tk + 1) {
										i1 = ii;
										i2 = ii + 1;
										i3 = ii + 2;
										i4 = ii + 3;
										if (r_m.IntersectTriangle(m_vertices[i1], m_vertices[i3], m_vertices[i2], float.PositiveInfinity) ||
											r_m.IntersectTriangle(m_vertices[i1], m_vertices[i4], m_vertices[i3], float.PositiveInfinity)) {
											return cell;
										}
										ii += 4;
									}
								}
								for (k = cell.KL - 1; k < kmax; k++) {
									if (k >= tkmax && k <= tk) {
										for (int m = 0; m < 2; m++) {
											i1 = ii;
											i2 = ii + 1;
											i3 = ii + 2;
											i4 = ii + 3;
											if (r_m.IntersectTriangle(m_vertices[i1], m_vertices[i3], m_vertices[i2], float.PositiveInfinity) ||
												r_m.IntersectTriangle(m_vertices[i1], m_vertices[i4], m_vertices[i3], float.PositiveInfinity)) {
												return cell;
											}
											ii += 4;
										}
									}
								}
							}
						}
					}
				} else {
					// Other views index m_vertices with map entries directly. This matches the
					// views whose first vertices are the mapped ones in map order: Top, Bottom,
					// WaterColumn, WaterBedColumn, BedLayer and WaterBedLayer.
					foreach (Cell cell in grid.Cells) {
						i = cell.Col - 1;
						j = cell.Row - 1;
						i1 = map[i, j];
						i2 = map[i, j + 1];
						i3 = map[i + 1, j + 1];
						i4 = map[i + 1, j];

						if (r_m.IntersectTriangle(m_vertices[i1], m_vertices[i3], m_vertices[i2], float.PositiveInfinity) ||
							r_m.IntersectTriangle(m_vertices[i1], m_vertices[i4], m_vertices[i3], float.PositiveInfinity)) {
							return cell;
						}
					}
				}
			} catch (NullReferenceException ne) {
				SentrySdk.CaptureException(ne);
			}
			return rslt;
		}
		#endregion

		/// <summary>
		/// Builds a fresh menu on each call; ReadIniFile calls it again after m_isView3D may have
		/// changed, which decides whether Zoom to Layer or Clipping/Blanking is present.
		/// EditableChanged shows or hides Items[5], so entries inserted before that point change
		/// which item follows m_editable.
		/// </summary>
		public override ContextMenuStrip InitContexMenu()
		{
			m_menu = new ContextMenuStrip();
			AddMenuItem("Properties ...", this.ChangePropertiesClick);
			if (!m_isView3D) {
				m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, this.ViewExtentClick));
			}
			AddMenuItem("Edit ...", this.ModifyDataClick);  // Edit Grid
			if (m_isView3D) {
				AddMenuItem("Clipping/Blanking ...", ClippingClick);
			}
			AddMenuItem("View Elevation-Volume", ViewElevationAreaVolume);
			AddMenuItem("Export Elevation-Volume", ExportElevationAreaVolume);

            // menu for Cell Map Editing
            ToolStripMenuItem cellEdit = AddMenuItem("Cell Map Editing");
			ToolStripMenuItem flipI = new ToolStripMenuItem("Flip I Indices", null, FlipIClick);
			ToolStripMenuItem flipJ = new ToolStripMenuItem("Flip J Indices", null, FlipJClick);
			ToolStripMenuItem transpose = new ToolStripMenuItem("Transpose I and J Indices", null, TransposeIJClick);
			ToolStripMenuItem rotateCW = new ToolStripMenuItem("Rotate Indices Clockwise", null, RotateCWClick);
			ToolStripMenuItem rotateCCW = new ToolStripMenuItem("Rotate Indices Counter-Clockwise", null, RotateCCWClick);
			ToolStripMenuItem cornerOrder = new ToolStripMenuItem("Auto - rotate Cell Corners", null, RotateCornersClick);
			cellEdit.DropDownItems.Add(flipI);
			cellEdit.DropDownItems.Add(flipJ);
			cellEdit.DropDownItems.Add(transpose);
			cellEdit.DropDownItems.Add(rotateCW);
			cellEdit.DropDownItems.Add(rotateCCW);
			cellEdit.DropDownItems.Add(cornerOrder);
			m_menu.Items.Add(cellEdit);

			// The numbers 0–4 passed with the export entries match the tag cases in
			// ExportGridClick: node file, RGF grid, cells, lines and outlines.
			AddMenuItem("-");   // Export Grid
			AddMenuItem("Export to Grid+", ExportGridClick, 0);
			AddMenuItem("Export to RGFGrid", ExportGridClick, 1);
			AddMenuItem("Export Grid Cells", ExportGridClick, 2);
			AddMenuItem("Export Grid Lines", ExportGridClick, 3);
			AddMenuItem("Export Grid Outlines", ExportGridClick, 4);

			AddMenuItem("Remove", this.RemoveLayerClick);

			// Brings the new menu into step with the current m_editable straight away.
			EditableChanged(null, null);
			return m_menu;
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Shows the options dialog modally over Manager.Parent, then refreshes data and raises
		/// OnPropertiesChanged whatever the dialog result.
		/// </summary>
		public override void ChangePropertiesClick(object sender, EventArgs e)
		{
			var pf = new frmGridOptions(this) {
				StartPosition = FormStartPosition.CenterParent
			};
			Utilities.SetControlCenter(Manager.Parent, pf);
			pf.ShowDialog(Manager.Parent);
			m_manager.RefreshData(null);
			OnPropertiesChanged(sender, e);
		}

		/// <summary>
		/// Moves the grid into a chosen coordinate system. The transform is built from the current
		/// _coordSys before _coordSys is replaced; ISWGS84 then becomes 1 for a geographic system
		/// and 0 otherwise, and UTMZ is recomputed for a projected one. Nothing changes if the
		/// dialog is cancelled.
		/// </summary>
		public void ConvertGridCoordClick(object sender, EventArgs e)
		{
			var pf = new frmProjection(CoordSys, 0, 0);
			pf.TopLabel = "Convert model grid to a new coordinate system";
			pf.StartPosition = FormStartPosition.CenterParent;
			Utilities.SetControlCenter(Manager.Parent, pf);
			if (pf.ShowDialog(Manager.Parent) == DialogResult.OK) {
				ICoordinateTransformation ctf = Cartography.GetCoordTrans(_coordSys, pf.CoordSys);
				m_model.Grid.ConvertToCoordSys(ctf);
				_coordSys = pf.CoordSys;
				if (pf.CoordSys is ProjectedCoordinateSystem) {
					ProjectedCoordinateSystem pc = (ProjectedCoordinateSystem)CoordSys;
					m_model.UTMZ = Cartography.GetUtmZone(m_model.UTMZ, pc);
					m_model.Grid.ISWGS84 = 0;
				} else if (CoordSys is GeographicCoordinateSystem) {
					m_model.Grid.ISWGS84 = 1;
				} else {
					m_model.Grid.ISWGS84 = 0;
				}

				m_manager.RefreshData(null);
				OnCoordSysChanged?.Invoke(this, null);
			}
		}

		/// <summary>
		/// Rebuilds the 3D geometry at the current time only when the clipping dialog is accepted.
		/// </summary>
		public virtual void ClippingClick(object sender, EventArgs e)
		{
			var frm = new frmClip3D(this, false);
			if (frm.ShowDialog() == DialogResult.OK) {
				Update3D(m_viewer, Time, TimeIdx);
			}
		}

		/// <summary>
		/// Cell-map edits follow one order: change the grid, clear this layer's display list,
		/// reload all layers' data, then raise OnRefreshInput. The flip, transpose and rotate
		/// handlers below repeat it, and nothing happens without a model and grid.
		/// </summary>
		public void FlipIClick(object sender, EventArgs e)
		{
			if (m_model != null && m_model.Grid != null) {
				m_model.Grid.FlipI();
				ClearDisplayList();
				ReloadAllLayerData(sender, e);
				OnRefreshInput?.Invoke(sender, null);
			}
		}

		public void FlipJClick(object sender, EventArgs e)
		{
			if (m_model != null && m_model.Grid != null) {
				m_model.Grid.FlipJ();
				ClearDisplayList();
				ReloadAllLayerData(sender, e);
				OnRefreshInput?.Invoke(sender, null);
			}
		}

		public void TransposeIJClick(object sender, EventArgs e)
		{
			if (m_model != null && m_model.Grid != null) {
				m_model.Grid.TransposeIJ();
				ClearDisplayList();
				ReloadAllLayerData(sender, e);
				OnRefreshInput?.Invoke(sender, null);
			}
		}

		public void RotateCWClick(object sender, EventArgs e)
		{
			if (m_model != null && m_model.Grid != null) {
				m_model.Grid.RotateCW();
				ClearDisplayList();
				ReloadAllLayerData(sender, e);
				OnRefreshInput?.Invoke(sender, null);
			}
		}

		public void RotateCCWClick(object sender, EventArgs e)
		{
			if (m_model != null && m_model.Grid != null) {
				m_model.Grid.RotateCCW();
				ClearDisplayList();
				ReloadAllLayerData(sender, e);
				OnRefreshInput?.Invoke(sender, null);
			}
		}

		/// <summary>
		/// Unlike the index edits, reordering corners does not reload other layers' data; it only
		/// clears the display list and notifies input views.
		/// </summary>
		public void RotateCornersClick(object sender, EventArgs e)
		{
			if (m_model != null && m_model.Grid != null) {
				m_model.Grid.CheckCellCorners(true);
				ClearDisplayList();
				OnRefreshInput?.Invoke(sender, null);
			}
		}

		/// <summary>
		/// Export dispatcher. The menu item's Tag picks the filter and the default file name, and
		/// the chosen folder becomes the working folder. For cells and lines, the one-based
		/// SaveFileDialog.FilterIndex picks the writer: 3 KML, 4 shapefile, 5 MIF, anything else
		/// the extension-driven text writers. A success message appears only when the writer
		/// returns true, and any exception shows its message.
		/// </summary>
		public void ExportGridClick(object sender, EventArgs e)
		{
			int tag = Convert.ToInt16(((ToolStripMenuItem)sender).Tag);
			try {
				string exportType = "Grid";
				SaveFileDialog fileDialog = new SaveFileDialog();
				if (tag == 0) {
					fileDialog.Filter = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl";
					exportType = "Grid+";
				} else if (tag == 1) {
					fileDialog.Filter = "Delft3D RGF Grid (*.grd)|*.grd";
					exportType = "RgfGrid";
				} else {
					fileDialog.Filter =
						"P2D Files (*.p2d)|*.p2d|" +
						"Land Boundary (*.ldb)|*.ldb|" +
						"KML files (*.kml;*.kmz)|*.kml;*.kmz|" +
						"Shapefile (*.shp)|*.shp|" +
						"Mapinfo (*.mif)|*.mif|" +
						"Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|" +
						"Data Files (*.dat)|*.dat|" +
						"Text Files (*.txt)|*.txt|" +
						"Tecplot Files (*.plt;*.szplt)|*.plt;*.szplt|" +
						"All Files (*.*)|*.*";
					if (tag == 2 || tag == 3) {
						exportType = "ModelGrid";
					} else if (tag == 4) {
						exportType = "Model_Outline";
					}

				}
				fileDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
				fileDialog.FileName = exportType;
				if (fileDialog.ShowDialog(m_manager.Parent) != DialogResult.OK) {
					return;
				}

				FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(fileDialog.FileName));
				string objectName = "";
				bool returnstatus = false;
				switch (tag) {
					case 0:
						objectName = "Grid+ format is";
						returnstatus = ExportGridPlus(fileDialog.FileName);
						break;
					case 1:
						objectName = "RGF Grid format is";
						returnstatus = ExportRgfGrid(fileDialog.FileName);
						break;
					case 2:
						objectName = "Model grid cells are";
						if (fileDialog.FilterIndex == 3) {
							returnstatus = ExportKML(fileDialog.FileName);
						} else if (fileDialog.FilterIndex == 4) {
							returnstatus = ExportShapefile(fileDialog.FileName);
						} else if (fileDialog.FilterIndex == 5) {
							returnstatus = ExportGridCellsMIF(fileDialog.FileName);
						} else {
							returnstatus = ExportGridCells(fileDialog.FileName);
						}
						break;
					case 3:
						objectName = "Model grid lines are";
						if (fileDialog.FilterIndex == 3) {
							returnstatus = ExportGridLinesKML(fileDialog.FileName);
						} else if (fileDialog.FilterIndex == 4) {
							returnstatus = ExportGridLinesSHP(fileDialog.FileName);
						} else if (fileDialog.FilterIndex == 5) {
							returnstatus = ExportGridLinesMIF(fileDialog.FileName);
						} else {
							returnstatus = ExportGridLines(fileDialog.FileName);
						}
						break;
					case 4:
						objectName = "Model grid outline is";
						returnstatus = ExportGridOutlines(fileDialog.FileName);
						break;
				}

				if (returnstatus) {
					DialogService.Show($"{objectName} written to {fileDialog.FileName} successfully.");
				}
			} catch (Exception ex) {
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public void ExportElevationAreaVolume(object sender, EventArgs e)
		{
			try {
				SaveFileDialog fileDialog = new SaveFileDialog();
				fileDialog.Filter = "Data Files (*.dat)|*.dat|" + "All Files (*.*)|*.*";
				fileDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");

				if (fileDialog.ShowDialog(m_manager.Parent) == DialogResult.OK) {
					FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(fileDialog.FileName));
					ComputeElevationAreaVolume(fileDialog.FileName);
				}
			} catch (Exception ex) {
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds an elevation-area-volume table: distinct bed levels in ascending order, the area
		/// of all cells with BELV at or below each level, and volume by trapezoids between levels.
		/// Example: levels 1, 2, 4 with areas 10, 30, 50 give volumes 0, 20 and 100. It needs at
		/// least two levels and an OnPlotCurves subscriber.
		/// </summary>
		public void ViewElevationAreaVolume(object sender, EventArgs e)
		{
			var levels = m_model.Grid.Cells.Select(c => c.BELV).OrderBy(z => z).Distinct().ToArray();
			int count = levels.Length;
			if (count > 1 && OnPlotCurves != null) {
				double[] area = new double[count];
				double[] volume = new double[count];
				for (int i = 0; i < count; i++) {
					area[i] = m_model.Grid.Cells.Where(c => c.BELV <= levels[i]).Sum(c => c.Area);
					if (i == 0) {
						volume[i] = 0;
					} else {
						volume[i] = volume[i - 1] + 0.5 * (area[i] + area[i - 1]) * (levels[i] - levels[i - 1]);
					}
				}

				VolumeElevationEventArgs args = new VolumeElevationEventArgs(m_model, levels, volume, area);
				OnPlotCurves(sender, args);
			}
		}

		/// <summary>
		/// Writes the same table as ViewElevationAreaVolume as tab-separated rows, with area and
		/// volume scaled by 1.0E-6, so 2,500,000 m² is written as 2.500000. Write errors go to
		/// ShowReadWriteFileError.
		/// </summary>
		public void ComputeElevationAreaVolume(string fileName)
		{
			double cnv = 1.0E-6;    // convert from sqm and cum to sqkm and Mcum

			try {
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName)) {
					sw.WriteLine("Elevation (m)\tArea (km²)\tVolume (M m³)");   // (m), sqkm, Mcum

					var levels = m_model.Grid.Cells.Select(c => c.BELV).OrderBy(z => z).Distinct().ToArray();
					int count = levels.Length;
					double[] area = new double[count];
					double[] volume = new double[count];
					for (int i = 0; i < count; i++) {
						area[i] = m_model.Grid.Cells.Where(c => c.BELV <= levels[i]).Sum(c => c.Area);
						if (i == 0) {
							volume[i] = 0;
						} else {
							volume[i] = volume[i - 1] + 0.5 * (area[i] + area[i - 1]) * (levels[i] - levels[i - 1]);
						}

						sw.WriteLine("{0:F3}\t{1:F6}\t{2:F6}\t", levels[i], area[i] * cnv, volume[i] * cnv);
					}
				}
			} catch (Exception ex) {
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Shows Items[5] only while m_editable is set; the menu must already have been built.
		/// </summary>
		public void EditableChanged(object sender, EventArgs e)
		{
			m_menu.Items[5].Visible = m_editable;
		}
		#endregion

		#region export methods

		/// <summary>
		/// Cell-centre table sized [IC, JC, 4]. Each cell writes Xc, Yc, BELV and a flag of 1 at
		/// its zero-based (Col - 1, Row - 1); positions with no cell stay all zero, so slot 3 tells
		/// occupied from empty.
		/// </summary>
		public static void GetGridCells(Grid grid, out double[,,] XYC, out int M, out int N)
		{
			M = grid.IC;
			N = grid.JC;
			XYC = new double[M, N, 4];
			Array.Clear(XYC, 0, M * N * 4);
			int i, j;
			for (int c = 0; c < grid.Cells.Count; c++) {
				Cell cell = grid.Cells[c];
				i = cell.Col - 1;
				j = cell.Row - 1;
				XYC[i, j, 0] = cell.Xc;
				XYC[i, j, 1] = cell.Yc;
				XYC[i, j, 2] = cell.BELV;
				XYC[i, j, 3] = 1.0;
			}
		}

		/// <summary>
		/// Node table one larger than the cell table in each direction. Each cell adds corners
		/// Nodes[0..3] to nodes (i, j), (i, j+1), (i+1, j+1) and (i+1, j), the same order Update3D
		/// uses for m_map, with BELV as Z and a count in slot 3; the sums are then divided by the
		/// count. A node shared by four cells with BELV 1, 2, 3 and 4 gets Z 2.5. Nodes touched by
		/// no cell keep zeros and a count of 0, which callers test with slot 3 &gt; 0.
		/// </summary>
		public static void GetGridNodes(Grid grid, out double[,,] XYC, out int M, out int N)
		{
			M = grid.IC + 1;
			N = grid.JC + 1;
			XYC = new double[M, N, 4];
			Array.Clear(XYC, 0, M * N * 4);
			int i, j;
			for (int c = 0; c < grid.Cells.Count; c++) {
				Cell cell = grid.Cells[c];
				i = cell.Col - 1;
				j = cell.Row - 1;
				XYC[i, j, 0] += cell.Nodes[0].Item1;
				XYC[i, j, 1] += cell.Nodes[0].Item2;
				XYC[i, j, 2] += cell.BELV;
				XYC[i, j, 3] += 1.0;
				XYC[i, j + 1, 0] += cell.Nodes[1].Item1;
				XYC[i, j + 1, 1] += cell.Nodes[1].Item2;
				XYC[i, j + 1, 2] += cell.BELV;
				XYC[i, j + 1, 3] += 1.0;
				XYC[i + 1, j + 1, 0] += cell.Nodes[2].Item1;
				XYC[i + 1, j + 1, 1] += cell.Nodes[2].Item2;
				XYC[i + 1, j + 1, 2] += cell.BELV;
				XYC[i + 1, j + 1, 3] += 1.0;
				XYC[i + 1, j, 0] += cell.Nodes[3].Item1;
				XYC[i + 1, j, 1] += cell.Nodes[3].Item2;
				XYC[i + 1, j, 2] += cell.BELV;
				XYC[i + 1, j, 3] += 1.0;
			}
			for (j = 0; j < N; j++) {
				for (i = 0; i < M; i++) {
					if (XYC[i, j, 3] > 0) {
						XYC[i, j, 0] /= XYC[i, j, 3];
						XYC[i, j, 1] /= XYC[i, j, 3];
						XYC[i, j, 2] /= XYC[i, j, 3];
					}
				}
			}
		}

        /// <summary>
        /// Finds the smallest index window that still holds every node with a positive count,
        /// trimming empty edges in the order M2, N2, M1, N1 without moving any data. It requires at
        /// least one occupied node, since each loop stops only when it finds one.
        /// </summary>
        public static void CheckEmptyGridNodes(double[,,] XYC, int M, int N, out int M1, out int N1, out int M2, out int N2) {
            M1 = 0; M2 = M - 1; N1 = 0; N2 = N - 1;
            int i, j;
            bool doFlag = true;
            while (doFlag) {
                i = M2;
                for (j = N1; j <= N2; j++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    M2--;
                }
            }

            doFlag = true;
            while (doFlag) {
                j = N2;
                for (i = N1; i <= M2; i++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    N2--;
                }
            }

            doFlag = true;
            while (doFlag) {
                i = M1;
                for (j = N1; j <= N2; j++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    M1++;
                }
            }

            doFlag = true;
            while (doFlag) {
                j = N1;
                for (i = M1; i <= M2; i++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    N1++;
                }
            }

        }

        /// <summary>
        /// Trims empty edges of the node table in place. Trailing empty columns and rows just lower
        /// M or N; leading ones are removed by shifting every entry down one index before lowering
        /// the count, repeated until an occupied node sits on each edge. The array keeps its size,
        /// so entries at M or N and beyond are leftovers. Example: occupied nodes only at i = 2..5
        /// with M = 8 end with M = 4 and those nodes at i = 0..3. It has the same precondition as
        /// CheckEmptyGridNodes.
        /// </summary>
        public static void ReduceGridNodes(ref double[,,] XYC, ref int M, ref int N) {
            int i, j, k;
            bool doFlag = true;
            while (doFlag) {
                i = M - 1;
                for (j = 0; j < N; j++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    M--;
                }
            }

            doFlag = true;
            while (doFlag) {
                j = N - 1;
                for (i = 0; i < M; i++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    N--;
                }
            }

            doFlag = true;
            while (doFlag) {
                i = 0;
                for (j = 0; j < N; j++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    for (i = 0; i < M - 1; i++) {
                        for (j = 0; j < N; j++) {
                            for (k = 0; k < 4; k++) {
                                XYC[i, j, k] = XYC[i + 1, j, k];
                            }
                        }
                    }
                    M--;
                }
            }

            doFlag = true;
            while (doFlag) {
                j = 0;
                for (i = 0; i < M; i++) {
                    if (XYC[i, j, 3] > 0) {
                        doFlag = false;
                        break;
                    }
                }
                if (doFlag) {
                    for (j = 0; j < N - 1; j++) {
                        for (i = 0; i < M; i++) {
                            for (k = 0; k < 4; k++) {
                                XYC[i, j, k] = XYC[i, j + 1, k];
                            }
                        }
                    }
                    N--;
                }
            }
        }

		/// <summary>
		/// Averages a two-component cell field onto nodes using the same corner layout as
		/// GetGridNodes; input[0] and input[1] are indexed by cell position. Nodes touched by no
		/// cell get NaN in both components instead of zero, so they can be told apart from real
		/// zero values.
		/// </summary>
		public static void GetNodeVectors(Grid grid, float[][] input, out float[,,] output, out int M, out int N)
		{
			M = grid.IC + 1;
			N = grid.JC + 1;
			output = new float[M, N, 2];
			int[,] count = new int[M, N];
			Array.Clear(output, 0, M * N * 2);
			Array.Clear(count, 0, M * N);
			int i, j;
			for (int c = 0; c < grid.Cells.Count; c++) {
				Cell cell = grid.Cells[c];
				i = cell.Col - 1;
				j = cell.Row - 1;
				output[i, j, 0] += input[0][c];
				output[i, j, 1] += input[1][c];
				count[i, j]++;
				output[i, j + 1, 0] += input[0][c];
				output[i, j + 1, 1] += input[1][c];
				count[i, j + 1]++;
				output[i + 1, j + 1, 0] += input[0][c];
				output[i + 1, j + 1, 1] += input[1][c];
				count[i + 1, j + 1]++;
				output[i + 1, j, 0] += input[0][c];
				output[i + 1, j, 1] += input[1][c];
				count[i + 1, j]++;
			}
			for (j = 0; j < N; j++) {
				for (i = 0; i < M; i++) {
					if (count[i, j] > 0) {
						output[i, j, 0] /= count[i, j];
						output[i, j, 1] /= count[i, j];
					} else {
						output[i, j, 0] = float.NaN;
						output[i, j, 1] = float.NaN;
					}
				}
			}
		}

		/// <summary>
		/// Scalar form of GetNodeVectors: each node is the mean of the values of the cells that
		/// touch it, or NaN where none do. A boundary node touched by two cells with 3 and 5 gets
		/// 4.
		/// </summary>
		public static void GetNodeValues(Grid grid, float[] input, out float[,] output, out int M, out int N)
		{
			M = grid.IC + 1;
			N = grid.JC + 1;
			output = new float[M, N];
			int[,] count = new int[M, N];
			Array.Clear(output, 0, M * N);
			Array.Clear(count, 0, M * N);
			int i, j;
			for (int c = 0; c < grid.Cells.Count; c++) {
				Cell cell = grid.Cells[c];
				i = cell.Col - 1;
				j = cell.Row - 1;
				output[i, j] += input[c];
				count[i, j]++;
				output[i, j + 1] += input[c];
				count[i, j + 1]++;
				output[i + 1, j + 1] += input[c];
				count[i + 1, j + 1]++;
				output[i + 1, j] += input[c];
				count[i + 1, j]++;
			}

			for (j = 0; j < N; j++) {
				for (i = 0; i < M; i++) {
					if (count[i, j] > 0) {
						output[i, j] /= count[i, j];
					} else {
						output[i, j] = float.NaN;
					}
				}
			}
		}

		public bool ExportGridPlus(string fileName)
		{
			int i, j, ic, J, im, jm;
			double[,,] XYC;
			GetGridNodes(m_model.Grid, out XYC, out im, out jm);

			Grid grid = m_model.Grid;
			int LC = grid.LC;
			try {
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName)) {
					sw.WriteLine("* EVRALIX EFDC+Explorer");
					sw.WriteLine("* Time exported: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
					sw.WriteLine("* The 1st line:  Grid+ file format version");
					sw.WriteLine("* The 2nd line: # row, # col, coordinate system (0-Cartesian),");
					sw.WriteLine("*               UTM zone (default 0, > 0 for northern hemisphere, < 0 for southern hemisphere),");
					sw.WriteLine("*               3 parameters (scale and shift for X and Y, default 1, 0, 0),");
					sw.WriteLine("*               2 parameters (scale and shift, default 1 and 0) for vertical units conversion Z.");
					sw.WriteLine("* Other lines:  I, J (corner nodes), Cell Type, X, Y, Z LL Corner Coordinate");

					// version 1.1 adds scale and shift for x and y axes
					// version 1.2 adds scale and shift for z axis
					sw.WriteLine("Grid+Format=1.2");
					sw.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4:F} {5:F} {6:F} {7:F} {8:F}",
						im, jm, 0, m_model.UTMZ, 1.0, 0.0, 0.0, 1.0, 0.0);

					// Nodes are written with i in the outer loop, and only where slot 3 shows at
					// least one cell.
					for (i = 0; i < im; i++) {
						for (j = 0; j < jm; j++) {
							if (XYC[i, j, 3] > 0) {
								ic = m_model.Grid.CellMap[i, j];
								// The code is the Code of the cell at CellMap[i, j] when that
								// entry lies in 1..LC, otherwise the negated entry; an entry of 0
								// writes 0 and an entry of -3 writes 3.
								J = (ic > 0 && ic <= LC) ? grid.Cells[ic - 1].Code : -ic;
								sw.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,24:E15} {4,24:E15} {5,10:F3}",
									i + 1, j + 1, J, XYC[i, j, 0], XYC[i, j, 1], XYC[i, j, 2]);
							}
						}
					}
				}
            } catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
			return true;
		}

		/// <summary>
		/// Writes nodes as a .grd grid: dimensions, a line of zeros, then an X block and a Y block,
		/// each with one ETA record per j holding a value for every i. Unoccupied nodes are written
		/// as the 0 that GetGridNodes leaves in them.
		/// </summary>
		public bool ExportRgfGrid(string fileName)
		{
			int i, j, m, n;
			double[,,] XYC;
			GetGridNodes(m_model.Grid, out XYC, out m, out n);
			try {
				string file = System.IO.Path.ChangeExtension(fileName, ".grd");
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(file)) {
					sw.WriteLine("*");
					sw.WriteLine("* Grid exported from EFDC+ Explorer");
					sw.WriteLine("* File creation time: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
					sw.WriteLine("*");
					sw.WriteLine("Coordinate System = Cartesian");
					sw.WriteLine(" {0,7:D} {1,7:D}", m, n);
					sw.WriteLine(" {0,7:D} {1,7:D} {2,7:D}", 0, 0, 0);
					for (j = 0; j < n; j++) {
						sw.Write(" ETA={0,5:D}", j + 1);
						for (i = 0; i < m; i++) {
							sw.Write("   {0,23:E19}", XYC[i, j, 0]);
							// Writes five values per line, with continuation lines indented by ten
							// spaces. With m = 12 the lines hold 5, 5 and 2 values, and because 12
							// % 5 is 2 the last line is ended after the loop; with m = 10 the
							// tenth value ends the line and no padding or extra newline follows.
							if ((i + 1) % 5 == 0) {
								sw.WriteLine();
								if (i < m - 1) {
									sw.Write("{0,10}", " ");
								}
							}
						}
						if (m % 5 > 0) {
							sw.WriteLine();
						}
					}

					for (j = 0; j < n; j++) {
						sw.Write(" ETA={0,5:D}", j + 1);
						for (i = 0; i < m; i++) {
							sw.Write("   {0,23:E19}", XYC[i, j, 1]);
							if ((i + 1) % 5 == 0) {
								sw.WriteLine();
								if (i < m - 1) {
									sw.Write("{0,10}", " ");
								}
							}
						}
						if (m % 5 > 0) {
							sw.WriteLine();
						}
					}
				}
            } catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return true;
		}

		/// <summary>
		/// Writes every cell as a closed ring in the format set by the extension: .ldb,
		/// .xyz/.dat/.txt, .plt (handed to ExportTecplot), and .p2d for anything else, with the
		/// extension forced to .p2d. Coordinates get five decimals when ISWGS84 is 1 and three
		/// otherwise.
		/// </summary>
		public bool ExportGridCells(string fileName)
		{
			string strFmt;
			LayerType dataType;
			string ext = System.IO.Path.GetExtension(fileName).ToLower();
			switch (ext) {
				case ".ldb":
					dataType = LayerType.LdbLayer;
					break;
				case ".xyz":
				case ".dat":
				case ".txt":
					dataType = LayerType.XYZLayer;
					break;
				case ".plt":
					return ExportTecplot(fileName);
				default:
					ext = ".p2d";
					dataType = LayerType.P2dLayer;
					break;
			}
			try {
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ext))) {
					switch (dataType) {
						case LayerType.LdbLayer:
							strFmt = m_model.Grid.ISWGS84 == 1 ? "{0:F5}\t{1:F5}" : "{0:F3}\t{1:F3}";
							sw.WriteLine("* Grid Cells exported on {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
							for (int c = 0; c < m_model.Grid.Cells.Count; c++) {
								Cell cell = m_model.Grid.Cells[c];

								// Each ring is named from ID, Col and Row and followed by the
								// point and column counts, then five points, where i % 4 repeats
								// Nodes[0] to close the ring.
								sw.WriteLine("L{0:D3}_I{1:D3}_J{2:D3}", cell.ID, cell.Col, cell.Row);
								sw.WriteLine("{0}\t{1}", 5, 2);

								for (int i = 0; i < 5; i++) {
									int j = i % 4;
									sw.WriteLine(strFmt, cell.Nodes[j].Item1, cell.Nodes[j].Item2);
								}
							}
							break;
						case LayerType.XYZLayer:
							strFmt = m_model.Grid.ISWGS84 == 1 ? "{0:F5}\t{1:F5}\t{2:F3}\t{3}" : "{0:F3}\t{1:F3}\t{2:F3}\t{3}";
							for (int c = 0; c < m_model.Grid.Cells.Count; c++) {
								Cell cell = m_model.Grid.Cells[c];
								// XYZ rows carry the cell's BELV and the corner number 1–4, and
								// corner 1 is written again to close the ring.
								for (int i = 0; i < 4; i++) {
									sw.WriteLine(strFmt, cell.Nodes[i].Item1, cell.Nodes[i].Item2, cell.BELV, i + 1);
								}

								sw.WriteLine(strFmt, cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.BELV, 1);
							}
							break;
						default:
							strFmt = m_model.Grid.ISWGS84 == 1 ? "{0:F5}\t{1:F5}\t{2}" : "{0:F3}\t{1:F3}\t{2}";
							for (int c = 0; c < m_model.Grid.Cells.Count; c++) {
								Cell cell = m_model.Grid.Cells[c];
								// P2D blocks hold the name, five numbered points closing the ring,
								// and a * separator line.
								sw.WriteLine("L{0:D3}_I{1:D3}_J{2:D3}", cell.ID, cell.Col, cell.Row);
								for (int i = 0; i < 5; i++) {
									int j = i % 4;
									sw.WriteLine(strFmt, cell.Nodes[j].Item1, cell.Nodes[j].Item2, i + 1);
								}
								sw.WriteLine("*");
							}
							break;
					}
				}
            } catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
			return true;
		}

		/// <summary>
		/// Writes cells as a MIF/MID pair. The .mif holds the header, the coordinate system from
		/// Projection.MiCoordSys for UTMZ, and one four-corner region per cell; the .mid holds one
		/// attribute row per cell in the same order, matching the eight declared columns.
		/// </summary>
		public bool ExportGridCellsMIF(string fileName)
		{
			int i, c;

			Projection proj = new Projection();
			proj.Zone = m_model.UTMZ;
			try {
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mid"))) {
					using (System.IO.StreamWriter ss = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mif"))) {
						ss.WriteLine("Version 300");
						ss.WriteLine("Charset \"WindowsLatin1\"");
						ss.WriteLine("Delimiter \",\"");
						ss.WriteLine(proj.MiCoordSys());
						ss.WriteLine("Columns 8");
						ss.WriteLine("  I Integer");
						ss.WriteLine("  J Integer");
						ss.WriteLine("  L Integer");
						ss.WriteLine("  X Float");
						ss.WriteLine("  Y Float");
						ss.WriteLine("  Z Float");
						ss.WriteLine("  DX Float");
						ss.WriteLine("  DY Float");
						ss.WriteLine("Data\r\n");


						for (c = 0; c < m_model.Grid.Cells.Count; c++) {
							Cell cell = m_model.Grid.Cells[c];
							ss.WriteLine("Region  1\r\n  {0}", 4);
							for (i = 0; i < 4; i++) {
								ss.WriteLine("{0:F3} {1:F3}", cell.Nodes[i].Item1, cell.Nodes[i].Item2);
							}
							ss.WriteLine("    Pen (1,2,43775)\r\n    Brush (1,0,16777215)");
							sw.WriteLine("{0},{1},{2},{3:F3},{4:F3},{5:F3},{6:F3},{7:F3}",
								cell.Col, cell.Row, cell.ID, cell.Xc, cell.Yc, cell.BELV, cell.DX, cell.DY);
						}
					}
				}
            } catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
			return true;
		}

		/// <summary>
		/// Writes grid lines from the node table: first one line per i with j increasing, named
		/// I&lt;n&gt;, then one per j, named J&lt;n&gt;. An unoccupied node ends the current
		/// segment, and a segment is written only when it has at least two points, through the
		/// writer chosen by extension; .plt goes to ExportTecplotGridLines and unknown extensions
		/// become .p2d.
		/// </summary>
		public bool ExportGridLines(string fileName)
		{
			int i, j, m, n;
			double[,,] XYC;
			GetGridNodes(m_model.Grid, out XYC, out m, out n);

			Func<System.IO.StreamWriter, Polyline3D, string, bool> ExportFunc = Polyline3D.ExportP2D;
			string ext = System.IO.Path.GetExtension(fileName).ToLower();
			switch (ext) {
				case ".ldb":
					ExportFunc = Polyline3D.ExportLdb;
					break;
				case ".xyz":
				case ".dat":
				case ".txt":
					ExportFunc = Polyline3D.ExportXYZ;
					break;
				case ".plt":
					return ExportTecplotGridLines(fileName);
				default:
					ext = ".p2d";
					ExportFunc = Polyline3D.ExportP2D;
					break;
			}

			Polyline3D line = new Polyline3D();
			bool gridExists = false;
			try {

				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ext))) {
					for (i = 0; i < m; i++) {
						gridExists = false;
						for (j = 0; j < n; j++) {
							if (XYC[i, j, 3] > 0) {
								line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1]));
								gridExists = true;
							} else {
								if (line.PointCount > 1) {
									ExportFunc(sw, line, string.Format("I{0}", i + 1));
									line.Clear();
								}
								gridExists = false;
							}
						}
						if (line.PointCount > 1) {
							ExportFunc(sw, line, string.Format("I{0}", i + 1));
							line.Clear();
						}
					}

					for (j = 0; j < n; j++) {
						gridExists = false;
						for (i = 0; i < m; i++) {
							if (XYC[i, j, 3] > 0) {
								line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1]));
								gridExists = true;
							} else {
								if (line.PointCount > 1) {
									ExportFunc(sw, line, string.Format("J{0}", j + 1));
									line.Clear();
								}
								gridExists = false;
							}
						}
						if (line.PointCount > 1) {
							ExportFunc(sw, line, string.Format("J{0}", j + 1));
							line.Clear();
						}
					}
				}
            } catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return true;
		}

		/// <summary>
		/// KML form of ExportGridLines. UTMZ must be a nonzero value from -60 to 60; the input
		/// system comes from UTMZ and ISWGS84, and each segment is passed with the transform to
		/// WGS84 to CreatePolyline under one shared GridLine style.
		/// </summary>
		public bool ExportGridLinesKML(string fileName)
		{
			if (m_model.UTMZ < -60 || m_model.UTMZ > 60 || m_model.UTMZ == 0) {
				DialogService.Show("Invalid UTM Zone setting!");
				return false;
			}
			int i, j, m, n;
			double[,,] XYC;
			CoordinateSystem inputCS = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			var wgs84 = GeographicCoordinateSystem.WGS84;
			CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
			var ctOut = ctfac.CreateFromCoordinateSystems(inputCS, wgs84);
			GetGridNodes(m_model.Grid, out XYC, out m, out n);
			string styleId = "GridLine";

			XmlDocument doc = new XmlDocument();
			var mainPlacemark = KeyHoleWriter.CreateDocument(doc, this.Name);
			var style = KeyHoleWriter.CreateElement(doc, mainPlacemark, "Style");
			style.SetAttribute("id", styleId);
			KeyHoleWriter.CreateLineStyle(doc, style, GridLine.Color, 1f);

			Polyline3D line = new Polyline3D();
			bool gridExists = false;

			for (i = 0; i < m; i++) {
				gridExists = false;
				for (j = 0; j < n; j++) {
					if (XYC[i, j, 3] > 0) {
						line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1]));
						gridExists = true;
					} else {
						if (line.PointCount > 1) {
							KeyHoleWriter.CreatePolyline(doc, mainPlacemark, line, ctOut, string.Format("I{0}", i + 1), styleId);
							line.Clear();
						}
						gridExists = false;
					}
				}
				if (line.PointCount > 1) {
					KeyHoleWriter.CreatePolyline(doc, mainPlacemark, line, ctOut, string.Format("I{0}", i + 1), styleId);
					line.Clear();
				}
			}

			for (j = 0; j < n; j++) {
				gridExists = false;
				for (i = 0; i < m; i++) {
					if (XYC[i, j, 3] > 0) {
						line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1]));
						gridExists = true;
					} else {
						if (line.PointCount > 1) {
							KeyHoleWriter.CreatePolyline(doc, mainPlacemark, line, ctOut, string.Format("J{0}", j + 1), styleId);
							line.Clear();
						}
						gridExists = false;
					}
				}
				if (line.PointCount > 1) {
					KeyHoleWriter.CreatePolyline(doc, mainPlacemark, line, ctOut, string.Format("J{0}", j + 1), styleId);
					line.Clear();
				}
			}

			return KeyHoleWriter.WriteToFile(doc, fileName);
		}

		/// <summary>
		/// Shapefile form of ExportGridLines. Segments split at unoccupied nodes become LineString
		/// features with a running ID, the header is taken from the first feature, and the
		/// coordinate system's WKT goes into a .prj beside the file. With no segment at all,
		/// features[0] throws and the handler returns false.
		/// </summary>
		public bool ExportGridLinesSHP(string fileName)
		{
			int i, j, m, n;
			int partNo = 0;
			int recNo = 0;
			double[,,] XYC;
			CoordinateSystem inputCS = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			GetGridNodes(m_model.Grid, out XYC, out m, out n);
			ICoordinateTransformation ctfac = null;
			GeometryFactory factory = new GeometryFactory();
			var features = new List<IFeature>();

			try {
				if (inputCS != null && inputCS != _coordSys) {
					CoordinateTransformationFactory _ctfac = new CoordinateTransformationFactory();
					ctfac = _ctfac.CreateFromCoordinateSystems(_coordSys, inputCS);
				}
				for (i = 0; i < m; i++) {
					var coordinates = new List<CoordinateZ>();
					for (j = 0; j < n; j++) {
						if (XYC[i, j, 3] > 0) {
							var coord = new CoordinateZ(XYC[i, j, 0], XYC[i, j, 1]);
							coordinates.Add(coord);
						} else {
							AddFeatures(ref features, coordinates, factory);
							coordinates.Clear();
						}
					}
					AddFeatures(ref features, coordinates, factory);
				}

				for (j = 0; j < n; j++) {
					var coordinates = new List<CoordinateZ>();
					for (i = 0; i < m; i++) {
						if (XYC[i, j, 3] > 0) {
							var coord = new CoordinateZ(XYC[i, j, 0], XYC[i, j, 1], 0);
							coordinates.Add(coord);
						} else {
							AddFeatures(ref features, coordinates, factory);
							coordinates.Clear();
						}
					}
					AddFeatures(ref features, coordinates, factory);
				}
				var shapefileDataWriter = new NetTopologySuite.IO.ShapefileDataWriter(fileName, factory) {
					Header = NetTopologySuite.IO.ShapefileDataWriter.GetHeader(features[0], features.Count)
				};
				shapefileDataWriter.Write(features);
				System.IO.File.WriteAllText(System.IO.Path.ChangeExtension(fileName, ".prj"), inputCS.WKT);
				return true;
			} catch (Exception ex) {
				ErrorHelpers.Instance.GenericErrorHandler(ex);
				return false;
			}
		}

		/// <summary>
		/// Adds a LineString only for two or more coordinates, with ID set to the feature's
		/// one-based position. ToArray copies the list, so callers may clear it right afterwards.
		/// </summary>
		private void AddFeatures(ref List<IFeature> features, List<CoordinateZ> coordinates, GeometryFactory geometryFactory)
		{
			if (coordinates.Count > 1) {
				var line = geometryFactory.CreateLineString(coordinates.ToArray());
				var content = new AttributesTable { { "ID", features.Count + 1 } };
				var feature = new Feature(line, content);
				features.Add(feature);
			}
		}

		public bool ExportGridLinesMIF(string fileName)
		{
			int i, j, m, n;
			double[,,] XYC;
			CoordinateSystem inputCS = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			string mapInfoCS = Cartography.GetMapinfoCoordSys(inputCS);
			GetGridNodes(m_model.Grid, out XYC, out m, out n);

			Polyline3D line = new Polyline3D();
			bool gridExists = false;

			try {
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mid"))) {
					using (System.IO.StreamWriter ss = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mif"))) {
						ss.WriteLine("Version 300");
						ss.WriteLine("Charset \"WindowsLatin1\"");
						ss.WriteLine("Delimiter \",\"");
						ss.WriteLine(mapInfoCS);
						ss.WriteLine("Columns 2");
						ss.WriteLine("  M Integer");
						ss.WriteLine("  N Integer");
						ss.WriteLine("Data\r\n");


						for (i = 0; i < m; i++) {
							gridExists = false;
							for (j = 0; j < n; j++) {
								if (XYC[i, j, 3] > 0) {
									line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1]));
									gridExists = true;
								} else {
									if (line.PointCount > 1) {
										Polyline3D.ExportMif(ss, line, string.Format("L{0},{1}", i + 1, 0));
										sw.WriteLine("{0},{1}", i + 1, 0);
										line.Clear();
									}
									gridExists = false;
								}
							}
							if (line.PointCount > 1) {
								Polyline3D.ExportMif(ss, line, string.Format("L{0},{1}", i + 1, 0));
								sw.WriteLine("{0},{1}", i + 1, 0);
								line.Clear();
							}
						}

						for (j = 0; j < n; j++) {
							gridExists = false;
							for (i = 0; i < m; i++) {
								if (XYC[i, j, 3] > 0) {
									line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1]));
									gridExists = true;
								} else {
									if (line.PointCount > 1) {
										Polyline3D.ExportMif(ss, line, string.Format("L{0},{1}", 0, j + 1));
										sw.WriteLine("{0},{1}", 0, j + 1);
										line.Clear();
									}
									gridExists = false;
								}
							}
							if (line.PointCount > 1) {
								Polyline3D.ExportMif(ss, line, string.Format("L{0},{1}", 0, j + 1));
								sw.WriteLine("{0},{1}", 0, j + 1);
								line.Clear();
							}
						}
					}
				}
            } catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return true;
		}

		/// <summary>
		/// Writes each outline as a KML polygon placemark. Points are transformed to WGS84 and
		/// joined as "x,y,0 " tuples, and the shared style takes GridLine's colour for lines with a
		/// transparent polygon colour. UTMZ must be a nonzero value from -60 to 60.
		/// </summary>
		public bool ExportGridOutlineKML(string fileName, List<Polyline3D> lines)
		{
			if (m_model.UTMZ < -60 || m_model.UTMZ > 60 || m_model.UTMZ == 0) {
				DialogService.Show("Invalid UTM Zone setting!");
				return false;
			}
			double x, y;
			string str;
			CoordinateSystem inputCS = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			var wgs84 = GeographicCoordinateSystem.WGS84;
			CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
			var ctOut = ctfac.CreateFromCoordinateSystems(inputCS, wgs84);
			string styleId = "GridOutline";

			XmlDocument doc = new XmlDocument();
			var mainPlacemark = KeyHoleWriter.CreateDocument(doc, this.Name);
			var style = KeyHoleWriter.CreateElement(doc, mainPlacemark, "Style");
			style.SetAttribute("id", styleId);
			KeyHoleWriter.CreateLineStyle(doc, style, GridLine.Color, 1f);
			KeyHoleWriter.CreatePolyStyle(doc, style, Color.Transparent, false, true);

			for (int i = 0; i < lines.Count; i++) {
				var child = KeyHoleWriter.CreateElement(doc, mainPlacemark, "Placemark");
				KeyHoleWriter.CreateElement(doc, child, "visisbility", "1");
				KeyHoleWriter.CreateElement(doc, child, "styleUrl", "#" + styleId);

				str = "";
				for (int j = 0; j < lines[i].Points.Count; j++) {
					var pt = lines[i].Points[j];
					x = pt.X;
					y = pt.Y;
					(x, y) = Cartography.Transform(ctOut, pt.X, pt.Y);
					str += String.Format("{0:f12},{1:f13},{2} ", x, y, 0);
				}

				KeyHoleWriter.CreatePolygon(doc, child, str);
			}

			return KeyHoleWriter.WriteToFile(doc, fileName);
		}

		/// <summary>
		/// Writes each entry of the Outlines field that has more than one point as a LineString
		/// feature with Z, plus a .prj. ExportGridOutlines sets Outlines just before calling, so it
		/// matches the lines argument; with no usable outline, features[0] throws and the method
		/// returns false.
		/// </summary>
		public bool ExportGridOutlineSHP(string fileName, List<Polyline3D> lines)
		{
			CoordinateSystem inputCS = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			ICoordinateTransformation ctfac = null;

			GeometryFactory factory = new GeometryFactory();
			var features = new List<IFeature>();

			try {
				if (inputCS != null && inputCS != _coordSys) {
					CoordinateTransformationFactory _ctfac = new CoordinateTransformationFactory();
					ctfac = _ctfac.CreateFromCoordinateSystems(_coordSys, inputCS);
				}
				for (int m = 0; m < Outlines.Count; m++) {
					var oline = Outlines[m];
					if (oline.PointCount > 1) {
						var coordinates = new List<CoordinateZ>();
						for (int j = 0; j < oline.PointCount; j++) {
							var coord = new CoordinateZ(oline.Points[j].X, oline.Points[j].Y, oline.Points[j].Z);
							coordinates.Add(coord);
						}

						AddFeatures(ref features, coordinates, factory);
					}
				}
				var shapefileDataWriter = new NetTopologySuite.IO.ShapefileDataWriter(fileName, factory) {
					Header = NetTopologySuite.IO.ShapefileDataWriter.GetHeader(features[0], features.Count)
				};
				shapefileDataWriter.Write(features);
				System.IO.File.WriteAllText(System.IO.Path.ChangeExtension(fileName, ".prj"), inputCS.WKT);
				return true;
			} catch (Exception ex) {
				ErrorHelpers.Instance.GenericErrorHandler(ex);
				return false;
			}
		}

		/// <summary>
		/// Recomputes Outlines, which also refreshes the cache Draw uses, and writes it in the
		/// format set by the extension: KML, shapefile, MIF/MID, LDB, XYZ text, .plt, or P2D with
		/// the extension forced for anything else. The LDB, XYZ and P2D outputs include a
		/// *Projection line holding the WKT.
		/// </summary>
		public bool ExportGridOutlines(string fileName)
		{
			CoordinateSystem inputCS = Cartography.GetCoordSys(m_model.UTMZ, m_model.Grid.ISWGS84 == 1);
			Outlines = m_model.Grid.Outline(null);
			string ext = System.IO.Path.GetExtension(fileName).ToLower();
			if (ext == ".kml" || ext == ".kmz") {
				ExportGridOutlineKML(fileName, Outlines);
			} else if (ext == ".shp") {
				ExportGridOutlineSHP(fileName, Outlines);
			} else if (ext == ".mif") {
				string mapInfoCS = Cartography.GetMapinfoCoordSys(inputCS);
				try {
					using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mid"))) {
						using (System.IO.StreamWriter ss = new System.IO.StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mif"))) {
							ss.WriteLine("Version 300");
							ss.WriteLine("Charset \"WindowsLatin1\"");
							ss.WriteLine("Delimiter \",\"");
							ss.WriteLine(mapInfoCS);
							ss.WriteLine("Columns 1");
							ss.WriteLine("  ID Integer");
							ss.WriteLine("Data\r\n");

							for (int c = 0; c < Outlines.Count; c++) {
								var oline = Outlines[c];
								if (oline.PointCount > 1) {
									Polyline3D.ExportMif(ss, oline, string.Format("L{0:D3}", c + 1));
									sw.WriteLine("{0}", c + 1);
								}
							}
						}
					}
                } catch (Exception ex) {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
			} else if (ext == ".ldb") {
				try {
					using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName)) {
						sw.WriteLine("* Grid Oulines exported on {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
						sw.WriteLine("*Projection={0}", inputCS.WKT);
						for (int c = 0; c < Outlines.Count; c++) {
							Polyline3D.ExportLdb(sw, Outlines[c], string.Format("L{0:D3}", c + 1));
						}
					}
                } catch (Exception ex) {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
			} else if (ext == ".xyz" || ext == ".dat" || ext == ".txt") {
				try {
					using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName)) {
						sw.WriteLine("*Projection={0}", inputCS.WKT);
						for (int c = 0; c < Outlines.Count; c++) {
							Polyline3D.ExportXYZ(sw, Outlines[c], string.Format("L{0:D3}", c + 1));
						}
					}
                } catch (Exception ex) {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
			} else if (ext == ".plt") {
				try {
					ExportTecplotGridOutLines(fileName);
                } catch (Exception ex) {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
            } else {
				fileName = System.IO.Path.ChangeExtension(fileName, ".p2d");
				try {
					using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName)) {
						sw.WriteLine("*Projection={0}", inputCS.WKT);
						for (int c = 0; c < Outlines.Count; c++) {
							Polyline3D.ExportP2D(sw, Outlines[c], string.Format("L{0:D3}", c + 1));
						}
					}
                } catch (Exception ex) {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                }
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Writes settings as key=value lines after the base layer's keys; ViewType and LabelAlign
		/// are stored as integers.
		/// </summary>
		public override void WriteIniFile(System.IO.StreamWriter fo, string Section)
		{
			base.WriteIniFile(fo, Section);
            fo.WriteLine("ShowGrid={0}", ShowGrid);
            fo.WriteLine("ShowOutline={0}", ShowOutline);
            fo.WriteLine("ShowEast={0}", ShowEast);
            fo.WriteLine("ShowSouth={0}", ShowSouth);
            fo.WriteLine("UseCorners={0}", UseCorners);

            IniWriter.WritePen(fo, "GridLine", GridLine);
            IniWriter.WritePen(fo, "GridOutline", GridOutline);
            IniWriter.WritePen(fo, "EastLine", EastLine);
            IniWriter.WritePen(fo, "SouthLine", SouthLine);

			for (int i = 0; i < Lables.Count; i++) {
				IniWriter.WriteFont(fo, string.Format("Lable_{0}", i + 1), Lables[i].Font);
			}
			for (int i = 0; i < UserLables.Count; i++) {
				IniWriter.WriteFont(fo, string.Format("UserLable_{0}", i + 1), UserLables[i].Font);
			}
			IniWriter.WriteFont(fo, "LabelFont", LabelFont);
			IniWriter.WriteColor(fo, "LableBgColor", LableBgColor);
            IniWriter.WriteColor(fo, "LabelColor", LabelColor);
            fo.WriteLine("LabelAlign={0}", (int)LabelAlign);
            fo.WriteLine("LabelIJ={0}", LabelIJ);
            fo.WriteLine("LabelSkipI={0}", LabelSkipI);
            fo.WriteLine("LabelSkipJ={0}", LabelSkipJ);

            fo.WriteLine("IsView3D={0}", m_isView3D);
            fo.WriteLine("ViewType={0}", (int)ViewType);        // GridView
        }

		/// <summary>
		/// IniFile form of the same keys; here the base layer writes after this layer instead of
		/// before.
		/// </summary>
		public override void WriteIniFile(IniFile fi, string Section)
		{
			fi.WriteBoolean(Section, "ShowGrid", ShowGrid);
			fi.WriteBoolean(Section, "ShowOutline", ShowOutline);
			fi.WriteBoolean(Section, "ShowEast", ShowEast);
			fi.WriteBoolean(Section, "ShowSouth", ShowSouth);
			fi.WriteBoolean(Section, "UseCorners", UseCorners);

			fi.WritePen(Section, "GridLine", GridLine);
			fi.WritePen(Section, "GridOutline", GridOutline);
			fi.WritePen(Section, "EastLine", EastLine);
			fi.WritePen(Section, "SouthLine", SouthLine);

			for (int i = 0; i < Lables.Count; i++) {
				fi.WriteFont(Section, string.Format("Lable_{0}", i + 1), Lables[i].Font);
			}
			for (int i = 0; i < UserLables.Count; i++) {
				fi.WriteFont(Section, string.Format("UserLable_{0}", i + 1), UserLables[i].Font);
			}
			fi.WriteFont(Section, "LabelFont", LabelFont);
			fi.WriteColor(Section, "LableBgColor", LableBgColor);
			fi.WriteColor(Section, "LabelColor", LabelColor);
			fi.WriteInteger(Section, "LabelAlign", (int)LabelAlign);
			fi.WriteBoolean(Section, "LabelIJ", LabelIJ);
			fi.WriteInteger(Section, "LabelSkipI", LabelSkipI);
			fi.WriteInteger(Section, "LabelSkipJ", LabelSkipJ);

			fi.WriteBoolean(Section, "IsView3D", m_isView3D);
			fi.WriteInteger(Section, "ViewType", (int)ViewType);

			base.WriteIniFile(fi, Section);
		}

		/// <summary>
		/// Reads the keys written above. Missing display flags default to false, and label fonts
		/// are read only for labels already in the lists. After the base settings are read, the
		/// layer redraws and rebuilds its menu, since IsView3D decides which entries the menu has.
		/// </summary>
		public override void ReadIniFile(IniFile fi, string Section)
		{
			ShowGrid = fi.ReadBoolean(Section, "ShowGrid", false);
			ShowOutline = fi.ReadBoolean(Section, "ShowOutline", false);
			ShowEast = fi.ReadBoolean(Section, "ShowEast", false);
			ShowSouth = fi.ReadBoolean(Section, "ShowSouth", false);
			UseCorners = fi.ReadBoolean(Section, "UseCorners", false);

			GridLine = fi.ReadPen(Section, "GridLine", null);
			GridOutline = fi.ReadPen(Section, "GridOutline", null);
			EastLine = fi.ReadPen(Section, "EastLine", null);
			SouthLine = fi.ReadPen(Section, "SouthLine", null);

			for (int i = 0; i < Lables.Count; i++) {
				Lables[i].Font = fi.ReadFont(Section, string.Format("Lable_{0}", i + 1));
			}
			for (int i = 0; i < UserLables.Count; i++) {
				UserLables[i].Font = fi.ReadFont(Section, string.Format("UserLable_{0}", i + 1));
			}
			LabelFont = fi.ReadFont(Section, "LabelFont");
			LableBgColor = fi.ReadColor(Section, "LableBgColor", "ff000000");
			LabelColor = fi.ReadColor(Section, "LabelColor", "ff000000");
			LabelAlign = (ContentAlignment)fi.ReadInteger(Section, "LabelAlign", 0);
			LabelIJ = fi.ReadBoolean(Section, "LabelIJ", true);
			LabelSkipI = fi.ReadInteger(Section, "LabelSkipI", 1);
			LabelSkipJ = fi.ReadInteger(Section, "LabelSkipJ", 1);

			m_isView3D = fi.ReadBoolean(Section, "IsView3D", false);
			ViewType = (GridView)fi.ReadInteger(Section, "ViewType", 0);

			base.ReadIniFile(fi, Section);
			ReDraw();
			InitContexMenu();
		}

		#region Tecplot type output
		/// <summary>
		/// Writes one zone per entry of Times under a shared header. The zone title shows the flow
		/// from BoundaryLayer.GetBC_Flow at that time when bcGroup is false and only the time
		/// otherwise; the zone body comes from ExportTecplotData3D in a View3D and from
		/// ExportGridCell_TPL otherwise.
		/// </summary>
		public bool ExportTecplot(string m_filename, bool bcGroup, BoundaryGroup group, int hskip, int[] Times, int nNodes, int nElems)
		{
			double val;
			string title;

			bool biflag = false;
			double[][] dpth;
			string outFmt = m_model.Grid.ISWGS84 == 1 ? "F5" : "F2";

			using (System.IO.StreamWriter fo = new System.IO.StreamWriter(m_filename)) {
				fo.WriteLine("TITLE = \"{0}\"", Parameter.Desc);
				fo.WriteLine("VARIABLES = \"X\", \"Y\", \"Z\", \"{0}\"", Parameter.Name);

				for (int i = 0; i < Times.Length; i++) {
					if (!bcGroup) {
						val = BoundaryLayer.GetBC_Flow(m_model, group, Times[i], out dpth, 0, -999d);
						title = "\"" + "Flow " + val.ToString(outFmt) + " @ " + Times[i].ToString("f2") + " Days" + "\"";
					} else {
						title = "\"Time " + Times[i].ToString("f2") + " Days\"";
					}
					if (this.Viewer is View3D) {
						ExportTecplotData3D(fo, title, hskip, biflag);
					} else {
						ExportGridCell_TPL(fo, title, hskip, biflag, nNodes, nElems);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Writes the current 3D vertices converted back to model coordinates. Elements are read as
		/// index pairs from m_indices and written one-based. The zone header and
		/// connectivity are written only when hskip is 1, so later slices add only points.
		/// </summary>
		public void ExportTecplotData3D(System.IO.StreamWriter fo, string zoneTitle, int hskip, bool init)
		{
			Grid grid = m_model.Grid;
			int count = grid.Cells.Count;
			bool biflag = false;
			// abbrv uses Abbr when Name is longer than 10 characters and Abbr is set, then cuts
			// the result to 10 characters; a 19-character name with no Abbr keeps its first 10.
			string abbrv = m_par.Name.Length > 10 &&
				!string.IsNullOrEmpty(m_par.Abbr) ? m_par.Abbr : m_par.Name;
			abbrv = abbrv.Length > 10 ? abbrv.Substring(0, 10) : abbrv;
			var map = grid.VertexMap;

			List<Vector3> vert = new List<Vector3>();
			// === element
			int n1 = 2;
			int totalVCount = m_vertices.Length;
			// n1 is fixed at 2, so elements are line segments and E is half the length of
			// m_indices, matching the index pairs Update3D stores.
			int totalECount = m_indices.Length / n1;

			// for the 1st time slice only
			if (hskip == 1) {
				// With n1 at 2, the ternary always yields FELINESEG.
				var elem_type = n1 == 4 ? "FEQUADRILATERAL" : n1 == 2 ? "FELINESEG" : "FEPOLYGON";
				string zt = $"ZONE T={zoneTitle}, N={totalVCount}, E={totalECount}, DATAPACKING=POINT, ZONETYPE={elem_type}";
				fo.WriteLine(zt);
			}

			for (int v = 0; v < m_vertices.Length; v++) {
				var cc = m_vertices[v];
				// Backward with _fromViewer reverses the Forward projection used when the vertices
				// were built.
				var coord = m_viewer.Backward(cc.X, cc.Y, cc.Z, _fromViewer);

				WriteLine_Tec(fo, coord, biflag, 0.0f);
			}

			// for the 1st time slice only
			if (hskip == 1) {
				for (int e = 0; e < m_indices.Length;) {
					string vert_i = string.Join(" ", m_indices.Skip(e).Take(n1).Select(idx => idx + 1));
					fo.WriteLine(vert_i);
					e += n1;
				}
			}
		}


		/// <summary>
		/// Writes four nodes for every hskip-th cell, each with the corner's Zn and the cell's ID,
		/// Col and Row, under a quadrilateral zone header whose N and E come from the caller.
		/// Connectivity is left to WriteElementConnectivity with the same hskip.
		/// </summary>
		private void ExportGridCell_TPL(StreamWriter fo, string zoneTitle, Int32 hskip, bool init, int nNodes, int nElems)
		{
			var strFmt = m_model.Grid.ISWGS84 == 1 ? "{0:F5}\t{1:F5}\t{2:F3}" : "{0:F3}\t{1:F3}\t{2:F3}";
			int k = 0;
			int n = 4;
			List<int> indi = new List<int>();

            string elem_type = "FEQUADRILATERAL";
            string zt = $"ZONE T={zoneTitle}, N={nNodes}, E={nElems}, DATAPACKING=POINT, ZONETYPE={elem_type}";
            fo.WriteLine(zt);

            for (int i = 0; i < m_model.Grid.Cells.Count; i += hskip) {
                Cell cell = m_model.Grid.Cells[i];
                if (cell != null) {
                    for (int m = 0; m < 4; m++) {
                        int j = m % 4;
                        string str = string.Format(strFmt, cell.Nodes[j].Item1, cell.Nodes[j].Item2, cell.Zn[j]);
                        str += string.Format(" {0:D3} {1:D3} {2:D3}", cell.ID, cell.Col, cell.Row);
                        fo.WriteLine(str);
                        indi.Add(k++);
                    }
                }
            }

			WriteElementConnectivity(fo, hskip);
        }
		#endregion

		#region 2D data Output Help
		/// <summary>
		/// Writes the points of one polyline, then the one-based pairs that join consecutive
		/// points: three points give "1 2" and "2 3".
		/// </summary>
		private void WriteCellLines(StreamWriter fo, Polyline3D line)
		{
			var strFmt = m_model.Grid.ISWGS84 == 1 ? "{0:F5}\t{1:F5}\t{2:F3}" : "{0:F3}\t{1:F3}\t{2:F3}";
			foreach (var pt in line.Points) {
				fo.WriteLine(string.Format(strFmt, pt.X, pt.Y, pt.Z));
			}
			for (int i = 0; i < line.Points.Count - 1; i++) {
				fo.WriteLine($" {i + 1} {i + 2}");
			}
		}

		private bool ExportTecplotGridLines(string m_filename)
		{
			int i, j, m, n;
			double[,,] XYC;
			GetGridNodes(m_model.Grid, out XYC, out m, out n);
			
			string newtitle = "";
			string strFmt = (m_model.Grid.ISWGS84 == 1) ? "{0:F5}\t{1:F5}\t{1:F3}" : "{0:F3}\t{1:F3}\t{1:F3}";
			
			List<Polyline3D> lines = new List<Polyline3D>();
			int _k = 0;
			int _n = 5;
			int _totalVCount = m * n * 2;
			int _totalECount = m_model.Grid.Cells.Count;

			Polyline3D line = new Polyline3D();
			for (i = 0; i < m; i++) {
				// Define the I line
				for (j = 0; j < n; j++) {
					if (XYC[i, j, 3] > 0) {
						line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1], XYC[i, j, 2]));
					} else if (line.PointCount > 1) {
						line.Name = "GridLine I" + (i + 1);
						lines.Add(line);
						line = new Polyline3D();
					}
				}
				// Connect the lines
				if (line.PointCount > 1) {
					line.Name = "GridLine I" + (i + 1);
					lines.Add(line);
					line = new Polyline3D();
				}
			}

			for (j = 0; j < n; j++) {
				for (i = 0; i < m; i++) {
					if (XYC[i, j, 3] > 0) {
						line.Points.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1], XYC[i, j, 2]));
					} else if (line.PointCount > 1) {
						line.Name = "GridLine J" + (j + 1);
						lines.Add(line);
						line = new Polyline3D();
					}
				}

				if (line.PointCount > 1) {
					line.Name = "GridLine J" + (j + 1);
					lines.Add(line);
					line = new Polyline3D();
				}
			}
			using (System.IO.StreamWriter fo = new System.IO.StreamWriter(m_filename)) {
				fo.WriteLine("TITLE = \"{0}\"", Parameter.Desc);
				fo.WriteLine("VARIABLES = \"X\", \"Y\", \"Z\"");

				string elemt_type = "FELINESEG";
				string zt = $"ZONE T={newtitle}, N={_totalVCount}, E={_totalECount}, DATAPACKING=POINT, ZONETYPE={elemt_type}";
				foreach (var pline in lines) {
					newtitle = "\"" + pline.Name + "\"";
					_totalVCount = pline.PointCount;
					_totalECount = _totalVCount - 1;
					zt = $"ZONE T={newtitle}, N={_totalVCount}, E={_totalECount}, DATAPACKING=POINT, ZONETYPE={elemt_type}";
					fo.WriteLine(zt);
					WriteCellLines(fo, pline);
				}
			}
			return true;
		}

		/// <summary>
		/// Writes each cached outline as its own line-segment zone. Outlines must already be set,
		/// which ExportGridOutlines does before calling.
		/// </summary>
		private bool ExportTecplotGridOutLines(string m_filename)
		{
			string newtitle = "";
			string strFmt = (m_model.Grid.ISWGS84 == 1) ? "{0:F5}\t{1:F5}\t{1:F3}" : "{0:F3}\t{1:F3}\t{1:F3}";

			int _totalVCount = 0;
			int _totalECount = 0;

			using (System.IO.StreamWriter fo = new System.IO.StreamWriter(m_filename)) {
				fo.WriteLine("TITLE = \"{0}\"", Parameter.Desc);
				fo.WriteLine("VARIABLES = \"X\", \"Y\", \"Z\"");

				string elemt_type = "FELINESEG";
				string zt = $"ZONE T={newtitle}, N={_totalVCount}, E={_totalECount}, DATAPACKING=POINT, ZONETYPE={elemt_type}";
				foreach (var pline in Outlines) {
					newtitle = "\"" + pline.Name + "\"";
					_totalVCount = pline.PointCount;
					_totalECount = _totalVCount - 1;
					zt = $"ZONE T={newtitle}, N={_totalVCount}, E={_totalECount}, DATAPACKING=POINT, ZONETYPE={elemt_type}";
					fo.WriteLine(zt);
					WriteCellLines(fo, pline);
				}
			}
			return true;
		}
		#endregion
	}
}
