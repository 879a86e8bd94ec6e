/*
 * Selection, navigation and construction of the grid's cells, all working over the shared
 * `m_Cells` list and the `m_CellMap` array. In `m_CellMap`, a value from 1 to `m_CelCnt` is a
 * 1-based index into `m_Cells`; zero or negative values mark places with no active cell. A cell's
 * `Col` and `Row` are its map indices plus one. The hit tests and `Select*` methods scan every
 * cell and either return the first match or pass each match to `Selection.Add`. `MoveCell` walks
 * the map in raster order. `SetGridNodes` builds cells, the map and the coordinate extents from
 * node arrays. `AddNewCell` copies the map, lets `AddCellActive` take corners and attributes from
 * the neighbours, appends the cell and rebuilds `CellIndices` before calling
 * `Model.UpdateCellIndices`.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace EVRALIX.EFDC
{
    public partial class Grid
    {
        /// <summary>
        /// Returns the first cell corner that lies inside a square box reaching `tolerance` from
        /// the point on each axis; it does not use a circular distance. Cells are checked in list
        /// order and corners 0 to 3 in order, so a corner shared by several cells is found through
        /// the first of them. The result is a new `Point3D` with z = 0, not the cell. Example:
        /// point (10, 10) with tolerance 0.5 accepts corners with x and y both in 9.5..10.5.
        /// Returns null when nothing is in range.
        /// </summary>
        public virtual object GetNodeAtPoint(Point3D point, float tolerance)
        {
            double minX = point.X - tolerance, maxX = point.X + tolerance;
            double minY = point.Y - tolerance, maxY = point.Y + tolerance;

            foreach (Cell c in m_Cells)
            {
                for (int i =0; i< 4; i++)
                {
                    if (c.Nodes[i].Item1 >= minX && c.Nodes[i].Item1 <= maxX && c.Nodes[i].Item2 >= minY && c.Nodes[i].Item2 <= maxY) {

                        return new Point3D(c.Nodes[i].Item1, c.Nodes[i].Item2,0);
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// `tolerance` is not read here. The first cell in list order whose `IsPointInside` returns
        /// true is returned, or null if none does.
        /// </summary>
        public virtual object GetGridCellAtPoint(Point3D point, float tolerance)
        {
            foreach (Cell c in m_Cells)
            {
                if (c.IsPointInside(point.X, point.Y))
                {
                    return c;
                }
            }

            return null;
        }
        /// <summary>
        /// Only clears each cell's `IsSelected` flag. No `Selection` object is touched.
        /// </summary>
        public virtual void ClearSelection()
        {
            foreach (Cell c in m_Cells) c.IsSelected = false;
        }

        /// <summary>
        /// Unlike `GetGridCellAtPoint`, this does not stop at the first hit: every cell whose
        /// `IsPointInside` returns true is passed to `selection.Add`.
        /// </summary>
        public virtual void SelectByPoint(Selection selection,Point3D pt)
        {
            foreach (Cell c in m_Cells)
            {
                if (c.IsPointInside(pt.X, pt.Y))
                {
                    selection.Add(c);
                }
            }
        }
        public virtual void SelectByLine(Selection selection,Point3D pt1, Point3D pt2)
        {
             // The segment is passed as two-point coordinate arrays. The cell outline goes in
             // five-point arrays that are reused and overwritten for each cell.
             double[] xL = new double[] { pt1.X, pt2.X },  yL = new double[] { pt1.Y, pt2.Y}; 
            double[] xC = new double[5], yC = new double[5];


            foreach (Cell c in m_Cells)
            {
                // The loop runs to 5 with `i % 4`, so index 4 repeats node 0 and closes the
                // outline into a ring. For example, `i = 4` reads `Nodes[0]`.
                for (int i = 0; i < 5; i++)
                {
                     xC[i] = c.Nodes[i % 4].Item1;
                     yC[i] = c.Nodes[i % 4].Item2;
                }



                if (Geometry.LinesIntersect(xL, yL, xC, yC))
                {
                    selection.Add(c);
                }
            }
        }
        public virtual void SelectByRectangle(Selection selection, Point3D pt1, Point3D pt2)
        {
            // The corners are sorted on each axis, so dragging the rectangle in any direction
            // gives the same box.
            double minX = pt1.X < pt2.X ? pt1.X : pt2.X, maxX = pt1.X > pt2.X ? pt1.X : pt2.X;
            double minY = pt1.Y < pt2.Y ? pt1.Y : pt2.Y, maxY = pt1.Y > pt2.Y ? pt1.Y : pt2.Y;


            foreach (Cell c in m_Cells)
            {
                // Only the cell centre (`Xc`, `Yc`, the mean of the four corners) is tested, with
                // inclusive bounds. A cell whose area overlaps the box is skipped if its centre
                // lies outside.
                if (c.Xc>= minX && c.Xc <= maxX && c.Yc >= minY && c.Yc <= maxY)
                {
                    selection.Add(c);
                }
            }
        }
        public virtual void SelectByCirle(Selection selection, Point3D pt1, Point3D pt2)
        {
            // `pt1` is the centre and `pt2` lies on the rim. `r` holds the squared radius, so
            // squared distances are compared and no square root is needed. Example: `pt1` (0, 0)
            // and `pt2` (3, 4) give r = 25, and a cell centred at (3, 4) passes because 25 <= 25.
            double dx = pt2.X - pt1.X, dy = pt2.Y - pt1.Y, r = dx * dx + dy * dy;


            foreach (Cell c in m_Cells)
            {
                // `dx` and `dy` are reused here as offsets from the centre. The squared radius is
                // already fixed in `r`.
                dx = c.Xc - pt1.X;
                dy = c.Yc - pt1.Y;

                if (dx*dx+dy*dy <= r)
                {
                    selection.Add(c);
                }
            }
        }
        public virtual void SelectByPolygon(Selection selection, Point3D[] polygon)
        {

            foreach (Cell c in m_Cells)
            {
                // Membership depends only on whether the cell's `Centroid` is inside the polygon,
                // as decided by `Geometry.InsidePolygon`.
                if (Geometry.InsidePolygon(c.Centroid, polygon))
                {
                    selection.Add(c);
                }
            }
        }
        public virtual void SelectByPolyline(Selection selection, Point3D[] polyline)
        {
            // Each consecutive pair of points is treated as one segment, so n points make n - 1
            // `SelectByLine` calls. With fewer than two points the loop does not run. A cell
            // crossed by several segments is passed to `selection.Add` once per crossing segment.
            for (int i=0; i< polyline.Length-1; i++)
            {
                SelectByLine(selection, polyline[i], polyline[i+1]);
            }
        }

        public Cell MoveCell(Cell cell,int dirI,int dirJ)
        {
            if (cell == null || (dirI == 0 && dirJ == 0)) return cell;

            // `Col` and `Row` are 1-based, while the map is indexed from 0.
            int i = cell.Col-1, j = cell.Row-1;
            int n;



            if (dirI > 0 && dirJ == 0)
            {
                do
                {
                    // Example with `m_ColCnt` = 5: from i = 4 the step gives 5, which wraps to i =
                    // 0 on row j + 1. If that row is past the last one, the starting cell is
                    // returned.
                    i++;
                    if (i >= m_ColCnt)
                    {
                        i = 0;
                        j++;
                        if (j >= m_RowCnt) return cell;
                    }
                    // Map values outside 1..`m_CelCnt` keep the loop going. These are empty places
                    // (0) and the negated codes of inactive places.
                    n = m_CellMap[i,j];
                } while (n <= 0 || n > m_CelCnt );

                // Map values are 1-based, so the list index is n - 1.
                return m_Cells[n-1];
            }
            else if (dirI < 0 && dirJ == 0)
            {
                do
                {
                    // Mirror of the branch above: stepping left from column 0 wraps to the last
                    // column of the previous row.
                    i--;
                    if (i <0)
                    {
                        i = m_ColCnt-1;
                        j--;
                        if (j < 0) return cell;
                    }
                    n = m_CellMap[i, j];
                } while (n <= 0 || n > m_CelCnt );

                return m_Cells[n - 1];
            }
            else if (dirI == 0 && dirJ > 0)
            {
                do
                {
                    // Moving along J scans up the current column and, at the top, continues from
                    // row 0 of the next column.
                    j++;
                    if (j >= m_RowCnt)
                    {
                        j = 0;
                        i++;
                        if (i >= m_ColCnt) return cell;
                    }
                    n = m_CellMap[i, j];
                } while (n <= 0 || n > m_CelCnt);

                return m_Cells[n - 1];
            }
            else if (dirI == 0 && dirJ <0)
            {
                do
                {
                    // Downward scan. Below row 0 it wraps to the top row of the previous column.
                    j--;
                    if (j < 0)
                    {
                        j = m_RowCnt-1;
                        i--;
                        if (i <0) return cell;
                    }
                    n = m_CellMap[i, j];
                } while (n <= 0 || n > m_CelCnt);

                return m_Cells[n - 1];
            }

            return cell;
        }

        /// <summary>
        /// Builds cells from node coordinates. Node (i, j) is at (`x[i,j]`, `y[i,j]`). Cell (i, j)
        /// uses nodes (i, j), (i, j+1), (i+1, j+1) and (i+1, j) as corners 0 to 3. A cell is active
        /// when its code is from 1 to 8. `code`, and `z` when given, must cover at least (sizeX -
        /// 1) by (sizeY - 1) entries. `z` supplies `BELV`. Afterwards the map is sized to the
        /// active region plus padding, and `Xmin`/`Xmax`/`Ymin`/`Ymax` hold the extents.
        /// </summary>
        public void SetGridNodes(double[,] x, double[,] y, double[,] z, byte[,] code)
        {
            // With a null or empty node array the method returns before any grid state is changed.
            if (x == null || y == null) return;

            int sizeX = x.GetLength(0), sizeY = x.GetLength(1);

            if (sizeX == 0 || sizeY == 0) return;

            int startCol = int.MaxValue, startRow = int.MaxValue;
            int maxCol = 0, maxRow = 0;
            int i, j; 

            // First pass: finds the range of columns and rows that hold active codes. Only this
            // range gets map space.
            for (j=0; j< sizeY-1; j++)
            {
                for (i = 0; i < sizeX - 1; i++)
                {
                    if (code[i, j] > 0 && code[i, j] < 9)
                    {
                        if (startCol > i) startCol = i;
                        if (startRow > j) startRow = j;
                        if (maxCol < i) maxCol = i;
                        if (maxRow < j) maxRow = j;
                    }
                }
            }

            // The +5 is the span of active columns (`maxCol - startCol + 1`) plus two blank
            // columns on each side. Example: active columns 10..19 give 19 - 10 + 5 = 14, and the
            // active cells fill map columns 2..11.
            m_ColCnt = maxCol - startCol + 5; //at least 1 blank on each end
            m_RowCnt = maxRow - startRow + 5;

            int ioff = 3 - startCol;
            int joff = 3 - startRow;

            m_CellMap = new int[m_ColCnt, m_RowCnt];
            Array.Clear(m_CellMap,0,m_ColCnt*m_RowCnt);

            // The extents start at the opposite extremes, so the first node compared sets all
            // four.
            Xmin = double.MaxValue;
            Xmax = double.MinValue;
            Ymin = double.MaxValue;
            Ymax = double.MinValue; 

            Cell cell, cellN, cellE;
            double seg;
            int cellIndex = 0;

            // Only the inner region, without the two padding rows or columns on each side, is
            // filled. The source index is recovered as `col - 2 + startCol`. Example: with
            // `startCol` = 10, map column 2 reads `code[10, j]`.
            for (int row = 2; row < m_RowCnt - 2; row++)
            {
                j = row - 2 + startRow;
                for (int col = 2; col < m_ColCnt - 2; col++)
                {
                    i = col - 2 + startCol;
                    if (code[i, j] > 0 && code[i, j] < 9)
                    {
                        // `Col` and `Row` are stored 1-based (map index + 1). The ID is the index
                        // the cell will get if it is kept.
                        cell = new Cell(this, cellIndex + 1, col+1, row+1, code[i, j]);

                        if (z != null)  cell.BELV = (float)z[i, j];

                        cell.Nodes[0] = (x[i, j], y[i, j]);
                        cell.Nodes[1] = (x[i, j + 1], y[i, j + 1]);
                        cell.Nodes[2] = (x[i + 1, j + 1], y[i + 1, j + 1]);
                        cell.Nodes[3] = (x[i + 1, j], y[i + 1, j]);

                       
                        // `Xc`/`Yc` become the mean of the four corners. The extents are widened
                        // by every cell with an active code, including cells dropped below for
                        // being too small.
                        cell.Xc = 0;
                        cell.Yc = 0;
                        for (int k = 0; k < 4; k++)
                        {
                            cell.Xc += cell.Nodes[k].Item1;
                            cell.Yc += cell.Nodes[k].Item2;

                            if (Xmin > cell.Nodes[k].Item1) Xmin = cell.Nodes[k].Item1;
                            if (Xmax < cell.Nodes[k].Item1) Xmax = cell.Nodes[k].Item1;
                            if (Ymin > cell.Nodes[k].Item2) Ymin = cell.Nodes[k].Item2;
                            if (Ymax < cell.Nodes[k].Item2) Ymax = cell.Nodes[k].Item2;
                        }

                        cell.Xc /= 4.0;
                        cell.Yc /= 4.0;

                        // `Angle` is taken in degrees and converted to radians. `CVE`/`CVN` are
                        // `CUE`/`CUN` rotated by 90 degrees. Example: 30° gives `CUE` 0.866, `CUN`
                        // 0.5, `CVE` -0.5, `CVN` 0.866.
                        cell.ComputeDXDY();

                        seg = cell.Angle * (Math.PI / 180.0);
                        cell.CUE = (float)Math.Cos(seg);
                        cell.CUN = (float)Math.Sin(seg);
                        cell.CVE = (float)-cell.CUN;
                        cell.CVN = (float)cell.CUE;

                        // A cell with `DX` or `DY` at or below 0.0001 is dropped. It gets no map
                        // entry (the map value stays 0), is not added to `m_Cells` and does not
                        // advance `cellIndex`, so the next kept cell takes its ID.
                        if (cell.DX > 0.0001 && cell.DY > 0.0001)
                        {
                            cellIndex++;
                            m_CellMap[col, row] = cellIndex;

                            // These links are provisional. The final pass below reassigns all four
                            // links of every kept cell.
                            cellN = Cell(col + 1, row);
                            cellE = Cell( col, row + 1);

                            if (cellN != null)
                            {
                                cellN.North = cell;
                                cell.South = cellN;
                            }
                            if (cellE != null)
                            {
                                cellE.East = cell;
                                cell.West = cellE;
                            }

                            m_Cells.Add(cell);

                        }

                       // `IsTriangularCells` is set for any code from 1 to 4, even when the cell
                       // was dropped by the size check.
                       if (code[i,j] > 0 && code[i,j] < 5) IsTriangularCells = true;
                    }
   
                    else
                    {
                        //keepind code for a null column/row
                        m_CellMap[col, row] = -code[i, j];
                    }
                }
            }
            // `m_CelCnt` counts only the kept cells. Elsewhere it is the upper bound for a valid
            // map value.
            m_CelCnt = cellIndex;
         
            //add in missing neighbors
            for (int n = 0; n< m_CelCnt; n++)
            {
                // Relinks each cell to its four neighbours by looking up the 1-based `Col`/`Row`
                // shifted by one in each direction.
                cell = m_Cells[n];

                i = cell.Col;
                j = cell.Row;

                cell.North = Cell( i,j+1);
                cell.South = Cell(i, j-1);
                cell.East = Cell(i+1, j);
                cell.West = Cell(i-1, j);

            }
        }

        /// <summary>
        /// Fills a new cell from its active neighbours in `newMap`, looked up relative to the
        /// 1-based `col` and `row`. For each neighbour found, it links the two cells both ways and
        /// adds the neighbour's `BELV`, `Rough`, `Veg` and `SurfaceElevation` into the cell and
        /// `WSEL`; `AddNewCell` later divides these sums by `neighbors`. It also copies the
        /// neighbour's two corners that face the new cell. Corners that no neighbour supplied are
        /// then built from the cell's existing edges. Returns false, and stops, if the user
        /// declines a numbering fix.
        /// </summary>
        bool AddCellActive(ref Cell cell, int col, int row, int[,] newMap, out int neighbors, out float WSEL)
        {
            CellIndices = new List<int>();

            neighbors = 0;
            WSEL = 0;

            double minLenX = 0, minLenY = 0, xnew, ynew, seg, width;
            double x1, x2, y1, y2;

            int nIndex;
            int[] corner = new int[4];
            Array.Clear(corner, 0, 4);

            int side, remoteSide;

            Cell cell1, cell2;     //neighbors
            int nCnt = 0, eCnt = 0;


            //set default - will fixup below
            for (int k = 0; k < 4; k++) corner[k] = -1;
       

            if (row < m_RowCnt)
            {
                // The map is 0-based, so `[col - 1, row]` is the neighbour one row above (`Row` +
                // 1). The later lookups shift `row - 2`, `col` and `col - 2` in the same way.
                nIndex = newMap[col - 1, row]; //IJCT(col, row);
                if (nIndex > 0 && nIndex <= m_CelCnt)
                {
                    cell1 = m_Cells[nIndex - 1];

                    corner[1] = -1;
                    corner[2] = -1;

                    cell.North = cell1;
                    cell1.South = cell;

                    // The north neighbour's `DX` is assigned here, the south neighbour's is added,
                    // and the sum is divided by `nCnt` afterwards. Example: `DX` values 10 and 14
                    // give 24 / 2 = 12. `minLenY` keeps a `DY` to use if no east or west neighbour
                    // exists.
                    cell.DX = cell1.DX;

                    minLenY = cell1.DY;
                    neighbors++;

                    cell.BELV += cell1.BELV;
                    cell.Rough += cell1.Rough;
                    cell.Veg += cell1.Veg;
                    WSEL += cell1.SurfaceElevation;

                    // The neighbour's angle (in degrees) gives a direction. A probe point is set
                    // one width from the neighbour's centre. Example: at angle 0 the north probe
                    // lies `width` away in +y. Taking the larger of `DX` and `DY` as the width
                    // pushes the probe past the neighbour's edge.
                    seg = cell1.ComputeAngle();
                    seg = seg * Math.PI / 180.0;

                    x1 = Math.Cos(seg);
                    x2 = Math.Sin(seg);

                    width = cell1.DX;
                    width = Math.Max(cell1.DY, width);
                   

                    xnew = cell1.Xc - x2 * width;
                    ynew = cell1.Yc + x1 * width;
                    

                    cell1.Cell_ClosestSide(xnew, ynew, out side, out remoteSide);
                    // The test accepts only the corner pair 0 and 3: the sum must be 3, and the 1
                    // + 2 pair is rejected. Answering Yes forces that pair; answering No aborts.
                    // The south test accepts only 1 and 2, east only 0 and 1, and west only 2 and
                    // 3.
                    if (side + remoteSide != 3 ||(side + remoteSide == 3 && ( side == 1 || remoteSide == 1)))
                    {
                        DialogResult r = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?", "North Cell", MessageBoxButtons.YesNo);

                        if (r == DialogResult.Yes)
                        {
                            side = 0;
                            remoteSide = 3;
                        }
                        else return false;
                    }

                    corner[1]++;
                    corner[2]++;

                    // A negative neighbour `Area` swaps which of the two shared corners goes to
                    // which slot. Example: a north neighbour with side 0, remote side 3 and
                    // positive area gives `Nodes[1]` = its node 0 and `Nodes[2]` = its node 3.
                    if (cell1.Area < 0)
                    {
                        cell.Nodes[2] = cell1.Nodes[side];
                        cell.Nodes[1] = cell1.Nodes[remoteSide];
                    }
                    else
                    {
                        cell.Nodes[2] = cell1.Nodes[remoteSide];
                        cell.Nodes[1] = cell1.Nodes[side];
                    }

                    nCnt++;
                }
            }
            if (row > 1)
            {
                nIndex = newMap[col - 1, row - 2]; //IJCT(col , row - 1);
                if (nIndex > 0 && nIndex <= m_CelCnt)
                {
                    cell2 = m_Cells[nIndex - 1];

                    corner[0] = -1;
                    corner[3] = -1;

                    cell.South = cell2;
                    cell2.North = cell;

                    cell.DX += cell2.DX;

                    minLenY = cell2.DY;
                    neighbors++;

                    cell.BELV += cell2.BELV;
                    cell.Rough += cell2.Rough;
                    cell.Veg += cell2.Veg;
                    WSEL += cell2.SurfaceElevation;

                    seg = cell2.ComputeAngle();
                    seg = seg * Math.PI / 180.0;

                    x1 = Math.Cos(seg);
                    x2 = Math.Sin(seg);

                    width = cell2.DX;
                    width = Math.Max(cell2.DY, width);

                    xnew = cell2.Xc + x2 * width;
                    ynew = cell2.Yc - x1 * width;

                    cell2.Cell_ClosestSide(xnew, ynew, out side, out remoteSide);

                    if (side + remoteSide != 3 || (side + remoteSide == 3 && (side == 0 || remoteSide == 0)))
                    {

                        DialogResult r = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?", "South Cell", MessageBoxButtons.YesNo);
                        if (r == DialogResult.Yes)
                        {
                            side = 1;
                            remoteSide = 2;
                        }
                        else return false;

                    }

                    corner[0]++;
                    corner[3]++;

                    if (cell2.Area < 0)
                    {
                        cell.Nodes[3] = cell2.Nodes[side];
                        cell.Nodes[0] = cell2.Nodes[remoteSide];
                    }
                    else
                    {
                        cell.Nodes[3] = cell2.Nodes[remoteSide];
                        cell.Nodes[0] = cell2.Nodes[side];
                    }

                    nCnt++;
                }
            }
            if (col < m_ColCnt)
            {
                nIndex = newMap[col, row - 1];// IJCT(col + 1, row);
                if (nIndex > 0 && nIndex <= m_CelCnt)
                {
                    cell1 = m_Cells[nIndex - 1];

                    corner[2] = -1;
                    corner[3] = -1;

                    cell.East = cell1;
                    cell1.West = cell;

                    neighbors++;

                    cell.BELV += cell1.BELV;
                    cell.Rough += cell1.Rough;
                    cell.Veg += cell1.Veg;
                    WSEL += cell1.SurfaceElevation;

                    // East and west set `DY` in the same assign-then-add way that north and south
                    // use for `DX`, with `eCnt` as the divisor. `minLenX` keeps a `DX` to use when
                    // no north or south neighbour exists.
                    cell.DY = cell1.DY;
                    minLenX = cell1.DX;

                    seg = cell1.ComputeAngle();
                    seg = seg * Math.PI / 180.0;

                    x1 = Math.Cos(seg);
                    x2 = Math.Sin(seg);

                    width = cell1.DX;
                    width = Math.Max(cell1.DY, width);

                    xnew = cell1.Xc - x1 * width;
                    ynew = cell1.Yc - x2 * width;

                    cell1.Cell_ClosestSide(xnew, ynew, out side, out remoteSide);

                    if (side + remoteSide != 1)
                    {
                        DialogResult r = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?", "East Cell", MessageBoxButtons.YesNo);
                        if (r == DialogResult.Yes)
                        {
                            side = 0;
                            remoteSide = 1;
                        }
                        else return false;
                    }

                    corner[2]++;
                    corner[3]++;
                    
   
                    if (cell1.Area < 0)
                    {
                        cell.Nodes[2] = cell1.Nodes[side];
                        cell.Nodes[3] = cell1.Nodes[remoteSide];
                    }
                    else 
                    {
                        cell.Nodes[2] = cell1.Nodes[remoteSide];
                        cell.Nodes[3] = cell1.Nodes[side];
                    }

                    eCnt++;
                }
            }
            if (col > 1)
            {
                nIndex = newMap[col - 2, row - 1]; //IJCT(col - 1, row);
                if (nIndex > 0 && nIndex <= m_CelCnt)
                {
                    cell2 = m_Cells[nIndex - 1];

                    corner[0] = -1;
                    corner[1] = -1;

                    cell.West = cell2;
                    cell.DY += cell2.DY;
                    minLenX = cell2.DX;
                    cell2.East = cell;
                    neighbors++;

                    cell.BELV += cell2.BELV;
                    cell.Rough += cell2.Rough;
                    cell.Veg += cell2.Veg;
                    WSEL += cell2.SurfaceElevation;

                    seg = cell2.ComputeAngle();
                    seg = seg * Math.PI / 180.0;

                    x1 = Math.Cos(seg);
                    x2 = Math.Sin(seg);

                    width = cell2.DX;
                    width = Math.Max(cell2.DY, width);

                    xnew = cell2.Xc + x1 * width;
                    ynew = cell2.Yc + x2 * width;

                    cell2.Cell_ClosestSide(xnew, ynew, out side, out remoteSide);

                    if (side + remoteSide != 5)
                    {
                        DialogResult r = DialogService.Show("Cell rotation and/or corner numbering are not consistent.  Fix Grid?", "West Cell", MessageBoxButtons.YesNo);
                        if (r == DialogResult.Yes)
                        {
                            side = 2;
                            remoteSide = 3;
                        }
                        else return false;
                    }


                    corner[0]++;
                    corner[1]++;

                    if (cell2.Area < 0)
                    {
                        cell.Nodes[0] = cell2.Nodes[side];
                        cell.Nodes[1] = cell2.Nodes[remoteSide];
                    }
                    else
                    {
                        cell.Nodes[0] = cell2.Nodes[remoteSide];
                        cell.Nodes[1] = cell2.Nodes[side];

                    }

                    eCnt++;
                }
            }

            // With no north or south neighbour, `DX` falls back to an east or west neighbour's
            // `DX`, and `DY` falls back to a north or south neighbour's `DY`. With no neighbours
            // at all, both become 0.
            if (nCnt > 0) 
                cell.DX /= nCnt;
            else
                cell.DX = (float)minLenX;

            if (eCnt > 0)
                cell.DY /= eCnt;
            else
                cell.DY = (float)minLenY;



            //check if we need to extend any corners
            int nMatch = 0;

            // `nMatch` counts the corners copied from neighbours. When it is 3, the `DX`/`DY`
            // comparison below decides which of the two known adjacent edges the single missing
            // corner is built from.
            for (int i = 0; i < 4; i++)
            {
                if (corner[i] >= 0) nMatch++;
            }

            // Each missing corner is placed by turning the edge from `Nodes[side]` to
            // `Nodes[remoteSide]` by 90 degrees and stepping the signed length `x1` from
            // `Nodes[remoteSide]`. Example: node 2 at (10, 10), node 3 at (10, 0) and `DX` = 10
            // give atan2(-10, 0) + π/2 = 0, so node 0 = (10 - 10, 0) = (0, 0).
            if (corner[0] < 0)
            {
                if (corner[1] < 0)
                {
                    side = 2;
                    remoteSide = 3;
                    x1 = -cell.DX;
                    x2 = Math.PI / 2.0;
                }
                else
                {
                    side = 2;
                    remoteSide = 1;
                    x1 = cell.DY;
                    x2 = Math.PI / 2.0;

                    if (nMatch == 3 && cell.DY > cell.DX )
                    {
                        side = 2;
                        remoteSide = 3;
                        x1 = -cell.DX;
                        x2 = Math.PI / 2.0;
                    }
                }

                y1 = cell.Nodes[remoteSide].Item1 - cell.Nodes[side].Item1;
                y2 = cell.Nodes[remoteSide].Item2 - cell.Nodes[side].Item2;
                seg = Math.Atan2(y2, y1) + x2;

                cell.Nodes[0] = (cell.Nodes[remoteSide].Item1 + Math.Cos(seg) * x1, cell.Nodes[remoteSide].Item2 + Math.Sin(seg) * x1);
            }

            // Corners are filled in order 0 to 3, so a corner built earlier can serve as an edge
            // end here. `corner` is not updated after a fill, so the checks of neighbouring
            // corners still see them as missing.
            if (corner[1]<0)
            {
                if (corner[0] < 0)
                {
                    side = 3;
                    remoteSide = 2;
                    x1 = cell.DX;
                    x2 = Math.PI / 2.0;
                }
                else
                {
                    side = 3;
                    remoteSide = 0;
                    x1 = -cell.DY;
                    x2 = Math.PI / 2.0;

                    if (nMatch == 3 && cell.DY > cell.DX)
                    {
                        side = 3;
                        remoteSide = 2;
                        x1 = cell.DX;
                        x2 = Math.PI / 2.0;
                    }
                }

                y1 = cell.Nodes[remoteSide].Item1 - cell.Nodes[side].Item1;
                y2 = cell.Nodes[remoteSide].Item2 - cell.Nodes[side].Item2;
                seg = Math.Atan2(y2, y1) + x2;

                cell.Nodes[1] = (cell.Nodes[remoteSide].Item1 + Math.Cos(seg) * x1, cell.Nodes[remoteSide].Item2 + Math.Sin(seg) * x1);
            }
            if (corner[2]<0)
            {
                if (corner[1] <0)
                {
                    side = 0;
                    remoteSide = 3;
                    x1 = cell.DY;
                    x2 = Math.PI / 2.0;
                }
                else
                {
                    side = 0;
                    remoteSide = 1;
                    x1 = -cell.DX;
                    x2 = Math.PI / 2.0;
                    if (nMatch == 3 && cell.DX > cell.DY)
                    {
                        side = 0;
                        remoteSide = 3;
                        x1 = cell.DY;
                        x2 = Math.PI / 2.0;
                    }
                }

                y1 = cell.Nodes[remoteSide].Item1 - cell.Nodes[side].Item1;
                y2 = cell.Nodes[remoteSide].Item2 - cell.Nodes[side].Item2;
                seg = Math.Atan2(y2, y1) + x2;

                cell.Nodes[2] = (cell.Nodes[remoteSide].Item1 + Math.Cos(seg) * x1, cell.Nodes[remoteSide].Item2 + Math.Sin(seg) * x1);
            }

            if (corner[3] < 0)
            {
                if (corner[0] < 0)
                {
                    side = 1;
                    remoteSide = 2;
                    x1 = -cell.DY;
                    x2 = Math.PI / 2.0;
                }
                else
                {
                    side = 1;
                    remoteSide = 0;
                    x1 = cell.DX;
                    x2 = Math.PI / 2.0;

                    if (nMatch == 3 && cell.DX > cell.DY)
                    {
                        side = 1;
                        remoteSide = 2;
                        x1 = -cell.DY;
                        x2 = Math.PI / 2.0;
                    }
                }

                y1 = cell.Nodes[remoteSide].Item1 - cell.Nodes[side].Item1;
                y2 = cell.Nodes[remoteSide].Item2 - cell.Nodes[side].Item2;
                seg = Math.Atan2(y2, y1) + x2;

                cell.Nodes[3] = (cell.Nodes[remoteSide].Item1 + Math.Cos(seg) * x1, cell.Nodes[remoteSide].Item2 + Math.Sin(seg) * x1);
            }

            return true;
        }
        /// <summary>
        /// Adds a cell at the 1-based (`col`, `row`). When the place is below 3 or past the current
        /// count, `newMap` becomes a copy of `m_CellMap` with one extra column or row. Then
        /// `AddCellActive` takes corners and attributes from the neighbours, and the cell's size,
        /// orientation and averages are worked out before it is appended. Returns the new cell, or
        /// null if the user declines a numbering fix.
        /// </summary>
        public Cell AddNewCell(int col, int row)
        {
            int startCol = m_ColCnt;
            int startRow = m_RowCnt;
            int[,] newMap = m_CellMap;

            CellIndices = new List<int>();


            /*
             *     (col - 1, row)
             *     0   1      (col, row) 
             *     3   2
             *     (col, row - 1)
             */

            int index, nIndex;
            Cell cell, cell1;

            int i, j;
            double dx, dy, len, offX, offY;

            //we can add one to each side before tuning integers to doubles for the coordinates
            if (col < 3)
            {
                newMap = new int[m_ColCnt + 1, m_RowCnt];

                for (j = 0; j < m_RowCnt; j++)
                {
                    for (i = 0;  i < m_ColCnt; i++)
                    {
                        // Growing on the low side shifts every entry right by one and sets each
                        // moved cell's `Col` to its new map index plus one. Example: the cell at
                        // map index 0 (`Col` 1) moves to index 1 and gets `Col` 2.
                        newMap[ i+1, j] = m_CellMap[ i, j];

                        nIndex = m_CellMap[i, j];
                        if (nIndex > 0 && nIndex <= m_CelCnt)
                        {
                            cell = m_Cells[nIndex - 1];
                            cell.Col = i + 2;
                        }
                    }
                }
            }
            else if (col > m_ColCnt)
            {
                // Growing on the high side copies the entries unchanged and leaves the new last
                // column at 0 (empty).
                newMap = new int[m_ColCnt + 1, m_RowCnt];

                for (j = 0; j < m_RowCnt; j++)
                {
                    for (i = 0; i < m_ColCnt; i++)
                    {
                        newMap[i, j] = m_CellMap[i, j];
                    }
                }
            }

            // This branch rebuilds newMap from the column-adjusted map, so a column resize made
            // just above is kept when col and row both need growing.
            int[,] colMap = newMap;
            if (row < 3)
            {
                newMap = new int[colMap.GetLength(0), m_RowCnt + 1];

                for (j = 0; j < m_RowCnt; j++)
                {
                    for (i = 0; i < colMap.GetLength(0); i++)
                    {
                        // Same shift as for columns, applied to rows. `Row` becomes the new map
                        // index plus one.
                        newMap[i, j + 1] = colMap[i, j];

                        nIndex = colMap[i, j];
                        if (nIndex > 0 && nIndex <= m_CelCnt)
                        {
                            cell = m_Cells[nIndex - 1];
                            cell.Row = j + 2;
                        }
                    }
                }
            }
            else if (row > m_RowCnt)
            {
                newMap = new int[colMap.GetLength(0), m_RowCnt + 1];

                for (j = 0; j < m_RowCnt; j++)
                {
                    for (i = 0; i < colMap.GetLength(0); i++)
                    {
                        newMap[i, j] = colMap[i, j];
                    }
                }
            }
            
           

            // The new cell takes the next 1-based index and is entered in `newMap` before the
            // neighbour lookups, at map index (`col` - 1, `row` - 1).
            index = m_CelCnt + 1;
            newMap[col - 1, row - 1] = index;

            
            
            cell = new Cell(this, index, col, row, 5);
            int[] corner = new int[4];
            Array.Clear(corner, 0, 4);

            int neighbors = 0;

            // The attribute sums start at 0 so that `AddCellActive` can add each neighbour's
            // values to them.
            cell.BELV = 0;
            cell.Rough = 0;
            cell.Veg = 0;
            float WSEL = 0;
            int version = 1;
            bool bAdd = false;
         
            
            


            // With `version` set to 1 just above, corners come from `AddCellActive`. A false
            // result returns null before anything is added to `m_Cells`.
            if (version == 1)
            {
                bAdd = AddCellActive(ref cell, col, row, newMap, out neighbors, out WSEL);
                if (!bAdd) return null;
            }
            else if (version == 2)
            {
                if (row < m_RowCnt)
                {
                    nIndex = newMap[col - 1, row]; //IJCT(col, row);
                    if (nIndex > 0 && nIndex <= m_CelCnt)
                    {
                        cell1 = m_Cells[nIndex - 1];
                        corner[1] = -1;
                        cell.Nodes[1] = cell1.Nodes[0];
                        corner[2] = -1;
                        cell.Nodes[2] = cell1.Nodes[3];

                        cell.North = cell1;
                        cell1.South = cell;

                        neighbors++;

                        cell.BELV += cell1.BELV;
                        cell.Rough += cell1.Rough;
                        cell.Veg += cell1.Veg;
                        WSEL += cell1.SurfaceElevation;

                        dx = cell.Nodes[2].Item1 - cell.Nodes[1].Item1;
                        dy = cell.Nodes[2].Item2 - cell.Nodes[1].Item2;
                        len = (float)Math.Sqrt(dx * dx + dy * dy);
                        offX = cell1.DY * dy / len;
                        offY = cell1.DY * dx / len;

                        corner[0]++;
                        cell.Nodes[0] = (cell.Nodes[0].Item1 + cell.Nodes[1].Item1 + offX, cell.Nodes[0].Item2 + cell.Nodes[1].Item2 - offY);
                        corner[3]++;
                        cell.Nodes[3] = (cell.Nodes[3].Item1 + cell.Nodes[2].Item1 + offX, cell.Nodes[3].Item2 + cell.Nodes[2].Item2 - offY);
                    }
                }
                if (row > 1)
                {
                    nIndex = newMap[col - 1, row - 2]; //IJCT(col , row - 1);
                    if (nIndex > 0 && nIndex <= m_CelCnt)
                    {
                        cell1 = m_Cells[nIndex - 1];
                        corner[0] = -1;
                        cell.Nodes[0] = cell1.Nodes[1];
                        corner[3] = -1;
                        cell.Nodes[3] = cell1.Nodes[2];

                        cell.South = cell1;
                        cell1.North = cell;

                        neighbors++;

                        cell.BELV += cell1.BELV;
                        cell.Rough += cell1.Rough;
                        cell.Veg += cell1.Veg;
                        WSEL += cell1.SurfaceElevation;

                        dx = cell.Nodes[3].Item1 - cell.Nodes[0].Item1;
                        dy = cell.Nodes[3].Item2 - cell.Nodes[0].Item2;
                        len = (float)Math.Sqrt(dx * dx + dy * dy);
                        offX = cell1.DY * dy / len;
                        offY = cell1.DY * dx / len;

                        if (corner[1] >= 0)
                        {
                            corner[1]++;
                            cell.Nodes[1] = (cell.Nodes[1].Item1 + cell.Nodes[0].Item1 - offX, cell.Nodes[1].Item2 + cell.Nodes[0].Item2 + offY);
                        }
                        if (corner[2] >= 0)
                        {
                            corner[2]++;
                            cell.Nodes[2] = (cell.Nodes[2].Item1 + cell.Nodes[3].Item1 - offX, cell.Nodes[2].Item2 + cell.Nodes[3].Item2 + offY);
                        }
                    }
                }
                if (col < m_ColCnt)
                {
                    nIndex = newMap[col, row - 1];// IJCT(col + 1, row);
                    if (nIndex > 0 && nIndex <= m_CelCnt)
                    {
                        cell1 = m_Cells[nIndex - 1];
                        corner[2] = -1;
                        cell.Nodes[2] = cell1.Nodes[1];
                        corner[3] = -1;
                        cell.Nodes[3] = cell1.Nodes[0];

                        cell.East = cell1;
                        cell1.West = cell;

                        neighbors++;
                        cell.BELV += cell1.BELV;
                        cell.Rough += cell1.Rough;
                        cell.Veg += cell1.Veg;
                        WSEL += cell1.SurfaceElevation;

                        dx = cell.Nodes[2].Item1 - cell.Nodes[3].Item1;
                        dy = cell.Nodes[2].Item2 - cell.Nodes[3].Item2;
                        len = (float)Math.Sqrt(dx * dx + dy * dy);
                        offX = cell1.DX * dy / len;
                        offY = cell1.DX * dx / len;

                        if (corner[0] >= 0)
                        {
                            corner[0]++;
                            cell.Nodes[0] = (cell.Nodes[0].Item1 + cell.Nodes[3].Item1 - offX, cell.Nodes[0].Item2 + cell.Nodes[3].Item2 - offY);
                        }
                        if (corner[1] >= 0)
                        {
                            corner[1]++;
                            cell.Nodes[1] = (cell.Nodes[1].Item1 + cell.Nodes[2].Item1 - offX, cell.Nodes[1].Item2 + cell.Nodes[2].Item2 - offY);
                        }
                    }
                }
                if (col > 1)
                {
                    nIndex = newMap[col - 2, row - 1]; //IJCT(col - 1, row);
                    if (nIndex > 0 && nIndex <= m_CelCnt)
                    {
                        cell1 = m_Cells[nIndex - 1];
                        corner[0] = -1;
                        cell.Nodes[0] = cell1.Nodes[3];
                        corner[1] = -1;
                        cell.Nodes[1] = cell1.Nodes[2];

                        cell.West = cell1;
                        cell1.East = cell;

                        neighbors++;
                        cell.BELV += cell1.BELV;
                        cell.Rough += cell1.Rough;
                        cell.Veg += cell1.Veg;
                        WSEL += cell1.SurfaceElevation;

                        dx = cell.Nodes[1].Item1 - cell.Nodes[0].Item1;
                        dy = cell.Nodes[1].Item2 - cell.Nodes[0].Item2;
                        len = (float)Math.Sqrt(dx * dx + dy * dy);
                        offX = cell1.DX * dy / len;
                        offY = cell1.DX * dx / len;

                        if (corner[2] >= 0)
                        {
                            corner[2]++;
                            cell.Nodes[2] = (cell.Nodes[2].Item1 + cell.Nodes[1].Item1 + offX, cell.Nodes[2].Item2 + cell.Nodes[1].Item2 + offY);
                        }
                        if (corner[3] >= 0)
                        {
                            corner[3]++;
                            cell.Nodes[3] = (cell.Nodes[3].Item1 + cell.Nodes[0].Item1 + offX, cell.Nodes[3].Item2 + cell.Nodes[0].Item2 + offY);
                        }
                    }
                }
                cell.Xc = 0;
                cell.Yc = 0;
                for (int k = 0; k < 4; k++)
                {
                    if (corner[k] > 0)
                    {
                        cell.Nodes[k] = (cell.Nodes[k].Item1 / corner[k], cell.Nodes[k].Item2 / corner[k]);

                    }
                    cell.Xc += cell.Nodes[k].Item1;
                    cell.Yc += cell.Nodes[k].Item2;

                }

                cell.Xc /= 4.0;
                cell.Yc /= 4.0;
            }
            // The centre is recomputed as the mean of the final four corners.
            cell.Xc = 0;
            cell.Yc = 0;
            for (int k = 0; k < 4; k++)
            {
                cell.Xc += cell.Nodes[k].Item1;
                cell.Yc += cell.Nodes[k].Item2;

            }

            cell.Xc /= 4.0;
            cell.Yc /= 4.0;

            // The sums are divided only when there are two or more neighbours, because a single
            // neighbour's values are already correct. `Veg` uses `Math.Round`, which rounds halves
            // to even. Example: `Veg` 2 + 3 gives 2.5, which rounds to 2, and `BELV` 3 + 5 gives
            // 4.
            if (neighbors > 1)
            {
                cell.BELV /= neighbors;
                cell.Rough /= neighbors;
                cell.Veg = (int)Math.Round((float)cell.Veg / (float)neighbors);
                WSEL /= neighbors;
            }

            // Depth is the averaged neighbour surface elevation minus the averaged bed. Example:
            // `WSEL` 12 and `BELV` 4 give 8.
            cell.Depth = WSEL - cell.BELV;
            // The absolute value makes the area, and so `DY`, positive whatever the corner
            // winding.
            double area = Math.Abs(Geometry.PolyArea(cell.Nodes, 0)), x1, y1;
            double ang1, ang2, len1, len2, ang;


            // `DX` is the mean length of edges 0→3 and 1→2, and `DY` is the area divided by `DX`.
            // Example: a 10 by 10 square gives `DX` 10 and `DY` 100 / 10 = 10.
            x1 = cell.Nodes[3].Item1 - cell.Nodes[0].Item1;
            y1 = cell.Nodes[3].Item2 - cell.Nodes[0].Item2;
            len1 = Math.Sqrt(x1 * x1 + y1 * y1);
            ang1 = Math.Atan2(y1, x1);


            x1 = cell.Nodes[2].Item1 - cell.Nodes[1].Item1;
            y1 = cell.Nodes[2].Item2 - cell.Nodes[1].Item2;
            len2 = Math.Sqrt(x1 * x1 + y1 * y1);
            ang2 = Math.Atan2(y1, x1);


            cell.DX = (float)(0.5 * (len1 + len2));
            cell.DY = (float)(area / cell.DX);


            ang = 0.5 * (ang1 + ang2);
            // A plain mean of two angles on either side of ±π points the wrong way. Example: 179°
            // and -179° average to 0°; the signs differ and 179° is above 90°, so 180° is added,
            // giving 180°, the direction both edges share.
            if (Math.Sign(ang1) != Math.Sign(ang2) && Math.Abs(ang1) > Math.PI / 2)            
            {
                //not sure about this - just been noticed as a glitch when som cells have neg angles like -180 and 170
                ang += Math.PI;
            }

            // Same rotation as in `SetGridNodes`: the V pair is the U pair turned by 90 degrees.
            cell.CUE = (float)Math.Cos(ang);
            cell.CUN = (float)Math.Sin(ang);
            cell.CVE = (float)-cell.CUN;
            cell.CVN = (float)cell.CUE;


            m_Cells.Add(cell);
            m_CelCnt = m_Cells.Count;

            // Rebuilds `CellIndices` with one entry per cell, in `m_Cells` order: each cell's ID -
            // 1, or -1 for a cell at the new cell's `Col`/`Row`. `Model.UpdateCellIndices` is
            // called after the list is complete.
            foreach (Cell c in m_Cells)
            {
                index = c.ID;
                if (row == c.Row && col == c.Col )
                {
                    CellIndices.Add(-1);
                    continue;
                }              
                CellIndices.Add(index - 1);
            }


            Model.UpdateCellIndices();
            return cell;
        }   
    }
}
