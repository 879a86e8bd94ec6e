using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.GridIO;

/// <summary>
/// Reads and writes sgzlayer.inp: per-cell bottom layer KL plus optional layer thickness fractions.
/// </summary>
public class SgzLayerFile(Grid grid, Model model) : ModuleFileBase
{
    public override string FileName => "sgzlayer.inp";

    public override bool ShouldWrite => grid.IsReady && grid.ControlData.GridVertical.Option != EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Standard;

    protected override void ReadCore(string filePath)
    {
        IODiagnostic.Instance.WorkingFile = FileName;

        int i, j, n;

        string S = "";

        var inactives = new InactiveCellRecords(FileName);
        using var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

        while (!sr.EndOfStream)
        {
            S = sr.ReadLine();

            if (string.IsNullOrEmpty(S))
                continue;
            if (Parse.Comments.Contains(S[0]))
                continue;

            string[] stringComponents = S.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

            // A data line needs at least I, J and KL; shorter lines are reported as errors.
            if (stringComponents.Length > 2)
            {
                // SGZLAYER file has valid data

                i = Parse.ParseInt(stringComponents[0]);
                j = Parse.ParseInt(stringComponents[1]);
                n = Parse.ParseInt(stringComponents[2]);
                var cellElement = inactives.Resolve(grid, i, j);

                if (cellElement != null)
                {
                    cellElement.KL = n;

                    // Calculate and normalize the depth scaling for the indicated layers
                    float x = 0;
                    // Bottom layers 1 to KL-1 do not exist for this cell.
                    for (int L = 0; L < n-1; L++)
                    {
                        x += grid.ControlData.GridVertical.GlobalDzc[L];
                    }
                    float zScale = 0;
                    // The global thicknesses of layers KL to KC are rescaled to sum to one. For
                    // example, GlobalDzc = {0.2, 0.3, 0.5}, KC = 3 and KL = 2 give zScale = 0.8,
                    // ZScale = 1.25 and DZC[1..2] = {0.375, 0.625}.
                    for (int L = n-1; L < grid.KC; L++)
                    {
                        zScale += grid.ControlData.GridVertical.GlobalDzc[L];
                    }
                    // If KL is above KC, zScale stays 0 and neither ZScale nor DZC is changed.
                    if (zScale > 0)
                    {
                        cellElement.ZScale = 1 / zScale;
                        if (cellElement.DZC == null)
                        {
                            cellElement.DZC = new float[grid.KC];
                        }
                        Array.Clear(cellElement.DZC, 0, grid.KC);

                        for (int L = n-1; L < grid.KC; L++)
                        {
                            cellElement.DZC[L] = grid.ControlData.GridVertical.GlobalDzc[L] / zScale;
                        }
                    }
                    
                    // What kind of proportional thickness data was provided.
                    if (stringComponents.Length > 3)
                    {
                        if (cellElement.DZC == null)
                        {
                            cellElement.DZC = new float[grid.KC];
                            Array.Clear(cellElement.DZC, 0, grid.KC);
                        }

                        // With this option the fields after KL are thicknesses for every layer,
                        // starting at layer 1.
                        if (grid.ControlData.GridVertical.Option >= EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.SigmaZedEqualThickness)
                        {
                            // Read in all layer thickness data
                            for (int L=3; L<grid.KC+3 && L < stringComponents.Length; L++) // use stringComponents.Length so we don't over read the S double string
                            {
                                // A field that fails to parse sets that layer to 0, because
                                // TryParse always assigns its out value.
                                float.TryParse(stringComponents[L], out cellElement.DZC[L-3]);
                            }
                            
                            // Check to make sure the sum of the layers equals one
                            float check = cellElement.DZC.Sum();
                            // The fractions are renormalised unless they already sum to one or are
                            // all zero. For example, {0.2, 0.2, 0.2} sums to 0.6 and becomes one
                            // third each.
                            if (Math.Abs(check - 1) > 0.00001f && check != 0)
                            {
                                for (int L=0; L<grid.KC; L++)
                                {
                                    cellElement.DZC[L] /= check; // Normalize thickness data to one.
                                }
                            }
                        }
                        else if (stringComponents.Length > 4) // only read data if there is something beyond the index columns
                        {
                            // Read in only the bottom layer thickness data
                            int maxK = grid.KC - n + 1;
                            for (int L=0; L<maxK && L + 4 < stringComponents.Length; L++)
                            {
                                float.TryParse(stringComponents[L + 4], out cellElement.DZC[L + n-1]);
                            }
                        }
                    }
                }
            }
            else
            {
                // SGZLAYER file is missing valid data
                string msg = $"Error reading {"sgzlayer.inp"}: Invalid data '{S}'";
                IODiagnostic.Instance.AddError(msg);
                LimitedLogger.Log(msg);
            }
        }

        inactives.Report();
        inactives.ReportUncovered(grid, true);
        // Runs once, after KL and DZC have been set for every cell in the file.
        grid.SetNominalLayerHeight();
    }

    protected override void WriteCore(string filePath, InputFormat format)
    {
        // Counts cells whose bottom layer is above layer 1; it is not a count of layers.
        int nLayers = grid.Cells.Count(s => s.KL > 1);

        using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
        sw.WriteLine("C  {0} - SIGMA-ZED VERTICAL LAYERS: {1} OUT OF {2} ACTIVE CELLS  - Version: {3}", FileName, nLayers, grid.Cells.Count, EFDC_Data.Version);
        sw.WriteLine("C  Project: " + model.ProjectTitle);
        sw.WriteLine("C  KL - Layer Number of Bottom Layer for Each Cell");
        sw.Write("C      I       J      KL");
        // Thickness columns are written only for options that the reader interprets as full
        // per-layer data.
        if (grid.ControlData.GridVertical.Option >= EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.SigmaZedEqualThickness)
        {
            // Purposefully commented to account for file read capabilities.  Only if the option
            // is greater than or equal to 2 will layer thickness data be written to the file
            for (int L = 0; L < grid.KC; L++)
                sw.Write("  {0,9:D}", L + 1);
        }
        sw.WriteLine();

        foreach (var cell in grid.Cells)
        {
            if (!cell.IsActive || cell.KL <= 0)
                continue;
            sw.Write(" {0,7:D} {1,7:D} {2,7:D}", cell.Col, cell.Row, cell.KL);
            if (grid.ControlData.GridVertical.Option >= EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.SigmaZedEqualThickness)
            {
                // Purposefully commented to account for file read capabilities.  Only if the option
                // is greater than or equal to 2 will layer thickness data be written to the file
                for (int L = 0; L < grid.KC; L++)
                    sw.Write(" {0,10:f7}", cell.DZC[L]);
            }
            sw.WriteLine();
        }
    }
}
