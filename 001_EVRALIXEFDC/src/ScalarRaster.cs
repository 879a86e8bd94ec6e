using System.Collections.Generic;
using System;


namespace EVRALIX.EFDC
{
    // ============================================================
    // ScalarRaster — a regular resample of a cell-centered field, for reading a
    // scalar at a world position cheaply and continuously.
    //
    // Sampling a raster that was built once up front keeps the sample continuous
    // across cell boundaries and keeps it O(1): reading grid nodes rather than
    // walking a spatial index. Samples that miss the nodes fall back to the value
    // of the cell under the point.
    //
    // Values are stored in model units (the caller supplies the conversion factor).
    // Build() writes, TrySample() reads; no locking is done.
    // ============================================================
    internal sealed class ScalarRaster
    {
        // Cap on the node count, so the node buffers stay bounded whatever the
        // grid size.
        private const int MaxNodes = 1 << 20;

        // Nodes per representative cell size: the node spacing is that size divided
        // by this.
        private const int NodesPerCell = 2;

        // Fewest nodes per axis before the spacing falls back to the extent.
        private const int MinNodes = 8;

        // Fraction into the sorted sampled cell sizes that gives the representative
        // (fine) cell size.
        private const double SizePercentile = 0.05;

        // Cell-size sampling cap: the cells are sampled with a stride so the sizing
        // cost stays O(min(N, 20k)) in time and space.
        private const int MaxSizeSamples = 20000;

        // Percentiles for the normalization range, so a single extreme cell does not
        // blow out the contrast for every other cell.
        private const double LoPercentile = 0.10;
        private const double HiPercentile = 0.90;

        // Node grid bounds (from geometry) and spacing.
        private double m_x0, m_y0, m_h;
        private int m_nx, m_ny;

        // Node scalars in MODEL units, and a wet flag per node; nodes no cell
        // claimed stay dry and are left out of the bilinear blend.
        private float[] m_val = Array.Empty<float>();
        private byte[] m_wet = Array.Empty<byte>();

        // Normalization range (10–90 percentile of the sampled values), model units.
        private float m_minVal, m_maxVal;

        public double Spacing => m_h;
        public float MinVal => m_minVal;
        public float MaxVal => m_maxVal;
        public int NX => m_nx;
        public int NY => m_ny;

        public bool IsReady { get; private set; }

        // Bumped on every Build, so anything cached against this raster can tell it
        // has gone stale.
        public int Revision { get; private set; }

        private readonly CellIndex m_index = new CellIndex();
        private float[] m_cellVal = Array.Empty<float>();
        private double[] m_sizes = Array.Empty<double>();
        private double[] m_samples = Array.Empty<double>();

        // ------------------------------------------------------------
        // Build — resample `values` (one scalar per cell, indexed exactly as grid.Cells)
        // onto a regular node grid. `toModelUnits` converts each value into the model
        // units the nodes hold.
        // ------------------------------------------------------------
        public void Build(Grid grid, float[] values, double toModelUnits)
        {
            // Cleared first, so every early return leaves the raster not ready with a zero range.
            // Those returns also leave Revision unchanged.
            IsReady = false;
            m_minVal = 0;
            m_maxVal = 0;
            if (grid == null || values == null) return;

            int    IC = grid.IC;
            int    JC = grid.JC;
            double width  = grid.Xmax - grid.Xmin;
            double height = grid.Ymax - grid.Ymin;

            if (!(width > 0) || !(height > 0) || IC < 1 || JC < 1) return;

            double cellSize = ResolveCellSize(grid, width, height, IC, JC);
            // Geometry must be resolved before the clear below, because it sets m_nx and m_ny and
            // grows m_wet. m_val is not cleared, since only wet nodes are read.
            if (!ResolveGeometry(cellSize, grid.Xmin, grid.Ymin, width, height)) return;

            Array.Clear(m_wet, 0, m_nx * m_ny);

            // The index uses the representative cell size as its pitch, and it serves the
            // whole-cell fallback.
            m_index.Build(grid, cellSize);
            int cellCount = grid.Cells.Count;
            if (m_cellVal.Length < cellCount) m_cellVal = new float[cellCount];
            // NaN marks a cell with no usable value. FindContributingCell treats such a cell as a
            // miss.
            Array.Fill(m_cellVal, float.NaN, 0, cellCount);

            // Example: 50,000 cells give stride 3 and room for 16,667 samples, so about every
            // third cell feeds the percentiles.
            int stride = cellCount > MaxSizeSamples ? cellCount / MaxSizeSamples + 1 : 1;
            int sampleMax = cellCount / stride + 1;
            if (m_samples.Length < sampleMax) m_samples = new double[sampleMax];
            int sampleCount = 0;
            bool any = false;

            int ordinal = -1;
            foreach (var cell in grid.Cells)
            {
                ordinal++;
                // Cells past the end of `values` are skipped rather than read.
                if (cell == null || !cell.IsPlotted || ordinal >= values.Length) continue;

                double model = values[ordinal] * toModelUnits;
                // Non-finite values are dropped, so they neither mark nodes wet nor enter the
                // range.
                if (double.IsNaN(model) || double.IsInfinity(model)) continue;

                m_cellVal[ordinal] = (float)model;
                any = true;

                // Cells are scattered in grid.Cells order, so a node claimed by more than one cell
                // keeps the value of the last one.
                ScatterCell(cell, (float)model);
                if (ordinal % stride == 0 && sampleCount < m_samples.Length) m_samples[sampleCount++] = model;
            }

            // Normalize from the values that actually went in, so a dry-heavy layer
            // does not drag the range.
            if (sampleCount > 0)
            {
                Array.Sort(m_samples, 0, sampleCount);
                m_minVal = Percentile(sampleCount, LoPercentile);
                m_maxVal = Percentile(sampleCount, HiPercentile);
            }

            // A grid with no finite value stays not ready, but Revision still advances.
            IsReady = any;
            Revision++;
        }

