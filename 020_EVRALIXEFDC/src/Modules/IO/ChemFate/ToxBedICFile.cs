/*
 * Reads and writes per-class toxic initial concentrations for each cell and bed layer. Reading
 * returns at once unless some class has a bed Icflag. Otherwise, for each class, it finds a
 * control line giving ISALTYP and KBINPUT, reads LC cell rows into InitialConditionsBed, and
 * copies the deepest value read into the remaining layers. The comment and control lines it passes
 * over can replace the module's stored header for this file. Writing emits one block per class
 * from ICBed, converting each value according to BedInputUnits before output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.ChemFate;

public class ToxBedICFile : ModuleFileBase
{
    private readonly ChemFateModule _module;
    private readonly Model _model;

    public override string FileName => "toxb.inp";

    /// <summary>
    /// Reading only needs bed layers, while writing also needs sediment enabled.
    /// </summary>
    public override bool ShouldRead => _model.KB > 0;
    public override bool ShouldWrite => _model.IsSedimentOn && _model.KB > 0;

    public ToxBedICFile(ChemFateModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        var ntxm = _module.m_NC;

        // Check if we have any IC flags set
        var anyIc = false;
        // No reading happens unless at least one class has a bed Icflag above zero.
        for (int i = 0; i < ntxm; i++)
        {
            if (_module.Classes[i].InitialConditionsBed.Icflag > 0)
            {
                anyIc = true;
                break;
            }
        }
        if (!anyIc) return;

        var lines = new List<string>();
        var s = "";

        using var reader = new StreamReader(new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        for (var k = 0; k < ntxm; k++)
        {
            if (reader.EndOfStream) break;

            // Reading continues until the first non-empty, non-comment line, which is the block's
            // control line. Every line read, comment or not, is kept in lines.
            do
            {
                var line = reader.ReadLine();
                s = line.Trim();
                lines.Add(line);
            }
            while (!reader.EndOfStream && (string.IsNullOrEmpty(s) || Parse.Comments.Contains(s[0])));

            if (s is not null)
            {
                var sections = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                var isaltyp = 0;
                // ISALTYP defaults to 0, which means rows are taken in L order.
                if (sections.Length >= 1) isaltyp = Parse.ParseInt(sections[0], isaltyp);

                var kInput = 0;
                // KBINPUT is capped at KB. With KB = 3, a stated 5 becomes 3, and a control line
                // with fewer than three fields uses all KB layers.
                if (sections.Length >= 3)
                {
                    kInput = Parse.ParseInt(sections[2]);
                    if (kInput > _model.KB) kInput = _model.KB;
                }
                else kInput = _model.KB;

                // Up to LC data lines are read per class. A null line ends the block early.
                for (var l = 0; l < _model.Grid.LC; l++)
                {
                    var cellIdx = l;
                    var field = 0;
                    s = reader.ReadLine();
                    if (s is null) break;
                    sections = s.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                    if (isaltyp == 1)
                    {
                        var cell = _model.Grid.Cell(Parse.ParseInt(sections[1]), Parse.ParseInt(sections[2]));
                        if (cell is not null) cellIdx = cell.ID - 1;
                        field = 3;
                    }

                    // Rows for classes without a bed Icflag are still consumed, which keeps the
                    // stream aligned with the next class block.
                    if (_module.Classes[k].InitialConditionsBed.Icflag > 0)
                    {
                        for (int m = 0; m < kInput; m++)
                        {
                            // A missing field leaves that layer as it was, and an unparsable one
                            // becomes 0.
                            if (m + field < sections.Length)
                                _module.Classes[k].InitialConditionsBed.Data.Values[cellIdx][m] = Parse.ParseFltSafe(sections[m + field], 0f);
                        }
                        // Fill remaining layers with last value
                        for (int n = kInput; n < _model.KB; n++)
                        {
                            // Layers below KBINPUT copy the last layer read. With KB = 5 and
                            // KBINPUT = 2, layers 2, 3 and 4 take the value of layer 1.
                            _module.Classes[k].InitialConditionsBed.Data.Values[cellIdx][n] = _module.Classes[k].InitialConditionsBed.Data.Values[cellIdx][kInput - 1];
                        }
                    }
                }
            }
        }

        // Remove trailing line
        if (lines.Count > 0) lines.RemoveAt(lines.Count - 1);
        // The collected text becomes the stored header only if an entry for this file already
        // exists. The last collected line, the final control line read, is dropped first.
        if (_module.header.ContainsKey(FileName))
            _module.header[FileName] = string.Join(Environment.NewLine, lines.ToArray());
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        var ntxm = _module.m_NC;
        var kBedLayers = _model.KB;
        var icBed = _module.ICBed;
        var fmt = ChemFateFileHelper.GetFormat();

        using var writer = new StreamWriter(filePath);
        for (var k = 0; k < ntxm; k++)
        {
            if (k == 0) writer.Write(BuildHeader(format));
            writer.WriteLine("C ****************************************************************************");
            // The control values 1, 0 and KB declare L, I, J rows, ITOXBU 0 and every bed layer,
            // so a later read takes KB values per row.
            writer.WriteLine(" {0,8:D} {1,6:D} {2,7:D}   ! ** {3}", 1, 0, kBedLayers, _module.Classes[k].Name);

            for (var l = 0; l < _model.Grid.LC; l++)
            {
                var cell = _model.Grid.Cell(l + 1);
                // Only active cells are written, so the reader's row count can exceed the rows
                // present.
                if (cell is not null && cell.IsActive)
                {
                    writer.Write(" {0,6:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                    for (var m = 0; m < kBedLayers; m++)
                    {
                        float value = 0;
                        // BedInputUnits 0 divides by the initial layer thickness, and any
                        // thickness at or below 1e-4 writes 0. For example, 2 over a thickness of
                        // 0.5 gives 4.
                        if (_module.ControlData.BedInputUnits == 0)
                        {
                            // IC toxics are mass per area, convert to concentration
                            if (_model.SedimentModule.ThicknessIC[l][m] > 1e-4)
                                value = icBed[k][l][m] / _model.SedimentModule.ThicknessIC[l][m];
                        }
                        else if (_module.ControlData.BedInputUnits == 1)
                        {
                            // IC toxics are mass per area, need concentration in ug/kg
                            float totMassIC = 0;
                            // Mass is summed over all NSXD sediment classes for this cell and
                            // layer.
                            for (int n = 0; n < _model.NSXD; n++)
                                totMassIC += _model.SedimentModule.MassIC[n][l][m];
                            // For example, an ICBed value of 3 with a total mass of 1.5 gives 3 /
                            // 1.5 * 1000 = 2000. A zero total writes 0.
                            if (totMassIC > 0) value = icBed[k][l][m] / totMassIC * 1000;
                        }
                        else if (_module.ControlData.BedInputUnits == 2)
                        {
                            // Option 2 writes the stored value unchanged, and any other option
                            // writes 0.
                            value = icBed[k][l][m];
                        }
                        writer.Write(fmt, value);
                    }
                    writer.WriteLine();
                }
            }
        }
    }

    private string BuildHeader(InputFormat format)
    {
        using var writer = new StringWriter();
        writer.WriteLine(@"C ** {0} - Toxic bed IC data file - Version: {1}", FileName, EFDC_Data.Version);
        writer.WriteLine(@"C ** Project: " + _model.ProjectTitle);
        writer.WriteLine(@"C **");
        writer.WriteLine(@"C ** ISALTYP:  0 - TOXB(L,K,1:KBINPUT)");
        writer.WriteLine(@"C **           1 - L, I, J, TOXB(L,K,1:KBINPUT)");
        writer.WriteLine(@"C ** ITOXBU:   Not Used");
        writer.WriteLine(@"C ** KBINPUT:  Number of bed layers to be read");
        writer.WriteLine(@"C **");
        writer.WriteLine(@"C ISALTYP ITOXBU KBINPUT");

        return writer.ToString();
    }
}
