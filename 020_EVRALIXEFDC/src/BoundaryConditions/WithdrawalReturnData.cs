/*
 * Reads and writes the withdrawal/return time-series file, which defaults to the name "qwrs.inp".
 * ReadFromFile keeps the leading comment lines in the shared static header list and picks up any
 * FORMAT: line. For each series line it builds a WithdrawlReturnDataSeries, parses that line with
 * ReadSeriesConfig and then lets the series read its own rows. WriteToFile writes FileHeader, an
 * optional format line and then each series, whose InType is recomputed from its data. The column
 * layout set by ResizeArrays is walked in the same order by ColumnHeaders, GetWRInTypeValue and
 * the series WriteToFile, so all four must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Holds only static routines that work on lists of withdrawal/return series; the one piece of
    /// state it keeps is the static header list.
    /// </summary>
    public class WithdrawalReturnData : EFDC_Data
    {
        /// <summary>
        /// Shared by all callers and cleared at the start of each ReadFromFile. It keeps the raw
        /// leading lines of the last file read, minus the first series line, which the read loop
        /// also captures.
        /// </summary>
        public static List<string> header = new List<string>();

        #region Static Methods
        /// <summary>
        /// Builds the header text for either input format. EEMS85 lines start with "C" and put the
        /// project title first; the default format uses "*" and puts the file name and version
        /// first. The caption line comes from data[0], so data must hold at least one series;
        /// WriteToFile returns early on an empty list before calling this.
        /// </summary>
        public static string FileHeader(List<WithdrawlReturnDataSeries> data, Model model, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            using (StringWriter sw = new StringWriter())
            {
                if (fileFormat == Enums.InputFormat.EEMS85)
                {
                    //EEMS85 HEADER
                    sw.WriteLine("C  Project: " + model.ProjectTitle);
                    sw.WriteLine("C  {0:s} - TIME SERIES DATA WITHRAWAL/RETURN - Version: {1}", "qwrs.inp", EFDC_Data.Version);
                    sw.WriteLine("C ");
                    sw.WriteLine("C   ISTYP   - 0  Concentration addition is zero");
                    sw.WriteLine("C             1  Concentration Rise/Fall Specified in Series ");
                    sw.WriteLine("C   MQWSER  - Number of data point ins series");
                    sw.WriteLine("C   TCQWSER - Time Conversion Multiplier");
                    sw.WriteLine("C   TAQWRSR - Time Conversion Additive Factor");
                    sw.WriteLine("C   RMULADJ - Flow Conversion Multiplier");
                    sw.WriteLine("C   ADDADJ  - Flow Conversion Additive Factor");
                    sw.WriteLine("C ");
                    sw.WriteLine("C ");
                    sw.WriteLine("C ");
                    sw.WriteLine("C ");
                    sw.WriteLine("C  ISTYP    MQWSR    TCQWRSR    TAQWRSR    RMULADJ    ADDADJ");
                    // The captions follow the first series' column layout and the model's current
                    // counts, so every series in the list is assumed to share that layout.
                    sw.WriteLine(data[0].ColumnHeaders(model));
                }
                else
                {
                    //EEMS10 HEADER
                    sw.WriteLine("*  {0:s} - TIME SERIES DATA WITHRAWAL/RETURN - Version: {1}", "qwrs.inp", EFDC_Data.Version);
                    sw.WriteLine("*  Project: " + model.ProjectTitle);
                    sw.WriteLine("*");
                    sw.WriteLine("*   ISTYPE  - 0  Concentration addition is zero");
                    sw.WriteLine("*             1  Concentration rise/fall specified in series ");
                    sw.WriteLine("*   MQWSER  - Number of data point ins series");
                    sw.WriteLine("*   TCQWSER - Time conversion multiplier");
                    sw.WriteLine("*   TAQWRSR - Time conversion additive factor");
                    sw.WriteLine("*   RMULADJ - Flow conversion multiplier");
                    sw.WriteLine("*   ADDADJ  - Flow conversion additive factor");
                    sw.WriteLine("*");
                    sw.WriteLine("*  ISTYPE   MQWSR    TCQWRSR    TAQWRSR    RMULADJ    ADDADJ");
                    sw.WriteLine("*");
                    sw.WriteLine(data[0].ColumnHeaders(model));
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Expects the config line of one series: six values (type, row count, time scale, time
        /// offset, value scale, value offset) and an optional name, which WriteToFile places after
        /// "!". With five or fewer values only a message is printed and the series keeps its
        /// constructor defaults, including its row count. Each parse is passed the series' current
        /// value as its second argument.
        /// </summary>
        public static void ReadSeriesConfig(StreamReader fi, string strData, WithdrawlReturnDataSeries series)
        {
            //Read the Series name
            int length = InputUtilities.ParseDataLine(strData, out string[] valArray, out string name, true);
            if (!string.IsNullOrWhiteSpace(name) || !string.IsNullOrEmpty(name))
                series.Name = name;

            if (length > 5)
            {
                // Values are read by position, so the order here must match the order WriteToFile
                // writes them in.
                series.InType = valArray[0].ParseInt(series.InType);
                series.RowCnt = valArray[1].ParseInt(series.RowCnt);
                series.TimeScale = valArray[2].ParseDblSafe(series.TimeScale);
                series.TimeOffset = valArray[3].ParseDblSafe(series.TimeOffset);
                series.ValueScale = valArray[4].ParseFltSafe(series.ValueScale);
                series.ValueOffset = valArray[5].ParseFltSafe(series.ValueOffset);
                // The file carries no weights, so WriteToFile writes each series read here as full
                // rows rather than as weighted flow.
                series.IsWeighting = false;
            }
            else Console.WriteLine("Error parsing series header: {0}", strData);
        }

        /// <summary>
        /// Shifts the columns of every series in model.QWRSR in place, then sets each ColCnt from
        /// NDYE, NALGAE and NZOOP. WQModule.IsWR102 is cleared afterwards, even when the model has
        /// no series.
        /// </summary>
        public static void UpdateDataSeries(Model model)
        {
            WaterQualityModule wqm = model.WQModule;
            int new_width = 0;
            int newWidthChange = 3;
            new_width = 0;
            if (model.QWRSR != null)
            {
                WithdrawlReturnDataSeries tmpSeries = null;
                foreach (WithdrawlReturnDataSeries series in model.QWRSR)
                {
                    // new_width is only used as the index of this temporary series and goes up by
                    // one for each series processed.
                    tmpSeries = new WithdrawlReturnDataSeries(model, new_width);
                    tmpSeries.CloneSeries(series);
                    tmpSeries.ColCnt = newWidthChange;
                    int iOldCol = series.ColCnt;
                    // Copies the three columns that start at 4 + NDYE into the first three columns
                    // of the temporary series. For example, with NDYE = 1 these are columns 5, 6
                    // and 7.
                    int v = 4 + model.NDYE;
                    for (int j = 0; j < 3; j++)
                    {

                        for (int i = 0; i < series.RowCnt; i++)
                        {
                            tmpSeries.Values[i, j] = series.Values[i, v];
                        }

                        v++;

                    }

                    // With iStart = 5 (NDYE = 1), n runs from 5 to 26. Columns 5 to 22 take the
                    // value three places to the right when that source column is below the old
                    // column count. Column 23 is set to zero. Columns 24 to 26 read the temporary
                    // series at n - 19, that is, columns 5 to 7.
                    int iStart = 4 + model.NDYE;
                    for (int n = iStart; n < (iStart + 19 + newWidthChange); n++)
                    {
                        if ((n < (iStart + 19 - 1)) && ((n + 3) < iOldCol))
                        {
                            for (int i = 0; i < series.RowCnt; i++)
                            {
                                series.Values[i, n] = series.Values[i, (n + 3)];
                            }
                        }
                        else if (n == ((iStart + 19) - 1))
                        {
                            for (int i = 0; i < series.RowCnt; i++)
                            {
                                series.Values[i, n] = 0.0f;
                            }
                        }
                        else if (n < iOldCol)
                        {
                            for (int i = 0; i < series.RowCnt; i++)
                            {
                                series.Values[i, n] = tmpSeries.Values[i, (n - 19)];
                            }
                        }
                    }
                    new_width++;
                    // The width set here counts NALGAE and NZOOP directly, unlike ResizeArrays,
                    // which sizes from NSXD, NTOX and the water quality variable count.
                    series.ColCnt = 4 + model.NDYE + 19 + model.NALGAE + model.NZOOP;
                }
            }
            // Cleared after the loop, so the model reports that the data is no longer in this
            // layout.
            wqm.IsWR102 = false;
        }

        /// <summary>
        /// Fills Data from the file; nser = -1 reads every series and a positive nser stops once
        /// Data holds that many. With nser = 0 or any other negative value the loop test fails at
        /// once and Data is left empty.
        /// </summary>
        public static void ReadFromFile(Model model, List<WithdrawlReturnDataSeries> Data, string filePath, IODiagnostic diag, int nser = -1)
        {
            // Resolves the path using "qwrs.inp" as the default file name.
            filePath = EFDC_Data.CheckFilePath(filePath, "qwrs.inp", null);

            if (!File.Exists(filePath))
            {
                Console.WriteLine("Error: File {0} does not exist!", Path.GetFileName(EFDC_Data.m_filename));
                return;
            }

            //////////////////////////////////////////////
            // Only if this is the first time init the memory
            Console.WriteLine("Reading " + EFDC_Data.m_filename);
            int seriesCnt = 0;
            string strData = "";
            string[] arrFormats = null;

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open,
                        FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Get the file header <cntMod> lines
                    header.Clear();
                    // Reads lines until the first one that is neither blank nor starts with a
                    // comment character. That line is left in strData as the config line of the
                    // first series. A "FORMAT:" line found among the comment lines supplies the
                    // column formats for every series read afterwards.
                    do
                    {
                        string line = fi.ReadLine();
                        // strData[0] in the loop test is only reached for a non-empty line,
                        // because the IsNullOrEmpty check short-circuits first.
                        strData = line.Trim();
                        header.Add(line);
                        int newPos = strData.ToUpper().IndexOf("FORMAT:");
                        if (newPos > -1)
                        {
                            arrFormats = GetFormat(strData);
                        }
                    } while (!fi.EndOfStream && (String.IsNullOrEmpty(strData) || Common.Utilities.Comments.Contains(strData[0])));

                    int Series = 0;
                    Data.Clear();
                    // Stops at end of file, at a blank line or when the nser limit is reached.
                    // strData always holds the config line of the next series.
                    while ((!fi.EndOfStream) && (!string.IsNullOrWhiteSpace(strData) && ((nser == -1) || ((nser > 0) && (Data.Count < nser)))))
                    {
                        // Series numbering counts every config line it reads, including ones whose
                        // series is not kept below.
                        WithdrawlReturnDataSeries series = new WithdrawlReturnDataSeries(model, Series++);
                        seriesCnt++;
                        // Formats are applied before the config line is parsed, so every series
                        // shares the formats read from the header.
                        SetFormats(series, arrFormats);
                        ReadSeriesConfig(fi, strData, series);
                        // A series with no rows, including one whose config line could not be
                        // parsed, is dropped, and none of its data rows are read. The next line is
                        // then treated as the next config line.
                        if ((series != null) && series.RowCnt > 0)
                        {
                            // The series reads its RowCnt data rows itself, which leaves the
                            // stream at the next series' config line.
                            series.ReadFromFile(fi);
                            Data.Add(series);
                        }

                        strData = fi.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part way through leaves in Data the series that were added before it.
                CommonLib.ShowReadWriteFileError(m_filename, ex, true);
            }
            // Removes the last captured line, which is the first series config line picked up by
            // the header loop. For example, with three comment lines followed by a config line,
            // header ends up holding only the three comment lines.
            if (header.Count > 0)
                header.RemoveAt(header.Count - 1);
        }

        /// <summary>
        /// Writes nothing when data is null or empty, so an existing file is left as it is.
        /// </summary>
        public static void WriteToFile(Model model, List<WithdrawlReturnDataSeries> data, string filePath,
            IODiagnostic diag, Enums.InputFormat format = Enums.InputFormat.EEMS10)
        {
            if (data == null || data.Count == 0)
                return;

            filePath = EFDC_Data.CheckFilePath(filePath, "qwrs.inp", null);

            try
            {
                // The path is lowercased before the file is created.
                using (var fs = new StreamWriter(filePath.ToLower()))
                {
                    // Write the File header
                    fs.WriteLine(FileHeader(data, model, format));

                    // Only the default format gets a format line, and it is taken from the first
                    // series alone.
                    if (format != Enums.InputFormat.EEMS85)
                        WriteSeriesFormats(fs, data[0]);

                    foreach (WithdrawlReturnDataSeries series in data)
                    {
                        series.WriteToFile(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(filePath, ex, true);
            }
        }

        #endregion

        
    }

    /// <summary>
    /// One withdrawal/return series. It keeps its owning model, whose tracer counts decide the
    /// column layout used in reading, resizing and writing.
    /// </summary>
    [Serializable]
    public class WithdrawlReturnDataSeries : EFDC_DataSeries
    {
        /// <summary>
        /// Read by GetWRInTypeValue and WriteToFile to walk the columns, so it must be the model
        /// whose counts the Values array was sized for.
        /// </summary>
        private Model m_model;

        /// <summary>
        /// Public Constructor
        /// </summary>
        public WithdrawlReturnDataSeries(Model model, int idx)
            : base(idx)
        {
            ID = idx;
            Type = DataSeriesType.WithdrawReturn;
            m_model = model;
            // With isInit true every column gets its default caption, unit and format.
            ResizeArrays(model, true);
        }

        /// <summary>
        /// Copies the base series data and then also the series type from the source.
        /// </summary>
        public override void CloneSeries(EFDC_DataSeries serIn)
        {
            base.CloneSeries(serIn);
            Type = serIn.Type;
        }

        /// <summary>
        /// Column order is flow, salinity, temperature, dyes, SFL, toxics, sediments, sands, and
        /// then, when water quality is on, the WQ classes, phytoplankton and zooplankton. At least
        /// one dye column is always kept, even when NDYE = 0.
        /// </summary>
        public void ResizeArrays(Model model, bool isInit = false)
        {
            // One dye column is kept even when NDYE is 0, so the salinity and temperature columns
            // keep fixed positions and the SFL column always follows at least one dye.
            int size = model.NDYE > 0 ? model.NDYE : 1;
            // Example: NDYE = 0, NSXD = 2, NTOX = 1 and water quality off gives 4 + 1 + 2 + 1 = 8
            // columns.
            int new_col_cnt = 4 + size + model.NSXD + model.NTOX;
            WaterQualityModule wqm = model.WQModule;
            if (model.IsWaterQualityOn)
            {
                new_col_cnt += wqm.NWQV;
            }

            // On a resize, columns that already exist keep their captions, units and formats; only
            // indices at or above the old length get defaults.
            int ncols = isInit ? 0 : Columns.Length;
            ColCnt = new_col_cnt;
            ArrayResize.Resize1D(ref Columns, new_col_cnt);
            ArrayResize.Resize1D(ref Units, new_col_cnt);
            ArrayResize.Resize1D(ref Formats, new_col_cnt);
            // Values keeps the current row count and takes the new column count.
            ArrayResize.Resize2D(ref Values, m_RowCnt, m_ColCnt);
            int k = 0;
            if (ncols < (0 + 1))
            {
                Columns[k] = "Flow";
                Units[k] = "m" + Superscript(3) + "/s";
                Formats[k] = "0.000000e-0";
            }

            k++;
            if (ncols < (1 + 1))
            {
                Columns[k] = "Salinity";
                Units[k] = "ppt";
                Formats[k] = "F3";
            }

            k++;
            if (ncols < (2 + 1))
            {
                Columns[k] = "Temp.";
                Units[k] = Constants.Others.Degree + "C";
                Formats[k] = "F2";
            }

            for (int i = 1; i <= size; i++)
            {
                k++;
                if (ncols < (k + 1))
                {
                    Columns[k] = "Dye" + string.Format("{0:D2}", i);
                    Units[k] = "mg/L";
                    Formats[k] = "0.000000e-0";
                }
            }

            k++;
            if (ncols < (k + 1))
            {
                Columns[k] = "SFL.";
                Units[k] = "#/L";
                Formats[k] = "F3";
            }

            for (int i = 1; i <= model.NTOX; i++)
            {
                k++;
                if (ncols < (k + 1))
                {
                    Columns[k] = "TOX" + string.Format("{0:D2}", i);
                    Units[k] = "μg/L";
                    Formats[k] = "0.000000e-0";
                }
            }

            for (int i = 1; i <= model.NSED; i++)
            {
                k++;
                if (ncols < (k + 1))
                {
                    Columns[k] = "SED" + string.Format("{0:D2}", i);
                    Units[k] = "mg/L";
                    Formats[k] = "F3";
                }
            }

            for (int i = 1; i <= model.NSND; i++)
            {
                k++;
                if (ncols < (k + 1))
                {
                    Columns[k] = "SND" + string.Format("{0:D2}", i);
                    Units[k] = "mg/L";
                    Formats[k] = "F3";
                }
            }
            if (model.IsWaterQualityOn)
            {
                EEParameter[] parms = WaterQuality.GetParametersWQ(!wqm.IsWQ102);
                int wqOffset = wqm.IsWQ102 ? 0 : 3;
                foreach (WaterQualityClass wqClass in wqm.Classes)
                {
                    // The class's parameter ID, counted from SFLT, selects its name and units at
                    // offset 9 in the parameter table. CO2 is moved back one place.
                    int n = (int)wqClass.ParID - (int)Parameters.SFLT;
                    if (wqClass.ParID == Parameters.WQ_CO2)
                        n -= 1;

                    k++;
                    // The k < Columns.Length guard skips any water quality, algae or zooplankton
                    // class that would fall beyond the column count computed above.
                    if (ncols < (k + 1) && k < Columns.Length)
                    {
                        Columns[k] = parms[n + 9].Name;
                        Formats[k] = "F3";
                        Units[k] = parms[n + 9].Units;
                    }
                }
                PhytoplanktonModule tempPhyto = model.PhytoModule;
                ZooplanktonModule tempZoop = model.ZoopModule;
                // Algae columns are added only when the model is not in the IsWQ102 layout.
                if (tempPhyto != null && !model.WQModule.IsWQ102)
                {
                    for (int j = 0; j < tempPhyto.Classes.Count; j++)
                    {
                        k++;
                        if (ncols < (k + 1) && k < Columns.Length)
                        {
                            Columns[k] = tempPhyto.Classes[j].Name;
                            Formats[k] = "F3";
                            Units[k] = tempPhyto.Classes[j].Units.Abbr;
                        }
                    }
                }
                if (model != null && model.ZoopModule != null)
                {
                    for (int j = 0; j < tempZoop.NZOOP; j++)
                    {
                        k++;
                        if (ncols < (k + 1) && k < Columns.Length)
                        {
                            Columns[k] = tempZoop.Classes[j].Name;
                            Formats[k] = "F3";
                            Units[k] = tempZoop.Classes[j].Units.Abbr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the single "*" caption line that sits above the series data: a 13-wide TIME
        /// field, then 10-wide fields. Dye captions are unpadded here (DYE1), unlike the Dye01
        /// labels that ResizeArrays sets.
        /// </summary>
        public override string ColumnHeaders(Model model)
        {
            int size = model.NDYE > 0 ? model.NDYE : 1;
            using (StringWriter sw = new StringWriter())
            {
                // The caption order puts TOX before SED and SND, the same order used by
                // ResizeArrays and WriteToFile.
                sw.Write("*{0,13}{1,10}{2,10}{3,10}", "TIME", "FLOW", "SAL", "TEM");
                for (int i = 1; i <= size; i++)
                    sw.Write("{0,10}", "DYE" + i.ToString());

                sw.Write("{0,10}", "SFL");

                for (int k = 1; k <= model.NTOX; k++)
                    sw.Write("{0,10}", "TOX" + k.ToString());

                for (int i = 1; i <= model.NSED; i++)
                    sw.Write("{0,10}", "SED" + i.ToString());

                for (int i = 1; i <= model.NSND; i++)
                    sw.Write("{0,10}", "SND" + i.ToString());

                if (model.IsWaterQualityOn)
                {
                    EEParameter[] parms = WaterQuality.GetParametersWQ(!model.WQModule.IsWQ102);
                    // Writes captions for parameter table entries 9 through 28, skipping any
                    // beyond the end of the table, so up to 20 names appear.
                    for (int i = 0; i <= 19; i++)
                    {
                        if (i + 9 < parms.Length)
                            sw.Write("{0,10}", parms[9 + i].Name);

                    }
                    PhytoplanktonModule tempPhyto = model.PhytoModule;
                    ZooplanktonModule tempZoop = model.ZoopModule;
                    // ALG and ZOO captions are numbered 1, 2, ... over active classes only, so an
                    // inactive class leaves no gap in the numbering.
                    int ndx = 0;
                    if (tempPhyto != null && !model.WQModule.IsWQ102)
                    {
                        for (int i = 0; i < tempPhyto.Classes.Count; i++)
                            if (tempPhyto.Classes[i].IsActive)
                            {
                                sw.Write("{0,10}", "ALG" + (ndx + 1).ToString());
                                ndx++;
                            }
                    }
                    if (m_model != null && m_model.ZoopModule != null)
                    {
                        ndx = 0;
                        int nzoop = tempZoop.NZOOP;
                        for (int i = 0; i < nzoop; i++)
                        {
                            if (tempZoop.Classes[i].IsActive)
                            {
                                sw.Write("{0,10}", "ZOO" + (ndx + 1).ToString());
                                ndx++;
                            }

                        }
                    }
                }
                return sw.ToString();
            }

        }

        /// <summary>
        /// Gives the ISTYP value written in the series config line: 1 when any row has a nonzero
        /// value in a concentration column, otherwise 0. For a weighted series only flow divided by
        /// weight is tested. For example, if every row is zero except TOX01 in the second row, the
        /// walk reaches that column and returns 1.
        /// </summary>
        private int GetWRInTypeValue()
        {
            for (int i = 0; i < m_RowCnt; i++)
            {
                if (IsWeighting)
                {
                    if (Values[i, 0] / Weights[i] != 0)
                    {
                        return 1;
                    }
                }
                else
                {
                    // n starts past the flow, salinity and temperature columns, so those three
                    // never affect the result.
                    int n = 0;
                    for (int j = 0; j < 3; j++)
                    {
                        n++;
                    }

                    for (int j = 0; j < m_model.NDYE; j++)
                    {
                        if (Values[i, n] != 0)
                        {
                            return 1;
                        }

                        n++;
                    }

                    if (Values[i, n] != 0)
                    {
                        return 1;
                    }

                    n++;
                    for (int j = 0; j < m_model.NTOX; j++)
                    {
                        if (Values[i, n] != 0)
                        {
                            return 1;
                        }

                        n++;
                    }


                    for (int j = 0; j < m_model.NSED; j++)
                    {
                        if (Values[i, n] != 0)
                        {
                            return 1;
                        }

                        n++;
                    }

                    for (int j = 0; j < m_model.NSND; j++)
                    {
                        if (Values[i, n] != 0)
                        {
                            return 1;
                        }

                        n++;
                    }

                    if (m_model.IsWaterQualityOn)
                    {
                        for (int j = 0; j < 19; j++)
                        {
                            if (Values[i, n] != 0)
                            {
                                return 1;
                            }

                            n++;
                        }

                        PhytoplanktonModule phyto = m_model.PhytoModule;
                        ZooplanktonModule zoop = m_model.ZoopModule;
                        if (phyto != null)
                        {
                            // n moves past every algae class, but only active classes can make the
                            // result 1.
                            for (int j = 0; j < phyto.Classes.Count; j++)
                            {
                                if (phyto.Classes[j].IsActive && Values[i, n] != 0)
                                {
                                    return 1;
                                }

                                n++;
                            }
                        }

                        if (m_model != null && m_model.ZoopModule != null)
                        {
                            for (int j = 0; j < zoop.NZOOP; j++)
                            {
                                if (Values[i, n] != 0)
                                {
                                    return 1;
                                }

                                n++;
                            }
                        }
                    }
                }


            }

            // Also returned when the series has no rows.
            return 0;
        }

        /// <summary>
        /// Writes the config line and then one line per row, walking the columns in the same order
        /// as GetWRInTypeValue.
        /// </summary>
        public override void WriteToFile(StreamWriter fo)
        {
            // Fix problem where not all values are read in
            if (TimeScale < Constants.EPSILON9)
                TimeScale = 86400.0;

            if (ValueScale < Constants.EPSILON9)
                ValueScale = 1.0f;

            string time_format = JulianTimeFormat();

            // InType is recomputed from the data on every write, so any value read from the file
            // is replaced.
            InType = GetWRInTypeValue();
            // The name follows "!", which is where ReadSeriesConfig picks it up again.
            fo.WriteLine("{0,4:D} {1,9:D} {2,9:F3} {3,9:F3} {4,9:F3} {5,9:F3} ! {6}", InType, RowCnt, TimeScale,
                TimeOffset, ValueScale, ValueOffset, Name);
            for (int i = 0; i < m_RowCnt; i++)
            {
                fo.Write(time_format, Times[i]);
                if (IsWeighting)
                {
                    // A weighted series writes only the flow divided by each row's weight.
                    fo.WriteLine(" {0,9:" + Formats[0] + "}", Values[i, 0] / Weights[i]);
                }
                else
                {
                    // Each value is written 9 wide using its own column's format string, so
                    // Formats must cover every index reached below.
                    int n = 0;
                    for (int j = 0; j < 3; j++)
                    {
                        fo.Write(" {0,9:" + Formats[j] + "}", Values[i, j]);
                        n++;
                    }

                    for (int j = 0; j < m_model.NDYE; j++)
                    {
                        fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                        n++;
                    }

                    fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                    n++;

                    for (int j = 0; j < m_model.NTOX; j++)
                    {
                        fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                        n++;
                    }

                    for (int j = 0; j < m_model.NSED; j++)
                    {
                        fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                        n++;
                    }

                    for (int j = 0; j < m_model.NSND; j++)
                    {
                        fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                        n++;
                    }

                    if (m_model.IsWaterQualityOn)
                    {
                        for (int j = 0; j < 19; j++)
                        {
                            // These columns use their own formats, Formats[n].
                            fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                            n++;
                        }

                        PhytoplanktonModule phyto = m_model.PhytoModule;
                        ZooplanktonModule zoop = m_model.ZoopModule;
                        if (phyto != null)
                        {
                            // An inactive algae class writes no value but still moves n on, so
                            // later columns keep their positions in Values.
                            for (int j = 0; j < phyto.Classes.Count; j++)
                            {
                                if (phyto.Classes[j].IsActive)
                                {
                                    fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                                }

                                n++;
                            }
                        }

                        if (m_model != null && m_model.ZoopModule != null)
                        {
                            // All NZOOP zooplankton columns are written, whether or not the class
                            // is active.
                            for (int j = 0; j < zoop.NZOOP; j++)
                            {
                                fo.Write(" {0,9:" + Formats[n] + "}", Values[i, n]);
                                n++;
                            }
                        }
                    }
                    fo.WriteLine();
                }
            }
        }
    }
}
