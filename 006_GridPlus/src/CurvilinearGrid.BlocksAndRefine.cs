/*
 * Computes a per-cell orthogonality measure and edits the grid's node array in several ways: it
 * extracts, deletes or crops rectangular index blocks, rebuilds node flags and cell codes from
 * which nodes are NaN, and refines a sub-range by inserting nodes interpolated along row and
 * column splines. All of it reads or writes the shared m_nodes array, the m_NX/m_NY sizes and each
 * node's Flag, Code and Active fields; a cell's code is stored on its lower-left node (i, j).
 * Refinement runs in one direction and then the other: each pass cuts valid node runs into
 * splines, builds a larger array, and the caller then resizes the grid and shifts block indices.
 * DeleteBlock and DeleteOutsideBlock call Squeeze only after flags, codes or the array are final.
 */
using System;
using System.Collections.Generic;
using EVRALIX;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using TriangleNet.Geometry;

namespace GridPlus
{
    public partial class CurvilinearGrid : Layer
    {
        #region Calculations

        // CALCULATE THE ORTHOGONAL DEVIATION OF THE GRID
        // INPUTS:
        // x, y – gridded node coordinates
        // i1, j1, i2, j2 – extent of the grid block to process
        // OUTPUT:
        // count, mean, min and max of the absolute deviation from orthogonal
        public double[] CalcOrthoDeviation(double[,] x, double[,] y, int i1, int j1, int i2, int j2, out double[,] orthoDev)
        {
            // Assigned first so the out parameter is set even on the early null return.
            orthoDev = null;

            // numI and numJ count nodes, not cells, so the early return fires only when i2 = i1 -
            // 1 or j2 = j1 - 1.
            int numI = i2 - i1 + 1;
            int numJ = j2 - j1 + 1;
            if (numI == 0 || numJ == 0)
            {
                return null;
            }

            double t, tx, ty, nx, ny;
            double tdotn, tMag2, nMag2;
            double theta;
            double[] xCell = new double[4];
            double[] yCell = new double[4];

            orthoDev = new double[numI, numJ];

            // calculate the max and min
            double[] summary = new double[4] { 0, 0, double.MaxValue, double.MinValue };

            // summary holds count, running sum (turned into the mean later), min and max; min and
            // max start at the opposite extremes so the first value counted replaces both. The
            // loop bounds are exclusive because each cell also reads the nodes at i+1 and j+1.
            for (int j = j1; j < j2; j++)
            {
                for (int i = i1; i < i2; i++)
                {
                    // Corners go counter-clockwise in index space: (i,j), (i+1,j), (i+1,j+1),
                    // (i,j+1). The tangent below is the mean of the two I-direction edges and the
                    // normal is the mean of the two J-direction edges, so a rectangle gives
                    // perpendicular vectors.
                    xCell[0] = x[i, j];
                    yCell[0] = y[i, j];

                    xCell[1] = x[i + 1, j];
                    yCell[1] = y[i + 1, j];

                    xCell[2] = x[i + 1, j + 1];
                    yCell[2] = y[i + 1, j + 1];

                    xCell[3] = x[i, j + 1];
                    yCell[3] = y[i, j + 1];

                    // calculate tangent and normal lines at a vertex
                    tx = 0.5 * (xCell[2] - xCell[3] + xCell[1] - xCell[0]);
                    ty = 0.5 * (yCell[2] - yCell[3] + yCell[1] - yCell[0]);
                    nx = 0.5 * (xCell[2] - xCell[1] + xCell[3] - xCell[0]);
                    ny = 0.5 * (yCell[2] - yCell[1] + yCell[3] - yCell[0]);

                    // calculate angle between tangent and normal vector
                    tdotn = tx * nx + ty * ny;
                    tMag2 = tx * tx + ty * ty;
                    nMag2 = nx * nx + ny * ny;
                    // A zero-length mean edge gives theta 0, so a collapsed cell reports a
                    // deviation of 90.
                    if (tMag2 == 0 | nMag2 == 0)
                    {
                        theta = 0;
                    }
                    else
                    {
                        // 57.29578 is 180/pi, turning radians into degrees. Acos lies in [0, 180],
                        // so the deviation 90 - theta lies in [-90, 90]. Example: corners
                        // (0,0),(1,0),(2,1),(1,1) give t=(1,0), n=(1,1), cos = 1/sqrt(2), theta =
                        // 45, deviation 45.
                        theta = Math.Acos(tdotn / Math.Sqrt(tMag2 * nMag2)) * 57.29578;
                    }
                    orthoDev[i - i1, j - j1] = 90 - theta;

                    // accumulate the absolute deviation
                    t = Math.Abs(orthoDev[i - i1, j - j1]);

                    // Every cell adds to the count and to the sum, so the mean covers the whole
                    // block even when min and max are limited to the view.
                    summary[0]++;
                    summary[1] += t;

                    // bypass nodes outside the view?
                    Bounds viewBnds = m_viewer.Bounds.Transform(_fromViewer);
                    // The view bounds are recomputed for each cell. With auto-scaling on, only
                    // cells with at least one corner inside the view update min and max; if no
                    // cell passes, min and max keep their starting extremes.
                    if (m_autoScaleView == false || viewBnds.Contains(xCell[0], yCell[0]) || viewBnds.Contains(xCell[1], yCell[1]) || viewBnds.Contains(xCell[2], yCell[2]) || viewBnds.Contains(xCell[3], yCell[3]))
                    {
                        if (summary[2] > t)
                            summary[2] = t;
                        if (summary[3] < t)
                            summary[3] = t;
                    }
                }
            }

            // With no cells counted, min and max are reset to 0 so the starting extremes are not
            // returned.
            if (summary[0] > 0)
            {
                summary[1] /= summary[0];
            }
            else
            {
                summary[2] = 0;
                summary[3] = 0;
            }

            return summary;
        }

