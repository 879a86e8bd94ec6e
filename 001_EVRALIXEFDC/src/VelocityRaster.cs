using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC;

/// <summary>
/// NODE-CENTRED VELOCITY FIELD SAMPLED FROM CELL-CENTRED MODEL VELOCITY.
/// <para>
/// Model velocities are stored per cell, but the renderer needs a field on regular nodes.
/// This class owns that conversion and serves two consumers:
/// </para>
/// <list type="bullet">
/// <item><b>Glyphs</b> sample the raster at each pick position, so an arrow tracks the flowing
/// water and renders nothing over dry land.</item>
/// <item><b>Particles</b> advect on the same raster, which keeps them inside the wet mesh.</item>
/// </list>
/// <para>
/// THE FIELD IS MODEL-SPACE VELOCITY, scaled by the caller's conversion factor and per-axis
/// scales. No pixel scale appears, so frame-to-frame motion does not vary with zoom.
/// </para>
/// <para>
/// <see cref="Build"/> rebuilds the whole field from the grid in one pass.
/// </para>
/// </summary>
internal sealed class VelocityRaster
{
    // RASTER SIZING. The node spacing is not an input — it is derived from the cell sizes of
    // the data and bounded by a node budget, so it never depends on the viewport.

    /// <summary>
    /// The node budget that FIXES the raster's size — the only bound the build needs.
    /// <para>
    /// When the spacing derived from the cell size would exceed this many nodes, the spacing
    /// grows until the raster fits, so a domain of any size builds at a bounded cost.
    /// </para>
    /// </summary>
    private const int MaxNodes = 1_048_576;

    /// <summary>
    /// Nodes per cell edge the build aims for: the spacing is half the representative cell
    /// size, i.e. about four nodes per cell.
    /// </summary>
    private const int NodesPerCell = 2;

    /// <summary>The smallest raster that still describes the domain as a field. A pathologically
    /// strung-out mesh could otherwise plan a sliver of nodes; below this the spacing is set so
    /// that the shorter side spans this many nodes.</summary>
    private const int MinNodes = 8;

    /// <summary>
    /// The percentile of cell sizes the raster spacing resolves.
    /// <para>
    /// Cells are not uniform, and the fine cells are often where velocity matters most. Using
    /// a low percentile of the cell sizes rather than their mean keeps the fine cells above one
    /// node each, so they do not show runs of identical nearest-node velocities.
    /// </para>
    /// <para>A STATISTIC OF THE *DATA*, not of the viewport: the raster depends on nothing the
    /// viewport can change, so panning and zooming never trigger a rebuild.
    /// </para>
    /// </summary>
    private const double SizePercentile = 0.05;

    /// <summary>
    /// The most cells the percentiles SAMPLE. Larger meshes are read with a stride, which
    /// keeps the sort cheap while the percentiles stay representative.
    /// </summary>
    private const int MaxSizeSamples = 20000;

    /// <summary>
    /// Speed percentiles: <see cref="LoPercentile"/>/<see cref="HiPercentile"/> give the glyph
    /// scaling range, <see cref="RampLoPercentile"/>/<see cref="RampHiPercentile"/> anchor the
    /// colour ramp. Percentiles rather than extremes keep a few outlying cells from
    /// dominating the scale.
    /// </summary>
    private const double LoPercentile = 0.10;
    private const double HiPercentile = 0.90;
    private const double RampLoPercentile = 0.25;
    private const double RampHiPercentile = 0.75;

    // ── GEOMETRY ────────────────────────────────────────────────────────────
    // Row-major, (x,y) = ORIGIN + index*spacing.
    private double m_x0, m_y0, m_h;
    private int m_nx, m_ny;

    // ── SPEED STATISTICS ────────────────────────────────────────────────────
    private float m_vMax;
    private float m_vLo;
    private float m_vHi;
    private float m_rampLo;
    private float m_rampHi;