        // Sample the field at a world position. A sample outside the node grid, or
        // with no wet node around it, falls back to the value of the cell under the
        // point. An interior sample blends the four surrounding nodes so the value
        // varies continuously instead of stepping from cell to cell.
        public bool TrySample(double x, double y, out double value)
        {
            value = 0;
            if (!IsReady) return false;

            double u = (x - m_x0) / m_h;
            double v = (y - m_y0) / m_h;
            int i0 = (int)Math.Floor(u);
            int j0 = (int)Math.Floor(v);

            // Both i0+1 and j0+1 must lie inside the grid. Samples in the last row or column
            // strip, as well as those outside, take the cell fallback.
            if (i0 < 0 || j0 < 0 || i0 + 1 >= m_nx || j0 + 1 >= m_ny)
                return SampleCell(x, y, out value);

            double fx = u - i0;
            double fy = v - j0;

            int n00 = j0 * m_nx + i0;
            int n10 = n00 + 1;
            int n01 = n00 + m_nx;
            int n11 = n01 + 1;

            // Wet-masked bilinear kernel: a dry node drops out of the sum and the rest
            // renormalize by the remaining weight, so a wet edge never blends in dry
            // nodes.
            double acc = 0;
            double wsum = 0;
            // Example: fx = 0.25 and fy = 0 with node n10 dry give acc = 0.75·v00 and wsum = 0.75,
            // so the result is v00.
            Accumulate(n00, (1 - fx) * (1 - fy), ref acc, ref wsum);
            Accumulate(n10, fx * (1 - fy), ref acc, ref wsum);
            Accumulate(n01, (1 - fx) * fy, ref acc, ref wsum);
            Accumulate(n11, fx * fy, ref acc, ref wsum);
            // Every node with weight is dry, so the value of the cell under the point is used
            // instead.
            if (wsum <= 0) return SampleCell(x, y, out value);
            value = acc / wsum;
            return true;
        }

        // Whole-cell fallback lookup: the value of the wet cell under the point.
        private bool SampleCell(double x, double y, out double value)
        {
            value = 0;
            int ordinal = FindContributingCell(x, y);
            if (ordinal < 0) return false;

            value = m_cellVal[ordinal];
            return true;
        }

        private int FindContributingCell(double x, double y)
        {
            if (!IsReady) return -1;

            int ordinal = m_index.FindCell(x, y);
            if (ordinal < 0 || ordinal >= m_cellVal.Length) return -1;
            if (!float.IsNaN(m_cellVal[ordinal])) return ordinal;

            return -1;
        }

        private void Accumulate(int offset, double weight, ref double acc, ref double wsum)
        {
            if (weight <= 0 || m_wet[offset] == 0) return;

            acc += weight * m_val[offset];
            wsum += weight;
        }

