/*
 * Checks and repairs the horizontal grid held by one Grid. It re-orients cell corners and
 * recomputes the coordinate extent, and it links each cell to its eight neighbours through
 * unmasked faces. It also rebuilds the cell map of cell IDs and ghost markers (-9). CheckColumns,
 * CheckRows and CheckGhostCells read the map that CheckCellMap fills, so their answers depend on
 * it having run. The corner and neighbour steps do nothing while the grid is not ready.
 */
using EVRALIX.EFDC.Abstractions;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Text;

namespace EVRALIX.EFDC
{
    public class GridValidator
    {
        private readonly Grid _grid;

        public GridValidator(Grid grid) => _grid = grid;

        public void RotateCellCorners()
        {
            if (!_grid.IsReady) return;
            for (int k = 0; k < _grid.ControlData.GridHorizontal.ActiveCellsCount; k++)
            {
                // Cell IDs are one-based, so index k maps to ID k+1, covering IDs 1 to
                // ActiveCellsCount; a null cell is skipped without stopping the loop.
                var cell = _grid.Cell(k + 1);
                cell?.RotateCorners();
            }
        }

        public void CheckCellCorners(bool updateDxDy = false)
        {
            if (!_grid.IsReady) return;

            // Reset the extent to sentinels (min 1e9, max -1e9) so no earlier extent survives; the
            // corners below then pull these values inward.
            _grid.Xmin = 1e9;
            _grid.Ymin = _grid.Xmin;
            _grid.Xmax = -_grid.Xmin;
            _grid.Ymax = -_grid.Ymin;

            for (int k = 0; k < _grid.ControlData.GridHorizontal.ActiveCellsCount; k++)
            {
                var cell = _grid.Cell(k + 1);
                if (cell == null) continue;

                // Corners are re-oriented before the extent is read, so Xmin to Ymax come from the
                // rotated nodes; the first argument is true only for a geographic horizontal
                // coordinate system.
                cell.AutoRotate(
                    _grid.Model.JsonInputData.CoordinateSystems.Horizontal.Option == EVRALIX.Common.Mapping.CoordSysOpt.Geographic,
                    updateDxDy);

                for (int n = 0; n < 4; n++)
                {
                    if (_grid.Xmin > cell.Nodes[n].Item1) _grid.Xmin = cell.Nodes[n].Item1;
                    else if (_grid.Xmax < cell.Nodes[n].Item1) _grid.Xmax = cell.Nodes[n].Item1;

                    if (_grid.Ymin > cell.Nodes[n].Item2) _grid.Ymin = cell.Nodes[n].Item2;
                    else if (_grid.Ymax < cell.Nodes[n].Item2) _grid.Ymax = cell.Nodes[n].Item2;
                }
            }
        }

        /// <summary>
        /// Each cell stores masks only for its own south and west faces, so the face shared with
        /// the north cell is tested through north.MaskedSouth and the east face through
        /// east.MaskedWest. Links are written both ways, so visiting a later cell can overwrite
        /// links set earlier.
        /// </summary>
        public void CheckNeighbourConnections()
        {
            if (!_grid.IsReady) return;

            foreach (var cell in _grid.Cells)
            {
                if (cell == null) continue;
                int col = cell.Col;
                int row = cell.Row;

                // The cell at (col, row-1) is held in eastCell but lies one row below and is
                // linked as South.
                var eastCell = _grid.Cell(col, row - 1);
                var southWest = _grid.Cell(col - 1, row - 1);
                var west = _grid.Cell(col - 1, row);
                var northWest = _grid.Cell(col - 1, row + 1);
                var north = _grid.Cell(col, row + 1);
                var northEast = _grid.Cell(col + 1, row + 1);
                var east = _grid.Cell(col + 1, row);
                var southEast = _grid.Cell(col + 1, row - 1);

                if (eastCell != null && !cell.MaskedSouth) { cell.South = eastCell; eastCell.North = cell; }
                if (west != null && !cell.MaskedWest) { cell.West = west; west.East = cell; }
                if (north != null && !north.MaskedSouth) { cell.North = north; north.South = cell; }
                if (east != null && !east.MaskedWest) { cell.East = east; east.West = cell; }

                // A diagonal is linked only when two open faces lead to it: for south-east, either
                // through the east cell (its west and south faces open) or through the cell below
                // (this cell's south face and the south-east cell's west face open). The other
                // three diagonals follow the same pattern.
                if (southEast != null && ((east != null && !east.MaskedWest && !east.MaskedSouth) ||
                    (!cell.MaskedSouth && eastCell != null && !southEast.MaskedWest)))
                {
                    cell.SouthEast = southEast;
                    southEast.NorthWest = cell;
                }

                if (southWest != null && ((!cell.MaskedSouth && eastCell != null && !eastCell.MaskedWest) ||
                    (!cell.MaskedWest && west != null && !west.MaskedSouth)))
                {
                    cell.SouthWest = southWest;
                    southWest.NorthEast = cell;
                }

                if (northWest != null && ((!cell.MaskedWest && west != null && !northWest.MaskedSouth) ||
                    (north != null && !north.MaskedSouth && !north.MaskedWest)))
                {
                    cell.NorthWest = northWest;
                    northWest.SouthEast = cell;
                }

                if (northEast != null && ((north != null && !north.MaskedSouth && !northEast.MaskedWest) ||
                    (east != null && !east.MaskedWest && !northEast.MaskedSouth)))
                {
                    cell.NorthEast = northEast;
                    northEast.SouthWest = cell;
                }
            }
        }

