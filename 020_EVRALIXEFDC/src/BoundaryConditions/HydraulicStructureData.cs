/*
 * Reads and writes the lookup-table file for flows controlled by surface elevation or pressure at
 * hydraulic structures. ReadFromFile stores the leading comment block in the static header list
 * and takes column formats from the first header line that yields them. For each table header line
 * it then builds a LookupTableDataSeries, fills it through ReadSeriesHeader and lets the series
 * read its rows. The number of tables read is stored in model.JsonInputData. WriteToFile emits
 * FileHeader, then the first series' formats for the newer layout, then each series in list order.
 */
using System.Collections.Generic;
using System.IO;

using static System.Math;
using System;
using System.Linq;
using static System.TimeSpan;

using EVRALIX.Common;
using EVRALIX.EFDC;

using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public class HydraulicStructureData : EFDC_Data
    {
        /// <summary>
        /// Generates the file header for the hydraulic structure input file (qctl.inp).
        /// </summary>
        /// <returns></returns>
        public static string FileHeader(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            // Both layouts end with Write rather than WriteLine, so the column line has no line
            // break of its own; WriteToFile ends it with its own WriteLine.
            using (StringWriter fo = new StringWriter())
            {
                if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                {
                    fo.WriteLine("***************************************************************************************");
                    fo.WriteLine("**  READ IN FREE SURFACE ELEVATION OR PRESSURE CONTROLLED FLOWS FROM THE FILE {0}", "qctl.inp");
                    fo.WriteLine("**");
                    fo.WriteLine("**  THE FLOW IS GIVEN BY:");
                    fo.WriteLine("**    HUP = HP()+BELV()+HCTLUA(NS)+HQCTLU(NCTL) = ADJUSTED ELEVATION OF UPSTREAM CELL FREE SURFACE");
                    fo.WriteLine("**    HDW = HP()+BELV()+HCTLDA(NS)+HQCTLD(NCTL) = ADJUSTED ELEVATION OF DOWNSTREAM CELL FREE SURFACE");
                    fo.WriteLine("**    DELH = HCTLUM(NS) * HUP - HCTLDM(NS) * HDW");
                    fo.WriteLine("**    If DELH <= 0 Then FLOW = 0  ELSE  FLOW = Lookup(QCTL() VS HDIFCTL())");
                    fo.WriteLine("**    ISTYP:  0 Upstream Only       - Explicit assignment for each layer");
                    fo.WriteLine("**    ISTYP:  1 Upstream Only       - Single flow value split by layer faction");
                    fo.WriteLine("**    ISTYP:  2 Upstream/Downstream - Explicit assignment for each layer");
                    fo.WriteLine("**    ISTYP:  3 Upstream/Downstream - Single flow value split by layer faction");
                    fo.WriteLine("**");
                    fo.Write("**  ISTYP  MQCTL() HCTLUA() HCTLUM() HCTLDA() HCTLDM() RMULADJ() ADDADJ() AQCTL()");
                }
                else
                {
                    fo.WriteLine("*  {0} - FREE SURFACE ELEVATION OR PRESSURE CONTROLLED FLOWS - Version: {1}", "qctl.inp", Version);
                    fo.WriteLine("*  Project: " + model.ProjectTitle);
                    fo.WriteLine("*");
                    fo.WriteLine("*  The flow is given by:");
                    fo.WriteLine("*    HUP = HP()+BELV()+HCTLUA(NS)+HQCTLU(NCTL) = Adjusted elevation of upstream cell free surface");
                    fo.WriteLine("*    HDW = HP()+BELV()+HCTLDA(NS)+HQCTLD(NCTL) = Adjusted elevation of downstream cell free surface");
                    fo.WriteLine("*    DELH = HCTLUM(NS) * HUP - HCTLDM(NS) * HDW");
                    fo.WriteLine("*    If DELH <= 0 Then FLOW = 0  ELSE  FLOW = Lookup(QCTL() VS HDIFCTL())");
                    fo.WriteLine("*    ISTYPE:  0 Upstream Only       - Explicit assignment for each layer");
                    fo.WriteLine("*    ISTYPE:  1 Upstream Only       - Single flow value split by layer faction");
                    fo.WriteLine("*    ISTYPE:  2 Upstream/Downstream - Explicit assignment for each layer");
                    fo.WriteLine("*    ISTYPE:  3 Upstream/Downstream - Single flow value split by layer faction");
                    fo.WriteLine("*");
                    fo.Write("*  ISTYPE     MQCTL    HCTLUA    HCTLUM    HCTLDA    HCTLDM   RMULADJ    ADDADJ     AQCTL");
                }

                return fo.ToString();
            }
        }

        /// <summary>
        /// Parses one table header line into series. idx is 1-based and is used only for the
        /// default name: when the line carries no name, the third table is named CTRL_3.
        /// </summary>
        public static void ReadSeriesHeader(StreamReader fi, string strData, LookupTableDataSeries series, int idx)
        {
            string[] data;
            string name;
            int lenSplit =  InputUtilities.ParseDataLine(strData, out data, out name, true);

            series.Name = !string.IsNullOrEmpty(name) ? name : string.Format("CTRL_{0}", idx);
            // Nine fields are needed. With fewer, only the message below is printed, and all other
            // values stay as the series was constructed.
            if (lenSplit > 8)
            {
                // TryParse sets its out field to 0 when the text is not an integer. An unreadable
                // MQCTL therefore gives RowCnt 0, and no rows are read for this table. The double
                // fields, by contrast, are parsed with their current values passed in.
                Int32.TryParse(data[0], out series.InType);
                Int32.TryParse(data[1], out series.MQCTL);
                series.HCTLUA = Utilities.ParseDblSafe(data[2], series.HCTLUA, "");
                series.HCTLUM = Utilities.ParseDblSafe(data[3], series.HCTLUM, "");
                series.HCTLDA = Utilities.ParseDblSafe(data[4], series.HCTLDA, "");
                series.HCTLDM = Utilities.ParseDblSafe(data[5], series.HCTLDM, "");
                series.RMULADJ = Utilities.ParseDblSafe(data[6], series.RMULADJ, "");
                series.ADDADJ = Utilities.ParseDblSafe(data[7], series.ADDADJ, "");
                series.AQCTL = Utilities.ParseDblSafe(data[8], series.AQCTL, "");

                // Fields 2 to 5 are read a second time, so TimeOffset, TimeScale, ValueOffset and
                // ValueScale are parsed from the same text as HCTLUA, HCTLUM, HCTLDA and HCTLDM;
                // for example, fields 0.0 1.0 0.0 1.0 give TimeScale 1 and ValueScale 1.
                series.TimeOffset = Utilities.ParseDblSafe(data[2], series.TimeOffset, "");
                series.TimeScale = Utilities.ParseDblSafe(data[3], series.TimeScale, "");
                series.ValueOffset = Utilities.ParseFltSafe(data[4], series.ValueOffset, "");
                series.ValueScale = Utilities.ParseFltSafe(data[5], series.ValueScale, "");
                // ReadFromFile reads rows only when RowCnt is above 0; here RowCnt takes the value
                // of MQCTL.
                series.RowCnt = series.MQCTL;
            }
            else
            {
                Console.WriteLine("Error parsing series header: {0}", strData);
            }
        }

        /// <summary>
        /// Reads the hydraulic structures input file (qctl.inp) data.  For fileName, include the file extension.
        /// If fileName is left blank then the default settings are used.
        /// </summary>
        /// <param name="filePath">Optional file path that the qctl.inp file is read from.</param>
        public static void ReadFromFile(Model model, List<LookupTableDataSeries> data, int lyrCnt, string filePath, IODiagnostic diag, int nser = -1)
        {
            filePath = CheckFilePath(filePath, "qctl.inp", null);

            // A missing file returns at once, leaving data, header and the table count untouched.
            if (!File.Exists(filePath)) return;


            int iCol = 0;
            string inputLine = "";
            string[] formats = null;

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    iCol++;

                    //read the file header
                    header.Clear();

                    do
                    {
                        string rawLine = fi.ReadLine();
                        // Lines are trimmed before the comment test, so indented comment lines
                        // still count as header, while header keeps the untrimmed line.
                        inputLine = rawLine.Trim();
                        header.Add(rawLine);

                        // Formats come from the first header line for which GetFormat returns
                        // non-null, and later lines are no longer examined. The qctlser.inp reader
                        // differs here, since it keeps the last FORMAT: line.
                        if (formats == null)
                            formats = GetFormat(inputLine);
                    }
                    while (!fi.EndOfStream && (string.IsNullOrEmpty(inputLine) || Utilities.Comments.Contains(inputLine[0])));

                    // curCnt is the 0-based ID given to each series, and curSeriesCnt is the
                    // 1-based number used for default names; both advance once per table.
                    int curCnt = 0;
                    int curSeriesCnt = 0;
                    data.Clear();
                    // nser works as in the qctlser.inp reader: -1 reads all, a positive count
                    // stops early, and any other value reads none.
                    while (!fi.EndOfStream && !string.IsNullOrWhiteSpace(inputLine) && ((nser == -1) || ((nser > 0) && (data.Count < nser))))
                    {
                        ++curSeriesCnt;
                        LookupTableDataSeries series = new LookupTableDataSeries(lyrCnt, curCnt++);

                        series.SetFormats(formats);
                        ReadSeriesHeader(fi, inputLine, series, curSeriesCnt);

                        //read the structures in
                        if (series.RowCnt > 0)
                        {
                            series.ReadFromFile(model, fi);
                        }
                        // Every table is added, including those with no rows, so data.Count equals
                        // curSeriesCnt.
                        data.Add(series);

                        inputLine = fi.ReadLine();
                    }
                    // The table count is written into model.JsonInputData only after a read that
                    // reaches this point without an exception.
                    model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables = curSeriesCnt;

                    // Drops the first table header line, which the loop above added to header;
                    // this runs only when no exception was thrown.
                    header.RemoveAt(header.Count - 1);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(m_filename, ex, true);
            }
        }

        /// <summary>
        /// Writes the Hydraulic Structures input file (qctl.inp) to file fname using the FileHeader method.
        /// If no file name is specified then the default extension is used.
        /// </summary>
        /// <param name="filePath">Specified file name to write the hydrulic structure input data to.</param>
        public static void WriteToFile(Model model, List<LookupTableDataSeries> data, string filePath, IODiagnostic diag, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            if (data.Count == 0) return;    // there is no data so why create a zero length file.

            filePath = CheckFilePath(filePath, "qctl.inp", null);

            try
            {
                // The file name is lowercased, as for qctlser.inp. Write errors are reported with false
                // as the last argument, where the qctlser.inp writer passes true.
                using (StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    string str = Utilities.TrimCRLF(FileHeader(model, format));
                    fo.WriteLine(str);

                    // Column formats come from the first series and are written once for the whole
                    // file, only for the newer layout.
                    if (format != Constants.Enums.InputFormat.EEMS85)
                        data[0].WriteSeriesFormats(fo);

                    foreach(LookupTableDataSeries series in data)
                    {
                        series.WriteToFile(fo, model);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, false);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HydraulicStructureData()
        {
        }

        /// <summary>
        /// This list is static and shared across calls; ReadFromFile clears and refills it.
        /// </summary>
        public static List<string> header = new List<string>();
    }
}
