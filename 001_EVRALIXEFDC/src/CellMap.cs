/*
 * Holds a grid cell map layer's state: the index extents, the largest cell sizes, the show cell,
 * its colours, the view option and the sub-domain data. It turns that state into baked shape
 * layers that a 2D viewer draws each frame. Setters store a value and mostly request a redraw.
 * Sync then builds a stamp record of every input, compares it with the stamp kept from the last
 * bake, and rebuilds the map, label and show-cell layers only when something differs. Update
 * derives the extents, bounds and axis labels from the grid, so a grid must be set before it runs.
 * Sub-domain colours come from a file-backed cut when one is set, otherwise from the in-memory
 * SubDomains list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using OpenTK.Mathematics;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using ProjNet.CoordinateSystems.Transformations;

using System.Drawing;
using System;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
namespace EVRALIX.EFDC
{
    // Spatial-decomposition cell map.

    public class CellMap : EFDC_Layer
    {
        /// <summary>
        /// Initial values for the four background colour fields below. DefaultSliverCell equals
        /// entry 7 of the code colour table, so sliver cells look alike in the active/inactive view
        /// and the cell-code view until SliverCell is changed.
        /// </summary>
        public static readonly Color DefaultActiveCell = Color.LightYellow;
        public static readonly Color DefaultInactiveCell = Color.LightGray;
        public static readonly Color DefaultSliverCell = Color.Magenta;
        public static readonly Color DefaultShowCell = Color.Yellow;

        /// <summary>
        /// Copied from the grid by Update; they size the layer bounds and the axis labels.
        /// </summary>
        protected int m_IC;
        protected int m_JC;
        protected Grid m_grd;
        /// <summary>
        /// Largest DX and DY over all grid cells, recomputed by Update. They feed CellQuadGeometry
        /// and every bake stamp, so a change in either rebakes the map and both highlights.
        /// </summary>
        protected float m_DX;
        protected float m_DY;
        /// <summary>
        /// The cell at the run-control Ishow/Jshow indices, or whatever the grid returns for them.
        /// It stays null when the layer was built without a model, and then no show cell is baked.
        /// </summary>
        protected Cell m_showIJ;
        /// Cell map display options
        protected int m_IStep = 1;
        /// <summary>
        /// Index spacing between axis labels, passed to CellMapAxisLabels.Build; both start at one.
        /// </summary>
        protected int m_JStep = 1;
        protected Color m_BgActive = DefaultActiveCell;
        protected Color m_BgInactive = DefaultInactiveCell;

        // Rendered colour of sliver cells -- the cells de-sliver merged away and the
        // cut no longer drew.
        protected Color m_BgSliver = DefaultSliverCell;

        protected Color m_BgShowCell = DefaultShowCell;
        /// <summary>
        /// The cell code colours
        /// </summary>
        protected Color[] m_colors = new Color[]
        {
            Color.White,        // 0, Motionless Cell, M(I,J)==1
			Color.Cyan,         // 1, Water column < 0.3,H1P(I,J)<0.3
			Color.Lime,         // 2,
            Color.Blue,         // 3, Water column < 0.1,-HMIN(I,J)
            Color.Green,        // 4, Water column > 2.0, HP(I,J)>2.0
            Color.LightYellow,  // 5, Cell area < 10000 , DXYP(I,J)<10000
            Color.Khaki,        // 6, Cell area > 10000 , DXYP(I,J)>10000
            Color.Magenta,      // 7, Sliver cell
            Color.LightBlue,    // 8,
            Color.Silver        // 9 ,All other cells
        };
        /// <summary>
        /// In-memory sub-domains. CreateColorTable renumbers their ID from zero in list order
        /// before colouring them, so any IDs set elsewhere are overwritten.
        /// </summary>
        protected List<SubDomain> m_domains; // subdomain cells
        /// <summary>
        /// Keyed by legend Id: the entry Id for a cut, ID + 1 for in-memory domains. It is cleared
        /// whenever the ramp, the colour-by mode or the cut data changes, so the next legend build
        /// or map bake refills it. The same object is handed to the map layer, which therefore sees
        /// every refill.
        /// </summary>
        protected Dictionary<int, Color> m_dict = new Dictionary<int,Color>();// dictionary for subdomain color
        protected Color m_domainLine = Color.Cyan;
        /// <summary>
        /// Stays unset until the SubDomainRamp setter resolves m_subDomainRampName through
        /// SubDomainPalette.RampByName; the initial name alone does not load a ramp.
        /// </summary>
        protected ColorRamp m_subDomainRamp;
        protected string m_subDomainRampName = "Sub-Domain Default";
        protected SubDomainColorBy m_subDomainColorBy;
        /// <summary>
        /// Passed to CellQuadGeometry.Corners with each cell's sizes and the largest sizes, so it
        /// changes every baked quad and is part of both the map and cell stamps.
        /// </summary>
        protected bool m_IsRegular = true;
        /// <summary>
        /// Controls cell outlines in views 0 and 2. In the cell-code view, outlines depend only on
        /// the layer pen.
        /// </summary>
        protected bool m_cell_outline = true;
        /// <summary>
        /// Set only through SetCutDomains. While non-null, the legend, the colour table and the map
        /// colouring all come from the cut rather than from m_domains.
        /// </summary>
        private int[] m_cellDomains;            // per-cell source domain, cut view only
        private IReadOnlyList<DomainLegendEntry> m_cutLegend;  // cut-view domains
        private IReadOnlyList<(int, int)> m_cutAdjacency;      // cut-view domain edges
        private Font m_labelFont;

        /// <summary>
        /// Leaves m_grd unset. Update reads m_grd without a null test, so only the overloads that
        /// supply a grid call it.
        /// </summary>
        public CellMap(int id) : base(id)
        {
            m_type = LayerType.CellMap;
        }

        /// <summary>
        /// With a null model, only m_model is stored: no grid, no Update and no context menu.
        /// </summary>
        public CellMap(int id, Model model) : this(id)
        {
            m_model = model;
            if (m_model != null)
            {
                Name = model.RunID;
                AutoName = Name;
                m_grd = m_model.Grid;
                UpdateCoordSys();
                Update();
                InitContexMenu();
            }
        }

        /// <summary>
        /// Without a model, m_showIJ stays null, so no show cell is baked, and SetShowCell has no
        /// effect.
        /// </summary>
        public CellMap(int id, Grid grid) : this(id)
        {
            m_grd = grid;
            Update();
            InitContexMenu();
        }

        /// <summary>
        /// Re-reads everything derived from the grid. It must follow any grid replacement or
        /// resize, because the stamps and corner geometry use the cached extents rather than the
        /// grid itself.
        /// </summary>
        public void Update()
        {
            m_IC = m_grd.IC;
            m_JC = m_grd.JC;
            if (m_model != null)
            {
                // Ishow is taken as the column and Jshow as the row, matching what SetShowCell
                // writes back.
                m_showIJ = m_grd.Cell(m_model.JsonInputData.RunControl.RuntimeStatus.Ishow,
                    m_model.JsonInputData.RunControl.RuntimeStatus.Jshow);
            }
            // Largest cell size, the extent each cell is laid out in.
            m_DX = 0f;
            m_DY = 0f;
            // For example, cells with DX 50, 100 and 75 give m_DX = 100. An empty grid leaves both
            // at zero.
            foreach (Cell cell in m_grd.Cells)
            {
                if (m_DX < cell.DX)
                    m_DX = cell.DX;
                if (m_DY < cell.DY)
                    m_DY = cell.DY;
            }
            // With IC = 10 and JC = 8, X spans 0 to 12 and Y spans -2 to 10.
            Bounds.SetLimX(0d, m_IC + 2);
            Bounds.SetLimY(-2d, m_JC + 2);
            // Labels depend on IC and JC, so they are rebuilt whenever the extents are re-read.
            GenerateLabels();
            IsLabeled = true;
            ReDraw();
        }

        public int IC { get { return m_IC; } }

        public int JC { get { return m_JC; } }
        // Whether the analysis marked any cell a long sliver.  The scan is linear in
        // the cell count, so the grid answers once per revision rather than once per frame.
        private int m_sliverRevision = -1;
        private bool m_hasSlivers;
        /// <summary>
        /// m_sliverRevision starts at -1 so the first read scans even though m_revision starts at
        /// zero. After that, a rescan happens only once ClearDisplayList bumps the revision.
        /// </summary>
        public bool HasSliverCells
        {
            get
            {
                if (m_sliverRevision != m_revision)
                {
                    m_sliverRevision = m_revision;
                    m_hasSlivers = false;
                    if (m_grd != null)
                    {
                        // Null cells are skipped, and the scan stops at the first sliver, so the
                        // cost is linear only when no cell is a sliver.
                        foreach (Cell c in m_grd.Cells)
                        {
                            if (c != null && c.IsSliver)
                            {
                                m_hasSlivers = true;
                                break;
                            }
                        }
                    }
                }
                return m_hasSlivers;
            }
        }

        public Font LabelFont
        {
            get { return m_labelFont; }
            set
            {
                // Setting the same font, or null again when none is set, returns before the labels
                // are rebuilt.
                if (object.Equals(m_labelFont, value))
                    return;
                m_labelFont = value;
                GenerateLabels();
                ReDraw();
            }
        }

        /// <summary>
        /// Bumping m_labelRevision is what makes SyncLabels rebake. Build refills the same list
        /// object, so the list reference in LabelState would not change, and its count would not
        /// change either when the extents stay the same.
        /// </summary>
        public void GenerateLabels()
        {
            m_labelRevision++;
            CellMapAxisLabels.Build(m_label_list, m_IC, m_JC, m_IStep, m_JStep, 1, m_labelFont);
        }

        /// <summary>
        /// Unlike LabelFont, this setter does not call ReDraw. The label revision bump alone makes
        /// the next Sync rebake the labels.
        /// </summary>
        public int StepI
        {
            get { return m_IStep; }
            set
            {
                m_IStep = value;
                GenerateLabels();
            }
        }

        public int StepJ
        {
            get { return m_JStep; }
            set
            {
                m_JStep = value;
                GenerateLabels();
            }
        }

        /// <summary>
        /// Changes the quad geometry of the map and of both highlight cells; all three stamps
        /// include it.
        /// </summary>
        public bool IsRegular
        {
            get { return m_IsRegular; }
            set
            {
                m_IsRegular = value;
                ReDraw();
            }
        }

        public bool IsOutlined
        {
            get { return m_cell_outline; }
            set
            {
                m_cell_outline = value;
                ReDraw();
            }
        }

        /// <summary>
        /// The active, inactive and sliver colours are all fields of MapState, so setting any of
        /// them rebakes the map on the next Sync.
        /// </summary>
        public Color ActiveCell
        {
            get { return m_BgActive; }
            set { m_BgActive = value; ReDraw(); }
        }

        public Color InactiveCell
        {
            get { return m_BgInactive; }
            set { m_BgInactive = value; ReDraw(); }
        }

        // Colour of sliver cells -- the cells de-sliver merged away and the cut no
        // longer drew. Everything still colours by code 7 is repainted, so the preview
        // shows what is currently saved rather than an unsaved default.
        public Color SliverCell
        {
            get { return m_BgSliver; }
            // The field change alone would rebake through the stamp's Sliver field. The table copy
            // is what keeps the code-7 swatch in the cell-code view in step with it.
            set
            {
                m_BgSliver = value;
                // A new array, so the bake stamp sees the change.
                if (m_colors != null && 7 < m_colors.Length)
                {
                    // Cloning leaves the array already handed to the map layer as CodeColors
                    // unchanged until the next bake replaces it. The length guard leaves a shorter
                    // table untouched.
                    Color[] colors = (Color[])m_colors.Clone();
                    colors[7] = value;
                    m_colors = colors;
                }
                ReDraw();
            }
        }

        public Color ShowCell
        {
            get { return m_BgShowCell; }
            set { m_BgShowCell = value; ReDraw(); }
        }

        // Dead: no renderer reads it. Sub-domain outline colour is CellMapDisplayOptions.SubDomain.
        [Obsolete("Dead: no renderer reads it. Sub-domain outline colour is CellMapDisplayOptions.SubDomain.")]
        public Color DomainLine
        {
            get { return m_domainLine; }
            set { m_domainLine = value; ReDraw(); }
        }

        /// <summary>
        /// Assigning a different list changes the stamp reference and rebakes the map. Adding to or
        /// removing from the same list is caught only through the domain count in the stamp.
        /// </summary>
        public List<SubDomain> SubDomains
        {
            get { return m_domains; }
            set { m_domains = value; ReDraw(); }
        }

        // Bumps for the file-backed cut run. Cleared apart from Update() because
        // the run files back the grid rather than being part of it, so no grid
        // edit precedes the repaint.
        public void SetCutDomains(int[] cellDomains, IReadOnlyList<DomainLegendEntry> entries,
            IReadOnlyList<(int, int)> adjacency)
        {
            // A null cellDomains clears the legend and adjacency whatever else is passed, which
            // reverts colouring to the in-memory domains. A non-null cellDomains with null entries
            // gives an empty legend, so cut mode stays on with no rows.
            m_cellDomains = cellDomains;
            m_cutLegend = cellDomains == null ? null : (entries ?? Array.Empty<DomainLegendEntry>());
            m_cutAdjacency = cellDomains == null ? null : adjacency;
            // Legend Ids may differ between cuts, so the old colours are discarded rather than
            // reused.
            m_dict.Clear();
            ReDraw();
        }

        public void ClearCutDomains() => SetCutDomains(null, null, null);

        // 0 = active/inactive cells
        // 1 = cell codes
        // 2 = sub-domains
        protected int m_view_opt = 0;

        /// <summary>
        /// Values other than 1 and 2 behave as the active/inactive view. View 2 with neither a cut
        /// nor in-memory domains also falls back to it in the legend.
        /// </summary>
        public int ViewOption { get { return m_view_opt; } set { m_view_opt = value; ReDraw(); } }

        public string SubDomainRamp
        {
            get { return m_subDomainRampName; }
            set
            {
                // Null restores the default ramp name rather than clearing the ramp.
                m_subDomainRampName = value ?? "Sub-Domain Default";
                m_subDomainRamp = SubDomainPalette.RampByName(m_subDomainRampName);
                m_dict.Clear();
                ReDraw();
            }
        }

        public SubDomainColorBy SubDomainColorBy
        {
            get { return m_subDomainColorBy; }
            set
            {
                m_subDomainColorBy = value;
                m_dict.Clear();
                ReDraw();
            }
        }

        public int[] CellDomains { get { return m_cellDomains; } }

        /// <summary>
        /// Domain legend entries for the current sub-domain view. File-backed cut
        /// runs publish these by actual rank; generated in-memory domains keep
        /// the sequential iteration order (Id the domain ID + 1, Label the row index).
        /// </summary>
        public IReadOnlyList<DomainLegendEntry> DomainLegend
        {
            // For the cut, the stored list is returned as is. Otherwise a new array is built on
            // each read. For example, domains with counts 40, 25 and 10, after renumbering, give
            // entries (1, "0", 40), (2, "1", 25) and (3, "2", 10). Before CreateColorTable has
            // run, the Ids follow whatever ID values the domains hold.
            get
            {
                if (m_cutLegend != null) return m_cutLegend;
                if (m_domains == null) return Array.Empty<DomainLegendEntry>();
                var entries = new DomainLegendEntry[m_domains.Count];
                for (int i = 0; i < m_domains.Count; i++)
                    entries[i] = new DomainLegendEntry(m_domains[i].ID + 1, i.ToString(), m_domains[i].Count);
                return entries;
            }
        }

        // Fills the sub-domain colour dictionary, keyed by legend Id.
        private void CreateColorTable()
        {
            // The cut path colours the legend Ids either by their cell counts or by an assignment
            // that takes the cut's domain adjacency into account.
            if (m_cutLegend != null)
            {
                int[] ids = new int[m_cutLegend.Count];
                for (int i = 0; i < m_cutLegend.Count; i++)
                    ids[i] = m_cutLegend[i].Id;
                m_dict.Clear();
                Dictionary<int, Color> colors = m_subDomainColorBy == SubDomainColorBy.CellCount
                    ? SubDomainPalette.ByCellCount(ids, CutLegendCounts(), m_subDomainRamp)
                    : SubDomainPalette.Assign(ids, m_cutAdjacency, m_subDomainRamp);
                foreach (KeyValuePair<int, Color> pair in colors)
                    m_dict[pair.Key] = pair.Value;
                return;
            }

            if (m_domains == null)
                return;

            // Renumbering first makes the keys 1 to n, which match DomainLegend and cannot collide
            // when they are added below.
            int id = 0;
            foreach (SubDomain domain in m_domains)
                domain.ID = id++;
            m_dict.Clear();
            if (m_subDomainColorBy == SubDomainColorBy.CellCount)
            {
                int[] ids = new int[m_domains.Count];
                int[] counts = new int[m_domains.Count];
                for (int i = 0; i < m_domains.Count; i++)
                {
                    ids[i] = m_domains[i].ID + 1;
                    counts[i] = m_domains[i].Count;
                }
                foreach (KeyValuePair<int, Color> pair in SubDomainPalette.ByCellCount(ids, counts, m_subDomainRamp))
                    m_dict[pair.Key] = pair.Value;
            }
            else
            {
                // Assign returns one colour per domain in list order, so colors[i] belongs to
                // m_domains[i].
                Color[] colors = SubDomainPalette.Assign(m_domains, m_subDomainRamp);
                for (int i = 0; i < m_domains.Count; i++)
                    m_dict.Add(m_domains[i].ID + 1, colors[i]);
            }
        }

        private int[] CutLegendCounts()
        {
            int[] counts = new int[m_cutLegend.Count];
            for (int i = 0; i < m_cutLegend.Count; i++)
                counts[i] = m_cutLegend[i].Count;
            return counts;
        }

        /// <summary>
        /// The cell map legend rows for the current view: the cell codes, the
        /// sub-domains with their cell counts, or the active/inactive/sliver cells.
        /// </summary>
        public IReadOnlyList<CellMapLegendRow> BuildLegendRows()
        {
            // Rows are only built here; painting them is left to the caller.
            var rows = new List<CellMapLegendRow>();
            if (m_view_opt == 1)
            {
                // Reads m_colors[0] to m_colors[9], so the code table must keep at least ten
                // entries.
                for (int code = 0; code < 10; code++)
                {
                    string label = code == 7 ? string.Format("Code {0} sliver", code) : string.Format("Code {0}", code);
                    rows.Add(new CellMapLegendRow(label, m_colors[code], null));
                }
                return rows;
            }
            if (m_view_opt == 2)
            {
                if (m_cutLegend != null || m_domains != null)
                {
                    IReadOnlyList<DomainLegendEntry> entries = DomainLegend;
                    // The table is refilled when it is empty, for example just after SetCutDomains
                    // or a ramp change, or when the domain count has changed, for example from
                    // four to five. The entries are read again afterwards because the in-memory
                    // path renumbers IDs.
                    if (m_dict.Count == 0 || m_dict.Count != entries.Count)
                    {
                        CreateColorTable();
                        entries = DomainLegend;
                    }
                    foreach (DomainLegendEntry entry in entries)
                        rows.Add(new CellMapLegendRow(entry.Label, m_dict[entry.Id], entry.Count));
                    return rows;
                }
            }

            string[] labels = new string[] { "Active cell", "Inactive cell", "Sliver cell" };
            Color[] colors = new Color[] { m_BgActive, m_BgInactive, m_BgSliver };
            // The sliver row appears only when the grid has a sliver cell in the current revision.
            int rowCount = HasSliverCells ? 3 : 2;
            for (int i = 0; i < rowCount; i++)
                rows.Add(new CellMapLegendRow(labels[i], colors[i], null));
            return rows;
        }

        // Widest count the legend has to make room for.
        public string LegendCountReserve
        {
            // Gives the grid's LC as text, or "0" with no grid; DrawLegend measures the same text
            // for its count column.
            get
            {
                if (m_grd != null)
                    return m_grd.LC.ToString();
                return "0";
            }
        }

        [Obsolete("Dead since the cell map legend became CellMapLegendOverlay. Use BuildLegendRows(); the overlay measures and paints.")]
        public void DrawLegend(Graphics g, Font font, int w, DomainLegendLayout layout)
        {
            // Each row is a swatch w wide and rowHeight tall at layout.RowOrigin(row). Outside the
            // domain view, the label sits one margin to the right of the swatch.
            int rowHeight = layout.RowHeight;
            int margin = layout.Margin;
            if (m_view_opt == 1)
            {
                for (int code = 0; code < 10; code++)
                {
                    string label = code == 7 ? string.Format("Code {0} sliver", code) : string.Format("Code {0}", code);
                    var origin = layout.RowOrigin(code);
                    g.FillRectangle(new SolidBrush(m_colors[code]), origin.X, origin.Y, w, rowHeight);
                    g.DrawRectangle(Pens.Black, origin.X, origin.Y, w, rowHeight);
                    g.DrawString(label, font, Brushes.Black, origin.X + w + margin, origin.Y);
                }
                return;
            }
            if (m_view_opt == 2)
            {
                if (m_cutLegend != null || m_domains != null)
                {
                    IReadOnlyList<DomainLegendEntry> entries = DomainLegend;
                    if (m_dict.Count == 0 || m_dict.Count != entries.Count)
                    {
                        CreateColorTable();
                        entries = DomainLegend;
                    }

                    // Labels wider than the swatch go beside it and push the counts right.
                    float labelWidth = 0f;
                    // With w = 40, margin = 4 and label widths of 30 and 55, labelWidth becomes
                    // 59. The 30-wide label fits inside its swatch and adds nothing.
                    foreach (DomainLegendEntry entry in entries)
                    {
                        float width = g.MeasureString(entry.Label, font).Width;
                        if (width > w)
                            labelWidth = Math.Max(labelWidth, width + margin);
                    }
                    // Counts are right-aligned to this column, and "cells" follows one space after
                    // it. The column reads m_grd.LC, so this branch needs a grid.
                    float countRight = w + margin + labelWidth + g.MeasureString(m_grd.LC.ToString(), font).Width;
                    float spaceWidth = g.MeasureString(" ", font).Width;

                    for (int i = 0; i < entries.Count; i++)
                    {
                        DomainLegendEntry entry = entries[i];
                        Color color = m_dict[entry.Id];
                        var origin = layout.RowOrigin(i);
                        g.FillRectangle(new SolidBrush(color), origin.X, origin.Y, w, rowHeight);
                        g.DrawRectangle(Pens.Black, origin.X, origin.Y, w, rowHeight);

                        SizeF size = g.MeasureString(entry.Label, font);
                        // A label that fits the swatch is centred in it; a wider one goes one
                        // margin to its right, into the room reserved above.
                        float x = size.Width <= w ? origin.X + (w - size.Width) / 2f : origin.X + w + margin;
                        g.DrawString(entry.Label, font, Brushes.Black, x, origin.Y + (rowHeight - size.Height) / 2f);

                        string count = entry.Count.ToString();
                        size = g.MeasureString(count, font);
                        g.DrawString(count, font, Brushes.Black, origin.X + countRight - size.Width, origin.Y);
                        g.DrawString("cells", font, Brushes.Black, origin.X + countRight + spaceWidth, origin.Y);
                    }
                    return;
                }
            }

            string[] labels = new string[] { "Active cell", "Inactive cell", "Sliver cell" };
            Color[] colors = new Color[] { m_BgActive, m_BgInactive, m_BgSliver };
            int rowCount = HasSliverCells ? 3 : 2;
            for (int i = 0; i < rowCount; i++)
            {
                var origin = layout.RowOrigin(i);
                g.FillRectangle(new SolidBrush(colors[i]), origin.X, origin.Y, w, rowHeight);
                g.DrawRectangle(Pens.Black, origin.X, origin.Y, w, rowHeight);
                g.DrawString(labels[i], font, Brushes.Black, origin.X + w + margin, origin.Y);
            }
        }

        /// <summary>
        /// Bumped by ClearDisplayList. It keys every stamp and the sliver cache, so one bump forces
        /// all of them to rebuild.
        /// </summary>
        private int m_revision;
        private int m_labelRevision;
        /// <summary>
        /// The layers are created once and exposed so a viewer can draw them. Syncing replaces
        /// their contents rather than the layers themselves.
        /// </summary>
        private readonly CellMapMapLayer m_mapLayer = new CellMapMapLayer();
        private readonly ShapeSetLayer m_labelLayer = new ShapeSetLayer { Name = "Cell map labels" };
        private readonly ShapeSetLayer m_showCellLayer = new ShapeSetLayer { Name = "Cell map show cell" };
        private readonly ShapeSetLayer m_cellLayer = new ShapeSetLayer { Name = "Cell map cell" };

        public CellMapMapLayer MapLayer { get { return m_mapLayer; } }

        public ShapeSetLayer LabelLayer { get { return m_labelLayer; } }

        public ShapeSetLayer ShowCellLayer { get { return m_showCellLayer; } }

        public ShapeSetLayer SelectedCellLayer { get { return m_cellLayer; } }

        /// <summary>
        /// Each flag separates "never baked" from a stamp that is still default. Without it, a
        /// first stamp equal to the default record would skip the first bake.
        /// </summary>
        private MapState m_mapStamp;
        private bool m_mapStamped;
        private LabelState m_labelStamp;
        private bool m_labelStamped;
        private CellState m_showStamp;
        private bool m_showStamped;
        private CellState m_cellStamp;
        private bool m_cellStamped;

        // Diagnostics: rebakes observed by the tests. A rebake is the event the sync
        // contract exists to prevent, so asserting on the count is the whole point.
        public int MapSyncs { get; private set; }
        /// <summary>
        /// Each of these counts one real rebuild of its layer, in the matching Sync method.
        /// </summary>
        public int LabelBakes { get; private set; }
        public int ShowCellBakes { get; private set; }
        public int SelectedCellBakes { get; private set; }

        /// <summary>
        /// Only bumps the revision. The next Sync rebakes the map and labels, the next highlight
        /// syncs rebake, and HasSliverCells rescans.
        /// </summary>
        public override void ClearDisplayList()
        {
            m_revision++;
        }

        /// <summary>
        /// Bakes everything this map draws in 3D, whenever the *things* change -- anywhere
        /// but a frame. On every frame the layers just draw what is stored here, so there
        /// is no loop left in the draw path.
        ///
        /// Grid edits bump the revision and the stamps catch the rest.
        /// </summary>
        public void Sync(View2D viewer)
        {
            // Visibility is reset on every call. A hidden map skips both the transformation update
            // and the bakes, so its stored shapes stay as they were. The selected cell is not
            // handled here; it is synced separately through SyncSelectedCell.
            bool shown = m_visible && m_grd != null;
            m_mapLayer.Visible = shown;
            m_labelLayer.Visible = shown && IsLabeled;
            if (shown)
            {
                UpdateTransformations(viewer);
                SyncMapLayer();
                SyncLabels(viewer);
            }
            // The show cell is synced whether or not the map is shown, so it
            // stays outside the visibility test above.
            SyncShowCell();
        }

        // Counts the domain view is coloured by, for the stamps: a count reaches the
        // images through the domain *entries*, so it has to key the rebake somehow.
        // Zero where no counts reach the images at all.
        private int DomainCountsSignature()
        {
            // Counts reach the images only in the domain view coloured by cell count; every other
            // case gives zero. For counts 3 and 5: 17 * 31 + 3 = 530, then 530 * 31 + 5 = 16435.
            // unchecked lets large sums wrap instead of throwing.
            if (m_view_opt != 2 || m_subDomainColorBy != SubDomainColorBy.CellCount) return 0;
            int hash = 17;
            foreach (var e in DomainLegend) hash = unchecked(hash * 31 + e.Count);
            return hash;
        }

        private void SyncMapLayer()
        {
            // In the domain view coloured by cell count, building this stamp reads DomainLegend,
            // so in-memory domains allocate a fresh entry array on every Sync.
            var stamp = new MapState(m_grd, m_revision, m_view_opt, m_IsRegular, m_DX, m_DY,
                m_BgActive, m_BgInactive, m_BgSliver, m_colors, m_domains,
                m_domains == null ? 0 : m_domains.Count, m_colorramp, m_cell_outline,
                m_line.Width, m_line.Color, m_cellDomains, m_cutLegend,
                m_cutLegend == null ? 0 : m_cutLegend.Count, m_cutAdjacency,
                m_subDomainRampName, m_subDomainColorBy, DomainCountsSignature());
            // When nothing differs, the map layer keeps its previous properties. Otherwise every
            // property below is reassigned, whichever input changed.
            if (m_mapStamped && stamp.SameBake(m_mapStamp)) return;
            m_mapStamp = stamp;
            m_mapStamped = true;
            MapSyncs++;

            m_mapLayer.Grid = m_grd;
            m_mapLayer.ViewOption = m_view_opt;
            m_mapLayer.IsRegular = m_IsRegular;
            m_mapLayer.MaxDX = m_DX;
            m_mapLayer.MaxDY = m_DY;
            m_mapLayer.ActiveColor = m_BgActive;
            m_mapLayer.InactiveColor = m_BgInactive;
            m_mapLayer.SliverColor = m_BgSliver;
            m_mapLayer.CodeColors = m_colors;
            // Only the domain view reads the dictionary.
            if (m_view_opt == 2)
            {
                // The colour table is filled before the dictionary is handed over, so the layer
                // never receives an empty or stale table in the domain view.
                if (m_cutLegend != null || m_domains != null) CreateColorTable();
            }
            m_mapLayer.SubDomains = m_domains;
            m_mapLayer.CellDomains = m_cellDomains;
            m_mapLayer.DomainColors = m_dict;
            // An outline needs a positive pen width and a non-transparent colour. In the cell-code
            // view, IsOutlined is then ignored: a 1-pixel black pen outlines cells even when
            // IsOutlined is false.
            bool outline = m_line.Width > 0 && m_line.Color != Color.Transparent;
            m_mapLayer.OutlineCells = outline && (m_view_opt == 1 || m_cell_outline);
            m_mapLayer.OutlinePen = new PenStyle(m_line.Color, m_line.Width, LineDash.Solid);
        }

        // The quad corners of *cell* in cell-index space -- the space the renderer
        // draws in, and the shape layers too.
        private Vector3d[] CellCorners(Cell cell, bool closed = false) =>
            CellQuadGeometry.Corners(cell.Col, cell.Row, cell.DX, cell.DY, m_DX, m_DY, m_IsRegular, closed);

        /// <summary>
        /// Uses the closed corner ring, so the stroke returns to its first corner.
        /// </summary>
        private void BakeCellOutline(List<ShapeSetLayer.Shape> shapes, Cell cell, Pen pen)
            => shapes.Add(new ShapeSetLayer.Stroke(CellCorners(cell, closed: true), pen.ToPenStyle()));

        /// <summary>
        /// The viewer is part of the stamp, so syncing against a different View2D rebakes the
        /// labels even when the label list has not changed.
        /// </summary>
        private void SyncLabels(View2D viewer)
        {
            var stamp = new LabelState(viewer, m_label_list, m_label_list.Count, m_labelRevision, m_revision, IsLabeled);
            if (m_labelStamped && stamp.SameBake(m_labelStamp)) return;
            m_labelStamp = stamp;
            m_labelStamped = true;
            LabelBakes++;

            var baker = new LabelShapeBaker { Viewer = viewer, ToViewer = null, FromViewer = null };
            var shapes = new List<ShapeSetLayer.Shape>();
            foreach (TextLabel label in m_label_list) baker.Bake(shapes, label);
            m_labelLayer.SetShapes(shapes);
        }

        /// <summary>
        /// A null cell or pen hides the layer and returns before stamping. The old stamp is kept,
        /// so showing the same cell again with unchanged state reuses the stored shapes.
        /// </summary>
        public void SyncSelectedCell(Cell cell, Pen pen)
        {
            m_cellLayer.Visible = cell != null && pen != null;
            if (!m_cellLayer.Visible) return;

            var stamp = StampFor(cell, pen);
            if (m_cellStamped && stamp.SameBake(m_cellStamp)) return;
            m_cellStamp = stamp;
            m_cellStamped = true;
            SelectedCellBakes++;

            var shapes = new List<ShapeSetLayer.Shape>(1);
            BakeCellOutline(shapes, cell, pen);
            m_cellLayer.SetShapes(shapes);
        }

        /// <summary>
        /// The show cell is filled in m_BgShowCell and outlined with the layer's own pen, which is
        /// also the pen its stamp records.
        /// </summary>
        private void SyncShowCell()
        {
            m_showCellLayer.Visible = m_showIJ != null;
            if (m_showIJ == null) return;

            var stamp = StampFor(m_showIJ, m_line);
            if (m_showStamped && stamp.SameBake(m_showStamp)) return;
            m_showStamp = stamp;
            m_showStamped = true;
            ShowCellBakes++;

            var shapes = new List<ShapeSetLayer.Shape>(2);
            shapes.Add(new ShapeSetLayer.Fill(CellCorners(m_showIJ), new FillStyle(m_BgShowCell)));
            BakeCellOutline(shapes, m_showIJ, m_line);
            m_showCellLayer.SetShapes(shapes);
        }

        // The state a highlight bake depends on.
        private CellState StampFor(Cell cell, Pen pen) =>
            new CellState(cell, cell.Col, cell.Row, cell.DX, cell.DY, m_IsRegular, m_DX, m_DY, pen.Width, pen.Color, m_revision);

        /// <summary>
        /// Writing Ishow/Jshow back lets a later Update find the same cell. The new cell reference
        /// alters the next show-cell stamp, so no explicit redraw is needed. With a model set, cell
        /// must not be null.
        /// </summary>
        public void SetShowCell(Cell cell)
        {
            if (m_model != null)
            {
                m_model.JsonInputData.RunControl.RuntimeStatus.Ishow = cell.Col;
                m_model.JsonInputData.RunControl.RuntimeStatus.Jshow = cell.Row;
                m_showIJ = cell;
            }
        }

        /// <summary>
        /// Cell centres sit on integer indices, so rounding picks the nearest cell. For example,
        /// (3.4, 7.6) gives column 3, row 8.
        /// </summary>
        public override object GetGridCellAtPoint(Point3D pt, float tolerance)
        {
            if (m_grd == null)
                return null;
            int col = (int)Math.Round(pt.X);
            int row = (int)Math.Round(pt.Y);
            return m_grd.Cell(col, row);
        }

        /// <summary>
        ///  Returns the first grid block after block 0 that contains the point.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public object GetGridBlockAtPoint(Point3D pt)
        {
            // Coordinates are truncated, not rounded, so 3.9 becomes 3. The 2 is passed to
            // GridBlock.Contains along with the indices.
            if (m_grd == null || m_grd.Blocks == null)
                return null;
            for (int i=1; i< m_grd.Blocks.Count;i++)
            {
                GridBlock gb = m_grd.Blocks[i];
                if (gb.Contains((int)pt.X, (int)pt.Y, 2))
                    return gb;
            }
            return null;
        }

        /// <summary>
        /// Checks north, south, east, then west and returns the first cell the grid has. For (5, 5)
        /// with no (5, 6) but an existing (5, 4), the result is (5, 4).
        /// </summary>
        public Cell GetNeighbourCell(int col, int row)
        {
            if (m_grd == null)
                return null;
            Cell cell = m_grd.Cell(col, row + 1);
            if (cell != null)    //North
                return cell;
            cell = m_grd.Cell(col, row - 1);
            if (cell != null)    // South
                return cell;
            cell = m_grd.Cell(col + 1, row);
            if (cell != null)    // East
                return cell;
            cell = m_grd.Cell(col - 1, row);
            if (cell != null)    //West
                return cell;
            return null;
        }

        /// <summary>
        /// Only a cell the grid actually creates is marked active and redrawn; a null result leaves
        /// the map as it was.
        /// </summary>
        public void AddNewCell(int col, int row)
        {
            if (m_grd == null) return;

            Cell new_cell = m_grd.AddNewCell(col, row);
            if (new_cell != null)
            {
                new_cell.IsActive = true;
                ReDraw();
            }
        }

        /// <summary>
        /// Builds a new menu and stores it in m_menu. "Zoom to Layer" is added only when the layer
        /// is not in a 3D view.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            if (m_isView3D == false)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            }            
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        // What the map layer bake depends on. References compare by identity.
        private readonly record struct MapState(Grid Grid, int Revision, int ViewOption, bool Regular,
            float MaxDX, float MaxDY, Color Active, Color Inactive, Color Sliver, Color[] CodeColors,
            object Domains, int DomainCount, object Ramp, bool Outlined, float LineWidth, Color LineColor,
            int[] CellDomains, object CutLegend, int CutLegendCount, object CutAdjacency, string RampName,
            SubDomainColorBy ColorBy, int CountsSignature)
        {
            /// <summary>
            /// Floats compare with Equals, so a NaN size or width matches itself; with ==, such a
            /// value would never match, and the map would rebake on every Sync.
            /// </summary>
            public bool SameBake(in MapState o) =>
                ReferenceEquals(Grid, o.Grid) && Revision == o.Revision && ViewOption == o.ViewOption
                && Regular == o.Regular && MaxDX.Equals(o.MaxDX) && MaxDY.Equals(o.MaxDY)
                && Active == o.Active && Inactive == o.Inactive && Sliver == o.Sliver
                && CodeColors == o.CodeColors && Domains == o.Domains && DomainCount == o.DomainCount
                && Ramp == o.Ramp && Outlined == o.Outlined && LineWidth.Equals(o.LineWidth)
                && LineColor == o.LineColor && CellDomains == o.CellDomains && CutLegend == o.CutLegend
                && CutLegendCount == o.CutLegendCount && CutAdjacency == o.CutAdjacency
                && RampName == o.RampName && ColorBy == o.ColorBy && CountsSignature == o.CountsSignature;
        }

        // What the label bake depends on.
        private readonly record struct LabelState(object Viewer, object Labels, int Count, int LabelRevision,
            int Revision, bool Labeled)
        {
            /// <summary>
            /// Viewer and Labels compare by reference, so only the same viewer and the same list
            /// object count as unchanged.
            /// </summary>
            public bool SameBake(in LabelState o) =>
                Viewer == o.Viewer && Labels == o.Labels && Count == o.Count
                && LabelRevision == o.LabelRevision && Revision == o.Revision && Labeled == o.Labeled;
        }

        // What a highlighted cell bake depends on.
        private readonly record struct CellState(object Cell, int Col, int Row, float CellDX, float CellDY,
            bool Regular, float MaxDX, float MaxDY, float PenWidth, Color PenColor, int Revision)
        {
            /// <summary>
            /// Col, Row and the cell sizes are recorded as well as the cell reference, so a cell
            /// edited in place still rebakes.
            /// </summary>
            public bool SameBake(in CellState o) =>
                Cell == o.Cell && Col == o.Col && Row == o.Row && CellDX.Equals(o.CellDX)
                && CellDY.Equals(o.CellDY) && Regular == o.Regular && MaxDX.Equals(o.MaxDX)
                && MaxDY.Equals(o.MaxDY) && PenWidth.Equals(o.PenWidth) && PenColor == o.PenColor
                && Revision == o.Revision;
        }
    }
}
