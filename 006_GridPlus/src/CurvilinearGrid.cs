/*
 * Holds a structured curvilinear grid as a two-dimensional array of nodes indexed [i, j] and draws
 * it as an OpenGL map layer, optionally colouring cells by a computed property and labelling nodes
 * or cells. Draw is the hub. It refreshes the viewer transforms and gets one value per cell from
 * GetGridProperties or CalcOrthoDeviation. It narrows the colour ramp through SetViewColorRange
 * and AutoScaleView, then emits triangles or quads, cell outlines and labels. The property
 * calculations read m_viewer, which Draw sets, so Draw must have run before they are called. Grid
 * shape changes through SetGridSize, which keeps overlapping nodes, and Squeeze, which marks
 * complete cells and crops the array to the active region.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using EFDC;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common;
using EVRALIX;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using NetTopologySuite.Geometries;

namespace GridPlus
{
    public partial class CurvilinearGrid : Layer
    {
        #region Members
        /// <summary>
        /// Nodes are indexed [i, j] with i below m_NX and j below m_NY. A cell is addressed by its
        /// lower-index corner (i, j) and spans to (i + 1, j + 1), so a grid of m_NX by m_NY nodes
        /// has at most (m_NX - 1) by (m_NY - 1) cells.
        /// </summary>
        protected GridNode[,] m_nodes;           // Array of nodes
        protected int m_NX, m_NY;                // size of grid
        protected int m_coordsys;
        protected int m_unit_id;			// unit for coordinates
        protected double m_missing;
        protected Point3D m_scale;
        protected Point3D m_shift;
        protected bool m_autoScaleView;
        protected Color m_nodata = Color.FromArgb(0, Color.Transparent);
        protected int m_skipI, m_skipJ;
        protected float m_minVal, m_maxVal;      // color ramp range
        /// <summary>
        /// Fallback colour range: SetViewColorRange uses it when no visible cell has a value, and
        /// SetAutoColorRange applies it to the ramp.
        /// </summary>
        protected float m_min, m_max;            // using specified range
        /// <summary>
        /// Range over the cells whose origin node lies inside the last view rectangle; it is
        /// recomputed only while auto scaling is on.
        /// </summary>
        protected double m_minView, m_maxView;
        /// <summary>
        /// Last view rectangle as x1, y1, x2, y2, stored by SetViewColorRange and reused by
        /// AutoScaleView; it holds four zeros until the first call.
        /// </summary>
        double[] m_view;
        #endregion

        #region Public members
        private const int IJC_S = 1;
        private const int IJC_E = 2;
        private const int IJC_N = 3;
        private const int IJC_W = 4;
        private const int IJC_C = 10;
        private const int IJC_SW = 11;
        private const int IJC_SE = 12;
        private const int IJC_NE = 13;
        private const int IJC_NW = 14;
        public int ITATP = 2;                    // active drying/wetting flag: 0 (inactive), 1 (old method), 2 (new method)
        public int ITBND = 15;                   // max. cycles for improving boundary layout
        public int ITIN = 15;                    // max. cycles for improving internal layout 
        public double ATPF = 0.975;              // a relaxation coefficient
        public double BFAC = 1.0;                // a relaxation coefficient
        public double CSMO = 0.5;                // value of relaxation coefficient of the boundary smoother;
        /// <summary>
        /// IJC_C is 10, so ITSMO defaults to 10 cycles.
        /// </summary>
        public int ITSMO  = IJC_C;              // number of smoothing cycles to be applied after completing layout optimization procedures
        public List<GridBlock> Blocks = new List<GridBlock>();
        public GridProperties PropertyType = GridProperties.None;
        public GridLabels LabelType = GridLabels.None;
        /// <summary>
        /// SetCoordSys overwrites this with 1 when the new system is geographic and 0 otherwise.
        /// The distance helpers in GetGridProperties and CalcOrthoDeviation receive it, and
        /// GetTransformationToUTM builds a transform only when it is 1.
        /// </summary>
        public int ISWGS84 = 1;                 // check if it is coordinate of WGS84 system. (0 for false; 1 for true)
        public int isGeo3D = 0;                 // geography coordinate system with depth or Z values
        #endregion

        #region Properties
        public double MinView { get { return m_minView; } }
        public double MaxView { get { return m_maxView; } }
        public GridNode[,] Nodes { get { return m_nodes; } set { m_nodes = value; } }

        /// <summary>
        /// Setting NX or NY resizes through SetGridSize, which keeps every node that still fits and
        /// creates nodes for the new positions.
        /// </summary>
        public int NX
        {
            get { return m_NX; }
            set { SetGridSize(value, m_NY); }
        }
        public int NY
        {
            get { return m_NY; }
            set { SetGridSize(m_NX, value); }
        }
        /// <summary>
        /// Showing the layer shows the colour bar only when a property is being coloured. Hiding
        /// the layer leaves the colour bar's visibility unchanged here.
        /// </summary>
        public override bool IsVisible { get { return base.IsVisible;  } set { base.IsVisible = value;
                if (value && (m_colorbar != null))  // colorbar visibility abides IsVisible except for PropertyType none points
                    m_colorbar.Visible = (PropertyType != GridProperties.None);
            } }
        public bool isAutoScaleView { get { return m_autoScaleView; } set { m_autoScaleView = value; } }
        public int SkipI { get { return m_skipI; } set { m_skipI = value; } }
        public int SkipJ { get { return m_skipJ; } set { m_skipJ = value; } }
        public double Missing { get { return m_missing; } set { m_missing = value; } }
        public int UnitID { get { return m_unit_id; } set { m_unit_id = value; } }
        public new string Name { 
            get { return base.Name; } 
            set { base.Name = value; m_id = base.CheckID(m_id); } 
        }

        #endregion

        #region Events
        public EventHandler OnShowProperties;
        public EventHandler ShowCellMap;
        #endregion

        #region Methods

        /// <summary>
        /// Each grid takes the next ID from the shared counter m_id and a line colour from the
        /// 20-entry palette, chosen by ID modulo 20, so ID 23 gets entry 3. ORing 0xff000000 sets
        /// the alpha byte to fully opaque, since the entries carry no alpha of their own.
        /// </summary>
        public CurvilinearGrid()
        {
            m_missing = -999;
            m_scale = new Point3D(1, 1, 1);
            m_shift = new Point3D(0, 0, 0);
            m_view = new double[4];
            m_type = LayerType.GridFile;
            m_layerType = "Grid";
            ID = m_id++;
            SetDefaultName();
            m_label_list.Style.Font = new Font(StringConstants.FontName, 8);
            int[] colors = { 0x1f77b4, 0xaec7e8, 0xff7f0e, 0xffbb78, 0x2ca02c, 0x98df8a, 0xd62728, 0xff9896, 0x9467bd, 0xc5b0d5,
                                0x8c564b, 0xc49c94, 0xe377c2, 0xf7b6d2, 0x7f7f7f, 0xc7c7c7, 0xbcbd22, 0xdbdb8d, 0x17becf, 0x9edae5 };
            int k = this.ID % colors.Length;
            this.LineStyle.Color = Color.FromArgb(colors[k] | unchecked((int)0xff000000));
        }

        /// <summary>
        /// Restarts the shared counter, so the next grid constructed gets ID 1 and palette entry 1.
        /// </summary>
        public static void ResetID()
        {
            m_id = 1;
        }

        /// <summary>
        /// With update set and an existing system, every node is converted to the new system before
        /// the base class records it. A failure part-way converts the finished nodes back and
        /// rethrows. Passing the same non-null system again returns at once, so nodes are never
        /// transformed twice. Passing null still reaches the ISWGS84 assignment.
        /// </summary>
        public override void SetCoordSys(CoordinateSystem coordSys, bool update = false)
        {
            // Passing the same system again is a no-op, so nodes are never transformed twice; no
            // system (null) still sets ISWGS84 below, to 0 (planar metres).
            if (coordSys == _coordSys && coordSys != null) return;

            // transform all data only up-dating coords
            if ((_coordSys != null) && update)
            {
                // Counts positions visited in order, with j innermost, including null nodes.
                // Position k therefore maps back to node [k / m_NY, k % m_NY]. The node whose
                // conversion throws is not counted, because done is incremented only after
                // ChangeCoordSys returns.
                int done = 0;
                try
                {
                    ICoordinateTransformation trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    for (int i = 0; i < m_NX; i++)
                        for (int j = 0; j < m_NY; j++)
                        {
                            if (m_nodes[i, j] != null) m_nodes[i, j].ChangeCoordSys(trans);
                            done++;
                        }
                }
                catch (Exception)
                {
                    // Rollback example: with m_NY = 3 and a throw at the sixth position, done is
                    // 5, and nodes [0,0], [0,1], [0,2], [1,0] and [1,1] get the reverse transform
                    // before the exception is rethrown. If creating the forward transform throws,
                    // done is 0 and no node is touched.
                    if (done > 0)
                    {
                        ICoordinateTransformation back = Cartography.GetCoordTrans(coordSys, _coordSys);
                        for (int k = 0; k < done; k++)
                        {
                            GridNode nd = m_nodes[k / m_NY, k % m_NY];
                            if (nd != null) nd.ChangeCoordSys(back);
                        }
                    }
                    throw;
                }
            }
            base.SetCoordSys(coordSys, update);
            // ISWGS84 is derived from _coordSys after the base call, so it follows whatever system
            // the base class has stored.
            ISWGS84 = (EVRALIX.Cartography.IsGeographic(_coordSys)) ? 1 : 0;
        }

        /// <summary>
        /// Bounds-checked accessor. Corner lookups past the last row or column return null instead
        /// of throwing, which the drawing loops rely on at the grid edges.
        /// </summary>
        public GridNode Node(int i, int j)
        {
            if (i < 0 || i >= m_NX || j < 0 || j >= m_NY) return null;
            return m_nodes[i, j];
        }

        /// <summary>
        /// Counts cells by their origin node only: it must exist, be valid, have Code from 1 to 5
        /// and have numeric X and Y. A 4 by 3 node grid can count at most 3 × 2 = 6 cells, and a
        /// grid with one row or column counts 0.
        /// </summary>
        public int CellCount()
        {
            int count = 0;
            for (int j = 0; j < m_NY - 1; j++)
                for (int i = 0; i < m_NX - 1; i++)
                    if (m_nodes[i, j] != null && m_nodes[i, j].IsValid && m_nodes[i, j].Code > 0 && m_nodes[i, j].Code <= 5 && !double.IsNaN(m_nodes[i, j].X) && !double.IsNaN(m_nodes[i, j].Y))
                        ++count;
            return count;
        } 

        /// <summary>
        /// A grid qualifies when its CellCount is at or below the limit: with the default 300, a
        /// 300-cell grid returns true and a 301-cell grid returns false.
        /// </summary>
        public bool IsExport4Demo(int limitationCells = 300)
        {
            int count = CellCount();
            return count <= limitationCells;
        }

        public override void Draw(Viewer viewer)
        {
            Color col;
            // m_viewer is stored before the visibility check, so later property calculations that
            // read m_viewer.Bounds have a viewer even while the layer is hidden.
            m_viewer = viewer;
            if (!m_visible) return;
            // Runs before ViewBox and before any node drawing, both of which use _toViewer.
            UpdateTransformations(viewer);

            // Corner offsets walk around a cell as (0,0), (1,0), (1,1), (0,1). Entries 0 and 2 are
            // diagonally opposite, as are 1 and 3, which DrawCell relies on when splitting the
            // quad.
            int[] di = { 0, 1, 1, 0 };
            int[] dj = { 0, 0, 1, 1 };
            double[,] values;
            double[] stat = null;
            GridNode[] nodes = new GridNode[4];
            float[] vals = new float[4];
            Bounds bounds = m_viewer.ViewBox(_toViewer);
            bool refresh = false;

            switch (PropertyType)
            {
                case GridProperties.Orthogonal:
                    // Deviation values come back sized m_NX by m_NY, one per node position, with
                    // each cell's value stored at its origin node.
                    values = CalcOrthoDeviation(0, 0, m_NX - 1, m_NY - 1, out stat);
                    SetViewColorRange(bounds.Min.X, bounds.Min.Y, bounds.Max.X, bounds.Max.Y, values);
                    AutoScaleView(values); // set color map on screen to max/min value
                    // Auto view scaling takes the range of visible cells. Otherwise an automatic
                    // ramp takes the min and max over all computed cells, stat[2] and stat[3]. A
                    // manual ramp keeps its limits.
                    if (m_autoScaleView)
                        m_colorramp.SetLimits(m_minView, m_maxView);
                    else if (m_colorramp.IsAuto) m_colorramp.SetLimits(stat[2], stat[3]);
                    // Each active cell adds six vertices, forming two Gouraud-shaded triangles,
                    // inside this single Triangles batch.
                    GL.Begin(PrimitiveType.Triangles);
                    for (int j = 0; j < m_NX - 1; j++)
                        for (int i = 0; i < m_NY - 1; i++)
                        {
                            // j runs over the first index, up to m_NX - 1, and i over the second,
                            // so [j, i] here is the same cell origin as [i, j] elsewhere.
                            if (m_nodes[j, i] != null && m_nodes[j,i].Active)
                            {
                                for (int CellIndex = 0; CellIndex < 4; CellIndex++)
                                {
                                    GridNode nd = Node(j + di[CellIndex], i + dj[CellIndex]);
                                    if (nd != null)
                                    {
                                        nodes[CellIndex] = nd;
                                        vals[CellIndex] = (float)values[j + di[CellIndex], i + dj[CellIndex]];
                                    }
                                }
                                DrawCell(viewer, nodes, vals, _toViewer);
                            }
                        }
                    GL.End();
                    break;
                case GridProperties.NodeZ:
                    GL.Begin(PrimitiveType.Triangles);
                    for (int j = 0; j < m_NX - 1; j++)
                        for (int i = 0; i < m_NY - 1; i++)
                        {
                            if (m_nodes[j, i] != null && m_nodes[j, i].Active)
                            {
                                // A cell is filled only if all four corners exist and have a
                                // numeric Z. The loop stops at the first missing corner, leaving
                                // active false. This case sets no colour limits and leaves stat
                                // null, so the ramp keeps its previous limits.
                                bool active = true;
                                for (int CellIndex = 0; CellIndex < 4; CellIndex++)
                                {
                                    GridNode nd = Node(j + di[CellIndex], i + dj[CellIndex]);
                                    active = nd != null && !double.IsNaN(nd.Z);
                                    if (!active)
                                        break;
                                    nodes[CellIndex] = nd;
                                    vals[CellIndex] = (float)nd.Z;
                                }
                                if (active)
                                    DrawCell(viewer, nodes, vals, _toViewer);
                            }
                        }
                    GL.End();
                    break;
                // These properties are drawn flat: one colour per cell, taken from the value at
                // its origin node. Other property types, such as MinDXDY or None, get no fill
                // here.
                case GridProperties.AspectRatio:
                case GridProperties.Area:
                case GridProperties.DX:
                case GridProperties.DY:
                    values = GetGridProperties(PropertyType, out stat, true);
                    SetViewColorRange(bounds.Min.X, bounds.Min.Y, bounds.Max.X, bounds.Max.Y, values);
                    AutoScaleView(values);// set color map on screen to max/min value
                    if (m_autoScaleView)
                        m_colorramp.SetLimits(m_minView, m_maxView);
                    else if (m_colorramp.IsAuto) m_colorramp.SetLimits(stat[2], stat[3]);
                    // Quads need exactly four vertices per primitive. The loop below emits only
                    // the corners Node returns, which are all four for any origin inside the j <
                    // m_NX - 1, i < m_NY - 1 ranges.
                    GL.Begin(PrimitiveType.Quads);
                    for (int j = 0; j < m_NX - 1; j++)
                        for (int i = 0; i < m_NY - 1; i++)
                        {
                            if (m_nodes[j, i] != null && m_nodes[j, i].Active)
                            {
                                col = m_colorramp.Interpolate((float)values[j, i]);
                                GL.Color3(col);
                                for (int CellIndex = 0; CellIndex < 4; CellIndex++)
                                {
                                    GridNode nd = Node(j + di[CellIndex], i + dj[CellIndex]);
                                    if (nd != null) nd.Draw(viewer, _toViewer);
                                }
                            }
                        }
                    GL.End();
                    break;
            }
            if (m_showline)
            {
                // Outlines use the layer line style and are drawn as one LineLoop per active cell,
                // on top of any fill.
                GL.LineWidth(m_line.Width);
                GL.Color3(m_line.Color);
                for (int j = 0; j < m_NX - 1; j++)
                    for (int i = 0; i < m_NY - 1; i++)
                    {
                        if (m_nodes[j, i] != null && m_nodes[j, i].Active)
                        {
                            GL.Begin(PrimitiveType.LineLoop);
                            for (int CellIndex = 0; CellIndex < 4; CellIndex++)
                            {
                                GridNode nd = Node(j + di[CellIndex], i + dj[CellIndex]);
                                if (nd != null)
                                    nd.Draw(viewer, _toViewer);
                            }
                            GL.End();
                        }
                    }
            }

            refresh = true;
            // Without auto scaling, the colour bar shows the mean from stat[1]. With auto scaling,
            // SetViewColorRange has already set it to the mean absolute value of the visible
            // cells.
            if (!m_autoScaleView && m_colorbar != null && stat != null)
                m_colorbar.Value = (float)stat[1];

            // Labelling
            if (LabelType != GridLabels.None)
            {
                // Only draws the label list built by DrawLabels; labels are not rebuilt on every
                // frame.
                m_label_list.Draw(viewer, _toViewer);
            }

            if (refresh && m_colorbar != null)
                m_colorbar.UpdateColorBar();
        }

        /// <summary>
        /// Emits two triangles for one quad and must be called inside GL.Begin(Triangles). nodes
        /// and values must hold four entries in the corner order of di/dj.
        /// </summary>
        public void DrawCell(Viewer viewer, GridNode[] nodes, float[] values, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            int i, k;
            // Splits the quad along the diagonal whose end values differ least. check = 0 gives
            // triangles 0,1,2 and 2,3,0 sharing edge 0–2. check = 1 gives 1,2,3 and 3,0,1 sharing
            // edge 1–3. Example: values {0, 5, 1, 5} give |1 - 0| = 1, which is not below |5 - 5|
            // = 0, so check = 1 and the split runs along the equal-valued corners 1 and 3.
            int check = (Math.Abs(values[2] - values[0]) < Math.Abs(values[3] - values[1])) ? 0 : 1;
            for (i = 0; i < 3; ++i)
            {
                k = (i + check) % 4;
                GL.Color3(m_colorramp.Interpolate(values[k]));
                nodes[k].Draw(viewer, trans);
            }
            for (i = 0; i < 3; ++i)
            {
                k = (i + check + 2) % 4;
                GL.Color3(m_colorramp.Interpolate(values[k]));
                nodes[k].Draw(viewer, trans);
            }
        }

        /// <summary>
        /// Draws the line of fixed i from j1 to j2 inclusive, splitting it into separate strips
        /// wherever a node is missing, invalid or has Flag 0, so no segment bridges a gap. Example:
        /// flags 1,1,0,1 give a two-node strip and a one-node strip, and the one-node strip draws
        /// no segment.
        /// </summary>
        public void DrawLineStripI(Viewer viewer, int i, int j1, int j2, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            bool begin_strip = false;
            GridNode nd;
            for (int j = j1; j <= j2; j++)
            {
                nd = Node(i, j);
                if (nd != null && nd.IsValid && nd.Flag != 0)
                {
                    if (!begin_strip)
                    {
                        begin_strip = true;
                        GL.Begin(PrimitiveType.LineStrip);
                    }
                    nd.Draw(viewer, trans);
                }
                else
                {
                    // Closing the strip at each gap keeps every GL.Begin matched by exactly one
                    // GL.End.
                    if (begin_strip)
                    {
                        GL.End();
                        begin_strip = false;
                    }
                }
            }
            // A strip still open at the last index is closed here. Without this, GL would be left
            // inside a Begin block.
            if (begin_strip)
            {
                GL.End();
                begin_strip = false;
            }
        }

        /// <summary>
        /// Same gap-splitting logic as DrawLineStripI, but along the line of fixed j from i1 to i2
        /// inclusive.
        /// </summary>
        public void DrawLineStripJ(Viewer viewer, int j, int i1, int i2, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            bool begin_strip = false;
            GridNode nd;
            for (int i = i1; i <= i2; i++)
            {
                nd = Node(i, j);
                if (nd != null && nd.IsValid && nd.Flag != 0)
                {
                    if (!begin_strip)
                    {
                        begin_strip = true;
                        GL.Begin(PrimitiveType.LineStrip);
                    }
                    nd.Draw(viewer, trans);
                }
                else
                {
                    if (begin_strip)
                    {
                        GL.End();
                        begin_strip = false;
                    }
                }
            }
            if (begin_strip)
            {
                GL.End();
                begin_strip = false;
            }
        }

        public override void RedrawLabels()
        {
            DrawLabels(this.LabelType);
        }
        /// <summary>
        /// Rebuilds the label list for the chosen label type, remembers the type in LabelType and
        /// requests a redraw. Text colour follows the grid's line colour. Labels are thinned by
        /// SkipI and SkipJ.
        /// </summary>
        public void DrawLabels(GridLabels opt)
        {
            double x, y;
            int di = m_skipI + 1;
            int dj = m_skipJ + 1;
            this.LabelType = opt;
            m_label_list.Clear();
            m_label_list.Style.TextColor = this.LineStyle.Color;

            switch (opt)
            {
                case GridLabels.NodeIJ:
                    m_label_list.Style.HAlign = System.Windows.Forms.HorizontalAlignment.Left;
                    m_label_list.Style.VAlign = System.Windows.Forms.VisualStyles.VerticalAlignment.Top;
                    // Node labels are 1-based: node [0, 2] is labelled "1,3". Only valid nodes
                    // with a non-zero Flag are labelled.
                    for (int i = 0; i < m_NX; i += di)
                    {
                        for (int j = 0; j < m_NY; j += dj)
                        {
                            if (m_nodes[i, j].IsValid && m_nodes[i, j].Flag != 0)
                            {
                                TextLabel label = new TextLabel(m_nodes[i, j].X, m_nodes[i, j].Y, 0, String.Format("{0},{1}", i + 1, j + 1));
                                label.Style = m_label_list.Style;
                                m_label_list.Add(label);
                            }
                        }
                    }
                    break;
                case GridLabels.CellIJ:
                    m_label_list.Style.HAlign = System.Windows.Forms.HorizontalAlignment.Center;
                    m_label_list.Style.VAlign = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
                    for (int i = 0; i < m_NX - 1; i += di)
                    {
                        for (int j = 0; j < m_NY - 1; j += dj)
                        {
                            // A cell label sits at the average of its four corner coordinates. The
                            // cell qualifies by the Code of its origin node, from 1 to 5.
                            if (m_nodes[i, j].Code > 0 && m_nodes[i, j].Code <= 5)
                            {
                                x = (m_nodes[i, j].X + m_nodes[i + 1, j].X + m_nodes[i + 1, j + 1].X + m_nodes[i, j + 1].X) / 4.0;
                                y = (m_nodes[i, j].Y + m_nodes[i + 1, j].Y + m_nodes[i + 1, j + 1].Y + m_nodes[i, j + 1].Y) / 4.0;
                                TextLabel label = new TextLabel(x, y, 0, String.Format("{0},{1}", i + 1, j + 1));
                                label.Style = m_label_list.Style;
                                m_label_list.Add(label);
                            }
                        }
                    }
                    break;
                case GridLabels.CellL:
                    m_label_list.Style.HAlign = System.Windows.Forms.HorizontalAlignment.Center;
                    m_label_list.Style.VAlign = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
                    long count = 1;
                    // display on the grid using CH3D numbering begin bottom left and going up to avoid duplicates on smaller grid cells at top right not in CH3D grid
                    for (int j = 0; j < m_NY - 1; j += dj)
                    {
                        for (int i = 0; i < m_NX - 1; i += di)
                        {
                            if (m_nodes[i, j].Code > 0 && m_nodes[i, j].Code <= 5)
                            {
                                x = (m_nodes[i, j].X + m_nodes[i + 1, j].X + m_nodes[i + 1, j + 1].X + m_nodes[i, j + 1].X) / 4.0;
                                y = (m_nodes[i, j].Y + m_nodes[i + 1, j].Y + m_nodes[i + 1, j + 1].Y + m_nodes[i, j + 1].Y) / 4.0;
                                TextLabel label = new TextLabel(x, y, 0, String.Format("{0}", count++));
                                label.Style = m_label_list.Style;
                                m_label_list.Add(label);
                            }
                        }
                    }
                    break;
                case GridLabels.NodeZ:
                    m_label_list.Style.HAlign = System.Windows.Forms.HorizontalAlignment.Left;
                    m_label_list.Style.VAlign = System.Windows.Forms.VisualStyles.VerticalAlignment.Top;
                    // Labels every stepped node with Z to three decimals, with no validity or Flag
                    // check.
                    for (int i = 0; i < m_NX; i += di)
                        for (int j = 0; j < m_NY; j += dj)
                        {
                            TextLabel label = new TextLabel(m_nodes[i, j].X, m_nodes[i, j].Y, 0, String.Format("{0:F3}", m_nodes[i, j].Z));
                            label.Style = m_label_list.Style;
                            m_label_list.Add(label);
                        }
                    break;
                case GridLabels.IJC:
                    m_label_list.Style.HAlign = System.Windows.Forms.HorizontalAlignment.Center;
                    m_label_list.Style.VAlign = System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
                    // Labels every stepped node with its raw Flag value, with no validity check.
                    for (int i = 0; i < m_NX; i += di)
                        for (int j = 0; j < m_NY; j += dj)
                        {
                            TextLabel label = new TextLabel(m_nodes[i, j].X, m_nodes[i, j].Y, 0, String.Format("{0}", m_nodes[i, j].Flag));
                            label.Style = m_label_list.Style;
                            m_label_list.Add(label);
                        }
                    break;
                case GridLabels.None:
                    break;
            }
            ReDraw();
        }

        /// <summary>
        /// Show Property with index opt
        /// </summary>
        /// <param name="opt">GridProperty index</param>
        public void ShowProperties(GridProperties opt)
        {
            PropertyType = opt;
            ReDraw();
        }
        #endregion

        #region Grid Operations

        public void SetGridSize(int numCols, int numRows, bool isNew = false)
        {
            if (numCols > 0 && numRows > 0)
            {
                GridNode[,] nodes = new GridNode[numCols, numRows];

                int ncol = 0;
                int nrow = 0;
                if (!isNew && m_nodes != null && m_NX > 0 && m_NY > 0)
                {
                    ncol = m_nodes.GetLength(0);
                    nrow = m_nodes.GetLength(1);
                    // The copy is clamped to the smaller of the old and new sizes in each
                    // direction, so shrinking never reads past the new array.
                    if (ncol > numCols) ncol = numCols;
                    if (nrow > numRows) nrow = numRows;
                    for (int i = 0; i < ncol; i++)
                        for (int j = 0; j < nrow; j++)
                        {
                            nodes[i, j] = (m_nodes[i, j] != null) ? m_nodes[i, j] : new GridNode(this);
                            nodes[i, j].I = i; nodes[i, j].J = j;
                        }
                }
                for (int i = 0; i < numCols; i++)
                    for (int j = 0; j < numRows; j++)
                    {
                        nodes[i, j] = (nodes[i, j] != null) ? nodes[i, j] : new GridNode(this);
                        nodes[i, j].I = i; nodes[i, j].J = j;
                    }

                m_nodes = nodes;
            }
            m_NX = numCols;
            m_NY = numRows;
        }

        public void Squeeze()
        {
            int[] di = { 0, 1, 1, 0 };
            int[] dj = { 0, 0, 1, 1 };
            int i1, i2, j1, j2;
            int imax, imin, jmax, jmin;
            for (int j = 0; j < m_NY - 1; j++)
                for (int i = 0; i < m_NX - 1; i++)
                {
                    bool allCorners = true;
                    for (int CellIndex = 0; CellIndex < 4; CellIndex++)
                    {
                        GridNode nd = m_nodes[i + di[CellIndex], j + dj[CellIndex]];
                        if (nd == null || nd.IsNaN || nd.Flag == 0) { allCorners = false; break; }
                    }
                    // Only cell-origin positions are rewritten, so nodes in the last row and last
                    // column keep their previous Code.
                    if (m_nodes[i, j] != null)
                        m_nodes[i, j].Code = (byte)((allCorners) ? 5 : 0);
                }
            // imax and jmax start high and collect the smallest qualifying i and j. imin and jmin
            // start at 0 and collect the largest.
            imax = m_NX; imin = 0; jmax = m_NY; jmin = 0;
            for (int j = 0; j < m_NY; j++)
            {
                for (int i = 0; i < m_NX; i++)
                {
                    GridNode nd = m_nodes[i, j];
                    if (nd != null && !nd.IsNaN && nd.Flag > 0)
                    {
                        // A node touches an active cell if any of the up to four cells it is a
                        // corner of has an active origin: [i-1, j-1], [i-1, j], [i, j-1] or [i,
                        // j].
                        bool inActiveCell = false;
                        if (i > 0 && j > 0)
                        {
                            if (m_nodes[i - 1, j - 1] != null && m_nodes[i - 1, j - 1].Active)
                                inActiveCell = true;
                        }
                        if (i > 0)
                        {
                            if (m_nodes[i - 1, j] != null && m_nodes[i - 1, j].Active)
                                inActiveCell = true;
                        }
                        if (j > 0)
                        {
                            if (m_nodes[i, j - 1] != null && m_nodes[i, j - 1].Active)
                                inActiveCell = true;
                        }
                        if (m_nodes[i, j].Active)
                            inActiveCell = true;
                        if (inActiveCell)
                        {
                            if (imax > i) imax = i;
                            if (imin < i) imin = i;
                            if (jmax > j) jmax = j;
                            if (jmin < j) jmin = j;
                        }
                    }
                }
            }
            i1 = imax; i2 = imin; j1 = jmax; j2 = jmin;
            int NX = j2 - j1 + 1;
            int NY = i2 - i1 + 1;
            // Crops only when the box is non-empty and smaller in at least one direction. With no
            // qualifying node, imax stays m_NX and imin 0, so NY = 1 - m_NX, and for a grid of two
            // or more columns nothing changes.
            if ((NY > 0 && NY < m_NX) || (NX > 0 && NX < m_NY))
            {
                GridNode[,] nodes = new GridNode[NY, NX];
                for (int j = 0; j < NX; j++)
                    for (int i = 0; i < NY; i++)
                        nodes[i, j] = m_nodes[i + i1, j + j1];
                m_nodes = nodes;
                m_NX = NY; m_NY = NX;
            }
        }
        #endregion

        #region Calculation for Grid Properties

        /// <summary>
        /// Returns null for non-geographic grids. Otherwise it builds a transform from the grid's
        /// system to the WGS84 UTM zone that contains the mean position of the valid, flagged
        /// nodes.
        /// </summary>
        public ICoordinateTransformation GetTransformationToUTM()
        {
            ICoordinateTransformation trans_back = null;
            if (this.ISWGS84 == 1)
            {
                double x_avg = 0; double y_avg = 0; double count = 0;
                for (int j = 0; j < m_NY; j++)
                    for (int i = 0; i < m_NX; i++)
                        if (m_nodes[i, j] != null && m_nodes[i, j].IsValid && m_nodes[i, j].Flag != 0)
                        {
                            x_avg += m_nodes[i, j].X;
                            y_avg += m_nodes[i, j].Y;
                            count += 1;
                        }
                // With no qualifying node, count is 0 and both means become NaN.
                x_avg /= count;
                y_avg /= count;
                int zone = Cartography.GetZone(x_avg, y_avg);
                // The northern-hemisphere variant is chosen when the mean Y is positive; a mean of
                // exactly 0 selects the southern one.
                ProjectedCoordinateSystem target = ProjectedCoordinateSystem.WGS84_UTM(zone, y_avg > 0);
                ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory coordTransFactory
                    = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
                trans_back = coordTransFactory.CreateFromCoordinateSystems(this._coordSys, target);
            }
            return trans_back;
        }
        /// <summary>
        /// Returns one value per node position with each cell's value at its origin node. The
        /// Orthogonal option is handed to CalcOrthoDeviation. stat holds count, mean absolute
        /// value, min and max. It reads m_viewer and _fromViewer, so a viewer must have been set,
        /// as Draw does. toConvert is not read in this method.
        /// </summary>
        public double[,] GetGridProperties(GridProperties opt, out double[] stat, bool toConvert)
        {
            double area;          //area
            double Dp = 0, Dn = 0;                     //Dp dx, Dn dy (distance)

            stat = new double[4] { 0, 0, Double.MaxValue, Double.MinValue };//count, sum, min, max
            double[,] values = null;
            if (opt == GridProperties.Orthogonal)
            {
                values = CalcOrthoDeviation(0, 0, m_NX - 1, m_NY - 1, out stat);
                return values;
            }
            int isWGS84 = (ISWGS84 == 1) ? 1 : 0;
            double[] xc = new double[4] { 0, 0, 0, 0 };
            double[] yc = new double[4] { 0, 0, 0, 0 };
            // Inactive cells and the last row and column keep the default 0, since the array is
            // freshly allocated.
            values = new double[m_NX, m_NY];
            for (int j = 0; j < m_NY - 1; j++)
                for (int i = 0; i < m_NX - 1; i++)
                {
                    // casting x, y of nd into an array for distance calculation in Basic
                    // getdist needs the closed domain
                    if (CellActive(i, j))
                    {
                        xc[0] = m_nodes[i, j].X; yc[0] = m_nodes[i, j].Y;
                        xc[1] = m_nodes[i + 1, j].X; yc[1] = m_nodes[i + 1, j].Y;
                        xc[2] = m_nodes[i + 1, j + 1].X; yc[2] = m_nodes[i + 1, j + 1].Y;
                        xc[3] = m_nodes[i, j + 1].X; yc[3] = m_nodes[i, j + 1].Y;
                        // The I-direction edge vector is the average of the bottom edge 0→1 and
                        // the top edge 3→2, and the J-direction vector averages the left edge 0→3
                        // and right edge 1→2. getdx and getdy supply the x and y parts of each
                        // edge.
                        double evralix = (Cartography.getdx(xc[3], yc[3], xc[2], yc[2], isWGS84) + Cartography.getdx(xc[0], yc[0], xc[1], yc[1], isWGS84)) * 0.5;
                        double dsj = (Cartography.getdy(xc[3], yc[3], xc[2], yc[2], isWGS84) + Cartography.getdy(xc[0], yc[0], xc[1], yc[1], isWGS84)) * 0.5;
                        double dnx = (Cartography.getdx(xc[1], yc[1], xc[2], yc[2], isWGS84) + Cartography.getdx(xc[0], yc[0], xc[3], yc[3], isWGS84)) * 0.5;
                        double dny = (Cartography.getdy(xc[1], yc[1], xc[2], yc[2], isWGS84) + Cartography.getdy(xc[0], yc[0], xc[3], yc[3], isWGS84)) * 0.5;
                        Dp = Math.Sqrt(evralix * evralix + dsj * dsj);
                        Dn = Math.Sqrt(dnx * dnx + dny * dny);
                        area = Math.Abs(evralix * dny - dsj * dnx);

                        // Options not handled by the switch leave the value as NaN.
                        values[i, j] = Double.NaN;

                        switch (opt)
                        {
                            case GridProperties.DX:
                                values[i, j] = Dp;
                                break;
                            case GridProperties.DY:
                                values[i, j] = Dn;
                                break;
                            case GridProperties.MinDXDY:
                                values[i, j] = (Dp < Dn) ? Dp : Dn;
                                break;
                            case GridProperties.AspectRatio:
                                // A zero J length yields NaN rather than dividing by zero.
                                // Comparisons with NaN are false, so NaN never becomes the min or
                                // max.
                                values[i, j] = (Dn != 0) ? Dp / Dn : Double.NaN;
                                break;
                            case GridProperties.Area:
                                values[i, j] = area;
                                break;
                        }

                        stat[0]++;
                        stat[1] += Math.Abs(values[i, j]);

                        // With auto scaling on, min and max consider only cells with at least one
                        // corner inside the current view. Otherwise every active cell counts. The
                        // count and sum always include every active cell.
                        Bounds bnd = m_viewer.Bounds.Transform(_fromViewer);
                        if (!m_autoScaleView || bnd.Contains(xc[0], yc[0]) || bnd.Contains(xc[1], yc[1]) || bnd.Contains(xc[2], yc[2]) || bnd.Contains(xc[3], yc[3]))
                        {
                            if (stat[2] > values[i, j]) stat[2] = values[i, j];
                            if (stat[3] < values[i, j]) stat[3] = values[i, j];
                        }
                    }
                }
            // The sum becomes the mean. With no cell counted, min and max are reset to 0 instead
            // of staying at MaxValue and MinValue.
            if (stat[0] > 0)
                stat[1] /= stat[0];
            else
            {
                stat[2] = 0; stat[3] = 0;
            }
            return values;
        }
        /// <summary>
        /// Calculate the deviation from 90 degrees of the cell angles.     
        /// calculation range: from point(i1, j1) to point(i2, j2)
        /// </summary>
        /// <param name="i1">first node index in I</param>
        /// <param name="j1">first node index in J</param>
        /// <param name="i2">last node index in I</param>
        /// <param name="j2">last node index in J</param>
        /// <param name="stat">output statistics: stat[count, mean, min, max]</param>
        /// <returns>deviation in degrees for each cell of the range</returns>
        public double[,] CalcOrthoDeviation(int i1, int j1, int i2, int j2, out double[] stat)
        {
            // A zero-width range, such as i2 = i1 - 1, returns null and leaves stat null; callers
            // that read stat afterwards need a non-empty range.
            stat = null;
            int NX = i2 - i1 + 1;
            int NY = j2 - j1 + 1;
            if (NX == 0 || NY == 0) return null;

            double evralix, dsj, dnx, dny, Ds, Dn, cx;
            // asin(1) is π/2, so DEG is 180/π and converts radians to degrees.
            double DEG = 90.0 / Math.Asin(1);
            double[] xc = new double[4] { 0, 0, 0, 0 };
            double[] yc = new double[4] { 0, 0, 0, 0 };
            double[,] vo = new double[NX, NY];
            stat = new double[4] { 0, 0, Double.MaxValue, Double.MinValue };
            int isWGS84 = (ISWGS84 == 1) ? 1 : 0;
            // Cells run from the first index up to one before the last, because the last node in
            // each direction only closes the cell before it. Results are stored relative to (i1,
            // j1).
            for (int j = j1; j < j2; j++)
                for (int i = i1; i < i2; i++)
                {
                    // casting x, y of nd into an array for distance calculation in Basic
                    // getdist needs the closed domain
                    if (m_nodes[i, j].Code > 0 && m_nodes[i, j].Code <= 5)
                    {
                        xc[0] = m_nodes[i, j].X; yc[0] = m_nodes[i, j].Y;
                        xc[1] = m_nodes[i + 1, j].X; yc[1] = m_nodes[i + 1, j].Y;
                        xc[2] = m_nodes[i + 1, j + 1].X; yc[2] = m_nodes[i + 1, j + 1].Y;
                        xc[3] = m_nodes[i, j + 1].X; yc[3] = m_nodes[i, j + 1].Y;
                        evralix = (Cartography.getdx(xc[3], yc[3], xc[2], yc[2], isWGS84) + Cartography.getdx(xc[0], yc[0], xc[1], yc[1], isWGS84)) * 0.5;
                        dsj = (Cartography.getdy(xc[3], yc[3], xc[2], yc[2], isWGS84) + Cartography.getdy(xc[0], yc[0], xc[1], yc[1], isWGS84)) * 0.5;
                        dnx = (Cartography.getdx(xc[1], yc[1], xc[2], yc[2], isWGS84) + Cartography.getdx(xc[0], yc[0], xc[3], yc[3], isWGS84)) * 0.5;
                        dny = (Cartography.getdy(xc[1], yc[1], xc[2], yc[2], isWGS84) + Cartography.getdy(xc[0], yc[0], xc[3], yc[3], isWGS84)) * 0.5;
                        Ds = evralix * evralix + dsj * dsj;
                        Dn = dnx * dnx + dny * dny;
                        cx = evralix * dnx + dsj * dny;
                        // A zero-length edge vector makes cx 0, which reports a deviation of 90°.
                        if (Ds == 0 || Dn == 0)
                            cx = 0;
                        else
                            cx = DEG * Math.Acos(cx / Math.Sqrt(Ds * Dn));

                        double val = Math.Abs(90.0 - cx);
                        vo[i - i1, j - j1] = val;
                        stat[0]++;
                        stat[1] += val;

                        // Same view filter as GetGridProperties: with auto scaling, only cells
                        // with a corner inside the view set the min and max.
                        Bounds bnd = m_viewer.Bounds.Transform(_fromViewer);
                        if (!m_autoScaleView || bnd.Contains(xc[0], yc[0]) || bnd.Contains(xc[1], yc[1]) || bnd.Contains(xc[2], yc[2]) || bnd.Contains(xc[3], yc[3]))
                        {
                            if (stat[2] > val) stat[2] = val;
                            if (stat[3] < val) stat[3] = val;
                        }
                    }
                }

            if (stat[0] > 0)
                stat[1] /= stat[0];
            else
            {
                stat[2] = 0; stat[3] = 0;
            }

            return vo;
        }
        /// <summary>
        /// Always stores the rectangle for AutoScaleView. When auto scaling is on and values are
        /// given, it computes the min, max and mean absolute value over active cells whose origin
        /// node lies inside the rectangle and has a numeric value. It then pushes these to the ramp
        /// and colour bar and clears the display list so the new colours are redrawn.
        /// </summary>
        public void SetViewColorRange(double x1, double y1, double x2, double y2, double[,] values)
        {
            m_view = new double[4] { x1, y1, x2, y2 };
            // With auto scaling off, only the rectangle is stored, and m_minView and m_maxView
            // keep their previous values.
            if (!m_autoScaleView) return;
            double x, y;
            double avg = 0;

            int count = 0;
            if (values == null) return;
            m_minView = Double.MaxValue;
            m_maxView = Double.MinValue;

            for (int j = 0; j < m_NY - 1; j++)
                for (int i = 0; i < m_NX - 1; i++)
                {
                    if (CellActive(i,j))
                    {
                        x = m_nodes[i, j].X;
                        y = m_nodes[i, j].Y;
                        // Unlike the statistics in the property calculations, this test uses the
                        // origin node only, so a cell whose origin lies just outside the view is
                        // excluded even if other corners are inside.
                        if (!double.IsNaN(values[i, j]) && x >= x1 && x <= x2 && y >= y1 && y <= y2)
                        {
                            if (m_minView > values[i, j]) m_minView = values[i, j];
                            if (m_maxView < values[i, j]) m_maxView = values[i, j];
                            ++count;
                            avg += Math.Abs(values[i, j]);
                        }
                    }
                }
            if (count > 0)
            {
                m_colorramp.SetLimits(m_minView, m_maxView);
                if (m_colorbar != null) m_colorbar.Value = (float)(avg / count);
                ClearDisplayList();
            }
            else
            {
                // With no visible value, the view range falls back to m_min and m_max, and the
                // ramp is not changed here.
                m_minView = m_min;
                m_maxView = m_max;
            }
        }
        public virtual void SetAutoColorRange()
        {
            // Applies the stored fallback range to the ramp, widening the float fields to double.
            this.m_colorramp.SetLimits((double)m_min, (double)m_max); // convert from float to double.
        }
        /// <summary>
        /// Re-runs SetViewColorRange on the rectangle it last stored, so the view range follows the
        /// newest values; it does nothing while auto scaling is off.
        /// </summary>
        public void AutoScaleView(double[,] values)
        {
            if (m_autoScaleView)
                SetViewColorRange(m_view[0], m_view[1], m_view[2], m_view[3], values);
        }
        #endregion


    }
}
