/*
 * Reads and writes the per-cell bed process flag stored in the sediment bed's BedMap array. Per
 * the header text, 0 marks a hard bottom with bed processes off and 1 leaves them on. Both
 * directions run only when the hard-bottom option is above zero. Rows locate cells by column and
 * row, so their order in the file does not matter when reading.
 */
using System;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    public class BedMapFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        public override string FileName => "bedmap.inp";
        public override bool ShouldRead => _sedModule.ControlData.HardBottomOption > 0;
        public override bool ShouldWrite => _sedModule.ControlData.HardBottomOption > 0;

        public BedMapFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            int i, j;
            int k;
            string[] splitLine;
            string buffLine = "";

            using (StreamReader inUnit = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // read until data is found
                do
                {
                    string line = inUnit.ReadLine();
                    buffLine = line.Trim();
                } while (!inUnit.EndOfStream && (string.IsNullOrEmpty(buffLine) || Parse.Comments.Contains(buffLine[0])));

                // The loop first handles the data line left in buffLine by the comment skip and
                // reads the next line at its end. At most LC lines are used, and cells not listed
                // keep their flag.
                k = 0;
                for (; k < _model.Grid.LC; k++)
                {
                    if (buffLine != null)
                    {
                        splitLine = buffLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        int.TryParse(splitLine[0], out i);
                        // The column must lie strictly between 1 and IC and the row strictly
                        // between 1 and JC; a line outside those bounds is passed over.
                        if (i > 1 && i < _model.Grid.IC)
                        {
                            int.TryParse(splitLine[1], out j);
                            if (j > 1 && j < _model.Grid.JC)
                            {
                                var c = _model.Grid.Cell(i, j);
                                if (c != null)
                                {
                                    // A flag that fails to parse is stored as 0.
                                    int.TryParse(splitLine[2], out int value);
                                    _model.SedimentBed.BedMap[c.ID-1] = value;
                                }
                            }
                        }
                    }
                    buffLine = inUnit.ReadLine();
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            // The output file name is lowercased and stays in the same directory.
            using (StreamWriter outUnit = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                outUnit.WriteLine("* BEDMAP - Sediment/Toxic Transport Bed Processes");
                outUnit.WriteLine("*");
                outUnit.WriteLine("*   FLAG:  0 - Deactivate all bed processes for cell (i.e. hard bottom)");
                outUnit.WriteLine("*          1 - All bed processes are active");
                outUnit.WriteLine("*");
                outUnit.WriteLine("*   I    J  FLAG");

                // Rows are emitted by column and then by row, only for active cells. Each flag
                // comes from BedMap at the cell's ID minus one, the same index the reader fills.
                for (int i = 1; i <= _model.Grid.IC; i++)
                {
                    for (int j = 1; j <= _model.Grid.JC; j++)
                    {
                        Cell cell = _model.Grid.Cell(i, j);
                        if (cell != null && cell.IsActive)
                        {
                            int L = cell.ID - 1;
                            outUnit.WriteLine(" {0,5} {1,5} {2,5}", i, j, _model.SedimentBed.BedMap[L]);
                        }
                    }
                }
            }
        }
    }
}