    // ── NODE FIELD: velocity AND wet flag, row-major: offset = py*NX + px ─────
    // A node covered by no cell is 0 in wet[], and sampling never reads its velocity.
    private float[] m_vx = Array.Empty<float>(), m_vy = Array.Empty<float>();
    private byte[] m_wet = Array.Empty<byte>();

    // ── CELL INDEX: spatial query and per-cell velocity ─────────────────────
    private readonly CellIndex m_index = new();
    private float[] m_cellVx = Array.Empty<float>();
    private float[] m_cellVy = Array.Empty<float>();

    // ── CELL-SIZE SAMPLE (consumed immediately by ResolveCellSize) ──────────
    private double[] m_sizes = Array.Empty<double>();

    // ── speed sample for the percentiles ────────────────────────────────────
    private double[] m_speeds = Array.Empty<double>();

    // ── SPATIAL QUERY SCRATCH — single-threaded (the render thread), so share via refill ─
    private readonly List<int> m_candidates = new();
    private readonly HashSet<int> m_seen = new();

    // ── ACCESSORS ────────────────────────────────────────────────────────────
    public double Spacing => m_h;
    public float VMax => m_vMax;
    public float VLo => m_vLo;
    public float VHi => m_vHi;
    public float RampLo => m_rampLo;
    public float RampHi => m_rampHi;
    public int NX => m_nx;
    public int NY => m_ny;

    /// <summary>True once <see cref="Build"/> has produced a usable field.</summary>
    public bool IsReady { get; private set; }

    /// <summary>
    /// Bumped once per completed build. A consumer holding its own derived state compares
    /// this and rebuilds.
    /// </summary>
    public int Revision { get; private set; }

    // ── BUILD — rasterise model-space velocity into the node field ──────────

