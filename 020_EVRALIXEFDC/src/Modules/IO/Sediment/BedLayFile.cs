/*
 * Reads and writes the initial thickness of each sediment bed layer per grid cell, held in the
 * sediment module's ThicknessIC array indexed by cell and then by layer. Reading skips leading
 * blank and comment lines and takes a header of unit flag, layout flag and optional layer count.
 * It then reads one data line per cell. Writing always uses the cell-located layout with units
 * flag 3 and KB values per row, so a written file reads back through the ISTYPE 1 branch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    /// <summary>
    /// Represents the bed layer initial conditions file (bedlay.inp).
    /// </summary>
    public class BedLayFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        public override string FileName => "bedlay.inp";
        public override bool ShouldWrite => true;

        public BedLayFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            List<string> existingComments = new List<string>();
            int i;
            int isType = 0;
            string[] splitLine;
            float thickness = 0;
            float iBEDLAYU = 0;
            int KBINPUT;
            string buffLine = "";

            using (StreamReader inUnit = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // read until data is found
                do
                {
                    string line = inUnit.ReadLine();
                    buffLine = line.Trim();
                    existingComments.Add(line);
                } while (!inUnit.EndOfStream && (string.IsNullOrEmpty(buffLine) || Parse.Comments.Contains(buffLine[0])));

                // Attempt to read the input unit number line
                splitLine = buffLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // KBINPUT defaults to the bed layer count KB when the header has no third field,
                // and a larger value in the file is clamped down to KB.
                KBINPUT = _model.KB;
                if (splitLine.Length >= 2)
                {
                    iBEDLAYU = Parse.ParseFltSafe(splitLine[0], iBEDLAYU);
                    isType = Parse.ParseInt(splitLine[1], 0);
                    if (splitLine.Length > 2)
                    {
                        KBINPUT = Parse.ParseInt(splitLine[2], 0);
                        if (KBINPUT > _model.KB)
                        {
                            KBINPUT = _model.KB;
                        }
                    }
                }

                // One line is consumed for each of the LC cells. With ISTYPE 0, line i fills cell
                // index i, so cells must appear in grid order. If the file ends early, the
                // remaining cells keep their values.
                for (i = 0; i < _model.Grid.LC; i++)
                {
                    int j = i;
                    buffLine = inUnit.ReadLine();
                    if (buffLine != null)
                    {
                        splitLine = buffLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        var offset = 0;
                        if (isType == 1)
                        {
                            // With ISTYPE 1 the second and third fields locate the cell, and
                            // thickness values start at field 3. A line naming no grid cell is
                            // skipped but still counts toward the LC lines read.
                            var c = _model.Grid.Cell(Parse.ParseInt(splitLine[1], 0), Parse.ParseInt(splitLine[2], 0));
                            if (c == null) { continue; }
                            j = c.ID - 1;
                            offset = 3;
                        }
                        // Only as many layers as both KBINPUT and the line supply are set.
                        // Example: KBINPUT 3 and the line "5 10 12 0.1 0.2" give offset 3 and
                        // min(3, 2) = 2, so layers 0 and 1 get 0.1 and 0.2 and layer 2 keeps its
                        // value.
                        for (int k = 0; k < Math.Min(KBINPUT, splitLine.Length - offset); k++)
                        {
                            thickness = 0;
                            // A field that fails to parse stores 0, because TryParse sets its out
                            // value to 0 on failure.
                            float.TryParse(splitLine[k + offset], out thickness);
                            _sedModule.ThicknessIC[j][k] = thickness;
                        }
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            int nlay = _model.KB;
            int sigDigits = 5;  // 5 for traditional EFDC input format, 6-12 for CE-QUAL-ICM (EEMS)

            using (StreamWriter outUnit = new StreamWriter(filePath))
            {
                outUnit.WriteLine("C **  {0} - Bed layer thickness IC data - Version: {1}", "bedlay.inp", EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                outUnit.WriteLine("C **  Project: " + _model.ProjectTitle);
                outUnit.WriteLine("C ** ");
                outUnit.WriteLine("C **  IBEDLAYU:  1 - Thickness in mm,  2 - Thickness in cm, 3 - Thickness in m");
                outUnit.WriteLine("C **  ISTYPE:    Layer thicknesses will be read in for each cell in the following format:");
                outUnit.WriteLine("C **             0 - BEDLINIT(L,K=1,KB) Only,   1 - L,I,J, BEDLINIT(L,K=1,KB)");
                outUnit.WriteLine("C **  KBINPUT:   Number of bed layers to read");
                outUnit.WriteLine("C **");
                outUnit.WriteLine("C IBEDLAYU  ISTYPE KBINPUT");
                // Header values are units 3 (m per the text above), ISTYPE 1 so each row carries
                // its cell location, and KBINPUT equal to KB.
                outUnit.WriteLine("{0,10:D} {1,7:D} {2,7:D}", 3, 1, nlay);  // KBINPUT = KB

                // Skip inactive cells
                for (int L = 0; L < _model.Grid.LC; L++)
                {
                    Cell cell = _model.Grid.Cell(L + 1);
                    if (cell.IsActive)
                    {
                        // The leading field is the cell ID plus one. The reader ignores field 0 in
                        // this layout and places each row by column and row alone.
                        var col = cell.ID + 1;

                        outUnit.Write(" {0,4:D} {1,4:D} {2,4:D}", col, cell.Col, cell.Row);
                        for (int k = 0; k < nlay; k++)
                        {
                            // Each thickness is written fixed-point with five decimals in an
                            // 11-character field; for example 0.25 becomes "    0.25000".
                            outUnit.Write(" {0,11:F" + sigDigits.ToString() + "}", _sedModule.ThicknessIC[L][k]);
                        }
                        outUnit.WriteLine();
                    }
                }
            }          
        }
    }
}