        /// <summary>
        /// Zeroes the map, writes each active cell's ID at [Col-1, Row-1] when DX and DY are
        /// positive, and marks ghosts around it. Returns how many active cells were left out for a
        /// non-positive size; a null map returns 0.
        /// </summary>
        public int CheckCellMap()
        {
            int count = 0;
            int[,] cellMap = _grid.CellMap;
            if (cellMap == null) return count;
            Array.Clear(cellMap, 0, cellMap.Length);

            int maxI = _grid.ControlData.GridHorizontal.NumberOfColumns;
            int maxJ = _grid.ControlData.GridHorizontal.NumberOfRows;

            foreach (var cell in _grid.Cells)
            {
                if (!cell.IsActive) continue;
                if (cell.DX <= 0 || cell.DY <= 0)
                {
                    count++;
                    LimitedLogger.Log("Cell [{0},{1}] is active but has no cell size, so it is left out of the cell map.",
                                      cell.Col, cell.Row);
                    continue;
                }
                int i = cell.Col - 1;
                int j = cell.Row - 1;
                // Written unconditionally, so an active cell placed later replaces a -9 left by an
                // earlier cell's ghosts; ghosts never replace an ID because they only fill zeros.
                cellMap[i, j] = cell.ID;
                MarkGhostNeighbourhood(cellMap, i, j, maxI, maxJ);
            }

            return count;
        }

        /// <summary>
        /// Marks ghost cells (-9) along the row, the column and the diagonals up to two cells
        /// away from the active cell at [i, j], clipped to the grid rectangle.
        /// Active cells themselves are never overwritten.
        /// </summary>
        private static void MarkGhostNeighbourhood(int[,] cellMap, int i, int j, int maxI, int maxJ)
        {
            // Sixteen offsets pass the filters: four along the row, four along the column and
            // eight on the diagonals. For [5,5] this marks [3,5], [5,7], [4,4] and [7,3], but not
            // [4,3], whose offsets differ in size.
            for (int a = -2; a <= 2; a++)
            {
                int ii = i + a;
                if (ii < 0 || ii >= maxI) continue;
                for (int b = -2; b <= 2; b++)
                {
                    if (a == 0 && b == 0) continue;
                    if (a != 0 && b != 0 && Math.Abs(a) != Math.Abs(b)) continue;
                    int jj = j + b;
                    if (jj < 0 || jj >= maxJ) continue;
                    if (cellMap[ii, jj] == 0) cellMap[ii, jj] = -9;
                }
            }
        }

        /// <summary>
        /// A non-negative count passes unchecked. For a negative count, the outermost -columns
        /// columns on the chosen side must hold no active ID (1 to ActiveCellsCount); zeros and -9
        /// ghosts pass. Example: -2 with toLeft false scans indices maxI-1 and maxI-2.
        /// </summary>
        public bool CheckColumns(int columns, bool toLeft)
        {
            if (columns >= 0) return true;

            int[,] cellMap = _grid.CellMap;
            int maxI = _grid.ControlData.GridHorizontal.NumberOfColumns;
            int maxJ = _grid.ControlData.GridHorizontal.NumberOfRows;
            int activeCount = _grid.ControlData.GridHorizontal.ActiveCellsCount;

            if (toLeft)
            {
                for (int i = 0; i < -columns; i++)
                    for (int j = 0; j < maxJ; j++)
                    {
                        int val = cellMap[i, j];
                        if (val > 0 && val <= activeCount) return false;
                    }
            }
            else
            {
                for (int i = 1; i <= -columns; i++)
                {
                    int index = maxI - i;
                    for (int j = 0; j < maxJ; j++)
                    {
                        int val = cellMap[index, j];
                        if (val > 0 && val <= activeCount) return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule along J: toBottom scans rows 0 to -rows-1, otherwise rows maxJ-1 downward; any
        /// active ID there fails the check.
        /// </summary>
        public bool CheckRows(int rows, bool toBottom)
        {
            if (rows >= 0) return true;

            int[,] cellMap = _grid.CellMap;
            int maxI = _grid.ControlData.GridHorizontal.NumberOfColumns;
            int maxJ = _grid.ControlData.GridHorizontal.NumberOfRows;
            int activeCount = _grid.ControlData.GridHorizontal.ActiveCellsCount;

            if (toBottom)
            {
                for (int j = 0; j < -rows; j++)
                    for (int i = 0; i < maxI; i++)
                    {
                        if (cellMap[i, j] > 0 && cellMap[i, j] <= activeCount) return false;
                    }
            }
            else
            {
                for (int j = 1; j <= -rows; j++)
                {
                    int index = maxJ - j;
                    for (int i = 0; i < maxI; i++)
                        if (cellMap[i, index] > 0 && cellMap[i, index] <= activeCount) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Empty when every edge keeps two lines free of active cells; otherwise one
        /// newline-prefixed line per failing edge.
        /// </summary>
        public string CheckGhostCells()
        {
            StringBuilder sb = new StringBuilder("");
            if (!CheckColumns(-2, true)) sb.Append("\n - The cell map has less than two empty columns on the left.");
            if (!CheckColumns(-2, false)) sb.Append("\n - The cell map has less than two empty columns on the right.");
            if (!CheckRows(-2, true)) sb.Append("\n - The cell map has less than two empty rows at the bottom.");
            if (!CheckRows(-2, false)) sb.Append("\n - The cell map has less than two empty rows on the top.");
            return sb.ToString();
        }
    }
}