    /// <summary>
    /// Build the raster from per-cell velocities in model space.
    /// </summary>
    /// <param name="grid">The grid — node spacing is derived from its cell sizes.</param>
    /// <param name="values">Per-cell rows indexed by <c>ID - 1</c>; <c>[1]</c> and <c>[2]</c>
    /// are the velocity components. Read in place.</param>
    /// <param name="toModelSpeed">Unit conversion factor applied to both components.</param>
    /// <param name="sx">Scale applied to the x component.</param>
    /// <param name="sy">Scale applied to the y component.</param>
    public void Build(Grid grid, float[][] values, double toModelSpeed, double sx, double sy)
    {
        // Reset before any early return, so a build that gives up leaves IsReady false and zeroed
        // statistics rather than the previous build's values.
        IsReady = false;
        m_vMax = 0f; m_vLo = 0f; m_vHi = 0f; m_rampLo = 0f; m_rampHi = 0f;
        if (grid == null || values == null) return;

        int ic = grid.IC, jc = grid.JC;
        double width = grid.Xmax - grid.Xmin, height = grid.Ymax - grid.Ymin;
        // The raster covers the grid's own extent.
        if (!(width > 0) || !(height > 0) || ic < 1 || jc < 1) return;

        // Size the raster from the DATA (see SizePercentile) — no viewport argument, so the
        // raster cannot depend on it either.
        double cellSize = ResolveCellSize(grid, width, height, ic, jc);
        // A degenerate cell size or extent stops the build here, and the field stays not ready.
        if (!ResolveGeometry(cellSize, grid.Xmin, grid.Ymin, width, height)) return;

        // Only the first NX*NY entries are live, because the buffers are grown and never shrunk.
        // m_vx and m_vy are not cleared: sampling reads a node's velocity only where its wet flag
        // is 1.
        Array.Clear(m_wet, 0, m_nx * m_ny);

        m_index.Build(grid, cellSize);

        int n = grid.Cells.Count;
        if (m_cellVx.Length < n)
        {
            m_cellVx = new float[n];
            m_cellVy = new float[n];
        }
        // NaN marks "no velocity" so the resample tells a genuine zero flow from an empty slot.
        Array.Fill(m_cellVx, float.NaN, 0, n);
        // The speed statistics sample with a stride on large meshes (see MaxSizeSamples).
        int stride = n > MaxSizeSamples ? n / MaxSizeSamples + 1 : 1;
        // One slot per ordinal divisible by stride. For n = 50,000 and stride 3 that is 16,667
        // slots, which are exactly the ordinals 0 to 49,998.
        int check = n / stride + 1;
        if (m_speeds.Length < check) m_speeds = new double[check];

        int sCount = 0;
        bool any = false;
        // i counts every cell, skipped ones included, so it stays the ordinal into grid.Cells. The
        // m_cellVx/m_cellVy arrays are indexed by this ordinal, not by ID.
        int i = -1;

        foreach (Cell c in grid.Cells)
        {
            i++;
            if (c == null || !c.IsPlotted) continue;

            // values is indexed by ID - 1, which is not the ordinal. A cell whose ID falls outside
            // values gets no velocity.
            int id = c.ID - 1;
            if (id < 0 || id >= values.Length) continue;

            float[] v = values[id];
            if (v == null || v.Length < 3) continue;

            double fac = v[1] * toModelSpeed * sx, fac2 = v[2] * toModelSpeed * sy;
            // A NaN in a raster poisons every sample. Drop the cell rather than the field.
            if (double.IsNaN (fac) || double.IsNaN (fac2) || double.IsInfinity (fac) || double.IsInfinity (fac2)) continue;

            m_cellVx[i] = (float)fac;
            m_cellVy[i] = (float)fac2;
            any = true;

            ScatterCell(c, (float)fac, (float)fac2);

            // The stride is applied to the ordinal, so dry or dropped cells that land on a stride
            // slot simply shrink the sample. The sCount check keeps writes inside the buffer.
            if (i % stride == 0 && sCount < m_speeds.Length)
                m_speeds[sCount++] = Math.Sqrt (fac * fac + fac2 * fac2);
        }

        // Glyph-scaling range AND the colour-ramp anchors, all from
        // the one sort. Percentiles ignore the mesh's outliers: one extreme node would
        // otherwise make every ordinary glyph invisible.
        if (sCount > 0)
        {
            // Only the first sCount entries belong to this build. Entries past them are left over
            // from earlier builds.
            Array.Sort(m_speeds, 0, sCount);
            m_vLo = Percentile(sCount, LoPercentile);
            m_vHi = Percentile(sCount, HiPercentile);
            m_rampLo = Percentile(sCount, RampLoPercentile);
            m_rampHi = Percentile(sCount, RampHiPercentile);
        }

        // A build where every cell was dropped still bumps Revision, but the field stays not
        // ready.
        IsReady = any;
        Revision++;
    }

    // ── RESAMPLE — bilinear across wet nodes, nearest-cell fallback ─────────

    /// <summary>
    /// Sample the field at model (x,y) for advection. DRY OR OUTSIDE the mesh → false,
    /// so the caller kills the particle rather than holding it in the last cell it saw.
    /// </summary>
    public bool TrySample(double x, double y, out double vx, out double vy)
    {
        vx = 0; vy = 0;
        if (!IsReady) return false;

        // Bilinear over the wet corners, renormalised by their weight, so dry corners do not
        // blend zeros into the velocity near the edge of the wet mesh.
        double gx = (x - m_x0) / m_h, gy = (y - m_y0) / m_h;
        int ix = (int)Math.Floor(gx), iy = (int)Math.Floor(gy);

        // Outside the node grid: fall back to the containing cell.
        if (ix < 0 || iy < 0 || ix + 1 >= m_nx || iy + 1 >= m_ny)
            return SampleCell(x, y, out vx, out vy);

        double fx = gx - ix, fy = gy - iy;
        int i00 = iy * m_nx + ix, i10 = i00 + 1, i01 = i00 + m_nx, i11 = i01 + 1;

        // wsum accumulates the weight of the wet corners actually used.
        double ax = 0, ay = 0, wsum = 0;
        Accumulate (i00, (1 - fx) * (1 - fy), ref ax, ref ay, ref wsum);
        Accumulate (i10, fx * (1 - fy), ref ax, ref ay, ref wsum);
        Accumulate (i01, (1 - fx) * fy, ref ax, ref ay, ref wsum);
        Accumulate (i11, fx * fy, ref ax, ref ay, ref wsum);

        // With all four corners dry, the containing cell's own velocity is used. This covers a
        // narrow cell that contains no node.
        if (wsum <= 0) return SampleCell(x, y, out vx, out vy);   // no wet corner
        vx = ax / wsum;
        vy = ay / wsum;
        return true;
    }

