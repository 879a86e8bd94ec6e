/*
 * Reads and writes the time series file for hydraulic structure control. ReadFromFile keeps the
 * leading comment block in the static header list and takes column formats from a FORMAT: line in
 * that block. It then parses each series header line into a ControlDataSeries and hands the open
 * reader to that series for its rows. For the EEMS85 layout, FileHeader replays the stored block
 * when its first line is long enough, so reading a file before writing it changes what is written.
 * WriteToFile emits the header, then the series formats for the newer layout, then each series in
 * list order.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

using static System.Math;
using System;

using EVRALIX.Common;
using EVRALIX.EFDC;

using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class HydraulicControlData : EFDC_Data
    {
        public static string FileHeader(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            string rs;
            using (StringWriter fo = new StringWriter())
            {
                if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                {
                    // header is the static list filled by ReadFromFile. If its first line is
                    // longer than HeaderLengthCheck, the stored block is returned as is and no
                    // header is generated; an empty list or a short first line leads to a freshly
                    // built block.
                    if ((header.Count > 0) && (header[0].Length > HeaderLengthCheck))
                    {
                        return CommonLib.printOriginalHeader(header);
                    }
                    else
                    {
                        // ColumnHeader ends in a line break from its last WriteLine, which is
                        // trimmed here so that the WriteLine below adds only one.
                        string fileHeaderLine = Utilities.TrimCRLF(ColumnHeader());
                        // The generated EEMS85 header carries the current date, so two writes on
                        // different days differ in this line.
                        fo.WriteLine("C ** QCTLSER.INP Time Series file, created on " + System.DateTime.Now.ToShortDateString());
                        fo.WriteLine("C ** OPERATION RULES FOR HYDRAULIC STRUCTURE CONTROL, use with EFDC+ version 8.40 and later");
                        fo.WriteLine("C **");
                        fo.WriteLine("C ** ITYPE(NCTL)   = Type of control data");
                        fo.WriteLine("C ** MQCTSR(NCTL)  = Number of time data points");
                        fo.WriteLine("C ** TCQCTSR(NCTL) = Data time unit conversion to seconds");
                        fo.WriteLine("C ** TAQCTSR(NCTL) = Additive adjustment of time values same units as input times");
                        fo.WriteLine("C ** ISHEIGHT : IS OPENING HEIGHT COLUMN USED?");
                        fo.WriteLine("C ** ISWIDTH  : IS OPENING WIDTH COLUMN USED?");
                        fo.WriteLine("C ** ISSILL   : IS SILL LEVEL CHANGE COLUMN USED?");
                        fo.WriteLine("C ** ISUNITS  : IS NUMBER OF GATES/PUMPING UNITS COLUMN USED?");
                        fo.WriteLine("C ** ISFLOW   : IS FLOW RATE COLUMN USED?");
                        fo.WriteLine("C ** ISCURVE  : IS RATING CURVE COLUMN USED?");
                        fo.WriteLine("C **");
                        fo.WriteLine("C ** HEIGHT   : OPENING HEIGHT (M), FOR UPWARD OPENING");
                        fo.WriteLine("C ** WIDTH    : OPENING WIDTH (M), FOR SIDEWARD OPENING");
                        fo.WriteLine("C ** SILL     : SILL LEVEL CHANGE(M), FOR DOWNWARD OPENING");
                        fo.WriteLine("C ** UNITS    : NUMBER OF GATES/PUMPING UNITS");
                        fo.WriteLine("C ** FLOW     : FLOW RATE (M3/S), FOR PUMPS");
                        fo.WriteLine("C ** CURVE       : INDEX OF RATING CURVE/ LOOKUP TABLE");
                        fo.WriteLine("C **");
                        fo.WriteLine("C ** ITYPE(NS) MQCTSR(NS) TCQCTSR(NS) TAQCTSR(NS) ");
                        fo.WriteLine("C ** TIME    HEIGHT(M)  WIDTH(M) SILL(M)  UNITS  FLOW(M3/S) IDX");
                        fo.WriteLine(fileHeaderLine);
                    }
                }
                else
                {
                    string fileHeaderLine = Utilities.TrimCRLF(ColumnHeader());
                    fo.WriteLine("*  {0} - TIME SERIES FOR HYDRAULIC CONTROL - Version: {1}", "qctlser.inp", Version);
                    fo.WriteLine("*  Project: " + model.ProjectTitle);
                    fo.WriteLine("*  Use with EFDC+ version 8.40 and later");
                    fo.WriteLine("*");
                    fo.WriteLine("*  ITYPE(NCTL)  : Type of control data. A combination of following values");
                    fo.WriteLine("*           =  1: Gate opening height");
                    fo.WriteLine("*           =  2: Gate opening width");
                    fo.WriteLine("*           =  4: Gate sill level change");
                    fo.WriteLine("*           =  8: Number of gates (not used)");
                    fo.WriteLine("*           = 16: Discharge");
                    fo.WriteLine("*           = 32: Rating curve (not used)");
                    fo.WriteLine("*  MQCTSR(NCTL) : Number of data records");
                    fo.WriteLine("*  TCQCTSR(NCTL): Time conversion factor to seconds");
                    fo.WriteLine("*  TAQCTSR(NCTL): Additive adjustment of time values (same units as input times)");
                    fo.WriteLine("*");
                    fo.WriteLine(fileHeaderLine);
                }
                rs = fo.ToString();
            }
            return rs;
        }

        /// <summary>
        /// Both layouts end their generated header with these two comment lines; EEMS85 writes them
        /// after its own description block.
        /// </summary>
        public static string ColumnHeader()
        {
            using (StringWriter fo = new StringWriter())
            {
                fo.WriteLine("* ITYPE MQCTSR   TCQCTSR  TAQCTSR");
                fo.WriteLine("*     TQCTL(D) HEIGHT(M)  WIDTH(M)   SILL(M)     UNITS      FLOW     CURVE");
                return fo.ToString();
            }
        }

        /// <summary>
        /// Reads the time series file qctlser.inp.  If no path is specified, the default path and file name is used.
        /// If the number of time series to be read in the file is not specified, the file is assumed to read all time
        /// series in the file.
        /// </summary>
        /// <param name="filePath">Optional file path to read the qctlser.inp file from</param>
        /// <param name="nser">Optional number of time series to read from the file.</param>
        public static void ReadFromFile(Model model, List<ControlDataSeries> Data, string filePath, IODiagnostic diag, int nser = -1)
        {
            // m_filename is the static field shared through EFDC_Data; it is set here so that the
            // missing-file message and the error report name this file.
            m_filename = "qctlser.inp";
            filePath = CheckFilePath(filePath, m_filename, null);

            // A missing file leaves Data and header as they were after any earlier call.
            if (!File.Exists(filePath)) { Console.WriteLine("Error: File {0} does not exist!", Path.GetFileName(m_filename)); return; }

            int i;
            string errStr;
            string[] data = null;
            string inputline = "";
            string[] formats = null;

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    header.Clear();

                    // Reads lines until one is non-empty and does not start with a comment
                    // character, or until the stream ends. Every line read, including that first
                    // series header line, goes into header. A FORMAT: line anywhere in the block
                    // is parsed, and a later one replaces an earlier one.
                    do
                    {
                        inputline = fi.ReadLine();
                        header.Add(inputline);

                        int idx = inputline.ToUpper().IndexOf("FORMAT:");
                        if (idx > -1) formats = GetFormat(inputline);
                    }
                    while (!fi.EndOfStream && (string.IsNullOrEmpty(inputline) || Utilities.Comments.Contains(inputline[0])));

                    int curCnt = 0;
                    Data.Clear();
                    // An nser of -1 reads all series, and a positive nser stops once Data holds
                    // that many; 0 or any other negative value reads none. At the end of the
                    // stream ReadLine returns null, and IsNullOrWhiteSpace also ends the loop on
                    // that.
                    while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(inputline) && ((nser == -1) || ((nser > 0) && (Data.Count < nser))))
                    {
                        // curCnt counts every series header line, including those whose series is
                        // dropped below, so IDs can skip: if the second header has no rows, the
                        // third series gets ID 2 and sits at Data[1].
                        ControlDataSeries series = new ControlDataSeries(curCnt++);

                        series.SetFormats(formats);

                        // The third output of ParseDataLine, when not empty, becomes the series
                        // name.
                        int lenSplit = InputUtilities.ParseDataLine(inputline, out data, out errStr, true);
                        if (!string.IsNullOrWhiteSpace(errStr) || !string.IsNullOrEmpty(errStr))
                            series.Name = errStr;

                        // At least ten fields are needed: four for type, row count, time scale and
                        // time offset, then six that fill MiscData. With fewer, the series keeps
                        // the values it had from construction.
                        if (lenSplit > 9)
                        {
                            series.InType = Utilities.ParseInt(data[0], series.InType, "");
                            series.RowCnt = Utilities.ParseInt(data[1], series.RowCnt, "");
                            series.TimeScale = Utilities.ParseDblSafe(data[2], series.TimeScale, "");
                            series.TimeOffset = Utilities.ParseDblSafe(data[3], series.TimeOffset, "");

                            // MiscData is sized to six before filling, so every one of the loop's
                            // source indexes 4 to 9 has a target slot.
                            ArrayResize.Resize1D(ref series.MiscData, 6);
                            for (i = 0; i < 6; i++)
                            {
                                series.MiscData[i] = Utilities.ParseFltSafe(data[4 + i], series.MiscData[i], "");
                            }
                        }

                        // Only series with rows are read and added. A series with RowCnt 0 reads
                        // nothing further, and the next line is taken as the next series header.
                        if (series.RowCnt > 0)
                        {
                            series.ReadFromFile(fi);
                            Data.Add(series);
                        }

                        inputline = fi.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(m_filename, ex, true);
            }

            // The last header entry is the first series header line, not part of the comment
            // block, so it is dropped. If nothing was read, header may be empty.
            if (header.Count > 0)
                header.RemoveAt(header.Count - 1);
        }

        /// <summary>
        /// Write the control time series input file to fname.qctlser.inp. If no fname is specified, then the file is
        /// written to qctlser.inp in the same directory as the EFDC input file.
        /// </summary>
        /// <param name="filePath">Optional file path to write the qctlser.inp file to.</param>
        public static void WriteToFile(Model model, List<ControlDataSeries> data, string filePath, IODiagnostic diag, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            if (data.Count == 0) return;    // there is no data so why create a zero length file.

            filePath = CheckFilePath(filePath, "qctlser.inp", null);

            try
            {
                // The file name is lowercased before the file is opened, so the name on disk can differ
                // from filePath.
                using (StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // The trailing line break of the header text is trimmed so that WriteLine ends
                    // it only once.
                    string str = Utilities.TrimCRLF(FileHeader(model, format));
                    fo.WriteLine(str);
                    // The newer layout carries one set of column formats for the whole file, taken
                    // from the first series; EEMS85 files get none.
                    if (format != Constants.Enums.InputFormat.EEMS85)
                        data[0].WriteSeriesFormats(fo);
                    foreach (ControlDataSeries series in data)
                    {
                        series.WriteToFile(fo);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HydraulicControlData() { }

        /// <summary>
        /// This list is static, so one comment block is shared by every reader and writer of this
        /// class, and the last ReadFromFile decides what an EEMS85 FileHeader replays.
        /// </summary>
        public static List<string> header = new List<string>();
    }
}
