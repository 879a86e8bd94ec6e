using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.GridIO;

/// <summary>
/// Reads and writes lxly.inp: one line per active cell with I, J, centroid X and Y, the four
/// rotation components, then optional wind shelter and Coriolis columns.
/// </summary>
public class LxLyFile : ModuleFileBase
{
    #region Constructors
    public LxLyFile(Grid grid, Model model)
    {
        _grid = grid;
        _model = model;
    }
    
    #endregion

    #region Properties

    public override string FileName => "lxly.inp";

    public override bool ShouldWrite => _grid.IsReady;

    #endregion
    
    #region Methods

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = FileName;


        int     i, j, n;
        Cell    CElem;
        string[] stringComponents;

        double DXYCVT = _model.HydroModule.DXYCVT;
        double convCentroid = _grid.ConvCentroid;

        string S = "";

        // Clears any earlier cancel so that this file's parse errors are logged again.
        Utilities.isEscape = false;
        var inactives = new InactiveCellRecords(FileName);
        using var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        var inputLineCount = 0;
        while (!sr.EndOfStream)
        {
            double ang;
            S = sr.ReadLine();

            if (string.IsNullOrEmpty(S))
                continue;
            if (Parse.Comments.Contains(S[0]))
                continue;

            stringComponents = S.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

            // A data line needs at least eight fields (I J X Y CUE CVE CUN CVN); shorter lines go
            // to the else branch below.
            if (stringComponents.Length > 7)
            {
                // LXLY file has valid data
                inputLineCount++; // Manage the max number of actual lines of input data

                i = Parse.ParseInt(stringComponents[0]);
                j = Parse.ParseInt(stringComponents[1]);
                CElem = inactives.Resolve(_grid, i, j);
                // File indices are 1-based while CellMap is 0-based; n is a 1-based cell number,
                // so Sheltering is indexed with n - 1.
                n = _grid.CellMap[i - 1, j - 1];

                if (CElem != null)
                {
                    // File coordinates are scaled by both DXYCVT and ConvCentroid on read; the
                    // writer divides by DXYCVT only.
                    CElem.Xc = Parse.ParseDbl(stringComponents[2], CElem.Xc) * DXYCVT * convCentroid; // Longitude based on current grid orientation
                    CElem.Yc = Parse.ParseDbl(stringComponents[3], CElem.Yc) * DXYCVT * convCentroid; // Latitude based on current grid orientation
                    CElem.CUE = Parse.ParseFlt(stringComponents[4], CElem.CUE);
                    CElem.CVE = Parse.ParseFlt(stringComponents[5], CElem.CVE);
                    CElem.CUN = Parse.ParseFlt(stringComponents[6], CElem.CUN);
                    CElem.CVN = Parse.ParseFlt(stringComponents[7], CElem.CVN);
                    // Read shelter factors for wind
                    if (stringComponents.Length > 8)
                    {
                        _model.WindModule.Sheltering[n - 1] = Parse.ParseFlt(stringComponents[8], _model.WindModule.Sheltering[n - 1]);
                        // The Coriolis value is only taken from the tenth field, and only when it
                        // varies in space or the model is EFDC_GVC.
                        if (_model.HydroModule.ControlData.Coriolis.SpatiallyVarying > 0 || _model.IsEFDC_GVC) // There is no guarantee the values in file are even in columns 3 and 4
                        {
                            if (stringComponents.Length > 9)
                            {
                                CElem.FCORC = Parse.ParseFlt(stringComponents[9], CElem.FCORC);
                            }
                        }
                    }

                    // Correct Angle
                    /*
                        Careful here.  The angle correction is well thought through.
                        It is assumed that no one would EVER change the CVE and CVN
                        components.
                     */
                    double theta = Math.Atan2(CElem.CUN, CElem.CUE);
                    // The V axis of a pure rotation by a has CVE = -sin a and CVN = cos a, so phi
                    // is a second estimate of the same angle as theta.
                    double phi = Math.Atan2(-(double)CElem.CVE, CElem.CVN);
                    // Averaging the two estimates removes small inconsistencies between the U and
                    // V components read from file.
                    ang = ((theta + phi) * 0.5);
                    // Estimates on either side of +/-pi average to the opposite direction. For
                    // example, theta = 170 deg and phi = -170 deg average to 0, and adding pi
                    // gives the intended 180 deg.
                    if (Math.Sign(theta) != Math.Sign(phi) && Math.Abs(theta) > Math.PI * 0.5)
                        ang += Math.PI;
                    // Rebuilds an exact orthonormal rotation from the single angle, so CVE = -CUN
                    // and CVN = CUE always hold afterwards.
                    CElem.CUE = (float)Math.Cos(ang); // Recalculate angle components
                    CElem.CUN = (float)Math.Sin(ang);
                    CElem.CVE = -CElem.CUN;
                    CElem.CVN = CElem.CUE;
                    // Recalculate cell nodes
                    double[][] nodes = CElem.ComputeNodes(false);
                    for (var k = 0; k < 4; k++)
                        CElem.Nodes[k] = (nodes[0][k], nodes[1][k]);
                }
            }
            else
            {
                // Short lines are silently skipped once _grid.LC full data lines have been read;
                // before that they are reported as errors.
                if (inputLineCount >= _grid.LC)
                    continue;

                // LXLY fine is missing valid data
                string msg = $"Error reading {"lxly.inp"}: Invalid data '{S}'";
                IODiagnostic.Instance.AddError(msg);

                // We have a error the user should be warned about parsing this file.  Give them a chance to cancel the import
                // but note the return as invalid
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    continue;
                // Reached only when the user neither cancels at the prompt nor has already
                // escaped.
                LimitedLogger.Log(msg);
            }
        }