    /// <summary>
    /// Ordinals of the cells with velocity whose bounds overlap the box, sorted ascending.
    /// </summary>
    public void CollectCells(double minX, double minY, double maxX, double maxY, List<int> into)
    {
        into.Clear();
        if (!IsReady) return;

        m_index.CollectOverlapping(minX, minY, maxX, maxY, m_candidates, m_seen);

        for (int k = 0; k < m_candidates.Count; k++)
        {
            int index = m_candidates[k];
            // An ordinal past the velocity buffer, or one holding NaN, has no velocity and is left
            // out.
            if (index >= m_cellVx.Length || float.IsNaN(m_cellVx[index])) continue;
            into.Add(index);
        }

        // The spatial candidate set is in bucket order; sorted for a result that is reproducible
        // run to run.
        into.Sort();
    }

    public bool TryCellBounds(int ordinal, out double minX, out double minY, out double maxX, out double maxY)
    {
        minX = minY = maxX = maxY = 0;
        Cell c = m_index.CellAt(ordinal);
        if (c is null) return false;
        CellIndex.Bounds (c, out minX, out minY, out maxX, out maxY);
        return true;
    }

    public double CellArea(int ordinal)
    {
        return CellIndex.Area (m_index.CellAt (ordinal));
    }

    /// <summary>Cell speed from the stored field; 0 when the ordinal holds no velocity.</summary>
    public double CellSpeed(int ordinal)
    {
        if (ordinal < 0 || ordinal >= m_cellVx.Length) return 0;
        float vx = m_cellVx[ordinal];
        if (float.IsNaN(vx)) return 0;
        float vy = m_cellVy[ordinal];
        return Math.Sqrt((double)vx * vx + (double)vy * vy);
    }

    /// <summary>Whether (x,y) lies in cell <paramref name="ordinal"/>.</summary>
    public bool CellContains(int ordinal, double x, double y)
    {
        return CellIndex.Contains (m_index.CellAt (ordinal), x, y);
    }

    private bool SampleCell(double x, double y, out double vx, out double vy)
    {
        vx = vy = 0;
        int idx = FindContributingCell(x, y);
        if (idx < 0) return false;
        vx = m_cellVx[idx]; vy = m_cellVy[idx];
        return true;
    }

    /// <summary>Wet test at the nearest node — a point over dry land is false, and so is a
    /// point past the raster.</summary>
    public bool IsWet(double x, double y)
    {
        if (!IsReady) return false;
        // This is the nearest node only, with no cell fallback. A point in a cell too thin to
        // cover a node can be false here while TrySample still returns true.
        int px = (int)Math.Round((x - m_x0) / m_h), py = (int)Math.Round((y - m_y0) / m_h);
        if (px < 0 || py < 0 || px >= m_nx || py >= m_ny) return false;
        return m_wet[py * m_nx + px] != 0;
    }

    /// <summary>TRUE area-containment: the query point lies inside a cell that carries
    /// a velocity.
    /// </summary>
    public bool IsInside(double x, double y)
    {
        return FindContributingCell(x, y) >= 0;
    }

