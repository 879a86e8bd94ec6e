/*
 * Holds per-cell weighting factors that share a set of station data series among grid cells, with
 * one set of factors for each time period. Weights can be computed by inverse distance from
 * station positions (ComputeMap), read from weighting-map files whose layout is chosen by a
 * version found in the header (ReadFromFile, ReadFromFile72), or written back out (WriteToFiles).
 * Station coordinates are loaded from and saved to sections of an INI-style control file.
 * Assigning Grid, TimeCount or StationCount reallocates every array through ResizeArray and
 * discards the held weights, so counts and grid must be set before weights, times or scales are
 * filled.
 */
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Data;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.SystemHelpers;
using System.Drawing;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Weights for cell id N are stored at index N-1 of each inner array, and slot 0 of the second
    /// dimension receives the per-cell sum of the station slots when weights are computed or read.
    /// </summary>
    public class EFDC_Weight
    {
        #region Variables

        /// <summary>
        /// Set only by ReadFromFile from the file header, where it picks the block reader; it keeps
        /// its prior value when no version line is found.
        /// </summary>
        protected int m_Ver;
        protected Grid m_Grid;
        protected Timing m_timing;
        protected int m_StnCnt;
        protected int m_TimeCnt;
        protected int m_CellCnt;
        /// <summary>
        /// Row 0 holds each period's begin time and row 1 its end time, with one column per period.
        /// </summary>
        protected double[,] m_Times;
        /// <summary>
        /// Indexed [station, period]; ComputeMap multiplies each station's distance factor by this
        /// scale, and a NaN scale drops that station for that period.
        /// </summary>
        protected float[,] m_WScales;
        protected float[,][] m_Weights; //first dimension: time index; second dimension: 0 output, 1-m stations; third dimension: cellId
        /// <summary>
        /// Exponent applied to the inverse distance in ComputeMap, so the default of 2 gives
        /// inverse-square weighting.
        /// </summary>
        protected float m_Power = 2.0f;

        protected IEnumerable<DataSeries> m_series; //all weighting stations
        public IEnumerable<DataSeries> DataSeries { get => m_series; }

        protected Pen m_line = new Pen(Color.Black, 1.0f);

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Starts with one period in which every slot, including the sum slot 0, holds 1/stnCnt;
        /// with four stations each holds 0.25. A stnCnt of zero makes the float division give
        /// infinity rather than throw.
        /// </summary>
        public EFDC_Weight(Grid grid, Timing timing, int stnCnt, IEnumerable<DataSeries> series)
        {
            m_StnCnt = stnCnt;
            m_TimeCnt = 1;
            m_Grid = grid;
            m_timing = timing;
            m_CellCnt = grid.LC;
            // ResizeArray reads the run start and end through m_Grid.Model, so m_Grid has to be
            // assigned before this call.
            ResizeArray();

            float ave = 1.0f / stnCnt;
            for (int i = 0; i <= m_StnCnt; i++)
                for (int j = 0; j < m_CellCnt; j++)
                    m_Weights[0, i][j] = ave;

            m_series = series;
        }

        /// <summary>
        /// Resizes the time table to 2 by m_TimeCnt; only with a single period are its bounds reset
        /// to the run's start and end times, and otherwise the values left by Resize2D are kept.
        /// </summary>
        public void UpdateTimes(Model model)
        {
            m_timing = model.Timing;
            ArrayResize.Resize2D(ref m_Times, 2, m_TimeCnt);
            if (m_TimeCnt == 1)
            {
                m_Times[0, 0] = model.JsonInputData.RunControl.Timing.StartTime;
                m_Times[1, 0] = model.JsonInputData.RunControl.Timing.EndTime;
            }
        }

        public float Power
        {
            set => m_Power = value;
            get => m_Power;
        }

        public int Version { get { return m_Ver; } }

        public double[,] Times
        {
            set => m_Times = value;
            get => m_Times;
        }

        public float[,] WScales
        {
            set => m_WScales = value;
            get => m_WScales;
        }

        /// <summary>
        /// Reallocating here replaces all weights with zero-filled arrays sized to the new cell
        /// count; UpdateCellIndices is the path that carries existing weights over.
        /// </summary>
        public Grid Grid
        {
            set
            {
                m_Grid = value;
                m_CellCnt = m_Grid.LC;
                ResizeArray();
            }
            get => m_Grid;
        }

        /// <summary>
        /// Every assignment reallocates, and ResizeArray raises values below 1 to 1; the block
        /// readers assign 0 first and then the parsed count, so the arrays end up sized to the
        /// count in the file.
        /// </summary>
        public int TimeCount
        {
            set
            {
                m_TimeCnt = value;
                ResizeArray();
            }
            get => m_TimeCnt;
        }

        /// <summary>
        /// After reallocation only period 0 is refilled with the even share 1/n, in all n+1 slots;
        /// any further periods stay at zero.
        /// </summary>
        public int StationCount
        {
            set
            {
                m_StnCnt = value;
                ResizeArray();

                float ave = 1.0f / m_StnCnt;
                for (int i = 0; i <= m_StnCnt; i++)
                    for (int j = 0; j < m_CellCnt; j++)
                        m_Weights[0, i][j] = ave;
            }
            get => m_StnCnt;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Rebuilds the weight arrays from scratch for the current period, station and cell counts,
        /// resizes the time and scale tables to match, and restores the run window when there is a
        /// single period.
        /// </summary>
        private void ResizeArray()
        {
            if (m_TimeCnt < 1) m_TimeCnt = 1;

            // One slot more than the station count, because slot 0 carries the per-cell sum.
            m_Weights = new float[m_TimeCnt, m_StnCnt + 1][];

            ArrayResize.Resize2D(ref m_Times, 2, m_TimeCnt);
            if (m_TimeCnt == 1)
            {
                m_Times[0, 0] = m_Grid.Model.JsonInputData.RunControl.Timing.StartTime;
                m_Times[1, 0] = m_Grid.Model.JsonInputData.RunControl.Timing.EndTime;
            }

            ArrayResize.Resize2D(ref m_WScales, m_StnCnt, m_TimeCnt);

            for (int i = 0; i < m_TimeCnt; i++)
            {
                for (int j = 0; j <= m_StnCnt; j++)
                {
                    // Fresh arrays are zero-filled; callers that want the even share fill it in
                    // afterwards.
                    m_Weights[i, j] = new float[m_CellCnt];
                }
            }
        }

        /// <summary>
        /// Reorders every period's and station's weights to the grid's current cell indices after
        /// a grid change; added cells get the even share 1/stnCnt that the constructor starts with.
        /// </summary>
        public void UpdateCellIndices()
        {
            float ave = 1.0f / m_StnCnt;
            for (int i = 0; i < m_Weights.GetLength(0); i++)
                for (int j = 0; j < m_Weights.GetLength(1); j++)
                    m_Grid.UpdateCellArray(ref m_Weights[i, j], ave);
            // The cell count is updated only after every array has been remapped, so range checks
            // in Weights and the readers use the new grid size.
            m_CellCnt = m_Grid.LC;
        }

        /// <summary>
        /// Returns the stored array itself rather than a copy, so writes through it change the held
        /// weights; stnId 0 gives the sum slot, and an out-of-range index gives null.
        /// </summary>
        public float[] Weights(long timeId, int stnId)
        {
            float[] rlt = null;
            if (timeId >= 0 && timeId < m_TimeCnt && stnId >= 0 && stnId <= m_StnCnt)
                rlt = m_Weights[timeId, stnId];
            return rlt;
        }

        /// <summary>
        /// Times before the first begin map to period 0 and times after the last end map to the
        /// last period; otherwise the first period whose closed window holds the time wins. With
        /// periods [0,10] and [20,30], 5 gives period 0, 35 gives period 1, and 15 falls in no
        /// window and gives null. Any exception, such as a bad stnId, is swallowed and also gives
        /// null.
        /// </summary>
        public float[] Weights(double timeValue, int stnId)
        {
            float[] rlt = null;
            try
            {
                if (m_TimeCnt > 0)
                {
                    if (timeValue < m_Times[0, 0]) return m_Weights[0, stnId];

                    if (timeValue > m_Times[1, m_TimeCnt - 1]) return m_Weights[m_TimeCnt - 1, stnId];

                    for (int i = 0; i < m_TimeCnt; i++)
                        if (timeValue >= m_Times[0, i] && timeValue <= m_Times[1, i]) return m_Weights[i, stnId];
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
            return rlt;
        }

        /// <summary>
        /// For each cell and each period, station weights are (1/d)^Power times the station scale,
        /// then divided by their total. With Power 2, distances 1 and 2 give 1 and 0.25, and with
        /// scales of 1 the weights become 0.8 and 0.2. stationSeries must yield at most m_StnCnt
        /// items, because dist is sized by that count, and the results land in m_Weights by cell
        /// id.
        /// </summary>
        public void ComputeMap(Model model, IEnumerable<DataSeries> stationSeries)
        {
            double[] dist = new double[m_StnCnt];
            double[] wt = new double[m_StnCnt];
            int cnt = 0;
            double xt, yt, x, y, dd;

            EVRALIX.Data.InputDataModels.CoordinateSystem coor_system = model.JsonInputData.CoordinateSystems.Horizontal;
            foreach (Cell cl in model.Grid.Cells)
            {
                // Cell IDs start at 1, while the weight arrays start at 0.
                int id = cl.ID - 1;

                int i = 0;
                foreach (var ds in stationSeries)
                {
                    // A station without a resolvable position gets a zero factor, so it never
                    // takes weight for this cell.
                    if (coor_system.PositionOf(ds.Station) is { } pos)
                    { xt = pos.Item1; yt = pos.Item2; }
                    else { dist[i++] = 0.0; continue; }
                    x = cl.Xc - xt;
                    y = cl.Yc - yt;
                    dd = Math.Sqrt(x * x + y * y);
                    // A station at zero distance gives 1/0, which is positive infinity in double
                    // arithmetic and is handled by the check below.
                    dist[i++] = Math.Pow(1 / dd, m_Power);
                }
                // A station on the cell centre takes the whole cell.
                if (dist.Any(d => double.IsInfinity(d)))
                    for (i = 0; i < m_StnCnt; i++) dist[i] = double.IsInfinity(dist[i]) ? 1.0 : 0.0;
                for (int j = 0; j < m_TimeCnt; j++)   // factor not sum to one, weights in mass balance are not sum to one
                {
                    // The total covers only stations with a usable scale; with no scale table, or
                    // a NaN scale, the station's weight is set to zero.
                    double total = 0.0;
                    for (i = 0; i < m_StnCnt; i++)
                    {
                        if (m_WScales != null && !float.IsNaN(m_WScales[i, j]))
                        {
                            wt[i] = dist[i] * m_WScales[i, j];
                            total += wt[i];
                        }
                        else wt[i] = 0.0;
                    }
                    // Slot 0 is rebuilt as the sum of the normalised weights. A station whose
                    // stored weight is already NaN is skipped and keeps NaN, which can leave the
                    // sum below 1 and gets the cell counted.
                    if (total > 0)
                    {
                        m_Weights[j, 0][id] = 0f;
                        for (i = 0; i < m_StnCnt; i++)
                        {
                            if (m_Weights != null && m_Weights[j, i + 1] != null && !float.IsNaN(m_Weights[j, i + 1][id]))
                            {
                                m_Weights[j, i + 1][id] = (float)(wt[i] / total);
                                m_Weights[j, 0][id] = m_Weights[j, 0][id] + m_Weights[j, i + 1][id];
                            }
                        }
                        // The sum is rounded to four decimals before the 0.001 tolerance check, so
                        // float rounding alone does not trip the warning.
                        m_Weights[j, 0][id] = (float)Math.Round(m_Weights[j, 0][id], 4);
                        if (Math.Abs(m_Weights[j, 0][id] - 1.0) > 0.001)
                        {
                            // cnt is not cleared between cells or periods, so each warning after a
                            // period reports the running total counted so far.
                            cnt++;
                        }                        
                    }
                    else
                    {
                        // When no station has a usable factor, every slot, the sum included, is
                        // set to zero for this cell and period.
                        for (i = 0; i <= m_StnCnt; i++)
                        {
                            if (m_Weights != null && m_Weights[j, i] != null && !float.IsNaN(m_Weights[j, i][id]))
                            {
                                m_Weights[j, i][id] = 0f;
                            }
                        }
                    }

                    if (cnt > 0)
                    {
                        LimitedLogger.Log($"Warning: Weighting factors for {cnt} cells at time {j} do not add up to 1!");
                    }
                }
            }
        }

        /// <summary>
        /// Reads station coordinates from EFDC.EE, or from EFDC.DS when the first is absent, taking
        /// one section per series named Section plus a 1-based index in series order. It does
        /// nothing if neither file exists or model is null.
        /// </summary>
        public void ReadFromEFDC_EE(string folder, Model model, IEnumerable<DataSeries> series, string Section)
        {
            string xControlFile = System.IO.Path.Combine(folder, "EFDC.EE");
            if (!File.Exists(xControlFile))
            {
                xControlFile = System.IO.Path.Combine(folder, "EFDC.DS");
            }
            if (!File.Exists(xControlFile) || model == null) return;

            var ini = new IniFile(xControlFile);

            int i = 0;
            foreach (DataSeries ts in series)
            {
                try
                {
                    var data = ini.ReadSection(Section + (i + 1).ToString().ToString());

                    try
                    {
                        // Each value falls back to the station's current coordinate, or to 0 when
                        // that is unset; the key names match those SaveToEFDC_EE writes.
                        ts.Station = GeoreferencedCoordinate.FromFile(
                              Parse.ParseDblSafe(data["Longtitude"].Trim(), ts.Station.Longitude.GetValueOrDefault(), "")
                            , Parse.ParseDblSafe(data["Latitude"].Trim(), ts.Station.Latitude.GetValueOrDefault(), "")
                            , Parse.ParseDblSafe(data["X_UTM"].Trim(), ts.Station.X.GetValueOrDefault(), "")
                            , Parse.ParseDblSafe(data["Y_UTM"].Trim(), ts.Station.Y.GetValueOrDefault(), "")
                            , ts.Station.UtmZone);
                    }
                    catch
                    {
                        // If building the coordinate throws, the station is placed at the centre
                        // of the grid's extent, converted to longitude and latitude by the model.
                        double x = (model.Grid.Xmax + model.Grid.Xmin) / 2.0;
                        double y = (model.Grid.Ymax + model.Grid.Ymin) / 2.0;
                        model.ModelToGeo(x, y, out double lon, out double lat);
                        ts.Station = new GeoreferencedCoordinate(lon, lat, x, y, ts.Station.UtmZone);
                    }
                }
                catch (Exception ex)
                {
                    LimitedLogger.Log(ex);
                }
                // The index advances even after a failure, so later series still read their own
                // numbered sections.
                i++;
            }
            ini.Dispose();
        }

        /// <summary>
        /// Writes one numbered section per series with the keys ReadFromEFDC_EE reads, writing 0
        /// for unset coordinates; the caller owns and closes the writer.
        /// </summary>
        public void SaveToEFDC_EE(StreamWriter fo, Model model, IEnumerable<DataSeries> series, string Section)
        {
            int i = 0;
            foreach (var ts in series)
            {
                try
                {
                    fo.WriteLine("[{0}]", Section + (i + 1).ToString());
                    fo.WriteLine("X_UTM={0}", ts.Station.X.GetValueOrDefault());
                    fo.WriteLine("Y_UTM={0}", ts.Station.Y.GetValueOrDefault());
                    fo.WriteLine("Latitude={0}", ts.Station.Latitude.GetValueOrDefault());
                    fo.WriteLine("Longtitude={0}", ts.Station.Longitude.GetValueOrDefault());
                }
                catch (Exception ex)
                {
                    LimitedLogger.Log(ex);
                }
                i++;
            }
        }

        /// <summary>
        /// Reads a single-period map with no version handling: leading lines starting with "c" in
        /// either case are skipped, then rows are read until a blank line or end of file. Each row
        /// holds a first token that is ignored, then I, J and one weight per station. It returns
        /// false only when the file is missing.
        /// </summary>
        public bool ReadFromFile72(Grid grid, int stnCnt, string fileName)
        {
            if (!File.Exists(fileName)) return false;

            m_StnCnt = stnCnt;
            // m_StnCnt is set first because the Grid setter sizes the station slots from it, and
            // the arrays come back zero-filled.
            this.Grid = grid;

            int col = 0, row = 0, id, i;
            int tID = 0;
            string[] strs;

            string strData = "";

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        strData = fi.ReadLine();
                        // A file holding only comment lines counts as read, leaving all weights at
                        // zero.
                        if (strData == null) return true;
                    } while (strData.ToLower().StartsWith("c")); //ignore comment lines

                    while (strData != "" && strData != null)
                    {
                        if (strData != null)
                        {
                            try
                            {
                                strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                if (strs.Length >= m_StnCnt + 3)
                                {
                                    col = Parse.ParseInt(strs[1], col);
                                    row = Parse.ParseInt(strs[2], row);

                                    id = m_Grid.Sub2Ind(col, row);
                                    // Sub2Ind results outside 1..cell count are dropped, so rows
                                    // for cells absent from the grid change nothing.
                                    if (id > 0 && id <= m_CellCnt)
                                    {
                                        m_Weights[tID, 0][id - 1] = 0;
                                        for (i = 0; i < m_StnCnt; i++)
                                        {
                                            m_Weights[tID, i + 1][id - 1] = Parse.ParseFltSafe(strs[i + 3], m_Weights[tID, i + 1][id - 1]);
                                            m_Weights[tID, 0][id - 1] += m_Weights[tID, i + 1][id - 1];
                                        }
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                DialogService.Show("Reading failed because " + ex.Message + " , please try again later.");
                            }
                        }

                        strData = fi.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            return true;
        }

        /// <summary>
        /// Scans header lines for a version, then passes the first non-empty line not starting with
        /// a comment character to the reader chosen by that version. Lines are trimmed and
        /// upper-cased first, so that line reaches the reader upper-cased.
        /// </summary>
        public bool ReadFromFile(Model model, int stnCnt, string fileName)
        {
            string[] strs;

            string strData = "";

            int pos;

            if (!File.Exists(fileName)) return false;

            m_StnCnt = stnCnt;

            this.Grid = model.Grid;

            try
            {
                using (StreamReader fi = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        strData = fi.ReadLine();

                        if (strData == null) return true;

                        strData = strData.Trim().ToUpper();
                        // Takes the integer part of the text after "VER=", found only past
                        // position 0; "C VER=82" gives 82 and selects the version-82 reader.
                        if (strData.IndexOf("VER=") > 0)
                        {
                            strs = System.Text.RegularExpressions.Regex.Split(strData, "VER=");
                            if (strs != null)
                            {
                                m_Ver = (int)Parse.ParseFltSafe(strs[1], 0.0f);
                            }
                        }
                        if (strData.ToUpper().Contains("EEMS - VERSION"))
                        {
                            pos = strData.IndexOf(":");
                            if (pos > 0)
                            {
                                // The value after the colon is multiplied by 1000, so a version of
                                // 10.2 becomes 10200, which also selects the version-82 reader.
                                m_Ver = (int)(Parse.ParseFltSafe(strData.Substring(pos + 1).Trim().ToString(), m_Ver) * 1000);
                            }
                        }
                    } while (string.IsNullOrEmpty(strData) || Parse.Comments.Contains(strData[0])); //ignore comment lines

                    // Versions of 82 and above use ReadBlockMapVer82, 80 and 81 use
                    // ReadBlockMapVer80, and anything lower, including the unset default of 0,
                    // uses ReadBlockMapVer7x.
                    if (m_Ver >= 82)
                        ReadBlockMapVer82(model, strData, fi);
                    else if (m_Ver >= 80)
                        ReadBlockMapVer80(model, strData, fi);
                    else
                        ReadBlockMapVer7x(model, strData, fi);
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
            return true;
        }

        /// <summary>
        /// Takes the first data line, decides whether it is a period count, and fills each period's
        /// bounds and station scales from one line per period.
        /// </summary>
        private void ReadBlockMapVer80(Model model, string strData, StreamReader fi)
        {
            int i, j;
            string[] strs;
            bool mapEqualToTimeSeries = false;
            double xv;


            if (strData == null || strData == "") return;

            try
            {
                double time1, time2;

                TimeCount = 0;
                strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // The first line counts as a period count when it has at most stnCnt+2 tokens or
                // its fifth token is not a number. With three stations, a line "2" has one token
                // and means two periods, while "1 5 7 0.2 0.3 0.5" has six tokens with a numeric
                // fifth and is treated as a cell row of a single period.
                if (strs.Length <= m_StnCnt + 2 || (strs.Length > 4 && !double.TryParse(strs[4], out xv)))
                {
                    mapEqualToTimeSeries = true;
                    TimeCount = Parse.ParseInt(strs[0].ToString(), TimeCount);
                }

                if (TimeCount < 1) TimeCount = 1;

                for (j = 0; j < TimeCount; j++)
                {
                    if (mapEqualToTimeSeries)
                    {
                        strData = fi.ReadLine();
                        strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // A period line needs begin, end and one scale per station; shorter lines
                        // leave that period's values unchanged.
                        if (strs.Length > m_StnCnt + 1)
                        {
                            time1 = Parse.ParseDblSafe(strs[0].ToString(), m_Times[0, j]);
                            time2 = Parse.ParseDblSafe(strs[1].ToString(), m_Times[1, j]);
                            m_Times[0, j] = time1;
                            m_Times[1, j] = time2;
                            for (i = 0; i < m_StnCnt; i++)
                            {
                                m_WScales[i, j] = Parse.ParseFltSafe(strs[i + 2], m_WScales[i, j]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show("Reading failed because " + ex.Message + " , please try again later.");
            }

            
        }

        /// <summary>
        /// Reads maps whose period lines hold only begin and end times, so every station scale
        /// stays 1. Each period is followed by one row per grid cell holding a first token, I, J
        /// and the station weights. Unreadable data ends in a dialog message rather than an
        /// exception.
        /// </summary>
        private void ReadBlockMapVer7x(Model model, string strData, StreamReader fi)
        {
            int i, j, k;
            int col = 0, row = 0, id;
            string[] strs;
            bool mapEqualToTimeSeries = false;
            int Loc = 0;

            try
            {
                strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                double xv = 0;
                TimeCount = 0;
                if (strs.Length <= m_StnCnt + 2 || (strs.Length > 4 && !double.TryParse(strs[4], out xv)))
                {
                    mapEqualToTimeSeries = true;
                    TimeCount = Parse.ParseInt(strs[0].ToString(), TimeCount);
                }

                if (TimeCount < 1) TimeCount = 1;

                for (j = 0; j < TimeCount; j++)
                {
                    // Each period defaults to the whole run window before any period line is read.
                    m_Times[0, j] = model.JsonInputData.RunControl.Timing.StartTime;
                    m_Times[1, j] = model.JsonInputData.RunControl.Timing.EndTime;
                    for (i = 0; i < m_StnCnt; i++) m_WScales[i, j] = 1.0f;

                    if (mapEqualToTimeSeries)
                    {
                        strData = fi.ReadLine();
                        if (strData == null) return;
                        strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (strs.Length > 1)
                        {
                            m_Times[0, j] = Parse.ParseDblSafe(strs[0].ToString(), m_Times[0, j]);
                            m_Times[1, j] = Parse.ParseDblSafe(strs[1].ToString(), m_Times[1, j]);

                            // The last period's end is extended to the run end when it stops
                            // short, so late times still fall inside a period.
                            if (j == TimeCount - 1 && m_Times[1, j] < model.JsonInputData.RunControl.Timing.EndTime)
                            {
                                m_Times[1, j] = model.JsonInputData.RunControl.Timing.EndTime;
                            }
                        }
                    }

                    Loc = 0;
                    for (k = 0; k < m_CellCnt; k++)
                    {
                        if (fi.EndOfStream) return;
                        // In a single-period map the first data line is already the first cell
                        // row, so it is used as-is and not read again.
                        if (k != 0 || mapEqualToTimeSeries) strData = fi.ReadLine();

                        if (strData != null)
                        {
                            strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (strs.Length > m_StnCnt + 1)
                            {
                                col = Parse.ParseInt(strs[1], col);
                                row = Parse.ParseInt(strs[2], row);

                                id = m_Grid.Sub2Ind(col, row);
                                if (id > 0 && id <= m_CellCnt)
                                {
                                    m_Weights[j, 0][id - 1] = 0;
                                    for (i = 0; i < m_StnCnt; i++)
                                    {
                                        m_Weights[j, i + 1][id - 1] = Parse.ParseFltSafe(strs[i + 3], m_Weights[j, i + 1][id - 1]);
                                        m_Weights[j, 0][id - 1] += m_Weights[j, i + 1][id - 1];
                                    }


                                    m_Weights[j, 0][id - 1] = (float)Math.Round(m_Weights[j, 0][id - 1], 4);
                                    if (Math.Abs(m_Weights[j, 0][id - 1] - 1.0f) > 0.001)
                                    {
                                        Loc += 1;
                                        LimitedLogger.Log($"Weighting factors for cell (I = {col}, J = {row}) at time {j} do not add up to 1!");
                                    }
                                }
                            }
                        }
                    }
                    // Loc restarts at zero for each period, so this count covers only the current
                    // period.
                    if (Loc > 0)
                    {
                        LimitedLogger.Log($"Warning: Weighting factors for {Loc} cells at time {j} do not add up to 1!");
                    }

                }
            }
            catch (Exception ex)
            {
                DialogService.Show("Reading failed because " + ex.Message + " please try again later.");
            }
        }

        private void ReadBlockMapVer82(Model model, string strData, StreamReader fi)
        {
            int i, j, k;
            int col = 0, row = 0, id;
            string[] strs;
            bool mapEqualToTimeSeries = false;
            int cnt = 0;
            int c = 0;
            double xv = 0;

            strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

            TimeCount = 0;
            if (strs.Length <= m_StnCnt + 2 || (strs.Length > 4 && !double.TryParse(strs[4], out xv)))
            {
                mapEqualToTimeSeries = true;
                TimeCount = Parse.ParseInt(strs[0].ToString(), TimeCount);
            }

            if (TimeCount < 1) TimeCount = 1;

            cnt = 0;

            for (j = 0; j < TimeCount; j++)
            {
                m_Times[0, j] = model.JsonInputData.RunControl.Timing.StartTime;
                m_Times[1, j] = model.JsonInputData.RunControl.Timing.EndTime;
                for (i = 0; i < m_StnCnt; i++)
                {
                    m_WScales[i, j] = 1.0f;
                }
                if (mapEqualToTimeSeries)
                {
                    strData = fi.ReadLine();
                    if (strData == null) return;
                    strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length > 1)
                    {
                        m_Times[0, j] = Parse.ParseDblSafe(strs[0].ToString(), m_Times[0, j]);
                        m_Times[1, j] = Parse.ParseDblSafe(strs[1].ToString(), m_Times[1, j]);

                        if (j == TimeCount - 1 && m_Times[1, j] < model.JsonInputData.RunControl.Timing.EndTime)
                        {
                            m_Times[1, j] = model.JsonInputData.RunControl.Timing.EndTime;
                        }
                        for (i = 0; i < m_StnCnt; i++)
                        {
                            m_WScales[i, j] = Parse.ParseFltSafe(strs[i + 2].ToString(), m_WScales[i, j]);
                        }
                    }
                }
                for (k = 0; k < m_CellCnt; k++)
                {
                    if (fi.EndOfStream) return;
                    if (k != 0 || mapEqualToTimeSeries) strData = fi.ReadLine();
                    if (strData != null)
                    {
                        strs = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (strs.Length > m_StnCnt + 1)
                        {
                            if (model.IsEFDC_GVC && strs.Length > m_StnCnt + 2)
                            {
                                col = Parse.ParseInt(strs[1], col);
                                row = Parse.ParseInt(strs[2], row);
                                c = 3;
                            }
                            else
                            {
                                col = Parse.ParseInt(strs[0], col);
                                row = Parse.ParseInt(strs[1], row);
                                c = 2;
                            }

                            id = m_Grid.Sub2Ind(col, row);
                            if (id > 0 && id <= m_CellCnt)
                            {
                                m_Weights[j, 0][id - 1] = 0;
                                for (i = 0; i < m_StnCnt; i++)
                                {
                                    m_Weights[j, i + 1][id - 1] = Parse.ParseFltSafe(strs[i + c], m_Weights[j, i + 1][id - 1]);
                                    m_Weights[j, 0][id - 1] += m_Weights[j, i + 1][id - 1];
                                }
                                m_Weights[j, 0][id - 1] = (float)Math.Round(m_Weights[j, 0][id - 1], 4);
                                // The sum check is applied only with more than one station.
                                if (Math.Abs(m_Weights[j, 0][id - 1] - 1.0f) > 0.001 && m_StnCnt > 1)
                                {
                                    LimitedLogger.Log($"Weighting factors for cell (I = {col}, J = {row}) at time {j} do not add up to 1!");
                                    cnt++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the multi-period layout: "C" comment lines, the period count, then for each
        /// period a line with begin, end and station scales followed by one row per grid cell with
        /// I, J and the station weights. The count line has a single token, so the block readers
        /// treat it as a period count. The file name is written lower-cased.
        /// </summary>
        public void WriteToFiles(Model model, IEnumerable<DataSeries> stationSeries, int type, string filePath, string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            int i, k, id;
            try
            {
                // Without a time table, nothing is written and no file is created.
                if (m_Times == null) return;

                using (StreamWriter fo = new StreamWriter(Path.Combine(filePath, fileName.ToLower())))
                {
                    fo.WriteLine("C ** {0} - CELL WEIGHTING MAP GENERATED BY EEMS - Version: {1}", fileName, EFDC_Data.Version);
                    fo.WriteLine("C ** NMAP");
                    fo.WriteLine("C ** Number of Maps");
                    fo.WriteLine("C ** BEGTIME   ENDTIME   (EFM(NS),NS=1,NSER)");
                    fo.WriteLine("C **    I      J    (WNDWHT(L,N),N=1,NSER)");
                    fo.WriteLine(m_TimeCnt);

                    for (int j = 0; j < m_TimeCnt; j++)
                    {
                        fo.Write(string.Format(" {0:" + Settings.TimeFormat + "} {1:" + Settings.TimeFormat + "}", m_Times[0, j].ToString(), m_Times[1, j].ToString()));
                        for (i = 0; i < m_StnCnt; i++)
                        {
                            fo.Write(string.Format(" {0,8:F3}", m_WScales[i, j]));
                        }
                        fo.WriteLine();

                        foreach (Cell c in model.Grid.Cells)
                        {
                            id = c.ID;
                            fo.Write(" {0,6:D} {1,6:D}", c.Col, c.Row);
                            for (k = 0; k < m_StnCnt; k++)
                            {
                                // Only station slots are written; the sum slot 0 is rebuilt from
                                // them when the file is read back.
                                fo.Write(" {0,10:F6}", m_Weights[j, k + 1][id - 1]);
                            }
                            fo.WriteLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        #endregion Methods
    }

}
