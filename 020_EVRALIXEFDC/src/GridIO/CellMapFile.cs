/*
 * Reads and writes the text cell-type map that sets the grid's extent, decides which cells exist
 * and links them together. Reading makes two passes. The first gathers each row's code string and
 * joins pieces that share a row number. The second sizes the grid from the row count and the
 * longest row, creates a Cell for each active code and stores cell numbers in CellMap. A final
 * loop then sets each cell's north, south, east and west neighbours from the finished map. Writing
 * uses the same layout, top row first in 640-column blocks, which the first reading pass joins
 * back together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.GridIO;

/// <summary>
///     I/O module for cell.inp – the grid cell-type map.
///     Handles reading and writing cell.inp files.
/// </summary>
public class CellMapFile : ModuleFileBase
{
    private readonly Grid _grid;
    private readonly Model  _model;

    public override string FileName => "cell.inp";

    public override bool ShouldWrite => _grid.IsReady;

    public CellMapFile(Grid grid, Model model)
    {
        _grid = grid;
        _model   = model;
    }

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = "cell.inp";

        string[]                  s;
        string                    scanText = "";
        int                       i, j;
        int                       ival;
        int                       nr       = 0;
        int                       maxJ     = 0;
        int                       maxChars = 0;
        List<string> cellByJ = new List<string>();

        // First pass: read cell codes line by line
        using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            while (!reader.EndOfStream)
            {
                scanText = reader.ReadLine();
                // Blank lines and lines that start with a comment character are skipped. A data
                // line needs a row number plus at least one more token, and only the second token
                // is kept, so a row's codes must form a single token.
                if (string.IsNullOrEmpty(scanText) || Parse.Comments.Contains(scanText[0])) { continue; }

                s = scanText.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (s.Length <= 1) { continue; }

                // If the row number fails to parse, the previous row number is reused.
                nr = Parse.ParseInt(s[0], nr);
                if (maxJ < nr) { maxJ = nr; }

                // The slot index counts down from the highest row seen so far, so rows are
                // expected top row first. When a row number appears again, as it does in each
                // later 640-column block, the same slot is found and the new codes are appended;
                // for example, row 50 in block two lands back in slot 0.
                j = maxJ - nr;
                if (j < cellByJ.Count) { cellByJ[j] = cellByJ[j] + s[1].Trim(); }
                else { cellByJ.Add(s[1].Trim()); }

                if (maxChars < cellByJ[j].Length) { maxChars = cellByJ[j].Length; }
            }
        }

        // Size the grid
        _grid.ControlData.GridHorizontal.NumberOfRows    = maxJ;
        _grid.ControlData.GridHorizontal.NumberOfColumns = maxChars;
        _grid.CellMap                                    = new int[maxChars, maxJ];
        _grid.Cells.Clear();
        _grid.ControlData.GridHorizontal.ActiveCellsCount = 0;
        _grid.IsTriangularCells                           = false;

        // Second pass: populate the cell map and Cells list
        for (j = 0; j < maxJ; j++)
        {
            // Slots were filled top-down, so j = 0 takes the last slot, which holds row 1.
            scanText = cellByJ[maxJ - j - 1];
            for (i = 0; i < maxChars; i++)
            {
                ival = Parse.ParseInt(scanText.Substring(i, 1), 0);
                // Codes 1 to 8 are active cells, numbered from 1 in order, bottom row first and
                // left to right, and CellMap holds that number. Any other digit is stored negated,
                // so 9 becomes -9 and 0 stays 0.
                if (ival > 0 && ival < 9)
                {
                    _grid.ControlData.GridHorizontal.ActiveCellsCount++;
                    Cell tempCell = new Cell(_grid, _grid.ControlData.GridHorizontal.ActiveCellsCount, i + 1, j + 1, ival);
                    // Any code from 1 to 4 marks the grid as having triangular cells.
                    if (ival > 0 && ival < 5) { _grid.IsTriangularCells = true; }

                    _grid.Cells.Add(tempCell);
                    _grid.CellMap[i, j] = _grid.ControlData.GridHorizontal.ActiveCellsCount;
                }
                else
                {
                    _grid.CellMap[i, j] = -ival;
                }
            }
        }

        // Wire up cell adjacency
        for (i = 0; i < _grid.ControlData.GridHorizontal.ActiveCellsCount; i++)
        {
            Cell c = _grid.Cells[i];
            nr   = c.Col;
            j    = c.Row;
            // Neighbours are looked up with row + 1 as north and column + 1 as east, so CellMap
            // and Cells must both be complete before this loop runs.
            c.North = _grid.Cell(nr,     j + 1);
            c.South = _grid.Cell(nr,     j - 1);
            c.East  = _grid.Cell(nr + 1, j);
            c.West  = _grid.Cell(nr - 1, j);
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        int ic = _grid.IC;
        int jc = _grid.JC;
        using StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        {
            // ── Header ────────────────────────────────────────────────────
            writer.WriteLine("C {0} - CELL MAP, {1} COLUMNS AND {2} ROWS - Version: {3}",
                             "cell.inp", ic, jc, EFDC_Data.Version);
            writer.WriteLine("C Project: " + _model.ProjectTitle);
            writer.Write("C    ");
            // Column counters are right-aligned in ten-character fields; with IC = 25 the numbers
            // 1 and 2 sit above columns 10 and 20 of the digit ruler below.
            for (int i = 0; i < ic / 10; i++) { writer.Write(" {0,9:D}", i + 1); }

            writer.WriteLine();
            writer.Write("C    ");
            for (int i = 0; i < ic / 10; i++) { writer.Write("1234567890"); }

            writer.WriteLine("1234567890".Substring(0, ic % 10));
            
            _grid.SetIJCT(_model);
            // ── Body – 640-column blocks ───────────────────────────────────
            for (int i = 1; i <= ic; i += 640)
            {
                int startI = i;
                int endI   = i + 640 - 1;
                if (endI > ic) endI = ic;

                for (int j = jc; j > 0; j--)
                {
                    if (jc > 999) { writer.Write("{0,4:D} ", j); }
                    else { writer.Write("{0,3:D}  ", j); }

                    // Codes are written with no separator, and ReadCore splits each row back into
                    // one character per column.
                    for (int col = startI; col <= endI; col++) { writer.Write("{0}", _grid.Code(col, j)); }

                    writer.WriteLine();
                }
            }
        }
    }
}
