/*
 * Reads and writes fpocb.inp, the spatially varying fraction of organic carbon on particles for
 * each sediment and sand class in the bed, held as one GridData per class in
 * SpatialFractionalPOCBed.Fraction. The file is a run of NSND + NSED blocks in class order, each
 * with its own control line followed by LC rows. Reading prefills every class from the scalar
 * PocBed.Fraction entry, then parses the blocks, storing each block's ISALTYP and KBINPUT in the
 * module's shared intype and nKB. Writing takes the jagged IC array from the same
 * SpatialFractionPOC, first resizing the bed layers if there are fewer class grids than classes.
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
    /// fpocb.inp - Particulate foc for each sediment class in the bed (SpatialFractionPOC).
    /// Iterates over NSED+NSND classes, each class writes its own block.
    /// </summary>
    public class FpocBedICFile : ModuleFileBase
    {
        private readonly ChemFateModule _module;
        private readonly Model _model;

        public override string FileName => "fpocb.inp";

        /// <summary>
        /// A missing file on read resets this flag to 0, so ShouldRead and ShouldWrite both report
        /// false afterwards.
        /// </summary>
        public override bool ShouldRead => _module.ControlData.OrganicCarbonOptions.PocBed.Icflag == 3;

        public override bool ShouldWrite
        {
            get
            {
                return _model.IsSedimentOn
                    && _model.KB > 0
                    && _module.ControlData.OrganicCarbonOptions.PocBed.Icflag == 3
                    && _model.NSXD > 0;
            }
        }

        public FpocBedICFile(ChemFateModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        /// <summary>
        /// Returns 0 for a null list or an index past its end, so a class with no scalar fraction
        /// is prefilled with 0.
        /// </summary>
        private static double ValueAt(IList<double> values, int idx)
        {
            if (values == null || idx < 0 || idx >= values.Count) return 0.0;
            return values[idx];
        }

        protected override void ReadCore(string filePath)
        {
            // NSEDK is the number of class blocks expected. Block k fills Fraction[k]; blocks past
            // Fraction.Count are parsed but not stored.
            int NSEDK = _model.NSND + _model.NSED;
            List<GridData<float>> FPOCB_IC = _module.ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed.Fraction;
            OrganicCarbonOptions opts = _module.ControlData.OrganicCarbonOptions;

            if (!File.Exists(filePath))
            {
                opts.PocBed.Icflag = 0;
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", FileName);
                return;
            }

            string line = "";
            List<string> useHeader = new List<string>();

            using (StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // nk starts at KB for the prefill and is then reset for each block from IREAD. An
                // IREAD outside 0 to 2 keeps the nk of the previous block.
                int nk = _model.KB;
                int cstart = 0;

                for (int k = 0; k < NSEDK; k++)
                {
                    // Prefill all values from the scalar input before filling from file
                    if (k < FPOCB_IC.Count && FPOCB_IC[k].IsAllocated)
                    {
                        // Every cell and layer of class k gets the same scalar. For example,
                        // PocBed.Fraction = [0.02, 0.05] gives class 1 all 0.02 and class 2 all
                        // 0.05.
                        double value = ValueAt(opts.PocBed.Fraction, k);
                        for (int ic = 0; ic < _model.Grid.LC && ic < FPOCB_IC[k].MaxCells; ic++)
                        {
                            for (int l = 0; l < nk && l < FPOCB_IC[k].MaxLayers; l++)
                            {
                                FPOCB_IC[k][ic, l] = (float)value;
                            }
                        }
                    }
                }

                for (int k = 0; k < NSEDK; k++)
                {
                    // useHeader is restarted for each block, so the header stashed at the end
                    // holds only the lines read before the last block's control line.
                    useHeader = new List<string>();
                    // Read until we get a non-comment control line
                    do
                    {
                        string fileLine = fi.ReadLine();
                        if (fileLine == null) { line = null; break; }
                        line = fileLine.Trim();
                        useHeader.Add(fileLine);
                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(line) || Common.Parse.Comments.Contains(line[0])));

                    // Reaching end of file before a control line ends the read early: classes not
                    // yet reached keep their prefill, and the header entry is not updated.
                    if (line == null)
                    {
                        return;
                    }

                    string[] Tokens = line.Split(Common.SystemHelpers.StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);
                    // ISALTYP goes into the module-wide intype, so the last block read decides the
                    // value left there.
                    _module.intype = Common.Parse.ParseInt(Tokens[0]);

                    int ireadPOC = 0;
                    // IREAD and KBINPUT are taken only when the control line has at least three
                    // tokens; otherwise IREAD stays 0. If KBINPUT does not parse, the previous nKB
                    // is kept.
                    if (Tokens.Length >= 3)
                    {
                        ireadPOC = Common.Parse.ParseInt(Tokens[1], ireadPOC);
                        _module.nKB = Common.Parse.ParseInt(Tokens[2], _module.nKB);
                    }
                    // IREAD 0 reads one value per row, IREAD 1 reads nKB values (the KBINPUT just
                    // parsed, or the earlier nKB), and IREAD 2 reads KB values.
                    if (ireadPOC == 0)
                    {
                        nk = 1;
                    }
                    else if (ireadPOC == 1)
                    {
                        nk = _module.nKB;
                    }
                    else if (ireadPOC == 2)
                    {
                        nk = _model.KB;
                    }

                    for (int c = 0; c < _model.Grid.LC; c++)
                    {
                        int ic = c;
                        cstart = 0;
                        line = fi.ReadLine();
                        if (line == null) break;
                        Tokens = line.Split(Common.SystemHelpers.StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);

                        // With ISALTYP 1 the row gives L, I, J before the values. If I, J matches
                        // no cell, ic stays c and the row fills the cell at that row position.
                        if (_module.intype == 1)
                        {
                            Cell cell = _model.Grid.Cell(Common.Parse.ParseInt(Tokens[1]), Common.Parse.ParseInt(Tokens[2]));
                            if (cell != null)
                            {
                                ic = cell.ID - 1;
                            }
                            cstart = 3;
                        }

                        // Rows for a class with no allocated grid, or for cells outside the array,
                        // are read and discarded, which keeps the reader aligned with the next
                        // row.
                        if (k < FPOCB_IC.Count && FPOCB_IC[k].IsAllocated && ic >= 0 && ic < FPOCB_IC[k].MaxCells)
                        {
                            // Example: with KB = 4 and IREAD 0, one value v is read into layer 0,
                            // and the loop below copies v into layers 1, 2 and 3. A value that
                            // does not parse becomes 0.
                            int readCount = Math.Min(nk, FPOCB_IC[k].MaxLayers);
                            for (int l = 0; l < readCount; l++)
                            {
                                FPOCB_IC[k][ic, l] = (float)Common.Parse.ParseFltSafe(Tokens[l + cstart], 0f);
                            }
                            // Fill remaining layers below nk with the last value
                            for (int l = readCount; l < _model.KB && l < FPOCB_IC[k].MaxLayers; l++)
                            {
                                FPOCB_IC[k][ic, l] = FPOCB_IC[k][ic, l - 1];
                            }
                        }
                    }
                }
            }

            // Strip the trailing header lines.
            if (useHeader.Count > 0)
            {
                useHeader.RemoveAt(useHeader.Count - 1);
            }
            // The file name always matches here, so two lines come off the end: the control line
            // and, in files written by WriteCore, the separator line above it.
            if (FileName == "fpocb.inp" && useHeader.Count > 0)
            {
                useHeader.RemoveAt(useHeader.Count - 1);
            }
            _module.header[FileName] = string.Join(System.Environment.NewLine, useHeader.ToArray());
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            int NSEDK = _model.NSND + _model.NSED;
            int NK = _model.KB;
            SpatialFractionPOC sfp = _module.ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed;
            // Having fewer Fraction grids than classes triggers ResizeBedLayers before IC is
            // taken, because the loops below index FPOCB_IC[k] for every k below NSEDK.
            if (sfp.Fraction.Count < NSEDK)
            {
                _module.ResizeBedLayers();
            }
            float[][][] FPOCB_IC = sfp.IC;

            string strFormat = ChemFateFileHelper.GetFormat();
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                for (int k = 0; k < NSEDK; k++)
                {
                    if (k == 0)
                    {
                        writer.Write(BuildHeader());
                    }

                    writer.WriteLine("C ****************************************************************************");
                    // The control line is ISALTYP 1, IREAD 1 and KBINPUT = KB, followed by a note
                    // with the 1-based class number. The reader uses only the first three tokens,
                    // so on reading back, IREAD 1 reads nKB = KB values per row.
                    writer.WriteLine(" {0,8:D} {1,6:D} {2,7:D}   ! ** Fraction OC for Sed Class: {3}", 1, 1, NK, k + 1);
                    for (int c = 0; c < _model.Grid.LC; c++)
                    {
                        Cell cell = _model.Grid.Cell(c + 1);
                        // Every cell gets a row, so each block has LC rows, and L is written as cell.ID + 1.
                        if (cell != null)
                        {
                            // Every non-null cell, not only active ones, gets L, I, J and then KB
                            // values in 0.00000E+00 form; for example, 0.035 becomes 3.50000E-02.
                            writer.Write(" {0,6:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                            for (int l = 0; l < NK; l++)
                            {
                                writer.Write(strFormat, FPOCB_IC[k][c][l]);
                            }
                            writer.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This header is written once, before the first block; each block then adds its own
        /// separator and control line.
        /// </summary>
        private string BuildHeader()
        {
            using (StringWriter output = new StringWriter())
            {
                output.WriteLine("C ** {0}, Particulate foc for each sediment class in bed", FileName);
                output.WriteLine("C ** Project: " + _model.ProjectTitle);
                output.WriteLine("C **");
                output.WriteLine("C ** ISALTYP: 0 - Read STFPOCB in L array oder");
                output.WriteLine("C **          1 - Read L, I, J and STFPOCB");
                output.WriteLine("C ** IREAD:   0 - All bed layers will get the same STFPOCB value)");
                output.WriteLine("C **          1 - Read STFPOCB from 1 to KB    (Every layer specified)");
                output.WriteLine("C **          2 - Read STFPOCB from 1 to KBINPUT");
                output.WriteLine("C ** KBINPUT:     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                output.WriteLine("C **");
                output.WriteLine("C ISALTYP  IREAD KBINPUT");
                return output.ToString();
            }
        }
    }
}
