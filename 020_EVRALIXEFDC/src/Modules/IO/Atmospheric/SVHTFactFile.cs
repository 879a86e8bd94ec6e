/*
 * Reads and writes three heat factors per grid cell, REVC, RCHC and BACKE, whenever the module's
 * HeatFactors flag is set. Reading allocates fresh arrays of Grid.LC entries, skips a comment
 * header and fills the arrays from lines with exactly six tokens. Writing prints one line per cell
 * with its ID, column, row and the three factors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.Atmospheric
{
    public class SVHTFactFile : ModuleFileBase
    {
        private readonly AtmosphericModule _module;
        private readonly Model _model;

        public override string FileName => "svhtfact.inp";
        public override bool ShouldRead => _module.HeatFactors;

        public override bool ShouldWrite => _module.HeatFactors;

        public SVHTFactFile(AtmosphericModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            string inputBuffer = "";
            string[] splitBuffer;
            List<string> header = new();

            // The arrays are new on every read, so cells missing from the file read as zero.
            _module.REVC = new float[_model.Grid.LC];
            _module.RCHC = new float[_model.Grid.LC];
            _module.BACKE = new float[_model.Grid.LC];

            using StreamReader reader = new(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            // Errors from opening the file are not caught in this method and pass to the caller.
            // The scan stops on the first non-empty, non-comment line, and that line is parsed as
            // data below.
            do
            {
                var line = reader.ReadLine();
                inputBuffer = line.Trim();
                header.Add(line);
            }
            while (!reader.EndOfStream && (string.IsNullOrEmpty(inputBuffer) || Parse.Comments.Contains(inputBuffer[0])));

            splitBuffer = inputBuffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            while (true)
            {
                try
                {
                    // The first token is parsed into i but not used; the cell is found from the
                    // second and third tokens.
                    if (splitBuffer.Length == 6)
                    {
                        int i = Parse.ParseInt(splitBuffer[0], 0);
                        int j = Parse.ParseInt(splitBuffer[1], 0);
                        int k = Parse.ParseInt(splitBuffer[2], 0);

                        var cell = _model.Grid.Cell(j, k);
                        if (cell != null)
                        {
                            // A failed TryParse stores 0 in that slot.
                            float.TryParse(splitBuffer[3], out _module.REVC[cell.ID - 1]);
                            float.TryParse(splitBuffer[4], out _module.RCHC[cell.ID - 1]);
                            float.TryParse(splitBuffer[5], out _module.BACKE[cell.ID - 1]);
                        }
                    }
                    if (reader.EndOfStream)
                        return;
                    inputBuffer = reader.ReadLine();
                    splitBuffer = inputBuffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                }
                catch (Exception ex)
                {
                    LimitedLogger.Log($"Error when reading the file <{FileName}>. " + ex.Message);
                    // With the tokens cleared, the next pass skips parsing and goes straight to
                    // the end-of-stream check and the next line.
                    splitBuffer = Array.Empty<string>();
                }
            }
        }
        protected override void WriteCore(string filePath, InputFormat format)
        {
            // Writing needs all three arrays to exist.
            if (_module.REVC == null || _module.RCHC == null || _module.BACKE == null)
                return;
            using StreamWriter writer = new(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
            writer.WriteLine("C {0} - SPATIALLY VARYING HEAT FACTORS - Version: {1}", FileName, EFDC_Data.Version);
            writer.WriteLine("C Project: " + _model.ProjectTitle);
            writer.WriteLine("*   L    I    J    REVC    RCHC   BACKKE");
            foreach (Cell cell in _model.Grid.Cells)
            {
                int i = cell.ID - 1;
                // Cell IDs start at 1, so ID 1 uses array slot 0.
                writer.WriteLine(" {0,4:D} {1,5:D} {2,3:D} {3,8:F3} {4,7:F3} {5,5:F3}", cell.ID, cell.Col, cell.Row, _module.REVC[i], _module.RCHC[i], _module.BACKE[i]);
            }
        }
    }
}
