/*
 * Reads and writes the water surface elevation time series file into the model's PSER list.
 * Reading opens the file and lets DetermineType skip the leading comment block, pick up the column
 * formats and decide from the first series header, and sometimes the line after it, which header
 * layout the series use. Each series then reads its own header and rows from the shared reader, in
 * order, until a blank line, the end of the file or the requested series count. Writing emits the
 * comment header, the formats held by the first series, then every series in list order. Reading
 * depends on the series count in the JSON input, while writing depends on what the list holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC.BoundaryConditions.IO.Open
{
    public class PserFile : DataFileBase
    {
        /// <summary>
        /// The model owns the PSER list that reading clears and refills and writing reads from; its
        /// JSON input supplies the series count.
        /// </summary>
        private readonly Model _model;

        public PserFile(Model model)
        {
            _model = model;
        }

        public override string FileName => "pser.inp";

        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries > 0;

        public override bool ShouldWrite => _model.PSER != null && _model.PSER.Count > 0;

        public override string BuildHeader(InputFormat format = InputFormat.EEMS10)
        {
            using (var writer = new StringWriter())
            {
                // The {1} slot is filled with the float 13, which prints as "13"; the last header
                // line is written without a trailing newline.
                writer.WriteLine("* {0} - WATER SURFACE ELEVATION/PRESSURE TIME SERIES - Version: {1}", FileName, 13f);
                writer.WriteLine("* Project: " + _model.ProjectTitle);
                writer.WriteLine("*");
                writer.WriteLine("*   ITYP:     0 - SINGLE VALUE, WITH 1 HEADER LINE");
                writer.WriteLine("*             1 - HIGH FREQ/LOW FREQ SEPARATED, WITH 2 HEADER LINES");
                writer.WriteLine("*   MPSER:    NUMBER OF DATA POINTS IN SERIES ");
                writer.WriteLine("*   TCPSER:   TIME CONVERSION TO SECONDS - MULTIPLIER          TPSER = (TPSER + TAPSER)*TCPSER");
                writer.WriteLine("*   TAPSER:   TIME CONVERSION TO SECONDS - OFFSET              TPSER = (TPSER + TAPSER)*TCPSER");
                writer.WriteLine("*   RMULADJ:  WATER LEVEL CONVERSION TO METERS - MULTIPLIER    PSER = (PSER + ADDADJ)*RMULADJ");
                writer.WriteLine("*   ADDADJ:   WATER LEVEL CONVERSION TO METERS - OFFSET        PSER = (PSER + ADDADJ)*RMULADJ");
                writer.WriteLine("*   PSERZDF:  Part of Hi/Low Separated ");
                writer.WriteLine("*   INTPSER:  0 TIME INTERPOLATION: LINEAR");
                writer.WriteLine("*             1 TIME INTERPOLATION: CATMULL-ROM SPLINE");
                writer.WriteLine("*");
                writer.WriteLine("*");
                writer.WriteLine("* REPEAT FOR EACH SERIES");
                writer.WriteLine("* ITYP     MPSER    TCPSER    TAPSER   RMULADJ    ADDADJ   PSERZDF  INTPSER");
                writer.WriteLine("*      TPSER(M,NS)  PSER(M,NS) [ PSERS(M,NS) ]");
                writer.Write("*");

                return writer.ToString();
            }
        }

        protected override void ReadCore(string filePath)
        {
            // The JSON series count becomes the limit in ReadFromFile, where -1 means no limit.
            ReadFromFile(_model.PSER, _model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries, filePath);
        }

        /// <summary>
        /// A missing file returns before data is cleared, so the list keeps its previous contents.
        /// nser of -1 reads until a blank line or end of file; any other positive value stops once
        /// that many series have been added, and zero or a negative value other than -1 reads none.
        /// </summary>
        public void ReadFromFile(List<WSELDataSeries> data, int nser, string filePath)
        {
            filePath = CheckFilePath(filePath, FileName);

            if (!File.Exists(filePath))
                return;

            string strData = "";
            // FileShare.ReadWrite lets the file be opened while another handle has it open for
            // writing.
            using (var file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var fi = new StreamReader(file))
            {
                // On return, strData holds the first series header, and the stream stands just
                // after it.
                DetermineType(fi, out var pSerNew, out strData, out var formats);

                var nseq = 0;
                data.Clear();
                // The update step reads the line after each series as the next header, so a blank
                // line ends reading. A series counts toward nser only once it is added, so series
                // with no rows do not use up the limit.
                for (; !fi.EndOfStream && !string.IsNullOrWhiteSpace(strData) && (nser == -1 || (nser > 0 && data.Count < nser)); strData = fi.ReadLine())
                {
                    // nseq++ runs first, so nseq == 1 below holds only for the first series, the
                    // only one that gets true for that flag.
                    var item = new WSELDataSeries(nseq++);
                    item.ReadSeriesHeader(fi, strData, pSerNew);
                    item.ApplyFileFormats(formats, nseq == 1);

                    // A header with zero rows is dropped without reading rows, though it has
                    // already taken an index from nseq.
                    if (item.RowCnt > 0)
                    {
                        item.ReadFromFile(fi);
                        data.Add(item);
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, InputFormat format)
        {
            WriteToFile(_model.PSER, filePath, format);
        }

        /// <summary>
        /// Writes the series in list order to the lower-cased file name in the same folder; a null
        /// or empty list returns before any file is opened, so an existing file is left as it is.
        /// </summary>
        public void WriteToFile(List<WSELDataSeries> data, string filePath, InputFormat format = InputFormat.EEMS10)
        {
            if (data == null || data.Count == 0)
            {
                return;
            }

            filePath = CheckFilePath(filePath, FileName);
            using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                sw.WriteLine(FileHeader(format).TrimCRLF());

                // Column formats are written once, taken from the first series, and apply to every
                // series that follows.
                data[0].WriteSeriesFormats(sw);

                foreach (var item in data)
                {
                    item.WriteToFile(sw);
                }
            }
        }

        /// <summary>
        /// Skips leading blank and comment lines, keeping the first non-null result of GetFormat as
        /// the formats, and leaves strData on the first series header. pSerNew starts true and is
        /// cleared when the header, or for the older layout the line after it, does not look like a
        /// new-style header.
        /// </summary>
        private static void DetermineType(StreamReader fi, out bool pSerNew, out string strData, out string[] formats)
        {
            var bOldFormat = true;
            var iLength = 0;
            strData = "";
            formats = null;

            pSerNew = true;
            // lineCount includes the header line itself, so the stream can later be wound back to
            // just after the header.
            var lineCount = 0;

            do
            {
                var strLine = fi.ReadLine();
                lineCount++;
                strData = strLine.Trim();

                if (formats == null)
                {
                    // GetFormat is tried on each skipped line until it returns non-null; later
                    // lines do not replace the result.
                    formats = EFDC_Data.GetFormat(strData);
                }
            }
            while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) || Parse.Comments.Contains(strData[0])));

            //We should have ID RMUL ADDADJ ICHGQS PSERZDF INTPSER
            var rows = InputUtilities.ParseDataLine(strData, out var lineData, out var id, true);

            if (rows > 0)
            {
                // Only when ParseDataLine reports at least five values are the first seven tokens
                // checked; iLength counts how many of them parse as numbers, and stays 0
                // otherwise.
                if (rows >= 5)
                {
                    iLength = 0;
                    for (var r = 0; (r < 7) && (r < lineData.Length); r++)
                    {
                        if (double.TryParse(lineData[r], out var _))
                        {
                            iLength++;
                        }
                    }
                }

                // Five numbers settle it: the file is not new style, and no lookahead follows.
                if (iLength == 5)
                {
                    pSerNew = false;
                    bOldFormat = false;
                }
                else if (iLength == 6)
                {
                    // Six numbers count as new style only if the first is 0, 1 or 2 and the second
                    // exceeds 2. For example "0 48 3600 0 1 0" passes and goes on to the
                    // lookahead, while "0 2 3600 0 1 0" is marked not new style with no lookahead.
                    double.TryParse(lineData[0], out var dItype);
                    double.TryParse(lineData[1], out var dValue);
                    if (((dItype != 0 && dItype != 1 && dItype != 2) || !(dValue > 2)))
                    {
                        pSerNew = false;
                        bOldFormat = false;
                    }
                }
                else if (iLength == 7)
                {
                    // Seven numbers never trigger the lookahead; the first must be 0, 1 or 2 to
                    // stay new style, so a header starting with 5 gives pSerNew false. Any other
                    // count leaves bOldFormat true.
                    double.TryParse(lineData[0], out var dItype);
                    if (dItype != 0 && dItype != 1 && dItype != 2)
                    {
                        pSerNew = false;
                    }
                    bOldFormat = false;
                }
            }

            // The old layout looks at one more line, which is then put back by re-reading the
            // file up to the first series header. If the file ends here, pSerNew stays true.
            if (bOldFormat && !fi.EndOfStream)
            {
                // Both the seek and DiscardBufferedData are needed because the reader buffers
                // ahead of the stream. Re-reading lineCount lines puts the reader back just after
                // the header, so strData again matches the reader position for the first series.
                var strLine = fi.ReadLine();
                fi.BaseStream.Seek(0, SeekOrigin.Begin);
                fi.DiscardBufferedData();
                for (var n = 0; n < lineCount; n++) fi.ReadLine();

                //We should have RMUL ADDADJ ICHGQS PSERZDF INTPSER
                rows = InputUtilities.ParseDataLine(strLine.Trim(), out lineData, out id, true);

                // The line after the header is checked here; iLength is recounted only when at
                // least six values are reported, otherwise the count from the header line carries
                // over. A line that yields no values leaves pSerNew unchanged.
                if (rows > 0)
                {
                    if (rows >= 6)
                    {
                        iLength = 0;
                        for (var r = 0; (r < 7) && (r < lineData.Length); r++)
                        {
                            if (double.TryParse(lineData[r], out var _))
                            {
                                iLength++;
                            }
                        }
                    }

                    // pSerNew stays true only when seven numbers start with 0, 1 or 2, or six
                    // numbers pass the same test as for the header; any other count clears it.
                    if (iLength == 7)
                    {
                        double.TryParse(lineData[0], out var dItype);
                        if (dItype != 0 && dItype != 1 && dItype != 2)
                        {
                            pSerNew = false;
                            return;
                        }
                    }
                    else if (iLength == 6)
                    {
                        double.TryParse(lineData[0], out var dItype);
                        double.TryParse(lineData[1], out var dValue);
                        if ((dItype != 0 && dItype != 1 && dItype != 2) || !(dValue > 2))
                        {
                            pSerNew = false;
                            return;
                        }
                    }
                    else
                    {
                        pSerNew = false;
                    }
                }
            }
        }
    }
}
