/*
 * Reads and writes the water surface elevation time series file named by FileInp.PSER.
 * ReadFromFile collects the leading blank and comment lines into the shared header list. It then
 * lets DetermineType judge from the first one or two header lines whether series headers use the
 * eight-field layout with a leading ITYP or the five-field layout. After rewinding to the first
 * series header, it alternates between ReadSeriesConfig for each header line and the series' own
 * reader for the rows. WriteToFile emits the FileHeader text, a format line from the first series
 * (except for EEMS85), then each series in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class WSELData : EFDC_Data
    {
        /// <summary>
        /// Blank and comment lines kept by the latest ReadFromFile; being static, each read
        /// replaces the list for every caller.
        /// </summary>
        public static List<string> header = new List<string>();

        /// <summary>
        /// Build the file header of Data
        /// </summary>
        /// <returns></returns>
        public static string FileHeader(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            using var tw = new StringWriter();
            // Three layouts: EEMS85 uses "C **" comment lines, and every other format uses "*"
            // lines carrying the PSER file name, version and project title; within each, the GVC
            // flag changes the wording.
            if (fileFormat == Constants.Enums.InputFormat.EEMS85)
            {
                tw.WriteLine("C **   REPEATS NPSER TIMES");
                tw.WriteLine("C **   ITYP(NS)  MPSER(NS)   TCPSER(NS)  TAPSER(NS)  RMULADJ(NS)  ADDADJ(NS) PSERZDF(NS)  INTPSER(NS)");
                tw.WriteLine("C **");
                tw.WriteLine("C **    ITYP = 0-SINGLE VALUE WITH 1 HEADER LINE,  1-HIGH LOW SEPARATED WITH 2 HEADER LINES");
                tw.WriteLine("C ** PSERZDF = OFFSET (M)");
                // Only non-GVC EEMS85 text describes INTPSER; GVC output writes a bare comment
                // line in its place, so both give the same number of lines up to this point.
                if (!model.IsEFDC_GVC)
                {
                    tw.WriteLine("C ** INTPSER = 0-TIME INTERPOLATION: LINEAR,       1-TIME INTERPOLATION: CATMULL-ROM SPLINE");
                }
                else
                {
                    tw.WriteLine("C **   ");
                }
                tw.WriteLine("C **");
                tw.WriteLine("C **   THE FOLLOWING REPEATED  MPSER(NS) TIMES");
                tw.WriteLine("C **   TPSER(M,NS)  PSER(M,1,NS) [ PSERS(M,1,NS) ]");
                if (model.IsEFDC_GVC) { tw.WriteLine("C **"); }
            }
            else
            {
                if (model.IsEFDC_GVC)
                {
                    tw.WriteLine("* {0} - WATER SURFACE ELEVATION/PRESSURE TIME SERIES - Version: {1}", FileInp.PSER, EFDC_Data.Version);
                    tw.WriteLine("* Project: " + model.ProjectTitle);
                    tw.WriteLine("* Time series repeats NPSER times");
                    tw.WriteLine("* ");
                    tw.WriteLine("* ITYP(NS)  MPSER(NS)   TCPSER(NS)  TAPSER(NS)  RMULADJ(NS)  ADDADJ(NS) PSERZDF(NS)  INTPSER(NS)");
                    tw.WriteLine("* ");
                    tw.WriteLine("*   ITYP = 0, single value  with 1 header line");
                    tw.WriteLine("*        = 1, high low separated  with 2 header lines");
                    tw.WriteLine("* ");
                    tw.WriteLine("* The following repeated  MPSER(NS) times");
                    tw.WriteLine("*      TPSER(M,NS)  PSER(M,1,NS) [ PSERS(M,1,NS) ]");
                }
                else
                {
                    tw.WriteLine("* {0} - WATER SURFACE ELEVATION/PRESSURE TIME SERIES - Version: {1}", FileInp.PSER, EFDC_Data.Version);
                    tw.WriteLine("* Project: " + model.ProjectTitle);
                    tw.WriteLine("*");
                    tw.WriteLine("*   ITYP:     0 - SINGLE VALUE, WITH 1 HEADER LINE");
                    tw.WriteLine("*             1 - HIGH FREQ/LOW FREQ SEPARATED, WITH 2 HEADER LINES");
                    tw.WriteLine("*   MPSER:    NUMBER OF DATA POINTS IN SERIES ");
                    tw.WriteLine("*   TCPSER:   TIME CONVERSION TO SECONDS - MULTIPLIER          TPSER = (TPSER + TAPSER)*TCPSER");
                    tw.WriteLine("*   TAPSER:   TIME CONVERSION TO SECONDS - OFFSET              TPSER = (TPSER + TAPSER)*TCPSER");
                    tw.WriteLine("*   RMULADJ:  WATER LEVEL CONVERSION TO METERS - MULTIPLIER    PSER = (PSER + ADDADJ)*RMULADJ");
                    tw.WriteLine("*   ADDADJ:   WATER LEVEL CONVERSION TO METERS - OFFSET        PSER = (PSER + ADDADJ)*RMULADJ");
                    tw.WriteLine("*   PSERZDF:  Part of Hi/Low Separated ");
                    tw.WriteLine("*   INTPSER:  0 TIME INTERPOLATION: LINEAR");
                    tw.WriteLine("*             1 TIME INTERPOLATION: CATMULL-ROM SPLINE");
                    tw.WriteLine("*");
                    tw.WriteLine("*");
                    tw.WriteLine("* REPEAT FOR EACH SERIES");
                    tw.WriteLine("* ITYP     MPSER    TCPSER    TAPSER   RMULADJ    ADDADJ   PSERZDF  INTPSER");
                    tw.WriteLine("*      TPSER(M,NS)  PSER(M,NS) [ PSERS(M,NS) ]");
                    tw.WriteLine("*");
                }
            }
            // The string ends with the line break of the last WriteLine.
            return tw.ToString();
        }

        /// <summary>
        /// Read a time series of WSEL data
        /// </summary>
        /// <param name="fi">Input file to read</param>
        /// <param name="strData"></param>
        /// <param name="PSerNew"></param>
        /// <param name="series"></param>

        public static void ReadSeriesConfig(StreamReader fi, string strData, bool PSerNew, WSELDataSeries series)
        {
            // Profile series header
            int nValsRead = InputUtilities.ParseDataLine(strData, out string[] vals, out string trailer);
            // Any non-empty trailer after the values, including one of only spaces, becomes the
            // series name.
            if (!string.IsNullOrWhiteSpace(trailer) || !string.IsNullOrEmpty(trailer))
            {
                series.Name = trailer;
            }
            // Fewer than five values is treated as a bad header: the series keeps whatever values
            // it already had and only a console message is written.
            if (nValsRead >= 5)
            {
                series.IsWeighting = false;
                // New style field order is ITYP, MPSER, TCPSER, TAPSER, RMULADJ, ADDADJ, then the
                // optional PSERZDF and INTPSER, matching what WSELDataSeries.WriteToFile writes.
                if ((nValsRead >= 5) && PSerNew)
                {
                    series.InType = Common.Utilities.ParseInt(vals[0], series.InType);
                    series.RowCnt = Common.Utilities.ParseInt(vals[1], series.RowCnt);                    //Number of rows 
                    series.TimeScale = Common.Utilities.ParseDblSafe(vals[2], series.TimeScale);                   //Time conversion to seconds - multiplier
                    series.TimeOffset = Common.Utilities.ParseDblSafe(vals[3], series.TimeOffset); ;                 //Time conversion to seconds - offset
                    series.ValueScale = Common.Utilities.ParseFltSafe(vals[4], series.ValueScale);                  //WSEL conversion to meters - multiplier
                    series.ValueOffset = Common.Utilities.ParseFltSafe(vals[5], series.ValueOffset); ;

                    // The seventh field goes into MiscData[0] and the eighth into INTPSER; both
                    // are read only when present, so a six-field header leaves them as they were.
                    if (nValsRead > 6) { float.TryParse(vals[6], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out series.MiscData[0]); }
                    if (nValsRead > 7) { _ = int.TryParse(vals[7], out series.INTPSER); }

                    // ITYP 1 consumes one extra line from the reader before the rows, overriding
                    // the scale and offset just read and storing the third value in MiscData[1];
                    // the series then has two value columns instead of one.
                    if (series.InType == 1)
                    {
                        strData = fi.ReadLine();
                        nValsRead = InputUtilities.ParseDataLine(strData, out vals, out trailer);
                        series.ValueScale = Common.Utilities.ParseFltSafe(vals[0], series.ValueScale);           //WSEL conversion to meters - multiplier
                        series.ValueOffset = Common.Utilities.ParseFltSafe(vals[1], series.ValueOffset);           //WSEL conversion to meters - offset
                        float.TryParse(vals[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out series.MiscData[1]);                            //Defined Datum
                        series.ColCnt = 2;
                        series.Columns[0] = "Press(hi)";
                        series.Columns[1] = "Press(lo)";
                    }

                    // Any INTPSER outside 0..1 falls back to 0, so an eighth field of 2 is read as
                    // linear interpolation.
                    if (series.INTPSER < 0 || series.INTPSER > 1)
                    {
                        series.INTPSER = 0;
                    }
                }
                else if (vals.Length > 4)
                {
                    // Old style headers have no ITYP, so every field shifts left by one, and
                    // InType and INTPSER keep their existing values.
                    series.RowCnt = Common.Utilities.ParseInt(vals[0], series.RowCnt);                    //Number of rows 
                    series.TimeScale = Common.Utilities.ParseDblSafe(vals[1], series.TimeScale);                   //Time conversion to seconds - multiplier
                    series.TimeOffset = Common.Utilities.ParseDblSafe(vals[2], series.TimeOffset); ;                 //Time conversion to seconds - offset
                    series.ValueScale = Common.Utilities.ParseFltSafe(vals[3], series.ValueScale);                  //WSEL conversion to meters - multiplier
                    series.ValueOffset = Common.Utilities.ParseFltSafe(vals[4], series.ValueOffset); ;
                }
            }
            else
            {
                // The caller still checks RowCnt afterwards and moves on to the next line, so a
                // bad header does not stop the read.
                Console.WriteLine("Error parsing series header: {0}", strData);
            }
        }

        public static void ReadFromFile(List<WSELDataSeries> Data, int LayerCount, string filePath, EVRALIX.Common.IODiagnostic diag, int nser = -1)
        {
            // The path is normalised through CheckFilePath before the existence check, so a
            // missing file only prints a message and leaves Data untouched.
            filePath = EFDC_Data.CheckFilePath(filePath, FileInp.PSER, null);
            m_filename = FileInp.PSER;

            if (!File.Exists(filePath))
            {
                Console.WriteLine("Error: File {0} does not exist!", FileInp.PSER);
                return;
            }

            string strData = "";
            string[] fmts = null;

            int currentLine = 0;
            int headerLines = 0;
            bool PSerNew = false;

            try
            {

                // FileShare.ReadWrite lets the file be opened while another process holds it open
                // for writing.
                using var fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                header = new List<string>();

                //Profile starting
                do  // Capture header lines and skip blank lines / comments
                {
                    // Every line read here is counted in headerLines, including the first
                    // non-comment line that ends the loop, so the rewind below skips past that
                    // series header too.
                    string tempLine = fi.ReadLine();
                    headerLines++;
                    strData = tempLine.Trim();
                    if (string.IsNullOrEmpty(strData) || Common.Utilities.Comments.Contains(strData[0]))
                    {
                        header.Add(tempLine);
                    }

                    // A "FORMAT:" marker can sit in any comment line; the last one found wins and
                    // its formats are applied to every series.
                    int start = strData.ToUpper().IndexOf("FORMAT:");
                    if (start > -1)
                    {
                        fmts = GetFormat(strData);
                    }
                } while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) || Common.Utilities.Comments.Contains(strData[0])));

                // DetermineType may read one more line from the stream, which is why the reader is
                // rewound and the header lines are skipped again afterwards.
                DetermineType(fi, out PSerNew, strData);
                fi.BaseStream.Seek(0, SeekOrigin.Begin);
                // DiscardBufferedData is needed after seeking the base stream, otherwise ReadLine
                // would keep returning characters buffered from the old position.
                fi.DiscardBufferedData();
                // After this the reader sits just past the first series header, whose text is
                // still held in strData.
                for (int ii = 0; ii < headerLines; ii++) { fi.ReadLine(); }

                int idx = 0;

                Data.Clear();
                // nser of -1 reads every series, a positive nser stops after that many series are
                // kept, and zero or any other negative value reads none; a blank line or end of
                // file also ends the loop.
                while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(strData) && (nser == -1 || (nser > 0 && Data.Count < nser)))
                {
                    // idx counts headers read, not series kept, so a skipped series leaves a gap
                    // in the IDs.
                    WSELDataSeries series = new(idx++);
                    series.SetFormats(fmts);

                    ReadSeriesConfig(fi, strData, PSerNew, series);

                    // A series whose header gives no positive row count is dropped without reading
                    // any rows, and the next line is taken as the following header.
                    if (series.RowCnt > 0)
                    {
                        series.ReadFromFile(fi);
                        Data.Add(series);
                    }
                    // The line after a series' rows is expected to be the next series header.
                    strData = fi.ReadLine();
                }
            }
            catch (Exception)
            {
                // currentLine is not advanced anywhere, so this message reports 0; the series
                // added before the failure stay in Data.
                Console.WriteLine("Error: Reading {0} at line {1}", m_filename, currentLine);
            }
            // Removes the last captured header line. An empty list is left as it is, for example when
            // the file is missing a header or the read failed early. This call sits outside the
            // try.
            if (header.Count > 0) { header.RemoveAt(header.Count - 1); }
        }

        /// <summary>
        /// Determine if File is old or new style
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="PSerNew"></param>
        /// <param name="strData"></param>

        private static void DetermineType(StreamReader fi, out bool PSerNew, string strData)
        {
            // omEmax stays true when the first line proves nothing on its own, which triggers the
            // second-line check below.
            bool omEmax = true;
            int omENumeric = 0;
            PSerNew = true;

            int nValsRead = InputUtilities.ParseDataLine(strData, out string[] vals, out string trailer);

            //Test this line for OMEMax syle data
            if (nValsRead > 0)
            {
                // Numeric fields are counted only among the first seven values, so the count is 0
                // to 7; with fewer than five values it stays 0.
                if (nValsRead >= 5)
                {
                    omENumeric = 0;
                    double test = 0;

                    for (int ii = 0; ii < 7 && ii < vals.Length; ii++)
                    {
                        if (double.TryParse(vals[ii], out test))
                        {
                            omENumeric++;
                        }
                    }
                }
                // Exactly five numbers matches the old MPSER TCPSER TAPSER RMULADJ ADDADJ header,
                // e.g. "100 86400 0 1 0" is old style.
                if (omENumeric == 5)
                {
                    PSerNew = false;
                    omEmax = false;
                }
                else if (omENumeric == 6)
                {
                    // With six numbers the line is new style only if ITYP is 0, 1 or 2 and MPSER
                    // is above 2; "1 1 86400 0 1 0" has MPSER 1 and is therefore old style.
                    _ = double.TryParse(vals[0], out double inType);
                    _ = double.TryParse(vals[1], out double mpser);

                    if ((inType != 0 && inType != 1 && inType != 2) || !(mpser > 2))
                    {
                        PSerNew = false;
                        omEmax = false;
                    }
                }
                else if (omENumeric == 7)
                {
                    // Seven numbers is decided by ITYP alone and no second line is read: "0 100
                    // 86400 0 1 0 0" is new style, "5 100 86400 0 1 0 0" is old.
                    _ = double.TryParse(vals[0], out double inType);

                    if (inType != 0 && inType != 1 && inType != 2)
                    {
                        PSerNew = false;
                    }
                    omEmax = false;
                }
            }

            //If this is new data style then we need to test the next line as well
            if (omEmax)
            {
                if (!fi.EndOfStream)
                {
                    // This read advances the caller's reader, which ReadFromFile undoes by
                    // rewinding.
                    strData = fi.ReadLine().Trim();

                    nValsRead = InputUtilities.ParseDataLine(strData, out vals, out trailer);
                    if (nValsRead > 0)
                    {
                        if (nValsRead >= 5)
                        {
                            // The count is only recomputed when this line has at least five
                            // values; otherwise the first line's count stands.
                            omENumeric = 0;
                            double test = 0;

                            for (int ii = 0; ii < 7 && ii < vals.Length; ii++)
                            {
                                if (double.TryParse(vals[ii], out test))
                                {
                                    omENumeric++;
                                }
                            }
                        }

                        // The second line must pass the same six- or seven-field test as the
                        // first; a count other than 6 or 7 marks the file as old style.
                        if (omENumeric == 7)
                        {
                            _ = double.TryParse(vals[0], out double inType);

                            if (inType != 0 && inType != 1 && inType != 2)
                            {
                                PSerNew = false;
                                return;
                            }
                        }
                        else if (omENumeric == 6)
                        {
                            _ = double.TryParse(vals[0], out double inType);
                            _ = double.TryParse(vals[1], out double mpser);

                            if ((inType != 0 && inType != 1 && inType != 2) || !(mpser > 2))
                            {
                                PSerNew = false;
                                return;
                            }
                        }
                        else
                        {
                            PSerNew = false;
                            return;
                        }
                    }
                }
            }
        }

        public static void WriteToFile(Model model, List<WSELDataSeries> data, string filePath, EVRALIX.Common.IODiagnostic diag, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            // An empty list writes nothing, and no file is created or truncated.
            if (data?.Count == 0) { return; }
            filePath = CheckFilePath(filePath, FileInp.PSER, null);
            try
            {
                // The file name is lowercased, which matters on case-sensitive file systems.
                using var ts = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));

                // The trimmed header is written with WriteLine, so the header is followed by
                // exactly one line end.
                string strHeader = Common.Utilities.TrimCRLF(FileHeader(model, format));
                ts.WriteLine(strHeader);
                // The format line is written once, from the first series, so the other series'
                // formats are not recorded in the file.
                if (format != Constants.Enums.InputFormat.EEMS85)
                {
                    data[0].WriteSeriesFormats(ts);
                }
                // Series are written in list order; the reader assigns IDs in the same file order.
                foreach (WSELDataSeries series in data)
                {
                    series.WriteToFile(ts);
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing is reported rather than thrown, which can leave a
                // partly written file.
                Common.CommonLib.ShowReadWriteFileError(filePath, ex);
            }
        }
    }
}
