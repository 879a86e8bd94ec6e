/*
 * Renders a grid as a map layer of cells centred on integer (column, row) positions, coloured in
 * one of three modes chosen by ViewOption: active or inactive status, the grid's per-cell code, or
 * sub-domain membership. Update reads the grid size and the largest cell extents, sets the layer
 * bounds and rebuilds the axis labels. Draw then records the chosen mode into an OpenGL display
 * list and replays it. DrawLegend paints a matching key with System.Drawing, reading the
 * sub-domain colour table that the sub-domain drawing fills. Picking, neighbour lookup, cell
 * insertion and the highlighted show cell all use the same column/row coordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EFDC
{
    public class CellMap : EFDC_Layer
    {

        /// <summary>
        /// Column and row counts copied from the grid in Update; they size the bounds and limit the
        /// label loops.
        /// </summary>
        protected int m_IC;
        protected int m_JC;
        /// <summary>
        /// Label spacing along each axis; the label loops advance by these, so they must be at
        /// least 1.
        /// </summary>
        protected int m_IStep = 1;
        protected int m_JStep = 1;
        protected Grid m_grd;
        /// <summary>
        /// Largest cell DX and DY found in Update, used as the divisors that scale irregular cells
        /// so the largest cell spans one full unit.
        /// </summary>
        protected float m_DX;
        protected float m_DY;
        protected Color m_BgActive = Color.LightYellow;
        protected Color m_BgInactive = Color.LightGray;
        /// <summary>
        /// Palette for the cell-code view, indexed directly by the grid code, so codes must lie in
        /// 0..9.
        /// </summary>
        protected Color[] m_colors = new Color[10] { Color.White, Color.Cyan, Color.Lime, Color.Blue, Color.Green, Color.LightYellow, Color.Khaki, Color.MistyRose, Color.LightBlue, Color.Silver };
        /// <summary>
        /// Cell highlighted by DrawShowCell, taken from the model's ICShow/JCShow; it stays null
        /// when the layer is built from a bare grid.
        /// </summary>
        protected Cell m_showIJ;

        /// <summary>
        /// Colour per sub-domain key; CreateColorTable fills keys starting at 1, and
        /// DrawSubDomainOld caches ramp colours here by domain code.
        /// </summary>
        protected Dictionary<int, Color> m_dict = new Dictionary<int, Color>();
        protected List<SubDomain> m_domains;
        protected Color m_domainLine = Color.Cyan;

        protected bool m_IsRegular = true;
        protected bool m_cell_outline = true;

        /// <summary>
        /// Colouring mode: 1 draws cell codes, 2 draws sub-domains, any other value draws
        /// active/inactive cells.
        /// </summary>
        protected int m_view_opt;

        public int IC => m_IC;
        public int JC => m_JC;
        /// <summary>
        /// Changing a step only rebuilds the label list and does not call ReDraw.
        /// </summary>
        public int StepI { get { return m_IStep; } set { m_IStep = value; GenerateLabels(); } }
        public int StepJ { get { return m_JStep; } set { m_JStep = value; GenerateLabels(); } }
        public bool IsRegular { get { return m_IsRegular; } set { m_IsRegular = value; ReDraw(); } }
        public bool IsOutlined { get { return m_cell_outline; } set { m_cell_outline = value; ReDraw(); } }
        public Color ActiveCell { get { return m_BgActive; } set { m_BgActive = value; ReDraw(); } }
        public Color InactiveCell { get { return m_BgInactive; } set { m_BgInactive = value; ReDraw(); } }
        public Color DomainLine { get { return m_domainLine; } set { m_domainLine = value; ReDraw(); } }
        public List<SubDomain> SubDomains { get { return m_domains; } set { m_domains = value; ReDraw(); } }
        public int ViewOption { get => m_view_opt; set { m_view_opt = value; ReDraw(); } }

        public CellMap(int id) : base(id)
        {
            m_type = LayerType.CELLS;
        }

        /// <summary>
        /// With a model, the layer takes its name and grid from it and sets up coordinates before
        /// Update, so m_grd is set when Update reads it; with a null model nothing past the base
        /// setup runs.
        /// </summary>
        public CellMap(int id, Model model) : this(id)
        {
            m_model = model;
            if (m_model != null)
            {
                Name = model.RunID;
                m_grd = m_model.Grid;
                UpdateCoordSys();
                Update();
                InitContexMenu();
            }
        }

        /// <summary>
        /// Without a model, Update skips the show-cell lookup, so m_showIJ stays null and
        /// DrawShowCell draws nothing.
        /// </summary>
        public CellMap(int id, Grid grid) : this(id)
        {
            m_grd = grid;
            Update();
            InitContexMenu();
        }

        /// <summary>
        /// Requires m_grd to be set.
        /// </summary>
        public void Update()
        {
            m_IC = m_grd.IC;
            m_JC = m_grd.JC;
            if (m_model != null)
            {
                m_showIJ = m_grd.Cell(m_model.ICShow, m_model.JCShow);
            }

            // Reset before the scan so the result is the largest DX and DY over all cells; an
            // empty grid leaves both at zero.
            m_DX = 0;
            m_DY = 0;
            foreach (Cell cell in m_grd.Cells)
            {
                if (m_DX < cell.DX) m_DX = cell.DX;
                if (m_DY < cell.DY) m_DY = cell.DY;
            }

            // Two units of margin on the right and top, and two below row zero on Y, leave room
            // for the labels placed at -0.25.
            Bounds.SetLimX(0, m_IC + 2);
            Bounds.SetLimY(-2, m_JC + 2);

            GenerateLabels();
            IsLabeled = true;
            ReDraw();
        }

        /// <summary>
        /// Builds one label per step along each axis, skipping zero; for example with JC = 10 and
        /// StepJ = 3, rows 3, 6 and 9 are labelled.
        /// </summary>
        public void GenerateLabels()
        {
            TextLabel lbl;
            Font font = new Font(StringConstants.FontName, 8);
            LabelStyle rstyle = new LabelStyle
            {
                Align = TextAlignment.middle_right,
                Font = font
            };

            LabelStyle tstyle = new LabelStyle
            {
                Align = TextAlignment.middle_center,
                Font = font
            };

            PointF off0 = new PointF(0, 0);
            PointF off1 = new PointF(0, 0);
            // Clearing first keeps repeated calls from stacking duplicate labels.
            m_label_list.Clear();

            for (int j = 0; j <= m_JC; j += m_JStep)
            {
                if (j > 0)
                {
                    // Row numbers sit just left of column zero and are right-aligned, so they end
                    // at the grid edge.
                    lbl = new TextLabel(-0.25, j, 0, j.ToString());
                    lbl.Offset = off1;
                    lbl.Style = rstyle;
                    m_label_list.Add(lbl);
                }
            }

            for (int i = 0; i <= m_IC; i += m_IStep)
            {
                if (i > 0)
                {
                    // Column numbers sit just below row zero and are centred under each column.
                    lbl = new TextLabel(i, -0.25, 0, i.ToString());
                    lbl.Offset = off0;
                    lbl.Style = tstyle;
                    m_label_list.Add(lbl);
                }
            }
        }

        /// <summary>
        /// Numbers the sub-domains in list order and gives each a ramp colour keyed by ID + 1; with
        /// three sub-domains the IDs become 0, 1 and 2, the keys 1, 2 and 3, and the ramp spans
        /// 0..5.
        /// </summary>
        private void CreateColorTable()
        {
            if (m_domains != null)
            {
                Color c;
                int Code = 0; //Code and color dictionary should start from 1
                int Total = m_domains.Count;

                m_colorramp.SetLimits(0, Total + 2);
                m_dict.Clear();

                foreach (SubDomain subD in m_domains)
                {
                    // Code is read before it is incremented, so the ID is zero-based while the
                    // dictionary key and ramp position are one higher.
                    subD.ID = Code++;
                    c = m_colorramp.Interpolate(Code, false);

                    m_dict.Add(Code, c);
                }
            }
        }

        /// <summary>
        /// Draws the key for the current view option; each swatch row starts at y = m + 2h + n(h +
        /// m), so with m = 4 and h = 12 the rows sit at 28, 44, 60 and so on.
        /// </summary>
        public void DrawLegend(Graphics g, Rectangle r, Font font, int w, int h, int m)
        {
            string str;
            SizeF stringSize;

            int x = m;
            int y, code;

            if (m_view_opt == 1)
            {
                // Lists all ten palette entries, one per code from 0 to 9.
                for (int n = 0; n < 10; n++)
                {
                    str = string.Format("Code {0}", n);
                    y = m + 2 * h + n * (h + m);

                    g.FillRectangle(new SolidBrush(m_colors[n]), x, y, w, h);
                    g.DrawRectangle(Pens.Black, x, y, w, h);
                    g.DrawString(str, font, Brushes.Black, x + w + m, y);
                }
            }
            else if (m_view_opt == 2 && m_domains != null)
            {
                // Rebuilds the colour table when it is empty or its size no longer matches the
                // sub-domain list, so the key lookup below can find every ID + 1.
                if (m_dict.Count == 0 || m_dict.Count != m_domains.Count)
                {
                    CreateColorTable();
                }

                // The text width of the grid's LC value sets a right edge, so the cell counts
                // below line up against it.
                stringSize = g.MeasureString(m_grd.LC.ToString(), font);
                float stringX = x + w + m + stringSize.Width;
                float spaceX = g.MeasureString(" ", font).Width;

                for (int i = 0; i < m_domains.Count; i++)
                {
                    // Uses the same ID + 1 key that CreateColorTable and DrawSubDomainNew use, so
                    // legend and map colours match.
                    code = m_domains[i].ID + 1;
                    Color c = m_dict[code];

                    y = m + 2 * h + i * (h + m);
                    g.FillRectangle(new SolidBrush(c), x, y, w, h);
                    g.DrawRectangle(Pens.Black, x, y, w, h);

                    str = string.Format("{0}", i);
                    stringSize = g.MeasureString(str, font);
                    // The sub-domain index is centred inside its swatch.
                    g.DrawString(str, font, Brushes.Black, x + (w - stringSize.Width) / 2, y + (h - stringSize.Height) / 2);

                    if (m_domains != null && i < m_domains.Count)
                    {
                        str = m_domains[i].Count.ToString();
                        stringSize = g.MeasureString(str, font);
                        // Each count is right-aligned to stringX, and the word "cells" follows
                        // after one space width.
                        g.DrawString(str, font, Brushes.Black, stringX - stringSize.Width, y);
                        g.DrawString("cells", font, Brushes.Black, stringX + spaceX, y);
                    }
                    else
                    {
                        str = string.Format("Sub-domain {0}", i);
                        g.DrawString(str, font, Brushes.Black, x + w + m, y);
                    }
                }
            }
            else
            {
                // Default key: the two background colours used by the active/inactive view.
                string[] levels = new string[] { "Active cell", "Inactive cell" };
                Color[] colors = new Color[2] { m_BgActive, m_BgInactive };
                for (int n = 0; n < 2; n++)
                {
                    y = m + 2 * h + n * (h + m);
                    g.FillRectangle(new SolidBrush(colors[n]), x, y, w, h);
                    g.DrawRectangle(Pens.Black, x, y, w, h);
                    g.DrawString(levels[n], font, Brushes.Black, x + w + m, y);
                }
            }
        }

        public override void Draw(Viewer viewer)
        {
            // A hidden layer and a layer without a grid draw nothing.
            if (!m_visible) return;

            if (m_grd == null) return;

            UpdateTransformations(viewer);

            // Cell geometry is rebuilt only when no display list id is held; otherwise the stored
            // list is replayed unchanged. As a result, a mode or colour change must clear the list
            // before it takes effect.
            if (m_gl_id <= 0)
            {
                switch (m_view_opt)
                {
                    case 1:
                        DrawCellCodes(viewer);
                        break;
                    case 2:
                        DrawSubDomainNew(viewer);
                        break;
                    default:
                        DrawCellMap(viewer);
                        break;
                }
            }

            CallDisplayList();

            // Labels are drawn every frame outside the display list.
            if (IsLabeled)
            {
                m_label_list.Draw(viewer, null, false);
            }
        }

        /// <summary>
        /// Fills each cell with its active or inactive colour, then optionally outlines it,
        /// recording both into the display list.
        /// </summary>
        public void DrawCellMap(Viewer viewer)
        {
            // Corner signs listed in order (-1,-1), (1,-1), (1,1), (-1,1), so each quad and line
            // loop runs around the cell without crossing itself.
            int[] dirX = new int[4] { -1, 1, 1, -1 };
            int[] dirY = new int[4] { -1, -1, 1, 1 };
            Color color;
            int col, row;
            float scaleX = 0.5f, scaleY = 0.5f, dx = 1, dy = 1;

            if (!m_IsRegular)
            {
                // Irregular mode scales each half-width by the cell size relative to the largest
                // cell; for example, with a largest DX of 200 and a cell DX of 100, dx = 0.5 / 200
                // * 100 = 0.25, so the cell is half a unit wide.
                scaleX = 0.5f / m_DX;
                scaleY = 0.5f / m_DY;
            }

            BeginDisplayList();
            GL.Begin(PrimitiveType.Quads);
            foreach (Cell cell in m_grd.Cells)
            {
                col = cell.Col;
                row = cell.Row;

                if (!m_IsRegular)
                {
                    dx = scaleX * cell.DX;
                    dy = scaleY * cell.DY;
                }
                else
                {
                    dx = scaleX;
                    dy = scaleY;
                }

                color = cell.IsActive ? m_BgActive : m_BgInactive;

                GL.Color3(color);
                for (int n = 0; n < 4; n++)
                {
                    viewer.Vertex(col + dirX[n] * dx, row + dirY[n] * dy, 0);
                }
            }
            GL.End();

            // Outlines need outlining turned on and a visible line style; each cell gets its own
            // line loop.
            if (m_cell_outline && m_line.Width > 0 && m_line.Color != Color.Transparent)
            {
                GL.LineWidth(m_line.Width);
                GL.Color3(m_line.Color);
                foreach (Cell cell in m_grd.Cells)
                {
                    col = cell.Col;
                    row = cell.Row;

                    if (!m_IsRegular)
                    {
                        dx = scaleX * cell.DX;
                        dy = scaleY * cell.DY;
                    }
                    else
                    {
                        dx = scaleX;
                        dy = scaleY;
                    }

                    GL.Begin(PrimitiveType.LineLoop);
                    for (int n = 0; n < 4; n++)
                    {
                        viewer.Vertex(col + dirX[n] * dx, row + dirY[n] * dy, 0);
                    }
                    GL.End();
                }
            }
            EndDisplayList();
        }

        /// <summary>
        /// Colours every column 1..IC of every row 1..JC by the grid code at that position, always
        /// using unit squares whatever IsRegular says.
        /// </summary>
        public void DrawCellCodes(Viewer viewer)
        {
            int[] dirX = new int[4] { -1, 1, 1, -1 };
            int[] dirY = new int[4] { -1, -1, 1, 1 };
            Color color;
            int i;
            int j;
            int code;
            float scaleX = 0.5f, scaleY = 0.5f;

            BeginDisplayList();
            GL.Begin(PrimitiveType.Quads);
            for (i = 0; i < m_grd.JC; i++)
            {
                j = i + 1;
                for (int k = 0; k < m_grd.IC; k++)
                {
                    int l = k + 1;
                    code = m_grd.Code(l, j);

                    // The code is used directly as a palette index, so it must be between 0 and 9.
                    color = m_colors[code];

                    GL.Color3(color);
                    for (int n = 0; n < 4; n++)
                    {
                        viewer.Vertex(l + dirX[n] * scaleX, j + dirY[n] * scaleY, 0);
                    }
                }
            }
            GL.End();

            // This outline pass depends only on the line style, not on IsOutlined, and uses fixed
            // half-unit sizes.
            if (m_line.Width > 0 && m_line.Color != Color.Transparent)
            {
                GL.LineWidth(m_line.Width);
                GL.Color3(m_line.Color);
                foreach (Cell cell in m_grd.Cells)
                {
                    var col = cell.Col;
                    var row = cell.Row;

                    GL.Begin(PrimitiveType.LineLoop);
                    for (int n = 0; n < 4; n++)
                    {
                        viewer.Vertex(col + dirX[n] * scaleX, row + dirY[n] * scaleY, 0);
                    }
                    GL.End();
                }
            }
            EndDisplayList();
        }

        /// <summary>
        /// Colours each active cell by the first sub-domain that contains it. Inactive cells, and
        /// every cell when no sub-domains are set, use the background colours.
        /// </summary>
        public void DrawSubDomainNew(Viewer viewer)
        {
            int[] dirX = new int[4] { -1, 1, 1, -1 };
            int[] dirY = new int[4] { -1, -1, 1, 1 };
            Color c;
            int col, row, code;

            bool hasSublist = m_domains != null;
            if (hasSublist)
            {
                // The IDs and colours are rebuilt each time this list is recorded, so sub-domains
                // get their numbers in list order.
                CreateColorTable();
            }

            float scaleX = 0.5f, scaleY = 0.5f, dx = 1, dy = 1;

            if (!m_IsRegular)
            {
                scaleX = 0.5f / m_DX;
                scaleY = 0.5f / m_DY;
            }

            BeginDisplayList();
            GL.Begin(PrimitiveType.Quads);
            foreach (Cell cell in m_grd.Cells)
            {
                col = cell.Col;
                row = cell.Row;

                if (!m_IsRegular)
                {
                    dx = scaleX * cell.DX;
                    dy = scaleY * cell.DY;
                }
                else
                {
                    dx = scaleX;
                    dy = scaleY;
                }

                if (cell.IsActive && hasSublist)
                {
                    // Code 0 means no sub-domain matched; since the keys start at 1, such a cell
                    // falls back to the active colour.
                    code = 0;

                    foreach (SubDomain subD in m_domains)
                    {
                        if (subD.Contains(cell.Col, cell.Row))
                        {
                            // Only the first matching sub-domain counts when sub-domains overlap.
                            code = subD.ID + 1;
                            break;
                        }
                    }

                    if (m_dict.ContainsKey(code))
                    {
                        c = m_dict[code];
                    }
                    else
                    {
                        c = m_BgActive;
                    }
                }
                else
                {
                    c = cell.IsActive ? m_BgActive : m_BgInactive;
                }

                GL.Color3(c);
                for (int n = 0; n < 4; n++)
                {
                    viewer.Vertex(col + dirX[n] * dx, row + dirY[n] * dy, 0);
                }
            }
            GL.End();

            if (m_cell_outline && m_line.Width > 0 && m_line.Color != Color.Transparent)
            {
                GL.LineWidth(m_line.Width);
                GL.Color3(m_line.Color);
                foreach (Cell cell in m_grd.Cells)
                {
                    col = cell.Col;
                    row = cell.Row;

                    if (!m_IsRegular)
                    {
                        dx = scaleX * cell.DX;
                        dy = scaleY * cell.DY;
                    }
                    else
                    {
                        dx = scaleX;
                        dy = scaleY;
                    }

                    GL.Begin(PrimitiveType.LineLoop);
                    for (int n = 0; n < 4; n++)
                    {
                        viewer.Vertex(col + dirX[n] * dx, row + dirY[n] * dy, 0);
                    }
                    GL.End();
                }
            }
            EndDisplayList();
        }

        /// <summary>
        /// Colours active cells by the domain number that the grid's decomposition assigns to each
        /// cell, used only when that decomposition has more than one domain.
        /// </summary>
        public void DrawSubDomainOld(Viewer viewer)
        {
            int[] dirX = new int[4] { -1, 1, 1, -1 };
            int[] dirY = new int[4] { -1, -1, 1, 1 };
            Color c;
            int col, row;

            bool hasSubDomains = m_grd.Decomp != null ? m_grd.Decomp.ND > 1 : false;
            if (hasSubDomains)
            {
                // The ramp spans 0 to the decomposition's cell count plus one, and domain codes
                // are placed along it.
                m_colorramp.SetLimits(0, m_grd.Decomp.Cells.Count + 1);
            }

            float scaleX = 0.5f, scaleY = 0.5f, dx = 1, dy = 1;

            if (!m_IsRegular)
            {
                scaleX = 0.5f / m_DX;
                scaleY = 0.5f / m_DY;
            }

            BeginDisplayList();
            GL.Begin(PrimitiveType.Quads);
            foreach (Cell cell in m_grd.Cells)
            {
                col = cell.Col;
                row = cell.Row;

                if (!m_IsRegular)
                {
                    dx = scaleX * cell.DX;
                    dy = scaleY * cell.DY;
                }
                else
                {
                    dx = scaleX;
                    dy = scaleY;
                }

                if (cell.IsActive && hasSubDomains)
                {
                    int code = cell.Domain;

                    if (code >= 0)
                    {
                        // A colour is computed from the ramp the first time a domain code is seen,
                        // then reused from m_dict.
                        if (m_dict.ContainsKey(code))
                        {
                            c = m_dict[code];
                        }
                        else
                        {
                            c = m_colorramp.Interpolate(code, false);
                            m_dict.Add(code, c);
                        }
                    }
                    else
                    {
                        // Cells with a negative domain code get Transparent.
                        c = Color.Transparent;
                    }
                }
                else
                {
                    c = cell.IsActive ? m_BgActive : m_BgInactive;
                }

                GL.Color3(c);
                for (int n = 0; n < 4; n++)
                {
                    viewer.Vertex(col + dirX[n] * dx, row + dirY[n] * dy, 0);
                }
            }
            GL.End();

            // As in the code view, the outline here ignores IsOutlined.
            if (m_line.Width > 0 && m_line.Color != Color.Transparent)
            {
                GL.LineWidth(m_line.Width);
                GL.Color3(m_line.Color);
                foreach (Cell cell in m_grd.Cells)
                {
                    col = cell.Col;
                    row = cell.Row;

                    if (!m_IsRegular)
                    {
                        dx = scaleX * cell.DX;
                        dy = scaleY * cell.DY;
                    }
                    else
                    {
                        dx = scaleX;
                        dy = scaleY;
                    }

                    GL.Begin(PrimitiveType.LineLoop);
                    for (int n = 0; n < 4; n++)
                    {
                        viewer.Vertex(col + dirX[n] * dx, row + dirY[n] * dy, 0);
                    }
                    GL.End();
                }
            }
            EndDisplayList();
        }


        /// <summary>
        /// Outlines one cell in immediate mode with the pen's width and colour, sized like the map
        /// cells so it overlays them exactly.
        /// </summary>
        public void DrawCell(View2D viewer, Cell cell, Pen pen)
        {
            int[] dirX = new int[4] { -1, 1, 1, -1 };
            int[] dirY = new int[4] { -1, -1, 1, 1 };

            float scaleX = 0.5f, scaleY = 0.5f;

            var col = cell.Col;
            var row = cell.Row;

            if (!m_IsRegular)
            {
                // The scale and the cell size are folded into one factor here, equal to the dx and
                // dy used by the map drawing.
                scaleX = 0.5f / m_DX * cell.DX;
                scaleY = 0.5f / m_DY * cell.DY;
            }

            GL.LineWidth(pen.Width);
            GL.Color3(pen.Color);

            GL.Begin(PrimitiveType.LineLoop);
            for (int n = 0; n < 4; n++)
            {
                viewer.Vertex(col + dirX[n] * scaleX, row + dirY[n] * scaleY, 0);
            }
            GL.End();
        }

        /// <summary>
        /// Fills the show cell in yellow and then outlines it with the layer line. This runs in
        /// immediate mode and is not stored in the display list.
        /// </summary>
        public void DrawShowCell(View2D viewer)
        {
            if (m_showIJ == null) return;

            int[] dirX = new int[4] { -1, 1, 1, -1 };
            int[] dirY = new int[4] { -1, -1, 1, 1 };

            float scaleX = 0.5f, scaleY = 0.5f;

            var col = m_showIJ.Col;
            var row = m_showIJ.Row;

            if (!m_IsRegular)
            {
                scaleX = 0.5f / m_DX * m_showIJ.DX;
                scaleY = 0.5f / m_DY * m_showIJ.DY;
            }

            GL.Color3(Color.Yellow);
            GL.Begin(PrimitiveType.Quads);
            for (int n = 0; n < 4; n++)
            {
                viewer.Vertex(col + dirX[n] * scaleX, row + dirY[n] * scaleY, 0);
            }
            GL.End();

            DrawCell(viewer, m_showIJ, m_line);
        }

        /// <summary>
        /// Only updates anything when a model is attached; the model's ICShow/JCShow and the
        /// highlighted cell are kept in step.
        /// </summary>
        public void SetShowCell(Cell cell)
        {
            if (m_model != null)
            {
                m_model.ICShow = cell.Col;
                m_model.JCShow = cell.Row;
                m_showIJ = cell;
            }
        }

        /// <summary>
        /// Cell centres lie on integer coordinates, so rounding gives the cell under the point;
        /// (3.4, 6.6) maps to column 3, row 7. Math.Round rounds halves to even, so 2.5 goes to 2.
        /// </summary>
        public override object GetGridCellAtPoint(Point3D pt, float tolerance)
        {
            if (m_grd == null) return null;

            var col = (int)Math.Round(pt.X);
            var row = (int)Math.Round(pt.Y);

            var cell = m_grd.Cell(col, row);

            return cell;
        }

        /// <summary>
        /// Returns the first block containing the truncated point, starting from index 1, so the
        /// entry at index 0 is never tested; a point at (3.9, 5.2) is tested as (3, 5).
        /// </summary>
        public object GetGridBlockAtPoint(Point3D pt)
        {
            if (m_grd == null || m_grd.Blocks == null) return null;

            for (int i = 1; i < m_grd.Blocks.Count; i++)
            {
                var block = m_grd.Blocks[i];
                if (block.Contains((int)pt.X, (int)pt.Y, 2))
                {
                    return block;
                }
            }
            return null;
        }

        /// <summary>
        /// Tries row + 1, then row - 1, then col + 1, then col - 1, and returns the first cell the
        /// grid has there, or null when none exists.
        /// </summary>
        public Cell GetNeighbourCell(int col, int row)
        {
            if (m_grd == null) return null;

            Cell nc = m_grd.Cell(col, row + 1);
            if (nc != null) return nc;

            nc = m_grd.Cell(col, row - 1);
            if (nc != null) return nc;

            nc = m_grd.Cell(col + 1, row);
            if (nc != null) return nc;

            nc = m_grd.Cell(col - 1, row);
            if (nc != null) return nc;

            return null;
        }

        public void AddNewCell(int col, int row)
        {
            if (m_grd == null) return;

            // The cell is marked active and the layer redrawn only when the grid returns a new
            // cell.
            var cell = m_grd.AddNewCell(col, row);
            if (cell != null)
            {
                cell.IsActive = true;
                ReDraw();
            }
        }


        /// <summary>
        /// Zoom to Layer is offered only in 2D views; the "-" item separates Remove from the other
        /// commands.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();

            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            if (!m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));

            return m_menu;
        }
    }
}