    // The cell containing (x,y), or -1 when there is none or it carries no velocity.
    private int FindContributingCell(double x, double y)
    {
        if (!IsReady) return -1;
        int idx = m_index.FindCell (x, y);
        if (idx < 0 || idx >= m_cellVx.Length) return -1;
        // NaN = no velocity.
        return float.IsNaN (m_cellVx[idx]) ? -1 : idx;
    }

    private void Accumulate (int offset, double weight, ref double ax, ref double ay, ref double wsum)
    {
        // A zero weight, such as fx exactly 0, adds nothing. Skipping it also keeps wsum at
        // exactly the weight of the wet corners used.
        if (weight <= 0 || m_wet[offset] == 0) return;
        ax += weight * m_vx[offset];
        ay += weight * m_vy[offset];
        wsum += weight;
    }

    private double ResolveCellSize (Grid grid, double width, double height, int ic, int jc)
    {
        // Example: width 1000 with IC 100 and height 500 with JC 100 gives min(10, 5) = 5.
        double fallback = Math.Min (width / ic, height / jc);

        List<Cell> cells = grid.Cells;
        int n = cells.Count;
        if (n < 1) return fallback;

        // SAMPLE, then SORT (see MaxSizeSamples).
        int stride = n > MaxSizeSamples ? n / MaxSizeSamples + 1 : 1;
        int check = n / stride + 1;
        if (m_sizes.Length < check) m_sizes = new double[check];

        int cnt = 0;
        for (int i = 0; i < n && cnt < m_sizes.Length; i += stride)
        {
            Cell c = cells[i];
            if (c is null || !c.IsPlotted) continue;

            // Representative size: the geometric mean of the cell's DX and DY.
            double size = Math.Sqrt ((double)c.DX * c.DY);
            if (size <= 0 || double.IsInfinity (size)) continue;
            m_sizes[cnt++] = size;
        }
        if (cnt < 1) return fallback;

        Array.Sort (m_sizes, 0, cnt);
        // Example: cnt = 200 gives index 10, the 11th smallest size. The clamp keeps cnt = 1 at
        // index 0.
        int index = (int)(SizePercentile * cnt);
        return m_sizes[Math.Clamp (index, 0, cnt - 1)];
    }

    private float Percentile(int n, double fraction)
    {
        // Floor index into the sorted prefix. Example: n = 10 and fraction 0.9 give index 9, the
        // largest sample.
        int index = (int)(fraction * n);
        return (float)m_speeds[Math.Clamp(index, 0, n - 1)];
    }

