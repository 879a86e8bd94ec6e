using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Modules.IO;
using BottomDrag = EVRALIX.Data.InputDataModels.Hydrodynamics.BottomDrag;

namespace EVRALIX.EFDC.GridIO;

/// <summary>
///     I/O module for the dxdy.inp file. Handles reading and writing of dx,
///     dy, bottom elevation, depth, bed roughness, and vegetation type for
///     each cell.
/// </summary>
public class DxDyFile : ModuleFileBase
{
    private readonly Grid        _grid;
    private readonly Model _model;

    public override string FileName => "dxdy.inp";

    public override bool ShouldWrite => _grid.IsReady;

    public DxDyFile(Grid grid, Model model)
    {
        _grid     = grid;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = "dxdy.inp";
        // Index bounds start at the opposite extremes so that the first record sets them. They
        // cover every well-formed line, including lines whose cell is not resolved, because they
        // are updated before Resolve.
        _grid.IMin                     = int.MaxValue;
        _grid.IMax                     = int.MinValue;
        _grid.JMin                     = int.MaxValue;
        _grid.JMax                     = int.MinValue;
        Utilities.isEscape = false;

        int                        i, j;
        Cell cell;
        string[]                   s;
        string                     scanText = "";

        InactiveCellRecords recs = new InactiveCellRecords("dxdy.inp");

        using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            while (!reader.EndOfStream)
            {
                scanText = reader.ReadLine();
                if (string.IsNullOrEmpty(scanText) || Parse.Comments.Contains(scanText[0])) { continue; }

                s = scanText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // Seven tokens are required: I, J, DX, DY, depth, elevation and roughness. An
                // eighth token, if present, is the vegetation type.
                if (s.Length > 6)
                {
                    i            = Parse.ParseInt(s[0], 0);
                    j            = Parse.ParseInt(s[1], 0);
                    _grid.IMin = Math.Min(i, _grid.IMin);
                    _grid.IMax = Math.Max(i, _grid.IMax);
                    _grid.JMin = Math.Min(j, _grid.JMin);
                    _grid.JMax = Math.Max(j, _grid.JMax);
                    cell           = recs.Resolve(_grid, i, j);
                    if (cell != null)
                    {
                        cell.Grid     = _grid;
                        cell.DX       = Parse.ParseFlt(s[2], cell.DX);
                        cell.DY       = Parse.ParseFlt(s[3], cell.DY);
                        // The file depth is kept in Depthdxdy and also copied to Depth; the legacy
                        // depth adjustment later changes only Depth, so Depthdxdy keeps the value
                        // as read.
                        cell.Depthdxdy = Parse.ParseFlt(s[4], cell.Depth);
                        cell.Depth     = cell.Depthdxdy;
                        cell.BELV     = Parse.ParseFlt(s[5], cell.BELV);
                        cell.Rough    = Parse.ParseFlt(s[6], cell.Rough);
                        if (s.Length > 7)
                        {
                            cell.Veg = Parse.ParseInt(s[7], 0);
                            // A vegetation type above 90 switches the MHK flag on, and nothing
                            // here switches it off.
                            if (cell.Veg > 90 && !_model.IsMHKOn) { _model.IsMHKOn = true; }
                        }
                    }
                }
                else
                {
                    string invalidError = $"Error reading {"dxdy.inp"}: Invalid data '{scanText}'";
                    IODiagnostic.Instance.AddError(invalidError);

                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { continue; }

                    LimitedLogger.Log(invalidError);
                }
            }
        }

