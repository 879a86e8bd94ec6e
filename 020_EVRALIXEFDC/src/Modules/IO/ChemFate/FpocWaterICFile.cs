/*
 * Reads and writes fpocw.inp, the spatially varying fraction of organic carbon on particles for
 * each sediment and sand class in the water column, one GridData per class in
 * SpatialFractionalPOCWater.Fraction. The file holds NSND + NSED blocks, each a control line with
 * ISALTYP followed by LC rows of KC values. Reading prefills every class from the scalar
 * PocWater.Fraction entry, then lays each block over it, leaving the last block's ISALTYP in the
 * module's shared intype. Writing pulls the jagged IC array, resizing the water column layers
 * first when class grids are missing, and writes ISALTYP 1 blocks.
 */
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.ChemFate
{
    /// <summary>
    /// fpocw.inp - Particulate foc for each sediment class in the water column (SpatialFractionPOC).
    /// </summary>
    public class FpocWaterICFile : ModuleFileBase
    {
        private readonly ChemFateModule _module;
        private readonly Model _model;

        public override string FileName => "fpocw.inp";

        /// <summary>
        /// A missing file on read clears PocWater.Icflag to 0, so this property and ShouldWrite
        /// then report false.
        /// </summary>
        public override bool ShouldRead => _module.ControlData.OrganicCarbonOptions.PocWater.Icflag == 3;

        public override bool ShouldWrite
        {
            get
            {
                return _module.ControlData.OrganicCarbonOptions.PocWater.Icflag == 3 && _model.NSXD > 0;
            }
        }

        public FpocWaterICFile(ChemFateModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        /// <summary>
        /// A null list or an out-of-range index yields 0, so a class with no scalar fraction starts
        /// at 0.
        /// </summary>
        private static double ValueAt(IList<double> values, int idx)
        {
            if (values == null || idx < 0 || idx >= values.Count) return 0.0;
            return values[idx];
        }

        protected override void ReadCore(string filePath)
        {
            int NSEDK = _model.NSND + _model.NSED;
            List<GridData<float>> FPOCW_IC = _module.ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater.Fraction;
            OrganicCarbonOptions opts = _module.ControlData.OrganicCarbonOptions;

            if (!File.Exists(filePath))
            {
                opts.PocWater.Icflag = 0;
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", FileName);
                return;
            }

            string line = "";
            List<string> useHeader = new List<string>();

            using (StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Unlike the bed file there is no IREAD: every block reads KC layers.
                int nk = _model.Grid.KC;

                for (int k = 0; k < NSEDK; k++)
                {
                    if (k < FPOCW_IC.Count && FPOCW_IC[k].IsAllocated)
                    {
                        // Example: PocWater.Fraction = [0.1] with two classes prefills class 1 at
                        // 0.1 and class 2 at 0 in every cell and layer.
                        double value = ValueAt(opts.PocWater.Fraction, k);
                        for (int ic = 0; ic < _model.Grid.LC && ic < FPOCW_IC[k].MaxCells; ic++)
                        {
                            for (int l = 0; l < nk && l < FPOCW_IC[k].MaxLayers; l++)
                            {
                                FPOCW_IC[k][ic, l] = (float)value;
                            }
                        }
                    }
                }

                for (int k = 0; k < NSEDK; k++)
                {
                    // useHeader is recreated for each block, so the stashed header is the lines
                    // before the last block's control line, minus that control line.
                    useHeader = new List<string>();
                    do
                    {
                        string fileLine = fi.ReadLine();
                        // The null-conditional trim lets end of file leave line null, which the
                        // check below turns into an early return.
                        line = fileLine?.Trim();
                        useHeader.Add(fileLine);
                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(line) || Common.Parse.Comments.Contains(line[0])));

                    // Returning here skips the header stash; classes not yet reached keep their
                    // prefill.
                    if (line == null)
                    {
                        return;
                    }

                    string[] Tokens = line.Split(Common.SystemHelpers.StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                    _module.intype = Common.Parse.ParseInt(Tokens[0]);

                    nk = _model.Grid.KC;
                    for (int c = 0; c < _model.Grid.LC; c++)
                    {
                        int ic = c;
                        int cstart = 0;
                        line = fi.ReadLine();
                        if (line == null) break;
                        Tokens = line.Split(Common.SystemHelpers.StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);

                        // ISALTYP 1 rows start with L, I, J. An I, J that matches no cell leaves
                        // ic at the row index c.
                        if (_module.intype == 1)
                        {
                            Cell cell = _model.Grid.Cell(Common.Parse.ParseInt(Tokens[1]), Common.Parse.ParseInt(Tokens[2]));
                            if (cell != null)
                            {
                                ic = cell.ID - 1;
                            }
                            cstart = 3;
                        }

                        // Rows for unallocated classes or out-of-range cells are consumed but not
                        // stored, which keeps later rows aligned.
                        if (k < FPOCW_IC.Count && FPOCW_IC[k].IsAllocated && ic >= 0 && ic < FPOCW_IC[k].MaxCells)
                        {
                            // A value token that fails to parse becomes 0; unlike the bed file, no
                            // values are copied down to later layers.
                            for (int l = 0; l < nk && l < FPOCW_IC[k].MaxLayers; l++)
                            {
                                FPOCW_IC[k][ic, l] = (float)Common.Parse.ParseFltSafe(Tokens[l + cstart], 0f);
                            }
                        }
                    }
                }
            }

            if (useHeader.Count > 0)
            {
                useHeader.RemoveAt(useHeader.Count - 1);
            }
            _module.header[FileName] = string.Join(System.Environment.NewLine, useHeader.ToArray());
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            int NSEDK = _model.NSND + _model.NSED;
            int KC = _model.Grid.KC;
            SpatialFractionPOC sfp = _module.ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater;
            // Resizing here makes sure FPOCW_IC has an entry for every class index the loop below
            // uses.
            if (sfp.Fraction.Count < NSEDK)
            {
                _module.ResizeWCLayers();
            }
            float[][][] FPOCW_IC = sfp.IC;

            string strFormat = ChemFateFileHelper.GetFormat();
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                for (int k = 0; k < NSEDK; k++)
                {
                    if (k == 0)
                    {
                        writer.Write(BuildHeader());
                    }
                    writer.WriteLine("C *****************************************************************************");
                    // The control line is only ISALTYP 1, right-aligned in 12 columns, followed by
                    // a note with the 1-based class number.
                    writer.WriteLine("{0,12:D}   ! ** Fraction OC for Sed Class: {1}", 1, k + 1);
                    for (int c = 0; c < _model.Grid.LC; c++)
                    {
                        Cell cell = _model.Grid.Cell(c + 1);
                        // Every cell gets a row, so each block has LC rows, and L is written as cell.ID + 1.
                        if (cell != null)
                        {
                            writer.Write("{0,7:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                            for (int l = 0; l < KC; l++)
                            {
                                writer.Write(strFormat, FPOCW_IC[k][c][l]);
                            }
                            writer.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This header is written once, before the first block's separator line.
        /// </summary>
        private string BuildHeader()
        {
            using (StringWriter output = new StringWriter())
            {
                output.WriteLine("C ** {0} - Particulate foc for each sediment class in water column - Version: {1}", FileName, EFDC_Data.Version);
                output.WriteLine("C ** Project: " + _model.ProjectTitle);
                output.WriteLine("C **");
                output.WriteLine("C **  ISALTYP 0 - STFPOCW(L,1:KC,1:NX)");
                output.WriteLine("C **          1 - L, I, J, STFPOCW(L,1:KC,1:NX)");
                output.WriteLine("C **");
                return output.ToString();
            }
        }
    }
}
