using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerical;
using static System.Windows.Forms.LinkLabel;
using System.Security.Cryptography;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;

using EVRALIX.EFDC;

/// <summary>
/// All methods are static and keep no state between calls; results go back through the ref array Z
/// and through the returned lists or counts.
/// </summary>
public class Interpolations
{
    /// <summary>
    /// Average the data points falling within each of the grid cells(if the cell is within any of the provided polygons or if no polygons are provided)
    /// </summary>
    public static List<int> Average(EVRALIX.EFDC.Grid grid, ref float[] Z, List<FileItem> files, List<OverlayLayer> polygons, 
        ProgressBar progressBar1 = null, int minPoints = 0)
    {
        // With no files, Z is left untouched and an empty list tells the caller that no cell
        // changed.
        if (files == null || files.Count == 0)
        {
            Console.WriteLine("There is no data files for interpolation!");
            return new List<int>();
        }

        // LC is the cell count; flags, Z and grid.Cells are all indexed 0 to LC-1 here, so Z must
        // hold at least LC values.
        int LC = grid.LC;

        bool[] flags = new bool[LC];
        if (polygons != null && polygons.Count > 0)
        {
            Console.WriteLine("Searching for cells inside polygons ...");

            // Find the number of polygon shapes
            int iCnt = 0;
            // iCnt counts every object, not only polylines, so the bar reaches 100 even when some
            // objects are skipped below.
            foreach (OverlayLayer ol in polygons)
                iCnt += ol.Objects.Count;

            int p = 0;
            if (progressBar1 != null)
            {
                progressBar1.Value = 0;
                progressBar1.Maximum = 100;
            }

            // Loop through each polygon to flag the grid cells located inside the polygon
            foreach (OverlayLayer ol in polygons)
                foreach (var polygon in ol.Objects)
                {
                    // A cell is flagged if its centre lies inside any polyline; cells already
                    // flagged by an earlier polygon are not tested again. Objects that are not
                    // Polyline3D only advance the progress count.
                    if (polygon is Polyline3D plo)
                        for (int i = 0; i < LC; i++)
                            if (!flags[i])
                            {
                                var p0 = new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, Z[i]);
                                if (PointInPolygon.CrossingsTest(p0, plo.Points, false))
                                    flags[i] = true;
                            }

                    p += 1;
                    if (progressBar1 != null && iCnt > 0)
                    {
                        // Example: with 4 shapes in total, the bar shows 50 after the second
                        // shape.
                        progressBar1.Value = (int)(100.0 * p / iCnt);
                        // The loop runs on the UI thread, so DoEvents is what lets the bar repaint
                        // between shapes.
                        Application.DoEvents();
                    }
                }
        }
        else
        {
            // No polygons means every cell takes part.
            for (int i = 0; i < LC; i++)
                flags[i] = true;
        }

        Console.WriteLine("Loading data points ...");
        // Used to compute and display progress
        long lngLengthTotal = 0;
        long lngLengthRead = 0;
        int fCount = 0;
        int pCount = 0;

