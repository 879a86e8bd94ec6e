/*
 * Maps a polyline onto model grid cells as transect segments, saves and loads those segments as
 * text, and sums flow and parameter flux across them for each time step of model output. Setting
 * Line, or using the two-argument constructor, runs MapToGrid, which rebuilds m_segments.
 * ReadFromFile fills m_segments from a file instead. CreateTransectFromCells chains a set of
 * adjacent cells into a polyline that can then be assigned to Line. GetTimeSeries and
 * GetTimeSeries2 read depth, velocity and the chosen parameter at each time index and fold them
 * over m_segments, so the segments must be in place first; GetReadCells supplies the cell list
 * that GetTimeSeries hands to the output readers.
 */
using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Couples the model held in m_model with a polyline and the list of TransectSegment pieces it
    /// cuts through grid cells; both constructors pass 0 to the Station base.
    /// </summary>
    public class Transect : Station
    {
        /// <summary>
        /// MapToGrid writes a cell's BELV into the Z of this polyline's first and last points when
        /// they lie inside a cell, so the object held here is changed in place.
        /// </summary>
        protected Polyline3D m_line;
        /// <summary>
        /// Assigning a line remaps it at once through m_model.Grid, so m_segments is rebuilt for
        /// the new line; the setter needs m_model to be non-null.
        /// </summary>
        public Polyline3D Line
        {
            get { return m_line; }
            set 
            {
                m_line = value;
                MapToGrid(m_model.Grid);
            }
        }
        /// <summary>
        /// Returns the live list, not a copy, so changes made through it affect GetReadCells and
        /// both time-series sums.
        /// </summary>
        public List<TransectSegment> Segments { get { return m_segments; } }

        /// <summary>
        /// Cleared, refilled and sorted by MapToGrid, appended to by ReadFromFile, and read in list
        /// order by GetReadCells and the time-series methods.
        /// </summary>
        protected List<TransectSegment> m_segments = new List<TransectSegment>();

        /// <summary>
        /// Leaves m_line null and m_segments empty; set Line or call ReadFromFile before asking for
        /// time series.
        /// </summary>
        public Transect(Model model) : base(0)
        {
            m_model = model;
        }
        /// <summary>
        /// Maps the line at once, so model.Grid should already be loaded; MapToGrid makes no change
        /// when the grid is null or the line has fewer than two points.
        /// </summary>
        public Transect(Model model, Polyline3D line) : base(0)
        {
            m_model = model;
            m_line = line;
            MapToGrid(model.Grid);
        }

        /// <summary>
        /// Chains cells through their centres, starting at the lowest-Col cell when the Col span is
        /// wider than the Row span, otherwise at the lowest-Row cell, and stepping to an adjacent
        /// list cell in the priority South, East, North, West, then the diagonals. After the walk,
        /// points on the outer sides of the first and last cells are added so the line spans whole
        /// cells. The caller's list loses every visited cell, and cells never reached stay in it. A
        /// null list returns null.
        /// </summary>
        public static Polyline3D CreateTransectFromCells(List<Cell> list)
        {
            Polyline3D polyline = null;
            if (list == null) { return null; }
            int cnt = list.Count;
            if (cnt > 1)
            {
                // k[1] to k[4] count list cells with no South, East, North and West neighbour;
                // k[0] stays 0 and the scan below starts at index 1.
                int[] k = new int[5];
                Array.Clear(k, 0, 5);
                // The Col range goes to kMin/kMax, with j1 as the list index of the first cell at
                // the lowest Col; the Row range goes to jMin/jMax, with i1 for the lowest Row.
                int kMin = int.MaxValue, kMax = -1;
                int jMin = int.MaxValue, jMax = -1;
                int i1 = -1, j1 = -1;

                for (int i = 0; i < cnt; i++)
                {
                    Cell cell = list[i];
                    if (kMin > cell.Col)
                    {
                        kMin = cell.Col;
                        j1 = i;
                    }
                    if (kMax < cell.Col)
                        kMax = cell.Col;
                    if (jMin > cell.Row)
                    {
                        jMin = cell.Row;
                        i1 = i;
                    }
                    if (jMax < cell.Row)
                        jMax = cell.Row;
                    if (cell.South == null) { k[1] += 1; }
                    if (cell.East == null) { k[2] += 1; }
                    if (cell.North == null) { k[3] += 1; }
                    if (cell.West == null) { k[4] += 1; }
                }
                // Picks the side that is missing most often; the strict comparison keeps the lower
                // index on ties, and k0 stays -1 when no cell lacks any neighbour. Example: k =
                // {0,2,0,3,1} gives k0 = 3 (North).
                int k0 = -1, k1 = 0;
                for (int i = 1; i < 5; i++)
                {
                    if (k1 < k[i])
                    {
                        k1 = k[i];
                        k0 = i;
                    }
                }
                // The line is reversed when the most often missing side is North or West (3 or 4);
                // with k0 = 3 from the example the finished polyline is reversed.
                bool isReverse = k0 > 2;
                int deltaK = kMax - kMin;
                int deltaJ = jMax - jMin;
                int firstDir = -1, currentDir = -1;
                // Equal spans start from the lowest-Row cell; for a 4 by 4 block both spans are 3,
                // so list[i1] is used.
                Cell firstCell = deltaK > deltaJ ? list[j1] : list[i1], cell1 = firstCell;
                polyline = new Polyline3D();
                polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                // Removing the start cell keeps the walk from stepping back onto it; this changes
                // the list the caller passed in.
                list.Remove(cell1);

                // Each pass takes the first neighbour, in fixed order, that is still in the list
                // and records the step as a code from 0 to 7 (SouthWest, South, SouthEast, East,
                // NorthEast, North, NorthWest, West). IndexOf on a null neighbour finds nothing
                // unless the list holds a null, so cells at the grid edge just skip that
                // direction.
                while (list.Count > 0)
                {
                    if (list.IndexOf(cell1.South) >= 0)
                    {
                        cell1 = cell1.South;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 1;
                        // firstDir keeps the code of the first step only; later steps update
                        // currentDir alone.
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else if (list.IndexOf(cell1.East) >= 0)
                    {
                        cell1 = cell1.East;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 3;
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else if (list.IndexOf(cell1.North) >= 0)
                    {
                        cell1 = cell1.North;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 5;  // North
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else if (list.IndexOf(cell1.West) >= 0)
                    {
                        cell1 = cell1.West;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 7;  // West
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else if (list.IndexOf(cell1.SouthWest) >= 0)
                    {
                        cell1 = cell1.SouthWest;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 0;
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else if (list.IndexOf(cell1.SouthEast) >= 0)
                    {
                        cell1 = cell1.SouthEast;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 2;  // SouthEast
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else if (list.IndexOf(cell1.NorthEast) >= 0)
                    {
                        cell1 = cell1.NorthEast;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 4;  // NorthEast
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else if (list.IndexOf(cell1.NorthWest) >= 0)
                    {
                        cell1 = cell1.NorthWest;
                        polyline.Add(new Point3D(cell1.Xc, cell1.Yc, 0.0));
                        list.Remove(cell1);
                        currentDir = 6;  // NorthWest
                        if (firstDir < 0) { firstDir = currentDir; }
                    }
                    else
                    {
                        // With no unvisited neighbour the walk ends, even if cells remain in the
                        // list, so a list made of separate groups yields only the group reached
                        // from the start.
                        break;
                    }
                }
                // Extends the end of the line from the last centre to the last cell's side in the
                // direction of the last step: a corner node for a diagonal step, or the midpoint
                // of two nodes for a straight one. By the case labels, Nodes 0, 1, 2 and 3 sit at
                // SouthWest, NorthWest, NorthEast and SouthEast. If the walk never moved,
                // currentDir is -1 and no point is added.
                switch (currentDir)
                {
                    case 0: // SouthWest
                        polyline.Add(new Point3D(cell1.Nodes[0].Item1, cell1.Nodes[0].Item2, 0.0));
                        break;
                    case 1: // South
                        polyline.Add(new Point3D(0.5 * (cell1.Nodes[0].Item1 + cell1.Nodes[3].Item1), 0.5 * (cell1.Nodes[0].Item2 + cell1.Nodes[3].Item2), 0.0));
                        break;
                    case 2: // SouthEast
                        polyline.Add(new Point3D(cell1.Nodes[3].Item1, cell1.Nodes[3].Item2, 0.0));
                        break;
                    case 3: // East
                        polyline.Add(new Point3D(0.5 * (cell1.Nodes[2].Item1 + cell1.Nodes[3].Item1), 0.5 * (cell1.Nodes[2].Item2 + cell1.Nodes[3].Item2), 0.0));
                        break;
                    case 4: // NorthEast
                        polyline.Add(new Point3D(cell1.Nodes[2].Item1, cell1.Nodes[2].Item2, 0.0));
                        break;
                    case 5: // North
                        polyline.Add(new Point3D(0.5 * (cell1.Nodes[2].Item1 + cell1.Nodes[1].Item1), 0.5 * (cell1.Nodes[2].Item2 + cell1.Nodes[1].Item2), 0.0));
                        break;
                    case 6: // NorthWest
                        polyline.Add(new Point3D(cell1.Nodes[1].Item1, cell1.Nodes[1].Item2, 0.0));
                        break;
                    case 7: // West
                        polyline.Add(new Point3D(0.5 * (cell1.Nodes[0].Item1 + cell1.Nodes[1].Item1), 0.5 * (cell1.Nodes[0].Item2 + cell1.Nodes[1].Item2), 0.0));
                        break;
                }
                // Extends the start backwards to the first cell's side opposite the first step; a
                // first step East (3), for example, inserts the midpoint of Nodes 0 and 1, which
                // is the West side.
                switch (firstDir)
                {
                    case 4: // NorthEast
                        polyline.InsertPoint(0, new Point3D(firstCell.Nodes[0].Item1, firstCell.Nodes[0].Item2, 0.0));
                        break;
                    case 5: // North
                        polyline.InsertPoint(0, new Point3D(0.5 * (firstCell.Nodes[0].Item1 + firstCell.Nodes[3].Item1), 0.5 * (firstCell.Nodes[0].Item2 + firstCell.Nodes[3].Item2), 0.0));
                        break;
                    case 6: // NorthWest
                        polyline.InsertPoint(0, new Point3D(firstCell.Nodes[3].Item1, firstCell.Nodes[3].Item2, 0.0));
                        break;
                    case 7: // West
                        polyline.InsertPoint(0, new Point3D(0.5 * (firstCell.Nodes[2].Item1 + firstCell.Nodes[3].Item1), 0.5 * (firstCell.Nodes[2].Item2 + firstCell.Nodes[3].Item2), 0.0));
                        break;
                    case 0: // SouthWest
                        polyline.InsertPoint(0, new Point3D(firstCell.Nodes[2].Item1, firstCell.Nodes[2].Item2, 0.0));
                        break;
                    case 1: // South
                        polyline.InsertPoint(0, new Point3D(0.5 * (firstCell.Nodes[2].Item1 + firstCell.Nodes[1].Item1), 0.5 * (firstCell.Nodes[2].Item2 + firstCell.Nodes[1].Item2), 0.0));
                        break;
                    case 2: // SouthEast
                        polyline.InsertPoint(0, new Point3D(firstCell.Nodes[1].Item1, firstCell.Nodes[1].Item2, 0.0));
                        break;
                    case 3: // East
                        polyline.InsertPoint(0, new Point3D(0.5 * (firstCell.Nodes[0].Item1 + firstCell.Nodes[1].Item1), 0.5 * (firstCell.Nodes[0].Item2 + firstCell.Nodes[1].Item2), 0.0));
                        break;
                }
                // Reversal comes last, so it flips the added end points together with the centres.
                if (isReverse) { polyline.Reverse(); }
            }
            else if (cnt == 1)
            {
                polyline = new Polyline3D();
                var grd = list[0];
                // A single cell gives a two-point line across it, chosen by which neighbours are
                // missing. The letters go by the code: w is true when South is null, e when East
                // is, n when North is and s when West is. A cell with all four missing returns
                // null.
                bool w = grd.South == null, e = grd.East == null, n = grd.North == null, s = grd.West == null;
                if (w & e & n & s) { return null; }
                // Each of the four tests below returns a line between two opposite side midpoints
                // when its own side is missing and its two partner flags are both true or both
                // false. With only East missing (e true, w and n false), the line runs from the
                // midpoint of Nodes 0 and 3 to the midpoint of Nodes 1 and 2.
                if (e)
                {
                    if ((w & n) || (!w & !n))
                    {
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[0].Item1 + grd.Nodes[3].Item1), 0.5 * (grd.Nodes[0].Item2 + grd.Nodes[3].Item2), 0.0));
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[1].Item1 + grd.Nodes[2].Item1), 0.5 * (grd.Nodes[1].Item2 + grd.Nodes[2].Item2), 0.0));
                        return polyline;
                    }
                }
                if (s)
                {
                    if ((w & n) || (!w & !n))
                    {
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[1].Item1 + grd.Nodes[2].Item1), 0.5 * (grd.Nodes[1].Item2 + grd.Nodes[2].Item2), 0.0));
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[0].Item1 + grd.Nodes[3].Item1), 0.5 * (grd.Nodes[0].Item2 + grd.Nodes[3].Item2), 0.0));
                        return polyline;
                    }
                }
                if (w)
                {
                    if ((e & s) || (!e & !s))
                    {
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[0].Item1 + grd.Nodes[1].Item1), 0.5 * (grd.Nodes[0].Item2 + grd.Nodes[1].Item2), 0.0));
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[2].Item1 + grd.Nodes[3].Item1), 0.5 * (grd.Nodes[2].Item2 + grd.Nodes[3].Item2), 0.0));
                        return polyline;
                    }
                }
                if (n)
                {
                    if ((e & s) || (!e & !s))
                    {
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[2].Item1 + grd.Nodes[3].Item1), 0.5 * (grd.Nodes[2].Item2 + grd.Nodes[3].Item2), 0.0));
                        polyline.Add(new Point3D(0.5 * (grd.Nodes[0].Item1 + grd.Nodes[1].Item1), 0.5 * (grd.Nodes[0].Item2 + grd.Nodes[1].Item2), 0.0));
                        return polyline;
                    }
                }
                // Reached only for the missing pairs the tests above pass over (South and East,
                // South and West, East and North, North and West), or when no side is missing.
                // Each pair gives a corner-to-corner diagonal; a cell with all four neighbours
                // matches nothing and returns a polyline with no points.
                if (w & e)
                {
                    polyline.Add(new Point3D(grd.Nodes[0].Item1, grd.Nodes[0].Item2, 0.0));
                    polyline.Add(new Point3D(grd.Nodes[2].Item1, grd.Nodes[2].Item2, 0.0));
                }
                else if (e & n)
                {
                    polyline.Add(new Point3D(grd.Nodes[3].Item1, grd.Nodes[3].Item2, 0.0));
                    polyline.Add(new Point3D(grd.Nodes[1].Item1, grd.Nodes[1].Item2, 0.0));
                }
                else if (n & s)
                {
                    polyline.Add(new Point3D(grd.Nodes[2].Item1, grd.Nodes[2].Item2, 0.0));
                    polyline.Add(new Point3D(grd.Nodes[0].Item1, grd.Nodes[0].Item2, 0.0));
                }
                else if (s & w)
                {
                    polyline.Add(new Point3D(grd.Nodes[1].Item1, grd.Nodes[1].Item2, 0.0));
                    polyline.Add(new Point3D(grd.Nodes[3].Item1, grd.Nodes[3].Item2, 0.0));
                }
            }
            // An empty list (cnt 0) takes neither branch, so the result is null.
            return polyline;
            
        }

        /// <summary>
        /// Rebuilds m_segments by intersecting every leg of m_line with every edge of every cell
        /// polygon, so the work grows as cells times legs times edges. Two crossings on one leg
        /// give one segment between them; a single crossing counts only on the first leg when the
        /// start point lies in the cell, or on the last leg when the end point does. Each segment
        /// stores the index into grid.Cells, end points whose Z is the cell's BELV, and their
        /// chainages along the line.
        /// </summary>
        public void MapToGrid(Grid grid)
        {
            // Returning here leaves the earlier m_segments unchanged.
            if (grid == null || m_line == null || m_line.Points.Count < 2)
            {
                return;
            }

            double line1 = 0.0, line2 = 0.0;
            double[] dist = { 0.0, 0.0 };
            Point3D[] sides = { new Point3D(), new Point3D()};
            Point3D pt = new Point3D();

            // Cumulative distance along the line at each vertex; plan points (0,0), (3,4) and
            // (3,10) give {0, 5, 11}.
            double[] lineDist = new double[m_line.Points.Count];
            lineDist[0] = 0.0;
            for (int i = 1; i < m_line.Points.Count; i++)
            {
                lineDist[i] = lineDist[i-1] + m_line.Points[i].Distance(m_line.Points[i - 1]);
            }

            m_segments.Clear();
            for (int i = 0; i < grid.Cells.Count; i++)
            {
                Cell cell = grid.Cells[i];
                Polyline3D pl = cell.Polygon();
                for (int j = 0; j < m_line.Points.Count - 1; j++)
                {
                    // Counts this leg's crossings with this cell; only the first two edges hit are
                    // stored, so a leg that crosses a non-convex cell more than twice keeps just
                    // those two.
                    int cnt = 0;
                    for (int k = 0; k < pl.PointCount - 1; k++)
                    {
                        EVRALIX.Common.Geometry.Geometry.Intersect(m_line.Points[j], m_line.Points[j + 1], pl.Points[k], pl.Points[k + 1], out pt, out line1, out line2);
                        // Both intersection parameters must lie in 0..1, the edge end excluded so a
                        // shared corner counts once, so that the crossing falls on the line leg and
                        // on the cell edge itself, not on their extensions.
                        if (line1 >= 0 && line1 <= 1 && line2 >= 0 && line2 < 1 && cnt < 2)
                        {
                            pt.Z = (double)cell.BELV;
                            sides[cnt] = pt;
                            // Chainage of the crossing is the leg's start chainage plus line1
                            // times the leg length; with lineDist {0, 5, 11}, j = 1 and line1 =
                            // 0.5 it is 5 + 0.5*6 = 8.
                            dist[cnt] = lineDist[j] + line1 * (lineDist[j + 1] - lineDist[j]);
                            cnt++;
                        }
                    }
                    if (cnt > 1)
                    {
                        // Orders the two crossings so the segment runs in the direction of the
                        // line, whichever edge was found first.
                        if (dist[0] < dist[1])
                        {
                            m_segments.Add(new TransectSegment(i, sides[0], sides[1], dist[0], dist[1]));
                        }
                        else
                        {
                            m_segments.Add(new TransectSegment(i, sides[1], sides[0], dist[1], dist[0]));
                        }
                    }
                    // One crossing means a line end lies inside the cell; only the first and last
                    // points of the line are handled here, and each gets the cell's BELV written
                    // into its Z.
                    if (cnt ==1)
                    {
                        if (j == 0 && cell.Contains(m_line.Points[j].X, m_line.Points[j].Y))
                        {
                            m_line.Points[j].Z = (double)cell.BELV;
                            m_segments.Add(new TransectSegment(i, m_line.Points[j], sides[0], lineDist[j], dist[0]));
                        }
                        else if (j == m_line.Points.Count - 2 && cell.Contains(m_line.Points[j + 1].X, m_line.Points[j + 1].Y))
                        {
                            m_line.Points[j + 1].Z = (double)cell.BELV;
                            m_segments.Add(new TransectSegment(i, sides[0], m_line.Points[j + 1], dist[0], lineDist[j + 1]));
                        }
                    }
                }
            }
            // Uses TransectSegment's own comparison; GetReadCells and both time-series methods
            // then walk segments in this order.
            m_segments.Sort();
        }

        /// <summary>
        /// Loads segments in the format WriteToFile produces: header lines starting with $, * or !,
        /// then a count line, then that many rows of cell index, begin X, Y and chainage, and end
        /// X, Y and chainage. Rows are appended to m_segments without clearing it or remapping
        /// m_line, and points get Z 0. A missing file returns silently; read errors go to
        /// CommonLib.ShowReadWriteFileError.
        /// </summary>
        public void ReadFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }
            string line = string.Empty;
            string[] tmp;
            double x1 = 0.0, y1 = 0.0, d1 = 0.0, x2 = 0.0, y2 = 0.0, d2 = 0.0;
            int cnt = 0, id = 0;
            bool isDifferent = false;

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // The first line not starting with $, * or ! ends the header and stays in
                    // line, to be read as the segment count.
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        if (!line.StartsWith("$") && !line.StartsWith("*") && !line.StartsWith("!"))
                        {
                            break;
                        }
                        else
                        {
                            if (line.StartsWith("$TRANSECT_VER")) { continue; }
                            if (line.StartsWith("$MODEL"))
                            {
                                // Substring(7) drops the seven-character prefix "$MODEL=" before
                                // comparing with the model's WorkPath.
                                if (line.Substring(7) != m_model.WorkPath)
                                {
                                    isDifferent = true;
                                }
                                continue;
                            }
                            if (line.StartsWith("$POLYLINE"))
                            {
                                // Substring(10) drops "$POLYLINE=" and keeps the rest as FileData,
                                // which WriteToFile writes back out.
                                FileData = line.Substring(10);
                                continue;
                            }
                        }
                    }
                    // A count that does not parse, or a file made only of header lines, leaves cnt
                    // at 0, so no rows are read.
                    int.TryParse(line, out cnt);
                    for (int n = 0; n < cnt; n++)
                    {
                        line = sr.ReadLine();
                        // Fields may be separated by any run of whitespace or commas, so a
                        // tab-separated row from WriteToFile splits into 7 parts. A row with fewer
                        // than 7 parts is skipped but still uses up one counted line. If the file
                        // has fewer rows than the count, ReadLine returns null and Trim throws,
                        // which the catch reports.
                        tmp = System.Text.RegularExpressions.Regex.Split(line.Trim(), @"[\s,]+");
                        if (tmp.Length > 6)
                        {
                            // A field that does not parse becomes 0 through TryParse instead of
                            // rejecting the row.
                            int.TryParse(tmp[0], out id);
                            double.TryParse(tmp[1], out x1);
                            double.TryParse(tmp[2], out y1);
                            double.TryParse(tmp[3], out d1);
                            double.TryParse(tmp[4], out x2);
                            double.TryParse(tmp[5], out y2);
                            double.TryParse(tmp[6], out d2);
                            m_segments.Add(new TransectSegment(id, new Point3D(x1, y1, 0.0), new Point3D(x2, y2, 0.0), d1, d2));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes the header (format tag, model work path, FileData), the segment count, then one
        /// tab-separated row per segment in list order, replacing any existing file. Coordinates
        /// and chainages get two decimals, so 1.23456 reads back as 1.23.
        /// </summary>
        public void WriteToFile(string fileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("$TRANSECT_VER=1.0");
                    sw.WriteLine("$MODEL=" + m_model.WorkPath);
                    sw.WriteLine("$POLYLINE=" + FileData);
                    sw.WriteLine("{0}", m_segments.Count);
                    foreach (var seg in m_segments)
                    {
                        sw.WriteLine("{0}\t{1:F2}\t{2:F2}\t{3:F2}\t{4:F2}\t{5:F2}\t{6:F2}", seg.CellId, seg.BeginPoint.X, seg.BeginPoint.Y, seg.BeginDist, seg.EndPoint.X, seg.EndPoint.Y, seg.EndDist);
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// For each time index from timeStartIdx to timeEndIdx inclusive, sums flow through the
        /// transect cells from full-grid depth, velocity and parameter arrays, weighted by face
        /// widths and layer weights. It runs once with the first velocity component across west
        /// faces and once with the second across south faces. Returns {h2, v2, c2}: total absolute
        /// flow, sum of parameter value times signed flow, and flow-weighted mean value, picked or
        /// combined by FluxOpt. timeEndIdx must be at least timeStartIdx - 1, otherwise the array
        /// sizes are negative and allocation throws.
        /// </summary>
        public float[][] GetTimeSeries2(Parameters parId, int FluxOpt, double[] times, int timeStartIdx, int timeEndIdx, int clsIdx = -1, IProgress<int> progress = null)
        {
            Cursor.Current = Cursors.WaitCursor;
            int cellCnt = m_model.Grid.LC;
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            int layerCnt = m_model.Grid.KC;
            int[] cellsBuff = GetReadCells(cellCnt);
            // These layer weights are shared by both passes and carried across segments and time
            // steps; only the neighbour branches write them, so until one runs they hold the zeros
            // from this allocation.
            double[] zw = new double[layerCnt];
            double absFlowH = 0.0, flowH = 0.0, absFlowV = 0.0, flowV = 0.0;
            double area1h = 0.0, area1v = 0.0;
            int cnt1 = 0, cnt2 = 0;
            double flowSum;
            double a1 = 0.0, a2v = 0.0, a2h = 0.0;
            double dz, dzMax, zwSum, total;
            double avgConcH = 0.0, avgWetH = 0.0, avgConcV = 0.0, avgWetV = 0.0;
            double qq;
            bool isCell = true;
            float[] h2 = new float[timeCnt];
            float[] v2 = new float[timeCnt];
            float[] c2 = new float[timeCnt];
            float[] hFull = new float[timeCnt];
            float[] cFull = new float[timeCnt];
            float[,] hLR = new float[timeCnt, 2];
            float[,] cLR = new float[timeCnt, 2];

            OutputWC outputWC = null;
            OutputWQ outputWQ = null;
            OutputWS outputWS = m_model.Results.OutputWS;
            OutputVel outputVel = m_model.Results.OutputVel;
            outputWS.Open();
            outputVel.Open();
            Parameter.Parameter par = m_model.GetParameter(parId);
            if (par.Output is OutputWC)
            {
                outputWC = m_model.Results.OutputWC;
                outputWC.Open();
            }
            else if (par.Output is OutputWQ)
            {
                outputWQ = m_model.Results.OutputWQ;
                outputWQ.Open();
            }
            float[][][] vel, para = null;

            for (int timeIdx = 0; timeIdx < timeCnt; timeIdx++)
            {
                // Integer percent of steps done: step 3 of 8 reports 37, and 100 is never reported
                // from inside the loop.
                if (progress != null) { progress.Report(100 * timeIdx / timeCnt); }
                // Unlike GetTimeSeries, depth, vel and para here are full-grid arrays indexed by
                // c.ID - 1, not by position in the segment list.
                float[] depth = m_model.Results.GetWaterDepth(times[timeStartIdx + timeIdx], timeStartIdx + timeIdx, null);
                vel = outputVel.ReadData(Parameters.VelVec, timeStartIdx + timeIdx);
                para = par.GetValues(times[timeStartIdx + timeIdx], timeStartIdx + timeIdx);

                absFlowH = flowH = absFlowV = flowV = 0.0;
                area1h = area1v = 0.0;
                cnt1 = cnt2 = 0;
                avgConcH = avgWetH = avgConcV = avgWetV = 0.0;
                flowSum = 0.0;

                foreach (var item in m_segments)
                {
                    // Horizontal side, Positive is flow into the cell
                    int idx = item.CellId;
                    Cell c = m_model.Grid.Cells[idx];
                    isCell = true;
                    // If another transect cell is this cell's West neighbour, isCell becomes false
                    // and a1, a2h and zw are not recomputed; the flow below then uses the values
                    // they last held from an earlier segment or time step.
                    foreach (var item2 in m_segments)
                    {
                        if (m_model.Grid.Cells[item2.CellId] == c.West)
                        {
                            isCell = false;
                            break;
                        }
                    }
                    if (isCell)
                    {
                        // Use the deepest
                        a1 = depth[c.ID - 1];
                        a2h = c.DY;
                        // Face averaging needs both a West and a South neighbour; otherwise the
                        // cell's own depth and DY are used with zw as it was left.
                        if (c.West != null && c.South != null)
                        {
                            var west = c.West;
                            double dx3 = 0.5 * (c.DX + west.DX);
                            double dy3 = 0.5 * (c.DY + west.DY);
                            double a_c = c.DX * c.DY;
                            double a_w = west.DX * west.DY;
                            double a_vc = dx3 * dy3;
                            for (int k = 0; k < layerCnt; k++)
                            {
                                zw[k] = m_model.Grid.DZCK(idx, k);
                            }
                            // With the same bottom layer, a1 is half the area-weighted sum of the
                            // two depths over the averaged face area; two 10 by 10 cells with
                            // depths 2 and 4 give 0.5*(100*2 + 100*4)/100 = 3.
                            if (west.KL == c.KL)
                            {
                                a1 = 0.5 * (a_c * a1 + a_w * depth[west.ID - 1]) / a_vc;
                            }
                            else if (west.KL > c.KL)
                            {
                                // When the west bottom layer is higher, a1 is the larger of half
                                // this cell's depth times DZCK at the west bottom layer and the
                                // west depth scaled by 1 + 0.1 times that same DZCK; depth 5, DZCK
                                // 0.2 and west depth 3 give max(0.5, 3.06) = 3.06.
                                dz = depth[c.ID - 1] * m_model.Grid.DZCK(c.ID - 1, west.KL - 1);
                                a1 = 0.5 * dz;
                                dzMax = depth[west.ID - 1] * (1 + m_model.Grid.DZCK(c.ID - 1, west.KL - 1) * 0.1);
                                a1 = Math.Max(a1, dzMax);
                                zwSum = 0.0;
                                // zw is replaced so that only layers from west.KL - 1 upward carry
                                // weight, then rescaled to sum to 1; three layers with DZCK 0.2,
                                // 0.3 and 0.5 and west.KL = 2 give weights 0, 0.375 and 0.625.
                                zw = new double[layerCnt];
                                for (int k = west.KL - 1; k < layerCnt; k++)
                                {
                                    zw[k] = m_model.Grid.DZCK(c.ID - 1, k);
                                    zwSum += zw[k];
                                }
                                if (zwSum > 0)
                                {
                                    for (int k = west.KL - 1; k < layerCnt; k++)
                                    {
                                        zw[k] /= zwSum;
                                    }
                                }
                            }
                            else if (west.KL < c.KL)
                            {
                                // When the west bottom layer is lower, the roles of the two depths
                                // swap, and zw keeps the full-column weights filled above.
                                dz = depth[west.ID - 1] * m_model.Grid.DZCK(west.ID - 1, c.KL - 1);
                                a1 = 0.5 * dz;
                                dzMax = depth[c.ID - 1] * (1 + m_model.Grid.DZCK(west.ID - 1, c.KL - 1) * 0.1);
                                a1 = Math.Max(a1, dzMax);
                            }
                            // The face width becomes the mean DY of the two cells instead of this
                            // cell's DY.
                            a2h = dy3;
                        }
                    }
                    total = 0.0;
                    qq = 0.0;
                    // Runs from the top layer, layerCnt - 1, down to the cell's bottom layer, KL -
                    // 1; each layer adds velocity times face width times layer weight times depth.
                    for (int k = layerCnt - 1; k >= c.KL - 1; k--)
                    {
                        total += vel[0][c.ID - 1][k] * a2h * zw[k] * a1;
                        if (par.ID != Parameters.VelFlow && par.ID != 0)
                        {
                            // With a valid class, qq is overwritten each layer and ends with the
                            // bottom layer's value; otherwise it totals every class over every
                            // layer visited. For VelFlow or parameter ID 0, qq stays 0.
                            if (clsIdx >= 0 && clsIdx < par.Classes)
                            {
                                qq = para[clsIdx][c.ID - 1][k];
                            }
                            else
                            {
                                for (int cls = 0; cls < par.Classes; cls++)
                                {
                                    qq += para[cls][c.ID - 1][k];
                                }
                            }
                        }
                    }
                    area1h += a1;
                    flowH += total;
                    absFlowH += Math.Abs(total);
                    cnt1++;
                    // Negative values are clamped to 0 before weighting, so they add no transport.
                    if (qq < 0.0) { qq = 0.0; }
                    // avgConcH keeps the sign of the flow, giving net transport; avgWetH and
                    // flowSum use absolute flow for the weighted mean taken after the loop.
                    avgConcH += qq * total;
                    avgWetH += qq * Math.Abs(total);
                    flowSum += Math.Abs(total);
                }
                // area1h becomes the mean face depth per segment, and avgWetH the flow-weighted
                // mean value: values 2 and 4 with flows 1 and -3 give (2*1 + 4*3)/4 = 3.5. If
                // every flow is 0, avgWetH stays 0.
                if (cnt1 > 0)
                {
                    area1h /= cnt1;
                    if (flowSum > 0)
                    {
                        avgWetH /= flowSum;
                    }
                }
                // Reset so that the south-face mean is weighted only by south-face flows.
                flowSum = 0.0;
                // Mirrors the west-face pass, with the South neighbour deciding isCell, vel[1] as
                // the velocity and DX as the face width.
                foreach (var item in m_segments)
                {
                    // Vertical side
                    int idx = item.CellId;
                    Cell c = m_model.Grid.Cells[idx];
                    isCell = true;
                    foreach (var item2 in m_segments)
                    {
                        if (m_model.Grid.Cells[item2.CellId] == c.South)
                        {
                            isCell = false;
                            break;
                        }
                    }
                    if (isCell)
                    {
                        // Use the deepest
                        a1 = depth[c.ID - 1];
                        a2v = c.DX;
                        // Needs both neighbours, exactly as in the west-face pass.
                        if (c.West != null && c.South != null)
                        {
                            var s1 = c.South;
                            double dx4 = 0.5 * (c.DX + s1.DX);
                            double dy4 = 0.5 * (c.DY + s1.DY);
                            double a_c = c.DX * c.DY;
                            double a_s = s1.DX * s1.DY;
                            double a_vc = dx4 * dy4;
                            for (int k = 0; k < layerCnt; k++)
                            {
                                zw[k] = m_model.Grid.DZCK(c.ID - 1, k);
                            }
                            if (s1.KL == c.KL)
                            {
                                a1 = 0.5 * (a_c * a1 + a_s * depth[s1.ID - 1]) / a_vc;
                            }
                            else if (s1.KL > c.KL)
                            {
                                dz = depth[c.ID - 1] * m_model.Grid.DZCK(c.ID - 1, s1.KL - 1);
                                a1 = 0.5 * dz;
                                dzMax = depth[s1.ID - 1] * (1 + m_model.Grid.DZCK(c.ID - 1, s1.KL - 1) * 0.1);
                                a1 = Math.Max(a1, dzMax);
                                zwSum = 0.0;
                                zw = new double[layerCnt];
                                for (int k = s1.KL - 1; k < layerCnt; k++)
                                {
                                    zw[k] = m_model.Grid.DZCK(c.ID - 1, k);
                                    zwSum += zw[k];
                                }
                                if (zwSum > 0)
                                {
                                    for (int k = s1.KL - 1; k < layerCnt; k++)
                                    {
                                        zw[k] /= zwSum;
                                    }
                                }
                            }
                            else if (s1.KL < c.KL)
                            {
                                dz = depth[s1.ID - 1] * m_model.Grid.DZCK(s1.ID - 1, c.KL - 1);
                                a1 = 0.5 * dz;
                                dzMax = depth[c.ID - 1] * (1 + m_model.Grid.DZCK(s1.ID - 1, c.KL - 1) * 0.1);
                                a1 = Math.Max(a1, dzMax);
                            }
                            a2v = dx4;
                        }
                    }
                    total = 0.0;
                    qq = 0.0;
                    for (int k = layerCnt - 1; k >= c.KL - 1; k--)
                    {
                        total += vel[1][c.ID - 1][k] * a2v * zw[k] * a1;
                        if (par.ID != Parameters.VelFlow && par.ID != 0)
                        {
                            if (clsIdx >= 0 && clsIdx < par.Classes)
                            {
                                qq = para[clsIdx][c.ID - 1][k];
                            }
                            else
                            {
                                for (int cls = 0; cls < par.Classes; cls++)
                                {
                                    qq += para[cls][c.ID - 1][k];
                                }
                            }
                        }
                    }
                    area1v += a1;
                    flowV += total;
                    absFlowV += Math.Abs(total);
                    cnt2++;
                    if (qq < 0.0) { qq = 0.0; }
                    avgConcV += qq * total;
                    avgWetV += qq * Math.Abs(total);
                    flowSum += Math.Abs(total);
                }
                if (cnt2 > 0)
                {
                    area1v /= cnt2;
                    if(flowSum > 0)
                    {
                        avgWetV /= flowSum;
                    }
                }

                // FluxOpt 0 adds the absolute flows and signed transports of both passes and
                // averages their two flow-weighted means; 1 keeps the west-face pass and 2 the
                // south-face pass.
                if (FluxOpt == 0)
                {
                    h2[timeIdx] = (float)(absFlowV + absFlowH);
                    v2[timeIdx] = (float)(avgConcV + avgConcH);
                    c2[timeIdx] = 0.5f * (float)(avgWetV + avgWetH);
                }
                else if (FluxOpt == 1)
                {
                    h2[timeIdx] = (float)absFlowH;
                    v2[timeIdx] = (float)avgConcH;
                    c2[timeIdx] = (float)avgWetH;
                }
                else if (FluxOpt == 2)
                {
                    h2[timeIdx] = (float)absFlowV;
                    v2[timeIdx] = (float)avgConcV;
                    c2[timeIdx] = (float)avgWetV;
                }
                else
                {
                    hFull[timeIdx] = (float)flowH;
                    cFull[timeIdx] = (float)flowV;
                    hLR[timeIdx, 0] = (float)avgConcH;
                    hLR[timeIdx, 1] = (float)avgWetH;
                    cLR[timeIdx, 0] = (float)avgConcV;
                    cLR[timeIdx, 1] = (float)avgWetV;
                }
            }
            Cursor.Current = Cursors.Default;
            return new float[][] { h2, v2, c2 };
        }

        /// <summary>
        /// For each time index from timeStartIdx to timeEndIdx inclusive, reads depth, velocity and
        /// parameter values for the transect cells only, then sums each segment's layer fluxes
        /// through TransectSegment.Flux. Returns {c, wse, q}: flux times parameter value, mean
        /// water surface over the segments, and total flux. Outputs that were already open stay
        /// open, and those opened here are closed at the end.
        /// </summary>
        public float[][] GetTimeSeries(Parameters parId, double[] times, int timeStartIdx, int timeEndIdx, int clsIdx = -1, IProgress<int> progress = null)
        {
            Cursor.Current = Cursors.WaitCursor;
            int cellCnt = m_model.Grid.LC;
            int timeCnt = timeEndIdx - timeStartIdx + 1;
            int layerCnt = m_model.Grid.KC;
            // The readers return values in the order of this list, so iCell below matches a
            // segment's position only when every CellId lies within 0..LC - 1.
            int[] cellsBuff = GetReadCells(cellCnt);
            float[][][] vel = null, val = null;

            OutputWC outputWC = null;
            OutputWQ outputWQ = null;
            OutputWS outputWS = m_model.Results.OutputWS;
            OutputVel outputVel = m_model.Results.OutputVel;
            // Records whether the WS, velocity, WC and WQ outputs were already open, so that only
            // the ones opened here get closed.
            bool[] opened = { outputWS.IsOpened, outputVel.IsOpened, false, false };
            if (!opened[0]) { outputWS.Open(); }
            if (!opened[1]) { outputVel.Open(); }
            Parameter.Parameter par = m_model.GetParameter(parId);
            if (par.Output is OutputWC)
            {
                outputWC = m_model.Results.OutputWC;
                opened[2] = outputWC.IsOpened;
                if (!opened[2]) { outputWC.Open(); }
            }
            else if (par.Output is OutputWQ)
            {
                outputWQ = m_model.Results.OutputWQ;
                opened[3] = outputWQ.IsOpened;
                if (!opened[3]) { outputWQ.Open(); }
            }
            float dz;
            float[] q = new float[timeCnt], wse = new float[timeCnt], c = new float[timeCnt];
            
            // Cleared first so that an escape flag left from an earlier run does not stop this one
            // at once.
            EVRALIX.Common.Utilities.isEscape = false;
            for (int timeIdx = 0; timeIdx < timeCnt; timeIdx++)
            {
                if (progress != null) { progress.Report(100 * timeIdx / timeCnt); }

                // On escape the result arrays are shortened to timeIdx entries and the loop
                // stops.
                if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                {
                    timeCnt = timeIdx;
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref q, timeCnt);
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref wse, timeCnt);
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref c, timeCnt);
                    break;
                }

                var depth = outputWS.ReadCellData(timeStartIdx + timeIdx, cellsBuff);
                vel = outputVel.GetVelocityField(m_model.Grid, timeStartIdx + timeIdx, cellsBuff);
                val = par.GetCellValues(times[timeStartIdx + timeIdx], timeStartIdx + timeIdx, cellsBuff);

                wse[timeIdx] = 0.0f;
                c[timeIdx] = 0.0f;
                q[timeIdx] = 0.0f;
                float avg;
                // If either read returns null, this step keeps 0 in all three series.
                if (depth != null && vel != null)
                {
                    int iCell = 0;
                    foreach (var item in m_segments)
                    {
                        int idx = item.CellId;
                        Cell cell = m_model.Grid.Cells[idx];
                        // wse adds BELV plus this cell's depth; BELV 10 and depth 2.5 add 12.5.
                        dz = depth[iCell];
                        wse[timeIdx] += (float)cell.BELV + dz;
                        for (int k = cell.KL - 1; k < layerCnt; k++)
                        {
                            // The value DZCK gives for this layer with dz goes to the segment's
                            // Flux together with the three velocity components, using
                            // FluxType.Total.
                            double zdz = m_model.Grid.DZCK(idx, k, dz);
                            var q1 = (float)item.Flux(vel[0][iCell][k], vel[1][iCell][k], vel[2][iCell][k], (float)zdz, FluxType.Total);
                            q[timeIdx] += q1;
                            // avg stays 1 for VelFlow or parameter ID 0, so c then equals q;
                            // otherwise it is the chosen class value or the sum of all classes in
                            // this layer.
                            avg = 1.0f;
                            if (par.ID != Parameters.VelFlow && par.ID != 0)
                            {
                                if (clsIdx >= 0 && clsIdx < par.Classes)
                                {
                                    avg = val[clsIdx][iCell][k];
                                }
                                else
                                {
                                    avg = 0.0f;
                                    for (int cls = 0; cls < par.Classes; cls++)
                                    {
                                        avg += val[cls][iCell][k];
                                    }
                                }
                            }
                            c[timeIdx] += q1 * avg;
                        }
                        iCell++;
                    }
                    // Mean over segments; with m_segments empty this is 0 divided by 0, which
                    // gives NaN.
                    wse[timeIdx] /= m_segments.Count;
                }
            }
            // Closes only the outputs this call opened, leaving files the caller had open as they
            // were.
            if (!opened[1]) { outputVel.Close(); }
            if (!opened[0]) { outputWS.Close(); }
            if (outputWC != null && !opened[2]) { outputWC.Close(); }
            if (outputWQ != null && !opened[3]) { outputWQ.Close(); }
            Cursor.Current = Cursors.Default;
            return new float[][] { c, wse, q };
        }

        /// <summary>
        /// Copies the segments' CellId values in list order, dropping any outside 0..cellCnt - 1
        /// and keeping duplicates; ids 3, 7 and 12 with cellCnt 10 give {3, 7}.
        /// </summary>
        public int[] GetReadCells(int cellCnt)
        {
            int idx;
            int[] cellsToRead = new int[m_segments.Count];
            int shift = 0;
            foreach (var item in m_segments)
            {
                idx = item.CellId;
                if (idx >= 0 && idx < cellCnt)
                {
                    cellsToRead[shift] = item.CellId;
                    shift++;
                }
            }
            // Trims the buffer to the number of ids kept.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref cellsToRead, shift);
            return cellsToRead;
        }
    }
}
