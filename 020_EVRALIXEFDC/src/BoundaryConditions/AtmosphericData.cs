/*
 * Reads and writes the atmospheric forcing time-series input file, named aser.inp by default.
 * ReadFromFile first scans the leading comment block for a version number, station coordinates, a
 * shading flag and a column format. It then reads series definition lines, each followed by that
 * series' time rows, and fills the caller's list. As a side effect it writes control values into
 * model.AtmModule and model.TempModule. WriteToFile writes a header chosen by BuildHeader for the
 * model type and format, then the first series' formats, then every series. The static header list
 * keeps the comment lines from the most recent read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Mapping;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Static-only helper over the base class; the CheckFilePath, GetFormat, m_filename and Version
    /// members it uses come from EFDC_Data.
    /// </summary>
    public class AtmosphericData : EFDC_Data
    {
        /// <summary>
        /// Static, so it is shared by every caller and holds only the comment block from the last
        /// ReadFromFile call, which clears it at the start. WriteToFile does not use it: its local
        /// variable of the same name hides this field.
        /// </summary>
        public static List<String> header = new List<string>();
        /// <summary>
        /// Builds the comment header as one string. There are three layouts: GVC models, EEMS85 and
        /// everything else (the EEMS10 default). The GVC check comes first, so a GVC model gets the
        /// GVC layout even when EEMS85 is requested. Only the default layout reads series data,
        /// through the first series' IRELH.
        /// </summary>
        public static string BuildHeader(EFDC.Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            using (StringWriter sw = new StringWriter())
            {

                // GVC layout: documents the heat and bed parameters and ends with three
                // column-label lines, the third for the IASWRAD heat-parameter line.
                if (model.IsEFDC_GVC)
                {
                    sw.WriteLine("C **");
                    sw.WriteLine("C **  ATMOSPHERIC FORCING FILE, USE WITH 2015 AND LATER VERSIONS OF EFDC_EVRALIX");
                    sw.WriteLine("C **");
                    sw.WriteLine("C **  MASER     =NUMBER OF TIME DATA POINTS");
                    sw.WriteLine("C **  TCASER    =DATA TIME UNIT CONVERSION TO SECONDS");
                    sw.WriteLine("C **  TAASER    =ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
                    sw.WriteLine("C **  IRELH     =0 VALUE TWET COLUMN VALUE IS TWET, =1 VALUE IS RELATIVE HUMIDITY");
                    sw.WriteLine("C **  RAINCVT   =CONVERTS RAIN TO UNITS OF M/SEC");
                    sw.WriteLine("C **  EVAPCVT   =CONVERTS EVAP TO UNITS OF M/SEC");
                    sw.WriteLine("C **  SOLRCVT   =CONVERTS SOLAR SW RADIATION TO JOULES/S/SQ METER (Watts/m^2)");
                    sw.WriteLine("C **  CLDCVT    =MULTIPLIER FOR ADJUSTING CLOUD COVER");
                    sw.WriteLine("C **  IASWRAD   =O DISTRIBUTE SW SOL RAD OVER WATER COL AND INTO BED, =1 ALL TO SURF LAYER");
                    sw.WriteLine("C **  REVC      =1000*EVAPORATIVE TRANSFER COEF, REVC<0 USE WIND SPD DEPD DRAG COEF");
                    sw.WriteLine("C **  RCHC      =1000*CONVECTIVE HEAT TRANSFER COEF, REVC<0 USE WIND SPD DEPD DRAG COEF");
                    sw.WriteLine("C **  SWRATNF   =FAST SCALE SOLAR SW RADIATION ATTENUATION COEFFICIENT 1./METERS");
                    sw.WriteLine("C **  SWRATNS   =SLOW SCALE SOLAR SW RADIATION ATTENUATION COEFFICIENT 1./METERS");
                    sw.WriteLine("C **  FSWRATF   =FRACTION OF SOLSR SW RADIATION ATTENUATED FAST  0<FSWRATF<1");
                    sw.WriteLine("C **  TEMTHKO   =DEPTH OR THICKNESS OF ACTIVE BED TEMPERATURE LAYER, METERS, < 0 for CONSTANT");
                    sw.WriteLine("C **  TEMBO     =INITIAL BED TEMPERATURE");
                    sw.WriteLine("C **  HTBED1    =CONVECTIVE HT COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER  NO DIM");
                    sw.WriteLine("C **  HTBED2    =HEAT TRANS COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER     OPT1: M/SEC, Other: W/m2/°C");
                    sw.WriteLine("C **  PATM      =ATM PRESS (MILLIBAR)");
                    sw.WriteLine("C **  TDRY/TEQ  =DRY ATM TEMP ISOPT(2)=1 OR EQUIL TEMP ISOPT(2)=2 (DEG C)");
                    sw.WriteLine("C **  TWET/RELH =WET BULB ATM TEMP IRELH=0, RELATIVE HUMIDITY IRELH=1 (DEG C/DIMENSIONLESS)");
                    sw.WriteLine("C **  RAIN      =RAIN FALL RATE LENGTH/TIME       (EE UNITS - M/DAY)");
                    sw.WriteLine("C **  EVAP      =EVAPORATION RATE IS EVAPCVT>0.   (EE UNITS - M/DAY)");
                    sw.WriteLine("C **  SOLSWR    =SOLAR SHORT WAVE RADIATION AT WATER SURFACE (WATTS/M2) ");
                    sw.WriteLine("C **  CLOUD     =FRACTIONAL CLOUD COVER  (DIMENSIONLESS)");
                    sw.WriteLine("C **");
                    sw.WriteLine("C **");
                    sw.WriteLine("C **  ");
                    sw.WriteLine("EE    EFDC_EVRALIX_VER: 00");
                    sw.WriteLine("C **  ");
                    sw.WriteLine("C **   MASER    TCASER    TAASER     IRELH     RAINCVT    EVAPCVT    SOLRCVT    CLDCVT");
                    sw.WriteLine("C ** TASER(D)  PATM(MB)   TDRY(C)   TWET(C) RAIN(M/D) EVAP(M/D) SOLSWR(W/M2)  CLOUD");
                    sw.WriteLine("C ** IASWRAD     REVC      RCHC   SWRATNF     SWRATNS    FSWRATF    TEMTHKO     TEMBO    HTBED1    HTBED2");

                }
                else if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                {
                    // EEMS85 layout: the same parameter text as GVC, but with a leading file-name
                    // line and a 7.301 version tag. It has no IASWRAD column line.
                    sw.WriteLine("*  aser.inp - TIME SERIES FOR ATMOSPHERIC FORCINGS");
                    sw.WriteLine("C **");
                    sw.WriteLine("C **  ATMOSPHERIC FORCING FILE, USE WITH 2015 AND LATER VERSIONS OF EFDC_EVRALIX");
                    sw.WriteLine("C **");
                    sw.WriteLine("C **  MASER     =NUMBER OF TIME DATA POINTS");
                    sw.WriteLine("C **  TCASER    =DATA TIME UNIT CONVERSION TO SECONDS");
                    sw.WriteLine("C **  TAASER    =ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
                    sw.WriteLine("C **  IRELH     =0 VALUE TWET COLUMN VALUE IS TWET, =1 VALUE IS RELATIVE HUMIDITY");
                    sw.WriteLine("C **  RAINCVT   =CONVERTS RAIN TO UNITS OF M/SEC");
                    sw.WriteLine("C **  EVAPCVT   =CONVERTS EVAP TO UNITS OF M/SEC");
                    sw.WriteLine("C **  SOLRCVT   =CONVERTS SOLAR SW RADIATION TO JOULES/S/SQ METER (Watts/m^2)");
                    sw.WriteLine("C **  CLDCVT    =MULTIPLIER FOR ADJUSTING CLOUD COVER");
                    sw.WriteLine("C **  IASWRAD   =O DISTRIBUTE SW SOL RAD OVER WATER COL AND INTO BED, =1 ALL TO SURF LAYER");
                    sw.WriteLine("C **  REVC      =1000*EVAPORATIVE TRANSFER COEF, REVC<0 USE WIND SPD DEPD DRAG COEF");
                    sw.WriteLine("C **  RCHC      =1000*CONVECTIVE HEAT TRANSFER COEF, REVC<0 USE WIND SPD DEPD DRAG COEF");
                    sw.WriteLine("C **  SWRATNF   =FAST SCALE SOLAR SW RADIATION ATTENUATION COEFFICIENT 1./METERS");
                    sw.WriteLine("C **  SWRATNS   =SLOW SCALE SOLAR SW RADIATION ATTENUATION COEFFICIENT 1./METERS");
                    sw.WriteLine("C **  FSWRATF   =FRACTION OF SOLSR SW RADIATION ATTENUATED FAST  0<FSWRATF<1");
                    sw.WriteLine("C **  TEMTHKO   =DEPTH OR THICKNESS OF ACTIVE BED TEMPERATURE LAYER, METERS, < 0 for CONSTANT");
                    sw.WriteLine("C **  TEMBO     =INITIAL BED TEMPERATURE");
                    sw.WriteLine("C **  HTBED1    =CONVECTIVE HT COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER  NO DIM");
                    sw.WriteLine("C **  HTBED2    =HEAT TRANS COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER     OPT1: M/SEC, Other: W/m2/°C");
                    sw.WriteLine("C **  PATM      =ATM PRESS (MILLIBAR)");
                    sw.WriteLine("C **  TDRY/TEQ  =DRY ATM TEMP ISOPT(2)=1 OR EQUIL TEMP ISOPT(2)=2 (DEG C)");
                    sw.WriteLine("C **  TWET/RELH =WET BULB ATM TEMP IRELH=0, RELATIVE HUMIDITY IRELH=1 (DEG C/DIMENSIONLESS)");
                    sw.WriteLine("C **  RAIN      =RAIN FALL RATE LENGTH/TIME       (EE UNITS - M/DAY)");
                    sw.WriteLine("C **  EVAP      =EVAPORATION RATE IS EVAPCVT>0.   (EE UNITS - M/DAY)");
                    sw.WriteLine("C **  SOLSWR    =SOLAR SHORT WAVE RADIATION AT WATER SURFACE (WATTS/M2) ");
                    sw.WriteLine("C **  CLOUD     =FRACTIONAL CLOUD COVER  (DIMENSIONLESS)");
                    sw.WriteLine("C **");
                    sw.WriteLine("C **");
                    sw.WriteLine("C **  ");
                    sw.WriteLine("EE    EFDC_EVRALIX_VER: 7.301 or Later");
                    sw.WriteLine("C **  ");
                    sw.WriteLine("C **   MASER    TCASER    TAASER     IRELH     RAINCVT    EVAPCVT    SOLRCVT    CLDCVT");
                    sw.WriteLine("C **  ");
                    sw.WriteLine("C ** TASER(D)  PATM(MB)   TDRY(C)   TWET(C) RAIN(M/D) EVAP(M/D) SOLSWR(W/M2)  CLOUD");
                }
                else
                {
                    // Default layout: names the file, stamps EFDC_Data.Version and the project
                    // title, and marks the file as version 10.0 or later.
                    sw.WriteLine("*  {0} - TIME SERIES FOR ATMOSPHERIC FORCINGS - Version: {1}", "aser.inp", EFDC_Data.Version);
                    sw.WriteLine("*  Project: " + model.ProjectTitle);
                    sw.WriteLine("*");
                    sw.WriteLine("*  Controls and Conversions");
                    sw.WriteLine("*  MASER     = Number of time data points");
                    sw.WriteLine("*  TCASER    = Time Multiplier to convert input times to seconds");
                    sw.WriteLine("*  TAASER    = Time Additive adjustment to the input time (same units as input times)");
                    sw.WriteLine("*  IRELH     = 0 value TWET column value is TWET, =1 value is Relative Humidity");
                    sw.WriteLine("*  RAINCVT   = Converts input RAIN to units of m/sec  inch/day = 0.0254m/86400s = 2.94E-7m/s, inch/h = 7.05556E-6m/s");
                    sw.WriteLine("*  EVAPCVT   = Converts input EVAP to units of m/sec");
                    sw.WriteLine("*  SOLRCVT   = Converts Solar SW Radiation to joules/s/sq meter (Watts/m^2)");
                    sw.WriteLine("*  CLDCVT    = Multiplier for adjusting cloud cover");
                    sw.WriteLine("*");
                    sw.WriteLine("*  Time series parameters");
                    sw.WriteLine("*  PATM      = Atm pressure (millibar)");
                    sw.WriteLine("*  TDRY/TEQ  = Dry atm temp ISOPT(2)=1 or equil temp ISOPT(2)=2 (deg. C)");
                    sw.WriteLine("*  TWET/RELH = Wet bulb atm temp IRELH=0, relative humidity IRELH=1 (deg. C or dimensionless)");
                    sw.WriteLine("*  RAIN      = Rain fall rate length/time       (meters/day)");
                    sw.WriteLine("*  EVAP      = Evaporation rate is EVAPCVT > 0  (meters/day)");
                    sw.WriteLine("*  SOLSWR    = Solar Short Wave Radiation at water surface  (energy flux/unit area)");
                    sw.WriteLine("*  CLOUD     = Fractional cloud cover (dimensionless)");
                    sw.WriteLine("*");

                    sw.WriteLine("EE         EFDC_EVRALIX_VER: 10.0 or Later");
                    sw.WriteLine("*");
                    sw.WriteLine("*        MASER    TCASER    TAASER     IRELH       RAINCVT         EVAPCVT   SOLRCVT    CLDCVT");
                    // One column label serves every series, and the first series decides it. For
                    // example, ASER[0].IRELH == 0 gives TWET, and IRELH == 1 gives RELH. An empty
                    // ASER list also gives RELH, because the Count check fails.
                    if (model.AtmModule.ASER.Count > 0 && model.AtmModule.ASER[0].IRELH == 0)
                        sw.WriteLine("C        TASER      PATM     TDRY       TWET     RAIN       EVAP    SOLSWR     CLOUD");
                    else
                        sw.WriteLine("C        TASER      PATM     TDRY       RELH     RAIN       EVAP    SOLSWR     CLOUD");
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Returns exactly the text of BuildHeader. WriteToFile calls this rather than BuildHeader
        /// directly.
        /// </summary>
        public static string FileHeader(EFDC.Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            using (StringWriter sw = new StringWriter())
            {
                sw.Write(BuildHeader(model, fileFormat));
                return sw.ToString();
            }
        }

        /// <summary>
        /// Replaces the contents of Data with the series found in the file. It also overwrites
        /// atmospheric and temperature settings on model along the way, so a partial read can still
        /// leave the model changed. nser caps how many series are kept: -1 means no limit, a
        /// positive value is a maximum, and 0 or any other negative reads no series.
        /// </summary>
        public static void ReadFromFile(ref EFDC.Model model, List<AtmosphericDataSeries> Data, String filePath, IODiagnostic diag, int nser = -1)
        {
            // Held in thousandths so that decimal tags compare as whole numbers; for example,
            // "7.301" is stored as 7301 and "7.3" as 7300.
            float version = 0;
            filePath = CheckFilePath(filePath, "aser.inp");

            // A missing file leaves Data, header and the model untouched, because the clearing
            // below has not run yet.
            if (!File.Exists(filePath))
            {
                Console.WriteLine("Error: File {0} does not exist!", "aser.inp");
                return;
            }

            int count, index = 0;
            double dSlat = 0, dSlon = 0;
            String[] pieces;
            String name = "", sv = "";
            float[] data = null;
            String[] fmts = null;

            AtmosphericModule ameet = model.AtmModule;
            // Holds the MiscData value from before any series is read; the version 7301+ branch
            // below assigns it back to ameet.MiscData.
            data = ameet.MiscData;

            Data.Clear();
            header.Clear();


            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    header.Clear();
                    // Reads lines until the first one that is not empty, does not start with a
                    // comment character and does not start with "AQ". That line is left in sv as
                    // the first series definition line, but it has also been added to header.
                    // Keywords are matched on the upper-cased copy, so they are case-insensitive,
                    // while header keeps the original text.
                    do
                    {
                        String line = sr.ReadLine();
                        header.Add(line);
                        sv = line.ToUpper();

                        // The fallback passed to ParseFltSafe is the current version divided by
                        // 1000. A tag that fails to parse therefore scales back to the value
                        // already held; for example, 7301 becomes 7.301, which multiplied by 1000
                        // is 7301 again.
                        if (sv.ToUpper().Contains("VERSION"))
                        {
                            index = sv.IndexOf(":");
                            if (index > 0)
                            {
                                version = Utilities.ParseFltSafe(sv.Substring(index + 1).Trim().ToString(), version / 1000)   * 1000;
                            }
                        }
                        else if (sv.Contains("EFDC_EVRALIX_VER"))
                        {
                            index = sv.IndexOf(":");
                            if (index > 0)
                            {
                                version = Utilities.ParseFltSafe(sv.Substring(index + 1).Trim().ToString(), version / 1000) * 1000;

                            }
                        }
                        // Takes everything after the first colon as the coordinate. If that text
                        // does not parse, the previous dSlat is kept. The value is copied into the
                        // model and later used for each series' station.
                        if (sv.Contains("EFDC_DS_LATITUDE"))
                        {
                            // Override model lat, lon with value in the file (Older versions of model)
                            dSlat = Utilities.ParseDblSafe(sv.Substring(sv.IndexOf(":") + 1), dSlat);
                            model.AtmModule.ControlData.Latitude = dSlat;
                        }
                        if (sv.Contains("EFDC_DS_LONGITUDE"))
                        {
                            // Override model lat, lon with value in the file (Older versions of model)
                            dSlon = Utilities.ParseDblSafe(sv.Substring(sv.IndexOf(":") + 1), dSlon);
                            model.AtmModule.ControlData.Longitude = dSlon;
                        }
                        // The shading flag is set from whether the upper-cased line contains TRUE
                        // anywhere, so a line without it turns shading off.
                        if (sv.Contains("EFDC_DS_USESHADE"))
                        {
                            model.TempModule.ControlData.SolarRadiation.UseShading = sv.Contains("TRUE");
                        }
                        // A $ASER line carries its version after "=" rather than ":", and is
                        // scaled to thousandths in the same way.
                        if (sv.Contains("$ASER"))
                        {
                            index = sv.IndexOf("=");
                            if (index > 0)
                            {
                                version = Utilities.ParseFltSafe(sv.Substring(index + 1).Trim().ToString(), version / 1000) * 1000;
                            }

                        }

                        // The last FORMAT: line in the comment block wins. If none is found, fmts
                        // stays null and each series gets null formats.
                        var findex = sv.ToUpper().IndexOf("FORMAT:");
                        if (findex > -1)
                        {
                            fmts = GetFormat(sv);

                        }


                    } while (!sr.EndOfStream && (String.IsNullOrEmpty(sv) || (Utilities.Comments.Contains(sv[0]) || sv.Substring(0, 2).ToUpper() == "AQ")));

                    // For version 7.3 files, the line after the first non-comment line holds
                    // longitude, latitude, the compute-solar flag, the shading flag and the
                    // evaporation option. The two flags accept .TRUE., TRUE, YES or 1, and can
                    // only turn a setting on, never off.
                    if( version == 7300f && !model.IsEFDC_GVC)   // THIS HANDLES v7.3 EXPLICIT READ FIRST 4 LINES
                    {
                        sv = sr.ReadLine();
                        pieces = sv.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        count = pieces.Count();
                        if (count > 7)
                        {
                            dSlon = Utilities.ParseDblSafe(pieces[0], dSlon);
                            dSlat = Utilities.ParseDblSafe(pieces[1], dSlat);
                            sv = pieces[2].ToUpper();
                            if (sv == ".TRUE." || sv == "TRUE" || sv == "YES" || sv == "1")
                            {
                                ameet.ControlData.ComputeSolarRad = true;
                            }
                            sv = pieces[3].ToUpper();
                            if (sv == ".TRUE." || sv == "TRUE" || sv == "YES" || sv == "1")
                            {
                                model.TempModule.ControlData.SolarRadiation.UseShading = true;
                            }
                            model.TempModule.ControlData.EvaporativeLosses.Option = Utilities.ParseInt(pieces[4], model.TempModule.ControlData.EvaporativeLosses.Option);
                        }
                        // Skips four more lines. The last line read stays in sv and becomes the
                        // first series definition line for the data loop.
                        for (int i = 0; i < 4; i++)
                        {
                            if (!sr.EndOfStream)
                            {
                                sv = sr.ReadLine();
                                pieces = sv.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                count = pieces.Length;
                            }
                        }
                    }

                    // Non-GVC files with at least 36 header lines have entries 29 through 35
                    // replaced with fixed 7.301-style lines, so later header entries keep their
                    // positions. Shorter headers are left as read.
                    if (!model.IsEFDC_GVC && header.Count >= 36) // OLD EFDC FILE has some differences in the header
                    {
                        header[29] = "C **  ";
                        header[30] = "C **  ";
                        header[31] = "C **  ";
                        header[32] = "EE    EFDC_EVRALIX_VER: 7.301";
                        header[33] = "C **  ";
                        header[34] = "C ** TASER(D)  PATM(MB)   TDRY(C)   TWET(C) RAIN(M/D) EVAP(M/D) SOLSWR(W/M2)  CLOUD";
                        header[35] = "C **  ";
                    }

                    // READ DATA LINES
                    index = 0;
                    // Each pass handles one series: a definition line in sv, an optional
                    // heat-parameter line, then RowCnt time rows, followed by reading the next
                    // definition line into sv. For example, with nser == 2 the loop stops once
                    // Data holds two series. A blank line or the end of the stream also ends it.
                    while (!sr.EndOfStream && !String.IsNullOrWhiteSpace(sv) && (nser == -1 || (nser > 0) && (Data.Count < nser)))
                    {

                        // Numbers series from 0 in read order. After this line, index == 1 means
                        // the current series is the first one.
                        AtmosphericDataSeries series = new AtmosphericDataSeries(index++);
                        series.SetFormats(fmts);
                        var bExplicit = fmts == null;

                        // A station at exactly 0, 0 is treated as having no coordinates, so it
                        // becomes Empty instead of being projected into the model's UTM zone.
                        series.Station = dSlon == 0 && dSlat == 0 ? GeoreferencedCoordinate.Empty : GeoreferencedCoordinate.FromGeographic(dSlon, dSlat, model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                        // Taken before the -1 default below is resolved, so it records the
                        // evaporation option as it stood when this series began.
                        series.IEvap = model.TempModule.ControlData.EvaporativeLosses.Option;


                        // Splits the definition line into numeric fields and a trailing name. The
                        // name is stored trimmed, so a name of only spaces becomes an empty
                        // string.
                        count = InputUtilities.ParseDataLine(sv, out pieces, out name);

                        if (!String.IsNullOrWhiteSpace(name) || !String.IsNullOrEmpty(name))
                            series.Name = name.Trim();

                        if (count > 7)
                        {
                            int ival = 0;
                            // A field that does not parse leaves RowCnt at 0, and the break below
                            // then ends the whole read.
                            Int32.TryParse(pieces[0], out ival);
                            series.RowCnt = ival;
                            series.TimeScale = Utilities.ParseDblSafe(pieces[1], series.TimeScale);
                            series.TimeOffset = Utilities.ParseDblSafe(pieces[2], series.TimeOffset);

                            double irelh = 0.0;
                            // Parsed as a double and truncated, so "1.0" gives IRELH 1. The 7301
                            // branch below needs pieces[3] to parse as an integer, so it skips
                            // "1.0".
                            Double.TryParse(pieces[3], out irelh);
                            if (series.IRELH != (int)irelh)
                            {
                                series.IRELH = (int)irelh;
                            }

                            if (version == 7301.0 && Int32.TryParse(pieces[3], out ival))
                            {
                                ameet.MiscData[0] = ival;
                            }

                            series.RAINCVT = Utilities.ParseDblSafe(pieces[4], series.RAINCVT);
                            series.EVAPCVT = Utilities.ParseDblSafe(pieces[5], series.EVAPCVT);
                            series.SOLRCVT = Utilities.ParseDblSafe(pieces[6], series.SOLRCVT);
                            series.CLDCVT = Utilities.ParseDblSafe(pieces[7], series.CLDCVT);
                        }
                        // A row count of zero marks the end of the data. Series already read are
                        // kept.
                        if (series.RowCnt == 0) break;

                        // An evaporation option of -1 is resolved from the first series whose
                        // conversion is decided here. A positive EVAPCVT gives option 1; a zero or
                        // negative one gives option 2, and that factor is replaced with the
                        // per-day-to-per-second default.
                        if (series.EVAPCVT > 0) // UNDER NORMAL circumstances the used EVAP isn't scaled unless there is a conversion needed
                        {
                            if (model.TempModule.ControlData.EvaporativeLosses.Option == -1)
                            {
                                model.TempModule.ControlData.EvaporativeLosses.Option = 1;
                            }

                        }
                        else
                        {
                            // 1/86400 turns metres per day into metres per second; for example,
                            // 0.0864 m/day times 1/86400 is 1e-6 m/s.
                            series.EVAPCVT = (1.0 / 86400.0); // CONVERT TO METER/SEC;
                            if (model.TempModule.ControlData.EvaporativeLosses.Option == -1)
                            {
                                model.TempModule.ControlData.EvaporativeLosses.Option = 2;
                            }

                        }

                        #region Obsolete

                        // Files at 7301 or later that are not GVC take the heat settings from
                        // MiscData held before reading; older files read an extra line of ten
                        // heat-exchange values after the first series line, unversioned files
                        // after every series line.
                        if (version >= 7301 && !model.IsEFDC_GVC)
                        {
                            // Restores MiscData to the value held before the read. This matters
                            // when the series lines for version 7301 have written MiscData[0].
                            if (data != null) ameet.MiscData = data;
                        }
                        else if (version == 0.0 || index == 1)
                        {
                            // This branch also covers GVC files of any version. The ten fields go
                            // both into the temperature module settings and into MiscData[0..9]. A
                            // line with fewer than ten fields is still consumed, but its values
                            // are ignored.
                            count = InputUtilities.ReadDataLine(sr, out pieces, out name);
                            if (count > 9)
                            {
                                int ival = 0;
                                if (Int32.TryParse(pieces[0], out ival)) model.TempModule.ControlData.SolarRadiation.Option = ival;

                                model.TempModule.ControlData.SurfaceHeat.Evaporative.CoefficientCompat = Utilities.ParseFltSafe(pieces[1], model.TempModule.ControlData.SurfaceHeat.Evaporative.CoefficientCompat);
                                model.TempModule.ControlData.SurfaceHeat.Convective.CoefficientCompat = Utilities.ParseFltSafe(pieces[2], model.TempModule.ControlData.SurfaceHeat.Convective.CoefficientCompat);
                                model.TempModule.ControlData.SolarRadiation.ExtinctionFast = Utilities.ParseFltSafe(pieces[3], model.TempModule.ControlData.SolarRadiation.ExtinctionFast);
                                model.TempModule.ControlData.SolarRadiation.ExtinctionSlow = Utilities.ParseFltSafe(pieces[4], model.TempModule.ControlData.SolarRadiation.ExtinctionSlow);
                                model.TempModule.ControlData.SolarRadiation.FractionFast = Utilities.ParseFltSafe(pieces[5], model.TempModule.ControlData.SolarRadiation.FractionFast);
                                model.TempModule.ControlData.BedHeat.TEMTHKOCompat = Utilities.ParseFltSafe(pieces[6], model.TempModule.ControlData.BedHeat.TEMTHKOCompat);
                                model.TempModule.ControlData.BedHeat.TEMBOCompat = Utilities.ParseFltSafe(pieces[7], model.TempModule.ControlData.BedHeat.TEMBOCompat);
                                model.TempModule.ControlData.BedHeat.HeatExConvective = Utilities.ParseFltSafe(pieces[8], model.TempModule.ControlData.BedHeat.HeatExConvective);
                                model.TempModule.ControlData.BedHeat.HeatEx = Utilities.ParseFltSafe(pieces[9], model.TempModule.ControlData.BedHeat.HeatEx);
                                // MiscData[0] is only set when the first field parses as an
                                // integer, mirroring the SolarRadiation.Option assignment above.
                                if (Int32.TryParse(pieces[0], out ival)) ameet.MiscData[0] = ival;
                                ameet.MiscData[1] = Utilities.ParseFltSafe(pieces[1], ameet.MiscData[1]);
                                ameet.MiscData[2] = Utilities.ParseFltSafe(pieces[2], ameet.MiscData[2]);
                                ameet.MiscData[3] = Utilities.ParseFltSafe(pieces[3], ameet.MiscData[3]);
                                ameet.MiscData[4] = Utilities.ParseFltSafe(pieces[4], ameet.MiscData[4]);
                                ameet.MiscData[5] = Utilities.ParseFltSafe(pieces[5], ameet.MiscData[5]);
                                ameet.MiscData[6] = Utilities.ParseFltSafe(pieces[6], ameet.MiscData[6]);
                                ameet.MiscData[7] = Utilities.ParseFltSafe(pieces[7], ameet.MiscData[7]);
                                ameet.MiscData[8] = Utilities.ParseFltSafe(pieces[8], ameet.MiscData[8]);
                                ameet.MiscData[9] = Utilities.ParseFltSafe(pieces[9], ameet.MiscData[9]);

                                // The header text describes a negative TEMTHKO as a constant bed
                                // temperature layer; ISBEDTEMI records which case was read, 0 for
                                // negative and 1 otherwise.
                                if (model.TempModule.ControlData.BedHeat.TEMTHKOCompat < 0.0f)
                                {
                                    model.TempModule.ControlData.BedHeat.ThermalThickness = Math.Abs(model.TempModule.ControlData.BedHeat.ThermalThickness);
                                    model.LegacyData.ISBEDTEMI = 0;
                                }
                                else
                                {
                                    model.LegacyData.ISBEDTEMI = 1;
                                }

                                // For transport option 1, only projects older than the version
                                // threshold have HeatEx rescaled by the fixed factor. Newer
                                // projects keep the value as read.
                                if (model.TempModule.ControlData.TransportOption == 1 && (model.ProjVersion < Versions.V20190611))
                                {
                                    model.TempModule.ControlData.BedHeat.HeatEx = model.TempModule.ControlData.BedHeat.HeatEx * 2.393e-7f;
                                }
                                else if (model.TempModule.ControlData.TransportOption == 4)
                                {
                                    // Transport option 4 copies the fast and slow extinction
                                    // coefficients into MiscData slots 11 and 12. MiscData must
                                    // therefore hold at least 13 entries.
                                    ameet.MiscData[11] = model.TempModule.ControlData.SolarRadiation.ExtinctionFast; // SWRATF
                                    ameet.MiscData[12] = model.TempModule.ControlData.SolarRadiation.ExtinctionSlow; // SWRATS
                                    // Values below 0.01, including 0, are replaced with 0.45 and
                                    // 0.052 respectively. For example, an ExtinctionSlow of 0.005
                                    // is stored as 0.052.
                                    if (ameet.MiscData[11] < 0.01) ameet.MiscData[11] = 0.45f;
                                    if (ameet.MiscData[12] < 0.01) ameet.MiscData[12] = 0.052f;
                                }
                            }
                        }
                        #endregion


                        // Any factor below 1e-9, including zero and negatives, falls back to
                        // converting metres per day into metres per second.
                        if (series.RAINCVT < 1e-9)
                        {
                            series.RAINCVT = (1.0 / 86400.0);  // SET TO METER/SEC
                        }

                        // THIS INSURES THE DEFAULT CONVERSION TO M/SEC 
                        if (series.EVAPCVT < 1e-9)
                        {
                            series.EVAPCVT = (1.0 / 86400.0);  // SET TO METER/SEC
                        }


                        // A negative row count reads no time rows and adds no series, and the loop
                        // moves on to the next line as a new definition.
                        if (series.RowCnt > 0)
                        {
                            series.ReadFromFile(sr);
                            Data.Add(series);
                        }
                        // At the end of the stream sv stays empty, which ends the loop on its next
                        // check.
                        sv = "";
                        if (!sr.EndOfStream)
                            sv = sr.ReadLine();

                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are reported but not rethrown, so Data keeps whatever series were added
                // before the failure.
                CommonLib.ShowReadWriteFileError(m_filename, ex);
            }


            // The final header entry is the first non-comment line read by the header loop, so it
            // is removed here to keep only the comment block; this also runs after a read error,
            // when header may be empty.
            if (header.Count > 0)
                header.RemoveAt(header.Count - 1);  // Drop the first data line that was read along with the header
        }

        public static void WriteToFile(EFDC.Model model, List<AtmosphericDataSeries> series, String filePath, IODiagnostic diag, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            // With no series, no file is created or overwritten.
            if (series.Count == 0) return;

            filePath = CheckFilePath(filePath, "aser.inp");
            try
            {

                // Keeps the directory but writes the file name in lower case; for example,
                // X/ASER.INP is written as X/aser.inp.
                using (StreamWriter outfile = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // Trailing line breaks are trimmed, so WriteLine leaves exactly one line break
                    // between the header and the format line.
                    var header = Utilities.TrimCRLF(FileHeader(model, format));
                    outfile.WriteLine(header);
                    
                    // Only the first series' formats are written, once for the whole file, and
                    // EEMS85 output has no format line at all.
                    if (format != Constants.Enums.InputFormat.EEMS85)
                        series[0].WriteSeriesFormats(outfile);

                    // Each series writes its own definition line and rows in list order; the
                    // reader expects this order and stops at a zero row count.
                    foreach (AtmosphericDataSeries s in series)
                    {
                        s.WriteToFile(outfile, model, format);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are likewise reported and not rethrown, and the output file may
                // already be partly written.
                CommonLib.ShowReadWriteFileError(filePath, ex);
            }
        }

    }
}