        // EXTRACT BLOCK BOUNDARY
        // INPUTS:
        // i1,i2 – array indices for the extreme points of the block I
        // j1,j2 – array indices for the extreme points of the block J
        // OUTPUT: “VertList” object containing vertices of the block boundary
        // IMPLICIT:
        // m_nodes – grid node locations
        public VertList GetBlockBoundary(int i1, int j1, int i2, int j2)
        {
            // Walks the block rim in one loop: down the i1 side from j2 to j1, along j1 from i1 to
            // i2, up the i2 side to j2, then back along j2 toward i1. Each corner is added once,
            // so the list holds 2*(i2-i1) + 2*(j2-j1) vertices; for i1=0, i2=2, j1=0, j2=1 that is
            // 4 corners plus 2 edge vertices = 6. Indices should already be ordered as
            // CheckBlockIndices leaves them.
            int i, j;

            // Ordering is CW
            VertList list = new VertList();

            // SW vertex
            i = i1;
            j = j2;
            // Corners get 1 both as the TriangleNet vertex marker and in Z, and edge vertices get
            // marker 0, so a consumer can pick out the four corners.
            list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 1) { Z = 1 });
            for (j = j2 - 1; j > j1; j--)
            {
                list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 0));
            }

            // NW vertex
            i = i1; j = j1;
            list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 1) { Z = 1 });
            for (i = i1 + 1; i < i2; i++)
            {
                list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 0));
            }

            // NE vertex
            i = i2; j = j1;
            list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 1) { Z = 1 });
            for (j = j1 + 1; j < j2; j++)
            {
                list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 0));
            }

            // SE vertex
            i = i2; j = j2;
            list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 1) { Z = 1 });
            for (i = i2 - 1; i > i1; i--)
            {
                list.Add(new Vertex(m_nodes[i, j].X, m_nodes[i, j].Y, 0));
            }

            return list;
        }

        // CHECK BLOCK INDICES FOR PROPER ORDER
        // INPUTS:
        // i1,i2 – array indices for the extreme points of the block I
        // j1,j2 – array indices for the extreme points of the block J
        // OUTPUT: “True” if block indices succesfully ordered, “False” otherwise
        public bool CheckBlockIndices(ref int i1, ref int j1, ref int i2, ref int j2)
        {
            // Returns false before any swap, so on a zero-width block the ref arguments come back
            // unchanged. Example: (i1=5, j1=2, i2=1, j2=7) becomes i1=1, i2=5 with J untouched.
            int indexTemp;

            if (i1 == i2 || j1 == j2)
                return false;

            if (i2 < i1)
            {
                indexTemp = i1;
                i1 = i2;
                i2 = indexTemp;
            }

            if (j2 < j1)
            {
                indexTemp = j1;
                j1 = j2;
                j2 = indexTemp;
            }

            return true;
        }

        // EXTRACT BLOCK
        // INPUTS:
        // i1,i2 – array indices for the extreme points of the block I
        // j1,j2 – array indices for the extreme points of the block J
        // OUTPUT: New “CurvilinearGrid” object extracted from original grid
        // IMPLICIT:
        // m_nodes – grid node locations
        public CurvilinearGrid ExtractBlock(int i1, int j1, int i2, int j2)
        {
            // block dimesions
            int dimX = i2 - i1 + 1;
            // Both extents are inclusive node counts, so i1=2, i2=5 gives dimX = 4.
            int dimY = j2 - j1 + 1;

            // The new grid takes this grid's coordinate system and WGS84 setting before it is
            // sized, so the copied coordinates are read in the same system.
            CurvilinearGrid grid = new CurvilinearGrid();
            grid.ISWGS84 = this.ISWGS84;
            grid.SetCoordSys(this._coordSys, false);

            grid.SetGridSize(dimX, dimY, false);

            for (int i = 0; i < dimX; i++)
            {
                for (int j = 0; j < dimY; j++)
                {
                    GridNode node = m_nodes[i + i1, j + j1];
                    GridNode newNode = grid.Nodes[i, j];
                    // Only values are copied into the new grid's own nodes, so later edits to the
                    // extracted grid do not touch this grid. A pair where either node is null is
                    // left as is in the new grid.
                    if(node != null && newNode != null)
                    {
                        newNode.Assign(node.X, node.Y);
                        newNode.Flag = node.Flag;
                        newNode.Code = node.Code;
                        newNode.Active = node.Active;
                        newNode.Cell = node.Cell;
                    }
                    else
                    {
                        newNode = node;
                    }
                }
            }

            return grid;
        }

        // DELETE SPECIFIED AREA OF NODES FROM GRID
        // INPUTS:
        // i1,i2 – array indices for the extreme points of the block I
        // j1,j2 – array indices for the extreme points of the block J
        // IMPLICIT:
        // m_nodes – grid node locations, flags and codes
        public void DeleteBlock(int i1, int j1, int i2, int j2)
        {
            // inactivate internal nodes and nodes
            for (int i = i1 + 1; i < i2; i++)
            {
                // Only strictly interior nodes lose their flag here; rim nodes may still be shared
                // with active cells outside the block and are handled below.
                for (int j = j1 + 1; j < j2; j++)
                {
                    if (m_nodes[i, j] != null) m_nodes[i, j].Flag = 0;
                }
            }
            // inactivate internal nodes and cells
            for (int i = i1; i < i2; i++)
            {
                // Cell codes are keyed by the lower-left node, so cells i1..i2-1 by j1..j2-1 are
                // exactly the block's cells, and all of them are cleared.
                for (int j = j1; j < j2; j++)
                {
                    if (m_nodes[i, j] != null) m_nodes[i, j].Code = 0;
                }
            }

            // find external edge of block
            int sRow = j1;
            // sRow, eRow, sCol and eCol start on the block rim and move one step inward on any
            // side where a cell just outside the block (including the corner cells) is active.
            // Those rim nodes are then left out of the clearing pass below.
            int eRow = j2;
            for (int i = i1 - 1; i <= i2; i++)
            {
                if (CellActive(i, j1 - 1)) sRow = j1 + 1;
                if (CellActive(i, j2)) eRow = j2 - 1;
            }
            int sCol = i1;
            int eCol = i2;
            for (int j = j1 - 1; j <= j2; j++)
            {
                if (CellActive(i1 - 1, j)) sCol = i1 + 1;
                if (CellActive(i2, j)) eCol = i2 - 1;
            }

            // make sure we haven't inactivated bndry nodes between active cells
            for (int i = sCol; i < eCol; i++)
            {
                // Clears flag and code over the range found above, which covers the rim rows and
                // columns only on sides with no active neighbour cell.
                for (int j = sRow; j < eRow; j++)
                {
                    if (m_nodes[i, j] != null)
                    {
                        m_nodes[i, j].Flag = 0;
                        m_nodes[i, j].Code = 0;
                    }
                }
            }

            // get unused boundary nodes
            for (int i = i1; i <= i2; i++)
            {
                // A rim node is cleared only when none of the four cells that share it is active.
                // The inner cells were zeroed above, so in practice this checks the cells outside
                // the block.
                if (!CellActive(i - 1, j1 - 1) && !CellActive(i, j1 - 1) && !CellActive(i - 1, j1) && !CellActive(i, j1))
                {
                    if (m_nodes[i, j1] != null) m_nodes[i, j1].Flag = 0;
                }
                if (!CellActive(i - 1, j2 - 1) && !CellActive(i, j2 - 1) && !CellActive(i - 1, j2) && !CellActive(i, j2))
                {
                    if (m_nodes[i, j2] != null) m_nodes[i, j2].Flag = 0;
                }
            }
            for (int j = j1; j <= j2; j++)
            {
                // Same four-cell test for the i1 and i2 columns; corner nodes are tested by both
                // loops with the same cells.
                if (!CellActive(i1 - 1, j - 1) && !CellActive(i1 - 1, j) && !CellActive(i1, j - 1) && !CellActive(i1, j))
                {
                    if (m_nodes[i1, j] != null) m_nodes[i1, j].Flag = 0;
                }
                if (!CellActive(i2 - 1, j - 1) && !CellActive(i2 - 1, j) && !CellActive(i2, j - 1) && !CellActive(i2, j))
                {
                    if (m_nodes[i2, j] != null) m_nodes[i2, j].Flag = 0;
                }
            }

            // squeeze
            Squeeze();
        }

        // DELETE AREA OUTSIDE SPECIFIED BLOCK
        // INPUTS:
        // i1,i2 – array indices for the extreme points of the block I
        // j1,j2 – array indices for the extreme points of the block J
        // IMPLICIT:
        // m_nodes – grid node locations, flags and codes
        public void DeleteOutsideBlock(int i1, int j1, int i2, int j2)
        {
            // block dimesions
            m_NX = i2 - i1 + 1;
            // The grid size is overwritten before the new array is built; the loop below reads
            // through m_nodes with offsets, so the old array must still be in place at that point.
            m_NY = j2 - j1 + 1;

            // new nodes
            GridNode[,] newNodes = new GridNode[m_NX, m_NY];
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    // cache the node
                    newNodes[i, j] = m_nodes[i + i1, j + j1];
                    newNodes[i, j].I = i;
                    newNodes[i, j].J = j;
                }
            }
            // put new grid in
            m_nodes = newNodes;

            // squeeze
            Squeeze();
        }

        /// <summary>
        /// Unlike the other block methods, the parameters come in the order i1, i2, j1, j2. The
        /// factors come from a GridBlock built over this grid.
        /// </summary>
        public double[][] GetBlockFactors(int i1, int i2, int j1, int j2)
        {
            GridBlock gb = new GridBlock(this) { I1 = i1, J1 = j1, I2 = i2, J2 = j2, Type = 3 };
            double[][] factors = gb.GetFactors();
            return factors;
        }

        /// <summary>
        /// Joins four splines into a closed loop whose result, when one is found, has edge 0 from
        /// p0 to p1, edge 1 from p1 to p2, edge 2 from p3 to p2 and edge 3 from p0 to p3, so
        /// opposite edges run the same way. Any input that does not close within tol returns null,
        /// and so does a list that does not hold exactly four splines.
        /// </summary>
        public static Spline[] ConnectSplines(List<Spline> splines, float tol)
        {
            if (splines.Count != 4)
                return null;

            // sort the splines from big to small
            splines.Sort();

            // build a new spline for each vertex
            Spline spl = splines[0];
            // The first spline after sorting is edge 0 and sets p0 and p1. In indices a value of 0
            // means "not matched", which works because splines[0] is always edge 0 and never
            // matched again. A negative value means the spline must be reversed.
            bool[] used = new bool[4];
            Array.Clear(used, 0, 4);
            used[0] = true;
            int[] indices = new int[4];
            Array.Clear(indices, 0, 4);
            indices[0] = 0;
            Point3D[] pts = new Point3D[4];
            pts[0] = spl.Begin;
            pts[1] = spl.End;
            for (int i = 1; i < 4; i++)
            {
                spl = splines[i];
                Point3D b = spl.Begin;
                Point3D e = spl.End;
                // A spline touching p0 becomes edge 3 and one touching p1 becomes edge 1, and its
                // far end becomes p3 or p2. The checks are tried in order, so a spline touching
                // both p0 and p1 is taken as edge 3.
                if (pts[0].IsClose(b, tol))
                {
                    indices[3] = i;
                    pts[3] = e;
                    used[i] = true;
                }
                else if (pts[0].IsClose(e, tol))
                {
                    indices[3] = -i;
                    pts[3] = b;
                    used[i] = true;
                }
                else if (pts[1].IsClose(b, tol))
                {
                    indices[1] = i;
                    pts[2] = e;
                    used[i] = true;
                }
                else if (pts[1].IsClose(e, tol))
                {
                    indices[1] = -i;
                    pts[2] = b;
                    used[i] = true;
                }
            }

            // Both sides of edge 0 must be matched; the one spline left over must then span p3 to
            // p2.
            if (indices[1] != 0 && indices[3] != 0)
            {
                // find remaining spline
                spl = null;
                int used0 = 0;
                for (int i = 1; i < 4; i++)
                {
                    if (!used[i])
                    {
                        used0 = i;
                        spl = splines[i];
                        break;
                    }
                }
                Point3D b = spl.Begin;
                Point3D e = spl.End;
                // The first test only checks that the remaining spline touches p3. The test after
                // it overwrites the sign: forward when its end meets p2, reversed when its begin
                // does.
                if (pts[3].IsClose(b, tol))
                {
                    indices[2] = used0;
                }
                else if (pts[3].IsClose(e, tol))
                {
                    indices[2] = -used0;
                }
                else
                    return null;

                if (pts[2].IsClose(b, tol))
                {
                    indices[2] = -used0;
                }
                else if (pts[2].IsClose(e, tol))
                {
                    indices[2] = used0;
                }
                else
                    return null;

                // new array for reoriented splines
                Spline[] newSplines = new Spline[4];
                for (int i = 0; i < 4; i++)
                {
                    // Reverse is called on the spline object taken from the input list, not on a
                    // copy.
                    newSplines[i] = splines[Math.Abs(indices[i])];
                    if (indices[i] < 0)
                    {
                        newSplines[i].Reverse();
                        indices[i] = -indices[i];
                    }
                }
                return newSplines;
            }
            return null;
        }

        // UPDATE NODE FLAGS BASED ON CELL CODES
        // IMPLICIT:
        // m_NX, m_NY – no. of nodes in I,J
        // m_nodes – node codes and flags
        public void UpdateFlags(bool update = true)
        {
            // initialize nodes
            GridNode node = null;
            // Rebuilds codes and flags from the NaN pattern of the nodes. When update is true, any
            // node left with no valid cell is set to NaN and the pass repeats, because removing a
            // node can strand its neighbours. When update is false only one pass runs.
            GridNode nodeL = null;
            GridNode nodeR = null;
            GridNode nodeU = null;
            GridNode nodeD = null;
            GridNode nodeU1 = null;
            GridNode nodeD1 = null;

            // internal cells
            int i, j, k, L, m; bool done = true; int[,] temp = new int[m_NX, m_NY];
            // Each pass clears every flag and code first, so the results depend only on node
            // coordinates. Every m_nodes entry must be non-null, because the first loops
            // dereference them unchecked.
            while (done)
            {
                for (i = 0; i < m_NX; i++)
                {
                    for (j = 0; j < m_NY; j++)
                    {
                        node = m_nodes[i, j];
                        temp[i, j] = node.Code;
                        node.Flag = 0; node.Code = 0;
                    }
                }

                for (i = 0; i < m_NX - 1; i++)
                {
                    for (j = 0; j < m_NY - 1; j++)
                    {
                        // A cell gets code 5 when all four of its corners have coordinates; the
                        // code is stored on its lower-left node.
                        node = m_nodes[i, j];
                        nodeR = m_nodes[i + 1, j];
                        nodeU1 = m_nodes[i + 1, j + 1];
                        nodeU = m_nodes[i, j + 1];
                        if (!node.IsNaN && !nodeR.IsNaN && !nodeU1.IsNaN && !nodeU.IsNaN)
                        {
                            node.Code = 5;
                        }
                    }
                }

                for (i = 0; i < m_NX; i++)
                {
                    for (j = 0; j < m_NY; j++)
                    {
                        node = m_nodes[i, j];
                        // Neighbours are taken by index offset: (i-1,j), (i+1,j), (i,j-1),
                        // (i,j+1), (i+1,j+1) and (i-1,j-1). Each is null outside the array, and a
                        // null counts like a NaN node.
                        nodeD1 = (i > 0) ? m_nodes[i - 1, j] : null;
                        nodeR = (i < m_NX - 1) ? m_nodes[i + 1, j] : null;
                        nodeD = (j > 0) ? m_nodes[i, j - 1] : null;
                        nodeU = (j < m_NY - 1) ? m_nodes[i, j + 1] : null;
                        nodeU1 = (i < m_NX - 1 && j < m_NY - 1) ? m_nodes[i + 1, j + 1] : null;
                        nodeL = (i > 0 && j > 0) ? m_nodes[i - 1, j - 1] : null;

                        if (node.IsNaN)
                        {
                            node.Flag = 0;
                        }
                        else if (i == 0)
                        {
                            if (j == 0)
                            {
                                node.Flag = IJC_SW;
                            }
                            else if (j == m_NY - 1)
                            {
                                node.Flag = IJC_NW;
                            }
                            else
                            {
                                if (nodeD == null || nodeD.IsNaN)
                                {
                                    node.Flag = IJC_SW;
                                }
                                else if (nodeU == null || nodeU.IsNaN)
                                {
                                    node.Flag = IJC_NW;
                                }
                                else
                                {
                                    node.Flag = 4;
                                }
                            }
                        }
                        else if (i == m_NX - 1)
                        {
                            if (j == 0)
                            {
                                node.Flag = IJC_SE;
                            }
                            else if (j == m_NY - 1)
                            {
                                node.Flag = IJC_NE;
                            }
                            else
                            {
                                if (nodeD == null || nodeD.IsNaN)
                                {
                                    node.Flag = IJC_SE;
                                }
                                else if (nodeU == null || nodeU.IsNaN)
                                {
                                    node.Flag = IJC_NE;
                                }
                                else
                                {
                                    node.Flag = 2;
                                }
                            }
                        }
                        else if (j == 0)
                        {
                            if (nodeD1 == null || nodeD1.IsNaN)
                            {
                                node.Flag = IJC_SW;
                            }
                            else if (nodeR == null || nodeR.IsNaN)
                            {
                                node.Flag = IJC_SE;
                            }
                            else
                            {
                                node.Flag = 1;
                            }
                        }
                        else if (j == m_NY - 1)
                        {
                            if (nodeD1 == null || nodeD1.IsNaN)
                            {
                                node.Flag = IJC_NW;
                            }
                            else if (nodeR == null || nodeR.IsNaN)
                            {
                                node.Flag = IJC_NE;
                            }
                            else
                            {
                                node.Flag = 3;
                            }
                        }
                        else
                        {
                            // For interior nodes, k, L, m and p are the codes of the four cells
                            // sharing the node: (i,j), (i-1,j), (i-1,j-1) and (i,j-1). All four
                            // valid gives the centre flag. Three give a corner constant for an
                            // inward corner, two adjacent ones give a side value matching the edge
                            // numbering above, and one gives a corner constant. No valid cells, or
                            // two diagonal ones, leave the flag at 0.
                            k = node == null ? 0 : node.Code;
                            L = nodeD1 == null ? 0 : nodeD1.Code;
                            m = nodeL == null ? 0 : nodeL.Code;
                            int p = nodeD == null ? 0 : nodeD.Code;

                            if (k > 0 && L > 0 && m > 0 && p > 0)
                            {
                                node.Flag = IJC_C;
                            }
                            else if (k == 0 && L > 0 && m > 0 && p > 0)
                            {
                                node.Flag = IJC_SW;
                            }
                            else if (k > 0 && L == 0 && m > 0 && p > 0)
                            {
                                node.Flag = IJC_SE;
                            }
                            else if (k > 0 && L > 0 && m == 0 && p > 0)
                            {
                                node.Flag = IJC_NE;
                            }
                            else if (k > 0 && L > 0 && m > 0 && p == 0)
                            {
                                node.Flag = IJC_NW;
                            }

                            else if (k > 0 && L > 0 && m == 0 && p == 0)
                            {
                                node.Flag = 1;
                            }
                            else if (k > 0 && L == 0 && m == 0 && p > 0)
                            {
                                node.Flag = 4;
                            }
                            else if (k == 0 && L == 0 && m > 0 && p > 0)
                            {
                                node.Flag = 3;
                            }
                            else if (k == 0 && L > 0 && m > 0 && p == 0)
                            {
                                node.Flag = 2;
                            }

                            else if (k > 0 && L == 0 && m == 0 && p == 0)
                            {
                                node.Flag = IJC_SW;
                            }
                            else if (k == 0 && L > 0 && m == 0 && p == 0)
                            {
                                node.Flag = IJC_SE;
                            }
                            else if (k == 0 && L == 0 && m > 0 && p == 0)
                            {
                                node.Flag = IJC_NE;
                            }
                            else if (k == 0 && L == 0 && m == 0 && p > 0)
                            {
                                node.Flag = IJC_NW;
                            }
                        }
                    }
                }

                done = false;
                // A non-NaN node whose own cell and the three other cells that can contain it all
                // have code 0 belongs to no cell. With update on it is set to NaN and another pass
                // is requested. Example: a lone valid node surrounded by NaN nodes is removed in
                // this pass, and the next pass changes nothing and stops.
                for (i = 1; i < m_NX; i++)
                {
                    for (j = 1; j < m_NY; j++)
                    {
                        node = m_nodes[i, j];
                        if (node != null && !node.IsNaN && node.Code == 0)
                        {
                            nodeD1 = m_nodes[i - 1, j];
                            nodeL = m_nodes[i - 1, j - 1];
                            nodeD = m_nodes[i, j - 1];
                            k = nodeD1 == null ? 0 : nodeD1.Code;
                            L = nodeL == null ? 0 : nodeL.Code;
                            m = nodeD == null ? 0 : nodeD.Code;

                            if (k == 0 && L == 0 && m == 0)
                            {
                                if (update)
                                {
                                    done = true;
                                    node.X = double.NaN;
                                    node.Y = double.NaN;
                                }
                            }
                        }
                    }
                }

                // first row
                j = 0;
                // On the j=0 row a node can belong only to cells (i,0) and (i-1,0), so only those
                // two codes are tested. Only the interior sweep above sets done.
                for (i = 1; i < m_NX; i++)
                {
                    node = m_nodes[i, j];
                    if (node != null && !node.IsNaN)
                    {
                        nodeD1 = m_nodes[i - 1, j];
                        k = nodeD1 == null ? 0 : nodeD1.Code;
                        if (k == 0 && node.Code == 0)
                        {
                            if (update)
                            {
                                node.X = double.NaN;
                                node.Y = double.NaN;
                            }
                        }
                    }
                }

                // first col
                i = 0;
                // Same test for the i=0 column, using cells (0,j) and (0,j-1).
                for (j = 1; j < m_NY; j++)
                {
                    node = m_nodes[i, j];
                    if (node != null && !node.IsNaN)
                    {
                        nodeD = m_nodes[i, j - 1];
                        m = nodeD == null ? 0 : nodeD.Code;
                        if (m == 0 && node.Code == 0)
                        {
                            if (update)
                            {
                                node.X = double.NaN;
                                node.Y = double.NaN;
                            }
                        }
                    }
                }

                // node[0, 0]
                node = m_nodes[0, 0];
                // Node (0,0) belongs only to its own cell.
                if (node != null && !node.IsNaN && node.Code == 0)
                {
                    if (update)
                    {
                        node.X = double.NaN;
                        node.Y = double.NaN;
                    }
                }
            }
        }


        // CREATE NODE FLAGS FOR ANALYZED GRID
        // IMPLICIT:
        // m_nodes – node codes and flags
        public void CreateNodeFlags()
        {
            // Flags depend only on existing cell codes. Flags are cleared first, a node is then
            // flagged if any cell with code 1 to 5 uses it, and only after that do unflagged nodes
            // lose their coordinates. Reordering these steps would NaN nodes that active cells
            // still need.
            int i, j;

            // set node flags
            for (i = 0; i < m_NX; i++)
            {
                for (j = 0; j < m_NY; j++)
                {
                    m_nodes[i, j].Flag = 0;
                }
            }
            for (i = 0; i < m_NX - 1; i++)
            {
                for (j = 0; j < m_NY - 1; j++)
                {
                    if (m_nodes[i, j].Code > 0 && m_nodes[i, j].Code <= 5)
                    {
                        m_nodes[i, j].Flag = 1;
                        m_nodes[i + 1, j].Flag = 1;
                        m_nodes[i, j + 1].Flag = 1;
                        m_nodes[i + 1, j + 1].Flag = 1;

                        m_nodes[i, j].Active = true;
                    }
                    else
                    {
                        m_nodes[i, j].Active = false;
                    }
                }
            }

            // set undefined points
            for (i = 0; i < m_NX; i++)
            {
                for (j = 0; j < m_NY; j++)
                {
                    GridNode node = m_nodes[i, j];
                    if (node.Flag == 0)
                    {
                        node.X = double.NaN;
                        node.Y = double.NaN;
                    }
                }
            }
        }

        // SET CELL TYPE
        // ACTIVE COMPUTATIONS CELLS HAVE CODE 5
        // INACTIVE COMPUTATION CELLS HAVE CODE 9
        public void SetCellType()
        {
            // Only cells whose four corners are all flagged are recoded; others keep their current
            // code. After CreateNodeFlags this maps any code 1 to 4 to 5, and gives 9 to a fully
            // flagged cell whose lower-left node is inactive.
            for (int i = 0; i < m_NX - 1; i++)
            {
                for (int j = 0; j < m_NY - 1; j++)
                {
                    if (m_nodes[i, j].Flag != 0 && 
                        m_nodes[i + 1, j].Flag != 0 && 
                        m_nodes[i, j + 1].Flag != 0 && 
                        m_nodes[i + 1, j + 1].Flag != 0)
                    {
                        m_nodes[i, j].Code = (byte)(m_nodes[i, j].Active ? 5 : 9); 
                    }
                }
            }
        }

        /// <summary>
        /// Linear interpolation over points whose Z holds an ascending parameter; the result has Z
        /// equal to position. Positions outside the range extrapolate along the first or last
        /// segment: with Z 0 and 10, X 0 and 100, a position of 15 gives tx = 1.5 and x = 150.
        /// </summary>
        private Point3D Interpolate(List<Point3D> points, double position)
        {
            if (points == null || points.Count == 0) return null;
            if (points.Count == 1) return points[0];

            int idx = 0;
            if (position <= points[0].Z)
            {
                idx = 0;
            }
            else if (position >= points[points.Count - 1].Z)
            {
                idx = points.Count - 2;
            }
            else
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    if (position >= points[i].Z && position <= points[i+1].Z)
                    {
                        idx = i;
                        break;
                    }
                }
            }

            double tx = (position - points[idx].Z) / (points[idx + 1].Z - points[idx].Z);
            double x = points[idx].X + ((points[idx + 1].X - points[idx].X) * tx);
            double y = points[idx].Y + ((points[idx + 1].Y - points[idx].Y) * tx);
            return new Point3D(x, y, position);
        }

        // REFINE GRID USING SPLINE INTERPOLATION BETWEEN TWO POINTS
        // INPUTS:
        // i1, j1 – I,J indices for the first point in the refinement
        // i2, j2 – I,J indices for the second point in the refinement
        // mc, nc – refinement factor in the I (J) direction
        // block – optional block whose indices are updated for the refinement
        // IMPLICIT:
        // m_NX, m_NY – no. of grid points in i,j directions
        // m_nodes – grid geometry
        // Assumes m_nodes adjacent to the region being refined have been checked to insure uniform refinement
        public void Refine(int i1, int j1, int i2, int j2, int mc, int nc, GridBlock block = null)
        {
            // Nothing happens when neither factor exceeds 1 or both corners are the same node. i1
            // <= i2 and j1 <= j2 are expected, since the passes use i2 - i1 and j2 - j1 as
            // interval counts.
            if ((mc <= 1 && nc <= 1) || (i2 == i1 && j2 == j1))
            {
                return;
            }

            // The larger dimension is refined first. Each pass builds its splines from the array
            // the previous pass returned, so the second direction also interpolates through nodes
            // the first pass inserted.
            GridNode[,] newNodes = m_nodes;
            if (m_NX > m_NY)
            {
                newNodes = RefineI(newNodes, i1, i2, mc, null, null, null);
                newNodes = RefineJ(newNodes, j1, j2, nc, null, null, null);
            }
            else
            {
                newNodes = RefineJ(newNodes, j1, j2, nc, null, null, null);
                newNodes = RefineI(newNodes, i1, i2, mc, null, null, null);

            }
            // The grid is resized to the refined array's dimensions before m_nodes is replaced
            // with the refined array.
            this.SetGridSize(newNodes.GetLength(0), newNodes.GetLength(1), false);
            m_nodes = newNodes;

            // update blocks for the new refinement
            foreach (var gb in this.Blocks)
            {
                // Every stored block, and the optional extra block, has its indices shifted with
                // the same range and factor used for the nodes, so its corners still point at the
                // same physical nodes.
                UpdateRefineIndex(ref gb.I1, i1, i2, mc);
                UpdateRefineIndex(ref gb.I2, i1, i2, mc);
                UpdateRefineIndex(ref gb.J1, j1, j2, nc);
                UpdateRefineIndex(ref gb.J2, j1, j2, nc);
            }

            if(block != null)
            {
                UpdateRefineIndex(ref block.I1, i1, i2, mc);
                UpdateRefineIndex(ref block.I2, i1, i2, mc);
                UpdateRefineIndex(ref block.J1, j1, j2, nc);
                UpdateRefineIndex(ref block.J2, j1, j2, nc);
            }
        }

        private GridNode[,] RefineI(GridNode[,] nodeIn, int i1, int i2, int mc, List<Spline> splines = null, List<int[]> indices = null, int[,] mapI = null)
        {
            int numI = i2 - i1;
            if (mc <= 1 || numI == 0)
            {
                return nodeIn;
            }

            // assumes grids are sized
            int nXin = nodeIn.GetLength(0);
            int nYin = nodeIn.GetLength(1);
            // Example: nXin = 5, i1 = 1, i2 = 3, mc = 3 gives numI = 2 and nOut = 5 + 2*2 = 9.
            int nOut = nXin + (mc - 1) * numI;

            Spline spl = null;
            Func<Spline, double, Point3D> getPoint;
            // Refine passes no splines, so this builds them from the whole input array.
            // BuildSplineI then runs with origin 0,0, which makes mapI indexable by absolute i and
            // j and keeps the offsets below in vertex units.
            if (splines == null || indices == null || mapI == null)
            {
                BuildSplineI(nodeIn, 0, 0, nXin - 1, nYin - 1, out mapI, out splines, out indices);
                getPoint = InterpSplineIndex;
            }
            else
            {
                getPoint = InterpSplineDistance;
            }
            int index = -1;
            int location, ss;
            int j = 0;
            double off;
            double fraction = 1.0 / mc;

            GridNode[,] newNodes = new GridNode[nOut, nYin];

            for (int i = 0; i < nXin; i++)
            {
                // Old to new slot mapping for the example above: i=0 to 0, i=1 to 1, i=2 to 4, i=3
                // to 7, i=4 to 8. The slots between them (2, 3, 5, 6) are filled by the inserted
                // nodes.
                if (i <= i1)
                {
                    index = i;
                }
                else if (i <= i2)
                {
                    index = i1 + (i - i1) * mc;
                }
                else
                {
                    index = i1 + (numI * mc) + (i - i2);
                }

                if (i >= i1 && i < i2)
                {
                    for (j = 0; j < nYin; j++)
                    {
                        newNodes[index, j] = nodeIn[i, j];

                        ss = mapI[i,j];
                        // Interpolation happens only for a non-null, flagged node that lies on a
                        // spline. Otherwise the new slots get placeholder nodes with Flag 0 and
                        // Active false, which later flag passes treat as outside the grid.
                        if (nodeIn[i, j] != null && nodeIn[i, j].Flag != 0 && ss >= 0)
                        {
                            // get the spline for this index
                            spl = splines[ss];

                            // get the spline points using 'position' to index
                            for (int n = 1; n < mc; n++)
                            {
                                location = index + n;
                                if (spl.Controls.Count > 1)
                                {
                                    // The offset is a fractional vertex index along the spline,
                                    // measured from the first node of the run. Example: a run
                                    // starting at i=0, with i=2, n=1 and mc=3, gives off = 2.333.
                                    off = i - indices[ss][0] + (n * fraction);
                                    var newPt = getPoint(spl, off);
                                    if (newPt != null)
                                    {

                                        newNodes[location, j] = new GridNode(this) { X = newPt.X, Y = newPt.Y, Flag = 1, Active = nodeIn[i, j] != null && nodeIn[i, j].Active && i < nXin - 1 && j < nYin - 1 };
                                    }
                                    else
                                    {
                                        newNodes[location, j] = new GridNode(this) { Flag = 0, Active = false };
                                    }
                                    
                                }
                                else
                                {
                                    newNodes[location, j] = new GridNode(this) { Flag = 0, Active = false };
                                }
                            }
                        }
                        else
                        {
                            for (int n = 1; n < mc; n++)
                            {
                                location = index + n;
                                newNodes[location, j] = new GridNode(this) { Flag = 0, Active = false };
                            }
                        }
                    }
                }
                else
                {
                    // just fill in points
                    for (j = 0; j < nYin; j++)
                    {
                        newNodes[index, j] = nodeIn[i, j];
                    }
                }
            }

            return newNodes;
        }

        private GridNode[,] RefineJ(GridNode[,] nodeIn, int j1, int j2, int nc, List<Spline> splines = null, List<int[]> indices = null, int[,] mapJ = null)
        {
            int numJ = j2 - j1;
            if (nc <= 1 || numJ == 0)
            {
                return nodeIn;
            }

            // assumes grids are sized
            int nXin = nodeIn.GetLength(0);
            int nYin = nodeIn.GetLength(1);
            // Mirrors RefineI along J: each interval from j1 to j2 becomes nc intervals, and nOut
            // = nYin + (nc - 1)*(j2 - j1).
            int nOut = nYin + (nc - 1) * numJ;

            Spline spl = null;
            Func<Spline, double, Point3D> getPoint;
            if (splines == null || indices == null || mapJ == null)
            {
                BuildSplineJ(nodeIn, 0, 0, nXin - 1, nYin - 1, out mapJ, out splines, out indices);
                getPoint = InterpSplineIndex;
            }
            else
            {
                getPoint = InterpSplineDistance;
            }

            int index = -1;
            int location, ss;
            int i = 0;
            double off;
            double fraction = 1.0 / nc;

            GridNode[,] newNodes = new GridNode[nXin, nOut];

            for (int j = 0; j < nYin; j++)
            {
                if (j <= j1)
                {
                    index = j;
                }
                else if (j <= j2)
                {
                    // Old to new J mapping uses the same formula as in RefineI; the slots between
                    // mapped indices are filled by the inserted nodes.
                    index = j1 + (j - j1) * nc;
                }
                else
                {
                    index = j1 + (numJ * nc) + (j - j2);
                }

                if (j >= j1 && j < j2)
                {
                    for (i = 0; i < nXin; i++)
                    {
                        newNodes[i, index] = nodeIn[i, j];

                        ss = mapJ[i, j];
                        // Same rule as in RefineI: only a flagged node on a spline gets
                        // interpolated neighbours, and anything else gets Flag 0 placeholders.
                        if (nodeIn[i, j] != null && nodeIn[i, j].Flag != 0 && ss >= 0)
                        {
                            // get the spline for this index
                            spl = splines[ss];

                            // get the spline points using 'position' to index
                            for (int n = 1; n < nc; n++)
                            {
                                location = index + n;
                                if (spl.Controls.Count > 1)
                                {
                                    // The offset counts vertices from the run's starting J, stored
                                    // in the second slot of the spline's index entry.
                                    off = j - indices[ss][1] + (n * fraction);
                                    var newPt = getPoint(spl, off);
                                    // As in RefineI, a null point here gets a placeholder node.
                                    if (newPt != null)
                                    {
                                        newNodes[i, location] = new GridNode(this) { X = newPt.X, Y = newPt.Y, Flag = 1, Active = nodeIn[i, j] != null && nodeIn[i, j].Active && i < nXin - 1 && j < nYin - 1 };
                                    }
                                    else
                                    {
                                        newNodes[i, location] = new GridNode(this) { Flag = 0, Active = false };
                                    }
                                }
                                else
                                {
                                    newNodes[i, location] = new GridNode(this) { Flag = 0, Active = false };
                                }
                            }

                        }
                        else
                        {
                            for (int n = 1; n < nc; n++)
                            {
                                location = index + n;
                                newNodes[i, location] = new GridNode(this) { Flag = 0, Active = false };
                            }
                        }
                    }
                }
                else
                {
                    // just fill in points
                    for (i = 0; i < nXin; i++)
                    {
                        newNodes[i, index] = nodeIn[i, j];
                    }
                }
            }

            return newNodes;
        }

        private Point3D InterpSplineDistance(Spline spl, double fraction)
        {
            // The argument is a fraction of the spline's total length, read from the last
            // cumulative distance. Example: total length 50 and fraction 0.4 give the point 20
            // along. Fewer than two points return null, which the refine passes turn into a
            // placeholder node.
            int pointCount = spl.Count;
            if(pointCount < 2)
            {
                return null;
            }
            double[] cumd = spl.Distance;
            double totd = cumd[pointCount - 1];

            return spl.GetVertexAtDistance(fraction * totd, -1);
        }

        private Point3D InterpSplineIndex(Spline spl, double fraction)
        {
            // The argument is a fractional vertex index, so 2.5 lies halfway between the third and
            // fourth vertices.
            return spl.GetVertexAtIndex(fraction, -1);
        }

        /// <summary>
        /// Cuts each J row into runs of consecutive valid nodes, one spline per run. mapI gives
        /// each node the number of its spline, or -1, with coordinates relative to i1 and j1. Each
        /// indices entry holds {startI, j, endI, j} in absolute indices, and point Z is 0. A run
        /// ends at an invalid node (ending at i-1), at a valid node with Flag 0 (which is
        /// included), or at the end of the row. Example row: valid, valid, invalid, valid with Flag
        /// 0, valid gives mapI 0, 0, -1, 1, 2.
        /// </summary>
        private void BuildSplineI(GridNode[,] nodes, int i1, int j1, int i2, int j2, out int[,] mapI, out List<Spline> splines, out List<int[]> indices)
        {
            indices = new List<int[]>();
            splines = new List<Spline>();
            int numI = i2 - i1 + 1;
            int numJ = j2 - j1 + 1;
            mapI = new int[numI, numJ];
            Spline spl = null;
            int iStart = -1;
            int ss = 0;

            for (int j = j1; j <= j2; j++)
            {
                bool bStarted = false;
                for (int i = i1; i <= i2; i++)
                {
                    mapI[i - i1, j - j1] = -1;
                    GridNode node = nodes[i, j];
                    if (node != null && node.IsValid)
                    {
                        if (!bStarted)
                        {
                            iStart = i;
                            spl = new Spline();
                            bStarted = true;
                        }
                        spl.Add(new Point3D(node.X, node.Y, 0));
                        mapI[i - i1, j - j1] = ss;
                        if (node.Flag == 0)
                        {
                            splines.Add(spl);
                            indices.Add(new int[4] { iStart, j, i, j });
                            ss++;
                            bStarted = false;
                        }
                    }
                    else
                    {
                        if (bStarted)
                        {
                            splines.Add(spl);
                            indices.Add(new int[4] { iStart, j, i - 1, j });
                            ss++;
                        }
                        bStarted = false;
                    }
                }
                if (bStarted)
                {
                    splines.Add(spl);
                    indices.Add(new int[4] { iStart, j, i2, j });
                    ss++;
                }
                bStarted = false;
            }
        }

        private void BuildSplineJ(GridNode[,] nodes, int i1, int j1, int i2, int j2, out int[,] mapJ, out List<Spline> splines, out List<int[]> indices)
        {
            indices = new List<int[]>();
            splines = new List<Spline>();
            int numI = i2 - i1 + 1;
            int numJ = j2 - j1 + 1;
            mapJ = new int[numI, numJ];
            Spline spl = null;
            int jStart = -1;
            int ss = 0;

            for (int i = i1; i <= i2; i++)
            {
                bool bStarted = false;
                for (int j = j1; j <= j2; j++)
                {
                    mapJ[i - i1, j - j1] = -1;
                    GridNode node = nodes[i, j];
                    if (node != null && node.IsValid)
                    {
                        if (!bStarted)
                        {
                            jStart = j;
                            spl = new Spline();
                            bStarted = true;
                        }
                        spl.Add(new Point3D(node.X, node.Y, 0));
                        mapJ[i - i1, j - j1] = ss;
                        if (node.Flag == 0)
                        {
                            splines.Add(spl);
                            indices.Add(new int[4] { i, jStart, i, j });
                            ss++;
                            bStarted = false;
                        }
                    }
                    else
                    {
                        if (bStarted)
                        {
                            splines.Add(spl);
                            indices.Add(new int[4] { i, jStart, i, j - 1 });
                            ss++;
                        }
                        bStarted = false;
                    }
                }
                if (bStarted)
                {
                    splines.Add(spl);
                    indices.Add(new int[4] { i, jStart, i, j2 });
                    ss++;
                }
                bStarted = false;
            }
        }

        #endregion
    }
}
