using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A map layer drawing a cell-based map of a grid: each cell is a filled quad of its column/row
    /// extent, colored by <i>Active/Inactive</i> state, by its code, or by its SUBDOMAIN;
    /// with optional per-cell outlines.
    /// </summary>
    public sealed class CellMapMapLayer : MapLayer
    {
        /// <summary>Creates an empty, non-selectable layer with default colors.</summary>
        public CellMapMapLayer()
        {
            Name = "CellMap";
            IsSelectable = false;
        }

        /// <summary>The grid to draw; null draws nothing.</summary>
        public Grid? Grid { get; set; }

        /// <summary>
        /// The fill mode: 0 Active/Inactive, 1 Code, 2 SUBDOMAIN.
        /// </summary>
        public int ViewOption { get; set; }

        /// <summary>
        /// Whether the grid has a regular (uniform) cell extent; passed on to the cell quad geometry.
        /// </summary>
        public bool IsRegular { get; set; } = true;

        /// <summary>The largest of the cell column extents.</summary>
        public float MaxDX { get; set; }

        /// <summary>The largest of the cell row extents.</summary>
        public float MaxDY { get; set; }

        /// <summary>The code colors, indexed by cell code.</summary>
        public Color[]? CodeColors { get; set; }

        /// <summary>Active cell color. Default LightYellow.</summary>
        public Color ActiveColor { get; set; } = Color.LightYellow;

        /// <summary>Inactive cell color. Default LightGray.</summary>
        public Color InactiveColor { get; set; } = Color.LightGray;

        /// <summary>Sliver-cell color. Default Magenta.</summary>
        public Color SliverColor { get; set; } = Color.Magenta;

        /// <summary>The pen the per-cell outlines are drawn with. Default black.</summary>
        public PenStyle OutlinePen { get; set; } = new(Color.Black);

        /// <summary>The fill per domain ID in the SUBDOMAIN view; a domain without an entry takes
        /// <see cref="ActiveColor"/>.</summary>
        public IReadOnlyDictionary<int, System.Drawing.Color>? DomainColors { get; set; }

        /// <summary>The subdomain regions, in stored order (the SUBDOMAIN view's domain map).
        /// Unused when a per-cell domain grid is supplied via <see cref="CellDomains"/>.</summary>
        public IReadOnlyList<SubDomain>? SubDomains { get; set; }

        /// <summary>
        /// The per-cell subdomain assignment, indexed by <c>ID - 1</c>: <c>0</c> for background, else the owning
        /// subdomain's <c>ID + 1</c>. Wins over <see cref="SubDomains"/> when supplied. Null when not used.
        /// </summary>
        public int[]? CellDomains { get; set; }

        /// <summary>Draw per-cell outlines along with fills. Default false.</summary>
        public bool OutlineCells { get; set; }

        /// <summary>Draws the grid, its fills, then the per-cell outlines.</summary>
        public override void Render(IRenderContext ctx, IViewport view)
        {
            if (Grid is not { } grid)
            {
                return;
            }

            // Only 1 selects the code view. Every other value goes to RenderCellFills, where only
            // 2 uses domain colours, so any value besides 1 and 2 draws Active/Inactive.
            if (ViewOption == 1)
            {
                RenderCellCodes(ctx, grid);
                return;
            }

            RenderCellFills(ctx, grid);
        }

        /// <summary>Fills the cell polygons: the SUBDOMAIN view's domain colors, else the Active/Inactive
        /// colors; then the optional outlines.</summary>
        private void RenderCellFills(IRenderContext ctx, Grid grid)
        {
            // The domain colors apply only in the SUBDOMAIN view with domains supplied.
            bool keyed = ViewOption == 2 && (CellDomains != null || SubDomains != null);
            // The span is allocated once outside the loop and refilled per cell, because a
            // stackalloc inside the loop would keep growing the stack.
            Span<Vector3d> quad = stackalloc Vector3d[4];
            foreach (Cell cell in grid.Cells)
            {
                Color color;
                // Inactive cells take InactiveColor in every view. Slivers are coloured only
                // outside the keyed view.
                if (keyed && cell.IsActive)
                {
                    // Without DomainColors, or without an entry for the ID (background 0
                    // included), the cell takes ActiveColor.
                    color = DomainColors is not null && DomainColors.TryGetValue(DomainOf(cell), out Color c) ? c : ActiveColor;
                }
                else if (cell.IsActive)
                {
                    color = cell.IsSliver ? SliverColor : ActiveColor;
                }
                else
                {
                    color = InactiveColor;
                }

                CellQuad(quad, cell);
                ctx.FillPolygon(quad, new FillStyle(color));
            }

            if (OutlineCells)
            {
                RenderOutlines(ctx, grid, scaled: true);
            }
        }

        /// <summary>
        /// The domain ID of a cell for the SUBDOMAIN view. When a
        /// per-cell grid is supplied (<see cref="CellDomains"/>, indexed by <c>ID - 1</c>: 0 background, else
        /// <c>ID + 1</c>) it is a direct lookup, 0 when out of range.
        /// Otherwise, probes each stored subdomain's region at the cell's column/row in stored order;
        /// first match wins, else 0 (background).
        /// </summary>
        private int DomainOf(Cell cell)
        {
            int[]? assignment = CellDomains;
            if (assignment is not null)
            {
                // IDs are 1-based. An ID outside the array, including 0, reads as background 0.
                int i = cell.ID - 1;
                return i >= 0 && i < assignment.Length ? assignment[i] : 0;
            }

            // This is reached only in the keyed view with CellDomains null, so SubDomains is
            // non-null here.
            foreach (SubDomain s in SubDomains)
            {
                if (s.Contains(cell.Col, cell.Row))
                {
                    // Adding 1 keeps 0 free for background and matches the CellDomains encoding.
                    // For example, subdomain ID 0 yields 1.
                    return s.ID + 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// The Code view: fills the grid's full <c>IC x JC</c> bounds one unit cell per code, colored by
        /// <see cref="CodeColors"/>; then the optional outlines.
        /// </summary>
        private void RenderCellCodes(IRenderContext ctx, Grid grid)
        {
            Span<Vector3d> quad = stackalloc Vector3d[4];
            // This covers every position in the IC x JC bounds, with 1-based col/row. For example,
            // IC 4 and JC 3 give 12 quads.
            for (int j = 0; j < grid.JC; j++)
            {
                int row = j + 1;
                for (int i = 0; i < grid.IC; i++)
                {
                    int col = i + 1;
                    // CodeColors must be set and long enough for every code in the grid, or this
                    // indexing throws.
                    Color color = CodeColors![grid.Code(col, row)];
                    // Unit quads ignore cell extents, so the code view draws a uniform grid
                    // whatever IsRegular is.
                    UnitQuad(quad, col, row, false);
                    ctx.FillPolygon(quad, new FillStyle(color));
                }
            }

            if (OutlineCells)
            {
                // These outlines use unit quads to match the code fills, but they cover only
                // grid.Cells, not every IC x JC position.
                RenderOutlines(ctx, grid, scaled: false);
            }
        }

        /// <summary>Draws the outline around every cell with <see cref="OutlinePen"/>; the quad is outlined closed
        /// (corners 0-1-2-3-0).</summary>
        private void RenderOutlines(IRenderContext ctx, Grid grid, bool scaled)
        {
            // The span holds five vertices because the closed quad repeats its first corner.
            Span<Vector3d> quad = stackalloc Vector3d[5];
            foreach (Cell cell in grid.Cells)
            {
                if (scaled)
                {
                    CellQuad(quad, cell, closed: true);
                }
                else
                {
                    UnitQuad(quad, cell.Col, cell.Row, closed: true);
                }

                ctx.DrawPolyline(quad, OutlinePen);
            }
        }

        /// <summary>Fills in a cell's quad from its column/row and extents, with the layer-wide maxima
        /// and regularity.</summary>
        private void CellQuad(Span<Vector3d> quad, Cell cell, bool closed = false) =>
            CellQuadGeometry.Corners(quad, cell.Col, cell.Row, cell.DX, cell.DY,
                MaxDX, MaxDY, IsRegular, closed);

        /// <summary>Fills in the unit quad at a column/row, without extents; used by the code view
        /// and its outlines.</summary>
        private static void UnitQuad(Span<Vector3d> quad, int col, int row, bool closed) =>
            CellQuadGeometry.Corners(quad, col, row, 0f, 0f, 0f, 0f, true, closed);
    }
}
