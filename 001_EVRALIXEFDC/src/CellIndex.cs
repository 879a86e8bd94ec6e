using System.Collections.Generic;
using System;


namespace EVRALIX.EFDC
{
    // ============================================================
    // CellIndex — a coarse 2-D hash over every wet cell.
    //
    // Built once per grid. Once built, FindCell(x, y) runs in roughly O(1) by
    // jumping to the bucket under the query point and only testing the cells
    // recorded in that bucket.
    // ============================================================
    internal sealed class CellIndex
    {
        /// <summary>
        /// m_h is the bucket pitch in world units, and m_x0/m_y0 is the grid's lower-left corner.
        /// Bucket (i, j) covers [m_x0 + i*m_h, m_x0 + (i+1)*m_h) on x, and likewise on y.
        /// </summary>
        private double m_x0, m_y0, m_h;
        private int    m_nx, m_ny;
        /// <summary>
        /// m_start holds nx*ny+1 offsets. Bucket b's cell ordinals are m_items[m_start[b] ..
        /// m_start[b+1]). Both arrays only grow and are reused across builds.
        /// </summary>
        private int[]  m_start = Array.Empty<int>();
        private int[]  m_items = Array.Empty<int>();
        private List<Cell> m_cells;

        public bool IsReady { get; private set; }
        public double Spacing => m_h;

        // Cap on the bucket table, whatever the grid size: a large network supplies
        // more cells but does NOT get bigger tables.
        private const int MaxBuckets = 1 << 20;

        // Cap on the entries in the cell lists. A tiny cell size makes the lists
        // enormous, so the buckets are coarsened until the entry count fits, which
        // keeps memory bounded at a slight cost in buckets-per-query.
        private const int MaxEntries = 1 << 23;

        public void Build(Grid grid, double cellSize)
        {
            // Cleared first so that a rebuild that bails out leaves the index reporting not ready
            // instead of serving the previous grid.
            IsReady = false;
            m_cells = null;
            if (grid == null) return;

            double width  = grid.Xmax - grid.Xmin;
            double height = grid.Ymax - grid.Ymin;
            if (!(width > 0) || !(height > 0) || !(cellSize > 0)) return;

            m_cells = grid.Cells;
            m_x0 = grid.Xmin;
            m_y0 = grid.Ymin;

            // Pass 1 counts the entries at the preferred pitch; pass 2 re-buckets only if
            // that count is oversized. The second pass always fills, clamping the entry
            // count to what can be held.
            for (int pass = 0; pass < 2; pass++)
            {
                if (!ResolveBuckets(width, height, cellSize)) return;

                long entries = CountEntries();
                if (entries <= MaxEntries || pass == 1)
                {
                    Fill((int)Math.Min(entries, MaxEntries));
                    IsReady = true;
                    return;
                }

                // Too many entries for this pitch: coarsen by the overshoot and retry.
                cellSize = m_h * Math.Sqrt(entries / (double)MaxEntries);
            }
        }

        // Identify the wet cell covering a world coordinate, or -1 for dry ground /
        // outside the grid.
        public int FindCell(double x, double y)
        {
            if (!IsReady) return -1;

            // Floor rather than truncation, so points just left of or below the origin give -1
            // instead of landing in bucket 0.
            int i = (int)Math.Floor((x - m_x0) / m_h);
            int j = (int)Math.Floor((y - m_y0) / m_h);
            if (i < 0 || j < 0 || i >= m_nx || j >= m_ny) return -1;

            int bucket = j * m_nx + i;
            int lo = m_start[bucket];
            int hi = m_start[bucket + 1];

            for (int k = lo; k < hi; k++)
            {
                int ordinal = m_items[k];
                // Cells are tested in ascending ordinal order, so where cells overlap the lowest
                // ordinal wins.
                if (Contains(m_cells[ordinal], x, y)) return ordinal;
            }
            return -1;
        }

