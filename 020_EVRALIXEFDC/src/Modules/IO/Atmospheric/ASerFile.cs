/*
 * Reads and writes the atmospheric forcing time series file, which holds one or more stations;
 * each station has a control line of conversion factors followed by time rows. ReadFromFile scans
 * a comment header into Header and picks up a version number, station coordinates, a shading flag
 * and column formats along the way. It then reads stations until the stream ends, a blank line
 * appears, a zero row count is met or the requested series count is reached. The version decides
 * which extra lines are consumed: a 7.30 file has a site line plus four skipped lines. Files
 * without a 7301-or-later version, and any file read for an EFDC_GVC model, carry a line of ten
 * heat parameters after the first station's control line (after every station's when no version
 * was found), and it also fills the temperature controls and MiscData. WriteToFile emits the
 * header, then the first series' formats, then each station in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Modules.IO.Atmospheric
{
    public class ASerFile : DataFileBase
    {
        private readonly AtmosphericModule _module;
        private readonly Model _model;

        public override string FileName => "aser.inp";

        /// <summary>
        /// Reading happens when the module is disabled or its control data reports at least one
        /// series; the cast throws if ControlData is not a TwoDBoundariesSeries.
        /// </summary>
        public override bool ShouldRead => !_module.Enabled || ((TwoDBoundariesSeries)_module.ControlData).NumberOfSeries > 0;

        /// <summary>
        /// Writing happens only when the model's WriteOption is zero.
        /// </summary>
        public override bool ShouldWrite => _model.WriteOption == 0;

        public ASerFile(AtmosphericModule module, Model model)
        {
            _module = module; 
            _model = model;
        }
        /// <summary>
        /// Rebuilt on every read: it holds the raw header lines without the data line that ended
        /// the scan, and for some models entries 29 to 35 are replaced by fixed text.
        /// </summary>
        public List<string> Header { get; } = new List<string>();

        /// <summary>
        /// The version argument 13.0f prints as 13, and the label rows at the end describe the
        /// control line and the series columns that follow it.
        /// </summary>
        public override string BuildHeader(InputFormat format = InputFormat.EEMS10)
        {
            using (var writer = new StringWriter())
            {
                writer.WriteLine("*  {0} - TIME SERIES FOR ATMOSPHERIC FORCINGS - Version: {1}", FileName, 13.0f);
                writer.WriteLine("*  Project: " + _model.ProjectTitle);
                writer.WriteLine("*");
                writer.WriteLine("*  Controls and Conversions");
                writer.WriteLine("*  MASER     = Number of time data points");
                writer.WriteLine("*  TCASER    = Time Multiplier to convert input times to seconds");
                writer.WriteLine("*  TAASER    = Time Additive adjustment to the input time (same units as input times)");
                writer.WriteLine("*  IRELH     = 0 value TWET column value is TWET, =1 value is Relative Humidity");
                writer.WriteLine("*  RAINCVT   = Converts input RAIN to units of m/sec  inch/day = 0.0254m/86400s = 2.94E-7m/s, inch/h = 7.05556E-6m/s");
                writer.WriteLine("*  EVAPCVT   = Converts input EVAP to units of m/sec");
                writer.WriteLine("*  SOLRCVT   = Converts Solar SW Radiation to joules/s/sq meter (Watts/m^2)");
                writer.WriteLine("*  CLDCVT    = Multiplier for adjusting cloud cover");
                writer.WriteLine("*");
                writer.WriteLine("*  Time series parameters");
                writer.WriteLine("*  PATM      = Atm pressure (millibar)");
                writer.WriteLine("*  TDRY/TEQ  = Dry atm temp ISOPT(2)=1 or equil temp ISOPT(2)=2 (deg. C)");
                writer.WriteLine("*  TWET/RELH = Wet bulb atm temp IRELH=0, relative humidity IRELH=1 (deg. C or dimensionless)");
                writer.WriteLine("*  RAIN      = Rain fall rate length/time       (meters/day)");
                writer.WriteLine("*  EVAP      = Evaporation rate is EVAPCVT > 0  (meters/day)");
                writer.WriteLine("*  SOLSWR    = Solar Short Wave Radiation at water surface  (energy flux/unit area)");
                writer.WriteLine("*  CLOUD     = Fractional cloud cover (dimensionless)");
                writer.WriteLine("*");
                writer.WriteLine("EE         EFDC_EVRALIX_VER: 10.0 or Later");
                writer.WriteLine("*");
                writer.WriteLine("*        MASER    TCASER    TAASER     IRELH       RAINCVT         EVAPCVT   SOLRCVT    CLDCVT");
                // The fourth series column is labelled TWET only when a first series exists with
                // IRELH 0; an empty list or any other IRELH gives RELH.
                if (_module.ASER.Count > 0 && _module.ASER[0].IRELH == 0)
                {
                    writer.WriteLine("C        TASER      PATM     TDRY       TWET     RAIN       EVAP    SOLSWR     CLOUD");
                }
                else
                {
                    writer.WriteLine("C        TASER      PATM     TDRY       RELH     RAIN       EVAP    SOLSWR     CLOUD");
                }
                return writer.ToString();
            }
        }

        protected override void ReadCore(string filePath)
        {
            var model = _model;
            // ReadFromFile takes the model by ref, so the field is copied to a local first; the
            // method changes members of the model but never reassigns it. The series count from
            // the control data caps how many stations are read.
            ReadFromFile(ref model, _module.ASER, filePath, ((TwoDBoundariesSeries)_model.AtmModule.ControlData).NumberOfSeries);
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            WriteToFile(_model, _module.ASER, filePath, format);
        }

        /// <summary>
        /// A missing file is logged and the method returns before data is cleared, so the list
        /// keeps its old contents in that case.
        /// </summary>
        public void ReadFromFile(ref Model model, List<AtmosphericDataSeries> data, string filePath, int nser = -1)
        {
            // ver stays 0 when no header line carries a version, and that makes every station read
            // a heat parameter line further down.
            float ver = 0f;
            filePath = CheckFilePath(filePath, "aser.inp");
            if (!File.Exists(filePath))
            {
                LimitedLogger.Log("Error: File {0} does not exist!", FileName);
                return;
            }

            int lineNumber = 0, values = 0, ichar = 0;
            double alat = 0.0, alon = 0.0;
            string[] splitBuffer;
            string comments = "", inputBuffer = "";
            string[] fileFormats = null;


            var atm = model.AtmModule;
            var miscData = atm.MiscData;

            data.Clear();
            try
            {
                using StreamReader reader = new(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

                // Read through the header
                lineNumber++;
                Header.Clear();
                // The scan stops at the first line that is non-empty, does not begin with a
                // comment character and does not begin with AQ. That line is also added to Header
                // and stays in inputBuffer, uppercased, as the first station's control line.
                do
                {
                    var line = reader.ReadLine();
                    Header.Add(line);
                    inputBuffer = line.ToUpper();
                    // Versions are kept times 1000, e.g. "Version: 7.301" gives 7301. The last
                    // matching VERSION, EFDC_EVRALIX_VER or $ASER line wins.
                    if (inputBuffer.ToUpper().Contains("VERSION"))
                    {
                        ichar = inputBuffer.IndexOf(":");
                        if (ichar > 0)
                        {
                            ver = inputBuffer.Substring(ichar + 1).Trim().ToString().ParseFltSafe(ver / 1000.0f) * 1000.0f;
                        }
                    }
                    else if (inputBuffer.Contains("EFDC_EVRALIX_VER"))
                    {
                        ichar = inputBuffer.IndexOf(":");
                        if (ichar > 0)
                        {
                            ver = inputBuffer.Substring(ichar + 1).Trim().ToString().ParseFltSafe(ver / 1000.0f) * 1000.0f;
                        }
                    }
                    // Latitude and longitude take the text after the first colon and go straight
                    // into the control data; they also seed alat and alon, which set each
                    // station's coordinate below.
                    if (inputBuffer.Contains("EFDC_DS_LATITUDE"))
                    {
                        alat = inputBuffer.Substring(inputBuffer.IndexOf(":") + 1).ParseDblSafe(alat);
                        model.AtmModule.ControlData.Latitude = alat;
                    }
                    if (inputBuffer.Contains("EFDC_DS_LONGITUDE"))
                    {
                        alon = inputBuffer.Substring(inputBuffer.IndexOf(":") + 1).ParseDblSafe(alon);
                        model.AtmModule.ControlData.Longitude = alon;
                    }
                    if (inputBuffer.Contains("EFDC_DS_USESHADE"))
                    {
                        // The shading flag is true when TRUE appears anywhere on the line, and
                        // false otherwise.
                        model.TempModule.ControlData.SolarRadiation.UseShading = inputBuffer.Contains("TRUE");
                    }
                    // A $ASER line gives the version after an equals sign instead of a colon.
                    if (inputBuffer.Contains("$ASER"))
                    {
                        ichar = inputBuffer.IndexOf("=");
                        if (ichar > 0)
                        {
                            ver = (inputBuffer.Substring(ichar + 1).Trim().ToString().ParseFltSafe(ver / 1000.0f) * 1000.0f);
                        }
                    }
                    if (inputBuffer.StartsWith("*FORMAT"))
                    {
                        // Index 8 skips the seven-character *FORMAT tag plus the one character
                        // after it; the remaining tokens are handed to every station.
                        fileFormats = inputBuffer[8..].Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
                while (!reader.EndOfStream && (string.IsNullOrEmpty(inputBuffer) || Parse.Comments.Contains(inputBuffer[0]) || inputBuffer[..2].ToUpper() == "AQ"));

                // Only a version of exactly 7300 in a non-EFDC_GVC model has a site line:
                // longitude, latitude, compute-solar flag, shading flag and evaporation option.
                // These are used only when the line has more than seven tokens.
                if (ver == 7300 && !model.IsEFDC_GVC)  // Version 7.30
                {
                    inputBuffer = reader.ReadLine();
					splitBuffer = inputBuffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
					values = splitBuffer.Length;

                    if (values > 7)
                    {
                        alon = splitBuffer[0].ParseDblSafe(alon);
                        alat = splitBuffer[1].ParseDblSafe(alat);

                        inputBuffer = splitBuffer[2].ToUpper();
                        // These flags are only ever switched on here; any other text leaves the
                        // current setting untouched.
                        if (inputBuffer == ".TRUE." || inputBuffer == "TRUE" || inputBuffer == "YES" || inputBuffer == "1")
                            model.AtmModule.ControlData.ComputeSolarRad = true;

                        inputBuffer = splitBuffer[3].ToUpper();
                        if (inputBuffer == ".TRUE." || inputBuffer == "TRUE" || inputBuffer == "YES" || inputBuffer == "1")
                            model.TempModule.ControlData.SolarRadiation.UseShading = true;

                        model.TempModule.ControlData.EvaporativeLosses.Option = splitBuffer[4].ParseInt(model.TempModule.ControlData.EvaporativeLosses.Option);
                    }

                    // Four more lines are read and dropped; the last one stays in inputBuffer and
                    // becomes the first station's control line.
                    for (int i = 0; i < 4; i++)
                    {
                        if (!reader.EndOfStream)
                        {
                            inputBuffer = reader.ReadLine();
                            splitBuffer = inputBuffer.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            values = splitBuffer.Length;
                        }
                    }
                }
                // For non-EFDC_GVC models with at least 36 header lines, entries 29 through 35 are
                // replaced with fixed text that includes a 7.301 version marker.
                if (!model.IsEFDC_GVC && Header.Count >= 36)
                {
                    Header[29] = "C **  ";
                    Header[30] = "C **  ";
                    Header[31] = "C **  ";
                    Header[32] = "EE    EFDC_EVRALIX_VER: 7.301";
                    Header[33] = "C **  ";
                    Header[34] = "C ** TASER(D)  PATM(MB)   TDRY(C)   TWET(C) RAIN(M/D) EVAP(M/D) SOLSWR(W/M2)  CLOUD";
                    Header[35] = "C **  ";
                }

                int count = 0;
                // Because && binds tighter than ||, nser of 0 or any negative value other than -1
                // stops the loop at once. An nser of 2 stops it after two stations have been
                // added.
                while (!reader.EndOfStream && !string.IsNullOrWhiteSpace(inputBuffer) && (nser == -1 || nser > 0 && data.Count < nser))
                {
                    // count++ passes 0 as this station's index and leaves count at 1, so count ==
                    // 1 marks the first station both here and below.
                    AtmosphericDataSeries station = new(count++);
                    station.ApplyFileFormats(fileFormats, count == 1);
                    // Coordinates that are both exactly zero mean no location; otherwise they are
                    // converted with the project's horizontal UTM zone.
                    station.Station = alon == 0 && alat == 0 ? GeoreferencedCoordinate.Empty : GeoreferencedCoordinate.FromGeographic(alon, alat, model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);

                    // IEvap is copied before the option adjustment below, so this station keeps
                    // the option as it stood before its own EVAPCVT was seen.
                    station.IEvap = model.TempModule.ControlData.EvaporativeLosses.Option;

                    // Text after an apostrophe comes back as comments and becomes the station
                    // name.
                    values = InputUtilities.ParseDataLine(inputBuffer, out splitBuffer, out comments, use_apostrophe: true);
                    if (!string.IsNullOrWhiteSpace(comments))
                        station.Name = comments.Trim();

                    // With fewer than eight tokens, the control fields keep the station's
                    // defaults.
                    if (values > 7)
                    {
                        int mode;
                        int.TryParse(splitBuffer[0], out int rowCnt);
                        station.RowCnt = rowCnt;
                        station.TimeScale = splitBuffer[1].ParseDblSafe(station.TimeScale);
                        station.TimeOffset = splitBuffer[2].ParseDblSafe(station.TimeOffset);
                        // IRELH is parsed as a double and truncated, so 1.0 gives 1; a failed
                        // parse gives 0.
                        double.TryParse(splitBuffer[3], out double irelh);
                        if (station.IRELH != (int)irelh)
                            station.IRELH = (int)irelh;
                        // For version 7301, the same field also goes into MiscData[0] when it
                        // parses as a plain integer; 1.0 fails int parsing and leaves the entry
                        // unchanged.
                        if (ver == 7301 && int.TryParse(splitBuffer[3], out mode))
                            atm.MiscData[0] = mode;
                        station.RAINCVT = splitBuffer[4].ParseDblSafe(station.RAINCVT);
                        station.EVAPCVT = splitBuffer[5].ParseDblSafe(station.EVAPCVT);
                        station.SOLRCVT = splitBuffer[6].ParseDblSafe(station.SOLRCVT);
                        station.CLDCVT = splitBuffer[7].ParseDblSafe(station.CLDCVT);
                    }
                    // A zero row count ends the read without adding this station.
                    if (station.RowCnt == 0)
                        break;

                    // An evaporation option of -1 is resolved by the first station that reaches
                    // this point: a positive EVAPCVT selects 1, otherwise 2. Later stations see
                    // the resolved value and leave it alone.
                    var ec = model.TempModule.ControlData.EvaporativeLosses;
                    if (station.EVAPCVT > 0)
                    {
                        if (ec.Option == -1)
                        {
                            ec.Option = 1;
                        }
                    }
                    else
                    {
                        // This constant is 1/86400, the factor from meters per day to meters per
                        // second, which matches the meters/day units the header lists.
                        station.EVAPCVT = 0.0000115740740740741;  // Just in case EPACVT <= 0
                        if (ec.Option == -1)
                        {
                            ec.Option = 2;
                        }
                    }

                    // Version 7301 and later outside EFDC_GVC have no heat parameter line; the
                    // MiscData array captured at the start is assigned back to the module.
                    if (ver >= 7301 && !model.IsEFDC_GVC)
                    {
                        if (miscData != null)
                            atm.MiscData = miscData;
                    }
                    else if (ver == 0 || count == 1)
                    {
                        // Otherwise a line of heat parameters follows the control line, for the
                        // first station only, or for every station when no version was found. A
                        // line with fewer than ten tokens is consumed but its values are ignored.
                        var bhc = model.TempModule.ControlData.BedHeat;
                        values = InputUtilities.ReadDataLine(reader, out splitBuffer, out comments);
                        if (values > 9)
                        {
                            // READ (IU,*) ISOLRS,EM2,EM3,EXTFAST,EXTSLOW,FRAFAST,TEMTHKO,TEMBO,convec,heatfact
                            model.TempModule.ControlData.SolarRadiation.Option = splitBuffer[0].ParseTo<int>();
                            model.TempModule.ControlData.SurfaceHeat.Evaporative.CoefficientCompat = splitBuffer[1].ParseTo<float>();
                            model.TempModule.ControlData.SurfaceHeat.Convective.CoefficientCompat = splitBuffer[2].ParseTo<float>();

                            model.TempModule.ControlData.SolarRadiation.ExtinctionFast = splitBuffer[3].ParseFltSafe(model.TempModule.ControlData.SolarRadiation.ExtinctionFast);
                            model.TempModule.ControlData.SolarRadiation.ExtinctionSlow = splitBuffer[4].ParseFltSafe(model.TempModule.ControlData.SolarRadiation.ExtinctionSlow);
                            model.TempModule.ControlData.SolarRadiation.FractionFast = splitBuffer[5].ParseFltSafe(model.TempModule.ControlData.SolarRadiation.FractionFast);
                            bhc.TEMTHKOCompat = splitBuffer[6].ParseFltSafe(bhc.TEMTHKOCompat);
                            model.TempModule.ControlData.BedHeat.TEMBOCompat = splitBuffer[7].ParseFltSafe(model.TempModule.ControlData.BedHeat.TEMBOCompat);
                            bhc.HeatExConvective = splitBuffer[8].ParseFltSafe(bhc.HeatExConvective);
                            bhc.HeatEx = splitBuffer[9].ParseFltSafe(bhc.HeatEx);
                            // Bed heat counts as enabled when the two exchange coefficients sum
                            // above zero, and this check runs before HeatEx is scaled below.
                            bhc.Enabled = bhc.HeatExConvective + bhc.HeatEx > 0;

                            // MiscData[0..9] mirror the same ten values in file order. Each entry
                            // except the first falls back to its current value when the token
                            // cannot be parsed.
                            atm.MiscData[0] = splitBuffer[0].ParseTo<int>();
                            atm.MiscData[1] = splitBuffer[1].ParseFltSafe(atm.MiscData[1]);
                            atm.MiscData[2] = splitBuffer[2].ParseFltSafe(atm.MiscData[2]);
                            atm.MiscData[3] = splitBuffer[3].ParseFltSafe(atm.MiscData[3]);
                            atm.MiscData[4] = splitBuffer[4].ParseFltSafe(atm.MiscData[4]);
                            atm.MiscData[5] = splitBuffer[5].ParseFltSafe(atm.MiscData[5]);
                            atm.MiscData[6] = splitBuffer[6].ParseFltSafe(atm.MiscData[6]);
                            atm.MiscData[7] = splitBuffer[7].ParseFltSafe(atm.MiscData[7]);
                            atm.MiscData[8] = splitBuffer[8].ParseFltSafe(atm.MiscData[8]);
                            atm.MiscData[9] = splitBuffer[9].ParseFltSafe(atm.MiscData[9]);

                            // For transport option 1 in projects older than V20190611, HeatEx is
                            // scaled by a fixed factor; option 4 instead copies the two extinction
                            // coefficients into MiscData[11] and [12].
                            if (model.TempModule.ControlData.TransportOption == 1 && model.ProjVersion < Versions.V20190611)
                            {
                                bhc.HeatEx *= 2.393E-07f;
                            }
                            else if (model.TempModule.ControlData.TransportOption == 4)
                            {
                                atm.MiscData[11] = model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
                                atm.MiscData[12] = model.TempModule.ControlData.SolarRadiation.ExtinctionSlow;
                                // Coefficients below 0.01 fall back to 0.45 and 0.052
                                // respectively.
                                if (atm.MiscData[11] < 0.01) atm.MiscData[11] = 0.45f;
                                if (atm.MiscData[12] < 0.01) atm.MiscData[12] = 0.052f;
                            }
                        }
                    }
                    // Factors below 1e-9, zero and negative values included, become 1/86400.
                    // EVAPCVT only gets here when it is positive but tiny, because non-positive
                    // values were already replaced above.
                    if (station.RAINCVT < 0.000000001) station.RAINCVT = 0.0000115740740740741;
                    if (station.EVAPCVT < 0.000000001) station.EVAPCVT = 0.0000115740740740741;

                    // A positive row count reads that many rows through the station and adds it to
                    // data. A negative count does neither, so the next line read is treated as
                    // another control line.
                    if (station.RowCnt > 0)
                    {
                        station.ReadFromFile(reader);
                        data.Add(station);
                    }
                    inputBuffer = "";  // Reset for the next iteration
                    // At end of stream the buffer stays empty, and the loop condition then fails.
                    if (!reader.EndOfStream)
                        inputBuffer = reader.ReadLine();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported once, and the stations added before the failure stay in
                // data.
                CommonLib.ShowReadWriteFileError(FileName, ex);
            }
            if (Header.Count > 0)
                Header.RemoveAt(Header.Count - 1);  // Remove the last line of the header, it should be the first header line of the first data
        }

        /// <summary>
        /// Write an aser.inp file based upon the serial group provided.
        /// </summary>
        /// <param name="series"></param>
        /// <param name="filePath"></param>
        /// <param name="format"></param>
        public void WriteToFile(Model model, List<AtmosphericDataSeries> series, string filePath, InputFormat format = InputFormat.EEMS10)
        {
            // An empty list writes nothing and leaves any existing file as it is.
            if (series.Count == 0)
                return;
            filePath = CheckFilePath(filePath, "aser.inp");
            try
            {
                using StreamWriter writer = new(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
                var header = FileHeader(format).TrimCRLF();
                writer.WriteLine(header);
                // Column formats come from the first series only and are written before all
                // stations.
                series[0].WriteSeriesFormats(writer);
                foreach (var station in series)
                    station.WriteToFile(writer, model, format);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex);
            }
        }
    }
}
