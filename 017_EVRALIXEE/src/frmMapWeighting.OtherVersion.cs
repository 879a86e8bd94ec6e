/*
 * Edits how several weather data series of one kind (wind, ATM or ice, chosen by type) are
 * weighted block by block over time, then passes that weighting to the model. On load the form
 * takes that kind's series and weight object from the model and copies the weight into the nested
 * MapWeighting. It fills dgvMap with one row per time block (From, To and one scale column per
 * series) and dgvStations with each series' name, time span and coordinates. The user can edit
 * cells, change the block count, or rebuild the blocks from where each series has data. Grid edits
 * stay in the grid until BindGrid2Map copies them into m_Map, and only btnGenerateWeightings_Click
 * hands m_Map to the model's weight and has it compute with the entered power.
 */
using EVRALIX.Common;
using SystemHelpers = EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmMapWeighting : frmBase
    {
        /// <summary>
        /// Supplies the series, weight objects, timing and UTMZ. Only the two-argument constructor
        /// sets it, and Load dereferences it straight away.
        /// </summary>
        Model m_model = null;
        /// <summary>
        /// The model's series of the chosen type, set in Load. Its enumeration order fixes the
        /// scale column order in dgvMap, the row order in dgvStations and the SeriesID numbering in
        /// MapWeighting.
        /// </summary>
        IEnumerable<EFDC_DataSeries> m_series;
        /// <summary>
        /// Working copy of the model's weight. It stays null when the model had no weight object of
        /// this kind, and then the Generate buttons do nothing and OK skips the time-range checks.
        /// </summary>
        MapWeighting m_Map;
        /// <summary>
        /// Earliest first time and latest last time over all series. Load sets them and
        /// dgvMap_CellValidating uses them to bound the time columns.
        /// </summary>
        double tMin, tMax;
        // 1 - Wind; 2 - ATM; 3 - Ice
        int type;

        public frmMapWeighting()
        {
            // The designer setup must run before the icon is replaced and before the typed
            // constructor changes the title.
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
        }

        public frmMapWeighting(Model model, int type = 1)
            : this()
        {
            // Any type other than 1, 2 or 3 keeps the designer's wind title, and Load then picks
            // no series for it.
            m_model = model;
            this.type = type;
            if (type == 1)
            {
                this.Text = "Set Wind Map Spatial Weighting";
            }
            else if (type == 2) 
            {
                this.Text = "Set ATM Map Spatial Weighting";
            }
            else if (type == 3)
            {
                this.Text = "Set Ice Map Spatial Weighting";
            }
        }

        /// <summary>
        /// Holds the blocks as parallel arrays: Times is [2, TimeCount] and WScales is
        /// [StationCount, TimeCount]. GenMap can rebuild both from where each series has data.
        /// </summary>
        public class MapWeighting
        {
            /// <summary>
            /// One contiguous span in which a series has data. TPER holds NMX+1 boundary times and
            /// EF holds NMX factors; AddBlocks always builds NMX = 1 with EF[0] = 1.
            /// </summary>
            public class BlockType
            {
                public int SeriesID;
                public int NMX; // Number of time pairs
                public float[] TPER; // Time Pair
                public float[] EF; // Weighting factor
                public BlockType() { }
            }
            protected int m_StnCnt; // The number of weather time series
            protected int m_TimeCnt; // Time counts
            /// <summary>
            /// Row 0 holds each block's start time and row 1 its end, indexed by block.
            /// </summary>
            protected double[,] m_Times; // The boundary time pair for each time block
            /// <summary>
            /// Indexed [station, block]. GenMap stores 1 where the station's data covers the block
            /// and leaves 0 otherwise.
            /// </summary>
            protected float[,] m_WScales; // Scale factors from each station
            /// <summary>
            /// Rebuilt from scratch on every call to ReadBlocksFromSeries.
            /// </summary>
            private List<BlockType> m_blocks;

            #region Public Fields
            /// <summary>
            /// These setters replace the arrays without touching the counts, so the caller must
            /// keep the dimensions matching TimeCount and StationCount.
            /// </summary>
            public double[,] Times { get => m_Times; set => m_Times = value; }
            public float[,] WScales { get => m_WScales; set => m_WScales = value; }

            /// <summary>
            /// Setting either count resizes both arrays through ResizeArray. txtNMap_KeyDown relies
            /// on this before it writes into the new last column.
            /// </summary>
            public int TimeCount
            {
                get { return m_TimeCnt; }
                set
                {
                    m_TimeCnt = value;
                    ResizeArray();
                }
            }
            public int StationCount
            {
                get { return m_StnCnt; }
                set
                {
                    m_StnCnt = value;
                    ResizeArray();
                }
            }
            #endregion

            private void ResizeArray()
            {
                // A time count below 1 is raised to 1, so both arrays keep at least one column.
                if (m_TimeCnt < 1)
                    m_TimeCnt = 1;
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_Times, 2, m_TimeCnt);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_WScales, m_StnCnt, m_TimeCnt);
            }

            /// <summary>
            /// ResizeArray clamps the count first. The arrays are then replaced by clones of the
            /// caller's arrays, so edits here do not reach the source arrays until UpdateMap.
            /// </summary>
            public MapWeighting(int lStationCount, int lTimeCount, double[,] lTimes, float[,] lWScales)
            {
                m_StnCnt = lStationCount;
                m_TimeCnt = lTimeCount;
                ResizeArray();
                m_Times = (double[,])lTimes.Clone();
                m_WScales = (float[,])lWScales.Clone();
            }

            /// <summary>
            /// Passes this map's time count, times and scales to the given weight through its
            /// setters. The station count is not passed, and setting Power and calling ComputeMap
            /// is left to the caller.
            /// </summary>
            public void UpdateMap(EFDC_Weight weight)
            {
                weight.TimeCount = m_TimeCnt;
                weight.Times = this.m_Times;
                weight.WScales = this.m_WScales;
            }

            /// <summary>
            /// Splits each series into runs of samples whose first value is not -999. For example,
            /// times 0..5 with -999 only at time 3 give the blocks [0,2] and [4,5]. sid counts
            /// series in enumeration order and becomes each block's SeriesID.
            /// </summary>
            private void ReadBlocksFromSeries(IEnumerable<EFDC_DataSeries> m_series)
            {
                int sid = 0;
                m_blocks = new List<BlockType>();
                double start, end;
                foreach (EFDC_DataSeries lSeries in m_series)
                {
                    // Resetting the markers for each series keeps a run from carrying over into
                    // the next series.
                    start = -999;
                    end = -999;
                    for (int j = 0; j < lSeries.Times.Length; j++)
                    {
                        if (lSeries.Values[j, 0] != -999)
                        {
                            if (start == -999) start = lSeries.Times[j];
                            end = lSeries.Times[j];
                            // A run that lasts to the final sample has no -999 after it to close
                            // it, so it is closed here.
                            if (j == lSeries.Times.Length - 1)
                                AddBlocks(sid, ref start, ref end);
                        }
                        else
                            AddBlocks(sid, ref start, ref end);
                    }
                    sid++;
                }
            } 

            private void AddBlocks(int id, ref double start, ref double end)
            {
                // A run with a single sample has start equal to end and is dropped, and so is a
                // call with no open run.
                if (start != -999 && end != -999 && start < end)
                {
                    BlockType block = new BlockType();
                    block.SeriesID = id;
                    block.NMX = 1;
                    block.TPER = new float[2];
                    block.TPER[0] = (float)start;
                    block.TPER[1] = (float)end;
                    block.EF = new float[1];
                    block.EF[0] = 1;
                    m_blocks.Add(block);
                    // The ref parameters reset the caller's markers only when a block was added.
                    start = -999;
                    end = -999;
                }
            }

            /// <summary>
            /// Builds blocks from the data coverage. With series 0 covering [0,10] and series 1
            /// covering [5,20], the boundaries are 0,5,10,20. That gives three blocks: [0,5] with
            /// scales 1,0; [5,10] with 1,1; [10,20] with 0,1. Scales are not normalised, so a block
            /// covered by two series gets 1 for each.
            /// </summary>
            public void GenMap(IEnumerable<EFDC_DataSeries> m_series)
            {
                int SeriesCnt = m_series.Count();
                // With fewer than two series the method returns and the existing map is left as it
                // was.
                if (SeriesCnt < 2) return;

                // Read block infor from weather time series
                ReadBlocksFromSeries(m_series);

                // Sort all time to one list
                List<float> tLst = new List<float>();
                // Collects every block boundary once. Duplicates are found by exact float
                // equality.
                for(int i=0; i<m_blocks.Count; i++)
                    for(int j=0; j<(m_blocks[i].NMX + 1); j++)
                    {
                        if (!tLst.Contains(m_blocks[i].TPER[j])) tLst.Add(m_blocks[i].TPER[j]);
                    }
                tLst.Sort();

                // Map
                List<float[]> maps = new List<float[]>();
                // Each pair of neighbouring sorted boundaries is a candidate block.
                for (int i = 0; i < tLst.Count - 1; i++)
                {
                    // Slots 0..SeriesCnt-1 hold the scale for each SeriesID, and the last two
                    // slots hold the block's start and end.
                    float[] lst = new float[SeriesCnt + 2];
                    bool flag = false;
                    for (int j = 0; j < m_blocks.Count; j++)
                    {
                        for (int k = 0; k < m_blocks[j].NMX; k++)
                        {
                            // A series scores only if one of its own blocks spans the whole
                            // candidate interval.
                            if (m_blocks[j].TPER[k] <= tLst[i] && m_blocks[j].TPER[k + 1] >= tLst[i + 1])
                            {
                                lst[m_blocks[j].SeriesID] = m_blocks[j].EF[k];
                                flag = true;
                            }
                        }
                    }
                    // Intervals that no series covers are dropped. A time gap shared by all series
                    // therefore leaves a jump between one kept block's end and the next one's
                    // start.
                    if (flag)
                    {
                        lst[SeriesCnt] = tLst[i];
                        lst[SeriesCnt + 1] = tLst[i + 1];
                        maps.Add(lst);
                    }
                }

                // Both arrays are replaced outright at their new size rather than going through
                // ResizeArray.
                m_TimeCnt = maps.Count;
                m_StnCnt = SeriesCnt;
                m_Times = new double[2, m_TimeCnt];
                m_WScales = new float[SeriesCnt, m_TimeCnt];
                for (int i = 0; i < m_TimeCnt; i++)
                {
                    for (int j = 0; j < SeriesCnt; j++)
                    {
                        m_WScales[j, i] = maps[i][j];
                    }
                    m_Times[0, i] = maps[i][SeriesCnt];
                    m_Times[1, i] = maps[i][SeriesCnt + 1];
                }
            }

            /// <summary>
            /// Builds the blocks from the same boundary points as GenMap. Here the station
            /// dimension is the block count, so each block fills its own column of scales.
            /// </summary>
            public void GenMapBak(IEnumerable<EFDC_DataSeries> m_series)
            {
                int lblockcnt = m_series.Count();
                if (lblockcnt < 2)
                {
                    return;
                }
                //Read blocks infor from each wind series
                ReadBlocksFromSeries(m_series);
                lblockcnt = m_blocks.Count;
                //Identiy all points from blocks     
                int np = 0;
                // Each block contributes NMX+1 boundary points.
                for (int m = 0; m < lblockcnt; m++)
                {
                    np = np + m_blocks[m].NMX + 1;
                }
                float[] points = new float[np];
                int k = 0;
                for (int m = 0; m < lblockcnt; m++)
                {
                    for (int n = 0; n < m_blocks[m].NMX + 1; n++)
                    {
                        if (m_blocks[m].TPER[n] != -999)
                        {
                            points[k] = m_blocks[m].TPER[n];
                            k++;
                        }
                    }
                }
                np = k;
                //Sort the points
                Array.Reverse(points, 0, k);
                Array.Sort(points);
                float[] points2 = new float[np];
                points2[0] = points[0];
                int k1 = 0;
                // Keeps only strictly increasing values after sorting. k1 ends as the number of
                // distinct points minus one, which is the number of intervals between them.
                for (int m = 1; m < np; m++)
                {
                    if (points[m] > points[m - 1])
                    {
                        k1++;
                        points2[k1] = points[m];
                    }
                }
                m_TimeCnt = k1;
                // The station count is set to the number of blocks, not the number of series.
                m_StnCnt = lblockcnt;
                //Check which wind to be used in each time block
                m_Times = new double[2, m_TimeCnt];
                m_WScales = new float[m_StnCnt, m_TimeCnt];
                for (int m = 0; m < m_TimeCnt; m++)
                {
                    m_Times[0, m] = points2[m];
                    m_Times[1, m] = points2[m + 1];
                    for (int m1 = 0; m1 < m_StnCnt; m1++)
                    {
                        for (int n = 0; n < m_blocks[m1].NMX; n++)
                        {
                            // The scale is copied only when the block spans the whole interval, as
                            // in GenMap.
                            if (m_blocks[m1].TPER[n] <= points2[m] && m_blocks[m1].TPER[n + 1] >= points2[m + 1])
                            {
                                m_WScales[m1, m] = m_blocks[m1].EF[n];
                            }
                        }
                    }
                }
            }
        }

        #region Methods
		
		// Populate the maps for wind time series
        private void BindMap2Grid(IEnumerable<EFDC_DataSeries> series, MapWeighting lMap)
        {
            // Lays out the columns #, From, To and then one per series in enumeration order. Rows
            // follow the map's time count and show times to three decimals.
            if (series == null || lMap == null) return;

            int n = series.Count();
            // Setting ColumnCount and RowCount rebuilds the grid to fit the map, so whatever was
            // in the cells before is overwritten.
            dgvMap.ColumnCount = n + 3;
            dgvMap.RowCount = lMap.TimeCount;
            dgvMap.SelectionMode = DataGridViewSelectionMode.CellSelect;

            dgvMap.Columns[0].HeaderText = "#";
            dgvMap.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvMap.Columns[0].Width = 20;
            dgvMap.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvMap.Columns[1].HeaderText = "From";
            dgvMap.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvMap.Columns[1].Width = 64;
            dgvMap.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvMap.Columns[2].HeaderText = "To";
            dgvMap.Columns[2].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvMap.Columns[2].Width = 64;
            dgvMap.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            int j = 0;
            foreach (var item in series)
            {
                dgvMap.Columns[j + 3].HeaderText = "" + item.Name;
                dgvMap.Columns[j + 3].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvMap.Columns[j + 3].Width = 100;
                dgvMap.Columns[j + 3].SortMode = DataGridViewColumnSortMode.NotSortable;
                j++;
            }
            for (int i = 0; i < lMap.TimeCount; i++)
            {
                if (lMap.Times != null)
                {
                    dgvMap.Rows[i].Cells[0].Value = (i + 1).ToString();
                    dgvMap.Rows[i].Cells[1].Value = lMap.Times[0, i].ToString("F3");
                    // A block whose end is not after its start shows its start time in the To cell
                    // too, as for the zero-length row seeded by txtNMap_KeyDown.
                    if (lMap.Times[0, i] < lMap.Times[1, i])
                        dgvMap.Rows[i].Cells[2].Value = lMap.Times[1, i].ToString("F3");
                    else
                        dgvMap.Rows[i].Cells[2].Value = lMap.Times[0, i].ToString("F3");
                    // Reads WScales by series index, so the map needs at least as many station
                    // rows as there are series.
                    for (j = 0; j < n; j++)
                        dgvMap.Rows[i].Cells[j + 3].Value = "" + lMap.WScales[j, i];
                }
            }
        }

        private void BindMap2Grid(IEnumerable<EFDC_DataSeries> series, EFDC_Weight lMap)
        {
            // Same layout as the MapWeighting overload but reads an EFDC_Weight. The # column is
            // wider and From uses two decimals, while a To later than From is shown with default
            // formatting.
            if (series == null || lMap == null) return;

            int n = series.Count();
            dgvMap.ColumnCount = n + 3;
            dgvMap.RowCount = lMap.TimeCount;
            dgvMap.SelectionMode = DataGridViewSelectionMode.CellSelect;

            dgvMap.Columns[0].HeaderText = "#";
            dgvMap.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvMap.Columns[0].Width = 24;
            dgvMap.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvMap.Columns[1].HeaderText = "From";
            dgvMap.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvMap.Columns[1].Width = 64;
            dgvMap.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvMap.Columns[2].HeaderText = "To";
            dgvMap.Columns[2].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvMap.Columns[2].Width = 64;
            dgvMap.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            int j = 0;
            foreach (var item in series)
            {
                dgvMap.Columns[j + 3].HeaderText = item.Name;
                dgvMap.Columns[j + 3].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvMap.Columns[j + 3].Width = 100;
                dgvMap.Columns[j + 3].SortMode = DataGridViewColumnSortMode.NotSortable;
                j++;
            }
            for (int i = 0; i < lMap.TimeCount; i++)
            {
                if (lMap.Times != null)
                {
                    dgvMap.Rows[i].Cells[0].Value = (i + 1).ToString();
                    dgvMap.Rows[i].Cells[1].Value = lMap.Times[0, i].ToString("F2");
                    if (lMap.Times[0, i] < lMap.Times[1, i])
                        dgvMap.Rows[i].Cells[2].Value = lMap.Times[1, i].ToString();
                    else
                        dgvMap.Rows[i].Cells[2].Value = lMap.Times[0, i].ToString("F2");
                    for (j = 0; j < n; j++)
                        dgvMap.Rows[i].Cells[j + 3].Value = lMap.WScales[j, i].ToString();
                }
            }
        }

        /// <summary>
        /// Copies the From, To and scale cells back into m_Map for each of its blocks. The grid
        /// must have at least TimeCount rows, which BindMap2Grid ensures. The callers check m_Map
        /// for null first.
        /// </summary>
        private void BindGrid2Map()
        {
            if (m_series == null) return;

            int n = m_series.Count();
            for (int i = 0; i < m_Map.TimeCount; i++)
            {
                    // A cell whose value is null is passed to the parser as the text "0". The
                    // block's current value is passed as the second argument.
                    m_Map.Times[0, i] = Utilities.ParseDblSafe(dgvMap.Rows[i].Cells[1].Value?.ToString() ?? "0", m_Map.Times[0, i]);
                    m_Map.Times[1, i] = Utilities.ParseDblSafe(dgvMap.Rows[i].Cells[2].Value?.ToString() ?? "0", m_Map.Times[1, i]);
                    for (int j = 0; j < n; j++)
                        m_Map.WScales[j, i] = Utilities.ParseFltSafe(dgvMap.Rows[i].Cells[j + 3].Value?.ToString() ?? "0", m_Map.WScales[j, i]);
            }
        }

        /// <summary>
        /// Adds one row per series to dgvStations. Each row holds a 1-based number, the name, the
        /// first and last times, then X, Y, Longitude and Latitude.
        /// </summary>
        private void BindStation2Grid(IEnumerable<EFDC_DataSeries> series)
        {
            if (m_series == null) return;

            int j = 0;
            foreach (var item in series)
            {
                // UpdateCoordinate is called with the model's UTMZ before the coordinates are read
                // for display.
                item.UpdateCoordinate(m_model.UTMZ);

                dgvStations.Rows.Add((j + 1).ToString(), item.Name, item.Times[0].ToString("F2"), item.Times[item.RowCnt - 1].ToString("F2"), item.X, item.Y, item.Longitude, item.Latitude);
                j++;
            }
        }

        /// <summary>
        /// Reads columns 4 to 7 back into each series by position. This relies on the rows still
        /// being in the order BindStation2Grid added them.
        /// </summary>
        private void BindGrid2Station(IEnumerable<EFDC_DataSeries> series)
        {
            if (m_series == null) return;

            int j = 0;
            foreach (var item in series)
            {
                // A null cell is passed as the text "0", with the series' current value as the
                // second argument.
                item.X = Utilities.ParseDblSafe(dgvStations.Rows[j].Cells[4].Value?.ToString() ?? "0", item.X);
                item.Y = Utilities.ParseDblSafe(dgvStations.Rows[j].Cells[5].Value?.ToString() ?? "0", item.Y);
                item.Longitude = Utilities.ParseDblSafe(dgvStations.Rows[j].Cells[6].Value?.ToString() ?? "0", item.Longitude);
                item.Latitude = Utilities.ParseDblSafe(dgvStations.Rows[j].Cells[7].Value?.ToString() ?? "0", item.Latitude);

                // Called only after all four coordinates of the series have been written back.
                item.UpdateCoordinate(m_model.UTMZ);
                j++;
            }
        }

        #endregion
        /// <summary>
        /// Validates the entries, writes the station coordinates into the model's series and the
        /// grid into m_Map, then closes. It does not pass m_Map to the model's weight object.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            int ln = 0;
            // A non-numeric entry leaves ln at 0, so only a negative count stops here.
            int.TryParse(txtNMap.Text, out ln);

            if (ln < 0)
            {
                SystemHelpers.DialogService.Show("The number of maps must be greater than 0.", "Invalid number", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // For the GVC model with type 2, more than one map is refused.
            if (m_model.IsEFDC_GVC && type == 2 && ln > 1)
            {
                SystemHelpers.DialogService.Show("Does not support multiple ATM maps for GVC model.");
                return;
            }
            //-- check maps begin at or before the start and end at or after the end of model time
            try
            {
                // The first row's From must be no later than the model's TBEGIN and the last row's
                // To no earlier than TEND. An empty cell counts as 0. Indexing a grid row that is
                // missing throws into the catch below.
                if (m_Map != null && Utilities.ParseDblSafe(dgvMap.Rows[0].Cells[1].Value?.ToString() ?? "0", 0) > m_model.Timing.TBEGIN)
                {
                    SystemHelpers.DialogService.Show("First block time is > Start of model time.");
                    return;
                }
                else if (m_Map != null && Utilities.ParseDblSafe(dgvMap.Rows[m_Map.TimeCount - 1].Cells[2].Value?.ToString() ?? "0", 0) < m_model.Timing.TEND)
                {
                    SystemHelpers.DialogService.Show("Last block time is < End of model time.");
                    return;
                }

                // Stations are written back before the map. An exception here is reported to the
                // user.
                BindGrid2Station(m_series);
                if (m_Map != null)
                    BindGrid2Map();
            }
            catch (Exception ee)
            {
                // The exception goes to the console as well as to the user, and the form stays
                // open.
                Console.WriteLine(ee);
                SystemHelpers.DialogService.Show("Unable to save the changes: " + ee.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            //-- If no return, then exit properly

            Close();
        }

		// Change the wind map time series based on the user-entered weighting maps
        private void txtNMap_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter commits the new block count. Counts below 1 are refused.
                int ln = Utilities.ParseInt(txtNMap.Text.ToString());
                if (ln < 1)
                {
                    SystemHelpers.DialogService.Show("The number of maps should bigger than 0.");
                    return;
                }
                else
                {
                    // When exactly one row is added beyond the current map count, the new row
                    // is seeded as a zero-length block at the previous row's end time.
                    if (ln == (m_Map.TimeCount + 1))
                    {
                        m_Map.TimeCount = ln;
                        m_Map.Times[0, ln - 1] = m_Map.Times[1, ln - 2];
                        m_Map.Times[1, ln-1] = m_Map.Times[0, ln - 1];
                    }
                    else
                        m_Map.TimeCount = ln;
                }
                // Rebinding fills every row from m_Map, so grid edits not yet copied back by
                // BindGrid2Map are replaced by the stored values.
                BindMap2Grid(m_series, m_Map);
            }
        }

        /// <summary>
        /// Keeps blocks contiguous: editing a row's To copies it into the next row's From, so
        /// setting row 0's To to 5 makes row 1 start at 5. The last row has no next row. The copy
        /// writes column 1, so it does not cascade further.
        /// </summary>
        private void dgvMap_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 2 && e.RowIndex != -1 && e.RowIndex < (m_Map.TimeCount - 1))
            {
                dgvMap.Rows[e.RowIndex + 1].Cells[1].Value = dgvMap.Rows[e.RowIndex].Cells[2].Value;
            }
        }

        /// <summary>
        /// Rebuilds the blocks from the series' data coverage, then refreshes the grid and the
        /// count box. With fewer than two series GenMap changes nothing and the grid just shows the
        /// existing map again.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            if (m_Map == null) return;
            m_Map.GenMap(m_series);
            BindMap2Grid(m_series, m_Map);
            txtNMap.Text = m_Map.TimeCount.ToString();
        }

        /// <summary>
        /// Cancels an edit that is not a number or is out of range, which keeps the user in the
        /// cell. Columns after To are scales and must lie in [0,1]. Columns 0 to 2 must lie within
        /// tMin..tMax.
        /// </summary>
        private void dgvMap_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;

            double value = 0;
            Control eControl = dgvMap.EditingControl;

            // Checking stops when no edit control is active.
            if (eControl == null) return;
            // Align the error indicator to the left of the cell and 
            // set the tooltip text when a cell is invalid.
            errorProvider1.SetIconAlignment(eControl,
                ErrorIconAlignment.MiddleLeft);
            // A negative padding places the error icon inside the cell's left edge.
            errorProvider1.SetIconPadding(eControl, -20);
            // A null formatted value is parsed as "0".
            if (e.ColumnIndex > 2)
            {
                if (eControl != null && !double.TryParse(e.FormattedValue?.ToString() ?? "0", out value))
                {
                    e.Cancel = true;
                    errorProvider1.SetError(eControl, "Numeric value is required.");
                }
                else if (value < 0 || value > 1)
                {
                    e.Cancel = true;
                    errorProvider1.SetError(eControl, "The weighting value must be in range 0 to 1");
                }
            }
            else
            {
                if (eControl != null && !double.TryParse(e.FormattedValue?.ToString() ?? "0", out value))
                {
                    e.Cancel = true;
                    errorProvider1.SetError(eControl, "Numeric value is required");
                }
                else if (value < tMin || value > tMax)
                {
                    e.Cancel = true;
                    errorProvider1.SetError(eControl, string.Format("Input time is out of time series's date range ({0} to {1}).", tMin, tMax));
                }
            }
        }

        /// <summary>
        /// Sets up the form for the chosen type. It reads the power, finds the series time range
        /// and picks that type's series. It creates the model's weight object when there is more
        /// than one series and none exists, copies the weight into m_Map, then fills both grids.
        /// </summary>
        private void frm_MapWeighting_Load(object sender, EventArgs e)
        {
            // The stored power is used only when a map exists and its power is at least 1;
            // otherwise the power is 2.
            float power = 2;
            if (type == 1)
            {
                if (m_model.WindModule.WindMap != null && m_model.WindModule.WindMap.Power >= 1) power = m_model.WindModule.WindMap.Power;
            }
            else if (type == 2)
            {
                if (m_model.AtmModule.AtmMap != null && m_model.AtmModule.AtmMap.Power >= 1) power = m_model.AtmModule.AtmMap.Power;
            }
            else if (type == 3)
            {
                if (m_model.IceModule.IceMap != null && m_model.IceModule.IceMap.Power >= 1) power = m_model.IceModule.IceMap.Power;
            }
            if (power < 1) power = 2;
            
            txtPower.Text = power.ToString();

            // Starting at the opposite extremes lets the first series set both bounds. For
            // example, series covering 0..365 and 10..400 give tMin 0 and tMax 400.
            tMin = double.MaxValue;
            tMax = double.MinValue;

            if (type == 1)
            {
                m_series = m_model.WindModule.WSER;
                // A weight object is created only when the model has more than one series of this
                // kind. With a single series m_Map stays null.
                if ((m_model.WindModule.WindMap == null) && (m_model.NWSER > 1))
                    m_model.WindModule.WindMap = new EFDC_Weight(m_model.Grid, m_model.Timing, m_model.NWSER, m_model.WindModule.WSER);
                if (m_model.WindModule.WindMap != null)
                    m_Map = new MapWeighting(m_model.WindModule.WindMap.StationCount, m_model.WindModule.WindMap.TimeCount, m_model.WindModule.WindMap.Times, m_model.WindModule.WindMap.WScales);
            }
            else if (type == 2)
            {
                m_series = m_model.AtmModule.ASER;
                if (m_model.NASER > 1 && m_model.AtmModule.AtmMap == null)
                    m_model.AtmModule.AtmMap = new EFDC_Weight(m_model.Grid, m_model.Timing, m_model.NASER, m_model.AtmModule.ASER);
                if (m_model.AtmModule.AtmMap != null)
                    m_Map = new MapWeighting(m_model.AtmModule.AtmMap.StationCount, m_model.AtmModule.AtmMap.TimeCount, m_model.AtmModule.AtmMap.Times, m_model.AtmModule.AtmMap.WScales);
            }
            else if (type == 3)
            {
                m_series = m_model.IceModule.ISER;
                if (m_model.NISER > 1 && m_model.IceModule.IceMap == null)
                    m_model.IceModule.IceMap = new EFDC_Weight(m_model.Grid, m_model.Timing, m_model.NISER, m_model.IceModule.ISER);
                if (m_model.IceModule.IceMap != null)
                    m_Map = new MapWeighting(m_model.IceModule.IceMap.StationCount, m_model.IceModule.IceMap.TimeCount, m_model.IceModule.IceMap.Times, m_model.IceModule.IceMap.WScales);
            }

            // Assumes every series has at least one time.
            foreach (var item in m_series)
            {
                tMin = Math.Min(tMin, item.Times[0]);
                tMax = Math.Max(tMax, item.Times[item.Times.Length - 1]);
            }

            BindStation2Grid(m_series);
            // Without a map the block grid and the count box stay empty and only the station grid
            // is filled.
            if (m_Map != null)
            {
                txtNMap.Text = m_Map.TimeCount.ToString();
                BindMap2Grid(m_series, m_Map);
            }
        }

        private void dgvMap_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handling for both grids is forwarded to the shared DataGrid helper with the grid
            // it belongs to.
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvMap);
        }

        private void dgvStations_KeyDown(object sender, KeyEventArgs e)
        {
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.dgvStations);
        }

        private void frmMapWeighting_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // The help button and F1 both open this form's help.
            CommonLib.ShowHelp(this);
        }

        private void frmMapWeighting_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control lctl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops it from passing on to the parent control.
            hlpevent.Handled = true;
        }

        private void label2_Click(object sender, EventArgs e)
        {
        }

        private void txtNMap_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Applies the current grid to the model: grid to m_Map, m_Map into that type's weight
        /// object, then sets the power and calls ComputeMap with the model and that type's series.
        /// This order gives ComputeMap the new times and scales. A non-null m_Map implies the
        /// weight object existed at load.
        /// </summary>
        private void btnGenerateWeightings_Click(object sender, EventArgs e)
        {
            if (m_Map == null) return;

            float power = 2;
            float.TryParse(txtPower.Text, out power);

            // Grid edits reach the model only through this copy into m_Map followed by UpdateMap.
            BindGrid2Map();
            if (type == 1)
            {
                m_Map.UpdateMap(m_model.WindModule.WindMap);
                m_model.WindModule.WindMap.Power = power;
                m_model.WindModule.WindMap.ComputeMap(m_model, m_model.WindModule.WSER);
            }
            else if (type == 2)
            {
                m_Map.UpdateMap(m_model.AtmModule.AtmMap);
                m_model.AtmModule.AtmMap.Power = power;
                m_model.AtmModule.AtmMap.ComputeMap(m_model, m_model.AtmModule.ASER);
            }
            else if (type == 3)
            {
                m_Map.UpdateMap(m_model.IceModule.IceMap);
                m_model.IceModule.IceMap.Power = power;
                m_model.IceModule.IceMap.ComputeMap(m_model, m_model.IceModule.ISER);
            }
            SystemHelpers.DialogService.Show("Updated spatial weightings for all series.", "Series Weightings", MessageBoxButtons.OK);
        }

        private void txtPower_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is swallowed so that it adds nothing to the text box and gets no default key
            // handling.
            if (e.KeyCode == Keys.Enter) e.SuppressKeyPress = true;
        }
    }
}
