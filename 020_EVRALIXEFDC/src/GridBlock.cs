/*
 * Groups grid cells into a block, tracks their column and row bounding box, and moves the block
 * across the owning grid's integer cell map. Each added cell widens the bounds I1..I2 and J1..J2,
 * and Contains and Intersect test points and other blocks against those bounds with an optional
 * margin. A move is first tested with CheckOverlap. The map window around the block is then copied
 * to its new place, cell coordinates and bounds are shifted, and the grid rebuilds its map. Blocks
 * compare by the product of their spans, so that sorting puts larger blocks first.
 */
namespace EVRALIX.EFDC
{
    public class GridBlock : IEqualityComparer<GridBlock>, IComparer<GridBlock>, IComparable<GridBlock>
    {
        #region Public Members

        public List<Cell> Cells = new List<Cell>();

        public List<NorthSouthConnector> NS = new List<NorthSouthConnector>();

        public List<EastWestConnector> EW = new List<EastWestConnector>();

        /// <summary>
        /// Bounding box in columns (I1..I2) and rows (J1..J2). Check treats 0 as unset, so the
        /// first cell checked sets each bound.
        /// </summary>
        public int I1;

        public int I2;

        public int J1;

        public int J2;

        #endregion

        #region Protected Members

        protected Grid m_grid;

        /// <summary>
        /// Pending offset, set by Offset and read through OffsetX and OffsetY. Both Move overloads
        /// reset it to zero.
        /// </summary>
        protected int m_dX;                     // cursor movement x-coordinate

        protected int m_dY;                     // cursor movement y-coordinate

        #endregion

        public GridBlock(Grid grid)
        {
            m_grid = grid;
        }

        public void Add(Cell cell)
        {
            Cells.Add(cell);
            Check(cell);
        }

        public void Check(Cell cell)
        {
            // Bounds only ever widen. For example, bounds 5..8 and a cell in column 3 give 3..8.
            if (I1 == 0 || I1 > cell.Col)
                I1 = cell.Col;

            if (I2 == 0 || I2 < cell.Col)
                I2 = cell.Col;

            if (J1 == 0 || J1 > cell.Row)
                J1 = cell.Row;

            if (J2 == 0 || J2 < cell.Row)
                J2 = cell.Row;
        }

        public void CheckCells()
        {
            // Check writes the shared bound fields, so every call runs under the lock. The result
            // matches a plain loop over Cells, and existing bounds are never shrunk.
            Parallel.ForEach(Cells, (cell) =>
            {
                lock (Cells)
                {
                    Check(cell);
                }
            });
        }

        public void Update(int index)
        {
            foreach (Cell cell in Cells)
            {
                cell.Block = index;
            }
        }

        public bool Contains(int x, int y, int buffer = 0)
        {
            // The test is inclusive against the bounds widened by buffer on each side. With bounds
            // 10..12 and buffer 2, columns 8 through 14 pass.
            if (x < I1-buffer || x > I2 + buffer)
                return false;

            if (y < J1 - buffer || y > J2 + buffer)
                return false;

            return true;
        }

        public bool Contains(Cell cell, int buffer = 0)
        {
            return Contains(cell.Col,cell.Row,buffer);
        }
        
        public bool Intersect(GridBlock blk)
        {
            int buffer = 2;

            // The last term is a box overlap test on both boxes widened by 2. Blocks therefore
            // count as intersecting when their gap is up to 4 cells. For example, I2=10 and
            // blk.I1=14 give 12 <= 12.
            bool intersect = (Contains(blk.I1 - buffer, blk.J1 - buffer, buffer) ||
                              Contains(blk.I2 + buffer, blk.J1 - buffer, buffer) ||
                              Contains(blk.I2 + buffer, blk.J2 + buffer, buffer) ||
                              Contains(blk.I1 - buffer, blk.J2 + buffer, buffer) ||
                              blk.Contains(I1 - buffer, J1 - buffer, buffer) ||
                              blk.Contains(I2 + buffer, J1 - buffer, buffer) ||
                              blk.Contains(I2 + buffer, J2 + buffer, buffer) ||
                              blk.Contains(I1 - buffer, J2 + buffer, buffer) ||
                              (blk.I1 - buffer <= I2 + buffer && I1 - buffer <= blk.I2 + buffer &&
                               blk.J1 - buffer <= J2 + buffer && J1 - buffer <= blk.J2 + buffer));

            return intersect;
        }

        /// <summary>
        /// The scan covers the requested columns of the bounding box and skips empty positions, so the result never
        /// falls below J1.
        /// </summary>
        public int Top(int left, int right)
        {
            int row = J1;

            // Every row of the box is scanned, but only the requested columns clamped to I1..I2.
            // If the clamp leaves no columns, J1 is returned.
            for (int j = J1; j <= J2; j++)
            {
                for (int i = Math.Max(left, I1); i <= Math.Min(right, I2); i++)
                {
                    Cell cell = m_grid.Cell(i, j);
                    if (cell != null && row < cell.Row)
                    {
                        row = cell.Row;
                    }
                }
            }

            return row;
        }

