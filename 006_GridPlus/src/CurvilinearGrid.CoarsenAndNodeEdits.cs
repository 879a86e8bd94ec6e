/*
 * Edits the node array of a curvilinear grid in several ways. Refinement builds a new grid that
 * keeps the nodes outside a block and replaces the interior of that block with columns or rows
 * interpolated at guide-point positions. Coarsening drops columns and rows inside a block in
 * place. Other members delete, insert or polygon-select nodes and cells, and answer node and cell
 * activity queries. All members share m_nodes (indexed [i, j]), the sizes m_NX and m_NY,
 * _coordSys, Blocks and Bounds. Refinement and extraction return a new grid and leave this one
 * unchanged; Coarsen, DeleteGridNode, InsertGridCellAt and DeleteGridNodesUsingPolygon change this
 * grid directly.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GridPlus
{
    public partial class CurvilinearGrid : Layer
    {
        /// <summary>
        /// Walks j from j1 to j2 inclusive at fixed column i and collects each valid node as a flat
        /// point with Z set to 0. Null or invalid nodes are skipped, so the spline joins across the
        /// gaps they leave. Null is returned when fewer than two points remain, for example when j1
        /// == j2.
        /// </summary>
        public Spline GetSplineI(int i, int j1, int j2)
        {
            Spline spline = new Spline();
            for (int j = j1; j <= j2; j++)
            {
                var node = Node(i, j);
                if (node == null || !node.IsValid)
                    continue;
                spline.Add(new Point3D(node.X, node.Y, 0));
            }

            if (spline.Count <= 1)
                return null;

            return spline;
        }

        /// <summary>
        /// Mirror of GetSplineI: walks i from i1 to i2 inclusive along row j, skipping null or
        /// invalid nodes, and returns null when fewer than two points remain.
        /// </summary>
        public Spline GetSplineJ(int j, int i1, int i2)
        {
            Spline spline = new Spline();
            for (int i = i1; i <= i2; i++)
            {
                var node = Node(i, j);
                if (node == null || !node.IsValid)
                    continue;
                spline.Add(new Point3D(node.X, node.Y, 0));
            }

            if (spline.Count <= 1)
                return null;

            return spline;
        }
        /// <summary>
        /// Maps an index through a refinement that multiplies the spacing by interval inside
        /// [begin, end]. Indices at or after end shift by the full growth, indices inside shift in
        /// proportion, and indices at or before begin stay put. Example with begin 2, end 5,
        /// interval 3: idx 6 becomes 6 + 2*3 = 12, idx 4 becomes 4 + 2*2 = 8, and idx 2 stays 2.
        /// </summary>
        private void UpdateRefineIndex(ref int idx, int begin, int end, int interval)
        {
            if (idx >= end)
            {
                idx = idx + (interval - 1) * (end - begin);
            }
            else if (idx > begin)
            {
                idx = idx + (interval - 1) * (idx - begin);
            }
        }

        /// <summary>
        /// Block type 1 inserts columns along row J1 between I1 and I2, and type 2 inserts rows
        /// along column I1 between J1 and J2. Any other type returns null. Null also comes back
        /// when no guide point gives a usable position.
        /// </summary>
        public CurvilinearGrid RefineGridUsingGuidePoints(GridBlock block, List<Point3D> points)
        {
            switch (block.Type)
            {
                case 1:
                    return RefineGridUsingGuidePointsAlongI(points, block.J1, block.I1, block.I2);
                case 2:
                    return RefineGridUsingGuidePointsAlongJ(points, block.I1, block.J1, block.J2);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Guide points are taken as WGS84 coordinates and transformed into the grid's coordinate
        /// system. Each point is then projected onto row j, and the first segment between i1 and i2
        /// that has two valid ends and accepts the projection records the fractional index i +
        /// fraction. A point that lands on no segment contributes nothing.
        /// </summary>
        private CurvilinearGrid RefineGridUsingGuidePointsAlongI(List<Point3D> points, int j, int i1, int i2)
        {
            double x, y;
            double xp = 0, yp = 0, dist = 0, fraction = 0;

            var sgcs = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
            var trans = Cartography.GetCoordTrans(sgcs, _coordSys);
            List<double> ii = new List<double>();
            for (int p = 0; p < points.Count; p++)
            {
                var point = points[p];
                (x, y) = trans.MathTransform.Transform(point.X, point.Y);
                for (int i = i1; i < i2; i++)
                {
                    var node1 = Node(i, j);
                    var node2 = Node(i + 1, j);
                    if (node1 != null && node1.IsValid && node2 != null && node2.IsValid &&
                        Geometry.ProjectPointOnLine(x, y, node1.X, node1.Y, node2.X, node2.Y, ref xp, ref yp, ref dist, ref fraction, 0))
                    {
                        // For example, a projection 30% of the way along the segment from node 4
                        // to node 5 records 4.3.
                        ii.Add(i + fraction);
                        break;
                    }
                }
            }
            // After sorting, the k-th entry becomes new column i1 + k + 1, which keeps the
            // inserted columns in order along the row.
            ii.Sort();
            int n = ii.Count;
            // Only the first and last entries are checked after the sort. A position within 0.05
            // of i1 or i2 is dropped because it would almost coincide with a column that is kept.
            if (n > 0 && Math.Abs(ii[0] - i1) < 0.05)
            {
                ii.RemoveAt(0);
                n--;
            }
            if (n > 0 && Math.Abs(ii[n - 1] - i2) < 0.05)
            {
                ii.RemoveAt(n - 1);
                n--;
            }

            if (n > 0)
            {
                int idx;
                // Columns 0..i1 are kept (i1 + 1 of them), n columns are inserted, and columns
                // i2..m_NX-1 are kept (m_NX - i2 of them). The old columns strictly between i1 and
                // i2 are not copied. Example: m_NX = 10, i1 = 2, i2 = 5, n = 4 gives 3 + 4 + 5 =
                // 12.
                int nxn = i1 + 1 + n + (m_NX - i2);

                // tao grid moi voi so luong node + n
                CurvilinearGrid gridNew = new CurvilinearGrid();
                gridNew.ISWGS84 = this.ISWGS84;
                gridNew.SetGridSize(nxn, m_NY, false);
                gridNew.SetCoordSys(_coordSys, false);

                for (int j2 = 0; j2 < m_NY; j2++)
                {
                    for (int k = 0; k < n; k++)
                    {
                        fraction = ii[k];
                        // The integer part picks the segment and the remainder becomes the weight
                        // in the range 0..1. The clamp keeps idx + 1 inside the grid when a
                        // position sits on the last column. Example: 4.3 gives idx 4 and weight
                        // 0.3, so the new node is 0.7*node(4) + 0.3*node(4+1) on every row j2.
                        // Each inserted column therefore follows the grid lines row by row.
                        idx = (int)fraction;
                        if (idx >= m_NX - 1) idx--;
                        fraction -= idx;
                        var node1 = Node(idx, j2);
                        var node2 = Node(idx + 1, j2);
                        // If either source node on this row is missing or invalid, the new node
                        // keeps whatever state SetGridSize gave it.
                        if (node1 != null && node1.IsValid && node2 != null && node2.IsValid)
                        {
                            var nodeNew = gridNew.Node(i1 + k + 1, j2);
                            nodeNew.X = (1 - fraction) * node1.X + fraction * node2.X;
                            nodeNew.Y = (1 - fraction) * node1.Y + fraction * node2.Y;
                            nodeNew.Z = (1 - fraction) * node1.Z + fraction * node2.Z;
                            nodeNew.Flag = 1;
                            nodeNew.Active = true;
                        }
                    }
                    // The prefix columns 0..i1 keep their indices in the new grid.
                    for (int i = 0; i <= i1; i++)
                    {
                        var nodeNew = gridNew.Node(i, j2);
                        nodeNew.SetGridNode(m_nodes[i, j2], m_nodes[i, j2].Active);
                    }
                    for (int k = i2; k < m_NX; k++)
                    {
                        // Source column i2 lands at i1 + n + 1, just after the last inserted
                        // column i1 + n, and later columns follow one by one.
                        idx = i1 + n + (k - i2) + 1;
                        var nodeNew = gridNew.Node(idx, j2);
                        nodeNew.SetGridNode(m_nodes[k, j2], m_nodes[k, j2].Active);
                    }
                }
                return gridNew;
            }
            return null;
        }
        /// <summary>
        /// Mirror of the AlongI version on column i between j1 and j2. It inserts rows at the
        /// sorted fractional j positions of the guide points and keeps rows 0..j1 and j2..m_NY-1.
        /// </summary>
        private CurvilinearGrid RefineGridUsingGuidePointsAlongJ(List<Point3D> points, int i, int j1, int j2)
        {
            double x, y;
            double xp = 0, yp = 0, dist = 0, fraction = 0;
            var sgcs = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
            var trans = Cartography.GetCoordTrans(sgcs, _coordSys);
            List<double> jj = new List<double>();
            for (int p = 0; p < points.Count; p++)
            {
                var point = points[p];
                (x, y) = trans.MathTransform.Transform(point.X, point.Y);
                for (int j = j1; j < j2; j++)
                {
                    var node1 = Node(i, j);
                    var node2 = Node(i, j + 1);
                    if (node1 != null && node1.IsValid && node2 != null && node2.IsValid &&
                        Geometry.ProjectPointOnLine(x, y, node1.X, node1.Y, node2.X, node2.Y, ref xp, ref yp, ref dist, ref fraction, 0))
                    {
                        jj.Add(j + fraction);
                        break;
                    }
                }
            }

            jj.Sort();
            int n = jj.Count;
            if (n > 0 && Math.Abs(jj[0] - j1) < 0.05)
            {
                jj.RemoveAt(0);
                n--;
            }
            if (n > 0 && Math.Abs(jj[n - 1] - j2) < 0.05)
            {
                jj.RemoveAt(n - 1);
                n--;
            }

            if (n > 0)
            {
                int idx;
                // New height is j1 + 1 kept rows, plus n inserted rows, plus m_NY - j2 kept rows.
                // The old rows strictly between j1 and j2 are dropped.
                int nyn = j1 + 1 + n + (m_NY - j2);

                // tao grid moi voi so luong node + n
                CurvilinearGrid gridNew = new CurvilinearGrid();
                gridNew.ISWGS84 = this.ISWGS84;
                gridNew.SetGridSize(m_NX, nyn, false);
                gridNew.SetCoordSys(_coordSys, false);
                GridNode[,] nodeNewArray = new GridNode[m_NX, nyn];

                for (int i2 = 0; i2 < m_NX; i2++)
                {
                    for (int k = 0; k < n; k++)
                    {
                        fraction = jj[k];
                        idx = (int)fraction;
                        // Same clamp and split as the column case: for example, 7.6 gives idx 7
                        // and weight 0.6, interpolated between rows 7 and 8.
                        if (idx >= m_NY - 1) idx--;
                        fraction -= idx;
                        var node1 = Node(i2, idx);
                        var node2 = Node(i2, idx + 1);
                        if (node1 != null && node1.IsValid && node2 != null && node2.IsValid)
                        {
                            var nodeNew = gridNew.Node(i2, j1 + k + 1);
                            nodeNew.X = (1 - fraction) * node1.X + fraction * node2.X;
                            nodeNew.Y = (1 - fraction) * node1.Y + fraction * node2.Y;
                            nodeNew.Z = (1 - fraction) * node1.Z + fraction * node2.Z;
                            nodeNew.Flag = 1;
                            nodeNew.Active = true;
                        }
                    }
                    for (int j = 0; j <= j1; j++)
                    {
                        // Null source nodes are skipped here, so the target node keeps its state
                        // from SetGridSize.
                        if (m_nodes[i2, j] != null)
                        {
                            var nodeNew = gridNew.Node(i2, j);
                            nodeNew.SetGridNode(m_nodes[i2, j], m_nodes[i2, j].Active);
                        }
                    }
                    for (int k = j2; k < m_NY; k++)
                    {
                        if (m_nodes[i2, k] != null)
                        {
                            // Source row j2 lands at j1 + n + 1, right after the last inserted
                            // row.
                            idx = j1 + n + (k - j2) + 1;
                            var nodeNew = gridNew.Node(i2, idx);
                            nodeNew.SetGridNode(m_nodes[i2, k], m_nodes[i2, k].Active);
                        }
                    }
                }

                return gridNew;
            }
            return null;
        }

        /// <summary>
        /// Returns without change when neither factor exceeds 1 or the block is a single node.
        /// Columns are reduced first and rows second. Each pass runs only when its factor exceeds 1
        /// and the range spans at least one factor's width.
        /// </summary>
        public void Coarsen(int i1, int j1, int i2, int j2, int mc, int nc, GridBlock block = null)
        {
            if ((mc <= 1 && nc <= 1) || (i2 == i1 && j2 == j1))
                return;

            int nx0 = m_NX, ny0 = m_NY;
            int nx = m_NX, ny = m_NY;

            GridNode[,] nodes = m_nodes;
            if (mc > 1 && i2 >= i1 + mc)
            {
                // The new width shrinks by (1/mc - 1)*(i2 - i1), truncated toward zero. Example:
                // m_NX = 20, i1 = 2, i2 = 10, mc = 2 gives 20 + (int)(-4) = 16.
                nx = m_NX + (int)((1.0 / mc - 1.0) * (i2 - i1));
                nodes = new GridNode[nx, ny0];
                // The source index i advances by mc inside [i1, i2) but is capped at i2, so column
                // i2 is always kept; outside the block it steps by 1. For the example above,
                // sources 0,1,2,4,6,8,10..19 fill exactly 16 targets.
                for (int i = 0, ii = 0; i < nx0 && ii < nx; ii++)
                {
                    for (int j = 0; j < ny0; j++)
                    {
                        nodes[ii, j] = m_nodes[i, j];
                    }
                    if (i >= i1 && i < i2)
                        i = Math.Min(i + mc, i2);
                    else
                        i++;
                }
                // If truncation leaves the last target column unfilled, it takes the original last
                // column so the far edge of the grid stays in place.
                for (int j = 0; j < ny0; j++)
                {
                    nodes[nx - 1, j] = nodes[nx - 1, j] ?? m_nodes[m_NX - 1, j];
                }
            }
            // Assigned before the row pass so that pass reads the column-reduced array. m_NX and
            // m_NY are still the old values at this point.
            m_nodes = nodes;

            if (nc > 1 && j2 >= j1 + nc)
            {
                // Same reduction for rows, copying across all nx columns of the column-reduced
                // array. Example: j1 = 0, j2 = 9, nc = 3 removes (int)((1/3 - 1)*9) = -6 rows.
                ny = m_NY + (int)((1.0 / nc - 1.0) * (j2 - j1));
                nodes = new GridNode[nx, ny];
                for (int j = 0, jj = 0; j < ny0 && jj < ny; jj++)
                {
                    for (int i = 0; i < nx; i++)
                    {
                        nodes[i, jj] = m_nodes[i, j];
                    }
                    if (j >= j1 && j < j2)
                        j = Math.Min(j + nc, j2);
                    else
                        j++;
                }
                for (int i = 0; i < nx; i++)
                {
                    nodes[i, ny - 1] = nodes[i, ny - 1] ?? m_nodes[i, m_NY - 1];
                }
            }

            m_nodes = nodes;
            // The sizes are updated only after both passes, because the loops above depend on the
            // original m_NX, ny0 and nx0.
            m_NX = nx; m_NY = ny;

            // Every stored block has its corner indices remapped so it still points at the same
            // nodes after coarsening. An extra block passed in is remapped as well.
            foreach (var bk in Blocks)
            {
                UpdateCoarsenIndex(ref bk.I1, i1, i2, mc);
                UpdateCoarsenIndex(ref bk.J1, j1, j2, nc);
                UpdateCoarsenIndex(ref bk.I2, i1, i2, mc);
                UpdateCoarsenIndex(ref bk.J2, j1, j2, nc);
            }

            if (block != null)
            {
                UpdateCoarsenIndex(ref block.I1, i1, i2, mc);
                UpdateCoarsenIndex(ref block.J1, j1, j2, nc);
                UpdateCoarsenIndex(ref block.I2, i1, i2, mc);
                UpdateCoarsenIndex(ref block.J2, j1, j2, nc);
            }
        }

        /// <summary>
        /// Integer version of the refinement mapping with a shrinking factor. Indices at or after
        /// end shift by the truncated (1/interval - 1)*(end - begin), indices inside shift in
        /// proportion, and indices at or before begin stay. Example with begin 2, end 10, interval
        /// 2: idx 10 becomes 6, idx 12 becomes 8, and idx 6 becomes 4. These match the targets that
        /// Coarsen's copy loop gives those columns. With interval 1 the shift is zero.
        /// </summary>
        private void UpdateCoarsenIndex(ref int idx, int begin, int end, int interval)
        {
            if (idx >= end)
            {
                idx = idx + (int)((1.0 / interval - 1.0) * (end - begin));
            }
            else if (idx > begin)
            {
                idx = idx + (int)((1.0 / interval - 1.0) * (idx - begin));
            }
        }

        /// <summary>
        /// Thuc hien vuong goc hoa luoi vi sai trong pham vi khoi tinh i1 - i2, j1 - j2
        /// </summary>
        /// <param name="i1"></param>
        /// <param name="j1"></param>
        /// <param name="i2"></param>
        /// <param name="j2"></param>
        /// <param name="opt">option lua chon </param>
        public void Orthogonalize(int i1, int j1, int i2, int j2, int opt = 1)
        {
            // CheckBlockIndices may adjust the indices through ref, and a false result stops the
            // operation.
            if (!CheckBlockIndices(ref i1, ref j1, ref i2, ref j2)) return;

            // The grid goes through a local because a class's this cannot be passed by ref.
            CurvilinearGrid grid = this;
            int ret = GridOrtho.Orthogonalize(ref grid, i1, j1, i2, j2);
            ReDraw();
        }

        /// <summary>
        /// Out-of-range indices give false. Otherwise the node must exist, be valid and have a
        /// non-zero Flag; its Active property is not consulted.
        /// </summary>
        public bool NodeActive(int i, int j)
        {
            if (i < 0 || i >= m_NX || j < 0 || j >= m_NY) return false;
            return m_nodes[i, j] != null && m_nodes[i, j].IsValid && m_nodes[i, j].Flag != 0;
        }

        /// <summary>
        /// Cell (i, j) is the quad with corners (i,j), (i+1,j), (i+1,j+1) and (i,j+1), so the last
        /// column and row cannot start a cell. The cell's Code lives on its (i, j) corner and must
        /// be positive, and all four corners must pass NodeActive.
        /// </summary>
        public bool CellActive(int i, int j)
        {
            if (i < 0 || i >= m_NX - 1 || j < 0 || j >= m_NY - 1) return false;
            return m_nodes[i, j] != null && m_nodes[i, j].Code > 0 && NodeActive(i, j) && NodeActive(i + 1, j) && NodeActive(i + 1, j + 1) && NodeActive(i, j + 1);
        }

        /// <summary>
        /// Out-of-range cells are ignored. A node can only become Active if it is valid. Flag is
        /// set to 1 on activation but is not cleared when the cell is deactivated.
        /// </summary>
        public void ActiveCell(int i, int j, bool flag = true)
        {
            if (i < 0 || i >= m_NX - 1 || j < 0 || j >= m_NY - 1) return;
            GridNode node = m_nodes[i, j];
            node.Active = node.IsValid && flag;
            if (node.Active)
                node.Flag = 1;
        }

        /// <summary>
        /// Lay khoang cach cua cac hang tinh tu 2 pham vi (i1, i2) toi (j1, j2)
        /// </summary>
        /// <param name="block"></param>
        private double GetTolerance(GridBlock block)
        {
            double dst;
            double tol = double.MaxValue;
            // theo huong J (doc theo chieu i)
            for (int i = block.I1; i <= block.I2; i++)
                for (int j = block.J1; j < block.J2; j++)
                {
                    // j stops before J2 so that j + 1 stays inside the block.
                    if (m_nodes[i, j].IsValid && m_nodes[i, j].Flag != 0 && m_nodes[i, j + 1].IsValid && m_nodes[i, j + 1].Flag != 0)
                    {
                        dst = m_nodes[i, j].Distance(m_nodes[i, j + 1].X, m_nodes[i, j + 1].Y);
                        if (tol > dst) tol = dst;
                    }
                }
            // theo huong I (doc theo chieu j)
            for (int j = block.J1; j <= block.J2; j++)
                for (int i = block.I1; i < block.I2; i++)
                {
                    if (m_nodes[i, j].IsValid && m_nodes[i, j].Flag != 0 && m_nodes[i + 1, j].IsValid && m_nodes[i + 1, j].Flag != 0)
                    {
                        dst = m_nodes[i, j].Distance(m_nodes[i + 1, j].X, m_nodes[i + 1, j].Y);
                        if (tol > dst) tol = dst;
                    }
                }
            return tol;
        }

        /// <summary>
        /// Xoa toa do diem => Diem khong hop le
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        public void DeleteGridNode(int i, int j)
        {
            var node = Node(i, j);
            if (node != null)
            {
                node.Code = 0;
                node.Flag = 0;
            }
            node = Node(i, j - 1);
            if (node != null)
                node.Code = 0;
            node = Node(i - 1, j - 1);
            if (node != null)
                node.Code = 0;
            node = Node(i - 1, j);
            if (node != null)
                node.Code = 0;
            Squeeze();
        }

        /// <summary>
        /// Xem xet 4 diem nut quanh i0,j0
        /// 5-0
        /// 1 2
        /// 3-4
        /// </summary>
        /// <param name="i0"></param>
        /// <param name="j0"></param>
        public void InsertGridCellAt(int i0, int j0)
        {
            // The corners are taken in the order (i0,j0), (i0+1,j0), (i0+1,j0+1), (i0,j0+1). The
            // first two edits below read these corners, so i0 and j0 must leave room for i0+1 and
            // j0+1.
            GridNode node1 = m_nodes[i0, j0];
            GridNode node2 = m_nodes[i0 + 1, j0];
            GridNode node3 = m_nodes[i0 + 1, j0 + 1];
            GridNode node4 = m_nodes[i0, j0 + 1];

            // (dx1, dy1) is the mean of the cell's two edges along i, and (dx2, dy2) is the mean
            // of its two edges along j. For a unit square at the origin, d1 = (1, 0) and d2 = (0,
            // 1). A new cell copies the edge it shares with this cell, shifted by one of these
            // vectors.
            double dx1 = (node2.X - node1.X + node3.X - node4.X) / 2.0;
            double dy1 = (node2.Y - node1.Y + node3.Y - node4.Y) / 2.0;
            double dx2 = (node3.X - node2.X + node4.X - node1.X) / 2.0;
            double dy2 = (node3.Y - node2.Y + node4.Y - node1.Y) / 2.0;

            if (i0 == 0)
            {
                GridNode[,] nodes = new GridNode[m_NX + 1, m_NY];
                for (int j = 0; j < m_NY; j++)
                {
                    for (int i = 0; i < m_NX; i++)
                    {
                        nodes[i + 1, j] = m_nodes[i, j];
                        nodes[i + 1, j].I = i + 1;
                        nodes[i + 1, j].J = j;
                    }
                    nodes[0, j] = new GridNode(this) { I = 0, J = j };
                }

                var node0 = nodes[i0, j0];
                var node5 = nodes[i0, j0 + 1];
                node0.Code = 5;
                node0.Flag = 1;
                node5.Flag = 1;
                node0.X = node1.X - dx1;
                node0.Y = node1.Y - dy1;
                node5.X = node4.X - dx1;
                node5.Y = node4.Y - dy1;
                m_NX++;
                m_nodes = nodes;
            }
            else if (i0 >= m_NX - 2)
            {
                GridNode[,] nodes = new GridNode[m_NX + 1, m_NY];
                for (int j = 0; j < m_NY; j++)
                {
                    for (int i = 0; i < m_NX; i++)
                    {
                        nodes[i, j] = m_nodes[i, j];
                        nodes[i, j].I = i;
                        nodes[i, j].J = j;
                    }
                    nodes[m_NX, j] = new GridNode(this) { I = m_NX, J = j };
                }

                nodes[i0 + 1, j0].Code = 5;
                var node1p = nodes[i0 + 2, j0];
                var node2p = nodes[i0 + 2, j0 + 1];
                node1p.Flag = 1;
                node2p.Flag = 1;
                node1p.X = node2.X + dx1;
                node1p.Y = node2.Y + dy1;
                node2p.X = node3.X + dx1;
                node2p.Y = node3.Y + dy1;
                m_NX++;
                m_nodes = nodes;
            }
            else if (j0 == 0)
            {
                GridNode[,] nodes = new GridNode[m_NX, m_NY + 1];
                for (int i = 0; i < m_NX; i++)
                {
                    for (int j = 0; j < m_NY; j++)
                    {
                        nodes[i, j + 1] = m_nodes[i, j];
                        nodes[i, j + 1].I = i;
                        nodes[i, j + 1].J = j + 1;
                    }
                    nodes[i, 0] = new GridNode(this) { I = i, J = 0 };
                }

                var node1p = nodes[i0, j0];
                var node2p = nodes[i0 + 1, j0];
                node1p.Code = 5;
                node1p.Flag = 1;
                node2p.Flag = 1;
                node1p.X = node1.X - dx2;
                node1p.Y = node1.Y - dy2;
                node2p.X = node2.X - dx2;
                node2p.Y = node2.Y - dy2;
                m_NY++;
                m_nodes = nodes;
            }
            else if (j0 >= m_NY - 2)
            {
                GridNode[,] nodes = new GridNode[m_NX, m_NY + 1];
                for (int i = 0; i < m_NX; i++)
                {
                    for (int j = 0; j < m_NY; j++)
                    {
                        nodes[i, j] = m_nodes[i, j];
                        nodes[i, j].I = i;
                        nodes[i, j].J = j;
                    }
                    nodes[i, m_NY] = new GridNode(this) { I = i, J = m_NY };
                }

                nodes[i0, j0 + 1].Code = 5;
                var node1p = nodes[i0, j0 + 2];
                var node2p = nodes[i0 + 1, j0 + 2];
                node1p.Flag = 1;
                node2p.Flag = 1;
                node1p.X = node4.X + dx2;
                node1p.Y = node4.Y + dy2;
                node2p.X = node3.X + dx2;
                node2p.Y = node3.Y + dy2;
                m_NY++;
                m_nodes = nodes;
            }
            else
            {
                // For an interior cell, the four neighbouring cells are tried in order: left,
                // right, below, above. The first one whose outer corners include a zero-Flag node,
                // or whose cell Code is 0, is turned on with Code 5 and flagged corners.
                // Coordinates are extrapolated only for corners that are invalid, so existing
                // positions are kept.
                GridNode node1p = Node(i0 - 1, j0);
                GridNode node2p = Node(i0 - 1, j0 + 1);
                GridNode node3p = Node(i0, j0 - 1);
                GridNode node4p = Node(i0 + 1, j0 - 1);
                GridNode node5p = Node(i0 + 2, j0);
                GridNode node6p = Node(i0 + 2, j0 + 1);
                GridNode node7p = Node(i0, j0 + 2);
                GridNode node8p = Node(i0 + 1, j0 + 2);

                // In C#, && binds tighter than ||, so each condition reads as (a && b) || (c && d)
                // || e.
                if (node1p != null && node1p.Flag == 0 || (node2p != null && node2p.Flag == 0) || node1p.Code == 0)
                {
                    node1p.Code = 5;
                    node1p.Flag = 1;
                    node2p.Flag = 1;
                    if (!node1p.IsValid) { node1p.X = node1.X - dx1; node1p.Y = node1.Y - dy1; }
                    if (!node2p.IsValid) { node2p.X = node4.X - dx1; node2p.Y = node4.Y - dy1; }
                }
                else if (node5p != null && node5p.Flag == 0 || (node6p != null && node6p.Flag == 0) || node2.Code == 0)
                {
                    node2.Code = 5;
                    node5p.Flag = 1;
                    node6p.Flag = 1;
                    if (!node5p.IsValid) { node5p.X = node2.X + dx1; node5p.Y = node2.Y + dy1; }
                    if (!node6p.IsValid) { node6p.X = node3.X + dx1; node6p.Y = node3.Y + dy1; }
                }
                else if (node3p != null && node3p.Flag == 0 || (node4p != null && node4p.Flag == 0) || node3p.Code == 0)
                {
                    node3p.Code = 5;
                    node3p.Flag = 1;
                    node4p.Flag = 1;
                    if (!node3p.IsValid) { node3p.X = node1.X - dx2; node3p.Y = node1.Y - dy2; }
                    if (!node4p.IsValid) { node4p.X = node2.X - dx2; node4p.Y = node2.Y - dy2; }
                }
                else if (node7p != null && node7p.Flag == 0 || (node8p != null && node8p.Flag == 0) || node4.Code == 0)
                {
                    node4.Code = 5;
                    node7p.Flag = 1;
                    node8p.Flag = 1;
                    if (!node7p.IsValid) { node7p.X = node4.X + dx2; node7p.Y = node4.Y + dy2; }
                    if (!node8p.IsValid) { node8p.X = node3.X + dx2; node8p.Y = node3.Y + dy2; }
                }
            }
        }
        public void DeleteGridNodesUsingPolygon(Polyline3D polygon, int mode)
        {
            // A polygon with fewer than three points changes nothing.
            if (polygon == null || polygon.PointCount < 3) return;

            List<Polyline3D> poly = new List<Polyline3D>();
            // The polygon's coordinate system comes from its parent, then from the polygon itself,
            // and finally defaults to WGS84. The polygon is then transformed into the grid's
            // system.
            var coordSys = polygon.Parent?.CoordSys ?? polygon.CoordSys ?? GeographicCoordinateSystem.WGS84;
            var trans = Cartography.GetCoordTrans(coordSys, _coordSys);
            var line = new Polyline3D();
            foreach (var point in polygon.Points)
            {
                var (x, y) = Cartography.Transform(trans, point.X, point.Y);
                line.Add(new Point3D(x, y, 0));
            }
            poly.Add(line);
            // Xoa cac bin node trong vung da chon
            for (int i = 0; i < m_NX; i++)
                for (int j = 0; j < m_NY; j++)
                {
                    if (m_nodes[i, j].IsValid)
                    {
                        var inside = EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(m_nodes[i, j].X, m_nodes[i, j].Y, poly);
                        // Mode 1 clears valid nodes inside the polygon and mode 2 clears those
                        // outside. Clearing zeroes Flag and Code but keeps the coordinates. Any
                        // other mode clears nothing, although Squeeze still runs.
                        if (inside && mode == 1 || !inside && mode == 2)
                        {
                            m_nodes[i, j].Flag = 0;
                            m_nodes[i, j].Code = 0;
                        }
                    }
                }
            Squeeze();
        }

        /// <summary>
        /// Marks the valid nodes inside the polygon and tracks their smallest and largest i and j.
        /// It then copies that index rectangle into a new grid. Example: inside nodes spanning i
        /// 3..6 and j 2..4 give a 4 by 3 grid whose node (0,0) is the old node (3,2).
        /// </summary>
        public CurvilinearGrid ExtractGridNodesUsingPolygon(Polyline3D polygon)
        {
            if (polygon == null || polygon.PointCount < 3) return null;

            List<Polyline3D> poly = new List<Polyline3D>();
            var coordSys = polygon.Parent?.CoordSys ?? polygon.CoordSys ?? GeographicCoordinateSystem.WGS84;
            var trans = Cartography.GetCoordTrans(coordSys, _coordSys);
            var line = new Polyline3D();
            foreach (var point in polygon.Points)
            {
                var (x, y) = Cartography.Transform(trans, point.X, point.Y);
                line.Add(new Point3D(x, y, 0));
            }
            poly.Add(line);
            bool[,] check = new bool[m_NX, m_NY];
            int left, right, bottom, top;
            int count;
            left = m_NX;
            right = 0;
            bottom = m_NY;
            top = 0;
            count = 0;
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    check[i, j] = false;
                    if (m_nodes[i, j].IsValid)
                    {
                        check[i, j] = EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(m_nodes[i, j].X, m_nodes[i, j].Y, poly);
                        if (check[i, j])
                        {
                            if (left > i)
                                left = i;
                            if (right < i)
                                right = i;
                            if (bottom > j)
                                bottom = j;
                            if (top < j)
                                top = j;
                            count++;
                        }
                    }
                }
            }
            if (count > 0)
            {
                CurvilinearGrid gridNew = new CurvilinearGrid();
                gridNew.ISWGS84 = ISWGS84;
                gridNew.SetGridSize(right - left + 1, top - bottom + 1, false);
                gridNew.SetCoordSys(_coordSys, false);
                for (int i1 = left; i1 <= right; i1++)
                {
                    for (int j1 = bottom; j1 <= top; j1++)
                    {
                        var nodeNew = gridNew.Node(i1 - left, j1 - bottom);
                        // Nodes on the rectangle's last column or row are copied inactive, because
                        // no cell of the copy starts from them.
                        var active = m_nodes[i1, j1].Active && i1 < right && j1 < top;
                        nodeNew.SetGridNode(m_nodes[i1, j1], active);
                        bool activeNeighbor;
                        // A node that is outside the polygon and inactive is kept only if its
                        // left, lower or lower-left source neighbour is active, since those are
                        // the cells that use it as a corner. Otherwise it gets Flag 0 in the copy.
                        // Nodes inside the polygon, or active in the source, keep their copied
                        // state.
                        if (!check[i1, j1] && !m_nodes[i1, j1].Active)
                        {
                            if ((i1 <= 0 || !m_nodes[i1 - 1, j1].Active) &&
                                (j1 <= 0 || !m_nodes[i1, j1 - 1].Active) &&
                                (i1 <= 0 || j1 <= 0 || !m_nodes[i1 - 1, j1 - 1].Active))
                                activeNeighbor = false;
                            else
                                activeNeighbor = true;
                        }
                        else
                        {
                            activeNeighbor = true;
                        }

                        if (!activeNeighbor)
                        {
                            nodeNew.Flag = 0;
                            nodeNew.Active = false;
                        }
                    }
                }
                return gridNew;
            }

            // Null means no valid node fell inside the polygon.
            return null;
        }

        public override void UpdateBounds()
        {
            bool first = true;
            // Bounds are rebuilt from scratch. Only the first qualifying point is passed first =
            // true.
            Bounds.Reset();
            for (int i = 0; i < m_NX; i++)
                for (int j = 0; j < m_NY; j++)
                {
                    var node = m_nodes[i, j];
                    // A node with Code from 1 to 8 holds an active cell; the cell's four corners
                    // (those with coordinates) count toward bounds.
                    if (node != null && node.Code > 0 && node.Code < 9)
                        for (int a = i; a <= i + 1 && a < m_NX; a++)
                            for (int b = j; b <= j + 1 && b < m_NY; b++)
                                if (m_nodes[a, b] != null && !m_nodes[a, b].IsNaN)
                                {
                                    Bounds.Check(m_nodes[a, b].X, m_nodes[a, b].Y, m_nodes[a, b].Z, first);
                                    first = false;
                                }
                }
            // The colour ramp is fitted to the Z range of the cells that count toward bounds.
            ColorRamp.SetLimits(Bounds.Min.Z, Bounds.Max.Z);
        }

        /// <summary>
        /// Shifts the X and Y of each valid node by (dx, dy) and leaves Z unchanged. Bounds are
        /// shifted directly instead of being recomputed.
        /// </summary>
        public virtual void Offset(double dx, double dy)
        {
            for (int i = 0; i < m_NX; i++)
                for (int j = 0; j < m_NY; j++)
                {
                    if (m_nodes[i, j].IsValid)
                    {
                        m_nodes[i, j].X += dx;
                        m_nodes[i, j].Y += dy;
                    }
                }
            Bounds.Offset(dx, dy, 0);
            ReDraw();
        }

        /// <summary>
        /// Does nothing in this class; it is virtual so a derived grid can supply its own
        /// behaviour.
        /// </summary>
        public virtual void Resize(bool createNodes, CoordinateSystem coordSys)
        {

        }

        /// <summary>
        /// Does nothing in this class; it is virtual so a derived grid can supply its own
        /// behaviour.
        /// </summary>
        public virtual void Rotate(Point3D pt1, Point3D pt2, bool createNodes)
        {

        }

        /// <summary>
        /// For a projected system, the zone comes from the coordinate system. For a geographic
        /// system, the zone comes from the centre of freshly recomputed bounds, which also resets
        /// the colour ramp limits. Any other case returns 0.
        /// </summary>
        public int UpdateUtmZone()
        {
            int zone = 0;
            if (_coordSys is ProjectedCoordinateSystem)
                zone = Cartography.GetUtmZone(zone, _coordSys);
            else if (_coordSys is GeographicCoordinateSystem)
            {
                UpdateBounds();
                var pt = Bounds.Center;
                zone = Cartography.GetZone(pt.X, pt.Y);
            }
            return zone;
        }

        /// <summary>
        /// Hien doi he toa do
        /// </summary>
        public override void ConvertToCoordSys(CoordinateSystem coordSys)
        {
            if (coordSys == null || _coordSys == null) return;
            double x, y;
            var trans = Cartography.GetCoordTrans(_coordSys, coordSys);
            Bounds.Reset();
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    if (m_nodes[i, j].IsValid)
                    {
                        (x, y) = Cartography.Transform(trans, m_nodes[i, j].X, m_nodes[i, j].Y);
                        m_nodes[i, j].X = x;
                        m_nodes[i, j].Y = y;
                        Bounds.Add(x, y, m_nodes[i, j].Z);
                    }
                }
            }
            ReDraw();
        }  
    }
}
