/*
 * Loads and saves the four corner coordinates of every active cell, and while loading widens the
 * grid's X and Y bounds to enclose every corner it reads. Each data line carries I, J and four X-Y
 * pairs, and the cell is found through InactiveCellRecords, which reports once all lines have been
 * processed. Lines with too few values are added to the diagnostics list and, unless escape is
 * requested, are also logged. Writing uses ten decimals for geographic coordinates and four
 * decimals otherwise.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.GridIO;

/// <summary>
///     I/O module for corners.inp – cell corner coordinates used by EFDC+
///     Explorer for plotting. Updates Grid.Xmin/Xmax/Ymin/Ymax from file data.
///     Handles reading and writing corners.inp files.
/// </summary>
public class CornersFile : ModuleFileBase
{
    private readonly Grid _grid;
    private readonly Model  _model;

    public override string FileName => "corners.inp";

    public override bool ShouldWrite => _grid.IsReady;

    public CornersFile(Grid grid, Model model)
    {
        _grid = grid;
        _model   = model;
    }

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = "corners.inp";
        // Bounds start at plus or minus 1e9 so that the first corner read replaces all four; a
        // file with no usable lines leaves them at those values.
        _grid.Xmin                     = 1e9;
        _grid.Ymin                     = _grid.Xmin;
        _grid.Xmax                     = -_grid.Xmin;
        _grid.Ymax                     = -_grid.Ymin;
        // The escape flag is cleared so that a request from an earlier load does not suppress this
        // file's log entries.
        Utilities.isEscape = false;

        int    i, j, k;
        double x, y;
        double x1;
        double y1;
        double fac;
        double fak;
        Cell cell;

        string[] s;
        string   scanText = "";

        InactiveCellRecords recs = new InactiveCellRecords("corners.inp");

        using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            while (!reader.EndOfStream)
            {
                scanText = reader.ReadLine();
                if (string.IsNullOrEmpty(scanText) || Parse.Comments.Contains(scanText[0])) { continue; }

                s = scanText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // A full record has ten tokens: I, J, then X1 Y1 through X4 Y4.
                if (s.Length > 9)
                {
                    i   = Parse.ParseInt(s[0], 0);
                    j   = Parse.ParseInt(s[1], 0);
                    // A null result means the I, J pair gave no cell to update, so nothing from
                    // the line is stored.
                    cell = recs.Resolve(_grid, i, j);
                    if (cell != null)
                    {
                        x1 = 0.0;
                        y1 = 0.0;
                        for (k = 0; k < 4; k++)
                        {
                            // A value that fails to parse keeps the corner's current coordinate.
                            fac = x = Parse.ParseDbl(s[2 + k * 2], cell.Nodes[k].Item1);
                            fak = y = Parse.ParseDbl(s[3 + k * 2], cell.Nodes[k].Item2);
                            if (_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM
                                && _model.JsonInputData.CoordinateSystems.Horizontal.UtmZone != 0)
                            {
                                cell.Nodes[k] = (fac, fak);
                            }
                            else
                            {
                                cell.Nodes[k] = (x, y);
                            }

                            if (_grid.Xmin > cell.Nodes[k].Item1) { _grid.Xmin = cell.Nodes[k].Item1; }
                            if (_grid.Xmax < cell.Nodes[k].Item1) { _grid.Xmax = cell.Nodes[k].Item1; }
                            if (_grid.Ymin > cell.Nodes[k].Item2) { _grid.Ymin = cell.Nodes[k].Item2; }
                            if (_grid.Ymax < cell.Nodes[k].Item2) { _grid.Ymax = cell.Nodes[k].Item2; }

                            x1 += cell.Nodes[k].Item1;
                            y1 += cell.Nodes[k].Item2;
                        }

                        x1 /= 4.0;
                        y1 /= 4.0;
                    }
                }
                else
                {
                    string invalidError = $"Error reading {"corners.inp"}: Invalid data '{scanText}'";
                    IODiagnostic.Instance.AddError(invalidError);
                    // The loop moves on to the next line in both cases; the only difference is
                    // that the log entry is skipped when escape is requested.
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { continue; }

                    LimitedLogger.Log(invalidError);
                }
            }

            // Report runs once, after every line has gone through Resolve.
            recs.Report();
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        string lenFmt = Settings.LengthFormat;
        if (_grid.MinDxDy() < 2.0f) { lenFmt = "F4"; }

        // Geographic coordinates are written in degrees with ten decimals, and every other
        // coordinate system uses four decimals; each value sits in a 14-character field.
        string fmt = _model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Geographic ? " {0,14:F10} {1,14:F10}" : " {0,14:F4} {1,14:F4}";
        using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
        {
            writer.WriteLine("* {0} - CELL CORNER COORDINATES USED BY EVRALIX'S EFDC+ Explorer FOR PLOTTING - Version: {1}",
                             "corners.inp", EFDC_Data.Version);
            writer.WriteLine("* Project: " + _model.ProjectTitle);
            writer.Write("* {0,5} {1,5}", "I", "J");
            // The header reuses the coordinate format for the X1 to Y4 labels. Strings ignore the
            // numeric specifier, so only the width of 14 applies, which keeps the labels lined up
            // with the values.
            for (int k = 1; k <= 4; k++) { writer.Write(fmt, "X" + k, "Y" + k); }

            writer.WriteLine();
            foreach (Cell cell in _grid.Cells)
            {
                // Only active cells are written, in the order of the Cells list, and each cell's
                // corners follow in stored order 0 to 3.
                if (!cell.IsActive) { continue; }

                writer.Write("  {0,5:D} {1,5:D}", cell.Col, cell.Row);
                for (int k = 0; k < 4; k++)
                {
                    double x = cell.Nodes[k].Item1;
                    double y = cell.Nodes[k].Item2;
                    writer.Write(fmt, x, y);
                }

                writer.WriteLine();
            }
        }
    }
}
