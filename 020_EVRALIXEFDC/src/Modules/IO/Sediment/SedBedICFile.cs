/*
 * Reads and writes the initial bed composition per sediment class, cell and bed layer, held in the
 * module's FractionIC array indexed as [class][cell][layer]. The file holds one block per class
 * whose bed initial-condition flag is nonzero, in class order, and classes with a zero flag have
 * no block. Reader and writer both walk the first NSED classes with that same test, which keeps
 * blocks aligned with classes. Each block is a header line followed by data lines, up to LC of
 * them or until a comment line.
 */
using System;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class SedBedICFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        public override string FileName => "sedb.inp";
        /// <summary>
        /// A file is written only when the module is enabled and at least one of the first NSED
        /// classes has a positive flag. The block loops below, however, test for any nonzero flag.
        /// </summary>
        public override bool ShouldWrite => _sedModule.Enabled &&
            _sedModule.Classes.Take(_model.NSED).Any(c => c.InitialConditionsBed.Icflag > 0);

        public SedBedICFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            int NS = _model.NSED;
            int classID = 0;
            int n,k;
            int I, J;
            int indStart = 0;
            int ISALTYP = 0, KBINPUT = 0;
            string[] splitLine;
            string buffLine = "";

            using (StreamReader inUnit = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                for (int m = 0; m < NS; m++)
                {
                    if (_sedModule.Classes[m].InitialConditionsBed.Icflag != 0)
                    {
                        // read until data is found
                        do
                        {
                            // Lines are not trimmed here, so a comment is recognized only when its
                            // marker is the very first character.
                            buffLine = inUnit.ReadLine();      // Read comment
                            indStart++;
                        } while (!inUnit.EndOfStream && (string.IsNullOrEmpty(buffLine) || Parse.Comments.Contains(buffLine[0])));

                        if (buffLine != null)
                        {
                            splitLine = buffLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (splitLine.Length >= 1)
                            {
                                ISALTYP = Parse.ParseInt(splitLine[0], 0);
                            }
                            else
                            {
                                ISALTYP = 0;
                            }

                            // The layer count defaults to KB, a third header field lowers it, and
                            // the result is clamped to KB.
                            int numberOfBottomLayers = _model.KB;
                            if (splitLine.Length > 2)
                            {
                                numberOfBottomLayers = Parse.ParseInt(splitLine[2], 0);
                                if (numberOfBottomLayers > _model.KB)
                                {
                                    numberOfBottomLayers = _model.KB;
                                }
                            }

                            // Up to LC data lines are read per class; if the file ends early or the
                            // next block begins, the remaining cells keep their values.
                            for (n = 0; n < _model.Grid.LC; n++)
                            {
                                // Peek looks at the next line's first character without consuming
                                // it. A comment line that opens the next class's block therefore
                                // ends this block and is left for the next class's comment skip.
                                if (inUnit.Peek() >= 0 && Parse.Comments.Contains((char)inUnit.Peek()))
                                {
                                    break;
                                }
                                k = n;
                                indStart++; 
                                buffLine = inUnit.ReadLine();
                                if (buffLine != null)
                                {
                                    splitLine = buffLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    classID = 0;
                                    if (ISALTYP == 1)
                                    {
                                        I = Parse.ParseInt(splitLine[1], 0);
                                        J = Parse.ParseInt(splitLine[2], 0);
                                        var c = _model.Grid.Cell(I, J);
                                        if (c != null)
                                        {
                                            k = c.ID - 1;
                                        }
                                        classID = 3;
                                    }

                                    // Per line, min(layer count, fields after the offset) layers
                                    // are set. Example: layer count 2 and the line "7 4 9 0.6 0.4
                                    // 0.1" give offset 3 and min(2, 3) = 2, so only 0.6 and 0.4
                                    // are stored.
                                    for (int c = 0; c < Math.Min(numberOfBottomLayers, splitLine.Length-classID); c++)
                                    {
                                        _sedModule.FractionIC[m][k][c] = 
                                            Parse.ParseFltSafe(splitLine[c + classID], 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            int numLayers = _model.Grid.LC;
            int numLayersToWrite = _model.KB;
            int cellStartIndex = 0;
            int endClassIndex = _model.NSED;
            int sigDigits = 5; // 5 for traditional EFDC input format, 6-12 for CE-QUAL-ICM (EEMS)
            // The pattern becomes "0.00000E+00", so values are written in scientific notation with
            // five decimals; for example 0.35 is written as 3.50000E-01.
            string format_dec = new string('0', sigDigits) + "E+00";
            string numberFormat = " {0:0." + format_dec + "}";

            using (StreamWriter outUnit = new StreamWriter(filePath))
            {
                // The shared header is written once, before the first class with a nonzero flag.
                // If no class has one, the file is left empty.
                bool wroteHeader = false;
                for (int n = cellStartIndex; n < endClassIndex; n++)
                {
                    // Skip inactive classes
                    if (_sedModule.Classes[n].InitialConditionsBed.Icflag != 0)
                    {
                        if (!wroteHeader)
                        {
                            outUnit.WriteLine("C ** {0} - Sediment bed IC data file - Version: {1}", FileName, BoundaryConditions.EFDC_Data.Version);
                            outUnit.WriteLine("C ** Project: " + _model.ProjectTitle);
                            outUnit.WriteLine("C **");
                            outUnit.WriteLine("C ** ISALTYP:  0 - SEDB(L,K,NS)");
                            outUnit.WriteLine("C **           1 - L, I, J, SEDB(L,K,NS)");
                            outUnit.WriteLine("C ** ISEDBU:   0 - SEDB is in g/m2 per layer");
                            outUnit.WriteLine("C **           1 - SEDB is in mass fraction per layer");
                            outUnit.WriteLine("C ** KBINPUT:  Number of bed layers to be read");
                            outUnit.WriteLine("C **");
                            outUnit.WriteLine("C ISALTYP ISEDBU KBINPUT");
                            wroteHeader = true;
                        }

                        outUnit.WriteLine("C ****************************************************************************");
                        // Each class block starts with a separator and the line "1 1 KB": the
                        // location layout, mass-fraction units per the header text, and all KB
                        // layers. The trailing note gives the class number one-based.
                        outUnit.WriteLine(" {0,8:D} {1,6:D} {2,7:D}   ! Cohesive Class: {3}", 1, 1, numLayersToWrite, n + 1);

                        for (int i = 0; i < numLayers; i++)
                        {
                            Cell cell = _model.Grid.Cell(i + 1);
                            if (cell.IsActive)
                            {
                                // The leading field is the cell position plus two. The reader
                                // skips it and places each row by column and row.
                                outUnit.Write(" {0,7:D} {1,5:D} {2,5:D}", (i + 2), cell.Col, cell.Row);
                                for (int k = 0; k < numLayersToWrite; k++)
                                {
                                    outUnit.Write(numberFormat, _sedModule.FractionIC[n][i][k]);
                                }
                                outUnit.WriteLine();
                            }
                        }
                    }
                }
            }            
        }
    }
}
