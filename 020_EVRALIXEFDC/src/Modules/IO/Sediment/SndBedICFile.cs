/*
 * Reads and writes the bed initial conditions of the non-cohesive sediment classes, stored in the
 * module's FractionIC array as class × cell × bed layer. Blocks appear only for classes whose bed
 * Icflag is nonzero. Each block has a header of ISALTYP, ISEDBU and KBINPUT, followed by one row
 * per cell. The reader maps the n-th non-cohesive class to global class nSED + n, and ShouldWrite
 * checks the same NSND classes.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class SndBedICFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        #region Properties
        public override string FileName => "sndb.inp";
        /// <summary>
        /// True only when the module is enabled and some class among the NSND classes after the
        /// first NSED has a positive bed Icflag.
        /// </summary>
        public override bool ShouldWrite => _sedModule.Enabled ? _sedModule.Classes.Skip(_model.NSED).Take(_model.NSND).Any(c => ((BedWaterColumnClass)c).InitialConditionsBed.Icflag > 0) : false;
        #endregion

        public SndBedICFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        #region Methods
        protected override void ReadCore(string filePath)
        {
            int nSND = _model.NSND;
            int nSED = _model.NSED;
            int l, k;
            int lineCount = 0;
            int icflag = 0;
            int start = 0;

            int i, j, lInd;
            string[] parts;
            string line;
            int KBRead;

            using (var reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) //Using share make writes to the file succeed even if we have a lock
            {
                for (lInd = 0; lInd < nSND; lInd++)
                {
                    if (((BedWaterColumnClass)_sedModule.Classes[nSED + lInd]).InitialConditionsBed.Icflag == 0) continue; //not an active sediment class

                    // Reads up to the block header, skipping blank and comment lines; at end of
                    // file line is null and the class is skipped.
                    do
                    {
                        line = reader.ReadLine();
                        lineCount++;
                    }
                    while (!reader.EndOfStream &&
                              (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));

                    if (line == null) continue;

                    parts = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 1)
                        icflag = Parse.ParseInt(parts[0]);
                    else
                        icflag = 0;

                    // KBINPUT is the third header token and is capped at KB: with KB = 3, " 1 1 5"
                    // reads 3 layers. Without a third token, all KB layers are read. The ISEDBU
                    // token is not read, and any words after the numbers are ignored.
                    KBRead = _model.KB;
                    if (parts.Length > 2)
                    {
                        KBRead = Parse.ParseInt(parts[2]);
                        if (KBRead > _model.KB) KBRead = _model.KB;
                    }

                    // Up to LC lines are consumed per class; the next block's comment line ends
                    // the class early. Blank lines count as rows, and lines past the end are skipped.
                    for (l = 0; l < _model.Grid.LC; l++)
                    {
                        // Peek looks at the next line's first character without consuming it, so
                        // the comment line is left for the next class's header scan.
                        if (reader.Peek() >= 0 && Parse.Comments.Contains((char)reader.Peek())) break;
                        // By default, the row's position gives the cell index.
                        j = l;
                        lineCount++;
                        line = reader.ReadLine();
                        if (line == null) continue;

                        parts = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        start = 0;
                        // A flag-1 row with fewer than three tokens still uses up its slot.
                        if (icflag == 1 && parts.Length < 3) continue;
                        if (icflag == 1)
                        {
                            i = Parse.ParseInt(parts[1]);
                            k = Parse.ParseInt(parts[2]);

                            var cell = _model.Grid.Cell(i, k);
                            // When I, J names no cell, the row falls back to its positional index.
                            if (cell != null)
                                j = cell.ID - 1;

                            start = 3; //skip first 3 values
                        }

                        // The number of layers read is the lesser of KBRead and the count of
                        // tokens after the prefix. For example, KBRead 3 with L, I, J and two
                        // values fills layers 0 and 1 only.
                        for (int m = 0; m < Math.Min(KBRead, parts.Length - start); m++)
                            _sedModule.FractionIC[nSED + lInd][j][m] = Parse.ParseFltSafe(parts[m + start]);
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            int ncm = _model.Grid.LC;
            int kb = _model.KB;
            int nSED = _model.NSED;
            // Writes the classes from nSED up to NSXD, exclusive, that have a nonzero bed Icflag.
            int nSNDest = _model.NSXD;

            // Yields " {0:0.00000E+00}" for each layer value.
            int digits = 5; string number = new string('0', digits) + "E+00";
            string zero = " {0:0." + number + "}";

            using (var writer = new StreamWriter(filePath))
            {
                bool bFirst = false;

                for (int i = nSED; i < nSNDest; i++)
                {
                    if (((BedWaterColumnClass)_sedModule.Classes[i]).InitialConditionsBed.Icflag != 0)
                    {
                        if (!bFirst)
                        {
                            writer.WriteLine("C ** {0} - Sediment bed IC data file - Version: {1}", FileName, EFDC_Data.Version);
                            writer.WriteLine("C ** Project: " + _model.ProjectTitle);
                            writer.WriteLine("C **");
                            writer.WriteLine("C ** ISALTYP:  0 - SNDB(L,K,NS)");
                            writer.WriteLine("C **           1 - L, I, J, SNDB(L,K,NS)");
                            writer.WriteLine("C ** ISEDBU:   0 - SNDB is in g/m2 per layer");
                            writer.WriteLine("C **           1 - SNDB is in mass fraction per layer");
                            writer.WriteLine("C ** KBINPUT:  Number of bed layers to be read");
                            writer.WriteLine("C **");
                            writer.WriteLine("C ISALTYP ISEDBU KBINPUT");
                            bFirst = true;
                        }
                        writer.WriteLine("C ****************************************************************************");
                        // Each block declares ISALTYP 1, ISEDBU 1 (mass fraction) and KBINPUT =
                        // KB. The reader ignores the trailing class label because it uses only the
                        // first and third tokens.
                        writer.WriteLine(" {0,8:D} {1,6:D} {2,7:D}   ! Non-Cohesive Class: {3}", 1, 1, kb, i + 1);
                        for (int l = 0; l < ncm; l++)
                        {
                            // Cells are looked up by 1-based ID, so FractionIC row l belongs to
                            // cell l + 1. Inactive cells are left out, and L is written as l + 2.
                            Cell cell = _model.Grid.Cell(l + 1);
                            if (!cell.IsActive) continue;

                            writer.Write(" {0,7:D} {1,5:D} {2,5:D}", l + 2, cell.Col, cell.Row);
                            for (int k = 0; k < kb; k++) writer.Write(zero, _sedModule.FractionIC[i][l][k]);
                            writer.WriteLine();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
