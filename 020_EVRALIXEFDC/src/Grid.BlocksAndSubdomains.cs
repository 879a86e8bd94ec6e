/*
 * Maintains the grid's cell map, a column-by-row array of cell numbers, and derives from it
 * connected blocks of cells, grid resizing and shifting, and rectangular subdomains for parallel
 * decomposition. Cell numbers in the map are 1-based positions in m_Cells, so any step that shifts
 * or drops cells rebuilds the map and the list together and renumbers the cells in scan order.
 * UpdateCellMap is the common path for moving, padding and trimming. It ends by rerunning
 * DetectGridBlocks, which labels blocks by flood fill and gives each block the north-south and
 * east-west links that touch it. AutoMoveGridBlocks uses those links to slide blocks next to their
 * partners. The subdomain methods cut the grid into rectangles from a decomposition's widths and
 * heights, count or collect the cells in each, and link neighbouring rectangles into a topology.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.CommunicationLinkages;
using EVRALIX.OMP;
using EVRALIX.OMP.SubTask;
using Newtonsoft.Json;

namespace EVRALIX.EFDC
{
    public partial class Grid
    {
        #region Functions and Subroutines

        #region Grid Blocks and Grid Moving

        /// <summary>
        /// Rebuilds m_CellMap from scratch: each active cell with positive DX and DY writes its ID
        /// at [Col-1, Row-1], and empty slots around it are marked -9. A cell's own slot is written
        /// unconditionally, so a cell later in m_Cells replaces a -9 left by an earlier neighbour,
        /// while -9 never overwrites an ID. Example: a cell at Col 5, Row 3 writes index [4,2] and
        /// marks the still-zero slots in [3..5, 1..3]. Does nothing when no map has been allocated.
        /// </summary>
        public void CheckCellMap()
        {
            if (m_CellMap == null)
                return;

            Array.Clear(m_CellMap, 0, m_CellMap.Length);
            foreach (Cell cell in m_Cells)
            {
                // Inactive cells, or cells with zero or negative size, leave their slot at 0
                // unless a neighbour marks it -9.
                if (cell.IsActive && cell.DX > 0 && cell.DY > 0)
                {
                    // Col and Row are 1-based and the map is 0-based, hence the minus one; every
                    // bound check below keeps neighbours inside m_ColCnt by m_RowCnt.
                    int colM1 = cell.Col - 1;
                    int rowM1 = cell.Row - 1;

                    m_CellMap[colM1, rowM1] = cell.ID;
                    if (colM1 > 0 && m_CellMap[colM1 - 1, rowM1] == 0)
                        m_CellMap[colM1 - 1, rowM1] = -9;
                    if (rowM1 > 0 && m_CellMap[colM1, rowM1 - 1] == 0)
                        m_CellMap[colM1, rowM1 - 1] = -9;
                    if (colM1 + 1 < m_ColCnt && m_CellMap[colM1 + 1, rowM1] == 0)
                        m_CellMap[colM1 + 1, rowM1] = -9;
                    if (rowM1 + 1 < m_RowCnt && m_CellMap[colM1, rowM1 + 1] == 0)
                        m_CellMap[colM1, rowM1 + 1] = -9;
                    if (colM1 > 0 && rowM1 > 0 && m_CellMap[colM1 - 1, rowM1 - 1] == 0)
                        m_CellMap[colM1 - 1, rowM1 - 1] = -9;
                    if (colM1 > 0 && rowM1 + 1 < m_RowCnt && m_CellMap[colM1 - 1, rowM1 + 1] == 0)
                        m_CellMap[colM1 - 1, rowM1 + 1] = -9;
                    if (colM1 + 1 < m_ColCnt && rowM1 > 0 && m_CellMap[colM1 + 1, rowM1 - 1] == 0)
                        m_CellMap[colM1 + 1, rowM1 - 1] = -9;
                    if (colM1 + 1 < m_ColCnt && rowM1 + 1 < m_RowCnt && m_CellMap[colM1 + 1, rowM1 + 1] == 0)
                        m_CellMap[colM1 + 1, rowM1 + 1] = -9;

                    // Second ring: marks slots two away along both axes and on three of the four
                    // diagonals, only where they are still empty.
                    if (colM1 > 1 && m_CellMap[colM1 - 2, rowM1] == 0)
                        m_CellMap[colM1 - 2, rowM1] = -9;
                    if (rowM1 > 1 && m_CellMap[colM1, rowM1 - 2] == 0)
                        m_CellMap[colM1, rowM1 - 2] = -9;
                    if (colM1 + 2 < m_ColCnt && m_CellMap[colM1 + 2, rowM1] == 0)
                        m_CellMap[colM1 + 2, rowM1] = -9;
                    if (rowM1 + 2 < m_RowCnt && m_CellMap[colM1, rowM1 + 2] == 0)
                        m_CellMap[colM1, rowM1 + 2] = -9;
                    if (colM1 > 1 && rowM1 > 1 && m_CellMap[colM1 - 2, rowM1 - 2] == 0)
                        m_CellMap[colM1 - 2, rowM1 - 2] = -9;
                    if (colM1 > 1 && rowM1 + 2 < m_RowCnt && m_CellMap[colM1 - 2, rowM1 + 2] == 0)
                        m_CellMap[colM1 - 2, rowM1 + 2] = -9;
                    if (colM1 + 2 < m_ColCnt && rowM1 > 1 && m_CellMap[colM1 + 2, rowM1 - 2] == 0)
                        m_CellMap[colM1 + 2, rowM1 - 2] = -9;
                }
            }
        }

        /// <summary>
        /// Adds to list each of the eight surrounding cells (sides and corners) that exists and has
        /// no block label yet. It does not label them, so one cell can be added several times
        /// before it is taken; DetectGridBlocks tolerates that. The ref only hands the same bag
        /// back, the bag itself is never replaced.
        /// </summary>
        private void CheckCell(Cell cell, ref ConcurrentBag<Cell> list)
        {
            int col = cell.Col;
            int row = cell.Row;
            Cell tgtCell = Cell(col - 1, row);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);

            tgtCell = Cell(col + 1, row);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);

            tgtCell = Cell(col, row - 1);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);

            tgtCell = Cell(col, row + 1);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);

            tgtCell = Cell(col - 1, row - 1);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);

            tgtCell = Cell(col + 1, row - 1);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);

            tgtCell = Cell(col + 1, row + 1);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);

            tgtCell = Cell(col - 1, row + 1);
            if (tgtCell != null && tgtCell.Block == 0)
                list.Add(tgtCell);
        }

        /// <summary>
        /// Labels connected groups of cells by flood fill with eight-way adjacency, so cells
        /// touching only at a corner share a block. Every label is reset first, then each
        /// unlabelled cell in m_Cells starts a new block number and the bag is drained until no
        /// unlabelled neighbour remains. Afterwards one GridBlock is built per label, the list is
        /// sorted and renumbered from 1 in sorted order, and each block collects the links from the
        /// grid's NS and EW lists that have at least one end inside it.
        /// </summary>
        public void DetectGridBlocks()
        {
            m_blocks = 0;
            foreach (Cell cell in Cells)
                cell.Block = 0;

            ConcurrentBag<Cell> checkList = new ConcurrentBag<Cell>();
            foreach (Cell cell in m_Cells)
            {
                if (cell.Block == 0)
                {
                    m_blocks++;
                    cell.Block = m_blocks;
                    CheckCell(cell, ref checkList);

                    while (!checkList.IsEmpty)
                    {
                        // A cell taken a second time is already labelled; rescanning it only adds
                        // neighbours still at 0, so the loop ends once the block is complete.
                        if (checkList.TryTake(out Cell checkCell))
                        {
                            if (checkCell.Block == 0)
                                checkCell.Block = m_blocks;
                            CheckCell(checkCell, ref checkList);
                        }
                    }
                }
            }

            //build grid blocks
            Blocks.Clear();
            for (int i = 1; i <= m_blocks; i++)
            {
                //use bulk compare to find all the cells in the block
                var block = new GridBlock(this);
                // Selects the cells of label i by scanning all cells, so building the blocks costs
                // one pass over m_Cells per block.
                block.Cells = m_Cells.Where(item => item.Block == i).ToList();
                block.CheckCells();
                Blocks.Add(block);
            }

            // Sorting changes block order, so the flood-fill labels no longer match list
            // positions; Update gives each block its new 1-based number.
            Blocks.Sort();

            for (int i = 0; i < Blocks.Count; i++)
            {
                Blocks[i].Update(i + 1);
                Blocks[i].NS.Clear();

                //find cut links
                for (int j = 0; j < NS.Count; j++)
                {
                    // A link is kept when either end is in the block, so a link with both ends
                    // inside is kept once and a link joining two blocks appears in both of them.
                    bool n = Blocks[i].Contains(NS[j].North);
                    bool s = Blocks[i].Contains(NS[j].South);
                    if (n || s)
                        Blocks[i].NS.Add(NS[j]);
                }

                Blocks[i].EW.Clear();
                for (int j = 0; j < EW.Count; j++)
                {
                    bool e = Blocks[i].Contains(EW[j].East);
                    bool w = Blocks[i].Contains(EW[j].West);
                    if (e || w)
                        Blocks[i].EW.Add(EW[j]);
                }
            }
        }

        /// <summary>
        /// Moves one block by delX columns and delY rows; the block updates the shared cell map
        /// through the ref.
        /// </summary>
        public void MoveGridBlock(GridBlock block, int delX, int delY)
        {
            block.Move(delX, delY, ref m_CellMap);
        }

        /// <summary>
        /// Slides each block after the first in the sorted list toward the cells its links connect
        /// to, leaving the first block fixed as the anchor. Afterwards the map is rebuilt at the
        /// same size with no shift, which renumbers the cells and reruns block detection.
        /// </summary>
        public void AutoMoveGridBlocks()
        {
            for (int i = 1; i < Blocks.Count; i++)
            {
                // The N sums collect link ends inside the block and the S sums the partner ends
                // outside it; for EW links the east or west end plays the same roles.
                float sumNAveC = 0, sumNAveR = 0;
                float sumSAveC = 0, sumSAveR = 0;

                var block = Blocks[i];
                for (int j = 0; j < block.NS.Count; j++)
                {
                    var conn = block.NS[j];
                    if (block.Contains(conn.North))
                    {
                        sumNAveC += conn.North.Col;
                        sumNAveR += conn.North.Row;
                        sumSAveC += conn.South.Col;
                        sumSAveR += conn.South.Row;
                    }
                    else if (block.Contains(conn.South))
                    {
                        sumSAveC += conn.North.Col;
                        sumSAveR += conn.North.Row;
                        sumNAveC += conn.South.Col;
                        sumNAveR += conn.South.Row;
                    }
                }

                for (int j = 0; j < block.EW.Count; j++)
                {
                    var conn = block.EW[j];
                    if (block.Contains(conn.East))
                    {
                        sumNAveC += conn.East.Col;
                        sumNAveR += conn.East.Row;
                        sumSAveC += conn.West.Col;
                        sumSAveR += conn.West.Row;
                    }
                    else if (block.Contains(conn.West))
                    {
                        sumSAveC += conn.East.Col;
                        sumSAveR += conn.East.Row;
                        sumNAveC += conn.West.Col;
                        sumNAveR += conn.West.Row;
                    }
                }

                // Averages are rounded to the nearest whole cell by adding 0.5 before the cast:
                // column ends 10, 11 and 11 give 10.67 + 0.5, truncated to 11. delC is then the
                // column shift that puts the block's mean link end onto the partners' mean end.
                int count = block.NS.Count + block.EW.Count;
                if (count > 0)
                {
                    sumNAveC = (int)((sumNAveC / count) + 0.5);
                    sumNAveR = (int)((sumNAveR / count) + 0.5);
                    sumSAveC = (int)((sumSAveC / count) + 0.5);
                    sumSAveR = (int)((sumSAveR / count) + 0.5);
                    int delC = (int)(sumSAveC - sumNAveC);
                    int delR = (int)(sumSAveR - sumNAveR);

                    // The block's extent padded by two cells on each side, so the moved block
                    // keeps a margin from earlier blocks.
                    int blockI1 = block.I1 - 2;
                    int blockI2 = block.I2 + 2;
                    int blockJ1 = block.J1 - 2;
                    int blockJ2 = block.J2 + 2;

                    // The row shift from the links is discarded; the vertical position is found by
                    // the search below instead, starting from no shift.
                    delR = 0;
                    bool overlap = true;
                    // Lowers delR one row at a time until, for at least one earlier block, this
                    // block's padded bottom plus one is at or below that block's top over the
                    // shifted, padded column range plus two. Because i starts at 1, Blocks[0] is
                    // always among the earlier blocks compared.
                    while (overlap)
                    {
                        for (int prior = 0; prior < i; prior++)
                        {
                            int top = Blocks[prior].Top(blockI1 + delC, blockI2 + delC) + 2;
                            if (blockJ1 + delR + 1 <= top)
                            {
                                overlap = false;
                                break;
                            }
                        }

                        if (overlap)
                            delR--;
                    }

                    // The block is moved only when CheckOverlap reports no overlap for the found
                    // shift; otherwise it stays where it is.
                    if (!block.CheckOverlap(delC, delR))
                        block.Move(delC, delR, ref m_CellMap);
                }
            }

            UpdateCellMap(m_ColCnt, m_RowCnt, 0, 0);
        }

        /// <summary>
        /// Finds the highest top of all blocks over their own column ranges, adds a two-row margin,
        /// and lowers JC to that value when JC is larger. Returns true only when JC changed, so a
        /// caller can tell whether anything was trimmed.
        /// </summary>
        public bool AutoTrimGrid()
        {
            int maxRow;
            int maxGrid = 0;

            for (int i = 0; i < Blocks.Count; i++)
            {
                GridBlock block = Blocks[i];
                maxRow = block.Top(block.I1, block.I2);
                if (maxGrid < maxRow)
                    maxGrid = maxRow;
            }

            maxGrid += 2;
            if (JC > maxGrid)
            {
                JC = maxGrid;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tells whether -columns columns can be removed from the left (toLeft) or right edge
        /// without losing cells: returns false as soon as a map slot in those columns holds a real
        /// cell number from 1 to m_CelCnt. Markers such as -9 and zero do not block removal. A zero
        /// or positive count means adding columns, which always returns true.
        /// </summary>
        public bool CheckColumns(int columns, bool toLeft)
        {
            if (columns < 0)
            {
                if (toLeft)
                {
                    // The loop named row walks the map's first index, which is the column; the
                    // inner loop walks the rows.
                    for (int row = 0; row < -columns; row++)
                    {
                        for (int col = 0; col < m_RowCnt; col++)
                        {
                            int cellnum = m_CellMap[row, col];
                            if (cellnum > 0 && cellnum <= m_CelCnt)
                                return false;
                        }
                    }
                }
                else
                {
                    // Counts columns back from the right edge: with m_ColCnt 20 and columns -2,
                    // offsets 19 and 18 are checked.
                    for (int row = 1; row <= -columns; row++)
                    {
                        int roff = m_ColCnt - row;
                        for (int col = 0; col < m_RowCnt; col++)
                        {
                            int cellnum = m_CellMap[roff, col];
                            if (cellnum > 0 && cellnum <= m_CelCnt)
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Widens or narrows the map by columns. When toLeft, every cell is also shifted by
        /// columns, so adding 2 on the left moves a cell at Col 1 to Col 3, and removing 2 on the
        /// left drops the cells in the first two columns. CheckColumns tells beforehand whether a
        /// negative change would lose cells.
        /// </summary>
        public void AddColumns(int columns, bool toLeft)
        {
            if (columns != 0)
                UpdateCellMap(m_ColCnt + columns, m_RowCnt, toLeft ? columns : 0, 0);
        }

        /// <summary>
        /// Same test as CheckColumns for rows: false when a real cell sits in the -rows bottom rows
        /// (toBottom) or top rows, true for zero or positive rows.
        /// </summary>
        public bool CheckRows(int rows, bool toBottom)
        {
            if (rows < 0)
            {
                if (toBottom)
                {
                    for (int row = 0; row < -rows; row++)
                    {
                        for (int col = 0; col < m_ColCnt; col++)
                        {
                            int cellnum = m_CellMap[col, row];
                            if (cellnum > 0 && cellnum <= m_CelCnt)
                                return false;
                        }
                    }
                }
                else
                {
                    for (int row = 1; row <= -rows; row++)
                    {
                        int roff = m_RowCnt - row;
                        for (int col = 0; col < m_ColCnt; col++)
                        {
                            int cellnum = m_CellMap[col, roff];
                            if (cellnum > 0 && cellnum <= m_CelCnt)
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Grows or shrinks the row count; with toBottom every cell's Row shifts by rows as well,
        /// so removing rows at the bottom drops the cells there.
        /// </summary>
        public void AddRows(int rows, bool toBottom)
        {
            if (rows != 0)
                UpdateCellMap(m_ColCnt, m_RowCnt + rows, 0, toBottom ? rows : 0);
        }

        /// <summary>
        /// Checks for a margin of two cell-free columns and rows on each side of the map and
        /// returns one line of text per side that lacks it, or an empty string when all four sides
        /// pass.
        /// </summary>
        public string CheckGhostCells()
        {
            string warning = "";
            string row = "\n - The cell map has less than two empty ";

            if (!CheckColumns(-2, true))
                warning += row + "columns on the left.";
            if (!CheckColumns(-2, false))
                warning += row + "columns on the right.";
            if (!CheckRows(-2, true))
                warning += row + "rows at the bottom.";
            if (!CheckRows(-2, false))
                warning += row + "rows on the top.";

            return warning;
        }

        /// <summary>
        /// Copies the map into a new width by height array, shifting every entry by delx columns
        /// and dely rows; entries that land outside the new bounds are dropped together with their
        /// cells. Real cells are renumbered 1, 2, 3 while scanning each row from its first column,
        /// their Row and Col are shifted, and m_Cells is replaced by the kept cells in that order,
        /// so map IDs again equal list positions plus one. Other map values, such as -9 markers,
        /// are copied unchanged. Ends by redetecting blocks because cell numbers and positions
        /// changed.
        /// </summary>
        public void UpdateCellMap(int width, int height, int delx, int dely)
        {
            List<Cell> newCells = new List<Cell>();
            int[,] cellMap = new int[width, height];
            Array.Clear(cellMap, 0, width * height);

            int id = 0;
            for (int jj = 0; jj < m_RowCnt; jj++)
            {
                int row = jj + dely;
                if (row >= 0 && row < height)
                {
                    for (int ii = 0; ii < m_ColCnt; ii++)
                    {
                        int col = ii + delx;
                        if (col >= 0 && col < width)
                        {
                            int cellnum = m_CellMap[ii, jj];
                            if (cellnum > 0 && cellnum <= m_CelCnt)
                            {
                                id++;
                                // Depends on the old map's numbers being 1-based positions in the
                                // old m_Cells, which this method restores for the new list.
                                Cell cell = m_Cells[cellnum - 1];
                                cell.ID = id;
                                cell.Row += dely;
                                cell.Col += delx;
                                cellMap[col, row] = id;
                                newCells.Add(cell);
                            }
                            else
                                cellMap[col, row] = m_CellMap[ii, jj];
                        }
                    }
                }
            }

            m_Cells = newCells;
            m_CellMap = cellMap;

            m_RowCnt = height;
            m_ColCnt = width;

            DetectGridBlocks();
        }

        /// <summary>
        /// Crops the map to the bounding box of its real cells and shifts the cells so the lowest
        /// occupied row and column become 1. Example: cells spanning Col 3 to 7 and Row 2 to 5 give
        /// a 5 by 4 map, and the cell at Col 3, Row 2 moves to Col 1, Row 1. Cells are renumbered
        /// in scan order, markers such as -9 are not carried over, and blocks are not redetected
        /// here.
        /// </summary>
        public void CleanCellMap()
        {
            int minRow = int.MaxValue;
            int minCol = int.MaxValue;
            int maxRow = int.MinValue;
            int maxCol = int.MinValue;

            //get the row min/max and column min/max
            for (int row = 0; row < m_RowCnt; row++)
            {
                for (int col = 0; col < m_ColCnt; col++)
                {
                    int cellnum = m_CellMap[col, row];
                    if (cellnum > 0 && cellnum <= m_CelCnt)
                    {
                        Cell cell = m_Cells[cellnum - 1];
                        minRow = Math.Min(minRow, cell.Row);
                        minCol = Math.Min(minCol, cell.Col);
                        maxRow = Math.Max(maxRow, cell.Row);
                        maxCol = Math.Max(maxCol, cell.Col);
                    }
                }
            }

            var cells = new List<Cell>();
            int width = maxCol - minCol + 1;
            int height = maxRow - minRow + 1;
            int[,] cellMap = new int[width, height];
            Array.Clear(cellMap, 0, width * height);

            //add my exiting cells to the new list
            int id = 0;
            for (int row = 0; row < m_RowCnt; row++)
            {
                for (int col = 0; col < m_ColCnt; col++)
                {
                    int cellnum = m_CellMap[col, row];
                    if (cellnum > 0 && cellnum <= m_CelCnt)
                    {
                        id++;
                        Cell cell = m_Cells[cellnum - 1];
                        cell.ID = id;
                        cell.Row = cell.Row - minRow + 1;
                        cell.Col = cell.Col - minCol + 1;
                        cellMap[cell.Col - 1, cell.Row - 1] = id;
                        cells.Add(cell);
                    }
                }
            }

            m_Cells = cells;
            m_CellMap = cellMap;
            m_RowCnt = height;
            m_ColCnt = width;
        }

        /// <summary>
        /// Returns, for each of the first LC cells, the 1-based number of the decomposition
        /// rectangle that contains it, or NaN for a cell outside all rectangles. When the
        /// decomposition has no widths or heights, every entry stays 0.
        /// </summary>
        public float[] MPI_SubDomain()
        {
            float[] subdomains = new float[LC];

            if (Decomp.Widths == null || Decomp.Heights == null)
                return subdomains;

            for (int n = 0; n < LC; n++)
            {
                var cell = Cells[n];
                subdomains[n] = isInSide(cell);
            }

            return subdomains;
        }

        /// <summary>
        /// Walks the rectangles row by row and column by column, counting each visited one in d, so
        /// the rectangle at column x of strip y is number y times the number of widths plus x plus
        /// 1. Cumulative widths and heights give each rectangle's right and top bounds, clamped to
        /// IC and JC, and the first rectangle whose row and column tests both pass wins. Example:
        /// widths 10 and 10, heights 5, IC at least 20: a cell at Col 14, Row 3 fails x 0 (14 &gt;
        /// 10), passes x 1 and returns 2.
        /// </summary>
        private float isInSide(Cell cell)
        {
            float d = 0;
            bool i = false;
            bool j = false;

            if (Decomp.Widths == null || Decomp.Heights == null)
                return float.NaN;

            var widths = Decomp.Widths.ToArray();
            var heights = Decomp.Heights.ToArray();
            int mm = widths.Length;
            int nn = heights.Length;

            int rmax = 0;
            int cmax = 0;

            for (int y = 0; y < nn; y++)
            {
                rmax += heights[y];
                if (rmax > JC)
                    rmax = JC;

                if (y == 0)
                    i = cell.Row <= rmax;
                else
                    i = cell.Row <= rmax && cell.Row > heights[y - 1];
                cmax = 0;

                for (int x = 0; x < mm; x++)
                {
                    d++;
                    cmax += widths[x];
                    if (cmax > IC)
                        cmax = IC;

                    if (x == 0)
                        j = cell.Col <= cmax;
                    else
                        j = cell.Col <= cmax && cell.Col > widths[x - 1];

                    if (i && j)
                        return d;
                }
            }

            return float.NaN;
        }

        /// <summary>
        /// Counts the real cells in each rectangle of the decomposition and returns the counts in
        /// row-major order, one per rectangle including empty ones. Rectangles use 0-based map
        /// indices with exclusive upper bounds: with widths 3 and 3 and height 2, the first covers
        /// columns 0 to 2 and the second columns 3 to 5, both over rows 0 and 1. The count of every
        /// non-empty rectangle is also appended to decomp.Cells after whatever it already holds; a
        /// null list is replaced by an empty one first. Returns null when decomp is null.
        /// </summary>
        public int[] UpdateCellDomainIndex(Decomposition decomp)
        {
            if (decomp == null)
                return null;

            decomp.Cells = decomp.Cells ?? new List<int>();

            var widths = decomp.Widths.ToArray();
            var heights = decomp.Heights.ToArray();
            int mm = widths.Length;
            int nn = heights.Length;

            int[] rtt = new int[mm * nn];
            int[] doms = new int[mm * nn];
            int n = 0;
            int domainCount = 0;

            int rmax = 0;
            int cmax = 0;
            int rmin = 0;
            int cmin;

            for (int y = 0; y < nn; y++)
            {
                rmax += heights[y];
                // Upper bounds are clamped to JC and IC, so the last rectangles end there when the
                // sizes add up to more.
                if (rmax > JC)
                    rmax = JC;

                cmax = cmin = 0;
                for (int x = 0; x < mm; x++)
                {
                    domainCount++;
                    cmax += widths[x];
                    if (cmax > IC)
                        cmax = IC;

                    int count = 0;
                    for (int jj = rmin; jj < rmax; jj++)
                    {
                        for (int ii = cmin; ii < cmax; ii++)
                        {
                            int id = m_CellMap[ii, jj];
                            if (id > 0 && id <= m_CelCnt)
                                count++;
                        }
                    }

                    // The next rectangle starts where this one ended; strips do the same with rmin
                    // at the end of each row pass.
                    cmin = cmax;
                    doms[n] = domainCount;
                    rtt[n++] = count;
                    if (count > 0)
                        decomp.Cells.Add(count);
                    else
                        domainCount--;
                }

                rmin = rmax;
            }

            return rtt;
        }

        /// <summary>
        /// Cuts the grid into rectangles with column widths hcuts and row heights vcuts, starting
        /// at column and row 1, and builds one SubDomain for each rectangle that holds at least one
        /// cell. Non-empty rectangles are numbered in row-major order skipping empty ones: each
        /// cell's Domain gets that 1-based number, the SubDomain's ID is that number minus one, and
        /// I1..I2, J1..J2 are its inclusive bounds. A second pass links each node to its existing
        /// south, west, east and north neighbours in that order, so every adjacent pair yields two
        /// edges, one from each side.
        /// </summary>
        public SubDomainTopology SubDomainTopology(int[] hcuts, int[] vcuts)
        {
            if (hcuts == null || vcuts == null)
                return null;

            int mm = hcuts.Length;
            int nn = vcuts.Length;

            var nodes = new List<SubDomain>();
            var edges = new List<SubDomainComm>();

            int[] rtt = new int[mm * nn];
            SubDomain[,] doms = new SubDomain[mm, nn];
            int n = 0;
            int domainCount = 0;

            int rmax = 1;
            int cmax = 1;

            int rmin = 1;
            int cmin = 1;

            for (int y = 0; y < nn; y++)
            {
                // Ranges run from rmin up to but not including rmax, so with a first height of 4
                // the first strip covers rows 1 to 4 and the next starts at 5.
                rmax += vcuts[y];
                if (rmax > JC)
                    rmax = JC;

                cmax = cmin = 1;
                for (int x = 0; x < mm; x++)
                {
                    domainCount++;
                    cmax += hcuts[x];
                    if (cmax > IC)
                        cmax = IC;

                    var cells = new List<int>();

                    int count = 0;
                    for (int jj = rmin; jj < rmax; jj++)
                    {
                        int row = jj;
                        for (int ii = cmin; ii < cmax; ii++)
                        {
                            var cell = Cell(ii, row);
                            if (cell != null)
                            {
                                cells.Add(cell.ID + 1);
                                cell.Domain = domainCount;
                                count++;
                            }
                        }
                    }

                    if (count > 0)
                    {
                        doms[x, y] = new SubDomain(this);
                        doms[x, y].C = x;
                        doms[x, y].R = y;
                        doms[x, y].ID = domainCount - 1;
                        doms[x, y].I1 = cmin;
                        doms[x, y].I2 = cmax - 1;
                        doms[x, y].J1 = rmin;
                        doms[x, y].J2 = rmax - 1;
                        doms[x, y].Count = count;
                        doms[x, y].Cells = cells.ToArray();
                        nodes.Add(doms[x, y]);
                    }

                    cmin = cmax;
                    rtt[n++] = count;
                    // An empty rectangle gives its number back, so the next non-empty one reuses
                    // it and domain numbers stay consecutive.
                    if (count == 0)
                        domainCount--;
                }

                rmin = rmax;
            }

            int nnodes = 0;
            int nedges = 0;

            foreach (var node in nodes)
            {

                int y = node.R;
                int x = node.C;

                if (y > 0 && doms[x, y - 1] != null)
                {
                    node.South = doms[x, y - 1];
                    // Edge IDs run 0, 1, 2 in creation order; the code passes 3 with the south
                    // neighbour, 1 with west, 2 with east and 4 with north.
                    var edge = new SubDomainComm(this, node, doms[x, y - 1], nedges, 3, true);
                    node.Comms.Add(edge);
                    edges.Add(edge);
                    nedges++;
                }

                if (x > 0 && doms[x - 1, y] != null)
                {
                    node.West = doms[x - 1, y];
                    var edge = new SubDomainComm(this, node, doms[x - 1, y], nedges, 1, true);
                    node.Comms.Add(edge);
                    edges.Add(edge);
                    nedges++;
                }

                if (x < mm - 1 && doms[x + 1, y] != null)
                {
                    node.East = doms[x + 1, y];
                    var edge = new SubDomainComm(this, node, doms[x + 1, y], nedges, 2, true);
                    node.Comms.Add(edge);
                    edges.Add(edge);
                    nedges++;
                }

                if (y < nn - 1 && doms[x, y + 1] != null)
                {
                    node.North = doms[x, y + 1];
                    var edge = new SubDomainComm(this, node, doms[x, y + 1], nedges, 4, true);
                    node.Comms.Add(edge);
                    edges.Add(edge);
                    nedges++;
                }

                // index holds the running edge total after this node's edges, so a node's edges
                // are numbered from the previous node's index up to its own index minus one.
                // Example: two side-by-side domains give the first an east edge 0 and index 1, the
                // second a west edge 1 and index 2.
                node.index = nedges;
                nnodes++;
            }

            SubDomainTopology topology = new SubDomainTopology(this);
            topology.nodes = nodes;
            topology.edges = edges;
            topology.nnodes = nnodes;
            topology.nedges = nedges;
            return topology;
        }

        /// <summary>
        /// Builds the topology from the decomposition's widths and heights, writes it to
        /// decomp.json in the model's work path and keeps it in MpiGraph; returns null and leaves
        /// MpiGraph unchanged when decomp is null.
        /// </summary>
        public SubDomainTopology GetDcompSubDomains(Decomposition decomp)
        {
            SubDomainTopology topology = null;
            if (decomp != null)
            {
                var hcuts = decomp.Widths.ToArray();
                var vcuts = decomp.Heights.ToArray();
                topology = SubDomainTopology(hcuts, vcuts);
                var filename = Path.Combine(Model.WorkPath, "decomp.json");
                topology.WriteSubDomains(filename);
                MpiGraph = topology;
            }

            return topology;
        }

        #endregion

        #region Coordinate Transformation

        /// <summary>
        /// Mirrors the column when m_FlipI is set, so with 10 columns, column 3 becomes 8 and
        /// column 10 becomes 1; the row passes through unchanged.
        /// </summary>
        private void OriginalCoordinates(int oldCol, int oldRow, out int newCol, out int newRow)
        {
            newCol = m_FlipI ? (m_ColCnt - oldCol + 1) : oldCol;
            newRow = oldRow;
        }
        /// <summary>
        /// Mirrors the row the same way when m_FlipJ is set, using m_RowCnt; the column passes
        /// through unchanged.
        /// </summary>
        private void FlipRows(int oldCol, int oldRow, out int newCol, out int newRow)
        {
            newCol = oldCol;
            newRow = m_FlipJ ? (m_RowCnt - oldRow + 1) : oldRow;
        }

        #endregion

        #endregion

        private delegate BoundaryConditions.BoundaryType BoundaryTypeDelegate(BoundaryConditions.BoundaryType type);
        /// <summary>
        /// Matches the signature of OriginalCoordinates and FlipRows, so either mapping can be
        /// passed through one delegate type.
        /// </summary>
        private delegate void TransfromDelegate(int i, int j, out int c, out int r);
    }
    /// <summary>
    /// Rectangle given by X, Y, L and W, with cost and area figures attached; equality looks only
    /// at the rectangle.
    /// </summary>
    public class MPI_Partition: IEquatable<MPI_Partition>
    {
        public int X;
        public int Y;
        public int L;
        public int W;

        public double Cost;
        public double AreaWithGhostZone;
        public double GhostZone;
        public double NearLand;
        public double Water;
        public double Land;
        public int ID;

        public MPI_Partition()
        {
        }

        /// <summary>
        /// Copies the rectangle, ID, Cost, AreaWithGhostZone, GhostZone, NearLand and Water from
        /// rhs.
        /// </summary>
        public MPI_Partition(MPI_Partition rhs)
        {
            X = rhs.X;
            Y = rhs.Y;
            L = rhs.L;
            W = rhs.W;
            ID = rhs.ID;
            Cost = rhs.Cost;
            AreaWithGhostZone = rhs.AreaWithGhostZone;
            GhostZone = rhs.GhostZone;
            NearLand = rhs.NearLand;
            Water = rhs.Water;
        }

        /// <summary>
        /// Sets the rectangle and ID only; the cost and area figures keep their current values.
        /// </summary>
        public void set(int x, int y, int l, int w, int id)
        {
            X = x;
            Y = y;
            L = l;
            W = w;
            ID = id;
        }

        /// <summary>
        /// Two partitions are equal when X, Y, L and W match, whatever their ID or cost figures; a
        /// null argument is never equal.
        /// </summary>
        public bool Equals(MPI_Partition other)
        {
            if (other == null)
                return false;
            MPI_Partition pother = (MPI_Partition)other;
            if (X == pother.X && Y == pother.Y && L == pother.L && W == pother.W)
                return true;
            else
                return false;
        }
    }
}
