/*
 * Loads and saves the settings for high-frequency output and runtime status reporting, moving them
 * between three text input files and the model's JSON input data. ReadSnapshot and WriteSnapshot
 * handle a list of output periods, each with a mid-point date, a duration in hours and an interval
 * in minutes. ReadSubset and WriteSubset handle time-series subsets of grid cells, and ReadSHOW
 * and WriteShow handle the report cell and the frequencies used for status echo. Readers skip
 * blank and comment lines and append parsed records to the model's lists, while writers emit
 * comment header lines followed by data lines. nSnapshots, set by ReadSnapshot, bounds the order
 * check in WriteSnapshot, and the header dictionary keeps the text read from show.inp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Linkages;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Parsed records go into m_model.JsonInputData, not into fields of this class, and the writers
    /// read them back from there.
    /// </summary>
    public class EFDC_Linkage
    {
        protected Model m_model;
        public int ISPPH = 1;
        public int ISRPPH;
        public int IPPHXY = 3;
        //'SED_SST_Lin
        public int[] MTSSTSP;
        public double[][] TSSTRT;
        public double[][] TSSTOP;
        public double LinkFirst;
        public double LinkLast;
        /// <summary>
        /// Count of snapshot periods. ReadSnapshot first sets it from the file's count line and
        /// then replaces it with the size of the Periods list, and WriteSnapshot uses it as the
        /// bound of its order check.
        /// </summary>
        public int nSnapshots;
        /// <summary>
        /// Subset count read from the first data line of the subset file; its current value is
        /// passed to Parse.ParseInt as the fallback.
        /// </summary>
        public int nSubsets;
        /// <summary>
        /// Raw header text per input file name. Only the "show.inp" key is created here, and
        /// ReadSHOW fills it with the lines it read.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        public EFDC_Linkage(Model model)
        {
            m_model = model;
            // The header key must exist before ReadSHOW runs, since ReadSHOW stores the text only
            // when the key is present.
            InitializeHeaderArray();
        }

        public void InitializeHeaderArray()
        {
            // Clearing first lets this be called again to reset the stored text to a single empty
            // entry.
            header.Clear();
            header.Add("show.inp", "");
        }

        /// <summary>
        /// Returns the largest number of output samples among the time-series subsets. Duration is
        /// in hours and Interval in minutes, so Duration * (60 / Interval) counts samples; for
        /// example, a 24-hour subset sampled every 15 minutes gives 24 * 4 = 96. Subsets with
        /// Interval zero or less are skipped, which avoids dividing by zero. With no subsets the
        /// result is 0, and the product is truncated to int when stored.
        /// </summary>
        public int TimeLen()
        {
            var output = 0;
            for (var n = 0; n < m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count; n++)
                if (m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[n].Interval > 0 &&
                    m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[n].Duration *
                    (60 / m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[n].Interval) >
                    output)
                    output = (int)(m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[n].Duration *
                                   (60 / m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[n]
                                       .Interval));
            return output;
        }

        /// <summary>
        /// Reads the snapshots file: the first data line gives the number of periods, and each
        /// following data line holds the Julian mid-point date, the duration and the interval.
        /// Parsed periods are appended to the existing Periods list. A missing file is only logged,
        /// and a read failure is reported through CommonLib.ShowReadWriteFileError.
        /// </summary>
        public void ReadSnapshot(string fileName)
        {
            string szBuf;
            string[] szBufArray;
            int NTmp;

            if (!File.Exists(fileName))
            {
                LimitedLogger.Log($"Warning: The file <{fileName}> does not exist!");
                return;
            }

            try
            {
                // FileShare.ReadWrite lets the file be opened while another process holds it open
                // for writing.
                using (var file = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read,
                           FileShare.ReadWrite)))
                {
                    // Skips blank lines and lines whose first character is a comment marker; if
                    // the stream ends, the last line read is kept even when it is a comment.
                    do
                    {
                        szBuf = file.ReadLine().Trim();
                        if (file.EndOfStream) break;
                    } while (string.IsNullOrEmpty(szBuf) || Parse.Comments.Contains(szBuf[0]));

                    //---  first line of input
                    szBufArray = szBuf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    NTmp = szBufArray.Length;

                    // The first token is the period count; any further tokens on this line are
                    // ignored.
                    nSnapshots = Parse.ParseInt(szBufArray[0]);

                    // Each pass re-splits the current line and, when the count is at least one,
                    // reads that many data lines. A count below one or an empty line ends the
                    // loop.
                    while (!file.EndOfStream)
                    {
                        try
                        {
                            szBufArray = szBuf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            NTmp = szBufArray.Length;

                            if (nSnapshots >= 1 && NTmp >= 1)
                                for (var n = 0; n < nSnapshots; n++)
                                {
                                    // A new period is built for each expected line but is added
                                    // only when the line has at least three tokens, so short lines
                                    // are dropped without an error.
                                    HighFreqPeriod snapshot = new HighFreqPeriod();
                                    do
                                    {
                                        szBuf = file.ReadLine().Trim();
                                        if (file.EndOfStream) break;
                                    } while (string.IsNullOrEmpty(szBuf) || Parse.Comments.Contains(szBuf[0]));

                                    szBufArray = szBuf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    NTmp = szBufArray.Length;

                                    //---  second line of input
                                    if (NTmp > 2)
                                    {
                                        // ParseDblSafe and ParseFltSafe receive the object's
                                        // existing value as the fallback argument.
                                        snapshot.JDate = Parse.ParseDblSafe(szBufArray[0], snapshot.JDate);
                                        snapshot.Duration = Parse.ParseFltSafe(szBufArray[1], snapshot.Duration);
                                        snapshot.Interval = Parse.ParseFltSafe(szBufArray[2], snapshot.Interval);
                                        // JDate is a day offset from BaseDate; for example, JDate
                                        // 10.5 places the period 10 days and 12 hours after
                                        // BaseDate.
                                        snapshot.Time = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(snapshot.JDate);

                                        m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Add(snapshot);
                                    }
                                }
                            else
                                break;
                        }
                        catch (Exception ex)
                        {
                            // An error in one block is logged, and the loop carries on with the
                            // next pass instead of abandoning the file.
                            LimitedLogger.Log($"Error when reading the file <{fileName}>. {ex.Message}");
                        }
                    }

                    // Resetting the counter to the list size makes it match what was actually
                    // stored, including periods present before this call and excluding lines that
                    // were skipped.
                    nSnapshots = m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Count;
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Writes all periods to the snapshots file under a lower-cased file name in the same
        /// folder. Before writing, it compares each period with index 2 up to nSnapshots - 1
        /// against the one before it. If JDate decreases, it shows a message and writes nothing.
        /// </summary>
        public void WriteSnapshot(string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            for (var n = 2; n < nSnapshots; n++)
                if (m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods[n].JDate <
                    m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods[n - 1].JDate)
                {
                    DialogService.Show("Badly formatted Output Snapshots!");
                    return;
                }

            try
            {
                // Only the file-name part is lower-cased, so the directory path keeps its case.
                using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    sw.WriteLine($"C  {"snapshots.inp"} - HIGH FREQUENCY SNAPSHOTS GENERATED BY EEMS - Version: {EFDC_Data.Version}");
                    sw.WriteLine("C  Project: " + m_model.ProjectTitle);
                    sw.WriteLine("C  Comment lines start with  C ");
                    sw.WriteLine("C  ");
                    sw.WriteLine("C  Mid_Pt   Duration  Frequency ");
                    sw.WriteLine("C  Date     (hours)   (minutes) ");
                    // The count line comes from the list itself rather than from nSnapshots, so it
                    // matches the number of rows written below.
                    sw.WriteLine(" {0,1:D} ", m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods.Count);

                    foreach (var linkage in m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods)
                        sw.WriteLine(" {0,11:F5} {1,9:F3} {2,9:F5}",
                            linkage.JDate, linkage.Duration, linkage.Interval);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Reads the runtime status file into RuntimeStatus. Values are taken in order across all
        /// data lines, not per line: ParameterId, HeaderFreq, Ishow, Jshow, EchoFreq. They may
        /// therefore be split over several lines, and tokens beyond the fifth are ignored. Every
        /// line read is also kept as text and, minus its last two lines, stored under the
        /// "show.inp" header key.
        /// </summary>
        public void ReadSHOW(string fileName)
        {
            string szBuf;
            string[] szBufArray;
            int NTmp;

            if (!File.Exists(fileName))
            {
                LimitedLogger.Log($"Warning: The file <{Path.GetFileName(fileName)}> does not exist!");
                return;
            }

            // Defaults are set first so that fields the file does not supply keep these numbers.
            // They agree with WriteShow's rule HeaderFreq = 20 × EchoFreq, since 20 × 50 = 1000.
            m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId = 3;
            m_model.JsonInputData.RunControl.RuntimeStatus.HeaderFreq = 1000;
            m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq = 50;

            // inum counts tokens across all lines and selects the field that the next token goes
            // to.
            var inum = 0;
            var headerTxt = new List<string>();

            try
            {
                using (var file = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read,
                           FileShare.ReadWrite)))
                {
                    header["show.inp"] = string.Empty;


                    while (!file.EndOfStream)
                    {
                        var fullLine = file.ReadLine();
                        szBuf = fullLine.Trim();
                        // The untrimmed line is kept, so the stored header text preserves its
                        // original spacing.
                        headerTxt.Add(fullLine);
                        // The final line is parsed even when it is blank or a comment, because the
                        // skip applies only while more lines remain.
                        if (!file.EndOfStream && (string.IsNullOrEmpty(szBuf) || Parse.Comments.Contains(szBuf[0]))) continue;

                        try
                        {
                            szBufArray = szBuf.Trim().Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            NTmp = szBufArray.Length;

                            if (NTmp == 0) continue;

                            // inum keeps growing past 4, so later tokens fall through the switch
                            // without effect.
                            for (int n = 0; n < NTmp; inum++, n++)
                                switch (inum)
                                {
                                    case 0:
                                        m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId =
                                            szBufArray[n].ParseTo(0);
                                        break;
                                    case 1:
                                        m_model.JsonInputData.RunControl.RuntimeStatus.HeaderFreq =
                                            szBufArray[n].ParseTo(0L);
                                        break;
                                    case 2:
                                        m_model.JsonInputData.RunControl.RuntimeStatus.Ishow =
                                            szBufArray[n].ParseTo(0);
                                        break;
                                    case 3:
                                        m_model.JsonInputData.RunControl.RuntimeStatus.Jshow =
                                            szBufArray[n].ParseTo(0);
                                        break;
                                    case 4:
                                        m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq =
                                            szBufArray[n].ParseTo(0L);
                                        break;
                                }
                        }
                        catch (Exception ex)
                        {
                            LimitedLogger.Log($"Error when reading the file <{Path.GetFileName(fileName)}>. {ex.Message}");
                            continue;
                        }
                    }
                }

                // Drops the last two collected lines. If fewer than two lines were read, RemoveAt
                // throws and the outer handler reports the error.
                headerTxt.RemoveAt(headerTxt.Count - 1);
                headerTxt.RemoveAt(headerTxt.Count - 1);

                // The kept lines are rejoined with the platform newline.
                if (header.ContainsKey("show.inp")) header["show.inp"] = string.Join(Environment.NewLine, headerTxt.ToArray());
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }


        /// <summary>
        /// Writes show.inp in destinationFolder after first adjusting RuntimeStatus in the model: a
        /// bad report cell is replaced, EchoFreq is raised to at least 1, and HeaderFreq is
        /// recomputed. Nothing is written when the grid is not ready.
        /// </summary>
        public void WriteShow(string destinationFolder, string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady) return;
            // Only the file name is lower-cased; destinationFolder is used as given.
            var realFileName = Path.Combine(destinationFolder, fileName.ToLower());

            try
            {
                using (var sw = new StreamWriter(realFileName, false))
                {
                    sw.WriteLine("C  show.inp - OUTPUT INFO - Version: " + EFDC_Data.Version);
                    sw.WriteLine("C  Project: " + m_model.ProjectTitle);
                    sw.WriteLine("C ");
                    sw.WriteLine("C   NSTYPE    NSHOWR    ISHOWC    JSHOWC");
                    sw.WriteLine("C  ");
                    sw.WriteLine("C   ZSSMIN    ZSSMAX   SSALMAX");

                    var cellSelected = false;
                    // The report cell is kept only if Ishow lies in 1..IC, Jshow lies in 1..JC,
                    // and the grid returns an active cell there.
                    if (m_model.JsonInputData.RunControl.RuntimeStatus.Ishow >= 1 &&
                        m_model.JsonInputData.RunControl.RuntimeStatus.Ishow <= m_model.Grid.IC)
                        if (m_model.JsonInputData.RunControl.RuntimeStatus.Jshow >= 1 &&
                            m_model.JsonInputData.RunControl.RuntimeStatus.Jshow <= m_model.Grid.JC)
                        {
                            var curCell =
                                m_model.Grid.Cell(m_model.JsonInputData.RunControl.RuntimeStatus.Ishow,
                                    m_model.JsonInputData.RunControl.RuntimeStatus.Jshow);
                            if (curCell != null && curCell.IsActive) cellSelected = true;
                        }

                    if (!cellSelected)
                    {
                        LimitedLogger.Log("Bad cell pointer for the runtime status reporting (SHOW.INP).  Resetting");


                        // Falls back to the deepest cell, storing its Col as Ishow and its Row as
                        // Jshow. The strict comparison keeps the first cell met among equal
                        // depths, and if no cell has positive depth the old indices remain.
                        var dMax = 0.0f;
                        foreach (var cell in m_model.Grid.Cells)
                            if (cell.Depth > dMax)
                            {
                                dMax = cell.Depth;
                                m_model.JsonInputData.RunControl.RuntimeStatus.Ishow = cell.Col;
                                m_model.JsonInputData.RunControl.RuntimeStatus.Jshow = cell.Row;
                            }
                    }

                    // EchoFreq below 1 is raised to 1, so the HeaderFreq computed next is at least
                    // 20.
                    if (m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq < 1)
                        m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq = 1;

                    // HeaderFreq is always derived here, overriding any value read from the file;
                    // for example, EchoFreq 50 gives 1000.
                    m_model.JsonInputData.RunControl.RuntimeStatus.HeaderFreq =
                        m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq * 20;
                    // The five values are written in the order in which ReadSHOW assigns them by
                    // token position.
                    sw.WriteLine(" {0,9:D} {1,9} {2,9:D} {3,9:D} {4,9}",
                        m_model.JsonInputData.RunControl.RuntimeStatus.ParameterId,
                        m_model.JsonInputData.RunControl.RuntimeStatus.HeaderFreq,
                        m_model.JsonInputData.RunControl.RuntimeStatus.Ishow,
                        m_model.JsonInputData.RunControl.RuntimeStatus.Jshow,
                        m_model.JsonInputData.RunControl.RuntimeStatus.EchoFreq);
                }
            }
            catch (Exception ex)
            {
                // The error report names fileName, not the combined path that was opened.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }


        /// <summary>
        /// Reads the subset file: a subset count, then for each subset a header line and its
        /// location lines. Subsets are appended to the model's TimeSeries.Subsets list. Each
        /// location is resolved against the grid and stored as a column and row, with a name built
        /// from the rest of the line. A missing file is logged, and other failures go to
        /// CommonLib.ShowReadWriteFileError.
        /// </summary>
        public void ReadSubset(string fileName)
        {
            string szBuf;
            string[] szBufArray;
            int NTmp;

            var szTitle = "";
            var isCell = 0;


            if (!File.Exists(fileName))
            {
                LimitedLogger.Log($"Warning: The file <{fileName}> does not exist!");
                return;
            }

            try
            {
                using (var file = new StreamReader(fileName))
                {
                    do
                    {
                        // The null-conditional call turns a read past the end into a null line,
                        // which the empty checks below treat as no more data.
                        szBuf = file.ReadLine()?.Trim();
                        if (file.EndOfStream) break;
                    } while (string.IsNullOrEmpty(szBuf) || Parse.Comments.Contains(szBuf[0]));

                    // A file with no data lines leaves the model unchanged.
                    if (string.IsNullOrEmpty(szBuf)) return;

                    //---  first line of input
                    szBufArray = szBuf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    NTmp = szBufArray.Length;
                    if (NTmp < 1) return;

                    nSubsets = Parse.ParseInt(szBufArray[0], nSubsets);

                    // Reading stops early, leaving fewer subsets than counted, when a header line
                    // comes back empty.
                    for (var subSetId = 0; subSetId < nSubsets; subSetId++)
                    {
                        //---  asummed input second line
                        do
                        {
                            szBuf = file.ReadLine()?.Trim();
                            if (file.EndOfStream) break;
                        } while (string.IsNullOrEmpty(szBuf) || Parse.Comments.Contains(szBuf[0]));

                        if (string.IsNullOrEmpty(szBuf)) break;

                        szBufArray = szBuf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        NTmp = szBufArray.Length;

                        TimeSeriesSubset subset = new TimeSeriesSubset();

                        int ncell = 0;

                        // A header needs at least six tokens: ordinal (ignored), location flag,
                        // JDate, duration, interval and cell count. With fewer tokens the subset
                        // is not added and ncell stays 0, so no location lines are consumed for
                        // it.
                        if (NTmp > 5)
                        {
                            // isCell is declared outside the loop, so its value persists into
                            // later subsets until it is reassigned.
                            isCell = Parse.ParseInt(szBufArray[1], isCell);
                            subset.JDate = Parse.ParseDblSafe(szBufArray[2], subset.JDate);
                            subset.Duration = Parse.ParseFltSafe(szBufArray[3], subset.Duration);
                            subset.Interval = Parse.ParseFltSafe(szBufArray[4], subset.Interval);
                            ncell = Parse.ParseInt(szBufArray[5]);
                            subset.Time = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(subset.JDate);

                            m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Add(subset);
                        }

                        // Each expected location line is read in turn. Lines with fewer than two
                        // tokens, or that map to no grid cell, are dropped, so a subset can end up
                        // with fewer cells than ncell while X, Y and Names stay the same length.
                        for (var n = 0; n < ncell; n++)
                        {
                            //---  assumed input format line
                            do
                            {
                                szBuf = file.ReadLine()?.Trim();
                                if (file.EndOfStream) break;
                            } while (string.IsNullOrEmpty(szBuf) || Parse.Comments.Contains(szBuf[0]));

                            //---  assumed input format line
                            if (!string.IsNullOrEmpty(szBuf))
                            {
                                //---  assumed input format line
                                var tokens = InputUtilities.ParseDataLine(szBuf, out szBufArray, out szTitle);
                                if (tokens > 1)
                                {
                                    // A flag of 1 means the first two tokens are I,J indices; any
                                    // other value treats them as X,Y coordinates and looks them up
                                    // with the double overload of Grid.Cell.
                                    if (isCell == 1)
                                    {
                                        var ic = Parse.ParseInt(szBufArray[0]);
                                        var jc = Parse.ParseInt(szBufArray[1]);

                                        var cell = m_model.Grid.Cell(ic, jc);
                                        if (cell != null)
                                        {
                                            subset.Cells.X.Add(ic);
                                            subset.Cells.Y.Add(jc);
                                            // The name is every token after the first two, joined
                                            // by single spaces, and it replaces the title returned
                                            // by ParseDataLine.
                                            szTitle = string.Join(" ", szBufArray.Skip(2));
                                            subset.Cells.Names.Add(szTitle);
                                        }
                                    }
                                    else
                                    {
                                        var xCoord = Parse.ParseDblSafe(szBufArray[0]);
                                        var yCoord = Parse.ParseDblSafe(szBufArray[1]);
                                        var cell = m_model.Grid.Cell(xCoord, yCoord);
                                        if (cell != null)
                                        {
                                            // Coordinates are converted to the containing cell's
                                            // Col and Row, so both branches store indices.
                                            subset.Cells.X.Add(cell.Col);
                                            subset.Cells.Y.Add(cell.Row);
                                            szTitle = string.Join(" ", szBufArray.Skip(2));
                                            subset.Cells.Names.Add(szTitle);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }


        /// <summary>
        /// Writes all subsets to the subset file under a lower-cased file name, with a header line
        /// for each subset and one line per location. Nothing is written when the grid is not
        /// ready.
        /// </summary>
        public void WriteSubset(string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            if (!m_model.Grid.IsReady) return;
            try
            {
                using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    sw.WriteLine($"*  subset.inp - SUBSETS FOR HIGH FREQUENCY OUTPUT - Version: {EFDC_Data.Version}");
                    sw.WriteLine("*  Project: " + m_model.ProjectTitle);
                    sw.WriteLine("* ");
                    sw.WriteLine("*  Records contain indices (i,j) or coordinates (X,Y) of cells");
                    sw.WriteLine("*  for high frequency exporting time series data");
                    sw.WriteLine("* ");
                    sw.WriteLine("* NSUBSET    : Total number of Subsets ");
                    sw.WriteLine("*");
                    sw.WriteLine("* ISUBSET    : Ordinal number of a Subset ");
                    sw.WriteLine("*");
                    sw.WriteLine("* IJHFRE     : Option for cell indices ");
                    sw.WriteLine("*            : 1 for (I,J); 0 for (X,Y)");
                    sw.WriteLine("*");
                    sw.WriteLine("* HFREDAYBG  : Julian Begin day for high frequency output");
                    sw.WriteLine("*");
                    sw.WriteLine("* HFREDUR    : Duration in hour for high frequency output");
                    sw.WriteLine("*");
                    sw.WriteLine("* HFREMIN    : Frequency of output in minute");
                    sw.WriteLine("*");
                    sw.WriteLine("* NPNT       : Number of cells for high frequency output");
                    sw.WriteLine("*");
                    sw.WriteLine("*****************************************************************");
                    sw.WriteLine("* NSUBSET");
                    sw.WriteLine(" {0,5:D}", m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count);

                    int iSub = 0;
                    foreach (TimeSeriesSubset subSet in m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets)
                    {
                        iSub++;
                        sw.WriteLine("* ISUBSET  IJHFRE HFREDAYBG   HFREDUR   HFREMIN    NPNT");
                        // IJHFRE is always written as 0, so locations go out as cell-centre
                        // coordinates and ReadSubset maps them back through the coordinate lookup.
                        // JDate is written with five decimal digits, as in the snapshots file.
                        sw.WriteLine(" {0,8:D} {1,7:D} {2,9:F5} {3,9:F3} {4,9:F3} {5,7:D}",
                            iSub, 0, subSet.JDate, subSet.Duration, subSet.Interval, subSet.Cells?.Names.Count ?? 0);
                        sw.WriteLine("* Locations:");
                        sw.WriteLine("*     x           y");
                        // The location count comes from Names, and the loop indexes X and Y by the
                        // same position, relying on the three lists having equal length as
                        // ReadSubset keeps them.
                        int ncells = subSet.Cells?.Names.Count ?? 0;
                        for (int n = 0; n < ncells; n++)
                        {
                            int ic = subSet.Cells.X[n];
                            int jc = subSet.Cells.Y[n];
                            // Stored indices are turned back into cell-centre coordinates Xc and
                            // Yc. If no cell exists there, 0,0 is written so that the number of
                            // location lines still matches NPNT.
                            var cell = m_model.Grid.Cell(ic, jc);
                            if (cell != null)
                                sw.Write(" {0,12:F5} {1,12:F5}", cell.Xc, cell.Yc);
                            else
                                sw.Write(" {0,12:F5} {1,12:F5}", 0.0, 0.0);

                            // The name follows the coordinates on the same line, and ReadSubset
                            // reads every token after the second as the name.
                            sw.WriteLine(" {0}", subSet.Cells.Names[n]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Converts Linkages.Explorer.Interval, given in minutes, into steps per RefTimePeriod,
        /// which is treated as seconds. For example, RefTimePeriod 86400 and Interval 15 give 86400
        /// / 900 = 96. The quotient is rounded half away from zero and held at 1 or more.
        /// </summary>
        public int GetNPPPH()
        {
            double dt = m_model.JsonInputData.Linkages.Explorer.Interval;  // in minutes
            double pp = m_model.JsonInputData.RunControl.Timing.RefTimePeriod;
            // Check for valid dt
            if (dt <= 0)
            {
                // An interval of zero or less returns 0 instead of dividing by zero.
                return 0;
            }

            // Convert dt from minutes to seconds
            double dtSeconds = dt * 60;

            // Calculate the number of time steps per period
            return Math.Max(1, (int)Math.Round(pp / dtSeconds, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Inverse of GetNPPPH: it sets Interval to RefTimePeriod / value seconds, expressed in
        /// minutes. For example, 86400 and 96 give 900 s, or 15 minutes, which GetNPPPH maps back
        /// to 96.
        /// </summary>
        public void SetNPPPH(int value)
        {
            double pp = m_model.JsonInputData.RunControl.Timing.RefTimePeriod;

            // A value of 0 or less stores Interval 0, which GetNPPPH then reports as 0.
            if (value <= 0)
            {
                m_model.JsonInputData.Linkages.Explorer.Interval = 0;
                return;
            }

            // Calculate dt in seconds
            double dtSeconds = pp / value;

            // Convert dt from seconds to minutes
            double dtMinutes = dtSeconds / 60.0;

            // Update the Dt property
            m_model.JsonInputData.Linkages.Explorer.Interval = dtMinutes;
        }

    }
}