        // Inactive and uncovered cells are reported once, after the whole file has been read.
        inactives.Report();
        inactives.ReportUncovered(_grid, true);
    }

    protected override void WriteCore(string filePath, InputFormat format)
    { 
        int p = Settings.LengthPrec;
        if (_grid.MinDxDy() < 2.0f)
            p++;

        // Purposefully only 4-characters of space on column and row and
        // six characters of space on angle corrections.  The angle correction
        // requires those extra characters.  However, EFDC will not recognize
        // the file, so there is no sense in making it writable
        string text = " {0,5:D} {1,6:D} ";
        // WGS84 coordinates are in degrees and get 10 decimals. Other systems get 4, because one
        // degree spans many kilometres.
        text += _model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.Geographic 
                    ? "{2,14:F10} {3,14:F10}" 
                    : "{2,14:F4} {3,14:F4}";
        text += " {4,9:F5} {5,9:F5} {6,9:F5} {7,9:F5}";

        using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        sw.WriteLine("C {0} - GRID CELL CENTROID AND ROTATION, {1} ACTIVE CELLS - Version: {2}", FileName, _grid.Cells.Count, EFDC_Data.Version);
        sw.WriteLine("C Project: " + _model.ProjectTitle);
        sw.WriteLine("C                                                                                        WIND");
        if (_model.HydroModule.ControlData.Coriolis.SpatiallyVarying > 0)
            sw.WriteLine("C    I      J         X             Y             CUE       CVE       CUN       CVN    SHELTER       FCORV");
        else
            sw.WriteLine("C    I      J         X             Y             CUE       CVE       CUN       CVN    SHELTER");

        for (int col = 1; col <= _grid.ControlData.GridHorizontal.NumberOfColumns; col++)
        {
            for (int row = 1; row <= _grid.ControlData.GridHorizontal.NumberOfRows; row++)
            {
                var cell = _grid.Cell(col, row);
                if (cell == null || !cell.IsActive)
                    continue;
                // Zero-based cell index into the Sheltering array.
                int i = cell.ID - 1;

                double xi = cell.Xc;
                double yi = cell.Yc;

                // Rewrite the file
                sw.Write(text, cell.Col, cell.Row, xi / _model.HydroModule.DXYCVT, yi / _model.HydroModule.DXYCVT, cell.CUE, cell.CVE, cell.CUN, cell.CVN);
                if (_model.WindModule is { Sheltering: not null })
                    sw.Write(" {0,10:F2}", _model.WindModule.Sheltering[i]);
                // This condition must match the header choice above, so the FCORV column is only
                // present when its title is.
                if (_model.HydroModule.ControlData.Coriolis.SpatiallyVarying > 0)
                    sw.Write(" {0,13:E5}", cell.FCORC);
                sw.WriteLine();
            } // End per J row
        } // End grid columns
    }

    #endregion

    #region Fields

    readonly Grid _grid;
    readonly Model _model;
    #endregion
}