        // Every wet cell recorded in the buckets the given rect overlaps — a superset
        // of the cells actually intersecting it. Cheaper than Contains() per cell.
        // The caller owns `into` and `seen` so per-call allocations are avoided.
        public void CollectOverlapping(double minX, double minY, double maxX, double maxY,
                                       List<int> into, HashSet<int> seen)
        {
            into.Clear();
            seen.Clear();
            // Both collections are cleared even on an early return, so callers never see results
            // from an earlier call.
            if (!IsReady || maxX < minX || maxY < minY) return;

            int i0 = (int)Math.Floor((minX - m_x0) / m_h);
            int i1 = (int)Math.Floor((maxX - m_x0) / m_h);
            int j0 = (int)Math.Floor((minY - m_y0) / m_h);
            int j1 = (int)Math.Floor((maxY - m_y0) / m_h);

            // After clamping, a rect wholly outside the grid ends with i0 > i1 or j0 > j1, and the
            // loops do nothing.
            if (i0 < 0) i0 = 0;
            if (j0 < 0) j0 = 0;
            if (i1 >= m_nx) i1 = m_nx - 1;
            if (j1 >= m_ny) j1 = m_ny - 1;

            for (int jj = j0; jj <= j1; jj++)
            {
                int rowBase = jj * m_nx;
                for (int ii = i0; ii <= i1; ii++)
                {
                    int bucket = rowBase + ii;
                    int lo = m_start[bucket];
                    int hi = m_start[bucket + 1];
                    for (int k = lo; k < hi; k++)
                    {
                        int ordinal = m_items[k];
                        // A cell spanning several buckets is listed in each of them. `seen` keeps
                        // it to a single entry in `into`.
                        if (seen.Add(ordinal)) into.Add(ordinal);
                    }
                }
            }
        }

        public Cell CellAt(int ordinal)
        {
            if (m_cells == null || ordinal < 0 || ordinal >= m_cells.Count) return null;
            Cell cell = m_cells[ordinal];
            return (cell != null && cell.IsPlotted) ? cell : null;
        }

        // Orthogonal cells use the cell's own test. Cells with a code of 5 or more are
        // quadrilaterals and take the point-in-polygon branch.
        public static bool Contains(Cell cell, double x, double y)
        {
            if (cell == null) return false;
            if (cell.Code < 5) return cell.IsPointInside(x, y);
            return InsideQuad(cell, x, y);
        }

        // Shoelace area; exact for any convex or concave quadrilateral.
        public static double Area(Cell cell)
        {
            if (cell == null) return 0;
            if (cell.Code < 5) return (double)cell.DX * cell.DY;

            var n = cell.Nodes;
            double acc = 0;
            for (int k = 0; k < 4; k++)
            {
                // (k + 1) & 3 wraps node 3 back to node 0. Example: nodes (0,0),(1,0),(1,1),(0,1)
                // give acc = 2 and area 1. Abs makes the winding order irrelevant.
                int next = (k + 1) & 3;
                acc += n[k].Item1 * n[next].Item2 - n[next].Item1 * n[k].Item2;
            }
            return Math.Abs(acc) / 2;
        }

        // Axis-aligned bounding box of a cell.
        public static void Bounds(Cell cell, out double minX, out double minY, out double maxX, out double maxY)
        {
            if (cell.Code >= 5)
            {
                minX = maxX = cell.Nodes[0].Item1;
                minY = maxY = cell.Nodes[0].Item2;
                for (int k = 1; k < 4; k++)
                {
                    double x = cell.Nodes[k].Item1, y = cell.Nodes[k].Item2;
                    if (x < minX) minX = x; else if (x > maxX) maxX = x;
                    if (y < minY) minY = y; else if (y > maxY) maxY = y;
                }
            }
            else
            {
                minX = cell.Xc - cell.DX; maxX = cell.Xc + cell.DX;
                minY = cell.Yc - cell.DY; maxY = cell.Yc + cell.DY;
            }
        }

        // Even-odd (ray casting) for an arbitrary quad.
        private static bool InsideQuad(Cell cell, double px, double py)
        {
            var n = cell.Nodes;
            // Starts from the last node so the closing edge 3→0 is tested first. Using a strict ">
            // py" consistently counts a vertex exactly on the ray as below, so a vertex shared by
            // two edges is not counted twice.
            double prevX = n[3].Item1, prevY = n[3].Item2;
            bool prevAbove = prevY > py;
            int crossings = 0;

            for (int k = 0; k < 4; k++)
            {
                double ax = prevX, ay = prevY;
                bool aAbove = prevAbove;
                double bx = n[k].Item1, by = n[k].Item2;
                bool bAbove = by > py;

                if (aAbove != bAbove)
                {
                    // Counts crossings of a ray running right from the point. An edge wholly to
                    // the right always crosses. Otherwise the cross-product sign, flipped by the
                    // edge's direction, tells which side of the edge the point lies on.
                    if (ax > px && bx > px) crossings++;
                    else if (ay < by)
                    {
                        if ((px - ax) * (by - ay) < (bx - ax) * (py - ay)) crossings++;
                    }
                    else if ((px - ax) * (by - ay) > (bx - ax) * (py - ay)) crossings++;
                }

                prevX = bx; prevY = by; prevAbove = bAbove;
            }
            return (crossings & 1) != 0;
        }

