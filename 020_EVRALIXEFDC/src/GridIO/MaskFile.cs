/*
 * Reads and writes thin-mask flags on grid cells, but only when thin masks are enabled in the grid
 * control data. Reading takes a count line, then that many lines of column, row and mask type.
 * Each valid type is ORed into the cell's Masks and counted through the grid's mask counter.
 * Writing recounts the cells with any mask, stores that total with SetMaskCount, and lists each
 * such cell with its combined Masks value.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.GridIO;

public class MaskFile : ModuleFileBase
{
    #region Constructors
    public MaskFile(Grid grid, Model model)
    {
        _grid = grid;
        _model = model;
    }

    #endregion

    #region Properties

    public override string FileName => "mask.inp";

    public override bool ShouldRead => _grid.ControlData.ThinMasksEnabled;

    public override bool ShouldWrite => _grid.ControlData.ThinMasksEnabled;

    #endregion
    
    #region Methods

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = FileName;

        int i, j, k;
        Cell CElem;
        string S;
 
        using var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        while (!sr.EndOfStream)
        {
            S = sr.ReadLine();
            // Ignore empty lines and comments
            if (string.IsNullOrEmpty(S))
                continue;
            if (Parse.Comments.Contains(S[0]))
                continue;

            // If this is a proper line then we should have the number of masks
            int.TryParse(S.Trim(), out var nMasks);

            // The grid's mask counter restarts at zero for each count line, but Masks already on
            // cells are not cleared, so new types are ORed onto what they hold.
            _grid.SetMaskCount(0);
            for (k = 0; k < nMasks; k++)                    // Read all k masks here
            {
                // When the file ends early the remaining iterations do nothing, so a count larger
                // than the data does not fail.
                if (sr.EndOfStream)
                    continue;

                // Every line read here uses up a slot, because comment lines are not skipped;
                // lines with fewer than three fields are dropped without an error.
                S = sr.ReadLine();
                string[] stringComponents = S.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                if (stringComponents.Length > 2)
                {
                    i = Parse.ParseInt(stringComponents[0]);
                    j = Parse.ParseInt(stringComponents[1]);
                    int n = Parse.ParseInt(stringComponents[2]);
                    CElem = _grid.Cell(i, j);

                    // Cell found and mask number are valid
                    if (CElem != null && n > 0 && n < 5)
                    {
                        // Types combine bitwise: a cell given type 1 on one line and type 2 on
                        // another ends with 1 | 2 = 3, the both-components code in the written
                        // header.
                        CElem.Masks |= n;                   // Assign a thin dam mask flag
                        // The counter rises once per accepted line, so two lines for the same cell
                        // count twice.
                        _grid.IncrementMaskCount();
                    }
                    else                                // Bad cell or mask type has been read
                    {
                        string msg = $"Error reading {FileName}: Invalid data '{S}'";
                        IODiagnostic.Instance.AddError(msg);
                        LimitedLogger.Log(msg);
                    }
                }
            }
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        sw.WriteLine("C  {0} - GRID CELL MASKS - Version: {1}", FileName, EFDC_Data.Version);
        sw.WriteLine("C  Project: " + _model.ProjectTitle);
        sw.WriteLine("C  MMASK: # MASKS,    MTYPE:  1 = Force V Component Only");
        sw.WriteLine("C                             2 = Force U Component Only");
        sw.WriteLine("C                             3 = Both U and V Components");
        sw.WriteLine("C                             4 = Isolated cell");
        sw.WriteLine("C    I     J MTYPE");
        sw.WriteLine("C");

        // Pre-Count the number of Masks (saves the need for rewrites)
        int cnt = 0;
        if (_grid.Cells != null)
            foreach (var cell in _grid.Cells)
            {
                if (cell == null || cell.Masks == 0)
                    continue;
                cnt++;
            }

        // The total is stored back, so after a write the grid's counter equals the number of
        // masked cells rather than the number of lines last read.
        _grid.SetMaskCount(cnt);

        sw.WriteLine("{0,11:D}", cnt);
        if (_grid.Cells != null)
            foreach (var cell in _grid.Cells)
            {
                if (cell == null || cell.Masks == 0)
                    continue;
                sw.WriteLine("{0,11:D} {1,7:D} {2,7:D}", cell.Col, cell.Row, cell.Masks);
            }
    }

    #endregion

    #region Fields

    readonly Grid _grid;
    readonly Model _model;
    #endregion
}
