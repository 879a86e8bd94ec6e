/*
 * Holds per-cell station weighting maps, one per time layer, that spread values from a set of
 * observation stations over every grid cell. It moves those maps between memory, an
 * inverse-distance computation, text map files and station-location sections of an INI-style
 * project file. Weights live in a jagged array indexed by time layer and column: column 0 holds
 * each cell's summed weight and columns 1 to the station count hold each station's share. Parallel
 * tables store a begin and end time per layer and a scale per station and layer. Setting the grid,
 * station count or time count reallocates the arrays, so these must be set before weights are
 * computed or read. ReadFromFile picks a version from the header comments and hands the first data
 * line to the matching block reader.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.EFDC.BoundaryConditions;
using System.Xml.Serialization;
using System.Linq;
using ProjNet.CoordinateSystems.Transformations;
using System.Drawing;

namespace EVRALIX.EFDC
{
    public class EFDC_Weight
    {
        /// <summary>
        /// Format version found by ReadFromFile: 82 and up, 80 to 81, and below 80 each select a
        /// different block reader. It is never reset between reads.
        /// </summary>
        protected int m_Ver = 0;
        protected Grid m_Grid = null;
        protected Timing m_timing;
        protected int m_StnCnt = 0;
        protected int m_TimeCnt = 0;   // Number of time layers in the map 
        protected int m_CellCnt = 0;  // Number of spatial layers
        /// <summary>
        /// Row 0 is each layer's begin time and row 1 its end; Weights(double, int) searches these
        /// ranges inclusively.
        /// </summary>
        protected double[,] m_Times;     // start and end time, m_Times[1:2,m_TimeCnt]  

        /// <summary>
        /// Indexed [station, layer] with stations from 0, unlike the weight columns; a NaN scale
        /// drops that station from ComputeMap's normalisation for that layer.
        /// </summary>
        protected float[,] m_WScales;    //weights [1:m_StnCnt, m_TimeCnt]
        /// <summary>
        /// Column 0 is the per-cell sum and columns 1 to m_StnCnt are station shares, so the array
        /// has m_StnCnt + 1 columns; the cell slot is the 1-based cell number minus one.
        /// </summary>
        protected float[,][] m_Weights;    //weights [m_TimeCnt, 0:m_StnCnt][1:m_CellCnt]
        /// <summary>
        /// Exponent p in the raw weight (1/d)^p; with the default 2, a station twice as far gets a
        /// quarter of the raw weight.
        /// </summary>
        protected float m_Power = 2.0f;   // Power function

        // Observation stations
        protected IEnumerable<EFDC_DataSeries> m_series = null;
        public IEnumerable<EFDC_DataSeries> DataSeries { get { return m_series; } }
        protected Pen m_line = new Pen(Color.Black, 1);
        protected int m_gl_id = -1;//plan view shape ID for OpenGL rendering

        /// <summary>
        /// Starts with one layer whose range is the timing's begin to end.
        /// </summary>
        public EFDC_Weight(Grid grid, Timing timing, int stnCnt, IEnumerable<EFDC_DataSeries> series)
        {
            m_StnCnt = stnCnt;
            m_TimeCnt = 1;
            m_Grid = grid;
            m_timing = timing;
            m_CellCnt = grid.LC;
            // m_timing must already be assigned, because ResizeArray reads its TBEGIN and TEND
            // when only one layer exists.
            ResizeArray();
            //Initialized the all MAP with same weights
            float stnWt = 1.0f / stnCnt;
            // The loop runs to m_StnCnt inclusive, so the sum column also gets 1/stnCnt; with 4
            // stations every column holds 0.25. Only layer 0 exists at this point.
            for (int iStn = 0; iStn <= m_StnCnt; iStn++)
            {
                for (int iCell = 0; iCell < m_CellCnt; iCell++)
                {
                    m_Weights[0, iStn][iCell] = stnWt;
                }
            }
            m_series = series;
        }
        /// <summary>
        /// Resizes the time table to the current layer count and, only when there is a single
        /// layer, resets its range to the new timing; ranges of several layers are left as they
        /// are.
        /// </summary>
        public void UpdateTimes(Timing timing)
        {
            m_timing = timing;
            ArrayResize.Resize2D(ref m_Times, 2, m_TimeCnt);
            if (m_TimeCnt == 1)
            {
                m_Times [0,0] = m_timing.TBEGIN;
                m_Times [1,0] = m_timing.TEND;
            }
        }
        public float Power //OBC_MAP_POWER_FACTOR
        {
            // ComputeMap reads this at call time, so set it before computing.
            get { return m_Power; }
            set { m_Power = value; }
        }
        public int Version { get { return m_Ver; } }
        public double[,] Times { get { return m_Times; } set { m_Times = value; } }
        public float[,] WScales { get { return m_WScales; } set { m_WScales = value; } }
        public Grid Grid
        {
            get { return m_Grid; }
            // Assigning a grid rebuilds every weight array for its cell count, discarding all
            // stored weights.
            set
            {
                m_Grid = value;
                m_CellCnt = m_Grid.LC;
                ResizeArray(); 
           }
        }
        public int TimeCount
        {
            get { return m_TimeCnt; }
            // Any value rebuilds the arrays with zeroed weights; ResizeArray raises values below 1
            // to 1, which is why the block readers assign 0 to reset.
            set
            {
                m_TimeCnt = value; 
                ResizeArray(); 
            }
        }
        public int StationCount
        {
            get { return m_StnCnt; }
            // Rebuilds the arrays, then fills layer 0, sum column included, with 1/count; a count
            // of 0 makes the float division give infinity.
            set { 
                m_StnCnt = value;
                ResizeArray(); 

                //Initialized the all MAP with same weights
                float stnWt = 1.0f / m_StnCnt;
                for (int iStn = 0; iStn <= m_StnCnt; iStn++)
                {
                    for (int iCell = 0; iCell < m_CellCnt; iCell++)
                    {
                        m_Weights[0, iStn][iCell] = stnWt;
                    }
                }
            }
        }
        /// <summary>
        /// Allocates a new jagged weight array of zeroed per-cell vectors for every layer and
        /// column, so no earlier weight survives. The time and scale tables go through
        /// ArrayResize.Resize2D instead.
        /// </summary>
        private void ResizeArray()
        {
            // At least one layer always exists after this.
            if (m_TimeCnt < 1) m_TimeCnt = 1;
            m_Weights = new float[m_TimeCnt, m_StnCnt + 1][];
            ArrayResize.Resize2D(ref m_Times, 2, m_TimeCnt);
            // Only a single layer gets its range from the timing; with several layers the caller
            // or a reader must fill the ranges.
            if (m_TimeCnt == 1)
            {
                m_Times[0, 0] = m_timing.TBEGIN;
                m_Times[1, 0] = m_timing.TEND;
            }

            ArrayResize.Resize2D(ref m_WScales, m_StnCnt, m_TimeCnt);
            for (int iTime = 0; iTime < m_TimeCnt; iTime ++)
            {
                for (int iStn = 0; iStn <= m_StnCnt; iStn++)
                {
                    m_Weights[iTime, iStn] = new float[m_CellCnt];
                }
            }
        }
        /// <summary>
        /// Returns the stored vector itself, so writes through it change the map. Station 0 returns
        /// the sum column, and any time or station index out of range gives null.
        /// </summary>
        public float[] Weights(long timeId, int stnId)
        {
            if (timeId >= 0 && timeId < m_TimeCnt && stnId >= 0 && stnId <= m_StnCnt)
            {
                return m_Weights[timeId, stnId];
            }
            return null;
        }
        /// <summary>
        /// Before the first begin returns layer 0, after the last end returns the last layer, and
        /// otherwise the first layer whose inclusive range holds the time. With layers [0,10] and
        /// [20,30], time 15 matches none and yields null, and time 10 yields layer 0.
        /// </summary>
        public float[] Weights(double timeValue, int stnId)
        {
            try
            {
                if (m_TimeCnt > 0)
                {
                    if (timeValue < m_Times[0, 0])
                    {
                        return m_Weights[0, stnId];
                    }
                    else if (timeValue > m_Times[1, m_TimeCnt - 1])
                    {
                        return m_Weights[m_TimeCnt - 1, stnId];
                    }
                    else
                    {
                        for (int iTime = 0; iTime < m_TimeCnt; iTime++)
                        {
                            if (timeValue >= m_Times[0, iTime] && timeValue <= m_Times[1, iTime])
                            {
                                return m_Weights[iTime, stnId];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a station index past the column count, is swallowed and
                // the method returns null.
                string str = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Recomputes every layer's weights by inverse distance from each cell centre to each
        /// station, applies per-layer scales, and normalises so that a cell's station shares sum to
        /// 1. Stations are taken in enumeration order as columns 1 onward, so stationSeries must
        /// list at most m_StnCnt stations in column order.
        /// </summary>
        public void ComputeMap(Model model, IEnumerable<EFDC_DataSeries> stationSeries)
        {
            double[] wt = new double[m_StnCnt];
            double[] wsc = new double[m_StnCnt];
            double wtot;
            double dx, dy, ds;
            int iTime, iStn;
            int count = 0;
            foreach (Cell cell in model.Grid.Cells)
            {
                // Cell IDs are 1-based, so this is the zero-based slot in each per-cell vector.
                int iCnt = cell.ID - 1;
                iStn = 0;
                //Setup up based on distant between this cell center and station location (WM model use the node center)
                foreach (var st in stationSeries)
                {
                    dx = cell.Xc - st.X;
                    dy = cell.Yc - st.Y;
                    ds = Math.Sqrt(dx * dx + dy * dy);
                    // A station exactly on the centre gives 1/0, which is infinity and stays
                    // infinite under Pow for a positive power; that station then takes weight 1
                    // and all others 0. With power 2, distances 1 and 2 give raw weights 1 and
                    // 0.25.
                    wt[iStn++] = Math.Pow(1.0 / (ds), m_Power);
                }
                // A station on the cell centre takes the whole cell.
                if (wt.Any(w => double.IsInfinity(w)))
                    for (iStn = 0; iStn < m_StnCnt; iStn++) wt[iStn] = double.IsInfinity(wt[iStn]) ? 1.0 : 0.0;

                //have to compute for each time layer, since there could be difference adjusted scales
                for (iTime = 0; iTime < m_TimeCnt; iTime++)
                {
                    // Each layer starts again from the same raw distance weights and applies only
                    // its own scales.
                    wtot = 0;
                    for (iStn = 0; iStn < m_StnCnt; iStn++)
                    {
                        // A missing scale table or a NaN scale leaves the station out. If every
                        // station is left out, wtot stays 0 and the cell is zeroed below.
                        if (m_WScales != null && !float.IsNaN( m_WScales[iStn, iTime]))
                        {
                            wsc[iStn] = wt[iStn] * m_WScales[iStn, iTime];
                            wtot += wsc[iStn];
                        }
                        else
                        {
                            wsc[iStn] = 0;
                        }
                    }
                    if (wtot > 0)
                    {
                        m_Weights[iTime, 0][iCnt] = 0;
                        for (iStn = 0; iStn < m_StnCnt; iStn++)
                        {
                            // A NaN already stored for a station marks it as masked for this cell;
                            // it stays NaN and adds nothing to the sum.
                            if (m_Weights != null && m_Weights[iTime, iStn + 1] != null && !float.IsNaN(m_Weights[iTime, iStn + 1][iCnt]))
                            {
                                // Continuing the example with unit scales, wtot is 1.25, so the
                                // shares become 0.8 and 0.2 and the sum column becomes 1.0.
                                m_Weights[iTime, iStn + 1][iCnt] = (float)(wsc[iStn] / wtot);
                                m_Weights[iTime, 0][iCnt] += m_Weights[iTime, iStn + 1][iCnt];
                            }
                        }
                        // The sum is rounded to four places and counts as off when it misses 1 by
                        // more than 0.001; a sum of 0.998 counts.
                        m_Weights[iTime, 0][iCnt] = (float)Math.Round(m_Weights[iTime, 0][iCnt], 4);
                        if (Math.Abs(m_Weights[iTime, 0][iCnt] - 1) > 0.001)
                        {
                            // count is never reset, so it totals the offending cells across all
                            // cells and layers processed so far.
                            count++;
                        }
                    }
                    else
                    {
                        //zero all M
                        for (iStn = 0; iStn <= m_StnCnt; iStn++)
                        {
                            // The same NaN mask applies here: masked entries keep their NaN, and
                            // every other column, including the sum, is set to 0.
                            if (m_Weights != null && m_Weights[iTime, iStn] != null && !float.IsNaN(m_Weights[iTime, iStn][iCnt]))
                            {
                                m_Weights[iTime, iStn][iCnt] = 0;
                            }
                        }
                    }
                    if (count > 0 && count > 0)
                    {
                        // This runs inside the per-cell loop. Once any cell misses, the message
                        // repeats for each later cell and layer with the running total and the
                        // current layer index.
                        Console.WriteLine(string.Format("Warning: Weighting factors for {0} cells at time {1} do not add up to 1!", count, iTime));
                    }
                }
            }
        }

        /// <summary>
        /// Fills each series' location from the section named Section plus its 1-based position;
        /// with Section "STN", the third series reads "STN3". EFDC.EE is tried first and EFDC.DS
        /// second; with neither file, or with no model, nothing changes.
        /// </summary>
        public void ReadFromEFDC_EE(string folder, Model model, IEnumerable<EFDC_DataSeries> series, string Section)
        {
            string ifn = Path.Combine(folder, "EFDC.EE");
            if(!File.Exists(ifn)){
              ifn = Path.Combine(folder, "EFDC.DS");
            }
            if (!File.Exists(ifn) || model == null) return;

            IniFile ini = new IniFile(ifn);
            Dictionary<string, string> sec;

            int i = 0;
            foreach (var p in series)
            {
                string secName = Section + (i + 1).ToString();
                try
                {

                  sec = ini.ReadSection(secName);
                  try
                  {
                    // Keys must match those SaveToEFDC_EE writes, including the longitude key's
                    // spelling. A value that fails to parse keeps the current value.
                    p.X = Utilities.ParseDblSafe(sec["X_UTM"].Trim(), p.X);
                    p.Y = Utilities.ParseDblSafe(sec["Y_UTM"].Trim(), p.Y);
                    p.Latitude = Utilities.ParseDblSafe(sec["Latitude"].Trim(), p.Latitude);
                    p.Longitude = Utilities.ParseDblSafe(sec["Longtitude"].Trim(), p.Longitude);
                  }
                  catch
                  {
                    // A missing key throws from the dictionary lookup and lands here. The station
                    // is placed at the centre of the grid's bounding box, replacing any X or Y
                    // already read, and longitude and latitude are derived from that point in the
                    // model's UTM zone.
                    p.X = (model.Grid.Xmax + model.Grid.Xmin) / 2;
                    p.Y = (model.Grid.Ymax + model.Grid.Ymin) / 2;
                    var projection = new EVRALIX.Common.Mapping.Projection();
                    projection.Zone = model.UTMZ;
                    
                    projection.UTM_2_Geo(p.X, p.Y, out p.Longitude, out p.Latitude);
                  }

                }
                catch (Exception ex)
                {
                  // Other failures are only logged, and the next series still uses its own section
                  // number.
                  Console.WriteLine(ex);
                }
                i++;
            }
            ini.Dispose();
        }

        /// <summary>
        /// Writes one section per series with the same numbering and key names that ReadFromEFDC_EE
        /// reads back, so the series order must match between saving and loading. Numbers use their
        /// default string form.
        /// </summary>
        public void SaveToEFDC_EE(StreamWriter fo , Model model, IEnumerable<EFDC_DataSeries> series, string Section)
        {
            int i = 0;
            foreach (var p in series)
            {
              string secName = Section + (i + 1).ToString();
              try
              {
                fo.WriteLine("[" + secName + "]");
                fo.WriteLine("X_UTM=" + p.X);
                fo.WriteLine("Y_UTM=" + p.Y);
                fo.WriteLine("Latitude=" + p.Latitude);
                fo.WriteLine("Longtitude=" + p.Longitude);
              }
              catch (Exception ex)
              {
                Console.WriteLine(ex);
              }
              i++;
            }
        }

        //Draw Weight Station 
        public void Draw(EVRALIX.Common.OpenGL.View2D viewer, ICoordinateTransformation trans)
        {
            // Labels each station at its X,Y with its name and a symbol. m_series must be set, and
            // the viewer must be a Viewer, because the cast below throws otherwise.
            foreach (EFDC_DataSeries stn in m_series)
            {
                EVRALIX.Common.ViewLayers.TextLabel bdg = new EVRALIX.Common.ViewLayers.TextLabel(stn.X, stn.Y, 0, stn.Name);
                bdg.ShowSymbol = true;
                ((EVRALIX.Common.OpenGL.Viewer)viewer).WriteLabel(bdg, trans, false);
            }
        }
        public bool ReadFromFile72(Grid grid, int stnCnt, string fileName, IODiagnostic diag)
        {
            if (!File.Exists(fileName)) return false;

            // The station count is set before the Grid setter because the resize it triggers sizes
            // the columns from that count.
            m_StnCnt = stnCnt;
            Grid = grid;

            int i = 0, j = 0;
            int k, l;
            int m = 0;
            string[] ss;
            string str;
            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        str = sr.ReadLine();
                        // A file holding only comment lines leaves the newly zeroed arrays and
                        // returns true.
                        if (str == null) return true;
                    } while (str.ToLower().StartsWith("c"));

                    while (str != "" && str != null)
                    {
                        if (str != null)
                        {
                            try
                            {
                                ss = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                if (ss.Length >= m_StnCnt + 3)
                                {
                                    i = Utilities.ParseInt(ss[1], i);
                                    j = Utilities.ParseInt(ss[2], j);
                                    k = m_Grid.Sub2Ind(i, j);
                                    // Sub2Ind's result is used as a 1-based cell number; anything
                                    // outside 1 to m_CellCnt is ignored.
                                    if (k > 0 && k <= m_CellCnt)
                                    {
                                        // m stays 0, so this format only fills the first time
                                        // layer. Column 0 is reset here and rebuilt as the running
                                        // sum of the station weights.
                                        m_Weights[m,0][k - 1] = 0;
                                        for (l = 0; l < m_StnCnt; l++)
                                        {
                                            m_Weights[m, l + 1][k-1] = Utilities.ParseFltSafe(ss[l + 3], m_Weights[m, l+1][k-1]);
                                            m_Weights[m, 0][k - 1] += m_Weights[m, l + 1][k - 1];
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A bad line shows a message, and reading carries on with the next
                                // line.
                                DialogService.Show("Reading failed because " + ex.Message + " , please try again later.");
                            }
                        }
                        str = sr.ReadLine();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return true;
        }

        /// <summary>
        /// Skips header comments while looking for a version, then passes the first data line and
        /// the open reader to the block reader for that version. A missing file returns false;
        /// every other outcome, including a caught error, returns true.
        /// </summary>
        public bool ReadFromFile(Model model, int stnCnt, string fileName, IODiagnostic diag)
        {
            if (!File.Exists(fileName))    return false;

            string[] ss;
            string str = "";
            int j = 0;

            m_StnCnt = stnCnt;
            // As in ReadFromFile72, the station count comes first so that the grid's resize uses
            // it.
            Grid = model.Grid;

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    do
                    {
                        str = sr.ReadLine();
                        if (str == null) return true;
                        // Trimming and uppercasing happen before the version and comment tests, so
                        // those tests and the data line handed on see the uppercased text. The
                        // loop ends at the first non-empty line whose first character is not in
                        // Utilities.Comments.
                        str = str.Trim().ToUpper();
                        // The text after VER= is parsed and truncated to an int; the header
                        // WriteToFiles writes for EEMS85 ends in Ver=82 and gives 82. A marker at
                        // the very start of the line is not matched, because IndexOf must be
                        // greater than 0.
                        if (str.IndexOf("VER=") > 0)
                        {
                            ss = System.Text.RegularExpressions.Regex.Split(str, "VER=");
                            if (ss != null)
                            {
                                m_Ver = (int)Utilities.ParseFltSafe(ss[1], 0);
                            }
                        }
                        if (str.ToUpper().Contains("EEMS - VERSION"))
                        {
                            j = str.IndexOf(":");
                            if (j > 0)
                            {
                                // The number after the first colon is multiplied by 1000, so a
                                // header ending "EEMS - Version: 10.2" gives 10200 and routes to
                                // the version 82 reader.
                                m_Ver = (int)(Utilities.ParseFltSafe(str.Substring(j + 1).Trim().ToString(), m_Ver) * 1000);
                            }
                        }
                    } while (string.IsNullOrEmpty(str) || Utilities.Comments.Contains(str[0]));
                    // A file with no version marker reuses whatever value m_Ver already holds,
                    // which is 0 on a new object.
                    if (m_Ver >= 82)
                        ReadBlockMapVer82(model, str, sr);
                    else if (m_Ver >= 80 )
                        ReadBlockMapVer80(model, str, sr);
                    else
                        ReadBlockMapVer7x(model, str, sr);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
            return true;
        }

        /// <summary>
        /// Reads only each layer's time range and scales. No cell weights are read, so the arrays
        /// rebuilt by TimeCount stay zero.
        /// </summary>
        private void ReadBlockMapVer80(Model model, string strData, StreamReader fi)
        {
            if (strData == null || strData == "") return;

            string[] ss;
            bool firstTimeLayer = false;
            try
            {
                int j, m;
                // Assigning 0 rebuilds the arrays, and ResizeArray raises the count to 1.
                TimeCount = 0;
                double d;
                ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // The first data line is a layer-count line when it has at most station count plus
                // 2 tokens or its fifth token is not a number. Otherwise the loop below reads
                // nothing.
                if (ss.Length <= m_StnCnt + 2 || !double.TryParse(ss[4],out d))
                {
                    firstTimeLayer = true;
                    // Setting TimeCount again rebuilds the arrays for that many layers.
                    TimeCount = Utilities.ParseInt(ss[0].ToString(), TimeCount);
                }

                if (TimeCount < 1) TimeCount = 1;
                for (m = 0; m < TimeCount; m++)
                {
                    if (firstTimeLayer)
                    {
                        strData = fi.ReadLine();
                        ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // Each layer line holds begin, end and then one scale per station; shorter
                        // lines leave that layer's values unchanged.
                        if (ss.Length > m_StnCnt + 1)
                        {
                            m_Times[0, m] = Utilities.ParseDblSafe(ss[0].ToString(), m_Times[0, m]);
                            m_Times[1, m] = Utilities.ParseDblSafe(ss[1].ToString(), m_Times[1, m]);
                            for (j = 0; j < m_StnCnt; j++)
                            {
                                m_WScales[j, m] = Utilities.ParseFltSafe(ss[j + 2], m_WScales[j, m]);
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

        private void ReadBlockMapVer7x(Model model, string strData, StreamReader fi)
        {
            string[] ss;
            int i = 0, j = 0, k = 0;
            int l, m, n;
            int numNonAddingCells = 0;
            bool firstTimeLayer = false;
            try
            {
                ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                double d;
                TimeCount = 0;
                // With two stations, the line "3" has one token, so three layers follow. The line
                // "1 3 4 0.5 0.5" has five tokens and a numeric fifth, so it is taken as the first
                // cell line of a single layer.
                if (ss.Length <= m_StnCnt + 2 || !double.TryParse(ss[Math.Min(4, ss.Length - 1)], out d))
                {
                    firstTimeLayer = true;
                    TimeCount = Utilities.ParseInt(ss[0].ToString(), TimeCount);
                }

                if (TimeCount < 1) TimeCount = 1;
                for (m = 0; m < m_TimeCnt; m++)
                {
                    m_Times[0, m] = model.Timing.TBEGIN;
                    m_Times[1, m] = model.Timing.TEND;
                    for (j = 0; j < m_StnCnt; j++)
                    {
                        // Scales stay 1 because time lines in this format carry no scales.
                        m_WScales[j, m] = 1;
                    }
                    if (firstTimeLayer)
                    {
                        strData = fi.ReadLine();
                        if (strData == null) return;
                        ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (ss.Length > 1)
                        {
                            m_Times[0, m] = Utilities.ParseDblSafe(ss[0].ToString(), m_Times[0, m]);
                            m_Times[1, m] = Utilities.ParseDblSafe(ss[1].ToString(), m_Times[1, m]);
                            // The last layer's end is extended to the model end when it is
                            // shorter, so later times still fall inside a layer.
                            if (m == m_TimeCnt - 1 && m_Times[1, m] < model.Timing.TEND)
                            {
                                m_Times[1, m] = model.Timing.TEND;
                            }
                        }
                    }

                    numNonAddingCells = 0;
                    for (n = 0; n < m_CellCnt; n++)
                    {
                        // Reading stops as soon as the stream ends, even in the middle of a layer,
                        // and the remaining cells keep zero weights.
                        if (fi.EndOfStream) return;
                        // When the first data line was not a count line, it is itself the first
                        // cell line, so it is reused for n = 0 instead of reading a new line.
                        if (n != 0 || firstTimeLayer)
                            strData = fi.ReadLine();
                        if (strData == null) continue;
                        ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        // Exactly m_CellCnt lines are consumed per layer, whether or not each one
                        // maps to a cell.
                        if (ss.Length > m_StnCnt + 1)
                        {
                            i = Utilities.ParseInt(ss[1], i);
                            j = Utilities.ParseInt(ss[2], j);
                            k = m_Grid.Sub2Ind(i, j);
                            if (k > 0 && k <= m_CellCnt)
                            {
                                m_Weights[m,0][k - 1] = 0;
                                for (l = 0; l < m_StnCnt; l++)
                                {
                                    m_Weights[m,l + 1][k-1] = Utilities.ParseFltSafe(ss[l + 3], m_Weights[m,l+1][k-1]);
                                    m_Weights[m, 0][k - 1] += m_Weights[m, l + 1][k - 1];
                                }
                                m_Weights[m, 0][k - 1] = (float)Math.Round(m_Weights[m, 0][k - 1], 4);
                                // Each cell whose rounded sum misses 1 by more than 0.001 is
                                // printed, and a per-layer total follows the layer.
                                if (Math.Abs(m_Weights[m,0][k-1] - 1) > 0.001)
                                {
                                    numNonAddingCells++;
                                    Console.WriteLine(string.Format("Weighting factors for cell (I = {0}, J = {1}) at time {2} do not add up to 1!", i, j, m));

                                }
                            }
                        }
                    }
                    if (numNonAddingCells > 0)
                    {
                        Console.WriteLine(string.Format("Warning: Weighting factors for {0} cells at time {1} do not add up to 1!", numNonAddingCells, m));

                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show("Reading failed because " + ex.Message + " please try again later.");
            }
        }

        /// <summary>
        /// Uses the same layer and cell loop as the 7x reader, but time lines also carry one scale
        /// per station, and the cell columns depend on IsEFDC_GVC. Nothing is caught here, so
        /// errors reach ReadFromFile's handler.
        /// </summary>
        private void ReadBlockMapVer82(Model model, string strData, StreamReader fi)
        {
            string[] ss;
            int i = 0, j = 0, k = 0;
            int l, m, n;
            bool firstTimeLayer = false;
            int offset = 0;
            // First line gives number of time series and first time segment
            ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            double d;
            TimeCount = 0;
            if (ss.Length <= m_StnCnt + 2 || !double.TryParse(ss[Math.Min(4, ss.Length - 1)],out d))
            {
                firstTimeLayer = true;
                TimeCount = Utilities.ParseInt(ss[0].ToString(), TimeCount);
            }

            if (TimeCount < 1) TimeCount = 1;
            int wrnCount = 0;
            for (m = 0; m < m_TimeCnt; m++)
            {
                m_Times[0, m] = model.Timing.TBEGIN;
                m_Times[1, m] = model.Timing.TEND;
                for (j = 0; j < m_StnCnt; j++)
                {
                    m_WScales[j, m] = 1;
                }
                if (firstTimeLayer)
                {
                    strData = fi.ReadLine();
                    if (strData == null) return;
                    ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (ss.Length > 1)
                    {
                        m_Times[0, m] = Utilities.ParseDblSafe(ss[0].ToString(), m_Times[0, m]);
                        m_Times[1, m] = Utilities.ParseDblSafe(ss[1].ToString(), m_Times[1, m]);
                        if (m == m_TimeCnt - 1 && m_Times[1, m] < model.Timing.TEND)
                        {
                            m_Times[1, m] = model.Timing.TEND;
                        }
                        for (j = 0; j < m_StnCnt; j++)
                        {
                            // Scales start at 1 and are replaced from the third token on, matching
                            // the begin, end, scales line that WriteToFiles emits.
                            m_WScales[j, m] = Utilities.ParseFltSafe(ss[j + 2].ToString(), m_WScales[j, m]);
                        }
                    }
                }
                for (n = 0; n < m_CellCnt; n++)
                {
                    if (fi.EndOfStream) return;
                    if (n != 0 || firstTimeLayer)
                        strData = fi.ReadLine();
                    if (strData == null) continue;
                    ss = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    if (ss.Length > m_StnCnt + 1)
                    {
                        if (model.IsEFDC_GVC)
                        {
                            i = Utilities.ParseInt(ss[1], i);
                            j = Utilities.ParseInt(ss[2], j);
                            offset = 3;
                        }
                        else
                        {
                            i = Utilities.ParseInt(ss[0], i);
                            j = Utilities.ParseInt(ss[1], j);
                            offset = 2;
                        }

                        k = m_Grid.Sub2Ind(i, j);
                        if (k > 0 && k <= m_CellCnt)
                        {
                            m_Weights[m,0][k - 1] = 0;
                            for (l = 0; l < m_StnCnt; l++)
                            {
                                m_Weights[m, l + 1][k - 1] = Utilities.ParseFltSafe(ss[l + offset], m_Weights[m, l + 1][k - 1]);
                                m_Weights[m, 0][k - 1] += m_Weights[m, l + 1][k - 1];
                            }
                            m_Weights[m, 0][k - 1] = (float)Math.Round(m_Weights[m, 0][k - 1], 4);
                            // Warnings are only given for maps with more than one station and are
                            // capped across all layers: counts 0 through 5 print, so at most six
                            // cell warnings appear, and the sixth adds the suppression notice.
                            if (wrnCount <= 5 && Math.Abs(m_Weights[m, 0][k - 1] - 1) > 0.001 && m_StnCnt > 1)
                            {
                                Console.WriteLine(string.Format("Weighting factors for cell (I = {0}, J = {1}) at time {2} do not add up to 1!", i, j, m));
                                if(wrnCount == 5)
                                {
                                    Console.WriteLine("Max warnings reached for file. Further warnings will be suppressed.");
                                }
                                wrnCount++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes header comments, an optional layer count, then for each layer a begin/end/scales
        /// line and one line of station weights per grid cell. The output path uses the lowercased
        /// file name, while the header choice compares the name as given.
        /// </summary>
        public void WriteToFiles(Model model, IEnumerable<EFDC_DataSeries> stationSeries, int type, string filePath, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int j;
            try
            {
                // Nothing is written when there is no time table.
                if (m_Times == null) return;
                using (StreamWriter mapfile = new StreamWriter(Path.Combine(filePath, fileName.ToLower())))
                {
                    if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                    {
                        if (fileName == "atmmap.inp")
                        {
                            // The Ver=82 stamp makes ReadFromFile route this file to the version
                            // 82 reader.
                            mapfile.WriteLine("C ** ATM MAP FILE GENERATED BY EE, Ver=82");
                        }
                        else if (fileName == "wndmap.inp")
                        {
                            mapfile.WriteLine("C ** WIND MAP FILE GENERATED BY EE, Ver=82");
                        }
                        else if (fileName == "icemap.inp")
                        {
                            mapfile.WriteLine("C ** ICE MAP FILE GENERATED BY EE, Ver=82");
                        }
                        mapfile.WriteLine("C ** NMAP");
                        if (model.IsEFDC_GVC)
                        {
                            if (type == 1)
                            {
                                mapfile.WriteLine("C **");
                            }
                            else
                            {
                                mapfile.WriteLine("C ** BEGTIME   ENDTIME   (EFM(NS),NS=1,NSER)");
                            }
                            mapfile.WriteLine("C ** L, I, J, (WNDWHT(L,N),N=1,NSER)");
                            if (type == 2)
                            {
                                mapfile.WriteLine("C **");
                                mapfile.WriteLine("C **");
                            }
                        }
                        else
                        {
                            mapfile.WriteLine("C ** BEGTIME   ENDTIME   (EFM(NS),NS=1,NSER)");
                            mapfile.WriteLine("C ** I, J, (WNDWHT(L,N),N=1,NSER)");
                        }
                    }
                    else
                    {
                        // ReadFromFile reads this version marker back as the number after the
                        // colon times 1000.
                        mapfile.WriteLine("C ** " + fileName + " - CELL WEIGHTING MAP GENERATED BY EEMS - Version: " + EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                        mapfile.WriteLine("C ** NMAP");
                        if (model.IsEFDC_GVC)
                        {
                            if (type == 1)
                            {
                                mapfile.WriteLine("C **");
                            }
                            else
                            {
                                mapfile.WriteLine("C ** BEGTIME   ENDTIME   (EFM(NS),NS=1,NSER)");
                            }
                            mapfile.WriteLine("C **    L      I      J  (WNDWHT(L,N),N=1,NSER)");
                            if (type == 2)
                            {
                                mapfile.WriteLine("C **");
                                mapfile.WriteLine("C **");
                            }
                        }
                        else
                        {
                            mapfile.WriteLine("C ** Number of Maps");
                            mapfile.WriteLine("C ** BEGTIME   ENDTIME   (EFM(NS),NS=1,NSER)");
                            mapfile.WriteLine("C **    I      J    (WNDWHT(L,N),N=1,NSER)");
                        }
                    }
                    // With IsEFDC_GVC and type 1, no count line or time lines are written.
                    if (model.IsEFDC_GVC && type == 1)
                    {
                        if (m_TimeCnt > 1)
                        {
                            // The layer count is cut to 1 on this object itself, so later lookups
                            // and writes see only layer 0.
                            m_TimeCnt = 1;
                        }
                    }
                    else
                    {
                        mapfile.WriteLine(m_TimeCnt);
                    }
                    for (int m = 0; m < m_TimeCnt; m++)
                    {
                        if (!(model.IsEFDC_GVC && type == 1))
                        {
                            // Times use Settings.TimeFormat and scales use three decimals; the
                            // weights below use six.
                            mapfile.Write(string.Format(" {0:" + Settings.TimeFormat + "} {1:" + Settings.TimeFormat + "}", m_Times[0, m], m_Times[1, m]));
                            for (j = 0; j < m_StnCnt; j++)
                            {
                                mapfile.Write(string.Format(" {0,8:F3}", m_WScales[j, m]));
                            }
                            mapfile.WriteLine();
                        }
                        foreach (Cell cell in model.Grid.Cells)
                        {
                            // Cell IDs are 1-based: the weight slot is ID minus one, and the L
                            // column written below is ID plus one.
                            int k = cell.ID;
                            if (model.IsEFDC_GVC)
                            {
                                mapfile.Write(" {0,6:D} {1,6:D} {2,6:D}", k + 1, cell.Col, cell.Row);
                            }
                            else
                            {
                                mapfile.Write(" {0,6:D} {1,6:D}", cell.Col, cell.Row);
                            }
                            for (j = 0; j < m_StnCnt; j++)
                            {
                                mapfile.Write(" {0,10:F6}", m_Weights[m, j + 1][k - 1]);
                            }
                            mapfile.WriteLine();
                        }
                    }
                }
             }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

    }
 
 }