        // Progress for the reading stage is measured against the summed file sizes.
        foreach (var fi in files)
            lngLengthTotal += fi.Size;

        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }

        // Lists to hold data
        var xData = new List<double>();
        var yData = new List<double>();
        var zData = new List<float>();

        // Read the files
        int p_perc = -1;
        foreach (var fi in files)
        {
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another handle has it
                // open for writing.
                using (var sr = new StreamReader(new FileStream(fi.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        var s1 = sr.ReadLine();
                        // ReadLine drops the line terminator, so 2 is added for CR LF; counting
                        // characters rather than bytes makes this an estimate, which is why the
                        // percentage is clamped below.
                        lngLengthRead += s1.Length + 2;
                        var values = s1.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries); // Split the string

                        // Only lines whose first three tokens parse as numbers become points;
                        // header or comment lines are skipped and extra columns are ignored.
                        if (values.Length > 2 &&
                            double.TryParse(values[0], out var dVal0) &&
                            double.TryParse(values[1], out var dVal1) &&
                            double.TryParse(values[2], out var dVal2))
                        {
                            xData.Add(dVal0);
                            yData.Add(dVal1);
                            // Coordinates stay double while the value is narrowed to float to
                            // match Z.
                            zData.Add((float)dVal2);

                            pCount += 1;
                        }

                        // Show progress
                        if (progressBar1 != null && lngLengthTotal > 0)
                        {
                            // Example: 5,000 of 20,000 counted characters gives 25.
                            int p = (int)(100L * lngLengthRead / lngLengthTotal);
                            if (p > 100)
                                p = 100;
                            // The bar and DoEvents are touched only when the whole percentage
                            // changes, not on every line.
                            if (p != p_perc)
                            {
                                progressBar1.Value = p;
                                Application.DoEvents();
                                p_perc = p;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failing file is reported and the loop moves on; points read from it before the
                // error stay in the lists.
                CommonLib.ShowReadWriteFileError(fi.Path, ex, true);
            }

            fCount += 1;
        }

        // Without any valid point Z is not changed and an empty list is returned.
        if (pCount == 0)
        {
            Console.WriteLine("No valid data points found in {0} file(s).", fCount);
            return new List<int>();
        }

        // Compute bounds
        double xMin = double.MaxValue;
        double xMax = double.MinValue;
        double yMin = double.MaxValue;
        double yMax = double.MinValue;
        for (int i = 0; i < pCount; i++)
        {
            if (xData[i] < xMin) xMin = xData[i];
            if (xData[i] > xMax) xMax = xData[i];
            if (yData[i] < yMin) yMin = yData[i];
            if (yData[i] > yMax) yMax = yData[i];
        }

        // Convert the list to arrays
        var xArr = xData.ToArray();
        var yArr = yData.ToArray();
        var zArr = zData.ToArray();

        xData = null;
        yData = null;
        zData = null;

        Console.WriteLine("Assigning data points to cells ...");

        // aSum and aCount hold, per cell, the running total and number of points the cell
        // contains.
        var aSum = new float[LC];
        var aCount = new int[LC];
        int pts = 0;
        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }

        // Loop through all grid cells to find data points inside each one
        int p_old = -1;
        // Every flagged cell is tested against every point, so the work grows as LC times pCount.
        for (int i = 0; i < LC; i++)
        {
            if (flags[i]) // Cell located inside polygon or no polygon provided
            {
                double xc = grid.Cells[i].Xc, yc = grid.Cells[i].Yc;
                // Every data point is tested, since a point may lie in a cell whose centre is
                // outside the data's extent.
                {
                    // Test each data point against this cell
                    for (int j = 0; j < pCount; j++)
                    {
                        // A point is added to each flagged cell whose Contains accepts it, so pts
                        // sums these per-cell counts.
                        if (grid.Cells[i].Contains(xArr[j], yArr[j], false))
                        {
                            aSum[i] += zArr[j];
                            aCount[i]++;
                        }
                    }
                    pts += aCount[i];
                }
            }

            if (progressBar1 != null && LC > 0)
            {
                // Example: with LC = 200, finishing cell index 99 gives 50.
                int p = (int)(100.0 * (i + 1) / LC);
                if (p != p_old)
                {
                    progressBar1.Value = p;
                    Application.DoEvents();
                    p_old = p;
                }
            }
        }

        Console.WriteLine("Computing new values ...");
        int cnt = 0;
        var flags2 = new List<int>();
        // A minPoints of zero or less becomes 1, which also keeps the division below from dividing
        // by zero.
        int minPoints_ = minPoints > 0 ? minPoints : 1;

        // Assign the new value
        for (int i = 0; i < LC; i++)
        {
            if ((flags[i]) && (aCount[i] >= minPoints_))
            {
                // Example: points 2, 3 and 7 in one cell give 12 / 3 = 4.
                Z[i] = aSum[i] / aCount[i];
                cnt += 1;
                // Only cells that were actually overwritten are returned, as zero-based indices;
                // flagged cells with too few points keep their old Z.
                flags2.Add(i);
            }
        }

        Console.WriteLine("Modified {0} cells using {1}/{2} points from {3} file(s).", cnt, pts, pCount, fCount);
        return flags2;
    }



    /// <summary>
    /// Records the data point as one of the nearest neighbors, per search sector, of each flagged cell within the search radius
    /// </summary>
    private static void ProcessDataPoint(EVRALIX.EFDC.Grid grid, double x, double y, float z, bool[] flags, ref double[,,] distances, ref float[,,] values, 
        double radius, int quads, int neighbors, double power)
    {
        // Ref parameters cannot be captured by the lambda, so local references to the same arrays
        // are used and written back at the end.
        double[,,] dist = distances;
        float[,,] val = values;
        // Sector is 2π / quads; with 8 quads each sector spans π/4, i.e. 45 degrees.
        double Sector = Math.PI / (0.5 * quads);
        int LC = grid.LC;

        // Each iteration writes only row i of the arrays, so parallel iterations never touch the
        // same slots; every point costs one pass over all LC cells.
        Parallel.For(0, LC, (int i) => {
            if (flags[i])
            {
                // Translate the XY coordinates so that the current cell's center becomes the origin of the coordinate system.
                double dx = x - grid.Cells[i].Xc;
                double dy = y - grid.Cells[i].Yc;

                // Compute the Euclidean distance of the data point from the current cell center
                double d = Math.Sqrt(dx * dx + dy * dy);

                // If the computed distance is smaller than the radius of interest, then
                if (d < radius)
                {
                    // Compute the angle between the current data points and the x-axis
                    double angle = Math.Atan2(dy, dx);

                    // Convert the angle to the index of its search sector
                    int q = (int)Math.Floor(angle / Sector);

                    // Correct the sector for angles in the lower half of the plane
                    if (angle < 0d) q += quads;

                    // Atan2 returns (-π, π]; with 8 quads a point at dx = -1, dy = -1 gives -3π/4,
                    // floor(-3) = -3, plus 8 = sector 5, and a point just below the x-axis gives
                    // -1 + 8 = 7, so q stays in 0 to quads-1.
                    if (neighbors < 2)
                    {
                        // Remembers the distance closest to cell; q is overall index of the quandrant of cell i
                        if (d < dist[i, q, 0])
                        {
                            // With a single neighbour only the closest point per sector is kept,
                            // replacing the stored one when nearer.
                            dist[i, q, 0] = d;
                            val[i, q, 0] = z;
                        }
                    }
                    else
                    {
                        // Step through the neighbor count
                        for (int s = 0; s < neighbors; s++)
                        {
                            // Each sector keeps its neighbours sorted by ascending distance; a
                            // point farther than all stored ones is dropped.
                            if (d < dist[i, q, s])
                            {
                                // Slide other distances and attached values down the list
                                for (int t = neighbors - 2; t >= s; t--)
                                {
                                    // Example with 3 neighbours holding distances 2, 5, 9 and a
                                    // new d = 4: s = 1, slot 2 takes 5, slot 1 takes 4, giving 2,
                                    // 4, 5 and losing 9.
                                    dist[i, q, t + 1] = dist[i, q, t];
                                    val[i, q, t + 1] = val[i, q, t];
                                }

                                // Save value in local variable that will be used to compute weighted average below
                                dist[i, q, s] = (float)d;
                                val[i, q, s] = z;
                                // The point is inserted once only, at the first slot it beats.
                                break;
                            }
                        }
                    }
                }
            }
        });

        // Reclaim scope for the arrays
        distances = dist;
        // The local references point at the same arrays, so this only restores the ref parameters.
        values = val;
    }


    /// <summary>
    /// Assigns the inverse distance weighted value of the stored neighbors to the flagged grid cells
    /// </summary>
    private static int UpdateGridCell(int LC, ref float[] Z, bool[] flags, ref double[,,] distances, ref float[,,] values,
        double RT, int quads, int neighbors, double power)
    {
        // a is the weight of one neighbour; sumWt and sumZWt are the weight total and the weighted
        // value total.
        double a, sumWt, sumZWt; // WT: weight factor for interpolation
        int cnt = 0;

        // Unflagged cells are never read or written, so their Z keeps its old value.
        for (int i = 0; i < LC; i++)
            if (flags[i])
            {
                // Initialize weight sums
                sumWt = sumZWt = 0.0;
        
                // Get a weighted average of values
                int validVals = 0;
                // Slots still holding NaN never received a point and add nothing.
                for (int j = 0; j < quads; j++)
                    for (int k = 0; k < neighbors; k++)
                        if (!float.IsNaN(values[i, j, k])) // Existing data point which really have values
                        {
                            double d = distances[i, j, k]; // Distance from cell's center to the data point
                            // Callers pass tol (1E-8) as RT here, so a point on the cell centre
                            // gets distance 1E-8 instead of zero: with power 3 its weight is 1E24
                            // and it dominates the average.
                            if (d < RT) d = RT;
                            d = Math.Pow(d, power); // Total distance (inverse distance weighting)
                            // If the power drives a tiny distance to zero, such as (1E-8)^50
                            // underflowing, the distance is reset to RT so the reciprocal stays
                            // finite.
                            if (d <= 0.0) d = RT;

                            a = 1.0 / d;
                            sumWt += a;
                            sumZWt += a * values[i, j, k];
                            validVals += 1;
                        }

                if (validVals > 0)
                {
                    // Example with power 3: neighbours at d = 1, z = 10 and d = 2, z = 20 get
                    // weights 1 and 0.125, giving (10 + 2.5) / 1.125 ≈ 11.11.
                    Z[i] = (float)(sumZWt / sumWt);
                    cnt += 1;
                }
            }

        // The count covers only cells that had at least one neighbour.
        return cnt;
    }


    /// <summary>
    /// If flagging grid cells by overlay polygons
    /// </summary>
    public static bool[] GetCells(EVRALIX.EFDC.Grid grid, ref float[] Z, List<OverlayLayer> polygons = null)
    {
        int LC = grid.LC;
        var flags = new bool[LC];
        Array.Clear(flags, 0, LC);

        // A null or empty list selects every cell.
        if (polygons == null || polygons.Count == 0)
        {
            for (int i = 0; i < LC; i++)
                flags[i] = true;
        }
        else
            // Loop through each polygon to flag the grid cells located within the polygon
            foreach (OverlayLayer ol in polygons)
                foreach (var polygon in ol.Objects)
                {
                    // Only Polyline3D objects are tested, each against the cell centres not yet
                    // flagged.
                    if (polygon is Polyline3D) // Should be a closed polyline
                    {
                        var plo = polygon as Polyline3D;
                        for (int i = 0; i < LC; i++)
                            if (!flags[i])
                            {
                                var p0 = new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, Z[i]);
                                if (PointInPolygon.CrossingsTest(p0, plo.Points, false))
                                    flags[i] = true;
                            }
                    }
                }

        // The returned flags are indexed by zero-based cell number.
        return flags;
    }

    public static List<int> Interpolate(EVRALIX.EFDC.Grid grid, ref float[] Z, List<FileItem> files, List<OverlayLayer> polygons = null, 
        ProgressBar progressBar1 = null, int quads = 8, int neighbors = 3, double power = 3)
    {
        float x, y;
        // RT = 1E8 serves both as the starting distance that any real point beats and as the
        // search radius in ProcessDataPoint, so every point within 1E8 units counts.
        double tol = 1E-8, RT = 1.0 / tol, Sector = Math.PI / (0.5 * quads); // Search radius/interpolation tolerance, search window sector
        int cntPts = 0, cntCells = 0;

        Console.WriteLine("Searching for points inside polygons ...");

        // Allocate memory for distances and values for each cell
        double[,,] distances = new double[grid.LC, quads, neighbors];
        // Memory grows as LC × quads × neighbors; 10,000 cells with 8 sectors and 3 neighbours
        // need 240,000 slots in each array.
        float[,,] values = new float[grid.LC, quads, neighbors];

        // Get the grid cell flags
        bool[] flags = GetCells(grid, ref Z, polygons);
        // flags2 lists every flagged cell, whether or not it later receives a value.
        var flags2 = new List<int>();

        // Initialize grid arrays
        for (int i = 0; i < grid.LC; i++)
            if (flags[i])
            {
                // Starting at RT means the first point in a sector always takes slot 0, and NaN
                // marks slots that UpdateGridCell must skip.
                for (int j = 0; j < quads; j++)
                    for (int k = 0; k < neighbors; k++)
                    {
                        distances[i, j, k] = RT; // How far away is the neighbor
                        values[i, j, k] = float.NaN;
                    }
                cntCells += 1;
                flags2.Add(i);
            }

        // Get the total file sizes
        long lngLengthRead = 0, lngLengthTotal = 0, pFile = 0;
        // pFile is the summed file size used as the denominator for progress.
        foreach (var ci in files)
            pFile += ci.Size;

        Console.WriteLine("Loading data points and searching for neighbours ...");
        if (progressBar1 != null) 
            progressBar1.Value = 0; // Used to compute and display progress

        // Process each file
        float value = 0.0f;
        // values2 stays null unless a .inp file is read, and that choice decides how Z is filled
        // at the end.
        float[,] values2 = null;
        foreach (var fi in files)
        {
            // For each input ASCII file
            if (fi.Ext.ToLower() == ".asc")
            {
                try
                {
                    using (var sr = new StreamReader(new FileStream(fi.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        var s1 = sr.ReadLine();
                        // Only files whose first line starts with NCOLS are read; each header
                        // value is taken from a fixed character offset after its keyword, so the
                        // six header lines must come in this order.
                        if (s1.StartsWith("NCOLS"))
                        {
                            // Read header
                            int ncols = Utilities.ParseInt(s1.Substring(6), 0);
                            s1 = sr.ReadLine();
                            int nrows = Utilities.ParseInt(s1.Substring(6), 0);
                            s1 = sr.ReadLine();
                            double xMin = Utilities.ParseDblSafe(s1.Substring(10), 0.0);
                            s1 = sr.ReadLine();
                            double yMin = Utilities.ParseDblSafe(s1.Substring(10), 0.0);
                            s1 = sr.ReadLine();
                            double cellSize = Utilities.ParseDblSafe(s1.Substring(9), 0.0);
                            s1 = sr.ReadLine();
                            float noValue = Utilities.ParseFltSafe(s1.Substring(13), 0.0f);

                            // totalLines counts values, not text lines: reading stops after ncols
                            // × nrows values however they are wrapped. The long product avoids int
                            // overflow.
                            long lineIndex = 0, totalLines = (long)ncols * (long)nrows;

                            // Read data line by line
                            while (!sr.EndOfStream && lineIndex < totalLines)
                            {
                                s1 = sr.ReadLine();
                                var strs = s1.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < strs.Length; i++)
                                {
                                    // Rows arrive in file order from the top row down to yMin.
                                    // Each cell centre sits half a cell in from its
                                    // edge; col 2 with cellSize 10 gives x = xMin + 25.
                                    int row = (int)(lineIndex / ncols);
                                    int col = (int)(lineIndex % ncols);
                                    x = (float)(xMin + (col + 0.5) * cellSize);
                                    // Example for y: with nrows = 100, row 0 (the first values
                                    // read) gets yMin + 99.5 × cellSize, the top row.
                                    y = (float)(yMin + (nrows - 1 - row + 0.5) * cellSize);
                                    value = Utilities.ParseFltSafe(strs[i], value);
                                    // Values equal to the header's no-data value are skipped and
                                    // do not count as points.
                                    if (value != noValue)
                                    {
                                        cntPts += 1;
                                        // Each grid value becomes one point and triggers a full
                                        // pass over all cells.
                                        ProcessDataPoint(grid, x, y, value, flags, ref distances, ref values, RT, quads, neighbors, power);
                                    }
                                    lineIndex += 1;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonLib.ShowReadWriteFileError(fi.Path, e, true);
                }
            }
            else if (fi.Ext.ToLower() == ".inp")
            {
                // values2 is sized to the grid's IC × JC before the file is read.
                ArrayResize.Resize2D(ref values2, grid.IC, grid.JC);
                try
                {
                    using (var sr = new StreamReader(new FileStream(fi.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        // i1 walks the IC rows and i2 the JC columns; i2 keeps growing across
                        // tokens on a line.
                        int i1 = 0, i2 = 0;
                        while (!sr.EndOfStream)
                        {
                            lngLengthTotal += 1;
                            var s1 = sr.ReadLine();
                            lngLengthRead += s1.Length;

                            var strs = s1.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var v in strs)
                            {
                                // A token that fails to parse, or falls beyond JC, still advances
                                // i2, so later values keep their positions.
                                if (float.TryParse(v, out value) && i1 < grid.IC && i2 < grid.JC)
                                    values2[i1, i2] = value;
                                i2 += 1;
                            }

                            // A new row starts only at the end of a text line that reached JC
                            // values; example with JC = 4, the line "1 2 3 4 5" stores four
                            // values, drops the fifth and moves to the next row.
                            if (i2 >= grid.JC)
                            {
                                i1 += 1;
                                i2 = 0;
                            }

                            if (i1 >= grid.IC && i2 >= grid.JC) // All grid point values have been read
                                break;

                            // Show progress
                            if (progressBar1 != null)
                            {
                                int p = (int)(100L * lngLengthRead / pFile);
                                progressBar1.Value = p > 100 ? 100 : p;
                                Application.DoEvents();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonLib.ShowReadWriteFileError(fi.Path, e, true);
                }
            }
            else // Other data files
            {
                try
                {
                    using (var sr = new StreamReader(new FileStream(fi.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        while (!sr.EndOfStream)
                        {
                            // Read data lines
                            lngLengthTotal += 1;
                            var s1 = sr.ReadLine();
                            lngLengthRead += s1.Length + 2;
                            var strs = s1.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                            // Coordinates are parsed as float here, which holds about seven
                            // significant digits; an x near 512345 is stored to the nearest
                            // 0.03125.
                            if (strs.Length > 2 && float.TryParse(strs[0], out x) && float.TryParse(strs[1], out y) && float.TryParse(strs[2], out value))
                            {
                                cntPts += 1;
                                ProcessDataPoint(grid, x, y, value, flags, ref distances, ref values, RT, quads, neighbors, power); 
                            }

                            // Show progress
                            if (progressBar1 != null)
                            {
                                int p = (int)(100L * lngLengthRead / pFile);
                                progressBar1.Value = p > 100 ? 100 : p;
                                Application.DoEvents();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonLib.ShowReadWriteFileError(fi.Path, e, true);
                }
            }
        }

        // Compute the new cell values
        Console.WriteLine("Computing new values ...");
        // When any .inp file was read, Z for every non-null cell is taken from values2 by its
        // one-based Col and Row, ignoring flags, and the neighbour search results are not used;
        // cntCells then stays the number of flagged cells.
        if (values2 == null)
            cntCells = UpdateGridCell(grid.LC, ref Z, flags, ref distances, ref values, tol, quads, neighbors, power);
        else
            foreach (Cell c in grid.Cells)
                if (c != null)
                    Z[c.ID - 1] = values2[c.Col - 1, c.Row - 1];

        // cntPts counts only points from .asc and plain data files.
        Console.WriteLine("Modified {0} cells using {1} data points from {2} files!", cntCells, cntPts, files.Count);

        // Unlike Average, the list holds all flagged cells, not only the changed ones.
        return flags2;
    }


    /// <summary>
    /// Interpolate the Domain for Bed, Fractions, Porosity, Density
    /// </summary>
    public static void InterpolateDomain(Model m_model, bool[] cells, SedimentModule m_sed, ScatterLayer data, int tKB, double[] xData, 
        double[] yData, double dRadius, ToolStripStatusLabel tsslDescription)
    {
        // For each bed layer k the order is thickness, fractions, porosity, then density; tKB is
        // the number of layers processed.
        for (int k = 0; k < tKB; k++)
        {
            // The fifth argument selects the property: 1 thickness, 2 porosity, 3 wet density.
            InterpolateDomainItem(m_model, cells, m_sed, data, tKB, 1, k, xData, yData, dRadius, tsslDescription); // Model Layers for Bed
            InterpolateDomainFraction(m_model, cells, m_sed, data, tKB, k, xData, yData, dRadius, tsslDescription); // Model Layers for Fractions
            InterpolateDomainItem(m_model, cells, m_sed, data, tKB, 2, k, xData, yData, dRadius, tsslDescription); // Model Layers for Porosity
            InterpolateDomainItem(m_model, cells, m_sed, data, tKB, 3, k, xData, yData, dRadius, tsslDescription); // Model Layers for Density
        }
    }


    /// <summary>
    /// Interpolate the Domain for Thickness, Porosity, Density
    /// </summary>
    public static void InterpolateDomainItem(Model m_model, bool[] cells, SedimentModule m_sed, ScatterLayer layer, 
        int tKB, int type, int k, double[] xData, double[] yData, double dRadius, ToolStripStatusLabel tsslDescription)
    {
        // Initialize the arrays
        float[] zData = new float[layer.Count];

        // Any other type leaves zData at zero and writes nothing, but still refreshes the status
        // text.
        if (type == 1) // Layer thickness
            tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Thickness.", k + 1);
        else if (type == 2) // Porosity
            tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Porosity.", k + 1);
        else if (type == 3) // Wet density
            tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Wet Density.", k + 1);

        // DoEvents lets the status label repaint before the long cell loop.
        Application.DoEvents();

        // Read values
        for (int i = 0; i < layer.Count; i++)
        {
            // Every object in the layer is cast to BedCore; zData[i] pairs with xData[i] and
            // yData[i], so callers must give coordinates in the same order as layer.Objects.
            var bedCore = (BedCore)layer.Objects[i];
            if (type == 1)
                zData[i] = bedCore.Layers[k].Thickness;
            else if (type == 2)
                zData[i] = bedCore.Layers[k].Porosity;
            else if (type == 3)
                zData[i] = bedCore.Layers[k].BulkDen;
        }

        // Process each cell
        for (int i = 0; i < m_model.Grid.LC; i++)
            if (cells[i])
            {
                // Grid.Cell takes a one-based index, while the sediment arrays use zero-based i.
                Cell c = m_model.Grid.Cell(i + 1); // Get the grid cell
                double x = c.Xc, y = c.Yc;
                // A MinDepthApply of zero disables the depth filter; otherwise only cells deeper
                // than it are written.
                if (m_model.SedimentBed.MinDepthApply == 0 || c.Depth > m_model.SedimentBed.MinDepthApply)
                {
                    if (type == 1)
                    {
                        // TopLayerIC is set to tKB only in the thickness pass, for each cell that
                        // passes the depth filter.
                        m_sed.TopLayerIC[i] = tKB; // Set the top layer property
                        // Each cell value is interpolated directly from the bed core samples
                        // within dRadius, using Interpolation2D's PowerInvDist and nQuads
                        // settings.
                        m_sed.ThicknessIC[i][k] = Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0.0f, dRadius,
                            Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                    }
                    else if (type == 2)
                        m_sed.PorosityIC[i][k] = Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0.0f, dRadius,
                            Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                    else if (type == 3)
                        m_sed.WetDensityIC[i][k] = Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0.0f, dRadius,
                            Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                }
            }
    }


    /// <summary>
    /// Interpolate the Domain for Fraction
    /// </summary>
    public static void InterpolateDomainFraction(Model m_model, bool[] cells, SedimentModule m_sed, ScatterLayer layer, 
        int tKB, int k, double[] xData, double[] yData, double dRadius, ToolStripStatusLabel tsslDescription)
    {
        // Initialize the arrays
        var zData = new float[layer.Count];
        // One pass is made for each index from 0 to NSXD-1, reading that index from each core's
        // Fractions.
        int nSXD = m_model.NSXD;

        tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Fractions.", k + 1);
        Application.DoEvents();

        // zData is reused for every pass and fully overwritten from the cores before each cell
        // loop.
        for (int i1 = 0; i1 < nSXD; i1++)
        {
            for (int i = 0; i < layer.Count; i++) // Read the data
            {
                var bedCore = (BedCore)layer.Objects[i];
                // Fractions is indexed by that pass index first and bed layer k second.
                zData[i] = bedCore.Fractions[i1, k];
            }

            // Loop through cells to interpolate
            for (int i = 0; i < m_model.Grid.LC; i++)
                if (cells[i])
                {
                    Cell c = m_model.Grid.Cell(i + 1); // Get the grid element
                    double x = c.Xc, y = c.Yc;
                    // The same depth filter as InterpolateDomainItem applies; results are narrowed
                    // to float before being stored.
                    if (m_model.SedimentBed.MinDepthApply == 0 || c.Depth > m_model.SedimentBed.MinDepthApply)
                        m_sed.FractionIC[i1][i][k] = (float)Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData, zData, 0.0f, dRadius,
                                Interpolation2D.PowerInvDist, 0, Interpolation2D.nQuads);
                }
        }
    }


    /// <summary>
    /// Interpolate the domain for Grid, poygons can be null
    /// </summary>
    public static int Grid_Interpolate(EVRALIX.EFDC.Grid grid, ref float[] Z, List<FileItem> files, 
        List<OverlayLayer> polygons = null, ProgressBar progressBar1 = null, 
        int quads = 8, int neighbors = 3, double power = 3)
    {
        float x, y;
        // As in Interpolate, RT = 1E8 is both the empty-slot distance and the search radius, and
        // tol clamps distances in UpdateGridCell.
        double tol = 1E-8, RT = 1.0 / tol, Sector = Math.PI / (0.5 * quads); // Search radius/interpolation tolerance, search window sector
        int cntPts = 0, cntCells = 0;

        int LC = grid.LC;
        Console.WriteLine("Searching for points inside polygons ...");

        bool[] flags = new bool[LC]; // Grid cell flags
        Array.Clear(flags, 0, LC);

        // Only null selects every cell; an empty list leaves every flag false, so no cell is
        // changed and 0 is returned.
        if (polygons == null)
        {
            for (int i = 0; i < LC; i++)
                flags[i] = true;
        }
        else
            foreach (OverlayLayer ol in polygons) // Loop through each polygon to flag the grid cells located within the polygon
                foreach (var p in ol.Objects)
                {
                    if (p is Polyline3D)
                    {
                        Polyline3D plo = p as Polyline3D;
                        for (int i = 0; i < LC; i++)
                            if (!flags[i])
                            {
                                // A cell is flagged when its centre lies inside any Polyline3D.
                                var p0 = new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, Z[i]);
                                if (PointInPolygon.CrossingsTest(p0, plo.Points, false))
                                    flags[i] = true;
                            }
                    }
                }

        // Initialize grid arrays
        double[,,] distances = new double[LC, quads, neighbors];
        // Both arrays are initialised only for flagged cells, the only rows ProcessDataPoint and
        // UpdateGridCell touch.
        float[,,] values = new float[LC, quads, neighbors];

        for (int i = 0; i < LC; i++)
            if (flags[i])
            {
                for (int j = 0; j < quads; j++)
                    for (int k = 0; k < neighbors; k++)
                    {
                        distances[i, j, k] = RT;
                        values[i, j, k] = float.NaN;
                    }
                // This count is replaced by UpdateGridCell's result at the end.
                cntCells += 1;
            }

        // Get the total file sizes
        long lngLengthRead = 0, lngLengthTotal = 0, pFile = 0;
        foreach (var ci in files)
            pFile += ci.Size;

        Console.WriteLine("Loading data points and searching for neighbours ...");
        if (progressBar1 != null)
            progressBar1.Value = 0; // Used to compute and display progress

        // Process each file
        float value = 0.0f;
        foreach (var fi in files)
        {
            if (fi.Ext.ToLower() == ".asc") // For each input ASCII file
            {
                try
                {
                    using (var sr = new StreamReader(new FileStream(fi.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        var s1 = sr.ReadLine();
                        // ASCII grids are parsed as in Interpolate: fixed-offset header, then
                        // ncols × nrows values placed at cell centres from the top row down.
                        if (s1.StartsWith("NCOLS"))
                        {
                            // Read header
                            int ncols = Utilities.ParseInt(s1.Substring(6), 0);
                            s1 = sr.ReadLine();
                            int nrows = Utilities.ParseInt(s1.Substring(6), 0);
                            s1 = sr.ReadLine();
                            double xMin = Utilities.ParseDblSafe(s1.Substring(10), 0.0);
                            s1 = sr.ReadLine();
                            double yMin = Utilities.ParseDblSafe(s1.Substring(10), 0.0);
                            s1 = sr.ReadLine();
                            double cellSize = Utilities.ParseDblSafe(s1.Substring(9), 0.0);
                            s1 = sr.ReadLine();
                            float noValue = Utilities.ParseFltSafe(s1.Substring(13), 0.0f);

                            long lineIndex = 0, totalLines = (long)ncols * (long)nrows;

                            // Read data line by line
                            while (!sr.EndOfStream && lineIndex < totalLines)
                            {
                                s1 = sr.ReadLine();
                                var strs = s1.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < strs.Length; i++)
                                {
                                    int row = (int)(lineIndex / ncols);
                                    int col = (int)(lineIndex % ncols);
                                    x = (float)(xMin + (col + 0.5) * cellSize);
                                    y = (float)(yMin + (nrows - 1 - row + 0.5) * cellSize);
                                    value = Utilities.ParseFltSafe(strs[i], value);
                                    if (value != noValue)
                                    {
                                        cntPts += 1;
                                        // Each non-missing grid value goes through the neighbour
                                        // search for all flagged cells.
                                        ProcessDataPoint(grid, x, y, value, flags, ref distances, ref values, RT, quads, neighbors, power);
                                    }

                                    lineIndex += 1;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonLib.ShowReadWriteFileError(fi.Path, e, true);
                }
            }
            else if (fi.Ext.ToLower() == ".bed" || fi.Ext.ToLower() == ".chi")
            {
                // These file types are skipped
            }
            else // Other data files
            {
                try
                {
                    using (var sr = new StreamReader(new FileStream(fi.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        // Read data lines
                        while (!sr.EndOfStream)
                        {
                            lngLengthTotal += 1;
                            var s1 = sr.ReadLine();
                            lngLengthRead += s1.Length + 2;
                            var strs = s1.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                            // Plain files need numeric x, y and value as the first three tokens,
                            // parsed as float.
                            if (strs.Length > 2 && float.TryParse(strs[0], out x) && float.TryParse(strs[1], out y) && float.TryParse(strs[2], out value))
                            {
                                cntPts += 1;
                                ProcessDataPoint(grid, x, y, value, flags, ref distances, ref values, RT, quads, neighbors, power);
                            }

                            // Show progress
                            if (progressBar1 != null)
                            {
                                int p = (int)(100L * lngLengthRead / pFile);
                                progressBar1.Value = p > 100 ? 100 : p;
                                Application.DoEvents();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    CommonLib.ShowReadWriteFileError(fi.Path, e, true);
                }
            }
        }

        // Compute the new cell values
        Console.WriteLine("Computing new values ...");
        // All points have been seen by now, so every sector list is final before weighting.
        cntCells = UpdateGridCell(LC, ref Z, flags, ref distances, ref values, tol, quads, neighbors, power);

        Console.WriteLine("Modified {0} cells using {1} data points from {2} files!", cntCells, cntPts, files.Count);
        // Returns the number of cells that received a value rather than a list of cells.
        return cntCells;
    }


    /// <summary>
    /// method 1 keeps the smallest value per cell, 2 the largest, and any other value takes each
    /// containing point in turn.
    /// </summary>
    public static List<int> SetValue(EVRALIX.EFDC.Grid grid, ref float[] Z, List<FileItem> files, List<OverlayLayer> polygons,
        ProgressBar progressBar1, int method)
    {
        int LC = grid.LC;

        // i. Select the MIN or MAX or both
        int count = 0;
        // action takes the new point value and the current cell value and returns the one to keep;
        // count counts replacements, so one cell lowered by three successive points adds 3.
        Func<float, float, float> action;
        // The lambdas capture count, so every accepted replacement is tallied across all cells.
        if (method == 1)
        {
            action = (newVal, oldVal) =>
            {
                if (newVal < oldVal)
                {
                    count++;
                    return newVal;
                }
                return oldVal;
            };
        }
        else if (method == 2)
        {
            action = (newVal, oldVal) =>
            {
                if (newVal > oldVal)
                {
                    count++;
                    return newVal;
                }
                return oldVal;
            };
        }
        else
        {
            action = (newVal, oldVal) =>
            {
                count++;
                return newVal;
            };
        }

        // flags marks cells inside the polygons; flags2 becomes the list of those cell indices.
        bool[] flags = new bool[LC];
        var flags2 = new List<int>();

        // ii. Get the grid cell flags
        if (polygons != null && polygons.Count > 0)
        {
            Console.WriteLine("Searching for cells inside polygons ...");

            // Find the number of polygon shapes
            int iCnt = 0;
            foreach (OverlayLayer ol in polygons)
                iCnt += ol.Objects.Count;

            int p = 0;
            if (progressBar1 != null)
            {
                progressBar1.Value = 0;
                progressBar1.Maximum = 100;
            }

            // Loop through each polygon to flag the grid cells located inside the polygon
            foreach (OverlayLayer ol in polygons)
            foreach (var polygon in ol.Objects)
            {
                if (polygon is Polyline3D plo)
                    for (int i = 0; i < LC; i++)
                        if (!flags[i])
                        {
                            // The polygon test uses a z of 0 for the cell centre.
                            var p0 = new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, 0.0);
                            if (PointInPolygon.CrossingsTest(p0, plo.Points, false))
                                flags[i] = true;
                        }

                p += 1;
                if (progressBar1 != null && iCnt > 0)
                {
                    progressBar1.Value = (int)(100.0 * p / iCnt);
                    Application.DoEvents();
                }
            }
        }
        else
        {
            for (int i = 0; i < LC; i++)
                flags[i] = true;
        }

        // flags2 holds every flagged cell and is returned even when no point is found.
        for (int i = 0; i < LC; i++)
            if (flags[i])
                flags2.Add(i);

        Console.WriteLine("Loading data points ...");

        // Used to compute and display progress
        long lngLengthTotal = 0, lngLengthRead = 0;
        int fCount = 0, pCount = 0; // Read(file) Count(data point)

        foreach (var fi in files)
            lngLengthTotal += fi.Size;

        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }

        // Lists to hold data
        var xData = new List<double>();
        var yData = new List<double>();
        var zData = new List<float>();

        // Read the files
        int p_perc = -1;
        foreach (var fi in files)
        {
            try
            {
                using (var sr = new StreamReader(new FileStream(fi.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        var s1 = sr.ReadLine();
                        lngLengthRead += s1.Length + 2;
                        var values = s1.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries); // Split the string

                        // Only lines with three numeric leading tokens become points.
                        if (values.Length > 2 &&
                            double.TryParse(values[0], out var dVal0) &&
                            double.TryParse(values[1], out var dVal1) &&
                            double.TryParse(values[2], out var dVal2))
                        {
                            xData.Add(dVal0);
                            yData.Add(dVal1);
                            zData.Add((float)dVal2);

                            pCount += 1;
                        }

                        // Show progress
                        if (progressBar1 != null && lngLengthTotal > 0)
                        {
                            int p = (int)(100L * lngLengthRead / lngLengthTotal);
                            if (p > 100)
                                p = 100;
                            if (p != p_perc)
                            {
                                progressBar1.Value = p;
                                Application.DoEvents();
                                p_perc = p;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fi.Path, ex, true);
            }

            fCount += 1;
        }

        // With no points Z is unchanged, but the flagged cells are still returned.
        if (pCount == 0)
        {
            Console.WriteLine("No valid data points found in {0} file(s).", fCount);
            return flags2;
        }

        // Compute bounds
        double xMin = double.MaxValue;
        double xMax = double.MinValue;
        double yMin = double.MaxValue;
        double yMax = double.MinValue;

        for (int i = 0; i < pCount; i++)
        {
            if (xData[i] < xMin) xMin = xData[i];
            if (xData[i] > xMax) xMax = xData[i];
            if (yData[i] < yMin) yMin = yData[i];
            if (yData[i] > yMax) yMax = yData[i];
        }

        // Convert the list to arrays
        var xArr = xData.ToArray();
        var yArr = yData.ToArray();
        var zArr = zData.ToArray();

        xData = null;
        yData = null;
        zData = null;

        // 3. Assigning data points to cells
        Console.WriteLine("Assigning data points to cells ...");

        // tmpZ starts as a copy of Z, so min or max also compares with the existing value: with
        // method 1, Z = 5 and points 7 and 3 give 3, while points 7 and 6 leave 5.
        var tmpZ = new float[LC];
        Array.Copy(Z, tmpZ, LC);
        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }

        // Loop through all grid cells to find data points inside each one
        int p_old = -1;
        int p_bin = 0, p_all = flags2.Count;
        // Only flagged cells are visited, each tested against every point.
        foreach (var i in flags2)
        {
            double xc = grid.Cells[i].Xc, yc = grid.Cells[i].Yc;
            // Every data point is tested, since a point may lie in a cell whose centre is
            // outside the data's extent.
            {
                // Test each data point against this cell
                for (int j = 0; j < pCount; j++)
                {
                    if (grid.Cells[i].Contains(xArr[j], yArr[j], false))
                    {
                        // Points are applied in file order, so for the replace-all method the last
                        // containing point read wins.
                        tmpZ[i] = action(zArr[j], tmpZ[i]);
                    }
                }
            }

            p_bin += 1;
            if (progressBar1 != null && p_all > 0)
            {
                int p = (int)(100.0 * p_bin / p_all);
                if (p != p_old)
                {
                    progressBar1.Value = p;
                    Application.DoEvents();
                    p_old = p;
                }
            }
        }

        // Z is written in one step after every cell is done, so it stays unchanged while cells are
        // processed.
        Array.Copy(tmpZ, Z, LC);
        // count is the number of replacements, which can exceed the number of changed cells.
        Console.WriteLine("Modified {0} cells using {1} data points from {2} file(s).", count, pCount, fCount);
        return flags2;
    }
}
