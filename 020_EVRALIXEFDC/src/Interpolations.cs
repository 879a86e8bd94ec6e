/*
 * Maps scattered or gridded data onto the cells of an EFDC model grid. Most grid methods first
 * mark the cells to change, either those whose centres fall inside any Polyline3D of the given
 * overlay layers or every cell. They then read text data files line by line and write new values
 * into the caller's Z array, indexed by zero-based cell number. Average and SetValue bin XYZ
 * points into the cells that contain them, while Interpolate and Grid_Interpolate collect
 * per-sector nearest points with ProcessDataPoint and turn them into inverse-distance weighted
 * values in UpdateGridCell. The InterpolateDomain methods fill sediment-bed initial conditions
 * layer by layer from bed-core data.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using OpenTK.Mathematics;

using Application = System.Windows.Forms.Application;


/// <summary>
/// All members are static and the class holds no fields, so each call works only on its arguments
/// and the arrays passed in.
/// </summary>
public class Interpolations
{
    /// <summary>
    /// Replaces Z of each selected cell with the mean of the XYZ points lying inside it and returns
    /// the indices of the cells it changed. Cells are selected by the polygons, or all cells when
    /// none are given. A cell changes only if it holds at least minPoints points. Example: points
    /// with z 2, 4 and 6 inside one cell give Z = 12 / 3 = 4. Every point is tested against every
    /// selected cell, so the cost grows with cells times points.
    /// </summary>
    public static List<int> Average(Grid grid, ref float[] Z, List<FileItem> files, List<OverlayLayer> polygons,
        System.Windows.Forms.ProgressBar progressBar1 = null, int minPoints = 0)
    {
        // Without input files nothing is read and Z is left unchanged; the empty list tells the
        // caller no cell was modified.
        if (files == null || files.Count == 0)
        {
            LimitedLogger.Log("There is no data files for interpolation!");
            return new List<int>();
        }
        int LC = grid.LC;
        // flags[i] marks cell i as a candidate; entries start false so that only polygon hits or
        // the no-polygon branch set them.
        bool[] flags = new bool[LC];

        // --- 1. Find cells that are inside Polygons ---
        if (polygons != null && polygons.Count > 0)
        {
            LimitedLogger.Log("Searching for cells inside polygons ...");
            // The total object count across all layers drives the progress percentage, one step
            // per object, including objects that are not polylines.
            int nObjects = 0;
            foreach (OverlayLayer p in polygons)
                nObjects += p.Objects.Count;
            int iPoly_all = 0;

            if (progressBar1 != null)
            {
                progressBar1.Value = 0;
                progressBar1.Maximum = 100;
            }

            foreach (OverlayLayer p in polygons)
                foreach (Object obj in p.Objects)
                {
                    Polyline3D pLine = obj as Polyline3D;
                    // Only Polyline3D objects act as selection polygons; other overlay objects are
                    // skipped but still counted for progress. Cells already flagged are not tested
                    // again, so a cell inside several polygons is set once.
                    if (pLine != null)
                        for (int i = 0; i < LC; i++)
                            if (!flags[i])
                                if (PointInPolygon.CrossingsTest(new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, Z[i]), pLine.Points))
                                    flags[i] = true;
                    // progress bar

                    iPoly_all++;
                    if (progressBar1 != null && nObjects > 0)
                    {
                        // Percent of polygon objects handled, e.g. 3 of 12 objects gives 25.
                        progressBar1.Value = (int)(100.0 * iPoly_all / (double)(nObjects));
                        Application.DoEvents();
                    }
                }
        }
        else
            for (int i = 0; i < LC; i++)
                flags[i] = true;

        // --- 2. Read input files and write to Sums and n variables ---
        LimitedLogger.Log("Loading data points ...");
        // size_total is the sum of file sizes and read_total an estimate of characters consumed;
        // they are used only for the progress ratio.
        long size_total = 0, read_total = 0;
        int number_files = 0, number_pts = 0;
        foreach (FileItem file in files)
            size_total += file.Size;

        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }

        // Points from all files are gathered into growable lists first because the total count is
        // unknown until every file is read.
        List<double> xKopt = new List<double>(), yKopt = new List<double>();
        List<float> zKopt = new List<float>();
        int lastProgressValue = -1;

        // --- 3. Load data points ---
        foreach (var file in files)
        {
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another process has it
                // open for writing.
                using (StreamReader sr = new StreamReader(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    while (!sr.EndOfStream)
                    {
                        var line = sr.ReadLine();
                        // Adds two for the line break that ReadLine strips; the estimate only
                        // feeds the progress bar and is capped at 100 below.
                        read_total += line.Length + 2;
                        string[] items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // A line counts as a point only if it has at least three fields and the
                        // first three all parse as numbers; headers and short lines are skipped
                        // silently, and fields after the third are ignored.
                        if (items.Length > 2 &&
                            double.TryParse(items[0], out double x) && double.TryParse(items[1], out double y) && double.TryParse(items[2], out double z))
                        {
                            // add values to list
                            xKopt.Add(x);
                            yKopt.Add(y);
                            zKopt.Add((float)z);
                            number_pts++;
                        }
                        
                        // progress bar
                        if (progressBar1 != null && size_total > 0)
                        {
                            // Example: 5,000 of 20,000 estimated characters read gives 25.
                            int progressValue = (int)(100L * read_total / size_total);
                            if (progressValue > 100)
                                progressValue = 100;
                            // The bar and DoEvents are touched only when the whole percent
                            // changes, so there are about a hundred UI refreshes per stage rather
                            // than one per line.
                            if (progressValue != lastProgressValue)
                            {
                                progressBar1.Value = progressValue;
                                Application.DoEvents();
                                lastProgressValue = progressValue;
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                // A file that fails to open or read is reported and skipped; points read from it
                // before the error stay in the lists, and the remaining files are still processed.
                CommonLib.ShowReadWriteFileError(file.Path, ex);
            }
            number_files++;
        }
        // If no file produced a valid point, Z is left untouched and an empty list is returned.
        if (number_pts == 0)
        {
            LimitedLogger.Log("No valid data points found in {0} file(s).", number_files);
            return new List<int>();
        }

        // Arrays give plain indexed access in the cell loop; the lists are released so they are no
        // longer referenced during that loop.
        var x_data = xKopt.ToArray();
        var y_data = yKopt.ToArray();
        var z_data = zKopt.ToArray();
        xKopt = null;
        yKopt = null;
        zKopt = null;

        // --- 4. Assign values to grid cells ---
        LimitedLogger.Log("Assigning data points to cells ...");
        // Per-cell accumulators; only flagged cells receive entries, the others stay zero.
        float[] sums = new float[LC];
        int[] counts = new int[LC];
        int total_counts = 0;

        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }
        lastProgressValue = -1;

        for (int i = 0; i < LC; i++)
        {
            if (flags[i])
            {
                    // Every loaded point is checked against this cell with Contains, so the cell
                    // accumulates each point that test accepts.
                    for (int pt = 0; pt < number_pts; pt++)
                        if (grid.Cells[i].Contains(x_data[pt], y_data[pt], false))
                        {
                            sums[i] += z_data[pt];
                            counts[i]++;
                        }
                // total_counts only feeds the log message; it is the number of point-in-cell
                // matches, not of distinct points.
                total_counts += counts[i];
            }

            // progress bar
            if (progressBar1 != null && LC > 0)
            {
                // Progress here is by cell, e.g. i = 49 of 200 cells gives (int)(100 * 50 / 200) =
                // 25.
                int progressValue = (int)(100.0 * (i + 1) / LC);
                if (progressValue != lastProgressValue)
                {
                    progressBar1.Value = progressValue;
                    Application.DoEvents();
                    lastProgressValue = progressValue;
                }
            }
        }

        LimitedLogger.Log("Computing new values ...");
        int nInterpolatedCells = 0;
        List<int> cells_interpolated = new List<int>();
        // A minPoints of 0 or less still requires one point, which also keeps the division below
        // away from a zero count.
        int min_points_local = minPoints > 0 ? minPoints : 1;
        for (int i = 0; i < LC; i++)
            if (flags[i] && counts[i] >= min_points_local)
            {
                Z[i] = sums[i] / counts[i];
                nInterpolatedCells++;
                cells_interpolated.Add(i);
            }
        // Reports changed cells, matched points out of all loaded points, and files attempted.
        LimitedLogger.Log("Modified {0} cells using {1}/{2} points from {3} file(s).", nInterpolatedCells, total_counts, number_pts, number_files);
        return cells_interpolated;
    }

    /// <summary>
    /// Offers one data point to every flagged cell as a neighbour candidate. Around each cell
    /// centre the plane is split into quads equal angular sectors. distances[i, sector, k] and
    /// values[i, sector, k] hold the k-th nearest point found so far in that sector, nearest at k =
    /// 0. Points at radius or beyond are ignored. Empty slots must be primed by the caller with a
    /// large distance and a NaN value; ProcessDataPoint's strict comparisons and UpdateGridCell's
    /// skipping rely on this.
    /// </summary>
    private static void ProcessDataPoint(Grid grid, double x, double y, float z, bool[] flags,
        ref double[,,] distances, ref float[,,] values, double radius, int quads, int neighbors, double power)
    {
        // The arrays are copied into locals because a lambda cannot capture ref parameters; both
        // names refer to the same arrays, so writes made in the loop reach the caller.
        double[,,] dist = distances;
        float[,,] val = values;
        // Sector width is 2π / quads; with the default of 8 this is π / 4, i.e. 45 degrees.
        double Sector = Math.PI / (0.5 * quads);
        int LC = grid.LC;
        // Each parallel iteration writes only row i of the arrays, so different cells never touch
        // the same slots.
        Parallel.For(0, LC, i =>
        {
            if (flags[i])
            {
                double dx = x - grid.Cells[i].Xc;
                double dy = y - grid.Cells[i].Yc;
                var dR = Math.Sqrt(dx * dx + dy * dy);
                if (dR < radius)
                {
                    // Atan2 gives the direction from the cell centre to the point, in the range
                    // (-π, π].
                    var angle = Math.Atan2(dy, dx);
                    // Example with quads = 8: an angle of 1.0 rad gives floor(1.0 / 0.785) = 1. An
                    // angle of -0.1 rad gives -1, which the next step turns into 7. Sectors thus
                    // run 0 to quads - 1 counter-clockwise from the positive x axis.
                    var sector = (int)(Math.Floor(angle / Sector));
                    if (angle < 0)
                        sector += quads;
                    // With fewer than two neighbours only slot 0 is kept, so each sector just
                    // tracks its single nearest point.
                    if (neighbors < 2)
                    {
                        // if closest neighbor to cell center is point
                        if (dR < dist[i, sector, 0])
                        {
                            dist[i, sector, 0] = dR;
                            val[i, sector, 0] = z;
                        }
                    }
                    else
                    {
                        // sorted insert into arr[0..count] where arr[0] is closest distance
                        for (int k = 0; k < neighbors; k++)
                            if (dR < dist[i, sector, k])
                            {
                                // if closest neighbor to cell center is point, move other neighbors up one index to make room for point
                                for (int j = neighbors - 2; j >= (k); j--)
                                {
                                    // Shifting from the second-to-last slot downwards drops the
                                    // farthest entry and opens slot k. Example with neighbors = 3
                                    // and distances [2, 5, 1e8]: a point at 3 fails at k = 0 and
                                    // matches at k = 1. Slot 1 moves to slot 2, and the row
                                    // becomes [2, 3, 5].
                                    dist[i, sector, j + 1] = dist[i, sector, j];
                                    val[i, sector, j + 1] = val[i, sector, j];
                                }
                                // The break stops at the first slot the point beats, so it is
                                // inserted once in sorted position; a point at a distance equal to
                                // one already stored goes after it.
                                dist[i, sector, k] = (float)dR;
                                val[i, sector, k] = z;
                                break;
                            }
                    }
                }
            }
        });
        // Reassigning the refs keeps the parameters pointing at the arrays that were filled.
        distances = dist;
        values = val;
    }

    // Calculate new values for the grid cells using the collected points.
    private static int UpdateGridCell(int LC, ref float[] Z, bool[] flags, ref double[,,] distances, ref float[,,] values,
        double RT, int quads, int neighbors, double power)
    {
        // Counts flagged cells that received at least one neighbour; this is the return value.
        int nInterpolatedCells = 0; 
        double dist, numerator, denominator;
        for (int i = 0; i < LC; i++)
        {
            if (flags[i])
            {
                // Inverse-distance weighting: each stored neighbour gets weight 1 / d^power, and
                // the cell value is Σ(w·z) / Σw over all sectors and slots. Example with power 3
                // and neighbours at distances 1 and 2 with values 10 and 20: weights are 1 and
                // 0.125, so Z = (10 + 2.5) / 1.125 ≈ 11.11.
                denominator = 0.0;          
                numerator = 0.0;            
                int iPts = 0;       
                for (int q = 0; q < quads; q++)
                {
                    for (int k = 0; k < neighbors; k++)
                    {
                        // NaN marks a slot that never received a point, so empty slots add no
                        // weight.
                        if (!(float.IsNaN(values[i, q, k])))
                        {
                            dist = distances[i, q, k];
                            // Distances below RT are raised to RT, so a point on the cell centre
                            // gets a very large but finite weight instead of a division by zero.
                            if (dist < RT) dist = RT;
                            dist = Math.Pow(dist, power);
                            // If the power drives the result to zero or below, e.g. by underflow
                            // with a large power, RT is used as the divisor instead.
                            if (dist <= 0) dist = RT;

                            dist = 1.00 / dist;      // Calc 1/(x**p) 
                            denominator += dist;     // Sum 1/(x**p) 
                            numerator += dist * values[i, q, k];  // Sum (value*(1/(x**p))) 
                            iPts++;     // Count locations used 
                        }
                    }
                }
                // Cells with no neighbour in any sector keep their previous Z and are not counted.
                if (iPts > 0)
                {
                    Z[i] = (float)(numerator / denominator); // Assign value 
                    nInterpolatedCells++;
                }
            }
        }
        return nInterpolatedCells;
    }

    /// <summary>
    /// Returns one flag per cell. A flag is true where the cell centre lies inside any Polyline3D
    /// of the given layers, or true for every cell when polygons is null or empty. Z[i] is only
    /// read, as the third coordinate of each test point, so Z must have at least LC entries.
    /// </summary>
    public static bool[] GetCells(Grid grid, ref float[] Z, List<OverlayLayer> polygons = null)
    {
        int LC = grid.LC;
        bool[] flags = new bool[LC];
        Array.Clear(flags, 0, LC);
        // 1. Find cells that are inside Polygons
        if (polygons == null || polygons.Count == 0)    // no polygon
            for (int i = 0; i < LC; i++)
                flags[i] = true;
        else
            foreach (OverlayLayer p in polygons)   // for all polygons
                foreach (var obj in p.Objects)
                    if (obj is Polyline3D) // process all polylines 3D
                    {
                        var poly_line = obj as Polyline3D;
                        // Flagged cells are skipped, so later polygons only test cells not yet
                        // found.
                        for (int i = 0; i < LC; i++)    // for all cells
                            if (!flags[i])
                                if (PointInPolygon.CrossingsTest(new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, Z[i]), poly_line.Points))
                                    flags[i] = true;
                    }
        return flags;
    }

    /// <summary>
    /// Fills flagged cells by inverse-distance weighting of up to neighbors nearest points in each
    /// of quads sectors and returns every flagged cell index. Input files are handled by extension.
    /// A .asc ASCII grid has its cell centres turned into points, a .inp value table is copied
    /// directly onto grid cells, and anything else is read as XYZ lines. The list also holds
    /// flagged cells that end up with no neighbour and keep their old Z.
    /// </summary>
    public static List<int> Interpolate(Grid grid, ref float[] Z, List<FileItem> files, List<OverlayLayer> polygons = null, System.Windows.Forms.ProgressBar progressBar1 = null, int quads = 8, int neighbors = 3, double power = 3.0)
    {
        float z = 0;
        // RT is the smallest distance used in the weighting. Its reciprocal, 1e8, primes the empty
        // slots and also serves as the search radius passed to ProcessDataPoint.
        double RT = 0.00000001; // radius of influence
        double nearestDist = 1 / RT;               // Flag minimum distance to cell center
        double Sector = Math.PI / (0.5 * quads);  // Angle of circumferencial sector 
        int nInterpolatedPoints = 0;
        int LC = grid.LC;
        int nInterpolatedCells = 0;

        // 1. Find cells that are inside Polygons
        LimitedLogger.Log("Searching for points inside polygons ...");
        // Per-cell, per-sector, per-neighbour tables of LC × quads × neighbors entries each, e.g.
        // 10,000 cells × 8 × 3 = 240,000 doubles and as many floats.
        double[,,] dist = new double[LC, quads, neighbors]; // Grid distances 
        float[,,] arr = new float[LC, quads, neighbors];  // Grid values 
        var flags = GetCells(grid, ref Z, polygons);
        List<int> cells_interpolated = new List<int>();
        for (int i = 0; i < LC; i++)    // for all cells
        {
            if (flags[i])                     // if inside an polygon
            {
                // Priming each slot of a flagged cell with distance 1e8 and NaN lets the first
                // real point win the strict comparison in ProcessDataPoint and lets UpdateGridCell
                // skip slots that stay empty. Unflagged cells keep zeros and are never read.
                for (int q = 0; q < quads; q++)
                    for (int k = 0; k < neighbors; k++)
                    {
                        dist[i, q, k] = nearestDist;
                        arr[i, q, k] = float.NaN;
                    }
                // Here the count is of flagged cells; on the weighted path it is replaced by
                // UpdateGridCell's result.
                nInterpolatedCells++;
                cells_interpolated.Add(i);
            }
        }

        // --- 2. Read input files and write to Sums and n variables ---
        long size_total = 0, read_total = 0;

        foreach (FileItem file in files)
            size_total += file.Size;

        LimitedLogger.Log("Loading data points and searching for neighbours ...");

        if (progressBar1 != null)
            progressBar1.Value = 0;
        // arrd stays null unless a .inp file is seen; a non-null arrd later selects direct copying
        // instead of weighting.
        float[,] arrd = null;
        foreach (FileItem file in files)
        {
            // The extension test is case-insensitive through ToLower.
            if (file.Ext.ToLower() == ".asc") // ESRI ASCII format
                try
                {
                    using (StreamReader sr = new StreamReader(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        string str = sr.ReadLine();
                        // The file must start with NCOLS, and the next five lines are taken in
                        // fixed order as nrows, xllcorner, yllcorner, cellsize and the no-data
                        // value. Each value starts at a fixed offset equal to its keyword length
                        // plus one, e.g. 10 for "XLLCORNER ". A file whose first line does not
                        // start with NCOLS adds no points and gives no message.
                        if (str.StartsWith("NCOLS"))
                        {
                            int ncols = Parse.ParseInt(str.Substring(6));
                            str = sr.ReadLine();
                            int nrows = Parse.ParseInt(str.Substring(6));
                            str = sr.ReadLine();
                            double xllcorner = Parse.ParseDblSafe(str.Substring(10));
                            str = sr.ReadLine();
                            double yllcorner = Parse.ParseDblSafe(str.Substring(10));
                            str = sr.ReadLine();
                            double cellsize = Parse.ParseDblSafe(str.Substring(9));
                            str = sr.ReadLine();
                            float NODATA_value = Parse.ParseFltSafe(str.Substring(13));

                            long ct = 0; // reading how many cells
                            // rct is computed in long so ncols × nrows cannot overflow int;
                            // reading stops after that many values even if the file holds more.
                            long rct = (long)ncols * nrows;
                            while (!sr.EndOfStream && ct < rct)
                            {
                                str = sr.ReadLine();
                                string[] parts = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < parts.Length; i++)
                                {
                                    // ct is a running value index across lines, so a grid row may
                                    // be split or joined across text lines; jj is the row counted
                                    // from the top and ii the column.
                                    int jj = (int)(ct / ncols);
                                    int ii = (int)(ct % ncols);
                                    double x = xllcorner + (ii + 0.5) * cellsize;       // cell x
                                    // Rows are stored top first, so y counts down from the top.
                                    // Example with yllcorner 0, cellsize 10 and nrows 4: jj = 0
                                    // gives y = (4 - 1 - 0 + 0.5) × 10 = 35, the centre of the top
                                    // row, and ii = 0 gives x = 5.
                                    double y = yllcorner + (nrows - 1 - jj + 0.5) * cellsize;       // cell y
                                    z = Parse.ParseFltSafe(parts[i], z, "");        // cell value
                                    // Values equal to the no-data marker are skipped but still
                                    // advance ct, which keeps the positions of later values
                                    // correct.
                                    if (z != NODATA_value)
                                    {
                                        nInterpolatedPoints++; 
                                        ProcessDataPoint(grid, x, y, z, flags, ref dist, ref arr, nearestDist, quads, neighbors, power);
                                    }
                                    ct++;   // increment cells read
                                }
                            }
                        }
                    }
                    // Moves on to the next file; .asc reading does not add to read_total.
                    continue;
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(file.Path, ex);
                    continue;
                }
            else if (file.Ext.ToLower() == ".inp")
            {
                // arrd is sized grid.IC by grid.JC before each .inp file is read.
                ArrayResize.Resize2D(ref arrd, grid.IC, grid.JC);
                // EFDC GRID file format .inp 11.22
                // line : free ordered cell values (all on one line) in sequence of i * j
                try
                {
                    using (StreamReader sr = new StreamReader(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        // ir and jr are the target indices; values fill the second index first.
                        int ir = 0;  // reading order by line
                        int jr = 0;
                        while (!sr.EndOfStream)
                        {
                            read_total++;
                            var line = sr.ReadLine();
                            read_total += line.Length;
                            string[] items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var item in items)
                            {
                                // jr advances for every item whether it parses or not, so an
                                // unparsable entry leaves its slot unwritten and does not shift
                                // later values.
                                if (float.TryParse(item, out z))
                                {
                                    // Items beyond the grid bounds are read but discarded.
                                    if (ir < grid.IC && jr < grid.JC)
                                    {
                                        arrd[ir, jr] = z;
                                    }
                                }
                                jr++;
                            }
                            // The first index advances only at the end of a text line that brought
                            // jr to JC or more. Each line is thus read as one row: extra items on
                            // it are dropped, and a short line continues the same row on the next
                            // line.
                            if (jr >= grid.JC)
                            {
                                ir++;
                                jr = 0;
                            }
                            if (ir >= grid.IC && jr >= grid.JC)
                                break;
                            // progress bar
                            if (progressBar1 != null)
                            {
                                // read_total counts each line's length plus one; the percentage is
                                // capped at 100.
                                int percent_value = (int)(100 * read_total / size_total);
                                progressBar1.Value = percent_value > 100 ? 100 : (int)percent_value;
                                Application.DoEvents();
                            }

                        }
                    }
                    continue;
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(file.Path, ex);
                    continue;
                }
            }
            else
                try
                {
                    // XYZ format fallback
                    using (StreamReader sr = new StreamReader(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        while (!sr.EndOfStream)
                        {
                            read_total++;
                            var line = sr.ReadLine();
                            read_total += line.Length + 2;
                            string[] items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            // Same three-column rule as Average, but each accepted point goes
                            // straight to ProcessDataPoint instead of being stored.
                            if (items.Length > 2 &&
                                double.TryParse(items[0], out var x) && double.TryParse(items[1], out var y) && float.TryParse(items[2], out z))
                            {
                                nInterpolatedPoints++;  // zählt die interpolierten Punkte
                                ProcessDataPoint(grid, x, y, z, flags, ref dist, ref arr, nearestDist, quads, neighbors, power);
                            }
                            // progress bar
                            if (progressBar1 != null)
                            {
                                int percent_value = (int)(100 * read_total / size_total);
                                progressBar1.Value = percent_value > 100 ? 100 : (int)percent_value;
                                Application.DoEvents();
                            }
                        }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(file.Path, ex);
                }

        }

        // 3. Calculate new values for the grid cells using the collected Sums and n variables.
        LimitedLogger.Log("Computing new values ...");
        // When any .inp file was read, Z comes from arrd for every non-null grid cell, regardless
        // of the polygon flags, and the neighbour tables are not used. Otherwise weighted values
        // are computed for the flagged cells.
        if(arrd == null)
            nInterpolatedCells = UpdateGridCell(LC, ref Z, flags, ref dist, ref arr, RT, quads, neighbors, power);
        else
            foreach(var cell in grid.Cells)
                if(cell != null)
                    Z[cell.ID - 1] = arrd[cell.Col-1, cell.Row - 1];

        LimitedLogger.Log("Modified {0} cells using {1} data points from {2} files!", nInterpolatedCells, nInterpolatedPoints, files.Count);
        // This is the set of flagged cells built at the start, not only the cells that received a
        // new value.
        return cells_interpolated;
    }

    /// <summary>
    /// Fills the sediment-bed initial conditions for each of tKB bed layers in turn: thickness,
    /// then fractions, then porosity, then wet density. cells selects the grid cells to fill, and
    /// xData and yData hold the core positions in the same order as data.Objects.
    /// </summary>
    public static void InterpolateDomain(Model m_model, bool[] cells, SedimentModule m_sed, ScatterLayer data,
        int tKB, double[] xData, double[] yData, double dRadius,
        System.Windows.Forms.ToolStripStatusLabel tsslDescription)
    {
        for (int ik = 0; ik < tKB; ik++)
        {
            InterpolateDomainItem(m_model, cells, m_sed, data, tKB, 1, ik,
                xData, yData, dRadius, tsslDescription);
            InterpolateDomainFraction(m_model, cells, m_sed, data, tKB, ik,
                xData, yData, dRadius, tsslDescription);
            InterpolateDomainItem(m_model, cells, m_sed, data, tKB, 2, ik,
                xData, yData, dRadius, tsslDescription);
            InterpolateDomainItem(m_model, cells, m_sed, data, tKB, 3, ik,
                xData, yData, dRadius, tsslDescription);
        }
    }

    /// <summary>
    /// Interpolates one bed-core property of layer k onto the selected cells: type 1 thickness,
    /// type 2 porosity, type 3 BulkDen stored as wet density. Every object in layer is cast to
    /// BedCore, so any other object type throws InvalidCastException. Any other type value leaves
    /// zData at zero and writes nothing.
    /// </summary>
    public static void InterpolateDomainItem(Model m_model, bool[] cells, SedimentModule m_sed, ScatterLayer layer,
        int tKB, int type, int k, double[] xData, double[] yData, double dRadius,
        System.Windows.Forms.ToolStripStatusLabel tsslDescription)
    {
        // One value per core, aligned by index with xData and yData.
        float[] zData = new float[layer.Objects.Count];

        if (type == 1)
            tsslDescription.Text =
                string.Format("Layer: {0} , Interpolating Model Layers for Thickness.", k + 1);
        else if (type == 2)
            tsslDescription.Text =
                string.Format("Layer: {0} , Interpolating Model Layers for Porosity.", k + 1);
        else if (type == 3)
            tsslDescription.Text =
                string.Format("Layer: {0} , Interpolating Model Layers for Wet Density.", k + 1);
        // DoEvents lets the status label repaint before the long loop.
        Application.DoEvents();

        for (int ip = 0; ip < layer.Objects.Count; ip++)
        {
            BedCore bed = (BedCore)layer.Objects[ip];
            if (type == 1)
                zData[ip] = bed.Layers[k].Thickness;
            else if (type == 2)
                zData[ip] = bed.Layers[k].Porosity;
            else if (type == 3)
                zData[ip] = bed.Layers[k].BulkDen;
        }

        // Interpolate points onto model domain
        for (int i = 0; i < m_model.Grid.LC; i++)
            if (cells[i])
            {
                // Grid.Cell takes a 1-based number, hence i + 1, while cells and the IC arrays are
                // indexed from zero.
                Cell c = m_model.Grid.Cell(i + 1);
                double x = c.Xc;
                double y = c.Yc;
                // A MinDepthApply of 0 applies to every selected cell; otherwise only cells deeper
                // than it are filled, and shallower cells keep their existing values.
                if (m_model.SedimentBed.MinDepthApply == 0 ||
                    c.Depth > m_model.SedimentBed.MinDepthApply)
                {
                    if (type == 1)
                    {
                        // The thickness pass also records tKB as the cell's top layer; the same
                        // value is written again on each layer pass.
                        m_sed.TopLayerIC[i] = tKB;
                        m_sed.ThicknessIC[i][k] =
                            Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData,
                                zData, 0.0F, dRadius, Interpolation2D.PowerInvDist, 0,
                                Interpolation2D.nQuads);
                    }
                    else if (type == 2)
                        m_sed.PorosityIC[i][k] = Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData,
                                zData, 0.0F, dRadius, Interpolation2D.PowerInvDist, 0,
                                Interpolation2D.nQuads);
                    else if (type == 3)
                        m_sed.WetDensityIC[i][k] = Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData,
                                zData, 0.0F, dRadius, Interpolation2D.PowerInvDist, 0,
                                Interpolation2D.nQuads);
                }
            }
    }

    /// <summary>
    /// Interpolates the fraction of each of m_model.NSXD classes in bed layer k onto the selected
    /// cells and stores it in FractionIC[class][cell][k]. Cell selection and the depth rule are the
    /// same as in InterpolateDomainItem.
    /// </summary>
    public static void InterpolateDomainFraction(Model m_model, bool[] cells, SedimentModule m_sed, ScatterLayer layer,
        int tKB, int k, double[] xData, double[] yData, double dRadius,
        System.Windows.Forms.ToolStripStatusLabel tsslDescription)
    {
        int nStr = m_model.NSXD;
        // zData is reused for every class and fully overwritten before each pass.
        float[] zData = new float[layer.Objects.Count];

        tsslDescription.Text = string.Format("Layer: {0} , Interpolating Model Layers for Fractions.", k + 1);
        Application.DoEvents();

        for (int iStr = 0; iStr < nStr; iStr++)
        {
            for (int ip = 0; ip < layer.Objects.Count; ip++)
            {
                BedCore bed = (BedCore)layer.Objects[ip];
                // Fractions is indexed by class first, then layer.
                zData[ip] = bed.Fractions[iStr, k];
            }

            // Interpolate points onto model domain
            for (int i = 0; i < m_model.Grid.LC; i++)
                if (cells[i])
                {
                    Cell c = m_model.Grid.Cell(i + 1);
                    double x = c.Xc;
                    double y = c.Yc;
                    if (m_model.SedimentBed.MinDepthApply == 0 ||
                        c.Depth > m_model.SedimentBed.MinDepthApply)
                    {
                        // The interpolated result is cast to float for storage.
                        m_sed.FractionIC[iStr][i][k] =
                            (float)Interpolation2D.Interpolate_XYZ_Field(x, y, xData, yData,
                                zData, 0.0F, dRadius, Interpolation2D.PowerInvDist, 0,
                                Interpolation2D.nQuads);
                    }
                }
        }
    }

    /// <summary>
    /// Uses the same neighbour search and inverse-distance weighting as Interpolate, but returns
    /// the number of cells that received a value instead of a list. It has no .inp table path and
    /// skips .bed and .chi files. All cells are selected only when polygons is null.
    /// </summary>
    public static int Grid_Interpolate(Grid grid, ref float[] Z, List<FileItem> files, List<OverlayLayer> polygons = null, System.Windows.Forms.ProgressBar progressBar1 = null, int quads = 8, int neighbors = 3, double power = 3.0)
    {
        float z = 0;
        double SmallNum = 0.00000001;
        double nearestDist = 1 / SmallNum;               // Flag minimum distance to cell center
        double Sector = Math.PI / (0.5 * quads);  // Angle of circumferencial sector 
        int nInterpolatedPoints = 0;
        int LC = grid.LC;
        int nInterpolatedCells = 0;

        // 1. Find cells that are inside Polygons
        LimitedLogger.Log("Searching for points inside polygons ...");
        bool[] flags = new bool[LC];
        Array.Clear(flags, 0, LC);

        // Only null means no polygon here: with an empty list the loop below finds no polylines,
        // every flag stays false, and nothing is changed.
        if (polygons == null)
            for (int i = 0; i < LC; i++)
                flags[i] = true;
        else
            foreach (OverlayLayer p in polygons)
                foreach (var obj in p.Objects)
                    if (obj is Polyline3D)
                    {
                        var poly_line = obj as Polyline3D;
                        for (int i = 0; i < LC; i++)
                            if (!flags[i])
                                if (PointInPolygon.CrossingsTest(new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, Z[i]), poly_line.Points))
                                    flags[i] = true;
                    }

        // Same table layout and priming as Interpolate.
        double[,,] dist = new double[LC, quads, neighbors]; // Grid distances 
        float[,,] arr = new float[LC, quads, neighbors];  // Grid values 

        for (int i = 0; i < LC; i++)
        {
            if (flags[i])
            {
                for (int q = 0; q < quads; q++)
                    for (int k = 0; k < neighbors; k++)
                    {
                        dist[i, q, k] = nearestDist;
                        arr[i, q, k] = float.NaN;
                    }
                // This count of flagged cells is replaced by UpdateGridCell's result at the end.
                nInterpolatedCells++;
            }
        }

        // --- 2. Read input files and write to Sums and n variables ---
        long size_total = 0, read_total = 0;

        foreach (FileItem file in files)
            size_total += file.Size;

        LimitedLogger.Log("Loading data points and searching for neighbours ...");

        if (progressBar1 != null)
            progressBar1.Value = 0;
        foreach (FileItem file in files)
        {
            // ASCII grids are parsed as in Interpolate: fixed header offsets, values placed top
            // row first, no-data values skipped.
            if (file.Ext.ToLower() == ".asc")
                try
                {// ESRI ASCII format
                    using (StreamReader sr = new StreamReader(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        string str = sr.ReadLine();
                        if (str.StartsWith("NCOLS"))
                        {
                            int ncols = Parse.ParseInt(str.Substring(6));
                            str = sr.ReadLine();
                            int nrows = Parse.ParseInt(str.Substring(6));
                            str = sr.ReadLine();
                            double xllcorner = Parse.ParseDblSafe(str.Substring(10));
                            str = sr.ReadLine();
                            double yllcorner = Parse.ParseDblSafe(str.Substring(10));
                            str = sr.ReadLine();
                            double cellsize = Parse.ParseDblSafe(str.Substring(9));
                            str = sr.ReadLine();
                            float NODATA_value = Parse.ParseFltSafe(str.Substring(13));

                            long ct = 0; // reading how many cells
                            long rct = (long)ncols * nrows;
                            while (!sr.EndOfStream && ct < rct)
                            {
                                str = sr.ReadLine();
                                string[] parts = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < parts.Length; i++)
                                {
                                    int jj = (int)(ct / ncols);
                                    int ii = (int)(ct % ncols);
                                    double x = xllcorner + (ii + 0.5) * cellsize;       // cell x
                                    double y = yllcorner + (nrows - 1 - jj + 0.5) * cellsize;       // cell y
                                    z = Parse.ParseFltSafe(parts[i], z);        // cell value
                                    if (z != NODATA_value)
                                    {
                                        nInterpolatedPoints++; 
                                        ProcessDataPoint(grid, x, y, z, flags, ref dist, ref arr, nearestDist, quads, neighbors, power);
                                    }
                                    ct++;   // increment cells read
                                }
                            }
                        }


                    }
                    continue;
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(file.Path, ex);
                    continue;
                }
            else if(file.Ext.ToLower() == ".bed" || file.Ext.ToLower() == ".chi")
            {
                // BedCores break the programm, if this format is used, but works fine with other formats (>.asc)
                continue;
            }
            else
                try
                {
                    // XYZ format fallback
                    using (StreamReader sr = new StreamReader(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        while (!sr.EndOfStream)
                        {
                            // Each line adds its length plus two to the progress estimate.
                            var line = sr.ReadLine();
                            read_total += line.Length + 2;
                            string[] items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (items.Length > 2 &&
                                double.TryParse(items[0], out var x) && double.TryParse(items[1], out var y) && float.TryParse(items[2], out z))
                            {
                                nInterpolatedPoints++;  // zählt die interpolierten Punkte
                                ProcessDataPoint(grid, x, y, z, flags, ref dist, ref arr, nearestDist, quads, neighbors, power);
                            }
                            // progress bar
                            if (progressBar1 != null)
                            {
                                // size_total is the summed file size; the result is capped at 100
                                // because the character estimate can run past it.
                                int percent_value = (int)(100 * read_total / size_total);
                                progressBar1.Value = percent_value > 100 ? 100 : (int)percent_value;
                                Application.DoEvents();
                            }
                        }
                }
                catch (Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(file.Path, ex);

                }
        }

        // 3. Calculate new values for the grid cells using the collected Sums and n variables.
        LimitedLogger.Log("Computing new values ...");
        // Only flagged cells with at least one neighbour get a new value; their count is returned.
        nInterpolatedCells = UpdateGridCell(LC, ref Z, flags, ref dist, ref arr, SmallNum, quads, neighbors, power);

        LimitedLogger.Log("Modified {0} cells using {1} data points from {2} files!", nInterpolatedCells, nInterpolatedPoints, files.Count);
        return nInterpolatedCells;
    }

    /// <summary>
    /// Overwrites selected cells using the XYZ points inside them, combined by method. Method 1
    /// keeps the smaller of point and current value and method 2 the larger. Any other value takes
    /// each point in turn, so the last matching point read wins. Returns every selected cell index,
    /// whether or not its value changed.
    /// </summary>
    public static List<int> SetValue(Grid grid, ref float[] Z, List<FileItem> files, List<OverlayLayer> polygons,
        System.Windows.Forms.ProgressBar progressBar1, int method)
    {
        int LC = grid.LC;
        int count = 0;
        // op receives a point value and the cell's running value and returns the new running
        // value.
        Func<float, float, float> op;
        // set operator function depending on method selection
        if (method == 1)
            op = (newVal, oldVal) => {
                if (newVal < oldVal)
                {
                    // count is captured by the lambdas and rises each time a point replaces the
                    // running value, so it counts replacements, not cells. Example with method 1
                    // and a cell at 5: point 3 gives 3 and count 1, then point 4 is not below 3,
                    // so the cell ends at 3 with count 1.
                    count++;
                    return newVal;
                }
                else
                    return oldVal;
            };
        else if (method == 2)
            op = (newVal, oldVal) => {
                if (newVal > oldVal)
                {
                    count++;
                    return newVal;
                }
                else
                    return oldVal;
            };
        else
            op = (newVal, oldVal) => { count++; return newVal; };
        // 1. Find cells that are inside Polygons
        bool[] flags = new bool[LC];
        List<int> cells_interpolated = new List<int>();

        if (polygons != null && polygons.Count > 0)
        {
            LimitedLogger.Log("Searching for cells inside polygons ...");
            int nObjects = 0;
            foreach (OverlayLayer p in polygons)
                nObjects += p.Objects.Count;
            int iPoly_all = 0;

            if (progressBar1 != null)
            {
                progressBar1.Value = 0;
                progressBar1.Maximum = 100;
            }

            foreach (OverlayLayer p in polygons)
                foreach (Object obj in p.Objects)
                {
                    Polyline3D pLine = obj as Polyline3D;
                    if (pLine != null)
                        for (int i = 0; i < LC; i++)
                            if (!flags[i])
                                if (PointInPolygon.CrossingsTest(new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, 0.0), pLine.Points))
                                    flags[i] = true;
                    // progress bar
                    iPoly_all++;
                    if (progressBar1 != null && nObjects > 0)
                    {
                        progressBar1.Value = (int)(100.0 * iPoly_all / (double)(nObjects));
                        Application.DoEvents();
                    }
                }
        }
        else
            for (int i = 0; i < LC; i++)
                flags[i] = true;

        // The selected cells are listed up front, so this list is also what is returned when no
        // points are found.
        for (int i = 0; i < LC; i++)    // for all cells
        {
            if (flags[i])                     // if inside an polygon
            {
                cells_interpolated.Add(i);
            }
        }

        // --- 2. Read input files and write to Sums and n variables ---
        LimitedLogger.Log("Loading data points ...");
        long size_total = 0, read_total = 0;
        int number_files = 0, number_pts = 0;
        foreach (FileItem file in files)
            size_total += file.Size;

        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }

        List<double> xKopt = new List<double>(), yKopt = new List<double>();
        List<float> zKopt = new List<float>();
        int lastProgressValue = -1;

        foreach (var file in files)
        {
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    while (!sr.EndOfStream)
                    {
                        var line = sr.ReadLine();
                        read_total += line.Length + 2;
                        string[] items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (items.Length > 2 &&
                            double.TryParse(items[0], out double x) && double.TryParse(items[1], out double y) && double.TryParse(items[2], out double z))
                        {
                            // add values to list
                            xKopt.Add(x);
                            yKopt.Add(y);
                            zKopt.Add((float)z);
                            number_pts++;
                        }

                        // progress bar
                        if (progressBar1 != null && size_total > 0)
                        {
                            int progressValue = (int)(100L * read_total / size_total);
                            if (progressValue > 100)
                                progressValue = 100;
                            if (progressValue != lastProgressValue)
                            {
                                progressBar1.Value = progressValue;
                                Application.DoEvents();
                                lastProgressValue = progressValue;
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(file.Path, ex);
            }
            number_files++;
        }
        // Without points Z is left unchanged, but the selected cells are still returned.
        if (number_pts == 0)
        {
            LimitedLogger.Log("No valid data points found in {0} file(s).", number_files);
            return cells_interpolated;
        }

        var x_data = xKopt.ToArray();
        var y_data = yKopt.ToArray();
        var z_data = zKopt.ToArray();
        xKopt = null;
        yKopt = null;
        zKopt = null;

        LimitedLogger.Log("Assigning data points to cells ...");
        float[] sums = new float[LC];
        // Running values start from the current Z, so min and max compare against existing cell
        // values, and cells without points keep theirs.
        System.Array.Copy(Z, sums, LC);

        if (progressBar1 != null)
        {
            progressBar1.Value = 0;
            progressBar1.Maximum = 100;
        }
        lastProgressValue = -1;
        int counter = 0;
        int all_counter = cells_interpolated.Count;
        foreach (var ic in cells_interpolated)
        {
                // Points are offered in load order, which decides the result for the replace
                // method.
                for (int pt = 0; pt < number_pts; pt++)
                    if (grid.Cells[ic].Contains(x_data[pt], y_data[pt], false))
                        sums[ic] = op(z_data[pt], sums[ic]);
            counter++;
            // progress bar
            if (progressBar1 != null && all_counter > 0)
            {
                int progressValue = (int)(100.0 * counter / all_counter);
                if (progressValue != lastProgressValue)
                {
                    progressBar1.Value = progressValue;
                    Application.DoEvents();
                    lastProgressValue = progressValue;
                }
            }

        }
        // Z is written back in one copy after all cells are processed; unselected cells are copied
        // back unchanged.
        System.Array.Copy(sums, Z, LC);
        // count here is the number of replacements made by op.
        LimitedLogger.Log("Modified {0} cells using {1} data points from {2} file(s).", count, number_pts, number_files);
        return cells_interpolated;
    }

}
