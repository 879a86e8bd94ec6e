using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;
using static EVRALIX.EFDC.BoundaryConditions.EFDC_Data;

namespace EVRALIX.EFDC.Modules.IO.Atmospheric
{
    public class TembFile : ModuleFileBase
    {
        private readonly AtmosphericModule _module;
        private readonly Model _model;

        public override string FileName => _model.IsEFDC_GVC ? "tempb.inp" : "temb.inp";
        public override bool ShouldRead => _model.IsTemperatureOn && _model.TempModule.ControlData.BedHeat.InitialConditions.Icflag > 0;

        public override bool ShouldWrite => _model.IsTemperatureOn && _model.TempModule.ControlData.BedHeat.InitialConditions.Icflag > 0;

        public TembFile(AtmosphericModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            string[] splitBuffer;
            string comments = "";
            string inputBuffer = "";
            string filename = Path.GetFileName(filePath);
            int values, i, j, mode = 0;
            Cell activeCell = null;

            // SetTEMB receives the constant initial condition before parsing; every ParseFltSafe
            // below falls back to whatever TBed holds at that point.
            _module.SetTEMB(_model.TempModule.ControlData.BedHeat.InitialConditions.IcConstant);
            try
            {
                using StreamReader reader = new(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                // The header scan and block read repeat while lines remain. An EFDC_GVC file with
                // lines left after its Grid.LC rows therefore starts another block with a new mode
                // line.
                while (!reader.EndOfStream)
                {
                    try
                    {
                        // Advance through the comments and handle the format
                        do
                        {
                            inputBuffer = reader.ReadLine().Trim();
                        }
                        while (!reader.EndOfStream && (string.IsNullOrEmpty(inputBuffer) || Parse.Comments.Contains(inputBuffer[0])));
                        splitBuffer = inputBuffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        values = splitBuffer.Length;
                        if (_model.IsEFDC_GVC)
                        {
                            // An empty mode line keeps the previous mode, which starts at 0.
                            if (values > 0)
                                mode = Parse.ParseInt(splitBuffer[0], mode);

                            // Exactly Grid.LC data lines are read; in mode 0 the line at position
                            // lcount fills cell index lcount, one layer per token.
                            for (int lcount = 0; lcount < _model.Grid.LC; lcount++)
                            {
                                values = InputUtilities.ReadDataLine(reader, out splitBuffer, out comments);
                                if (values > 0)
                                {
                                    if (mode == 0)  // Mode 0 only applies to EFDC_GVC !!!
                                    {
                                        for (int l = 0; l < _model.KBH; l++)
                                        {
                                            _module.TBed[l][lcount] = splitBuffer[l].ParseFltSafe(_module.TBed[l][lcount]);
                                        }
                                    }
                                    else
                                    {
                                        // With KBH 2, the line "5 8 12.0 11.5" sets layers 0 and 1
                                        // of cell (5, 8) to 12.0 and 11.5.
                                        activeCell = _model.Grid.Cell(splitBuffer[0].ParseInt(), splitBuffer[1].ParseInt());
                                        if (activeCell != null)
                                        {
                                            for (int l = 0; l < _model.KBH; l++)
                                            {
                                                _module.TBed[l][activeCell.ID - 1] = splitBuffer[l + 2].ParseFltSafe(_module.TBed[l][activeCell.ID - 1]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            while (true)
                            {
                                // Lines with fewer than three tokens are skipped; a fourth token
                                // also sets that cell's bed thickness.
                                if (values > 2)
                                {
                                    i = Parse.ParseInt(splitBuffer[0], 0);
                                    j = Parse.ParseInt(splitBuffer[1], 0);
                                    activeCell = _model.Grid.Cell(i, j);
                                    if (activeCell != null)
                                    {
                                        _module.TBed[0][activeCell.ID - 1] = splitBuffer[2].ParseFltSafe(_module.TBed[0][activeCell.ID - 1]);
                                        if (values > 3)
                                            _module.TBedThk[activeCell.ID - 1] = splitBuffer[3].ParseFltSafe(_module.TBedThk[activeCell.ID - 1]);
                                    }
                                }
                                // This loop consumes the rest of the file, so the outer loop ends
                                // after it.
                                if (reader.EndOfStream)
                                {
                                    break;
                                }
                                values = InputUtilities.ReadDataLine(reader, out splitBuffer, out comments);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a logged failure, the outer loop resumes from the current position
                        // with a fresh header scan.
                        LimitedLogger.Log($"Error when reading file <{filename}>. " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex);
            }
        }


        protected override void WriteCore(string filePath, InputFormat format)
        {
            float hHed, hHsf;
            hHed = hHsf = 0.0f;

            // Nothing is written before the grid is ready.
            if (!_model.Grid.IsReady)
                return;
            using (StreamWriter writer = new(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                // EFDC_GVC models get a mode line and then I, J and KBH layer temperatures per
                // cell. Other models get one temperature and one thickness per cell.
                writer.WriteLine("C  {0} - BED TEMPERATURE DATA - Version: {1}", "temb.inp", EFDC_Data.Version);
                writer.WriteLine("C  Project: " + _model.ProjectTitle);
                writer.WriteLine("C");
                writer.WriteLine("C      I    J    TEMB TBEDTHK");

                if (_model.IsEFDC_GVC)
                {
                    writer.WriteLine("    1");
                    for (int L = 0; L < _model.Grid.LC; L++)
                    {
                        // Cells are fetched by one-based ID, so L maps to ID L+1 and array slot L;
                        // missing or inactive cells are left out.
                        Cell cell = _model.Grid.Cell(L + 1);
                        if (cell != null && cell.IsActive)
                        {
                            writer.Write("    {0,4:D} {1,4:D}", cell.Col, cell.Row);
                            for (int l = 0; l < _model.KBH; l++)
                            {
                                // A missing layer array or a NaN value is written as 0.000.
                                hHsf = _module.TBed != null && _module.TBed.Length > l && _module.TBed[l] != null && !float.IsNaN(_module.TBed[l][L]) ? _module.TBed[l][L] : 0.0f;
                                writer.Write(" {0,7:F3}", hHsf);
                            }
                            writer.WriteLine();
                        }
                    }
                    // EFDC_GVC output stops here and skips the single-layer form below.
                    return;
                }

                for (int L = 0; L < _model.Grid.LC; L++)
                {
                    Cell cell = _model.Grid.Cell(L + 1);
                    if (cell != null && cell.IsActive)
                    {
                        // Only layer 0 is written, paired with the thickness; a missing array or a
                        // NaN value becomes 0.0.
                        hHed = _module.TBedThk != null && !float.IsNaN(_module.TBedThk[L]) ? _module.TBedThk[L] : 0.0f;
                        hHsf = _module.TBed != null && _module.TBed.Length > 0 && _module.TBed[0] != null && !float.IsNaN(_module.TBed[0][L]) ? _module.TBed[0][L] : 0.0f;
                        writer.WriteLine("    {0,4:D} {1,4:D} {2,7:F3} {3,7:F3}", cell.Col, cell.Row, hHsf, hHed);
                    }
                }
            }
        }
    }
}