        public void Move(int delX, int delY, ref int[,] map)
        {
            // note this assumes the borders have been pre-flagged with -1
            int x1 = I1 - 3;    // start one pixel past the border flag
            int y1 = J1 - 3;
            // The window spans columns I1-3 through I2+1 and rows J1-3 through J2+1. For example,
            // I1=10 and I2=12 give x1=7 and w=7, covering columns 7..13.
            int w = I2 - I1 + 5;    // 3 on border plus 2 flag border cells
            int h = J2 - J1 + 5;

            // If the window does not fit, map, cells and bounds are left unchanged. Only the
            // source window is checked here; the bool overload tests the shifted window through
            // CheckOverlap first.
            if (x1 < 0 || (x1 + w) > map.GetLength(0) || y1 < 0 || (y1 + h) > map.GetLength(1))
            {
                return;
            }

            // copy the bounding box cells and flag as zero in the bounding box
            int[,] tmp_i = new int[w, h];
            // The whole window is copied out and zeroed before any write. When the shift is
            // smaller than the window, old and new positions overlap, and writing in place would
            // overwrite values not yet read.
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    tmp_i[i, j] = map[i + x1, j + y1];
                    map[i + x1, j + y1] = 0;
                }
            }

            // assign the bounding box cells to the new location
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    map[i + x1 + delX, j + y1 + delY] = tmp_i[i, j];
                }
            }

            // Cells and bounds shift by the same amounts, which keeps the bounds matching the
            // cells.
            foreach (Cell cell in Cells)
            {
                cell.Col += delX;
                cell.Row += delY;
            }

            I1 += delX;
            I2 += delX;
            J1 += delY;
            J2 += delY;

            m_dX = 0;
            m_dY = 0;
        }

        public bool Move(int delX, int delY)
        {
            bool b_moved = false;

            bool b_overlap = false;

            // check if overlap
            b_overlap = CheckOverlap(delX, delY);

            if (!b_overlap)
            {
                // The moved map is assigned back to the grid before UpdateCellMap runs over the
                // full IC by JC extent.
                int[,] map = m_grid.CellMap;
                Move(delX, delY, ref map);
                m_grid.CellMap = map;
                // rebuild interior inaccessible cells based on any column movement; remove island borders
                m_grid.UpdateCellMap(m_grid.IC, m_grid.JC, 0, 0);
                b_moved = true;
            }

            // The pending offset is cleared whether or not the move happened.
            m_dX = 0;
            m_dY = 0;

            return b_moved;
        }

        public bool CheckOverlap(int delX, int delY)
        {
            int w = I2 - I1 + 5;
            int h = J2 - J1 + 5;

            int x1 = I1 - 3;
            int y1 = J1 - 3;

            int ist;
            int jst;

            int[,] map = m_grid.CellMap;

            for (int j = 0; j < h; j++)
            {
                jst = j + y1 + delY;

                for (int i = 0; i < w; i++)
                {
                    ist = i + x1 + delX;

                    // Any target outside the grid's IC by JC extent counts as overlap, so a block
                    // cannot be moved off the grid.
                    if (ist < 0 || ist >= m_grid.IC || jst < 0 || jst >= m_grid.JC)
                    {
                        return true;
                    }
                    else if (map[ist, jst] != 0 && // not empty and not in moving block
                                        (ist < x1 || ist >= x1 + w || jst < y1 || jst >= y1 + h))
                    {
                        // A nonzero target inside the block's own current window is ignored
                        // because the move vacates that window. Only occupied cells outside it
                        // stop the move.
                        return true; // overlap
                    }
                }
            }

            return false;
        }

        public int OffsetX
        {
            get { return m_dX; }
        }

        public int OffsetY
        {
            get { return m_dY; }
        }

        public void Offset(int delX, int delY)
        {
            m_dX = delX;
            m_dY = delY;
        }

        public void TransposeIJ()
        {
        }

        public void FlipI()
        {
        }

        public void FlipJ()
        {
        }

        public void RotateCW()
        {
        }

        public void RotateCCW()
        {
        }

        /// <summary>
        /// Two blocks are equal when their span products match, even when they sit in different
        /// places.
        /// </summary>
        public bool Equals(GridBlock? x, GridBlock? y)
        {
            return Compare(x, y) == 0;
        }

        public int Compare(GridBlock x, GridBlock y)
        {
            return x.CompareTo(y);
        }

        public int CompareTo(GridBlock other)
        {
            // The product of the column and row spans is used, not the cell count, and the order
            // is reversed so that larger blocks sort first. For example, I1=1, I2=4, J1=1, J2=3
            // gives 3*2=6, and a single-row block gives 0.
            int val1 = Math.Abs((I2 - I1) * (J2 - J1));
            int val2 = Math.Abs((other.I2 - other.I1) * (other.J2 - other.J1));

            if (val1 < val2)
                return 1;
            else if (val1 > val2)
                return -1;
            else
                return 0;
        }

        public int GetHashCode(GridBlock pt)
        {
            // The hash uses the same span product as Compare, so blocks that Equals treats as
            // equal get equal hashes.
            return Math.Abs((pt.I2 - pt.I1) * (pt.J2 - pt.J1));
        }
    }
}