        // ------------------------------------------------------------
        // Representative cell size: the 5th percentile of sqrt(DX * DY) over a strided
        // sample of the plotted cells. With no usable cells it falls back to the
        // extent divided by the cell counts.
        private double ResolveCellSize(Grid grid, double width, double height, int ic, int jc)
        {
            // Example: width 1000 over IC 50 and height 400 over JC 40 give min(20, 10) = 10.
            double fallback = Math.Min(width / ic, height / jc);
            List<Cell> cells = grid.Cells;
            int cellCount = cells.Count;
            if (cellCount < 1) return fallback;

            int stride = cellCount > MaxSizeSamples
                ? cellCount / MaxSizeSamples + 1
                : 1;
            int sampleMax = cellCount / stride + 1;
            if (m_sizes.Length < sampleMax) m_sizes = new double[sampleMax];
            int sampleCount = 0;

            for (int ordinal = 0; ordinal < cellCount && sampleCount < m_sizes.Length; ordinal += stride)
            {
                Cell cell = cells[ordinal];
                if (cell == null || !cell.IsPlotted) continue;

                // Geometric mean of the two sides: DX 40 and DY 10 give 20. Zero and infinite
                // results are left out.
                double area = Math.Sqrt((double)cell.DX * cell.DY);
                if (area > 0 && !double.IsInfinity(area)) m_sizes[sampleCount++] = area;
            }
            if (sampleCount < 1) return fallback;

            Array.Sort(m_sizes, 0, sampleCount);
            // Example: 1,000 sizes give index 50. A single sample gives index 0 through the clamp.
            int index = (int)(SizePercentile * sampleCount);
            return m_sizes[Math.Clamp(index, 0, sampleCount - 1)];
        }

        // Value at the given fraction of the first n sorted samples.
        private float Percentile(int n, double fraction)
        {
            // Example: n = 20 gives index 2 for 0.10 and index 18 for 0.90. The clamp keeps n = 1
            // at index 0.
            int index = (int)(fraction * n);
            return (float)m_samples[Math.Clamp(index, 0, n - 1)];
        }

        // Fit the node grid to the bounding box of the grid. The spacing is the cell
        // size divided by NodesPerCell, widened so the node count stays under
        // MaxNodes. When that leaves fewer than 8 nodes on an axis, the spacing falls
        // back to a seventh of the shorter side.
        private bool ResolveGeometry(double cellSize, double xmin, double ymin, double width, double height)
        {
            if (!(cellSize > 0)) return false;

            // Example: cell size 20 gives h = 10, and a 1000 × 500 extent then has 101 × 51 nodes.
            double h = cellSize / NodesPerCell;

            // Enough nodes for the representative cell size, capped so the raster stays
            // bounded however big the grid is.
            int nx = (int)Math.Ceiling(width / h) + 1;
            int ny = (int)Math.Ceiling(height / h) + 1;
            long total = (long)nx * ny;
            if (total > MaxNodes)
            {
                h *= Math.Sqrt(total / (double)MaxNodes);
                nx = (int)Math.Ceiling(width / h) + 1;
                ny = (int)Math.Ceiling(height / h) + 1;
            }
            if (nx < 8 || ny < 8)
            {
                // A seventh of the shorter side gives that side Ceiling(7) + 1 = 8 nodes. Example:
                // a 70 × 35 extent gives h = 5 and 15 × 8 nodes.
                h = Math.Min(width, height) / 7.0;
                if (!(h > 0)) return false;
                nx = (int)Math.Ceiling(width / h) + 1;
                ny = (int)Math.Ceiling(height / h) + 1;
            }

            m_nx = nx;
            m_ny = ny;
            m_h = h;
            m_x0 = xmin;
            m_y0 = ymin;

            int count = m_nx * m_ny;
            // Buffers only grow, and a larger buffer is reused. m_val and m_wet are replaced
            // together so they keep the same length.
            if (m_wet.Length < count)
            {
                m_val = new float[count];
                m_wet = new byte[count];
            }
            return true;
        }

        // ------------------------------------------------------------
        // A wet cell donates its value to exactly the nodes whose positions lie
        // inside it, and marks them wet. Nodes no cell claims stay dry and are left
        // out of the blend in TrySample.
        private void ScatterCell(Cell cell, float value)
        {
            CellIndex.Bounds(cell, out double minX, out double minY, out double maxX, out double maxY);

            int i0 = (int)Math.Floor((minX - m_x0) / m_h);
            // Ceiling on the far side includes the node on or just past the cell's max edge, so
            // boundary nodes are tested too.
            int i1 = (int)Math.Ceiling((maxX - m_x0) / m_h);
            int j0 = (int)Math.Floor((minY - m_y0) / m_h);
            int j1 = (int)Math.Ceiling((maxY - m_y0) / m_h);

            if (i0 < 0) i0 = 0;
            if (j0 < 0) j0 = 0;
            if (i1 >= m_nx) i1 = m_nx - 1;
            if (j1 >= m_ny) j1 = m_ny - 1;

            for (int j = j0; j <= j1; j++)
            {
                double py = m_y0 + j * m_h;
                int rowBase = j * m_nx;

                for (int i = i0; i <= i1; i++)
                {
                    double px = m_x0 + i * m_h;
                    // The box only bounds the search. A node takes the value only if its position
                    // passes Contains.
                    if (!CellIndex.Contains(cell, px, py)) continue;

                    int offset = rowBase + i;
                    m_val[offset] = value;
                    m_wet[offset] = 1;
                }
            }
        }
    }
}