        recs.Report();
        recs.ReportUncovered(_grid, true);
        // Adjustments run only after every record is in, so each resolved cell gets the factors
        // applied once.
        ApplyLegacyAdjustments();
    }

    /// <summary>
    ///     Applies any legacy global BELADJ/HADJ and ZBRADJ/ZBRCVRT adjustments to
    ///     per-cell values, then resets the global multipliers.
    /// </summary>
    private void ApplyLegacyAdjustments()
    {
        HydrodynamicModule hydroModule = _model.HydroModule;
        // PShade is rebuilt on every load with one entry per cell, each set to 1.0.
        _model.AtmModule.PShade = new float[_model.Grid.LC];
        for (int c = 0; c < _model.Grid.LC; c++) { _model.AtmModule.PShade[c] = 1.0f; }

        // Each value becomes value × CVRT + ADJ; for example, BELV 10 with BELCVRT 0.5 and BELADJ
        // -1 gives 4. The factors are then reset to 0 and 1, so a later call leaves the values
        // unchanged.
        if (hydroModule.BELADJ != 0.0 || hydroModule.BELCVRT != 1.0)
        {
            // These loops index _grid.Cells from 0 to LC - 1, so Cells must hold at least LC
            // entries.
            for (int c = 0; c < _model.Grid.LC; c++) { _grid.Cells[c].BELV = (float)(_grid.Cells[c].BELV * hydroModule.BELCVRT + hydroModule.BELADJ); }

            hydroModule.BELADJ   = 0.0;
            hydroModule.BELCVRT = 1.0;
        }

        if (hydroModule.HADJ != 0.0 || hydroModule.HCVRT != 1.0)
        {
            for (int c = 0; c < _model.Grid.LC; c++) { _grid.Cells[c].Depth = (float)(_grid.Cells[c].Depth * hydroModule.HCVRT + hydroModule.HADJ); }

            hydroModule.HADJ  = 0.0;
            hydroModule.HCVRT = 1.0;
        }

        if (hydroModule.ControlData.BottomDrag.ZBRADJ != 0.0
            || hydroModule.ControlData.BottomDrag.ZBRCVRT != 1.0)
        {
            for (int c = 0; c < _model.Grid.LC; c++) { _grid.Cells[c].Rough = (float)(_grid.Cells[c].Rough * hydroModule.ControlData.BottomDrag.ZBRCVRT + hydroModule.ControlData.BottomDrag.ZBRADJ); }

            hydroModule.ControlData.BottomDrag.ZBRADJ  = 0.0;
            hydroModule.ControlData.BottomDrag.ZBRCVRT = 1.0;
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        int vegType = _model.HydroModule.ControlData.Vegetation.Option;
        BottomDrag data  = _model.HydroModule.ControlData.BottomDrag;
        using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
        {
            int n = _grid.Cells.Count + 1;
            writer.WriteLine("C {0} - GRID CELL SIZE AND IC DATA, {1} ACTIVE CELLS - Version: {2}",
                             "dxdy.inp", n, EFDC_Data.Version);
            writer.WriteLine("C Project: " + _model.ProjectTitle);
            writer.WriteLine("C                                             WATER     BOTTOM                   VEG");
            writer.WriteLine("C    I     J         DX               DY      DEPTH       ELEV      ZROUGH      TYPE");

            // Depth and elevation use the configured height format, while roughness uses a custom
            // exponent format, so 0.02 prints as 2.0000e-2.
            string fmt = " {0,5:D} {1,5:D} {2,14:F4} {3,14:F4} {4,10:" + Settings.HeightFormat + "} {5,10:" + Settings.HeightFormat + "} {6,12:0.0000e-0}";

            // Output goes column by column, and within each column from row 1 upward; null and
            // inactive cells are skipped.
            for (int i = 1; i <= _grid.ControlData.GridHorizontal.NumberOfColumns; i++)
            {
                for (int j = 1; j <= _grid.ControlData.GridHorizontal.NumberOfRows; j++)
                {
                    Cell cel = _grid.Cell(i, j);
                    if (cel == null || !cel.IsActive) { continue; }

                    // When spatially varying roughness is off, every cell is written with the
                    // single constant value instead of its own.
                    float rough = data.SpatiallyVary ? cel.Rough : data.Constant;

                    writer.Write(fmt, cel.Col, cel.Row, cel.DX, cel.DY, cel.Depth, cel.BELV, rough);
                    // The vegetation column is added only when the vegetation option is non-zero,
                    // and ReadCore treats it as an optional eighth token.
                    if (vegType != 0) { writer.Write(" {0,9:D}", cel.Veg); }

                    writer.WriteLine();
                }
            }
        }
    }
}
