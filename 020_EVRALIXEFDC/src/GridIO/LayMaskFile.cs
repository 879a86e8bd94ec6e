#region Using Directives

using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Modules.IO;

#endregion

namespace EVRALIX.EFDC.GridIO;

/// <summary>
///     I/O module for layermask.inp – layer-wise masking configuration.
///     Handles reading and writing layermask.inp files.
/// </summary>
public class LayMaskFile : ModuleFileBase
{
    private readonly Grid _grid;
    private readonly Model  _model;

    public override string FileName => "layermask.inp";

    public override bool ShouldRead => _grid.ControlData.PartialMasksEnabled;

    public override bool ShouldWrite => _grid.ControlData.PartialMasksEnabled;

    public LayMaskFile(Grid grid, Model model)
    {
        _grid = grid;
        _model   = model;
    }

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = "layermask.inp";

        int      i, j;
        Cell cell;
        string[] s;
        string   line   = "";
        int      count  = -1;
        int      readen = 0;

        using (StreamReader reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            while (!reader.EndOfStream)
            {
                line = reader.ReadLine();
                if (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])) { continue; }

                s = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // Only the first single-token line before any record is taken as the count; later
                // single-token lines, and lines with two to five tokens, are ignored.
                if (count < 0 && s.Length == 1) { count = Parse.ParseInt(s[0], 0); }
                else if (s.Length > 5)
                {
                    // Every record counts toward the total, including one whose cell is not found.
                    readen++;
                    i    = Parse.ParseInt(s[0], 0);
                    j    = Parse.ParseInt(s[1], 0);
                    cell = _grid.Cell(i, j);
                    if (cell != null)
                    {
                        // Six or seven tokens use the short form: anchors are set to 0.0 and the
                        // next four values are draft and sill for U, then for V. Eight or more
                        // tokens give anchor, draft and sill for U, then for V.
                        if (s.Length < 8)
                        {
                            cell.BLANCHORU = 0.0f;
                            cell.BLANCHORV = 0.0f;
                            // Each value that fails to parse keeps the cell's current value.
                            cell.BLDRAFTU  = Parse.ParseFlt(s[2], cell.BLDRAFTU);
                            cell.BLSILLU   = Parse.ParseFlt(s[3], cell.BLSILLU);
                            cell.BLDRAFTV  = Parse.ParseFlt(s[4], cell.BLDRAFTV);
                            cell.BLSILLV   = Parse.ParseFlt(s[5], cell.BLSILLV);
                        }
                        else
                        {
                            cell.BLANCHORU = Parse.ParseFlt(s[2], cell.BLANCHORU);
                            cell.BLDRAFTU  = Parse.ParseFlt(s[3], cell.BLDRAFTU);
                            cell.BLSILLU   = Parse.ParseFlt(s[4], cell.BLSILLU);
                            cell.BLANCHORV = Parse.ParseFlt(s[5], cell.BLANCHORV);
                            cell.BLDRAFTV  = Parse.ParseFlt(s[6], cell.BLDRAFTV);
                            cell.BLSILLV   = Parse.ParseFlt(s[7], cell.BLSILLV);
                        }
                    }
                    else
                    {
                        string invalidError = $"Error reading {"layermask.inp"}: Invalid data '{line}'";
                        IODiagnostic.Instance.AddError(invalidError);
                        LimitedLogger.Log(invalidError);
                    }

                    // Reading stops once the declared count is reached; with no count line it
                    // reads to the end of the file. The check runs after a record has been
                    // processed, so a count of 0 still applies the first record.
                    if (count >= 0 && readen >= count) { break; }
                }
            }
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        using StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        {
            writer.WriteLine("C  {0} - LAYER FACE BLOCKING USING MASKS - Version: {1}",
                             "layermask.inp", EFDC_Data.Version);
            writer.WriteLine("C  Project: " + _model.ProjectTitle);
            writer.WriteLine("C");
            writer.WriteLine("C    NBLOCKED  - NUMBER OF CELLS WITH A PARTIALLY BLOCKED U AND/OR V FACE");
            writer.WriteLine("C    I, J      - CELL'S I AND J INDEXES");
            writer.WriteLine("C    BLANCHORU - ELEVATION OF THE ANCHOR POINT FOR THE U DRAFT, 0.0 TO ALLOW DRAFTU TO FLOAT [M]");
            writer.WriteLine("C    BLDRAFTU  - DEPTH FROM WATER SURFACE TO BLOCK FLOW ON U FACE [M]");
            writer.WriteLine("C    BLSILLU   - HEIGHT ABOVE BOTTOM TO BLOCK FLOW ON U FACE [M]");
            writer.WriteLine("C    BLANCHORV - ELEVATION OF THE ANCHOR POINT FOR THE V DRAFT, 0.0 TO ALLOW DRAFTV TO FLOAT [M]");
            writer.WriteLine("C    BLDRAFTV  - DEPTH FROM WATER SURFACE TO BLOCK FLOW ON V FACE [M]");
            writer.WriteLine("C    BLSILLV   - HEIGHT ABOVE BOTTOM TO BLOCK FLOW ON V FACE [M]");
            writer.WriteLine("C");
            writer.WriteLine("C    I     J BLANCHORU  BLDRAFTU   BLSILLU BLANCHORV  BLDRAFTV   BLSILLV");
            // The reader stops after this many records, so any cell lines beyond the count would
            // not be read back.
            writer.WriteLine("{0,11:D}", _grid.BlockCount);

            foreach (Cell cell in _grid.Cells)
            {
                if (cell == null) { continue; }

                // Anchors are not part of this test, so a cell with only anchor values set is not
                // written.
                if (cell.BLDRAFTU + cell.BLSILLU + cell.BLDRAFTV + cell.BLSILLV == 0.0f) { continue; }

                // The F specifier with no precision uses the current culture's default number of
                // decimals.
                writer.WriteLine("{0,6:D} {1,5:D} {2,9:F} {3,9:F} {4,9:F} {5,9:F} {6,9:F} {7,9:F}",
                                 cell.Col, cell.Row, cell.BLANCHORU, cell.BLDRAFTU, cell.BLSILLU,
                                 cell.BLANCHORV, cell.BLDRAFTV, cell.BLSILLV);
            }
        }
    }
}
