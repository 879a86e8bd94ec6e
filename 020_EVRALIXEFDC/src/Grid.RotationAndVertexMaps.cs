/*
 * Rotates the grid a quarter turn in either direction and rebuilds the derived data used to draw
 * it and to average results over it. RotateCW and RotateCCW renumber the live cell objects into a
 * new map and turn each cell's neighbours, corner nodes and code. They then pass two delegates to
 * UpdateCellIndices, so every boundary, water-quality and station index is re-mapped by the same
 * rule before blocks are detected again. BuildVertexMap merges the corners of active cells into
 * shared vertices with averaged bed and water-surface elevations, and BuildVertexMapWC does the
 * same for each layer level. BuildVertexIndex reads VertexMap and VertexBed, so it must run after
 * BuildVertexMap. GetCornerValues, ComputeArealAverage and FlattenCell turn per-cell arrays into
 * corner averages and area-weighted statistics or level the bed along a short run of neighbours,
 * while the drawing methods render cells and their labels with OpenGL.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Shape;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EfdcControl.Controls;
using NetTopologySuite.Geometries;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using Color = System.Drawing.Color;
using Point = EVRALIX.Common.Geometry.Point;

namespace EVRALIX.EFDC;

public partial class Grid
{
    #region Functions

    public void RotateCW()
    {
        // Both counts are captured before the fields are swapped at the end, because the delegate
        // below reads newJC after m_ColCnt has already changed.
        int newIC = m_RowCnt;
        int newJC = m_ColCnt;

        // Maps an index pair for UpdateCellIndices: the first input comes back unchanged as newI,
        // and the second is mirrored against the old column count. With 5 old columns, inputs (3,
        // 1) give newJ = 3 and newI = 3.
        TransfromDelegate transIndex = delegate(int irow, int jcol, out int newJ, out int newI)
        {
            newI = irow;
            newJ = newJC - jcol - 1;
        };

        // Side labels turn one step: South to West, East to South, West to North, North to East,
        // and any other type is kept. RotateCCW applies the inverse table.
        BoundaryTypeDelegate transType = delegate(BoundaryType type)
        {
            switch (type)
            {
                case BoundaryType.South: return BoundaryType.West;
                case BoundaryType.East: return BoundaryType.South;
                case BoundaryType.West: return BoundaryType.North;
                case BoundaryType.North: return BoundaryType.East;
                default: return type;
            }
        };

        List<Cell> cells = new List<Cell>();
        // The new map is sized [old rows, old columns], and its first index is the column and its
        // second the row, matching how m_CellMap is read as [column, row].
        int[,] cellMap = new int[m_RowCnt, m_ColCnt];
        int idx, newI, jcol;
        int cnt = 0;
        // The outer loop walks new rows (ni), taking old columns from last to first, and the inner
        // loop walks new columns (jrow), equal to old rows, so IDs are handed out new row by new
        // row. With 3 old columns, old column index 0 lands in new row 3, and old row index r
        // becomes new column r + 1.
        for (int ni = 0; ni < m_ColCnt; ++ni)
        {
            jcol = m_ColCnt - ni - 1;
            for (int jrow = 0; jrow < m_RowCnt; ++jrow)
            {
                newI = jrow;
                idx = m_CellMap[jcol, newI];
                // Only entries in 1..m_CelCnt are live cells; any other value is copied into the
                // new map unchanged.
                if (idx > 0 && idx <= m_CelCnt)
                {
                    ++cnt;
                    cellMap[jrow, ni] = cnt;
                    var cell = m_Cells[idx - 1];
                    // The same Cell instance is reused, so neighbour references held by other
                    // cells stay valid and only its ID, indices and orientation data change. IDs
                    // run from 1 in the order cells are added, so m_Cells[ID - 1] is again the
                    // cell with that ID.
                    cell.ID = cnt;
                    cell.Col = jrow + 1;
                    cell.Row = ni + 1;
                    // Codes 1 to 4 advance one step (3 to 4, 4 to 1, 1 to 2, 2 to 3), the inverse
                    // of the RotateCCW table; other codes stay as they are.
                    switch (cell.Code)
                    {
                        case 3: cell.Code = 4; break;
                        case 4: cell.Code = 1; break;
                        case 1: cell.Code = 2; break;
                        case 2: cell.Code = 3; break;
                    }
                    
                    // Rotate each flow face
                    Cell n, s, e, w;

                    // All eight neighbours are read into locals before any is written, since each
                    // assignment below overwrites a link that a later one still needs.
                    n = cell.North;
                    s = cell.South;
                    e = cell.East;
                    w = cell.West;

                    Cell ne, nw, se, sw;

                    ne = cell.NorthEast;
                    nw = cell.NorthWest;
                    se = cell.SouthEast;
                    sw = cell.SouthWest;

                    
                    // Connectivity
                    cell.North = e;
                    cell.South = w;
                    cell.East = s;
                    cell.West = n;

                    // Links take the old ones a quarter turn round: old east becomes north, west
                    // becomes south, south becomes east and north becomes west, with the diagonals
                    // following the same turn (old SE becomes NE, and so on).
                    cell.NorthEast = se;
                    cell.NorthWest = ne;
                    cell.SouthEast = sw;
                    cell.SouthWest = nw;

                    // Rotate the nodal definition (0=SW, 1=NW, 2=NE, 3=SE)
                    var nodes = new (double, double)[4];
                    // New corner i takes old corner i + 1, so the old NW corner becomes SW and the
                    // old SW corner becomes SE.
                    for (int i = 0; i < 4; ++i)
                        nodes[i] = cell.Nodes[(i + 1) % 4];
                    cell.Nodes = nodes;
                    
                    cell.ComputeDXDY();

                    // Objects attached to the cell are cleared rather than rotated.
                    cell.Objects.Clear();
                    cells.Add(cell);
                }
                else
                {
                    cellMap[jrow, ni] = idx;
                }
            }
        }

        // The new list, the new map and the swapped counts are in place before Decomp, Blocks and
        // UpdateCellIndices are called; m_CelCnt keeps its value. Decomp may be null, in which
        // case it is skipped.
        m_Cells = cells;
        m_CellMap = cellMap;
        m_ColCnt = newIC;
        m_RowCnt = newJC;

        Decomp?.RotateCW();

        foreach (var block in Blocks) block.RotateCW();

        UpdateCellIndices(transIndex, transType);

        // Swap Boundary Types
        idx = this.Model.NPBS;
        // The four side values rotate with the same turn as transType: the old east value moves to
        // south, north to east, west to north and south to west.
        this.Model.NPBS = this.Model.NPBE;
        this.Model.NPBE = this.Model.NPBN;
        this.Model.NPBN = this.Model.NPBW;
        this.Model.NPBW = idx;

        // Swap Multi-cell thick rigid lines
        List<NorthSouthConnector> ns = new List<NorthSouthConnector>();
        List<EastWestConnector> ew = new List<EastWestConnector>();
        // North-south connectors become east-west ones and vice versa. This turn passes (North,
        // South) and (West, East) through in that order, whereas RotateCCW reverses each pair.
        foreach(var conn in NS) ew.Add(new EastWestConnector(conn.North, conn.South));
        foreach(var conn in EW) ns.Add(new NorthSouthConnector(conn.West, conn.East));
        NS = ns;
        EW = ew;

        // Block detection runs last, after every cell, index, side value and connector has been
        // rotated.
        DetectGridBlocks();
    }

    public void RotateCCW()
    {
        // As in RotateCW, the new column count is the old row count and the new row count is the
        // old column count; newIC is read by the delegate after the fields change.
        int newIC = m_RowCnt;
        int newJC = m_ColCnt;

        // The second input passes through as newJ, and the first is mirrored against the old row
        // count. With 4 old rows, inputs (0, 2) give newI = 3 and newJ = 2.
        TransfromDelegate transIndex = delegate(int irow, int jcol, out int newJ, out int newI)
        {
            newI = newIC - irow - 1;
            newJ = jcol;
        };

        BoundaryTypeDelegate transType = delegate(BoundaryType type)
        {
            switch (type)
            {
                case BoundaryType.South: return BoundaryType.East;
                case BoundaryType.East: return BoundaryType.North;
                case BoundaryType.West: return BoundaryType.South;
                case BoundaryType.North: return BoundaryType.West;
                default: return type;
            }
        };

        List<Cell> cells = new List<Cell>();
        int[,] cellMap = new int[m_RowCnt, m_ColCnt];
        int idx, newI, jcol;
        int cnt = 0;
        // The outer loop walks old columns, which become new rows, and the inner loop walks new
        // columns (ni), reading old rows from the top down. With 4 old rows, old row index 3
        // becomes new column 1 and old row index 0 becomes new column 4.
        for (int jrow = 0; jrow < m_ColCnt; ++jrow)
        {
            jcol = jrow;
            for (int ni = 0; ni < m_RowCnt; ++ni)
            {
                newI = m_RowCnt - ni - 1;
                idx = m_CellMap[jcol, newI];
                if (idx > 0 && idx <= m_CelCnt)
                {
                    ++cnt;
                    cellMap[ni, jrow] = cnt;
                    var cell = m_Cells[idx - 1];
                    cell.ID = cnt;
                    cell.Col = ni + 1;// Rotated to preserve origin
                    cell.Row = jrow + 1;
                    // Codes step backwards (3 to 2, 4 to 3, 1 to 4, 2 to 1), so a CW turn followed
                    // by a CCW turn restores the original code.
                    switch (cell.Code)
                    {
                        case 3: cell.Code = 2; break;
                        case 4: cell.Code = 3; break;
                        case 1: cell.Code = 4; break;
                        case 2: cell.Code = 1; break;
                    }

                    // Rotate each flow face
                    Cell n, s, e, w;
                    
                    // Neighbours are copied first and then reassigned a quarter turn the other way
                    // from RotateCW: old west becomes north, east becomes south, north becomes
                    // east and south becomes west, with the diagonals likewise.
                    n = cell.North;
                    s = cell.South;
                    e = cell.East;
                    w = cell.West;

                    Cell ne, nw, se, sw;

                    ne = cell.NorthEast;
                    nw = cell.NorthWest;
                    se = cell.SouthEast;
                    sw = cell.SouthWest;


                    // Connectivity
                    cell.North = w;
                    cell.South = e;
                    cell.East = n;
                    cell.West = s;
                    
                    cell.NorthEast = nw;
                    cell.NorthWest = sw;
                    cell.SouthEast = ne;
                    cell.SouthWest = se;

                    // Rotate the nodal definition (0=SW, 1=NW, 2=NE, 3=SE)
                    var nodes = new (double, double)[4];
                    // New corner i takes old corner i + 3 (mod 4), the reverse of RotateCW: the
                    // old SE corner becomes SW and the old SW corner becomes NW.
                    for (int i = 0; i < 4; ++i)
                        nodes[i] = cell.Nodes[(i+3) % 4];
                    cell.Nodes = nodes;
                    
                    cell.ComputeDXDY();

                    cell.Objects.Clear();
                    cells.Add(cell);
                }
                else
                {
                    cellMap[ni, jrow] = idx;
                }
            }
        }

        m_Cells = cells;
        m_CellMap = cellMap;
        m_ColCnt = newIC;
        m_RowCnt = newJC;

        Decomp?.RotateCCW();

        foreach (var block in Blocks) block.RotateCCW();

        UpdateCellIndices(transIndex, transType);

        // Swap Boundary Type
        idx = this.Model.NPBS;
        // The side values rotate as transType does here: the old west value moves to south, north
        // to west, east to north and south to east.
        this.Model.NPBS = this.Model.NPBW;
        this.Model.NPBW = this.Model.NPBN;
        this.Model.NPBN = this.Model.NPBE;
        this.Model.NPBE = idx;

        // Swap Multi-cell thick rigid lines
        List<NorthSouthConnector> ns = new List<NorthSouthConnector>();
        List<EastWestConnector> ew = new List<EastWestConnector>();
        // Connector roles swap as in RotateCW, but the arguments go in reverse order: (South,
        // North) and (East, West).
        foreach(var conn in NS) ew.Add(new EastWestConnector(conn.South, conn.North));
        foreach(var conn in EW) ns.Add(new NorthSouthConnector(conn.East, conn.West));
        NS = ns;
        EW = ew;

        DetectGridBlocks();
    }

    private void UpdateCellIndices(TransfromDelegate transIndex, BoundaryTypeDelegate transType)
    {
        int i, j, jj, ii, k, l;

        // Boundary Level Cells
        foreach (BoundaryGroup group in Model.BcGroupLevel)
        {
            // Only level boundaries change their side type, both for the group and for each cell;
            // the other groups below only get new indices.
            group.Type = transType(group.Type);
            foreach (BcLevelCell cell in group.Cells)
            {
                cell.Type = transType(cell.Type);
                // Each index pair goes through transIndex, whose outputs arrive as (j, i) and are
                // handed on in that order.
                transIndex(cell.IBBC, cell.JBBC, out j, out i);
                cell.SetCellIndices(Model, j, i);
            }
        }

        // Flow Boundary Cells
        foreach (BoundaryGroup group in Model.BcGroupFlow)
        {
            foreach (BcFlowCell cell in group.Cells)
            {
                transIndex(cell.IPS, cell.JPS, out j, out i);
                cell.SetCellIndices(Model, j, i);
            }
        }

        // Water Resource Cells
        foreach (BoundaryGroup grp in Model.BcGroupWR)
        {
            foreach (BcWRCell cell in grp.Cells)
            {
                // These cells carry two index pairs; each pair is transformed separately, and both
                // are then set in one call.
                transIndex(cell.IWRU, cell.JWRU, out jj, out ii);
                transIndex(cell.IWRD, cell.JWRD, out j, out i);
                cell.SetCellIndices(Model, jj, ii, j, i);
            }
        }

        // Structures
        foreach (BoundaryGroup group in Model.BcGroupStruct)
        {
            foreach (BcStructCell cell in group.Cells)
            {
                transIndex(cell.IQCTLU, cell.JQCTLU, out jj, out ii);
                transIndex(cell.IQCTLD, cell.JQCTLD, out j, out i);
                cell.SetCellIndices(Model, jj, ii, j, i);
            }
        }

        // Jets & Plumes
        foreach (BoundaryGroup grp in Model.BcGroupJet)
        {
            foreach (BcJetPlumeCell cell in grp.Cells)
            {
                transIndex(cell.IUPJP, cell.JUPJP, out jj, out ii);
                transIndex(cell.IQJP, cell.JQJP, out j, out i);
                cell.SetCellIndices(Model, jj, ii, j, i);
            }
        }

        // Water Quality
        if (Model.WQModule != null)
        {
            var wq = Model.WQModule;

            foreach (WQ_Boundary cell in wq.bcCells)
            {
                transIndex(cell.IWQCB, cell.JWQCB, out j, out i);
                cell.SetCellIndices(j, i);
            }

            foreach (WQ_PointSource cell in wq.psCells)
            {
                transIndex(cell.I, cell.J, out j, out i);
                cell.SetCellIndices(j, i);
            }
        }

        // Time-series Outputs
        foreach (Station cell in Model.CalTS)
        {
            // The six station lists are all re-mapped by the same rule, one index pair per
            // station.
            transIndex(cell.I, cell.J, out j, out i);
            cell.SetCellIndices(j, i);
        }

        // Transect Outputs
        foreach (Station cell in Model.CalCP)
        {
            transIndex(cell.I, cell.J, out j, out i);
            cell.SetCellIndices(j, i);
        }

        // Harmonic Flow
        foreach (Station cell in Model.CalHF)
        {
            transIndex(cell.I, cell.J, out j, out i);
            cell.SetCellIndices(j, i);
        }

        // Vertical Transects
        foreach (Station cell in Model.CalVP)
        {
            transIndex(cell.I, cell.J, out j, out i);
            cell.SetCellIndices(j, i);
        }

        // Flux transects
        foreach (Station cell in Model.CalFlux)
        {
            transIndex(cell.I, cell.J, out j, out i);
            cell.SetCellIndices(j, i);
        }

        // Track Plots
        foreach (Station cell in Model.CalTrack)
        {
            transIndex(cell.I, cell.J, out j, out i);
            cell.SetCellIndices(j, i);
        }
    }

    private void Swap(ref int a, ref int b)
    {
        int temp = a;
        a = b;
        b = temp;
    }

    public int FlattenCell(int c, int r, int sc, int sr, int n=2)
    {
        // Returns how many cells had their bed reset, counting the starting cell, or 0 when no
        // cell exists at (c, r).
        int result = 0;
        float botELV;
        float topELV;
        float depth;
        float min_depth = 0.001f;

        List<Cell> cells = new List<Cell>();

        Cell c0 = Cell(c, r);
        if (c0 != null)
        {
            cells.Add(c0);
            // botELV starts at the starting cell's bed whether or not that cell is wet, and it can
            // only rise.
            botELV = c0.BELV; 

            // Cells to the north/East
            for (int p = 1; p <= n; p++)
            {    
                // (sc, sr) is the step per cell, so sc = 1, sr = 0 with n = 2 visits (c+1, r) and
                // (c+2, r). A missing cell is passed over and the walk goes on.
                var cell1 = Cell(c + sc * p, r + sr * p);
                if (cell1 != null)
                {
                    // In a positive direction, the face crossed to reach cell1 is its own west or
                    // south face, so a mask there stops the walk before cell1 is taken.
                    if (
                        (sc == 1 && cell1.MaskedWest)
                        || (sr == 1 && cell1.MaskedSouth))
                    {
                        break;
                    }
                    else
                    {
                        // Only a neighbour deeper than Model.HOFF can raise the target level; a
                        // shallower neighbour is still set to that level.
                        if (cell1.Depth > Model.HOFF && botELV < cell1.BELV)
                        {
                            botELV = cell1.BELV;
                        }
                        cells.Add(cell1);

                        // In a negative direction, the next face to cross is cell1's own west or
                        // south face, so a mask there stops the walk after cell1 is taken.
                        if (
                            (sc == -1 && cell1.MaskedWest)
                            || (sr == -1 && cell1.MaskedSouth))
                        {
                            break;
                        }
                    }

                }
            }

            // Any issues?
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                // Every cell that is set to the new level is forced onto the starting cell's KL
                // and DZC, with a console warning when they differed.
                if (cell.KL != c0.KL)
                {
                    Console.WriteLine(string.Format("Warning: Updated vertical layer of cell (L,I,J)= {0},{1},{2} from {3} to {4}", cell.ID, cell.Col, cell.Row, cell.KL, c0.KL));
                    cell.KL = c0.KL;
                    cell.DZC = c0.DZC;
                }

                if (i > 0 && (
                    (sc == 1 && cell.MaskedWest)
                        || (sr == 1 && cell.MaskedSouth)))
                {
                    break;
                }

                // Set the height to match the highest level
                topELV = cell.BELV + cell.Depth;
                // topELV holds the water surface before the change; the bed moves to botELV while
                // that surface is kept.
                cell.BELV = botELV;

                // Maintain the hydraulic connection
                depth = topELV - botELV;
                // Example: bed 1.0 and depth 0.5 give a surface of 1.5. With botELV 1.2 the depth
                // becomes 0.3, but with botELV 2.0 it would be -0.5, so it is clamped to 0.001 and
                // the surface rises to 2.001.
                if (depth < min_depth) depth = min_depth;
                cell.Depth = depth;

                ++result;

                // In a negative direction, a masked west or south face ends the pass after this
                // cell is adjusted. For the starting cell this means no neighbour is adjusted.
                if (
                    (sc == -1 && cell.MaskedWest)
                        || (sr == -1 && cell.MaskedSouth))
                {
                    break;
                }
            }
        }

        return result;
    }

    public float[][] GetCornerValues(float[] data)
    {
        // Returns null unless data holds exactly one value per cell.
        if (data == null) return null;
        if (data.Length != m_CelCnt) return null;

        int i, j;
        // One array of four corners per entry of Cells, in corner order SW, NW, NE, SE. A null or
        // inactive cell keeps four zeros.
        var corners = new float[Cells.Count][];
        var count = new int[Cells.Count, 4];
        
        for(i = 0; i < Cells.Count; ++i)
        {
            corners[i] = new float[4];

            Cell cell = Cells[i];

            if (cell == null || !cell.IsActive) continue;
            // A NaN at the cell makes all four corners NaN, and its neighbours are not consulted.
            if (float.IsNaN(data[i]))
            {
                for (j = 0; j < 4; ++j)
                {
                    corners[i][j] = float.NaN;
                    count[i, j] = 0;
                }
                continue;
            }

            // Self
            for (j = 0; j < 4; ++j)
            {
                // Every corner starts with the cell's own value and a count of 1, so the final
                // division never divides by zero.
                corners[i][j] = data[i];
                count[i, j] = 1;
            }

            // South
            if (cell.South != null)
            {
                // Neighbour values are looked up by ID - 1, so data must be ordered by cell ID.
                // The guard checks only the upper end, and a NaN neighbour is left out of both sum
                // and count.
                j = cell.South.ID - 1;

                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][0] += data[j];
                        ++count[i, 0];
                        corners[i][3] += data[j];
                        ++count[i, 3];
                    }
                }
            }

            // South-West
            if (cell.SouthWest != null)
            {
                // Each edge neighbour feeds the two corners on its side, and each diagonal
                // neighbour feeds only the corner it touches, so a corner averages up to four
                // cells.
                j = cell.SouthWest.ID - 1;
                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][0] += data[j];
                        ++count[i, 0];
                    }
                }
            }

            // West
            if (cell.West != null)
            {
                j = cell.West.ID - 1;
                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][0] += data[j];
                        ++count[i, 0];
                        corners[i][1] += data[j];
                        ++count[i, 1];
                    }
                }
            }

            // North-West
            if (cell.NorthWest != null)
            {
                j = cell.NorthWest.ID - 1;
                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][1] += data[j];
                        ++count[i, 1];
                    }
                }
            }

            // North
            if (cell.North != null)
            {
                j = cell.North.ID - 1;
                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][1] += data[j];
                        ++count[i,1];
                        corners[i][2] += data[j];
                        ++count[i,2];
                    }
                }
            }

            // North-East
            if (cell.NorthEast != null)
            {
                j = cell.NorthEast.ID -1;
                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][2] += data[j];
                        ++count[i, 2];
                    }
                }
            }

            // East
            if (cell.East != null)
            {
                j = cell.East.ID - 1;
                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][2] += data[j];
                        ++count[i, 2];
                        corners[i][3] += data[j];
                        ++count[i, 3];
                    }
                }
            }
                        
            // South-East
            if (cell.SouthEast != null)
            {
                j = cell.SouthEast.ID - 1;
                if (j < data.Length)
                {
                    if (!float.IsNaN(data[j]))
                    {
                        corners[i][3] += data[j];
                        ++count[i, 3];
                    }
                }
            }

            // Complete the average
            for (j = 0; j < 4; ++j) corners[i][j] /= count[i, j];
        }

        // Example for corner 0: own value 2, south 4, south-west 6 and a NaN west give (2 + 4 + 6)
        // / 3 = 4.
        return corners;
    }

    public float[] ComputeArealAverage(float[] data, int lyrcnt = -1, bool[] selectedCells = null, bool[] selectedLayers = null)
    {
        float avg = 0; // Value to return
        int ncells = 0; // Number of values
        double inter = 0; // Total area
        double sum = 0;

        double area;
        float minVal = float.MaxValue, maxVal = float.MinValue;

        // Loops over the first LC cells of m_Cells, and selectedCells, when given, must cover that
        // range. A cell counts only if both its area and its value are numbers.
        for (int i = 0; i < LC; ++i)
        {
            if (selectedCells != null && !selectedCells[i])
                continue;
            area = m_Cells[i].Area;
            if (!double.IsNaN(area) && !float.IsNaN(data[i]))
            {
                sum += area * data[i];
                inter += area;
                ++ncells;
                if (minVal > data[i]) minVal = data[i];
                if (maxVal < data[i]) maxVal = data[i];
            }
        }

        // Example: areas 10 and 30 with values 1 and 3 give a sum of 100 over an area of 40, an
        // average of 2.5. With no usable cell, avg stays 0 while min and max keep float.MaxValue
        // and float.MinValue.
        if (inter != 0) avg = (float)(sum / inter);

        // Result layout: average, minimum, maximum, number of cells used, total area and
        // area-weighted sum, all as float.
        return [avg, minVal, maxVal, (float)ncells, (float)inter, (float)sum];
    }

    public void BuildVertexMap(double time, float[] depth, float[] bottom, bool useHOFF = true)
    {
        m_time = time;
        // The vertex lattice has one more position than cells in each direction and is indexed
        // [column, row]; -1 marks a position that no active cell touches.
        int vtxs = m_ColCnt + 1;
        int vtxr = m_RowCnt + 1;

        VertexMap = new int[vtxs, vtxr];
        Vector3 vb, vw;
        
        int i, j;
        for (i = 0; i < vtxs; ++i)
        {
            for (j = 0; j < vtxr; ++j)
            {
                VertexMap[i, j] = -1;
            }
        }

        int k, l, m, p, q;
        int[,] count = new int[vtxs, vtxr];
        Array.Clear(count, 0, vtxs*vtxr);
        int[,] submerged = new int[vtxs, vtxr];
        Array.Clear(submerged, 0, vtxs * vtxr);

        // vbed and vwsel are indexed by the vertex number stored in VertexMap, assigned in the
        // order positions are first reached.
        List<Vector3> vbed = new List<Vector3>();
        List<Vector3> vwsel = new List<Vector3>();

        VertexCount = 0;
        for (k = 0; k < m_Cells.Count; ++k)
        {
            Cell cell = m_Cells[k];
            if (cell == null || !cell.IsActive) continue;
            double area = cell.Area;

            i = cell.Col - 1;
            j = cell.Row - 1;

            // topELV takes the bed value (bottom[k] or BELV) and botELV adds the depth, so despite
            // the names the first is the bed and the second the water surface. bottom and depth,
            // when given, are indexed like m_Cells.
            float topELV = (bottom != null ? bottom[k] : cell.BELV), botELV = (depth != null ? depth[k] : cell.Depth) + topELV;

            int hoff = 0;
            // When useHOFF is set, a cell whose depth is at or below Model.HOFF counts as dry: its
            // water vertex contributes a zero vector and it is not counted in submerged.
            if (useHOFF && (depth != null ? depth[k] : cell.Depth) <= this.Model.HOFF)
                hoff = 1;

            for (l = 0; l < 4; ++l)
            {
                // Corner l maps to lattice offsets (p, q): for positive area SW goes to (0,0), NW
                // to (0,1), NE to (1,1) and SE to (1,0). For zero or negative area p and q trade
                // roles, so corners 1 and 3 swap offsets.
                if (area > 0)
                {
                    p = l >= 2 ? 1 : 0;
                    q = (l > 0 && l < 3) ? 1 : 0;
                }
                else
                {
                    q = l >= 2 ? 1 : 0;
                    p = (l > 0 && l < 3) ? 1 : 0;
                }
                vb = new Vector3((float) cell.Nodes[l].Item1, (float)cell.Nodes[l].Item2, topELV);
                vw = new Vector3((float) cell.Nodes[l].Item1, (float)cell.Nodes[l].Item2, botELV);
                if (hoff == 1) 
                    vw = new Vector3(0, 0, 0);

                // The first cell to reach a position creates the vertex; later cells add their
                // positions and elevations to its running sums.
                if (count[i + p, j + q] == 0)
                {
                    vbed.Add(vb);
                    vwsel.Add(vw);
                    VertexMap[i + p, j + q] = VertexCount++;
                }
                else
                {
                    m = VertexMap[i + p, j + q];
                    vbed[m] += vb;
                    vwsel[m] += vw;
                }
                ++count[i + p, j + q];
                if (hoff == 0) ++submerged[i + p, j + q];
            }
        }

        for (i = 0; i < vtxs; ++i)
        {
            for (j = 0; j < vtxr; ++j)
            {
                // Bed sums are divided by all touching cells, but water sums only by wet ones.
                // Example: if four cells share a vertex, three wet with surfaces 2, 3 and 4 and
                // one dry, the water level is 9 / 3 = 3. A vertex touched only by dry cells
                // divides a zero sum by zero and gets NaN components.
                if (count[i, j] > 0)
                {
                    m = VertexMap[i, j];
                    vbed[m] /= count[i, j];
                    vwsel[m] /= submerged[i, j];
                }
            }
        }

        VertexBed = vbed.ToArray();
        VertexWSEL = vwsel.ToArray();

        return;
    }

    public void BuildVertexMapWC(double time, float[] depth, float[] bottom, int k1, int k2)
    {
        m_time = time;

        int vtxs = m_ColCnt + 1;
        int vtxr = m_RowCnt + 1;
        Vector3 vb, vw;
        
        int i, j, l, p, q;
        int zw = KC + 1; // WC number includes top and bottom

        // The first index selects the level, from 0 at the bottom up to KC at the top, so the map
        // is [level, column, row].
        VertexWCMap = new int[zw, vtxs, vtxr];
        for (i = 0; i < vtxs; ++i)
        {
            for (j = 0; j < vtxr; ++j)
            {
                for (l = 0; l < KC; ++l)
                {
                    VertexWCMap[l, i, j] = -1;
                }
            }
        }

        int k, idx;
        int[,,] count = new int[zw, vtxs, vtxr];
        Array.Clear(count, 0, vtxs * vtxr * zw);
        int[,,] submerged = new int[zw, vtxs, vtxr];
        Array.Clear(submerged, 0, zw * vtxs * vtxr);

        List<Vector3> vbed = new List<Vector3>();

        VertexWCCount = 0;
        int k1m;
        int kend = (k2 < zw ? k2 : zw) - 1;
        if (KC == 1) kend = 1;
        for (k = 0; k < m_Cells.Count; ++k)
        {
            Cell cell = m_Cells[k];
            if (cell == null || !cell.IsActive) continue;
            double area = cell.Area;

            i = cell.Col - 1;
            j = cell.Row - 1;

            float topELV = (bottom != null ? bottom[k] : cell.BELV), botELV = (depth != null ? depth[k] : cell.Depth) + topELV;

            int hoff = 0;
            if ((depth != null ? depth[k] : cell.Depth) <= this.Model.HOFF)
                hoff = 1;

            // Levels below KL - 1 are skipped for this cell.
            int kbot = cell.KL - 1;
            int iii;
            // dzz is the running sum of DZCK(k, l, 1f), so level l sits at bed + dzz * depth.
            // Example: bed 1, depth 2, KL = 1 and KC = 2, with DZCK giving 0.5 for both layers,
            // put the three levels at 1, 2 and 3.
            float dzz = 0;
            k1m = (k1 > cell.KL ? k1 : cell.KL) - 1;
            for (l = kbot; l < zw; ++l)
            {
                for (p = 0; p < 4; ++p)
                {
                    // Corners map to lattice offsets as in BuildVertexMap, with iii in place of p
                    // and p acting as the corner counter.
                    if (area > 0)
                    {
                        iii = p >= 2 ? 1 : 0;
                        q = (p > 0 && p < 3) ? 1 : 0;
                    }
                    else
                    {
                        q = p >= 2 ? 1 : 0;
                        iii = (p > 0 && p < 3) ? 1 : 0;
                    }

                    vb = new Vector3((float)cell.Nodes[p].Item1, (float)cell.Nodes[p].Item2, (float) (topELV+dzz*(botELV - topELV)));
                    if (hoff == 1)
                        vw = new Vector3(0, 0, 0);

                    if (count[l, i + iii, j + q] == 0)
                    {
                        vbed.Add(vb);
                        VertexWCMap[l, i + iii, j + q] = VertexWCCount++;
                    }
                    else
                    {
                        idx = VertexWCMap[l, i + iii, j + q];
                        vbed[idx] += vb;
                    }
                    ++count[l, i + iii, j + q];
                }

                // The sum grows after every level except the top one, whose index KC has no layer
                // above it.
                if (l < KC) dzz += DZCK(k, l, 1f);
            }
        }

        for(i=0; i<vtxs;++i)
            for (j = 0; j < vtxr; ++j)
            {
                for (l = 0; l < zw; ++l)
                {
                    // Each vertex is the plain average over all cells sharing it at that level;
                    // wet and dry cells count alike.
                    if (count[l,i,j] > 0)
                    {
                        idx = VertexWCMap[l, i, j];
                        vbed[idx] /= count[l, i, j];
                    }
                }
            }

        VertexWC = vbed.ToArray();

        return;
    }

    public void BuildVertexIndex()
    {
        // Two triangles, six indices, per cell. VertexMap and VertexBed must already have been
        // built by BuildVertexMap.
        VertexIndex = new int[6 * m_CelCnt];

        int i, j, k, l;
        int cnt = 0;
        for (l = 0; l < m_Cells.Count; ++l)
        {
            Cell cell = m_Cells[l];
            if (cell == null || !cell.IsActive) continue;

            i = cell.Col - 1;
            j = cell.Row - 1;

            int i1, i2, i3, i4;
            int rot;

            // Corners are taken SW, NW, NE, SE around the cell from the lattice positions that
            // BuildVertexMap filled.
            i1 = VertexMap[i, j];
            i2 = VertexMap[i, j + 1];
            i3 = VertexMap[i + 1, j + 1];
            i4 = VertexMap[i + 1, j];

            int[] vdxs = [i1, i2, i3, i4];

            // The quad is split along the diagonal with the smaller bed-elevation difference: rot
            // 0 uses i1-i3, and rot 1 (also taken on a tie) uses i2-i4.
            rot = (Math.Abs(VertexBed[i3].Z - VertexBed[i1].Z) < Math.Abs(VertexBed[i4].Z - VertexBed[i2].Z)) ? 0 : 1;

            // With rot 0 the triangles are (i3, i2, i1) and (i1, i4, i3); with rot 1 they are (i4,
            // i3, i2) and (i2, i1, i4), both in the same winding.
            for (k = 2; k >= 0; --k)
            {
                VertexIndex[cnt++] = vdxs[(k + rot) % 4];
            }

            for (k = 2; k >= 0; --k)
            {
                VertexIndex[cnt++] = vdxs[(k + rot + 2) % 4];
            }
        }
    }
    /// <summary>
    /// Draws the grid when zoomed to a level.
    /// </summary>
    /// <param name="viewer">The OpenGL viewer that is drawing the grid.</param>
    /// <param name="level">The zoom level at which the grid should be drawn.</param>
    public void Draw(View2D viewer, float level, ICoordinateTransformation trans)
    {
        // Does nothing until IsReady; otherwise each cell draws itself with the given zoom level
        // and transform.
        if (!IsReady) return;
        foreach (Cell cell in m_Cells) cell.Draw(viewer, trans, level);
    }

    public void DrawLabel(View2D viewer, float[][] values, ICoordinateTransformation trans)
    {
        if (!IsReady) return;
        int i, j, l;
        int idx = 0;
        // The label size is measured on the text of IC and JC in brackets, using a 1x1 bitmap only
        // to obtain a Graphics object.
        string buf = string.Format("({0}, {1})", this.IC, this.JC);
        Bitmap bmp;
        Graphics g = Graphics.FromImage(bmp = new Bitmap(1, 1));
        Font font = new Font(StringConstants.FontName, 9);
        SizeF size = g.MeasureString(buf, font);
        // The label bitmap is twice the padded width and four times the padded height, leaving
        // space for the two-line cell label.
        int w = 2 * ((int)(size.Width + 2));
        int h = 4 *((int)(size.Height + 2));

        bmp = new Bitmap(w, h);
        g.Dispose();
        g = Graphics.FromImage(bmp);
        GL.Enable(EnableCap.Texture2D);
        foreach (Cell cell in m_Cells)
        {
            g.Clear(Color.Transparent);
            // values holds four elevations per cell in m_Cells order, such as the output of
            // GetCornerValues, and idx walks it in step with this loop.
            buf = string.Format("{0}\n({1}, {2})", cell.ID, cell.Col, cell.Row);
            size = g.MeasureString(buf, font);
            g.DrawString(buf, font, Brushes.Red, (w - size.Width) / 2, (h - size.Height) / 2);
            GL.Color3(Color.Blue);
            // A new texture is generated for every cell on each call, replacing the previous one.
            if (cell.TextureId != 0) GL.DeleteTexture(cell.TextureId);
            cell.TextureId = GL.GenTexture();
            GL.BindTexture(TextureTarget.Texture2D, cell.TextureId);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)All.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)All.Linear);
            // TexImage2D only allocates storage and TexSubImage2D supplies the pixels; 32bpp ARGB
            // bitmap memory is laid out as B, G, R, A bytes, which matches the Bgra format.
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, bmp.Width, bmp.Height, 0, PixelFormat.Bgra, PixelType.UnsignedByte, IntPtr.Zero);
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), 
                System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, bmp.Width, bmp.Height, PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            bmp.UnlockBits(data);
            GL.Begin(PrimitiveType.Quads);
            for (l = 0; l < 4; ++l)
            {
                // Texture coordinates follow the corners: SW gets (0,1), NW (0,0), NE (1,0) and SE
                // (1,1). Since bitmap rows are uploaded top row first, t = 0 is the top of the
                // label, so the text stands upright over the cell.
                i = l < 2 ? -1 : 1;
                j = (l > 0 && l < 3) ? -1 : 1;
                GL.TexCoord3((i + 1) / 2, (j + 1) / 2, 0);
                viewer.Vertex(cell.Nodes[l].Item1, cell.Nodes[l].Item2, values[idx][l], trans);
            }
            GL.End();
            GL.Color3(Color.White);
            cell.Draw(viewer, trans, 3);
            ++idx;
        }
        GL.Disable(EnableCap.Texture2D);
    }
    /// <summary>
    /// Finds a cell that is entirely contained in the given area.  This function is used
    /// by the GridFrame to help locate to the origin of the grid when first displayed.
    /// </summary>
    /// <param name="pt1"> The first corner of the inside search.</param>
    /// <param name="pt2">The second corner of the inside search.</param>
    public virtual Point3D Inside(Point3D pt1, Point3D pt2)
    {
        // The two points may come in any order, so the box is normalised first. The result is the
        // first node, scanning m_Cells in order, that lies within the box with edges included,
        // returned with Z set to 0, so a partly covered cell is enough; null when no node falls
        // inside.
        double minX = (pt1.X < pt2.X) ? pt1.X : pt2.X;
        double maxX = (pt1.X > pt2.X) ? pt1.X : pt2.X;
        double minY = (pt1.Y < pt2.Y) ? pt1.Y : pt2.Y;
        double maxY = (pt1.Y > pt2.Y) ? pt1.Y : pt2.Y;
        foreach (Cell cell in m_Cells)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (cell.Nodes[i].Item1 >= minX && cell.Nodes[i].Item1 <= maxX &&
                    cell.Nodes[i].Item2 >= minY && cell.Nodes[i].Item2 <= maxY)
                    return new Point3D(cell.Nodes[i].Item1, cell.Nodes[i].Item2, 0);
            }
        }
        return null;
    }
    #endregion
}
