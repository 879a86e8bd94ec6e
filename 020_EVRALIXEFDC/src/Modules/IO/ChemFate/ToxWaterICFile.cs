using System.IO;
using System.Text.RegularExpressions;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.ChemFate;

public class ToxWaterICFile : ModuleFileBase
{
    private readonly ChemFateModule _module;
    private readonly Model _model;

    public override string FileName => "toxw.inp";

    public ToxWaterICFile(ChemFateModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        var kc = _model.Grid.KC;
        var ntxm = _module.m_NC;
        var cellsCount = _model.Grid.LC;
        var lineNum = 0;
        var inactive = new InactiveCellRecords(FileName);

        using var reader = new StreamReader(new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

        for (var k = 0; k < ntxm; k++)
        {
            // This first non-comment line of a block is the control line. A null result means no
            // further class blocks exist.
            var line = ChemFateFileHelper.SkipComments(reader, ref lineNum);
            if (line is null) break;
            var sections = Regex.Split(line.Trim(), @"[\s,]+");
            // Only the first field, ISALTYP, is used, and ITOXWU is ignored.
            var isaltyp = sections.Length >= 1 ? Parse.ParseInt(sections[0]) : 0;

            // Each class accepts at most LC rows, and reading stops sooner if the stream ends.
            for (var l = 0; l < cellsCount && !reader.EndOfStream; l++)
            {
                var cellIdx = l;
                line = reader.ReadLine();
                lineNum++;
                if (!string.IsNullOrEmpty(line?.Trim()))
                {
                    sections = Regex.Split(line.Trim(), @"[\s,]+");
                    // Rows with fewer than KC fields, and blank rows, use a slot but store
                    // nothing.
                    if (sections.Length >= kc)
                    {
                        var field = 0;
                        if (isaltyp == 1)
                        {
                            var col = Parse.ParseInt(sections[1]);
                            var row = Parse.ParseInt(sections[2]);
                            var cell = inactive.Resolve(_model.Grid, col, row);
                            if (cell is null)
                            {
                                // Unplaceable rows do not count, so the next line is read for the
                                // same slot. Two such rows with LC = 50 mean 52 lines are read.
                                l--;
                                continue;
                            }
                            cellIdx = cell.ID - 1;
                            field = 3;
                        }

                        // Only the fields present are parsed. A value that fails to parse keeps
                        // the concentration already stored for that layer.
                        for (int k1 = 0; k1 < kc && k1 + field < sections.Length; k1++)
                        {
                            _module.Classes[k].InitialConditionsWater.Data.Values[cellIdx][k1] =
                                Parse.ParseFltSafe(sections[k1 + field], _module.Classes[k].InitialConditionsWater.Data.Values[cellIdx][k1]);
                        }
                    }
                }
            }
            // The warning compares lines counted so far, including those SkipComments reports,
            // against LC rows per class already processed.
            if (reader.EndOfStream && lineNum < ((k + 1) * cellsCount))
            {
                LimitedLogger.Log("Warning: Not enough data, line {0} while reading {1}!", lineNum, FileName);
            }
        }
        inactive.Report();
        inactive.ReportUncovered(_model.Grid);
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        var ntxm = _module.m_NC;
        var kc = _model.Grid.KC;
        // Output comes from ICWater, indexed by class, array position and layer.
        var icWater = _module.ICWater;
        var fmt = ChemFateFileHelper.GetFormat();

        using var writer = new StreamWriter(filePath);
        for (var k = 0; k < ntxm; k++)
        {
            if (k == 0) writer.Write(BuildHeader(format));
            writer.WriteLine("C ****************************************************************************");
            writer.WriteLine("{0,12:D} {1,6:D}   ! ** {2}", 1, 0, _module.Classes[k].Name);
            for (var l = 0; l < _model.Grid.LC; l++)
            {
                var cell = _model.Grid.Cell(l + 1);
                // Only active cells are written, so inactive rows never appear in output from this
                // method.
                if (cell.IsActive)
                {
                    writer.Write("{0,7:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                    for (var m = 0; m < kc; m++)
                    {
                        writer.Write(fmt, icWater[k][l][m]);
                    }
                    writer.WriteLine();
                }
            }
        }
    }

    private string BuildHeader(InputFormat format)
    {
        using var writer = new StringWriter();
        writer.WriteLine(@"C ** {0} - Water column toxic IC data file - Version: {1}", FileName, EFDC_Data.Version);
        writer.WriteLine(@"C ** Project: " + _model.ProjectTitle);
        writer.WriteLine(@"C ** ");
        writer.WriteLine(@"C ** ISALTYP: 0 - TOX(L,1:KC,1:NTOX)");
        writer.WriteLine(@"C **          1 - L, I, J, TOX(L,1:KC,1:NTOX)");
        writer.WriteLine(@"C ** ITOXWU:  Not Used");
        writer.WriteLine(@"C **");
        writer.WriteLine(@"C ** ISALTYP ITOXWU ");

        return writer.ToString();
    }
}
