using System.IO;
using System.Text.RegularExpressions;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.ChemFate;

public class PartitionWaterFile : ModuleFileBase
{
    private readonly ChemFateModule _module;
    private readonly Model _model;

    public override string FileName => "partitionw.inp";
    /// <summary>
    /// Both directions depend on the module's IsVarParW flag.
    /// </summary>
    public override bool ShouldRead => _module.IsVarParW;
    public override bool ShouldWrite => _module.IsVarParW;

    public PartitionWaterFile(ChemFateModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        var ntxm = _module.m_NC;
        // Each cell row holds L, I, J and then one coefficient per sediment class. For example,
        // NSND = 1 and NSED = 3 give four coefficients.
        var partitionSize = _model.NSND + _model.NSED;                          // NSCM
        var cellsCount = _model.Grid.LC;                                        // LC
        var lineNum = 0;
        var inactive = new InactiveCellRecords(FileName);

        // Existing arrays are reused rather than replaced, so coefficients for cells missing from
        // the file are kept.
        _module.TOXPARW = _module.TOXPARW ?? ArrayResize.New<float>(ntxm, cellsCount, partitionSize);

        using var reader = new StreamReader(new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        for (var k = 0; k < ntxm; k++)
        {
            // Only the position of this title line matters, not its text. When it is null the
            // stream is exhausted and the remaining classes are not read.
            var line = ChemFateFileHelper.SkipComments(reader, ref lineNum);
            if (line is null) break;

            // A class block ends after LC accepted rows or at end of stream, whichever comes
            // first.
            for (var l = 0; l < cellsCount && !reader.EndOfStream; l++)
            {
                var cellIdx = l;
                lineNum++;
                line = reader.ReadLine();
                if (!string.IsNullOrEmpty(line?.Trim()))
                {
                    var sections = Regex.Split(line.Trim(), @"[\s,]+");
                    // Rows that are blank or too short count toward LC but change nothing.
                    if (sections.Length >= partitionSize)
                    {
                        // Skip inactive cells but keep track of them
                        var col = Parse.ParseInt(sections[1]);
                        var row = Parse.ParseInt(sections[2]);
                        var cell = inactive.Resolve(_model.Grid, col, row);
                        // Unplaceable rows do not count toward LC, so each one makes the loop read
                        // one more line for this class.
                        if (cell is null)
                        {
                            l--; // Decrement loop counter so that we resolve all cells
                            continue;
                        }
                        cellIdx = cell.ID - 1;

                        // Data fields begin at index 3. If a row ends early, the remaining
                        // sediment classes are not touched, and a value that fails to parse keeps
                        // the current entry.
                        for (int m = 0, dataIdx = 3; m < partitionSize && dataIdx < sections.Length; m++, dataIdx++)
                        {
                            _module.TOXPARW[k][cellIdx][m] = Parse.ParseFltSafe(sections[dataIdx], _module.TOXPARW[k][cellIdx][m]);
                        }
                    }
                }
            }
            // The warning fires when the stream ends before the lines expected through class k
            // have been counted. That count includes the lines SkipComments reports.
            if (reader.EndOfStream && lineNum < ((k + 1) * cellsCount))
            {
                LimitedLogger.Log("Warning: Not enough data, line {0} while reading {1}!", lineNum, FileName);
            }
        }
        // Both InactiveCellRecords summaries run once, after all class blocks.
        inactive.Report();
        inactive.ReportUncovered(_model.Grid);
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        var ntxm = _module.m_NC;
        var partitionSize = _model.NSND + _model.NSED;
        var fmt = ChemFateFileHelper.GetFormat();

        using var writer = new StreamWriter(filePath);
        for (var k = 0; k < ntxm; k++)
        {
            if (k == 0) writer.Write(BuildHeader());
            // This one-based index and class name form the title line that the reader skips over.
            writer.WriteLine("{0}  ! *** {1}", k + 1, _module.Classes[k].Name);

            for (var l = 0; l < _model.Grid.LC; l++)
            {
                var cell = _model.Grid.Cells[l];
                if (cell is not null)
                {
                    writer.Write("{0,7:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                    for (int m = 0; m < partitionSize; m++)
                    {
                        writer.Write(fmt, _module.TOXPARW[k][l][m]);
                    }
                    writer.WriteLine();
                }
            }
        }
    }

    private string BuildHeader()
    {
        using var writer = new StringWriter();

        writer.WriteLine(@"C ** {0} - Partition coefficients spatially varying file for water column - Version: {1}", FileName, EFDC_Data.Version);
        writer.WriteLine(@"C ** Project: " + _model.ProjectTitle);
        writer.WriteLine(@"C ** ");
        writer.WriteLine(@"C **  One line per cell and partitioning coefficient for each sediment classes in the columns");
        writer.WriteLine(@"C **  NSCM is the total of all cohesive and non-cohesive sediment classes");
        writer.WriteLine(@"C **  Units of L/mg");
        writer.WriteLine(@"C ** ");
        writer.WriteLine(@"C **  L, I, J, TOXPARW(L,1:NSCM)");
        writer.WriteLine(@"C ** ");
        writer.WriteLine(@"C ** ");

        return writer.ToString();
    }
}
