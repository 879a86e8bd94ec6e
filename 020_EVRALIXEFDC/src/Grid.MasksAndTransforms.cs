/*
 * Grid methods that write two layer and connection input files, keep mask counts, cell statistics,
 * corner geometry and neighbour links up to date, trace the outline of the grid, and mirror or
 * transpose it in index space. The three writers bail out when IsReady is false, stream a comment
 * header and then one record per item, and report any exception instead of throwing it.
 * CheckNeighbourConnections builds the eight-way neighbour links from the side masks. FlipI, FlipJ
 * and TransposeIJ renumber cells, rebuild the cell map, swap neighbour links, corner nodes, cell
 * codes and boundary counts, and then call DetectGridBlocks, so they expect the links and blocks
 * to be in place first.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Constituents;
using EVRALIX.Spatial;
using static EVRALIX.EFDC.Constants.Enums;


namespace EVRALIX.EFDC
{
    /// <summary>
    /// Class Grid
    /// </summary>
    public partial class Grid
    {
        /// <summary>
        /// Write mappgew.inp
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileFormat"></param>
        /// <param name="diag"></param>
        //---------------------------------------------------------------- WriteEWConnections
        void WriteEWConnections(string fileName, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Nothing is written, not even an empty file, when the grid is not ready.
            if (!IsReady) return;
            Console.WriteLine("Writing {0} ...", "mappgew.inp");
            try
            {
                using StreamWriter inp = new(fileName.ToLower());

                // The older layout prints the upper-case header and indents the first column by
                // one extra space; any other format value gets the newer header with version and
                // project title.
                if (fileFormat == InputFormat.EEMS85)
                {
                    inp.WriteLine("C  FILE MAPPGEW.INP PROVIDES INFORMATION FOR MAKING MANUAL GRID CONNECTIONS");
                    inp.WriteLine("C                   IN THE EAST-WEST (I+1 AND I-1) DIRECTION");
                    inp.WriteLine("C");
                    inp.WriteLine("C  NPEWBP      =  NUMBER OF EAST-WEST CONNECTIONS");
                    inp.WriteLine("C  IWPEW,JWPEW =  I,J INDICES OF THE CELL CONNECTED AT THE WEST FACE");
                    inp.WriteLine("C  IEPEW,JEPEW =  I,J INDICES OF THE CORRESPONDING CELL CONNECTED AT THE EAST FACE");
                    inp.WriteLine("C");
                    inp.WriteLine("C     IWPEW   JWPEW   IEPEW   JEPEW  (REPEATED NPEWBP TIMES)");

                    // The connection count goes on its own line, then one record per connector in
                    // EW list order: the East cell's Col and Row first, then the West cell's Col
                    // and Row.
                    inp.WriteLine(" {0,10:D}", EW.Count);
                    for (int i = 0; i < EW.Count; i++)
                    {
                        inp.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D}", EW[i].East.Col, EW[i].East.Row, EW[i].West.Col, EW[i].West.Row);
                    }
                }
                else
                {
                    inp.WriteLine("C  {0} - GRID EAST-WEST CONNECTIONS - Version: {1}", "mappgew.inp", EFDC_Data.Version);
                    inp.WriteLine("C  Project: " + Model.ProjectTitle);
                    inp.WriteLine("C  File {0} provides information for making manual grid connections", "mappgew.inp");
                    inp.WriteLine("C                   in the East-West (I+1 and I-1) direction");
                    inp.WriteLine("C  IWPEW,JWPEW =  I,J indices of the cell connected at the West face");
                    inp.WriteLine("C  IEPEW,JEPEW =  I,J indices of the corresponding cell connected at the East face");
                    inp.WriteLine("C  NPEWBP      =  Number of East-West connections");
                    inp.WriteLine("C  ");
                    inp.WriteLine("C  IWPEW   JWPEW   IEPEW   JEPEW  (Repeated NPEWBP times)");

                    inp.WriteLine(" {0,10:D}", EW.Count);
                    for (int i = 0; i < EW.Count; i++)
                    {
                        // Same record content as the older layout, but every column is seven wide
                        // with no leading pad.
                        inp.WriteLine("{0,7:D} {1,7:D} {2,7:D} {3,7:D}", EW[i].East.Col, EW[i].East.Row, EW[i].West.Col, EW[i].West.Row);
                    }
                }
            }
            catch (Exception exception)
            {
                // The using declaration has already closed the writer by the time control reaches
                // here, so a failed write can leave a partial file; the error is shown and not
                // passed on.
                CommonLib.ShowReadWriteFileError(fileName, exception, true);
            }
        }

        /// <summary>
        /// Write sgzlayer.inp
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileFormat"></param>
        /// <param name="diag"></param>
        //---------------------------------------------------------------- WriteSGZLayers
        void WriteSGZLayers(string fileName, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (!IsReady) return;
            // nSGZ counts every cell in m_Cells whose KL exceeds 1, active or not, and appears
            // only in the header text; the record loop below uses a different filter.
            int nSGZ = m_Cells.Where(s => s.KL > 1).ToList().Count();
            string fmt = " {0,10:" + Settings.LengthFormat + "} {1,10:" + Settings.LengthFormat + "}";

            Console.WriteLine("Writing {0} ...", "sgzlayer.inp");
            try
            {
                using StreamWriter inp = new(fileName.ToLower());

                if (fileFormat == InputFormat.EEMS85)
                {
                    inp.WriteLine("C SGZLayer.inp file, Number of SGZ Cells:  {0} out of  {1} Active Cells @ ", nSGZ, m_Cells.Count);
                    inp.WriteLine("C Project: " + Model.ProjectTitle);
                    inp.WriteLine("C KL - Layer Number of Bottom Layer for Each Cell");
                    inp.WriteLine("C   I    J   KL");

                    foreach (Cell cell in m_Cells)
                    {
                        // Inactive cells and cells with KL of zero or less get no record, so the
                        // record count can differ from nSGZ.
                        if ((cell.IsActive) && (cell.KL > 0))
                            inp.WriteLine(" {0,4:D} {1,4:D} {2,4:D}", cell.Col, cell.Row, cell.KL);
                    }
                }
                else
                {
                    inp.WriteLine("C  {0} - SIGMA-ZED VERTICAL LAYERS: {1} OUT OF {2} ACTIVE CELLS  - Version: {3}", "sgzlayer.inp", nSGZ, m_Cells.Count, EFDC_Data.Version);
                    inp.WriteLine("C  Project: " + Model.ProjectTitle);
                    inp.WriteLine("C  KL - Layer Number of Bottom Layer for Each Cell");
                    inp.Write("C      I       J      KL");
                    // With IGRIDV above 1 the header gains one numbered column per layer, 1 to KC,
                    // to match the per-cell thickness values written below.
                    if (IGRIDV > 1)
                    {
                        for (int k = 0; k < KC; k++)
                            inp.Write("  {0,9:D}", k + 1);
                    }
                    inp.WriteLine();

                    foreach (Cell cell in m_Cells)
                    {
                        if ((cell.IsActive) && (cell.KL > 0))
                        {
                            inp.Write(" {0,7:D} {1,7:D} {2,7:D}", cell.Col, cell.Row, cell.KL);
                            if (IGRIDV > 1)
                            {
                                for (int k = 0; k < KC; k++)
                                    inp.Write(" {0,10:f7}" , cell.DZC[k]);
                            }
                            inp.WriteLine();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // File errors are reported and swallowed, as in the other writers.
                CommonLib.ShowReadWriteFileError(fileName, exception, true);
            }
        }

        /// <summary>
        /// Write sgzlayer.dia
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="diag"></param>
        //---------------------------------------------------------------- WriteSGZLayersDIA
        void WriteSGZLayersDIA(string fileName, IODiagnostic diag)
        {
            if (!IsReady) return;
            int nSGZ = m_Cells.Where(s => s.KL > 1).ToList().Count();
            string fmt = " {0,10:" + Settings.LengthFormat + "} {1,10:" + Settings.LengthFormat + "}";

            Console.WriteLine("Writing {0} ...", "sgzlayer.dia");
            try
            {

                using StreamWriter inp = new(fileName.ToLower());
                inp.WriteLine("C  {0} - SIGMA-ZED VERTICAL LAYERS: {1} OUT OF {2} ACTIVE CELLS  - Version: {3}", "sgzlayer.dia", nSGZ, m_Cells.Count, EFDC_Data.Version);
                inp.WriteLine("C  Project: " + Model.ProjectTitle);
                inp.WriteLine("C  KL - Layer Number of Bottom Layer for Each Cell");
                // Header layer columns run downward from KC to 1, so the first value column of
                // each record is the top layer.
                inp.Write("C    I    J   KL nLayers");
                for (int k = KC; k > 0; k--)
                    inp.Write(" {0,7:D}", k);
                inp.WriteLine();

                foreach (Cell cell in m_Cells)
                {
                    if ((cell.IsActive) && (cell.KL > 0))
                    {
                        // nLayers is the count of layers from KL up to KC; for example KC = 10 and
                        // KL = 4 gives 10 - 4 + 1 = 7.
                        inp.Write("  {0,4:D} {1,4:D} {2,4:D} {3,7:D}", cell.Col, cell.Row, cell.KL, KC - cell.KL + 1);
                        // Only layers KC down to KL are written, so a cell with a higher KL has a
                        // shorter row that stops before the deeper header columns; with KC = 10
                        // and KL = 4 the values fill the columns for layers 10 through 4.
                        for (int k = KC; k >= cell.KL; k--)
                            inp.Write(" {0,7:F5}", DZCK(cell.ID-1, k-1));
                        inp.WriteLine();
                    }
                }
            }
            catch (Exception exception)
            {
                CommonLib.ShowReadWriteFileError(fileName, exception, true);
            }
        }


        /// <summary>
        /// Update masks after define regions
        /// </summary>
        //---------------------------------------------------------------- UpdateMasks
        public void UpdateMasks()
        {
            // The count is recomputed from scratch over all cells, so it must be called again
            // after any change to cell masks to keep m_MskCnt correct.
            int nMasks = 0;
            foreach (Cell cell in Cells)
            {
                if (cell.Masks > 0) nMasks++;
            }
            m_MskCnt = nMasks;
        }

        /// <summary>
        /// Accumulate sum, minimum, maximum and count of a statistic
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="value"></param>
        //---------------------------------------------------------------- UpdateStats
        void UpdateStats(int idx, float value)
        {
            // Columns hold running sum, minimum, maximum and count; for DX values 10 then 20 the
            // row ends as 30, 10, 20, 2.
            Stats[idx, 0] += value;
            if (Stats[idx, 1] > value) Stats[idx, 1] = value;
            if (Stats[idx, 2] < value) Stats[idx, 2] = value;
            Stats[idx, 3] += 1;
        }

        /// <summary>
        /// Compute mean, minimum and maximum of the grid cell properties
        /// </summary>
        //---------------------------------------------------------------- GridStatistics
        public void GridStatistics()
        {
            // Rows are DX, DY, bed elevation, water depth, water-surface elevation and roughness;
            // columns are sum, min, max and count.
            Stats = new double[6, 4];   // DX, DY, BELV, WATER DEPTH, WSELV, ROUGHNESS
            for (int k = 0; k < 6; k++)
            {
                Stats[k, 0] = 0;
                // Min starts at double.MaxValue and max at double.MinValue so the first value
                // replaces both.
                Stats[k, 1] = double.MaxValue;
                Stats[k, 2] = double.MinValue;
                Stats[k, 3] = 0;
            }
            foreach (Cell hydro in Cells)
            {
                UpdateStats(0, hydro.DX);
                UpdateStats(1, hydro.DY);
                UpdateStats(2, hydro.BELV);
                // Depth and surface elevation only gather cells deeper than Model.HOFF, so their
                // counts can be lower than those of the other rows.
                if (hydro.Depth > Model.HOFF)
                {
                    UpdateStats(3, hydro.Depth);
                    UpdateStats(4, hydro.BELV + hydro.Depth);
                }
                UpdateStats(5, hydro.Rough);
            }
            for (int k = 0; k < 6; k++)
            {
                // The sum becomes the mean, e.g. 30 / 2 = 15; a row with no samples has sum, min
                // and max set to 0 so the sentinels never reach the caller.
                if (Stats[k, 3] > 0) Stats[k, 0] /= Stats[k, 3];
                else for (int m = 0; m < 3; m++) Stats[k, m] = 0;
            }
        }

        //--------------------------------------------------------- GLOBAL

        /// <summary>
        /// Rotate the corners of all cells
        /// </summary>
        //---------------------------------------------------------------- RotateCellCorners
        public void RotateCellCorners()
        {
            if (!IsReady) return;
            // Cells are fetched by one-based ID from 1 to m_CelCnt; IDs with no cell are skipped.
            for (int n = 0; n < m_CelCnt; n++)
            {
                Cell cell = Cell(n + 1);
                if (cell != null) cell.RotateCorners();
            }
        }

        /// <summary>
        /// Check the cell corners and update the grid extent
        /// </summary>
        /// <param name="updateDxDy">Whether to update DX and DY based on new XY</param>
        //---------------------------------------------------------------- CheckCellCorners
        public void CheckCellCorners(bool updateDxDy = false)
        {
            if(!IsReady) return;
            // The extent starts from ±1.0E+9 sentinels and is narrowed by every corner of every
            // cell seen.
            Xmin = 1.0E+9;
            Ymin = Xmin;
            Xmax = -Xmin;
            Ymax = -Ymin;
            for (int n = 0; n < m_CelCnt; n++)
            {
                Cell cell = Cell(n + 1);
                if (cell != null)
                {
                    // Each cell re-orients its corners first, with the WGS84 flag and the DX/DY
                    // option passed through, so the extent is measured on the updated nodes.
                    cell.AutoRotate(ISWGS84 == 1, updateDxDy);
                    for (int k = 0; k < 4; k++)
                    {
                        // X and Y are each compared against min first, and against max only when
                        // the min test fails.
                        if (Xmin > cell.Nodes[k].Item1) Xmin = cell.Nodes[k].Item1;
                        else if (Xmax < cell.Nodes[k].Item1) Xmax = cell.Nodes[k].Item1;
                        if (Ymin > cell.Nodes[k].Item2) Ymin = cell.Nodes[k].Item2;
                        else if (Ymax < cell.Nodes[k].Item2) Ymax = cell.Nodes[k].Item2;
                    }
                }
            }
        }

        /// <summary>
        /// Check if neighbouring cells are connecting
        /// </summary>
        //---------------------------------------------------------------- CheckNeighbourConnections
        public void CheckNeighbourConnections()
        {
            if (!IsReady) return;
            // Links are only set here, never cleared, so links made by an earlier call stay in
            // place.
            foreach (Cell cell in m_Cells)
            {
                if (cell == null) continue;
                int col = cell.Col;
                int row = cell.Row;
                // Each lookup yields null where no cell exists at that column and row, including
                // off the edge of the grid.
                Cell? cellS = Cell(col, row - 1);
                Cell? cellSW = Cell(col - 1, row - 1);
                Cell? cellW = Cell(col - 1, row);
                Cell? cellNW = Cell(col - 1, row + 1);
                Cell? cellN = Cell(col, row + 1);
                Cell? cellNE = Cell(col + 1, row + 1);
                Cell? cellE = Cell(col + 1, row);
                Cell? cellSE = Cell(col + 1, row - 1);

                // connect non-diagonal neighbours - N, S, E, W
                if (cellS != null && !cell.MaskedSouth) { cell.South = cellS; cellS.North = cell; }
                // A face mask lives on the cell to its north or east: this cell's MaskedSouth and
                // MaskedWest block its own south and west faces, so the north face is tested
                // through cellN.MaskedSouth and the east face through cellE.MaskedWest.
                if (cellW != null && !cell.MaskedWest) { cell.West = cellW; cellW.East = cell; }
                if (cellN != null && !cellN.MaskedSouth) { cell.North = cellN; cellN.South = cell; }
                if (cellE != null && !cellE.MaskedWest) { cell.East = cellE; cellE.West = cell; }

                // connect diagonal neighbours - NE, NW, SE, SW
                if (cellSE != null)
                {
                    // A diagonal link needs one open two-face path around the corner: for SE,
                    // either east face then the east cell's south face, or south face then the SE
                    // cell's west face.
                    if ((cellE != null && !cellE.MaskedWest && !cellE.MaskedSouth) || (!cell.MaskedSouth && cellS != null && !cellSE.MaskedWest))
                    { cell.SouthEast = cellSE; cellSE.NorthWest = cell; }
                }
                if (cellSW != null)
                {
                    // SW uses the same rule: south face then the south cell's west face, or west
                    // face then the west cell's south face.
                    if ((!cell.MaskedSouth && cellS != null && !cellS.MaskedWest) || (!cell.MaskedWest && cellW != null && !cellW.MaskedSouth))
                    { cell.SouthWest = cellSW; cellSW.NorthEast = cell; }
                }
                if (cellNW != null)
                {
                    // NW is reached through the west cell and the NW cell's south face, or through
                    // the north face and the north cell's west face.
                    if ((!cell.MaskedWest && cellW != null && !cellNW.MaskedSouth) || (cellN != null && !cellN.MaskedSouth && !cellN.MaskedWest))
                    { cell.NorthWest = cellNW; cellNW.SouthEast = cell; }
                }
                if (cellNE != null)
                {
                    // NE is reached through the north face and the NE cell's west face, or through
                    // the east face and the NE cell's south face.
                    if ((cellN != null && !cellN.MaskedSouth && !cellNE.MaskedWest) || (cellE != null && !cellE.MaskedWest && !cellNE.MaskedSouth))
                    { cell.NorthEast = cellNE; cellNE.SouthWest = cell; }
                }
            }
        }

        /// <summary>
        /// Get the outline of the grid, or of the selected cells when a list of cells is given, as polylines.
        /// </summary>
        /// <returns></returns>
        public List<Polyline3D> Outline(List<Cell> lstCells = null)
        {
            // Boundary corners are held as keys of column, row and corner index; corner 0 is
            // south-west, 1 north-west, 2 north-east and 3 south-east, as the side tests below
            // show.
            List<Polyline3D> grids = new();
            HashSet<(int a, int b, int c)> outlines = new();
            int startCol, startRow, thi, thiStart, boundarySameID;
            (int, int, int) key;
            Func<int, int, bool> insideTest, outsideTest;

            // Corners are rotated first so the node coordinates read during the trace are current.
            RotateCellCorners();


            // With a list given, inside and outside depend on IsSelected, not on list membership;
            // the list only decides which cells seed boundary corners.
            if (lstCells != null)
            {
                insideTest = (c, r) => { var cell = Cell(c, r); return cell != null && cell.IsSelected; };
                outsideTest = (c, r) => { var cell = Cell(c, r); return cell == null || !cell.IsSelected; };
            }
            else
            {
                // Without a list every existing cell seeds corners and any missing cell counts as
                // outside.
                lstCells = m_Cells;
                insideTest = (c, r) => Cell(c, r) != null;
                outsideTest = (c, r) => Cell(c, r) == null;
            }

            foreach (Cell cell in lstCells)   // For isolated islands, make them separate blocks
            {
                (startCol, startRow) = (cell.Col, cell.Row);
                // A cell with all four side neighbours outside becomes its own closed polygon, and
                // any keys already stored for it are removed so the trace does not revisit it.
                if (outsideTest(startCol, startRow + 1) && outsideTest(startCol - 1, startRow) &&
                    outsideTest(startCol, startRow - 1) && outsideTest(startCol + 1, startRow))
                {
                    grids.Add(cell.Polygon());
                    for (int i = 0; i < 4; i++)
                    {
                        key = (startCol, startRow, i);
                        if (outlines.Contains(key)) outlines.Remove(key);
                    }
                }
                else
                {
                    // Each exposed side adds its two end corners; a key shared by two exposed
                    // sides is stored once by the set.
                    if (outsideTest(startCol - 1, startRow))
                    {
                        outlines.Add((startCol, startRow, 1));
                        outlines.Add((startCol, startRow, 0));
                    }
                    if (outsideTest(startCol + 1, startRow))
                    {
                        outlines.Add((startCol, startRow, 3));
                        outlines.Add((startCol, startRow, 2));
                    }
                    if (outsideTest(startCol, startRow - 1))
                    {
                        outlines.Add((startCol, startRow, 0));
                        outlines.Add((startCol, startRow, 3));
                    }
                    if (outsideTest(startCol, startRow + 1))
                    {
                        outlines.Add((startCol, startRow, 2));
                        outlines.Add((startCol, startRow, 1));
                    }
                }
            }

            // Each pass starts from any remaining key and walks the boundary, so one polyline
            // comes out per separate outline, holes included.
            while (outlines.Count > 0)     // Generate boundary blocks
            {
                Polyline3D grid = new();
                grid.Name = "Grid outline";
                key = outlines.First();
                (startCol, startRow, thi) = key;
                thiStart = thi;

                Cell? runner = Cell(startCol, startRow); //start point
                // A key whose cell cannot be found is dropped and the next key is tried.
                if (runner == null) { outlines.Remove(key); continue; }
                boundarySameID = runner.ID;
                while (outlines.Count > 0)
                {
                    // A corner is skipped when the cell's Code matches it: Code 3 for corner 0, 4
                    // for corner 1, 1 for corner 2 and 2 for corner 3.
                    if ((thi == 0 && runner.Code != 3) ||
                        (thi == 1 && runner.Code != 4) ||
                        (thi == 2 && runner.Code != 1) ||
                        (thi == 3 && runner.Code != 2))
                        grid.Add(runner.Nodes[thi].Item1, runner.Nodes[thi].Item2, 0);
                    outlines.Remove(key);
                    // From each corner the walk turns into the diagonal cell if the side cell is
                    // outside and the diagonal inside, else steps into the side cell if the
                    // diagonal is outside, else moves to the next corner of the same cell; within
                    // a cell the order is 0, 3, 2, 1. The shared corner of the cell entered is
                    // removed so it is not emitted twice.
                    if (thi == 0)
                    {
                        if (outsideTest(startCol - 1, startRow) && insideTest(startCol - 1, startRow - 1))
                        {
                            outlines.Remove((startCol - 1, startRow - 1, 2));
                            key = (startCol - 1, startRow - 1, 1);
                        }
                        else if (outsideTest(startCol - 1, startRow - 1) && insideTest(startCol, startRow - 1))
                        {
                            outlines.Remove((startCol, startRow - 1, 1));
                            key = (startCol, startRow - 1, 0);
                        }
                        else if (outsideTest(startCol, startRow - 1))
                            key = (startCol, startRow, 3);
                    }
                    else if (thi == 1)
                    {
                        if (outsideTest(startCol, startRow + 1) && insideTest(startCol - 1, startRow + 1))
                        {
                            outlines.Remove((startCol - 1, startRow + 1, 3));
                            key = (startCol - 1, startRow + 1, 2);
                        }
                        else if (outsideTest(startCol - 1, startRow + 1) && insideTest(startCol - 1, startRow))
                        {
                            outlines.Remove((startCol - 1, startRow, 2));
                            key = (startCol - 1, startRow, 1);
                        }
                        else if (outsideTest(startCol - 1, startRow))
                            key = (startCol, startRow, 0);
                    }
                    else if (thi == 2)
                    {
                        if (outsideTest(startCol + 1, startRow) && insideTest(startCol + 1, startRow + 1))
                        {
                            outlines.Remove((startCol + 1, startRow + 1, 0));
                            key = (startCol + 1, startRow + 1, 3);
                        }
                        else if (outsideTest(startCol + 1, startRow + 1) && insideTest(startCol, startRow + 1))
                        {
                            outlines.Remove((startCol, startRow + 1, 3));
                            key = (startCol, startRow + 1, 2);
                        }
                        else if (outsideTest(startCol, startRow + 1))
                            key = (startCol, startRow, 1);
                    }
                    else if (thi == 3)
                    {
                        if (outsideTest(startCol, startRow - 1) && insideTest(startCol + 1, startRow - 1))
                        {
                            outlines.Remove((startCol + 1, startRow - 1, 1));
                            key = (startCol + 1, startRow - 1, 0);
                        }
                        else if (outsideTest(startCol + 1, startRow - 1) && insideTest(startCol + 1, startRow))
                        {
                            outlines.Remove((startCol + 1, startRow, 0));
                            key = (startCol + 1, startRow, 3);
                        }
                        else if (outsideTest(startCol + 1, startRow))
                            key = (startCol, startRow, 2);
                    }
                    (startCol, startRow, thi) = key;

                    runner = Cell(startCol, startRow);
                    // The walk stops when it returns to the start corner of the start cell, when
                    // the next key is already used, or when the point count passes four per cell,
                    // which limits a walk that never closes.
                    if (thi == thiStart && runner.ID == boundarySameID)
                    {
                        break;
                    }
                    else if (!outlines.Contains(key) || grid.PointCount > 4 * m_CelCnt || runner == null)
                    {
                        break;
                    }
                }
                // The polyline is added even when the walk stopped early, so it may be open.
                grids.Add(grid);
            }

            return grids;
        }

        /// <summary>
        /// Flip the grid in I direction
        /// </summary>
        //---------------------------------------------------------------- FlipI
        public void FlipI()
        {
            // Renumbers cells by scanning each row from the highest column down and swaps every
            // east-west relation: neighbour links, corner nodes, cell codes, boundary counts and
            // connectors; the m_FlipI flag decides whether columns are also mirrored, and it
            // toggles at the end.
            Cell cell;
            Cell cellE, cellW, cellNW, cellSW, cellSE, cellNE;
            TransfromDelegate gt = (key) =>
            {
                // Uses the flag before it toggles: when set, column c maps to m_ColCnt - c + 1,
                // e.g. 1 becomes 5 on a five-column grid; otherwise indices stay as they are.
                int new_c = m_FlipI ? m_ColCnt - key.Item1 + 1 : key.Item1;
                int new_r = key.Item2;
                return (new_c, new_r);
            };
            // East and West boundary types swap; other types pass through unchanged.
            BoundaryTypeDelegate mt = (type) =>
            {
                switch (type)
                {
                    case BoundaryType.East: return BoundaryType.West;
                    case BoundaryType.West: return BoundaryType.East;
                    default: return type;
                }
            };
            List<Cell> newGrid = new();
            // The new map starts at zero, so a map entry outside 1 to m_CelCnt is not carried
            // over.
            int[,] newCellMap = new int[m_ColCnt, m_RowCnt];
            int cellMapID;
            int newCellID = 0;
            int tempID;
            List<EastWestConnector> newEWConn;
            for (int row = 0; row < m_RowCnt; row++)
            {
                // Because columns are scanned from the highest down within each row, the new IDs
                // run in row order, right to left.
                for (int col = m_ColCnt - 1; col >= 0; col--)
                {
                    cellMapID = m_CellMap[col, row];
                    if (cellMapID > 0 && cellMapID <= m_CelCnt)
                    {
                        newCellID++;
                        newCellMap[col, row] = newCellID;
                        cell = m_Cells[cellMapID - 1];
                        cell.ID = newCellID;
                        // With m_FlipI set, zero-based column 0 becomes Col m_ColCnt; otherwise
                        // Col keeps its one-based value and the cell keeps its map position.
                        cell.Col = m_FlipI ? m_ColCnt - col : col + 1;
                        cell.Row = row + 1;
                        // Codes 3 and 2, and 4 and 1, swap so they follow the same
                        // south-west/south-east and north-west/north-east swap made to the nodes,
                        // keeping the corner-skip rule in Outline consistent.
                        switch (cell.Code)
                        {
                            case 3: cell.Code = 2; break;
                            case 4: cell.Code = 1; break;
                            case 1: cell.Code = 4; break;
                            case 2: cell.Code = 3; break;
                        }
                        cellE = cell.East;
                        cellW = cell.West;
                        cellNE = cell.NorthEast;
                        cellNW = cell.NorthWest;
                        cellSE = cell.SouthEast;
                        cellSW = cell.SouthWest;
                        // Old links are read into locals before any is overwritten so each
                        // east-west pair swaps cleanly.
                        cell.East = cellW;
                        cell.West = cellE;
                        cell.NorthEast = cellNW;
                        cell.NorthWest = cellNE;
                        cell.SouthEast = cellSW;
                        cell.SouthWest = cellSE;
                        (double, double)[] nn = new (double, double)[4];
                        // Reversing the node order swaps south-west with south-east and north-west
                        // with north-east.
                        for (int k = 0; k < 4; k++)
                            nn[k] = cell.Nodes[3 - k];
                        cell.Nodes = nn;
                        // DX and DY are recomputed from the reordered nodes, and the cell's object
                        // list is emptied.
                        cell.ComputeDXDY();
                        cell.Objects.Clear();
                        newGrid.Add(cell);
                    }
                }
            }
            // The map and cell list are replaced before the decomposition, blocks and cell indices
            // are updated, so those steps see the new numbering.
            m_CellMap = newCellMap;
            m_Cells = newGrid;
            if (Decomp != null) Decomp.FlipI();
            foreach (GridBlock block in Blocks) block.FlipI();
            UpdateCellIndices(gt, mt);

            // The east and west open-boundary counts trade places.
            tempID = Model.NPBE;
            Model.NPBE = Model.NPBW;
            Model.NPBW = tempID;
            newEWConn = new();
            foreach (EastWestConnector conn in EW)
            {
                // Each connector is rebuilt, passing its West cell first and its East cell second.
                newEWConn.Add(new(conn.West, conn.East));
            }
            EW = newEWConn;
            // Blocks are detected again on the new layout.
            DetectGridBlocks();

            // The flag toggles only after all updates, so the lambdas above read its previous
            // value.
            m_FlipI = !m_FlipI;
        }

        /// <summary>
        /// Flip the grid in J direction
        /// </summary>
        //---------------------------------------------------------------- FlipJ
        public void FlipJ()
        {
            // Mirror of FlipI for the north-south direction: rows are scanned from the highest
            // down, north and south relations swap, and m_FlipJ is toggled at the end.
            Cell cell;
            Cell cellN, cellS, cellNW, cellSW, cellSE, cellNE;
            TransfromDelegate gt = (key) =>
            {
                int new_c = key.Item1;
                // When m_FlipJ is set, row r maps to m_RowCnt - r + 1; otherwise rows are
                // unchanged.
                int new_r = m_FlipJ ? m_RowCnt - key.Item2 + 1 : key.Item2;
                return (new_c, new_r);
            };
            BoundaryTypeDelegate mt = (type) =>
            {
                switch (type)
                {
                    case BoundaryType.South: return BoundaryType.North;
                    case BoundaryType.North: return BoundaryType.South;
                    default: return type;
                }
            };
            List<Cell> newGrid = new();
            int[,] newCellMap = new int[m_ColCnt, m_RowCnt];
            int cellMapID;
            int newCellID = 0;
            int tempID;
            List<NorthSouthConnector> newNSConn;
            // With rows scanned from the top down and columns left to right, the new IDs run from
            // the top row to the bottom row.
            for (int row = m_RowCnt - 1; row >= 0; row--)
            {
                for (int col = 0; col < m_ColCnt; col++)
                {
                    cellMapID = m_CellMap[col, row];
                    if (cellMapID > 0 && cellMapID <= m_CelCnt)
                    {
                        newCellID++;
                        newCellMap[col, row] = newCellID;
                        cell = m_Cells[cellMapID - 1];
                        cell.ID = newCellID;
                        cell.Col = col + 1;
                        // With m_FlipJ set, zero-based row 0 becomes Row m_RowCnt; otherwise Row
                        // keeps its one-based value.
                        cell.Row = m_FlipJ ? m_RowCnt - row : row + 1;
                        // Codes 3 and 4, and 1 and 2, swap in step with the south-west/north-west
                        // and north-east/south-east node swap below.
                        switch (cell.Code)
                        {
                            case 3: cell.Code = 4; break;
                            case 4: cell.Code = 3; break;
                            case 1: cell.Code = 2; break;
                            case 2: cell.Code = 1; break;
                        }
                        cellN = cell.North;
                        cellS = cell.South;
                        cellNE = cell.NorthEast;
                        cellNW = cell.NorthWest;
                        cellSE = cell.SouthEast;
                        cellSW = cell.SouthWest;
                        // Every north and south link, straight and diagonal, trades places; east
                        // and west links are untouched.
                        cell.North = cellS;
                        cell.South = cellN;
                        cell.NorthEast = cellSE;
                        cell.NorthWest = cellSW;
                        cell.SouthEast = cellNE;
                        cell.SouthWest = cellNW;
                        (double, double)[] nn = new (double, double)[4];
                        // Nodes 0 and 1 swap, and nodes 2 and 3 swap, turning each corner's north
                        // and south roles around.
                        for (int k = 0; k < 2; k++)
                            nn[k] = cell.Nodes[1 - k];
                        for (int k = 2; k < 4; k++)
                            nn[k] = cell.Nodes[5 - k];
                        cell.Nodes = nn;
                        cell.ComputeDXDY();
                        cell.Objects.Clear();
                        newGrid.Add(cell);
                    }
                }
            }
            // Map and cell list are replaced before the decomposition, blocks and indices are
            // flipped.
            m_Cells = newGrid;
            m_CellMap = newCellMap;
            if (Decomp != null) Decomp.FlipJ();
            foreach (GridBlock block in Blocks) block.FlipJ();
            UpdateCellIndices(gt, mt);

            // North and south open-boundary counts trade places.
            tempID = Model.NPBS;
            Model.NPBS = Model.NPBN;
            Model.NPBN = tempID;
            newNSConn = new();
            foreach (NorthSouthConnector conn in NS)
            {
                // Each connector is rebuilt, passing its South cell first and its North cell
                // second.
                newNSConn.Add(new(conn.South, conn.North));
            }
            NS = newNSConn;
            DetectGridBlocks();

            // The flag toggles last so the index lambda above uses its old value.
            m_FlipJ = !m_FlipJ;
        }

        /// <summary>
        /// Transpose the grid in I and J directions
        /// </summary>
        //---------------------------------------------------------------- TransposeIJ
        public void TransposeIJ()
        {
            Cell cell;
            Cell cellN, cellS, cellE, cellW, cellNE, cellNW, cellSE, cellSW;
            // Column and row simply trade places in every index pair.
            TransfromDelegate gt = (key) => { return (key.Item2, key.Item1); };
            // Sides map across the diagonal: South to West, East to North, West to South, North to
            // East.
            BoundaryTypeDelegate mt = (type) =>
            {
                switch (type)
                {
                    case BoundaryType.South: return BoundaryType.West;
                    case BoundaryType.East: return BoundaryType.North;
                    case BoundaryType.West: return BoundaryType.South;
                    case BoundaryType.North: return BoundaryType.East;
                    default: return type;
                }
            };
            List<Cell> newGrid = new();
            // The new map has the dimensions swapped, so it is indexed by the old row first.
            int[,] newCellMap = new int[m_RowCnt, m_ColCnt];
            int cellMapID;
            int newCellID = 0;
            for (int col = 0; col < m_ColCnt; col++)
            {
                for (int row = 0; row < m_RowCnt; row++)
                {
                    cellMapID = m_CellMap[col, row];
                    if (cellMapID > 0 && cellMapID <= m_CelCnt)
                    {
                        newCellID++;
                        newCellMap[row, col] = newCellID;
                        cell = m_Cells[cellMapID - 1];
                        cell.ID = newCellID;
                        cell.Col = row + 1;
                        cell.Row = col + 1;
                        // Codes 3 and 1 stay; 4 and 2 swap, matching the north-west/south-east
                        // node swap below.
                        switch (cell.Code)
                        {
                            case 3: cell.Code = 3; break;
                            case 4: cell.Code = 2; break;
                            case 1: cell.Code = 1; break;
                            case 2: cell.Code = 4; break;
                        }
                        cellN = cell.North;
                        cellS = cell.South;
                        cellE = cell.East;
                        cellW = cell.West;
                        cellNE = cell.NorthEast;
                        cellNW = cell.NorthWest;
                        cellSE = cell.SouthEast;
                        cellSW = cell.SouthWest;
                        // North and East trade places, as do South and West; NorthEast and
                        // SouthWest lie on the diagonal and keep their cells.
                        cell.North = cellE;
                        cell.South = cellW;
                        cell.East = cellN;
                        cell.West = cellS;
                        cell.NorthEast = cellNE;
                        cell.NorthWest = cellSE;
                        cell.SouthEast = cellNW;
                        cell.SouthWest = cellSW;
                        (double, double)[] nn = new (double, double)[4];
                        // Nodes 0 and 2 stay where they are; nodes 1 and 3 swap.
                        for (int k = 0; k < 4; k += 2)
                            nn[k] = cell.Nodes[k];
                        for (int k = 1; k < 4; k += 2)
                            nn[k] = cell.Nodes[4 - k];
                        cell.Nodes = nn;
                        cell.ComputeDXDY();
                        cell.Objects.Clear();
                        newGrid.Add(cell);
                    }
                    else
                    {
                        // Unlike the flips, map entries outside 1 to m_CelCnt are copied to the
                        // transposed position unchanged.
                        newCellMap[row, col] = cellMapID;
                    }
                }
            }
            m_Cells = newGrid;
            m_CellMap = newCellMap;
            // cellMapID is reused as a temporary to swap the column and row counts.
            cellMapID = m_ColCnt;
            m_ColCnt = m_RowCnt;
            m_RowCnt = cellMapID;
            if (Decomp != null) Decomp.TransposeIJ();
            foreach (GridBlock block in Blocks) block.TransposeIJ();
            // The counts are already swapped when the decomposition, blocks and indices are
            // transposed.
            UpdateCellIndices(gt, mt);

            // Boundary counts follow the side mapping: south with west, north with east.
            Swap(ref Model.NPBS, ref Model.NPBW);
            Swap(ref Model.NPBN, ref Model.NPBE);
            List<NorthSouthConnector> newNSConn = new();
            List<EastWestConnector> newEWConn = new();
            foreach (NorthSouthConnector conn in NS)
            {
                // Each north-south connector becomes an east-west connector built with its North
                // cell first and its South cell second.
                newEWConn.Add(new(conn.North, conn.South));
            }
            foreach (EastWestConnector conn in EW)
            {
                // Each east-west connector becomes a north-south connector built with its East
                // cell first and its West cell second.
                newNSConn.Add(new(conn.East, conn.West));
            }
            NS = newNSConn;
            EW = newEWConn;

            // Blocks are detected again for the transposed layout.
            DetectGridBlocks();
        }
    }
}
