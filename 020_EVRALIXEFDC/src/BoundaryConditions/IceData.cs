/*
 * Reads and writes the ice-forcing input files: iser.inp (ice cover fraction) or a legacy
 * icecover.inp, and istat.inp (ice on/off status). Each reader skips leading blank and comment
 * lines, then repeatedly parses a control line (row count, time scale, time offset and, for iser,
 * a value multiplier) followed by that many time/value rows into an IceDataSeries. Times are
 * converted to days while reading, and the scale and offset are then reset to identity, so the
 * writers emit days with a scale of 86400 and an offset of 0. FileHeader rebuilds the same header
 * text as a string, choosing the file type from model.ISICE.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// ISER.INP and ISTAT.INP files
    /// </summary>
    public class IceData : EFDC_Data
    {

        /// <summary>
        /// Raw lines from the start of the last iser file read, kept as written; ReadIser clears
        /// and refills it on each call, and it is shared by every caller because it is static.
        /// </summary>
        public static List<string> header = new List<string>();
        /// <summary>
        /// Fills data with one series per control block in iser.inp, or in icecover.inp if iser.inp
        /// is missing. Returns with data untouched when neither file exists. Read errors are caught
        /// and reported, so data may be left partly filled.
        /// </summary>
        public static void ReadIser(List<IceDataSeries> data, string filePath, IODiagnostic diag)
        {
            int os = 0;
            bool ICE_legacy = false;
            int ii;
            int lineCount = 0;
            string err = "Error: File {0} does not exist!  Checking for Legacy Ice Files.";
            // CheckFilePath combines the folder with the expected file name; existence is tested
            // separately on the next line.
            string filename = CheckFilePath(filePath, "iser.inp");
            if (!File.Exists(filename))
            {
                err = "Error: File {0} does not exist!  Disabling Ice!";
                // Fallback to the legacy file name, passing the message that ice will be disabled
                // if this file is missing too.
                filename = CheckFilePath(filePath, "icecover.inp", err);
                if (!File.Exists(filename))
                    return;
                // Marks that the series came from the legacy file.
                ICE_legacy = true;
            }

            double TISER = 0;
            float ICECOVER = 0;
            string[] splitLine; string[] format = null;
            string Name;
            string textLine = ""; //storage for the text on the current line
            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    //Goto first record
                    header.Clear();
                    // Skips blank lines and lines whose first character is a comment marker. The
                    // loop ends holding the first data line (the first control line) in textLine.
                    // GetFormat is tried on each line until it returns a non-null value.
                    do
                    {
                        string rawLine = fi.ReadLine();
                        textLine = rawLine.Trim();
                        // The untrimmed line is kept, including the first data line; that last
                        // entry is removed after reading.
                        header.Add(rawLine);
                        if (format == null)
                            format = GetFormat(textLine);
                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(textLine) || EVRALIX.Common.Utilities.Comments.Contains(textLine[0])));

                    // The list is cleared only after the file has opened, so a missing file leaves
                    // any previous series in place.
                    data.Clear();
                    // At the top of each pass, textLine holds a control line; the data rows are
                    // consumed inside, and the next control line is read at the bottom.
                    while (!fi.EndOfStream)
                    {
                        // lineCount counts control blocks, not file lines, and becomes the series
                        // ID and default name.
                        lineCount++;
                        os = InputUtilities.ParseDataLine(textLine, out splitLine, out Name, true);
                        // The control line needs more than three fields because indices 0 to 3 are
                        // read. Shorter lines are passed over, and the next line is tried as a
                        // control line.
                        if (os > 3)
                        {
                            IceDataSeries HISER = new IceDataSeries(lineCount);
                            HISER.Columns = new string[] { "Ice Thickness" };
                            HISER.Units = new string[] { "m" };
                            HISER.Formats = new string[] { "F3" };
                            SetFormats(HISER, format);

                            // Each Parse*Safe and ParseInt call falls back to the series' current
                            // value when a field cannot be parsed.
                            HISER.RowCnt = EVRALIX.Common.Utilities.ParseInt(splitLine[0], HISER.RowCnt);

                            HISER.TimeScale = EVRALIX.Common.Utilities.ParseDblSafe(splitLine[1], HISER.TimeScale);
                            HISER.TimeOffset = EVRALIX.Common.Utilities.ParseDblSafe(splitLine[2], HISER.TimeOffset);
                            HISER.ValueScale = EVRALIX.Common.Utilities.ParseFltSafe(splitLine[3], HISER.ValueScale);
                            // A zero time scale defaults to 86400 seconds, meaning times are given
                            // in days. A zero multiplier defaults to 1.
                            HISER.TimeScale = HISER.TimeScale == 0 ? 86400.0 : HISER.TimeScale;
                            HISER.ValueScale = HISER.ValueScale == 0 ? 1.0f : HISER.ValueScale;
                            HISER.Name = string.Format("ISER_{0}", lineCount);
                            if (!string.IsNullOrWhiteSpace(Name) || !string.IsNullOrEmpty(Name))
                                HISER.Name = Name;
                            if (textLine.IndexOf("!") > 0)
                                HISER.Name = textLine.Substring(Name.IndexOf("!") + 1);
                            if (textLine.IndexOf("'") > 0)
                                HISER.Name = textLine.Substring(Name.IndexOf("!") + 1 + 4);

                            // Reads up to RowCnt data rows. If the file ends first, the remaining
                            // rows are left as they were.
                            for (ii = 0; ii < HISER.RowCnt; ii++)
                            {
                                if (fi.EndOfStream)
                                    break;
                                textLine = fi.ReadLine();

                                os = InputUtilities.ParseDataLine(textLine, out splitLine, out Name, true);
                                // A row needs at least a time and a value. Shorter rows are
                                // skipped but still use up a row index.
                                if (os > 1)
                                {
                                    TISER = EVRALIX.Common.Utilities.ParseDblSafe(splitLine[0], TISER);
                                    // Converts to days. For example, with TISER = 48, offset 0 and
                                    // scale 3600 (hours), the result is (48 + 0) × 3600 / 86400 =
                                    // 2 days; with the default scale, 10 stays 10.
                                    HISER.Times[ii] = (TISER + HISER.TimeOffset) * HISER.TimeScale / 86400;

                                    if (ICE_legacy)
                                    {
                                        ICECOVER = EVRALIX.Common.Utilities.ParseFltSafe(splitLine[1], 0);
                                        HISER.Values[ii, 0] = ICECOVER * HISER.ValueScale; 
                                    }
                                    else
                                    {
                                        ICECOVER = EVRALIX.Common.Utilities.ParseFltSafe(splitLine[1], 0);
                                        HISER.Values[ii, 0] = ICECOVER * HISER.ValueScale;
                                    }
                                    // Caps the scaled cover at 1. For example, 80 with a
                                    // multiplier of 0.02 gives 1.6, which is stored as 1. Negative
                                    // values are not raised.
                                    HISER.Values[ii, 0] = HISER.Values[ii, 0]>1?1:HISER.Values[ii, 0];
                                }
                            }
                            // Scale, offset and multiplier have already been applied to the stored
                            // times and values, so they are reset to identity; writing then
                            // reproduces the stored numbers unchanged.
                            HISER.TimeScale = 86400.0;
                            HISER.TimeOffset = 0;
                            HISER.ValueScale = 1.0f;
                            data.Add(HISER);
                        }
                        //Goto next data set or EOF
                        if (!fi.EndOfStream)
                            textLine = fi.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown rather than thrown, so the caller continues with whatever
                // series were added.
                CommonLib.ShowReadWriteFileError(EFDC_Data.m_filename, ex);
            }
            // Drops the last collected line, which is the first control line read by the skip
            // loop, leaving only the comment header.
            if (header.Count > 0)
                header.RemoveAt(header.Count - 1);
        }
        /// <summary>
        /// Writes every series to iser.inp. Does nothing, and creates no file, when data is empty.
        /// </summary>
        public static void WriteIser(Model model, List<IceDataSeries> data, string filePath, IODiagnostic diag,
                                       Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (data.Count == 0)
                return;
            int ii;

            // Default time format, replaced by a series' own format when it has one.
            string TimeFormat = EFDC_Data.TimeFormat();

            filePath = CheckFilePath(filePath, "iser.inp");
            try
            {
                // The target path is lowercased before the file is created.
                using (StreamWriter fo = new StreamWriter(filePath.ToLower()))
                {
                    fo.WriteLine("*  {0} - EXTERNALLY SPECIFIED ICE COVER - Version: {1}", "iser.inp", EFDC_Data.Version);
                    // The EEMS85 format omits the project line and the series format block.
                    if (fileFormat != Constants.Enums.InputFormat.EEMS85)
                        fo.WriteLine("*  Project: " + model.ProjectTitle);
                    fo.WriteLine("*  Control and time series data repeating NISER times.");
                    fo.WriteLine("* ");
                    fo.WriteLine("*  Header:  MISER(NISER), TCISER(NISER),TAISER(NISER),RMULADJT");
                    fo.WriteLine("*       MISER    = Number of data");
                    fo.WriteLine("*       TCISER   = Time conversion to sec,");
                    fo.WriteLine("*       TAISER   = Additive Time Adj");
                    fo.WriteLine("*       RMULADJT = Multipler to convert to fraction of cover");
                    fo.WriteLine("* ");
                    fo.WriteLine("*  Data lines: TISER(M,NISER), ICECOVER(M,NISER)");
                    fo.WriteLine("*       TISER     = Time    [DAYS]");
                    fo.WriteLine("*       ICECOVER  = Fraction of ice coverage for cells");
                    fo.WriteLine("* ");
                    fo.WriteLine("*  MISER(NISER), TCISER(NISER), TAISER(NISER), RMULADJT");
                    fo.WriteLine("*  TISER(M,NISER), ICECOVER(M,NISER)");
                    fo.WriteLine("* ");
                    // Column formats are taken from the first series only.
                    if (fileFormat != Constants.Enums.InputFormat.EEMS85)
                        WriteSeriesFormats(fo, data[0]);

                    foreach (IceDataSeries HISER in data)
                    {
                        // Control line: row count, time scale, offset, multiplier. After a read
                        // these are 86400, 0 and 1, matching times stored in days.
                        fo.WriteLine("{0,14} {1,9} {2,9} {3,9}", HISER.RowCnt, HISER.TimeScale, HISER.TimeOffset, HISER.ValueScale);
                        for (ii = 0; ii < HISER.RowCnt; ii++)
                        {
                            // Builds a format string such as "{0,14:F4}" from the series' time
                            // format so that the time is right-aligned in 14 characters.
                            if (!string.IsNullOrEmpty(HISER.TimeFormat))
                                TimeFormat = "{0,14:" + HISER.TimeFormat + "}";
                            fo.Write(TimeFormat, HISER.Times[ii]);
                            // Values are written with their full stored precision.
                            fo.WriteLine(" {0,9}", HISER.Values[ii, 0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex);
            }

        }
        /// <summary>
        /// Reads istat.inp into data. Returns silently when the file is missing. Unlike ReadIser,
        /// it does not record header lines.
        /// </summary>
        public static void ReadIsat(List<IceDataSeries> data, string filePath, IODiagnostic diag)
        {
            int os = 0;
            int ii;
            int lineCount = 0;
            // Passes the message to report when istat.inp is absent, after which ice is disabled.
            string filename = CheckFilePath(filePath, "istat.inp", "Error: File {0} does not exist!   Disabling Ice.");
            if (!File.Exists(filename))
                return;

            Console.WriteLine("Reading istat.inp");

            string[] splitLine; string[] format=null;
            string Name;
            string textLine = ""; //storage for the text on the current line
            double istat = 0;

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    //Goto first record
                    do
                    {
                        // Lines are trimmed before the comment test, so indented comment markers
                        // are still recognised.
                        textLine = fi.ReadLine().Trim();
                        if (format == null)
                            format = GetFormat(textLine);
                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(textLine) || EVRALIX.Common.Utilities.Comments.Contains(textLine[0])));

                    // Cleared only once the file is open, as in ReadIser.
                    data.Clear();
                    while (!fi.EndOfStream)
                    {
                        lineCount++;
                        os = InputUtilities.ParseDataLine(textLine, out splitLine, out Name, true);
                        // The istat control line has three fields (count, time scale, offset);
                        // there is no value multiplier.
                        if (os > 2)
                        {
                            IceDataSeries series = new IceDataSeries(lineCount);
                            // Unparsable fields keep the series' current settings.
                            series.RowCnt = EVRALIX.Common.Utilities.ParseInt(splitLine[0], series.RowCnt);

                            series.TimeScale = EVRALIX.Common.Utilities.ParseDblSafe(splitLine[1], series.TimeScale);
                            series.TimeOffset = EVRALIX.Common.Utilities.ParseDblSafe(splitLine[2], series.TimeOffset);
                            series.Columns = new string[] { "ISTAT" };
                            series.Units = new string[] { "0/1" };
                            series.Formats = new string[] { "F0" };
                            series.Name = string.Format("ISER_{0}", lineCount);
                            if (textLine.IndexOf("!") > 0)
                                series.Name = textLine.Substring(Name.IndexOf("!") + 1);
                            if (textLine.IndexOf("'") > 0)
                                series.Name = textLine.Substring(Name.IndexOf("!") + 1 + 4);

                            // Applied after the column format "F0" is set, so a format found in
                            // the header can replace it.
                            SetFormats(series, format);

                            for (ii = 0; ii < series.RowCnt; ii++)
                            {
                                if (fi.EndOfStream)
                                    break;
                                textLine = fi.ReadLine();

                                os = InputUtilities.ParseDataLine(textLine, out splitLine, out Name, true);
                                if (os > 1)
                                {
                                    // The first field of each row is the time, converted to days
                                    // the same way as in ReadIser.
                                    istat = EVRALIX.Common.Utilities.ParseDblSafe(splitLine[0], istat);
                                    series.Times[ii] = (istat + series.TimeOffset) * series.TimeScale / 86400;
                                    // An unparsable status keeps the value already in that row.
                                    series.Values[ii, 0] = EVRALIX.Common.Utilities.ParseFlt(splitLine[1], series.Values[ii, 0]);
                                    // Statuses above 1 are capped at 1. For example, 3 becomes 1,
                                    // while 0 and negative values are kept.
                                    if (series.Values[ii, 0] > 1)
                                        series.Values[ii, 0] = 1;
                                }
                            }


                            // Scale and offset are already applied to the stored times, so they
                            // are reset to identity.
                            series.TimeScale = 86400.0;
                            // With the offset at 0 and the scale at 86400, writing back reproduces
                            // the stored day values.
                            series.TimeOffset = 0;
                            data.Add(series);
                            break;
                        }

                        //Goto next data set or EOF
                        if (!fi.EndOfStream)
                            textLine = fi.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // Read errors are reported and not rethrown.
                CommonLib.ShowReadWriteFileError(EFDC_Data.m_filename, ex);
            }
        }
        /// <summary>
        /// Writes each series to istat.inp, or nothing when data is empty.
        /// </summary>
        public static void WriteIsat(Model model, List<IceDataSeries> data, string filePath, IODiagnostic diag,
                                     Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (data.Count == 0)
                return;
            int ii;

            string TimeFormat = EFDC_Data.TimeFormat();

            filePath = CheckFilePath(filePath, "istat.inp");
            try
            {
                using (StreamWriter fo = new StreamWriter(filePath.ToLower()))
                {
                    // Both branches write the same title line. Only the project line differs:
                    // EEMS85 uses the "C **" comment prefix.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        fo.WriteLine("*  {0} - TIME SERIES ON THE STATUS OF ICE ON/OFF VIA ICECOVER - Version: {1}", "istat.inp", EFDC_Data.Version);
                        fo.WriteLine("C ** Project:  " + model.ProjectTitle);
                    }
                    else
                    {
                        fo.WriteLine("*  {0} - TIME SERIES ON THE STATUS OF ICE ON/OFF VIA ICECOVER - Version: {1}", "istat.inp", EFDC_Data.Version);
                        fo.WriteLine("*  Project: " + model.ProjectTitle);
                    }
                    fo.WriteLine("C ** ");
                    fo.WriteLine("C ** TIME SERIES OF ICE COVER FOR ENTIRE DOMAIN.  ICE EITHER ON/OFF VIA ISTAT.INP");
                    fo.WriteLine("C ** ");
                    fo.WriteLine("C ** FIRST DATA LINE: NPOINTS  TCONVM  TCONVA ");
                    fo.WriteLine("C **   NPOINTS = NUMBER OF TIME DATA POINTS");
                    fo.WriteLine("C **   TCONVM  = DATA TIME UNIT CONVERSION TO SECONDS");
                    fo.WriteLine("C **   TCONVA  = ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
                    fo.WriteLine("C ** NEXT DATA LINES: TISER(M), ICECOVER(M), M=1:NPOINTS");
                    fo.WriteLine("C **   TISER     : TIME (days)");
                    fo.WriteLine("C **   ICESTATUS : 1-ON / 0-OFF");
                    fo.WriteLine("C ** ");
                    fo.WriteLine("C **     TISER     ICESTATUS");

                    // As in WriteIser, only non-EEMS85 output carries the format block, taken from
                    // the first series.
                    if (fileFormat != Constants.Enums.InputFormat.EEMS85)
                        WriteSeriesFormats(fo, data[0]);

                    foreach (IceDataSeries series in data)
                    {
                        // A three-field control line, matching what ReadIsat expects.
                        fo.WriteLine("{0,14} {1,12} {2,9}", series.RowCnt, series.TimeScale, series.TimeOffset);
                        for (ii = 0; ii < series.RowCnt; ii++)
                        {
                            if (!string.IsNullOrEmpty(series.TimeFormat))
                                TimeFormat = "{0,14:" + series.TimeFormat + "}";
                            fo.Write(TimeFormat, series.Times[ii]);
                            // F0 writes statuses as whole numbers. For example, 0.4 is written as
                            // "0" and 0.6 as "1".
                            fo.WriteLine(" {0,12:F0}", series.Values[ii, 0]);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex);
            }

        }
        /// <summary>
        /// Creates the model file header
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string FileHeader(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Returns the header text for the model's ice mode: ISICE 2 gives the istat header, 1
            // gives the iser header, and any other value gives an empty string. Unlike the
            // writers, it adds no series format block.
            using (StringWriter fo = new StringWriter())
            {
                if (model.ISICE == 2)
                {
                    fo.WriteLine("*  {0} - TIME SERIES ON THE STATUS OF ICE ON/OFF VIA ICECOVER - Version: {1}", "istat.inp", EFDC_Data.Version);
                    // EEMS85 marks the project line with the "C **" prefix, as WriteIsat does.
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                        fo.WriteLine("C ** Project:  " + model.ProjectTitle);
                    else
                        fo.WriteLine("*  Project: " + model.ProjectTitle);
                    fo.WriteLine("C ** ");
                    fo.WriteLine("C ** TIME SERIES OF ICE COVER FOR ENTIRE DOMAIN.  ICE EITHER ON/OFF VIA ISTAT.INP");
                    fo.WriteLine("C ** ");
                    fo.WriteLine("C ** FIRST DATA LINE: NPOINTS  TCONVM  TCONVA ");
                    fo.WriteLine("C **   NPOINTS = NUMBER OF TIME DATA POINTS");
                    fo.WriteLine("C **   TCONVM  = DATA TIME UNIT CONVERSION TO SECONDS");
                    fo.WriteLine("C **   TCONVA  = ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
                    fo.WriteLine("C ** NEXT DATA LINES: TISER(M), ICECOVER(M), M=1:NPOINTS");
                    fo.WriteLine("C **   TISER     : TIME (days)");
                    fo.WriteLine("C **   ICESTATUS : 1-ON / 0-OFF");
                    fo.WriteLine("C ** ");
                    fo.WriteLine("C **     TISER     ICESTATUS");
                }
                else if (model.ISICE == 1)
                {
                    fo.WriteLine("*  {0} - EXTERNALLY SPECIFIED ICE COVER - Version: {1}", "iser.inp", EFDC_Data.Version);
                    // The iser header leaves out the project line for EEMS85, as WriteIser does.
                    if (fileFormat != Constants.Enums.InputFormat.EEMS85)
                        fo.WriteLine("*  Project: " + model.ProjectTitle);
                    fo.WriteLine("*  Control and time series data repeating NISER times.");
                    fo.WriteLine("* ");
                    fo.WriteLine("*  Header:  MISER(NISER), TCISER(NISER),TAISER(NISER),RMULADJT");
                    fo.WriteLine("*       MISER    = Number of data");
                    fo.WriteLine("*       TCISER   = Time conversion to sec,");
                    fo.WriteLine("*       TAISER   = Additive Time Adj");
                    fo.WriteLine("*       RMULADJT = Multipler to convert to fraction of cover");
                    fo.WriteLine("* ");
                    fo.WriteLine("*  Data lines: TISER(M,NISER), ICECOVER(M,NISER)");
                    fo.WriteLine("*       TISER     = Time    [DAYS]");
                    fo.WriteLine("*       ICECOVER  = Fraction of ice coverage swr cells");
                    fo.WriteLine("* ");
                    fo.WriteLine("*  MISER(NISER), TCISER(NISER), TAISER(NISER), RMULADJT");
                    fo.WriteLine("*  TISER(M,NISER), ICECOVER(M,NISER)");
                    fo.WriteLine("* ");
                }
                return fo.ToString();
            }
        }
    }
    /// <summary>
    /// A single-column time series for ice cover or status, with a location saved to and loaded
    /// from INI sections.
    /// </summary>
    [Serializable]
    public class IceDataSeries : EFDC_DataSeries
    {
        /// <summary>
        /// The index is stored as ID. ColCnt is fixed at 1 because each ice series holds one value
        /// per time.
        /// </summary>
        public IceDataSeries(int idx)
            : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.Ice;
            ColCnt = 1;
        }

        /// <summary>
        /// Writes the location keys before the base class entries, in the same section.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo)
        {
            fo.WriteLine("X_UTM={0}", X);
            fo.WriteLine("Y_UTM={0}", Y);
            fo.WriteLine("Latitude={0}", Latitude);
            // The key is spelled "Longtitude" both here and in ReadIniFile, so the two stay
            // matched; changing only one would break round-tripping.
            fo.WriteLine("Longtitude={0}", Longitude);
            base.WriteIniFile(fo);
        }
        /// <summary>
        /// Each read defaults to the property's current value, so missing keys leave it unchanged.
        /// </summary>
        public override void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
            X = fi.ReadDouble(Section, "X_UTM", X);
            Y = fi.ReadDouble(Section, "Y_UTM", Y);
            Latitude = fi.ReadDouble(Section, "Latitude", Latitude);
            Longitude = fi.ReadDouble(Section, "Longtitude", Longitude);
            base.ReadIniFile(fi, Section);
        }
    }
}