    /// <summary>
    /// Derive the raster spacing and dimensions from the cell size, bounded by the node budget.
    /// <para>
    /// The spacing starts at <c>cellSize / NodesPerCell</c>; if that exceeds
    /// <see cref="MaxNodes"/> it grows until the raster fits, and if either axis then falls
    /// below <see cref="MinNodes"/> the shorter side is spread over that many nodes.
    /// </para>
    /// </summary>
    /// <remarks>
    /// Returns false on a degenerate size or extent rather than dividing through it.
    /// </remarks>
    private bool ResolveGeometry (double cellSize, double xmin, double ymin, double width, double height)
    {
        if (!(cellSize > 0)) return false;

        // NodesPerCell nodes along each cell edge.
        double spacing = cellSize / NodesPerCell;

        // The +1 puts nodes on both ends of the extent. Example: width 10 with spacing 2.5 gives 4
        // + 1 = 5 nodes, at 0, 2.5, 5, 7.5 and 10.
        int nx = (int)Math.Ceiling (width / spacing) + 1;
        int ny = (int)Math.Ceiling (height / spacing) + 1;

        // Enforce the budget. Scale by the square root of the overshoot, not the ratio — the
        // raster is two-dimensional, so halving both axes is what quarters the count.
        long nodes = (long)nx * ny;
        if (nodes > MaxNodes)
        {
            // Example: a planned 4,194,304 nodes is four times MaxNodes, so the spacing doubles
            // and each axis roughly halves.
            spacing *= Math.Sqrt (nodes / (double)MaxNodes);
            nx = (int)Math.Ceiling (width / spacing) + 1;
            ny = (int)Math.Ceiling (height / spacing) + 1;
        }

        // A strung-out mesh could leave an axis with too few nodes;
        // spread the shorter side over MinNodes nodes instead.
        if (nx < MinNodes || ny < MinNodes)
        {
            // Seven intervals plus the end node give exactly MinNodes = 8 nodes across the shorter
            // side.
            spacing = Math.Min (width, height) / (MinNodes - 1);
            if (!(spacing > 0)) return false;   // extent mirrors cellSize's guard
            nx = (int)Math.Ceiling (width / spacing) + 1;
            ny = (int)Math.Ceiling (height / spacing) + 1;
        }

        m_nx = nx; m_ny = ny; m_h = spacing;
        m_x0 = xmin; m_y0 = ymin;

        // Grown, never shrunk, so repeated builds reuse the buffers.
        int cells = m_nx * m_ny;
        // The three buffers are always reallocated together, so checking one length covers all of
        // them.
        if (m_wet.Length < cells)
        {
            m_vx = new float[cells];
            m_vy = new float[cells];
            m_wet = new byte[cells];
        }

        return true;
    }

    // ── WET MASK — this is what makes the layer "the wet mesh" ──────────────

    /// <summary>
    /// Scatter one cell's velocity into its wet nodes.
    /// <para>
    /// Only the nodes inside the cell's bounding box are tested, so the cost is proportional
    /// to the nodes each cell covers rather than nodes × cells.
    /// </para>
    /// <para>
    /// A node midway between cells is covered by neither and stays dry, so the wet field hugs
    /// the cells from the inside by up to one node. Where cells overlap, the one scattered
    /// last wins. The cell's speed also updates <see cref="VMax"/>.
    /// </para>
    /// </summary>
    private void ScatterCell(Cell cell, float vx, float vy)
    {
        // Node range the cell's bounding box covers, clamped to the raster.
        CellIndex.Bounds(cell, out double bx0, out double by0, out double bx1, out double by1);
        // Floor on the low side and Ceiling on the high side, so nodes lying exactly on the
        // bounding-box edge are still tested.
        int pxMin = (int)Math.Floor((bx0 - m_x0) / m_h);
        int pxMax = (int)Math.Ceiling((bx1 - m_x0) / m_h);
        int pyMin = (int)Math.Floor((by0 - m_y0) / m_h);
        int pyMax = (int)Math.Ceiling((by1 - m_y0) / m_h);
        if (pxMin < 0) pxMin = 0; if (pyMin < 0) pyMin = 0;
        if (pxMax >= m_nx) pxMax = m_nx - 1;
        if (pyMax >= m_ny) pyMax = m_ny - 1;

        for (int py = pyMin; py <= pyMax; py++)
        {
            double wy = m_y0 + py * m_h;
            int row = py * m_nx;
            for (int px = pxMin; px <= pxMax; px++)
            {
                double wx = m_x0 + px * m_h;
                // The bounding box only limits the loop. A node is wet only if it lies inside the
                // cell itself.
                if (!CellIndex.Contains(cell, wx, wy)) continue;

                int off = row + px;
                // A later cell overwrites an earlier one at a shared node.
                m_vx[off] = vx;
                m_vy[off] = vy;
                m_wet[off] = 1;
            }
        }

        // VMax is taken from every scattered cell, not the strided sample, so it is the true
        // maximum, unlike the percentiles.
        float spd = (float)Math.Sqrt((double)vx * vx + (double)vy * vy);
        if (spd > m_vMax) m_vMax = spd;
    }
}
