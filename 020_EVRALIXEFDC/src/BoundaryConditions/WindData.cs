/*
 * Reads and writes the wind forcing time-series file "wser.inp" as a list of WindDataSeries.
 * FileHeader builds the descriptive comment block in either the older "C **" style or the "*"
 * style; in both styles the WINDH height column is described only for models that are not
 * EFDC_GVC. ReadFromFile collects header comment lines, picking up a wind height, ice period
 * limits and a format line. It then parses one control line per series, lets each series read its
 * own rows from the same reader, and converts east/north components to speed and direction.
 * WriteToFile writes the header, the first series' formats and then every series in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class WindData : EFDC_Data
    {
        // ReSharper disable once UnusedParameter.Global
        public static string FileHeader(Model model, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            using var writer = new StringWriter();
            // The EEMS85 style ends with Write rather than WriteLine, so its last line has no
            // trailing line break.
            if (fileFormat == Enums.InputFormat.EEMS85)
            {
                writer.WriteLine(@"C **  WIND FORCING FILE, USE WITH 2015 AND LATER VERSIONS OF EFDC_EVRALIX");
                writer.WriteLine(@"C **");
                writer.WriteLine(@"C **  MWSER(NW)     = NUMBER OF TIME DATA POINTS");
                writer.WriteLine(@"C **  TCWSER(NW)    = DATA TIME UNIT CONVERSION TO SECONDS");
                writer.WriteLine(@"C **  TAWSER(NW)    = ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
                writer.WriteLine(@"C **  WINDSCT(NW)   = WIND SPEED CONVERSION TO M/SEC");
                writer.WriteLine(@"C **  ISWDINT(NW)   = DIRECTION CONVENTION");
                writer.WriteLine(@"C **                  0 DIRECTION TOWARDS (EE DEFAULT)");
                writer.WriteLine(@"C **                  1 DIRECTION FROM");
                writer.WriteLine(@"C **                  2 WINDS IS EAST VELOCITY, WINDD IS NORTH VELOCITY");
                if(model.IsEFDC_GVC)
                    writer.WriteLine(@"C **");
                else
                    writer.WriteLine(@"C **  WINDH(NW)     = MEASUREMENT HEIGHT OF ANEMOMETER (M)");
                writer.WriteLine(@"C **");
                writer.WriteLine(@"C **");
                writer.WriteLine(@"C **");
                writer.WriteLine(@"C ** REPEAT FOR EACH SERIES");
                if (model.IsEFDC_GVC)
                    writer.WriteLine(@"C **     MWSER    TCWSER    TAWSER   WINDSCT   ISWDINT");
                else
                    writer.WriteLine(@"C **     MWSER    TCWSER    TAWSER   WINDSCT   ISWDINT     WINDH");
                writer.Write(@"C **  TASER(M) WINDS(M/S) WINDD(DEG)");
            }
            else
            {
                // The newer style also names the file, the Version constant and the project title.
                writer.WriteLine(@"*  {0} - TIME SERIES FOR WIND FORCINGS - Version: {1}", "wser.inp", Version);
                writer.WriteLine(@"*  Project: " + model.ProjectTitle);
                writer.WriteLine(@"*");
                writer.WriteLine(@"*  MWSER(NW)     = NUMBER OF TIME DATA POINTS");
                writer.WriteLine(@"*  TCWSER(NW)    = DATA TIME UNIT CONVERSION TO SECONDS");
                writer.WriteLine(@"*  TAWSER(NW)    = ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
                writer.WriteLine(@"*  WINDSCT(NW)   = WIND SPEED CONVERSION TO M/SEC");
                writer.WriteLine(@"*  ISWDINT(NW)   = DIRECTION CONVENTION");
                writer.WriteLine(@"*                  0 SPEED (M/S) AND DIRECTION (DEG) TOWARDS");
                writer.WriteLine(@"*                  1 SPEED (M/S) AND DIRECTION (DEG) FROM");
                writer.WriteLine(@"*                  2 EAST VELOCITY, NORTH VELOCITY (M/S)");
                if(model.IsEFDC_GVC)
                    writer.WriteLine(@"*");
                else
                    writer.WriteLine(@"*  WINDH(NW)     = MEASUREMENT HEIGHT OF ANEMOMETER (M)");
                writer.WriteLine(@"*");
                writer.WriteLine(@"*");
                writer.WriteLine(@"* REPEAT FOR EACH SERIES");
                if (model.IsEFDC_GVC)
                    writer.WriteLine(@"*        MWSER    TCASER    TAASER   WINDSCT   ISWDINT");
                else
                    writer.WriteLine(@"*        MWSER    TCWSER    TAWSER   WINDSCT   ISWDINT     WINDH");
                // The data-column caption follows only the first series: ISWDINT 2 labels the
                // columns east/north, and anything else labels them speed/direction.
                if (model.WindModule.WSER != null && model.WindModule.WSER.Count > 0 && model.WindModule.WSER[0].ISWDINT == 2)
                    writer.WriteLine(@"*        TWSER      EAST    NORTH");
                else
                    writer.WriteLine(@"*        TWSER     SPEED DIRECTION");
                writer.WriteLine(@"*");
            }
            return writer.ToString();
        }
        #region Required file read and write methods
        /// <summary>
        /// The header list is static, so it is shared by every caller. Each read clears and refills
        /// it, leaving only the lines before the first series control line.
        /// </summary>
        public static List<string> header = new List<string>();

        /// <summary>
        ///     Read file and fill the list of data series objects
        /// </summary>
        /// <param name="model"></param>
        /// <param name="data"></param>
        /// <param name="filePath"></param>
        /// <param name="diag"></param>
        public static void ReadFromFile(Model model, List<WindDataSeries> data, string filePath, IODiagnostic diag)
        {
            filePath = CheckFilePath(filePath, "wser.inp");
            // When the file is missing, a console message is printed and the caller's list is left
            // unchanged.
            if (!File.Exists(filePath))
            {
                Console.WriteLine(@"Error: File {0} does not exist!", "wser.inp");
                return;
            }
            // These defaults apply to every series unless header lines override them.
            var WIND_HEIGHT = 10.0;
            var ICE_PERIOD_START = 0.0;
            var ICE_PERIOD_END = 0.0;
            var section = "";
            string[] tokens;
            string[] formats = null;
            try
            {
                using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    header.Clear();
                    while (true)
                    {
                        //Read header information
                        var a = sr.ReadLine().Trim();
                        header.Add(a);
                        section = a.ToUpper();
                        // The keys are matched against the upper-cased line, and the value is the
                        // text after the first colon. The current value is passed to ParseDblSafe
                        // as its fallback.
                        if (section.Contains("EFDC_DS_WIND_HEIGHT"))
                        {
                            WIND_HEIGHT = Utilities.ParseDblSafe(section.Substring(section.IndexOf(":") + 1),
                                WIND_HEIGHT, "");
                        }
                        if (section.Contains("EFDC_DS_ICE_PERIOD_START"))
                        {
                            ICE_PERIOD_START = Utilities.ParseDblSafe(section.Substring(section.IndexOf(":") + 1),
                                ICE_PERIOD_START, "");
                        }
                        if (section.Contains("EFDC_DS_ICE_PERIOD_END"))
                        {
                            ICE_PERIOD_END = Utilities.ParseDblSafe(section.Substring(section.IndexOf(":") + 1),
                                ICE_PERIOD_END, "");
                        }

                        //make sure this the end of the EFDC header portion of the file
                        if (section.ToUpper().IndexOf("FORMAT:") > -1)
                            formats = GetFormat(section);

                        // The original-case line is restored so that a series name parsed from it
                        // keeps its case.
                        section = a;
                        // The header loop ends at the first non-empty line whose first character
                        // is not a comment marker. That line stays in section as the first series
                        // control line.
                        if (!string.IsNullOrEmpty(section) && !Utilities.Comments.Contains(section[0]))
                            break;
                        if (sr.EndOfStream)
                            break;
                    }

                    var c = 0;
                    data.Clear();
                    // The first pass uses the control line already held. Each later pass reads the
                    // line after the rows consumed by series.ReadFromFile. Reading stops at end of
                    // stream or at a blank control line.
                    for (; !sr.EndOfStream && !string.IsNullOrWhiteSpace(section); section = sr.ReadLine())
                    {
                        // c++ numbers the series 0, 1, 2 in file order.
                        var series = new WindDataSeries(c++);
                        series.SetFormats(formats);

                        series.WIND_HEIGHT = WIND_HEIGHT;
                        series.ICE_START = ICE_PERIOD_START;
                        series.ICE_END = ICE_PERIOD_END;
                        series.MiscData[0] = (float)WIND_HEIGHT;
                        var n = InputUtilities.ParseDataLine(section, out tokens, out var name);
                        if (!string.IsNullOrWhiteSpace(name) || !string.IsNullOrEmpty(name))
                            series.Name = name;
                        //INPUT FORMATS
                        // MWSER    TCWSER    TAWSER   WINDSCT   ISWDINT     WINDH
                        if (series.WIND_HEIGHT == -1 && !model.IsEFDC_GVC)
                        {
                            if (n > 4)
                            {
                                series.RowCnt = Utilities.ParseInt(tokens[0], series.RowCnt, "");
                                series.TimeScale = Utilities.ParseDblSafe(tokens[1], series.TimeScale, "");
                                series.TimeOffset = Utilities.ParseDblSafe(tokens[2], series.TimeOffset, "");
                                series.WINDSCT = Utilities.ParseDblSafe(tokens[3], series.WINDSCT, "");
                                var isVal = 0.0;
                                // A failed TryParse yields 0, so an unreadable convention becomes
                                // 0. The cast truncates, so 1.9 becomes 1.
                                double.TryParse(tokens[4], out isVal);
                                series.ISWDINT = (int)isVal;
                                if(n > 5)
                                    series.MiscData[0] = Utilities.ParseFltSafe(tokens[5], series.MiscData[0], "");
                                if (n > 5)
                                    series.WIND_HEIGHT = Utilities.ParseDblSafe(tokens[5], series.WIND_HEIGHT, "");
                            }
                        }
                        else
                        {
                            //MWSER    TCWSER    TAWSER   WINDSCT   ISWDINT
                            if (n > 4)
                            {
                                series.RowCnt = Utilities.ParseInt(tokens[0], series.RowCnt, "");
                                series.TimeScale = Utilities.ParseDblSafe(tokens[1], series.TimeScale, "");
                                series.TimeOffset = Utilities.ParseDblSafe(tokens[2], series.TimeOffset, "");
                                series.WINDSCT = Utilities.ParseDblSafe(tokens[3], series.WINDSCT, "");
                                var isVal = 0.0;
                                double.TryParse(tokens[4], out isVal);
                                series.ISWDINT = (int)isVal;
                                if (n > 5)
                                {
                                    // In this branch a sixth token that fails to parse sets the
                                    // height to 0.
                                    double.TryParse(tokens[5], out isVal);
                                    series.WIND_HEIGHT = isVal;
                                    series.MiscData[0] = (float)isVal;
                                }
                            }
                        }
                        // A series with no rows is not read or added, but c has already advanced,
                        // so later IDs skip that number.
                        if (series.RowCnt > 0)
                        {
                            series.ReadFromFile(sr);
                            // Converts east/north components to speed and direction
                            if (series.ISWDINT != 0 && series.ISWDINT != 1 && series.ISWDINT == 2)
                            {
                                for (var i = 0; i < series.RowCnt; i++)
                                {
                                    // Speed is the vector magnitude. The direction is turned from
                                    // math degrees into a compass bearing clockwise from north.
                                    // East 3 and north 4 give speed 5 and 90 − 53.13 = 36.87°.
                                    // East −1 and north 0 give 90 − 180 = −90, folded to 270.
                                    var spd = Math.Sqrt(series.Values[i, 0] * series.Values[i, 0] +
                                                        series.Values[i, 1] * series.Values[i, 1]);
                                    var dir = Math.Atan2(series.Values[i, 1], series.Values[i, 0]);
                                    dir = 90 - (dir * 180 / Math.PI);
                                    if (dir < 0) dir += 360;
                                    series.Values[i, 0] = (float)spd;
                                    series.Values[i, 1] = (float)dir;
                                }
                            }

                            data.Add(series);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported under the file name. Series already added stay in the
                // list.
                CommonLib.ShowReadWriteFileError("wser.inp", ex);
            }
            // This drops the last header entry, normally the first series control line that ended
            // the header loop.
            if (header.Count > 0)
                header.RemoveAt(header.Count-1);
        }

        /// <summary>
        ///     Write wind data file
        /// </summary>
        /// <param name="model"></param>
        /// <param name="data"></param>
        /// <param name="filePath"></param>
        /// <param name="diag"></param>
        /// <param name="format"></param>
        public static void WriteToFile(Model model, List<WindDataSeries> data, string filePath, IODiagnostic diag,
            Enums.InputFormat format = Enums.InputFormat.EEMS10)
        {
            // An empty list writes nothing, so any existing file is left as it is.
            if (data.Count == 0) return;
            filePath = CheckFilePath(filePath, "wser.inp");
            try
            {
                // Only the file name is lower-cased; the folder is kept as given, which matters on
                // case-sensitive file systems.
                using (var fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    var str = FileHeader(model, format).TrimCRLF();

                    fo.WriteLine(str);
                    // The format line is written only for the newer style, and it is taken from
                    // the first series alone.
                    if (format != Enums.InputFormat.EEMS85)
                        data[0].WriteSeriesFormats(fo);

                    foreach (var series in data)
                    {
                        // The model's GVC flag is copied onto each series before writing, so that
                        // series.WriteToFile omits the WINDH column for GVC models.
                        series.IsEFDC_GVC = model.IsEFDC_GVC;
                        series.WriteToFile(fo);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex);
            }
        }
        #endregion
    }
}
