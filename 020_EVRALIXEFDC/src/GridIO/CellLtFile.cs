/*
 * Writes a fixed-width character map of the grid for display and never reads one back, since
 * reading is disabled and ReadCore is empty. After a two-line header and a digit ruler, each grid
 * row is written top row first, one code per column, in blocks of at most 640 columns. A cell
 * whose column and row match any cell in the model's open-boundary groups is written as 8 in place
 * of its grid code.
 */
using System.IO;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Modules.IO;
using BoundaryCell = EVRALIX.Data.InputDataModels.BoundaryConditions.BoundaryCell;

namespace EVRALIX.EFDC.GridIO;

/// <summary>
///     I/O module for celllt.inp – the grid visualisation / cell-type map.
///     Handles reading and writing celllt.inp files.
/// </summary>
public class CellLtFile : ModuleFileBase
{
    private readonly Grid _grid;
    private readonly Model  _model;

    public override string FileName => "celllt.inp";

    public override bool ShouldRead => false;

    /// <summary>
    /// Writing waits until the grid reports it is ready, since IC, JC and Code are all read from
    /// it.
    /// </summary>
    public override bool ShouldWrite => _grid.IsReady;

    public CellLtFile(Grid grid, Model model)
    {
        _grid = grid;
        _model   = model;
    }

    protected override void ReadCore(string filePath) { }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        int ic = _grid.IC;
        int jc = _grid.JC;
        using StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        {
            // ── Header ────────────────────────────────────────────────────
            writer.WriteLine("C {0} - CELL MAP, {1} COLUMNS AND {2} ROWS - Version: {3}",
                             "celllt.inp", ic, jc, EFDC_Data.Version);
            writer.WriteLine("C Project: " + _model.ProjectTitle);
            writer.WriteLine("C             1         2         3         4         5         6         7         8         9         0");
            writer.Write("C    ");
            for (int i = 0; i < ic / 10; i++) { writer.Write("1234567890"); }

            // The ruler repeats 1234567890 once for each full ten columns and then adds the
            // remainder; with IC = 25 it prints two full groups and then 12345.
            writer.WriteLine("1234567890".Substring(0, ic % 10));

            // ── Body – 640-column blocks ───────────────────────────────────
            for (int i = 1; i <= ic; i += 640)
            {
                int startI = i;
                // Each block covers at most 640 columns; with IC = 1000 the blocks are 1–640 and
                // 641–1000, and each block repeats every row.
                int endI   = i + 640 - 1;
                if (endI > ic) endI = ic;

                for (int j = jc; j > 0; j--)
                {
                    // Both row labels are five characters wide, matching the five-character "C
                    // " prefix of the ruler, so the codes stay under their ruler columns.
                    if (jc > 999) { writer.Write("{0,4:D} ", j); }
                    else { writer.Write("{0,3:D}  ", j); }
                    for (int col = startI; col <= endI; col++)
                    {
                        bool isOpenBc = false;
                        foreach (OpenBcGroup group in _model.BoundaryConditionRepository.BcGroupLevel)
                        {
                            foreach (BcLevelCell cell in group.Cells)
                            {
                                if (col == ((BoundaryCell)cell.Options).column_idx && j == ((BoundaryCell)cell.Options).row_idx)
                                {
                                    isOpenBc = true;
                                    // The break leaves only the inner loop, so later groups are
                                    // still scanned, but the flag stays set.
                                    break;
                                }
                            }
                        }

                        if (isOpenBc) { writer.Write("{0:D}", 8); continue; }
                        
                        int code = _grid.Code(col, j);
                        writer.Write("{0}", code);
                    }

                    writer.WriteLine();
                }
            }
        }
    }
}