        // Bucket pitch: the given cell size, widened so the bucket count stays under
        // MaxBuckets. Returns false when the grid cannot be indexed.
        private bool ResolveBuckets(double width, double height, double cellSize)
        {
            double h = cellSize;
            // The +1 keeps a point exactly on Xmax in range. Example: width 100 with h 10 gives nx
            // = 11, and 100/10 floors to bucket 10.
            int nx = (int)Math.Ceiling(width  / h) + 1;
            int ny = (int)Math.Ceiling(height / h) + 1;
            long buckets = (long)nx * ny;

            if (buckets > MaxBuckets)
            {
                h *= Math.Sqrt(buckets / (double)MaxBuckets);
                nx = (int)Math.Ceiling(width  / h) + 1;
                ny = (int)Math.Ceiling(height / h) + 1;
            }
            if (nx < 1 || ny < 1) return false;

            m_nx = nx;
            m_ny = ny;
            m_h  = h;

            int bucketCount = m_nx * m_ny + 1;
            // Clearing the count slots matters on the second pass. CountEntries increments them,
            // so counts from the first pass would otherwise add in.
            if (m_start.Length < bucketCount) m_start = new int[bucketCount];
            else Array.Clear(m_start, 0, bucketCount);

            return true;
        }

        // Pass 1: how many (bucket, cell) entries the cells project onto. Long, and the
        // caller clamps before allocating.
        private long CountEntries()
        {
            long entriesEstimate = 0;
            for (int k = 0; k < m_cells.Count; k++)
            {
                if (!Span(k, out int i0, out int i1, out int j0, out int j1)) continue;
                for (int j = j0; j <= j1; j++)
                {
                    int rowBase = j * m_nx;
                    // Counts are stored one slot ahead (bucket + 1), so the prefix sum in Fill
                    // turns them straight into start offsets.
                    for (int i = i0; i <= i1; i++) m_start[rowBase + i + 1]++;
                }
                entriesEstimate += (long)(i1 - i0 + 1) * (j1 - j0 + 1);
            }
            return entriesEstimate;
        }

        // Pass 2: prefix-sum the per-bucket counts and place each cell into its
        // buckets. Cells are walked in ascending ordinal order, so each bucket's
        // slice remains ordered by cell id.
        private void Fill(int entries)
        {
            int bucketCount = m_nx * m_ny;
            // Example: shifted counts [0, 3, 0, 2] become starts [0, 3, 3, 5]. Bucket 1 is then
            // empty and bucket 2 holds entries 3..4.
            for (int k = 0; k < bucketCount; k++) m_start[k + 1] += m_start[k];
            for (int k = 0; k <= bucketCount; k++) if (m_start[k] > entries) m_start[k] = entries;

            if (m_items.Length < entries) m_items = new int[entries];
            if (m_next.Length < bucketCount) m_next = new int[bucketCount];

            // Filling through a copy keeps m_start intact as the read-side offsets.
            var fillPos = m_next;
            Array.Copy(m_start, fillPos, bucketCount);

            for (int k = 0; k < m_cells.Count; k++)
            {
                if (!Span(k, out int i0, out int i1, out int j0, out int j1)) continue;
                for (int j = j0; j <= j1; j++)
                {
                    int rowBase = j * m_nx;
                    for (int i = i0; i <= i1; i++)
                    {
                        int bucket = rowBase + i;
                        int pos = fillPos[bucket]++;
                        if (pos < m_items.Length) m_items[pos] = k;
                    }
                }
            }
        }

        // Wet cell's bucket span; false for dry / unplotted / fully-offgrid cells.
        private bool Span(int ordinal, out int i0, out int i1, out int j0, out int j1)
        {
            i0 = i1 = j0 = j1 = 0;

            Cell cell = m_cells[ordinal];
            if (cell == null || !cell.IsPlotted) return false;

            Bounds(cell, out double minX, out double minY, out double maxX, out double maxY);

            i0 = (int)Math.Floor((minX - m_x0) / m_h);
            i1 = (int)Math.Floor((maxX - m_x0) / m_h);
            j0 = (int)Math.Floor((minY - m_y0) / m_h);
            j1 = (int)Math.Floor((maxY - m_y0) / m_h);

            // A cell entirely off the grid is skipped. A cell only partly off is clamped to the
            // edge buckets.
            if (i1 < 0 || j1 < 0 || i0 >= m_nx || j0 >= m_ny) return false;

            if (i0 < 0) i0 = 0;
            if (j0 < 0) j0 = 0;
            if (i1 >= m_nx) i1 = m_nx - 1;
            if (j1 >= m_ny) j1 = m_ny - 1;
            return true;
        }

        // Scratch fill positions for pass 2.
        private int[] m_next = Array.Empty<int>();
    }
}
