/*
 * Reads and writes one shading value per grid cell, as lines of I, J and value, whenever
 * solar-radiation shading is enabled. Reading skips a comment header and stores each value in the
 * module's PShade array at the cell's ID minus one. It then saves the header text in the module's
 * header map under this file name. Writing lists every cell whose index fits in that array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.Atmospheric
{
    public class PShadeFile : ModuleFileBase
    {
        private readonly AtmosphericModule _module;
        private readonly Model _model;

        public override string FileName => "pshade.inp";
        public override bool ShouldRead => _model.TempModule.ControlData.SolarRadiation.UseShading;

        public override bool ShouldWrite => _model.TempModule.ControlData.SolarRadiation.UseShading;

        public PShadeFile(AtmosphericModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            string inputBuffer = "";
            string[] splitBuffer;

            List<string> header = new();

            // The module's arrays are prepared before any value is stored; cells the file leaves
            // out keep whatever this call left.
            _module.ResizeArray();
            try
            {
                using StreamReader reader = new(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                // The scan ends on the first non-empty, non-comment line; that line is parsed as
                // data below and is also added to header, then removed at the end.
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
                        // Lines with fewer than three tokens are ignored, and an I, J pair with no
                        // matching cell is skipped.
                        if (splitBuffer.Length >= 3)
                        {
                            int i = Parse.ParseInt(splitBuffer[0], 0);
                            int j = Parse.ParseInt(splitBuffer[1], 0);

                            // An unparsable value throws; the inner catch logs it and reads the
                            // next line, so one bad line does not end the read.
                            float val = float.Parse(splitBuffer[2], CultureInfo.InvariantCulture);
                            var cell = _model.Grid.Cell(i, j);
                            if (cell != null)
                            {
                                // Cell IDs start at 1, hence the offset into the array.
                                _module.PShade[cell.ID - 1] = val;
                            }
                        }
                        if (reader.EndOfStream)
                            break;
                        inputBuffer = reader.ReadLine();
                        splitBuffer = inputBuffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    }
                    catch (Exception ex)
                    {
                        LimitedLogger.Log($"Error when reading the file <{FileName}>. " + ex.Message);
                        if (reader.EndOfStream)
                            break;
                        inputBuffer = reader.ReadLine();
                        splitBuffer = inputBuffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex);
            }

            if (header.Count > 0)
                header.RemoveAt(header.Count - 1);  // Remove the last line of the header, it should be the first header line of the data
            _module.header[FileName] = string.Join(Environment.NewLine, header.ToArray());
        }


        protected override void WriteCore(string filePath, InputFormat format)
        {
            // Nothing is written while the grid is not ready or no shading array exists.
            if (!_model.Grid.IsReady || _module.PShade == null)
                return;
            using StreamWriter writer = new(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
            writer.WriteLine("C {0} - SOLAR SHADING MAP - Version: {1}", FileName, EFDC_Data.Version);
            writer.WriteLine("C Project: " + _model.ProjectTitle);
            writer.WriteLine("C");
            writer.WriteLine("C    I     J     PSHADE");
            foreach (var cell in _model.Grid.Cells)
            {
                int id = cell.ID - 1;
                if (id < _module.PShade.Length)
                {
                    // For column 12, row 7 and value 0.5 this writes "    12     7      0.500",
                    // using the invariant culture.
                    writer.WriteLine(string.Format(CultureInfo.InvariantCulture, " {0,5:D} {1,5:D} {2,10:F3}", cell.Col, cell.Row, _module.PShade[id]));
                }
            }
        }
    }
}
