/*
 * Reads and writes the concentration time-series input files for dye, sediment and toxics as lists
 * of ConcentrationDataSeries. ReadFromFile picks the file name from the series type and saves the
 * leading comment block in the static header map. It then repeatedly parses a configuration line
 * through ReadSeriesConfig and the rows through the stream overload. That overload loads every
 * line of one series and parses them on eight parallel tasks that fill disjoint row ranges.
 * WriteToFile writes the header, optional format lines and each series in turn. All of these rely
 * on the shared static m_filename, which each sets first by calling GetFileName.
 */
using EVRALIX.Common.Enums;
using System;
using System.IO;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Linq;
using NetTopologySuite.Utilities;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.BoundaryConditions
{
    #region Series BC Conditions

    ///<summary>
    /// Series - data class for writing data series outside boundary series
    ///</summary>
    public class BCSeriesData : EFDC_Data
    {
        /// <summary>
        /// Maps each series file name to the raw comment header read from it, so header text is
        /// kept per file; ReadFromFile overwrites the entry for its own file.
        /// </summary>
        public static Dictionary<string, string> header = new Dictionary<string, string>();

        #region Data Write Methods

        /// <summary>
        /// Clears the map and adds the six known file names with empty headers; ReadFromFile
        /// assigns through the indexer, so it also works for a name not added here.
        /// </summary>
        public static void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("dser.inp", "");
            header.Add("snser.inp", "");
            header.Add("sdser.inp", "");
            header.Add("txser.inp", "");
            header.Add("txdry.inp", "");
            header.Add("txwet.inp", "");
        }

        /// <summary>
        /// Sets m_filename from the series type. SFL, WaterQuality and any other type leave the
        /// previous m_filename unchanged, so callers then use whatever name was set last.
        /// </summary>
        public static void GetFileName(DataSeriesType type)
        {
            switch (type)
            {
                case DataSeriesType.Cohesive: m_filename = "sdser.inp"; break;
                case DataSeriesType.NonCohesive: m_filename = "snser.inp"; break;
                case DataSeriesType.Toxics: m_filename = "txser.inp"; break;
                case DataSeriesType.ToxDry: m_filename = "txdry.inp"; break;
                case DataSeriesType.ToxWet: m_filename = "txwet.inp"; break;
                case DataSeriesType.Dye: m_filename = "dser.inp"; break;
                case DataSeriesType.SFL:
                case DataSeriesType.WaterQuality: break;
                default: return;
            }
        }

        /// <summary>
        /// Sets m_filename, writes the base header for the type and, when data is non-empty,
        /// appends column headers built from the first series only.
        /// </summary>
        public static string FileHeader(Model model, List<ConcentrationDataSeries> data, DataSeriesType type, InputFormat fileFormat = InputFormat.EEMS10)
        {
            GetFileName(type);

            using (StringWriter sw = new StringWriter())
            {
                sw.WriteLine(FileHeader(model, type, fileFormat));
                if ((data != null) && (data.Count > 0))
                    sw.Write(Modules.IO.DataFileBase.BuildDataSeriesColumnHeaders(data[0]));

                return sw.ToString();
            }
        }

        /// <summary>
        /// Parses a configuration line the caller has already read (strData) and, depending on type
        /// and InType, reads further lines from fi. The first line needs at least six items:
        /// InType, RowCnt, TimeScale, TimeOffset, then scale and offset for the first class. The
        /// trailing comment becomes the name when isUpdateName is set and the comment is non-empty.
        /// Unparsable items keep the series' current values.
        /// </summary>
        public static void ReadSeriesConfig(StreamReader fi, string strData, ConcentrationDataSeries series,
                                            bool isUpdateName = true)
        {
            int dlcnt, c = series.ColCnt, s = series.ClassCnt;
            string[] items;
            string comments;

            //* read: nisoqser,rowcnt,tmlntbs,tmunits,dser.valscale,dser.valoffset
            dlcnt = InputUtilities.ParseDataLine(strData, out items, out comments, true);

            if (isUpdateName)
            {
                if (!(string.IsNullOrWhiteSpace(comments)) || (!string.IsNullOrEmpty(comments)))
                    series.Name = comments;
            }

            if (dlcnt > 5)
            {
                series.InType = Utilities.ParseInt(items[0], series.InType);
                // Any positive InType marks the series as weighted: one measured value per row is
                // spread across the columns by Weights.
                series.IsWeighting = (series.InType > 0) ? true : false;
                series.RowCnt = Utilities.ParseInt(items[1], series.RowCnt);
                series.TimeScale = Utilities.ParseDblSafe(items[2], series.TimeScale);
                series.TimeOffset = Utilities.ParseDblSafe(items[3], series.TimeOffset);

                // Weights start at 1.0 for every column, so unweighted series leave values
                // unscaled.
                series.Weights = new double[c];
                for (int i = 0; i < c; i++) series.Weights[i] = 1.0;
                ArrayResize.Resize1D(ref series.ValueScale, s);
                ArrayResize.Resize1D(ref series.ValueOffset, s);
                series.ValueScale[0] = Utilities.ParseFltSafe(items[4], series.ValueScale[0]);
                series.ValueOffset[0] = Utilities.ParseFltSafe(items[5], series.ValueOffset[0]);
            }
            else
                Console.WriteLine("Error parsing series header: {0}", strData);


            // Sediment series carry one extra line per additional class (classes 1 to ClassCnt-1)
            // with that class's scale and offset; a line with fewer than two items leaves that
            // class unchanged.
            if ((series.Type == DataSeriesType.NonCohesive) || (series.Type == DataSeriesType.Cohesive))
            {
                if (s > 1)
                {
                    for (int q = 1; q < s; q++)
                    {
                        //* read in the conversions for additional frations present in data time series
                        dlcnt = InputUtilities.ReadDataLine(fi, out items, out comments);
                        if (dlcnt > 1)
                        {
                            series.ValueScale[q] = Utilities.ParseFltSafe(items[0], series.ValueScale[q]);
                            series.ValueOffset[q] = Utilities.ParseFltSafe(items[1], series.ValueOffset[q]);
                        }
                    }
                }
            }

            // Weighted series have one more line with one weight per column; if it has fewer than
            // ColCnt items an error is printed and the weights stay as they were.
            if (series.IsWeighting)
            {
                //* read in the weights used for multiple count time series data
                dlcnt = InputUtilities.ReadDataLine(fi, out items, out comments);
                ArrayResize.Resize1D(ref series.Weights, c);

                if ((items != null) && (items.Length >= c))
                {
                    for (int j = 0; j < c; j++) series.Weights[j] = Utilities.ParseDblSafe(items[j], series.Weights[j]);
                }
                else
                    Console.WriteLine("Error parsing weighting factors for series {0}", series.Name);
            }
        }

        /// <summary>
        /// Returns without touching data when layerCount or classCount is below 1 or the file is
        /// missing. Otherwise it clears data and reads series blocks until the stream ends, a blank
        /// line appears where a configuration line is expected, or nser series have been read. An
        /// nser of -1 reads all; 0 or any other non-positive value reads none.
        /// </summary>
        public static void ReadFromFile(List<ConcentrationDataSeries> data, DataSeriesType type, int layerCount, int classCount,
            string filePath, IODiagnostic diag, int nser = -1)
        {
            List<string> header_list = new List<string>();
            int idx = 0;
            string[] format = null;
            string strData = "";

            if ((layerCount < 1) || (classCount < 1))
                return;

            GetFileName(type);
            header[m_filename] = "";
            if (diag != null) diag.SetText("Reading " + m_filename);
            filePath = CheckFilePath(filePath, m_filename);

            if (!File.Exists(filePath))
            {
                if (diag != null) diag.SetText("File Not Found: " + m_filename);
                return;
            }

            try
            {
                using (StreamReader fi =
                    new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    //* First read the header and save it.
                    do
                    {
                        // Lines are read until the first one that is neither empty nor starts with
                        // a comment character. That line stays in strData as the first
                        // configuration line but is also added to header_list. Any line containing
                        // FORMAT: supplies the column formats used by every series.
                        string line = fi.ReadLine();
                        strData = line.Trim();
                        header_list.Add(line);

                        int x = strData.ToUpper().IndexOf("FORMAT:");
                        if (x > -1)
                        {
                            format = GetFormat(strData);
                        }

                    } while (!fi.EndOfStream && (string.IsNullOrEmpty(strData) ||
                                (Utilities.Comments.Contains(strData[0]))));

                    //* First accept the first data read
                    idx = 0;
                    data.Clear();

                    //* Parse each series block iteratively
                    while (!fi.EndOfStream && !String.IsNullOrWhiteSpace(strData)
                           && ((nser == -1) || ((nser > 0) && (data.Count < nser))))
                    {
                        // Each series gets a sequential index from 0 and takes the FORMAT:
                        // formats, which are null if the header had none.
                        ConcentrationDataSeries series = new ConcentrationDataSeries(type,
                                                                       layerCount, classCount, idx++);
                        series.SetFormats(format);
                        int n = series.ColCnt;

                        //* read the data series configuration
                        ReadSeriesConfig(fi, strData, series);

                        //* read the data series-----------------------------------
                        if ((series.RowCnt > 0) && (n > 0))
                        {
                            ReadFromFile(fi, series);
                        }

                        //* bug fix for time scales
                        series.TimeScale = 86400;
                        // Together with TimeScale set to 86400 above: the row parsers already
                        // turned times into days using the scale and offset, and applied the first
                        // class's scale and offset to values. Resetting them to neutral values
                        // keeps them from being applied a second time.
                        series.TimeOffset = 0.0;
                        series.ValueScale[0] = 1.0f;
                        series.ValueOffset[0] = 0.0f;

                        data.Add(series);

                        // The next line is the following series' configuration line, or null or
                        // blank at the end, which stops the loop.
                        strData = fi.ReadLine();
                    }

                }
            }
            catch (Exception e)
            {
                // Any read or parse error ends reading; series already added stay in data, and the
                // header is still saved below.
                CommonLib.ShowReadWriteFileError(m_filename, e);
            }

            //* remove the last added row
            if (header_list.Count > 0)
                header_list.RemoveAt(header_list.Count - 1);
            // The last entry of header_list was the first configuration line, so after its removal
            // the stored header is only the leading comment block, joined with the platform
            // newline.
            header[m_filename] = String.Join(Environment.NewLine, header_list.ToArray());
        }

        /// <summary>
        /// Parses rows startIdx to endIdx-1 for InType 3, where one file line holds a row for all
        /// classes: the time, then values. Weighted toxics take class ls from item ls+1 with the
        /// first class's scale and offset; other weighted types take item 1 with class ls's scale
        /// and offset. Unweighted rows give every class the same columns, scaled by the first
        /// class's factors. Each call writes only its own rows, which lets the eight calls run at
        /// once.
        /// </summary>
        public static void ParallelPartialSeriesProcessType3(ConcentrationDataSeries series, string[] strLines, int startIdx, int endIdx)
        {
            string item = "";
            int columnCount = series.ColCnt, layerCnt = series.ClassCnt;
            string[] parts;
            double value = 0;
            int idx = 0;

            idx = startIdx - 1;
            int n1 = 0, n2 = 0;

            try
            {
                for (int i = startIdx; i < endIdx; i++)
                {
                    idx++;
                    item = strLines[idx];
                    if (item != null)
                    {
                        //* parse the valid data lines __________________
                        parts = item.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        series.Times[i] = Utilities.ParseDbl(parts[0], series.Times[i]);
                        // Times become days as (raw + TimeOffset) * TimeScale / 86400. Example:
                        // raw 2, offset 0, scale 3600 gives 2 * 3600 / 86400 = 0.0833.
                        series.Times[i] = (series.Times[i] + series.TimeOffset) * series.TimeScale / 86400.0;

                        for (int ls = 0; ls < layerCnt; ls++)
                        {
                            if (parts != null && parts.Length > 1)
                            {
                                if (series.IsWeighting)
                                {
                                    n1 = (series.Type == DataSeriesType.Toxics) ? ls + 1 : 1;
                                    value = Utilities.ParseDbl(parts[n1], value);
                                    n2 = (series.Type == DataSeriesType.Toxics) ? 0 : ls;
                                    value = (value + series.ValueOffset[n2]) * series.ValueScale[n2];

                                    for (int j = 0; j < columnCount; j++)
                                        series.Values[ls, i, j] = (float)(series.Weights[j] * value);
                                }
                                else
                                {
                                    for (int j = 0; j < columnCount; j++)
                                    {
                                        // Columns beyond the items present on the line keep their
                                        // current values.
                                        if (j + 1 < parts.Length)
                                        {
                                            series.Values[ls, i, j] = Utilities.ParseFlt(parts[j + 1], series.Values[ls, i, j]);
                                            series.Values[ls, i, j] = (series.Values[ls, i, j] + series.ValueOffset[0]) * series.ValueScale[0];
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        Console.WriteLine("Error first data class at time {0} for series {1}", i + 1, series.Name);

                }
            }
            catch (Exception e)
            {
                ErrorHelpers.Instance.GenericErrorHandler(e);
            }
        }

        public static void ParallelPartialSeriesProcess(ConcentrationDataSeries series, string[] strLines, int startIdx, int endIdx)
        {
            string item = "";
            int columnCount = series.ColCnt, layerCnt = series.ClassCnt;
            string[] parts;
            double value = 0;
            bool isToxic = false;
            int idx = 0;

            //* We need to account for the offset of the strLines compared to the data index in the idx rows
            idx = (layerCnt > 1) ? (startIdx * layerCnt) - 1 : startIdx - 1;

            try
            {
                // Toxic and dye series scale every class with the first class's scale and offset;
                // other types use each class's own.
                isToxic = ((series.Type == DataSeriesType.Toxics) || (series.Type == DataSeriesType.ToxDry) ||
                            (series.Type == DataSeriesType.ToxWet) || (series.Type == DataSeriesType.Dye));

                for (int i = startIdx; i < endIdx; i++)
                {
                    //* for layerCnt > 1 strLines will get ahead of i. Keep extra one for offset
                    idx++;
                    item = strLines[idx];
                    if (item != null)
                    {
                        //* parse the valid data lines __________________
                        parts = item.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // A line with only a time, or with no items, leaves that row's time and
                        // values unchanged.
                        if (parts != null && parts.Length > 1)
                        {
                            series.Times[i] = Utilities.ParseDbl(parts[0], series.Times[i]);
                            series.Times[i] = (series.Times[i] + series.TimeOffset) * series.TimeScale / 86400.0;

                            if (series.IsWeighting)
                            {
                                //*       <DATE>  <WEIGHTED MEASUREMENT OF TIME SERIES DATA> (tmlntbs(k), (cvelw(j)*vel(j),j=1,ntbc)
                                value = Utilities.ParseDbl(parts[1], value);
                                // In weighted mode the single measurement (item 1) is scaled, then
                                // each column gets Weights[j] times it.
                                value = (value + series.ValueOffset[0]) * series.ValueScale[0];
                                for (int j = 0; j < columnCount; j++)
                                    series.Values[0, i, j] = (float)(series.Weights[j] * value);
                            }
                            else
                            {
                                //*        <DATE>  <MEASUREMENT 1> ... <MEASUREMENT N> (tmlntbs(k), (vel(j),j=1,ntbc)
                                for (int j = 0; j < columnCount; j++)
                                {
                                    if (j + 1 < parts.Length)
                                    {
                                        series.Values[0, i, j] = Utilities.ParseFlt(parts[j + 1], series.Values[0, i, j]);
                                        series.Values[0, i, j] = (series.Values[0, i, j] + series.ValueOffset[0]) * series.ValueScale[0];
                                    }
                                }
                            }
                        }
                    }
                    else
                        Console.WriteLine("Error first data class at time {0} for series {1}", i + 1, series.Name);

                    //* The next class cannot always be read, since the series may end or the class might not exist anymore.
                    if ((layerCnt > 1) && ((idx + layerCnt - 1) < strLines.Length))
                    {
                        //* No need to track successive lines, as they typically have a lower likelyhood of producing an unhandled exception.
                        for (int s = 1; s < layerCnt; s++)
                        {
                            // Class lines are read only when all remaining lines of this row fit
                            // in strLines; otherwise idx is not advanced and those classes keep
                            // their values.
                            idx++;
                            item = strLines[idx];
                            if (item != null)
                            {
                                parts = item.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                if (parts != null)
                                {
                                    if (series.IsWeighting)
                                    {
                                        // Weighted class lines carry no time, so item 0 is the
                                        // measurement.
                                        if (parts.Length > 0)
                                        {
                                            //*       <DATE>  <WEIGHTED MEASUREMENT OF TIME SERIES DATA> (tmlntbs(k), (cvelw(j)*vel(j),j=1,ntbc)
                                            value = Utilities.ParseDbl(parts[0], value);
                                            value = (isToxic) ? (value + series.ValueOffset[0]) * series.ValueScale[0] :
                                                                (value + series.ValueOffset[s]) * series.ValueScale[s];

                                            for (int j = 0; j < columnCount; j++)
                                                series.Values[s, i, j] = (float)(series.Weights[j] * value);
                                        }
                                        else
                                            Console.WriteLine("Error parsing data class {0} at time {1} for series {2}", s + 1, i + 1, series.Name);
                                    }
                                    else if (parts != null)
                                    {
                                        //*        <DATE>  <MEASUREMENT 1> ... <MEASUREMENT N> (tmlntbs(k), (vel(j),j=1,ntbc)
                                        if (parts.Length > columnCount)
                                        {
                                            // A class line with more items than columns starts
                                            // with a time, which is parsed again and overwrites
                                            // the row's time; the rest are the values.
                                            series.Times[i] = Utilities.ParseDbl(parts[0], series.Times[i]);
                                            series.Times[i] = (series.Times[i] + series.TimeOffset) * series.TimeScale / 86400.0;

                                            for (int j = 0; j < columnCount; j++)
                                            {
                                                if (j + 1 < parts.Length)
                                                {
                                                    series.Values[s, i, j] = Utilities.ParseFlt(parts[j + 1], series.Values[s, i, j]);
                                                    series.Values[s, i, j] = (isToxic) ? (series.Values[s, i, j] + series.ValueOffset[0]) * series.ValueScale[0] :
                                                                                         (series.Values[s, i, j] + series.ValueOffset[s]) * series.ValueScale[s];
                                                }
                                            }
                                        }
                                        else if (parts.Length == columnCount)
                                        {
                                            // A line with exactly one item per column has no time,
                                            // so item j maps to column j; any other count is
                                            // reported and skipped.
                                            for (int j = 0; j < columnCount; j++)
                                            {
                                                series.Values[s, i, j] = Utilities.ParseFlt(parts[j], series.Values[s, i, j]);
                                                series.Values[s, i, j] = (isToxic) ? (series.Values[s, i, j] + series.ValueOffset[0]) * series.ValueScale[0] :
                                                                                     (series.Values[s, i, j] + series.ValueOffset[s]) * series.ValueScale[s];
                                            }
                                        }
                                        else
                                            Console.WriteLine("Error parsing data class {0} at time {1} for series {2}", s + 1, i + 1, series.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHelpers.Instance.GenericErrorHandler(e);
            }
        }

        /// <summary>
        /// Reads the whole data block of one series before parsing it: RowCnt lines per class, or
        /// RowCnt lines in total when InType is 3. For example, 10 rows with 3 classes read 30
        /// lines. If the stream ends early, the remaining entries stay null and the parsers skip
        /// them, reporting a missing first line of a row.
        /// </summary>
        public static void ReadFromFile(StreamReader fi, ConcentrationDataSeries series)
        {
            int n = 0, lymult = 1;
            int layerCnt = series.ClassCnt;
            //* Read the entire data portion of the series at once
            lymult = (layerCnt > 1) ? layerCnt : 1;

            n = series.RowCnt * lymult;
            if (series.InType == 3) n = series.RowCnt;
            string[] strLines = new string[n];
            for (int i = 0; (!fi.EndOfStream && (i < n)); i++)
                strLines[i] = fi.ReadLine();


            int cnt = series.RowCnt;
            if (series.InType == 3)
            {

                // Rows split into eight ranges of cnt / 8, with the last taking the remainder; 20
                // rows give 0-2, 2-4, …, 12-14 and 14-20. With fewer than 8 rows, the first seven
                // ranges are empty and the last task parses everything. Each task writes only its
                // own rows' elements, and Parallel.Invoke returns after every range is done.
                Parallel.Invoke(
                    () => ParallelPartialSeriesProcessType3(series, strLines, 0, cnt / 8),
                    () => ParallelPartialSeriesProcessType3(series, strLines, cnt / 8, cnt / 8 * 2),
                    () => ParallelPartialSeriesProcessType3(series, strLines, cnt / 8 * 2, cnt / 8 * 3),
                    () => ParallelPartialSeriesProcessType3(series, strLines, cnt / 8 * 3, cnt / 8 * 4),
                    () => ParallelPartialSeriesProcessType3(series, strLines, cnt / 8 * 4, cnt / 8 * 5),
                    () => ParallelPartialSeriesProcessType3(series, strLines, cnt / 8 * 5, cnt / 8 * 6),
                    () => ParallelPartialSeriesProcessType3(series, strLines, cnt / 8 * 6, cnt / 8 * 7),
                    () => ParallelPartialSeriesProcessType3(series, strLines, cnt / 8 * 7, cnt)
                );
            }
            else
            {
                Parallel.Invoke(
                    () => ParallelPartialSeriesProcess(series, strLines, 0, cnt / 8),
                    () => ParallelPartialSeriesProcess(series, strLines, cnt / 8, cnt / 8 * 2),
                    () => ParallelPartialSeriesProcess(series, strLines, cnt / 8 * 2, cnt / 8 * 3),
                    () => ParallelPartialSeriesProcess(series, strLines, cnt / 8 * 3, cnt / 8 * 4),
                    () => ParallelPartialSeriesProcess(series, strLines, cnt / 8 * 4, cnt / 8 * 5),
                    () => ParallelPartialSeriesProcess(series, strLines, cnt / 8 * 5, cnt / 8 * 6),
                    () => ParallelPartialSeriesProcess(series, strLines, cnt / 8 * 6, cnt / 8 * 7),
                    () => ParallelPartialSeriesProcess(series, strLines, cnt / 8 * 7, cnt)
                );
            }

        }

        /// <summary>
        /// Write the concentration data series to the series input file.
        /// </summary>
        ///<param name="filePath">Output file path</param>
        public static void WriteToFile(Model model, List<ConcentrationDataSeries> data,
            DataSeriesType type, string filePath, IODiagnostic diag, InputFormat format = InputFormat.EEMS10)
        {
            // A null or empty list writes no file at all, not even a header.
            if ((data == null) || (data.Count == 0))
                return;

            GetFileName(type);
            filePath = CheckFilePath(filePath, m_filename);

            try
            {
                // The file name is lowercased (the folder keeps its case), so on a case-sensitive file
                // system the name on disk can differ from filePath.
                using (StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // The header is built from the first series' Type, not from the type argument,
                    // and includes that series' column headers.
                    fo.WriteLine(FileHeader(model, data, data[0].Type, format));

                    // EEMS85 output omits the series format lines.
                    if (format != InputFormat.EEMS85)
                        data[0].WriteSeriesFormats(fo);

                    // Each series writes its own configuration and rows, in list order.
                    foreach (ConcentrationDataSeries ser in data)
                        ser.WriteToFile(fo);
                }
            }
            catch (Exception e)
            {
                // Write errors are reported with filePath rather than thrown to the caller.
                CommonLib.ShowReadWriteFileError(filePath, e);
            }
        }

        #endregion
    }

    #endregion
}
