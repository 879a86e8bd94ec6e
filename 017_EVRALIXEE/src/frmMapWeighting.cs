/*
 * Lets the user edit how the model's wind, atmosphere or ice series (chosen by type) are weighted
 * in space over time blocks, then write those weights back to the model. On load it picks the
 * module's series list and weight map, creating a map when more than one series exists and none is
 * set, and copies that map into a MapWeighting working copy. Two grids show the stations (time
 * range and coordinates) and the blocks (From, To and one scale per station). Edits flow back
 * through BindGrid2Station and BindGrid2Map, on OK or before Generate Weightings. Generate
 * Weightings hands the working copy to the model's map with UpdateMap, sets its inverse distance
 * power and calls ComputeMap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC.BoundaryConditions;
using CancelEventArgs = System.ComponentModel.CancelEventArgs;
using DataGridView = System.Windows.Forms.DataGridView;
using Math = System.Math;

namespace EVRALIX.EE
{
    public class frmMapWeighting : frmBase
    {
        /// <summary>
        /// Model whose wind, atmosphere or ice module supplies the series and the weight map. Only
        /// the second constructor sets it, and every handler that reads model data needs it.
        /// </summary>
        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Series of the chosen kind, set in Load. Its order fixes the station row order in
        /// dgvStations, the station column order in dgvMap (column s + 3) and the station index s
        /// in WScales.
        /// </summary>
        private IEnumerable<DataSeries> m_series;
        /// <summary>
        /// Working copy of the model's map of the chosen kind. It stays null when the model has no
        /// such map, for example with a single series, and then OK, Generate and Generate
        /// Weightings skip their map work.
        /// </summary>
        private MapWeighting m_Map;
        /// <summary>
        /// Earliest first time and latest last time over all series, found in Load. They bound what
        /// dgvMap_CellValidating accepts in the From and To cells.
        /// </summary>
        private double tMin, tMax;
        /// <summary>
        /// Values 1, 2 and 3 pick the wind, atmosphere and ice branches in the constructor, Load,
        /// OK and Generate Weightings.
        /// </summary>
        private int type;                     // the type of series (wind, atmosphere, ice...)

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtNMap;
        private System.Windows.Forms.DataGridView dgvMap;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.DataGridView dgvStations;
        private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn StationID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Start;
        private System.Windows.Forms.DataGridViewTextBoxColumn End;
        private System.Windows.Forms.DataGridViewTextBoxColumn Easting;
        private System.Windows.Forms.DataGridViewTextBoxColumn Northing;
        private System.Windows.Forms.DataGridViewTextBoxColumn Longtitude;
        private System.Windows.Forms.DataGridViewTextBoxColumn Latitude;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.Button btnGenerateWeightings;
        private System.Windows.Forms.TextBox txtPower;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Builds the controls and applies the dialog icon. The model and kind are left for the
        /// other constructor to set.
        /// </summary>
        public frmMapWeighting()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// Stores the model and kind, and titles the window by kind. A type outside 1 to 3 keeps
        /// the designer title.
        /// </summary>
        public frmMapWeighting(EVRALIX.EFDC.Model model, int type = 1) : this()
        {
            m_model = model;
            this.type = type;
            if (type == 1)
                Text = "Set Wind Map Spatial Weighting";
            else if(type == 2)
                Text = "Set ATM Map Spatial Weighting";
            else if(type == 3)
                Text = "Set Ice Map Spatial Weighting";
        }

        /// <summary>
        /// Checks the block count and block coverage, writes both grids back into the series and
        /// the working map, then closes. These writes land in the series' stations and in m_Map
        /// only; this handler does not call UpdateMap.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {

            int n = 0;
            // Text that does not parse leaves n at 0, which passes the checks below.
            int.TryParse(txtNMap.Text, out n);
            if (n < 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The number of maps must be greater than 0.", "Invalid number", icon: MessageBoxIcon.Stop);
                return;
            }

            // For a GVC model, the atmosphere kind allows at most one map.
            if (m_model.IsEFDC_GVC && type == 2)
            {
                if (n > 1)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Does not support multiple ATM maps for GVC model.");
                    return;
                }
            }

            try
            {
                // The blocks must cover the whole run. The first row's From must not be after the
                // model start time. An empty cell reads as "0". For example, with a start time of
                // 0, a first From of 5 is refused.
                if (m_Map != null && EVRALIX.Common.Parse.ParseDblSafe(dgvMap.Rows[0].Cells[1].Value?.ToString() ?? "0", default) > m_model.JsonInputData.RunControl.Timing.StartTime)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("First block time is > Start of model time.");
                    return;
                }

                // The last row's To must reach the model end time. For example, with an end time
                // of 365, a last To of 300 is refused.
                if (m_Map != null && EVRALIX.Common.Parse.ParseDblSafe(dgvMap.Rows[m_Map.TimeCount - 1].Cells[2].Value?.ToString() ?? "0", default) < m_model.JsonInputData.RunControl.Timing.EndTime)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("Last block time is < End of model time.");
                    return;
                }
                // Stations are written before the map. Any exception from the checks or the
                // binding is logged, and the form still closes below.
                BindGrid2Station(m_series);
                BindGrid2Map();
            }
            catch (Exception ex)
            {

                EVRALIX.Common.SystemHelpers.LimitedLogger.Log(ex);
            }
            Close();
        }

        /// <summary>
        /// Lays out dgvMap with column 0 for the row number, 1 for From, 2 for To and one column
        /// per series after that, headed by its name, and one row per block. Each value written
        /// raises dgvMap_CellValueChanged. Writing a row's To copies it into the next row's From,
        /// but that row's own From is written afterwards in the same loop and overwrites it.
        /// </summary>
        private void BindMap2Grid(IEnumerable<DataSeries> series, MapWeighting lMap)
        {
            if (series == null || lMap == null) return;
            int lStationCount = series.Count();
            dgvMap.ColumnCount = lStationCount + 3;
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
            int index = 0;
            foreach (DataSeries dataSeries in series)
            {
                dgvMap.Columns[index + 3].HeaderText = dataSeries.Name;
                dgvMap.Columns[index + 3].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvMap.Columns[index + 3].Width = 100;
                dgvMap.Columns[index + 3].SortMode = DataGridViewColumnSortMode.NotSortable;
                index++;
            }

            for(int nt = 0; nt < lMap.TimeCount; nt++)
            {
                if (lMap.Times != null)
                {
                    dgvMap.Rows[nt].Cells[0].Value = (nt + 1).ToString();
                    dgvMap.Rows[nt].Cells[1].Value = lMap.Times[0, nt].ToString("F3");
                    // To shows the block end only when it is later than the start; otherwise the
                    // start repeats. For example, start 10 and end 5 shows From 10.000 and To
                    // 10.000.
                    if (lMap.Times[0, nt] < lMap.Times[1, nt])
                        dgvMap.Rows[nt].Cells[2].Value = lMap.Times[1, nt].ToString("F3");
                    else
                        dgvMap.Rows[nt].Cells[2].Value = lMap.Times[0, nt].ToString("F3");

                    for (int s = 0; s < lStationCount; s++)
                        dgvMap.Rows[nt].Cells[s + 3].Value = lMap.WScales[s, nt].ToString();
                }
            }


        }

        /// <summary>
        /// Uses the same layout for the model's EFDC_Weight type. It differs in the first column
        /// width and in formats: From has two decimals, and To is unformatted when it is later than
        /// From.
        /// </summary>
        private void BindMap2Grid(IEnumerable<DataSeries> series,EFDC.EFDC_Weight lMap)
        {
            if (series == null || lMap == null) return;
            int lStationCount = series.Count();
            dgvMap.ColumnCount = lStationCount + 3;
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
            int index = 0;
            foreach (DataSeries dataSeries in series)
            {
                dgvMap.Columns[index + 3].HeaderText = dataSeries.Name;
                dgvMap.Columns[index + 3].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvMap.Columns[index + 3].Width = 100;
                dgvMap.Columns[index + 3].SortMode = DataGridViewColumnSortMode.NotSortable;
                index++;
            }

            for (int nt = 0; nt < lMap.TimeCount; nt++)
            {
                if (lMap.Times != null)
                {
                    dgvMap.Rows[nt].Cells[0].Value = (nt + 1).ToString();
                    dgvMap.Rows[nt].Cells[1].Value = lMap.Times[0, nt].ToString("F2");
                    if (lMap.Times[0, nt] < lMap.Times[1, nt])
                        dgvMap.Rows[nt].Cells[2].Value = lMap.Times[1, nt].ToString();
                    else
                        dgvMap.Rows[nt].Cells[2].Value = lMap.Times[0, nt].ToString("F2");

                    for (int s = 0; s < lStationCount; s++)
                        dgvMap.Rows[nt].Cells[s + 3].Value = lMap.WScales[s, nt].ToString();
                }
            }
        }

        /// <summary>
        /// Copies every block row back into m_Map, with From and To as doubles and the station
        /// cells as float scales. It relies on dgvMap having m_Map.TimeCount rows and one column
        /// per series from column 3, as BindMap2Grid lays them out. Empty cells are read as "0",
        /// and each parse is also given the array's current value.
        /// </summary>
        private void BindGrid2Map()
        {
            if (m_series == null || m_Map == null) return;
            int lStationCount = m_series.Count();
            for (int nt = 0; nt < m_Map.TimeCount; nt++)
            {
                m_Map.Times[0, nt] = EVRALIX.Common.Parse.ParseDblSafe(dgvMap.Rows[nt].Cells[1].Value?.ToString() ?? "0", m_Map.Times[0, nt]);
                m_Map.Times[1, nt] = EVRALIX.Common.Parse.ParseDblSafe(dgvMap.Rows[nt].Cells[2].Value?.ToString() ?? "0", m_Map.Times[1, nt]);
                for (int s = 0; s < lStationCount; s++)
                    m_Map.WScales[s, nt] = EVRALIX.Common.Parse.ParseFltSafe(dgvMap.Rows[nt].Cells[s + 3].Value?.ToString() ?? "0", m_Map.WScales[s, nt]);
            }
        }

        /// <summary>
        /// Appends one row per series, so it is meant to run once, from Load. Each series' station
        /// is first replaced by its Complete result for the model's UTM zone. The row then shows
        /// the station's X and Y in the settings' length format and its longitude and latitude,
        /// beside the series' first and last times with two decimals. The guard tests m_series
        /// rather than the parameter.
        /// </summary>
        private void BindStation2Grid(IEnumerable<DataSeries> series)
        {
            if (m_series == null) return;
            int i = 0;

            foreach (DataSeries ds in series)
            {
                ds.Station = ds.Station.Complete(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                var loc = ds.Station;
                dgvStations.Rows.Add((i + 1).ToString(), ds.Name, ds.Times[0].ToString("F2"), 
                    ds.Times[ds.RowCnt - 1].ToString("F2"),
                    EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatUtm(loc.X, EVRALIX.EFDC.Settings.LengthFormat),
                    EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatUtm(loc.Y, EVRALIX.EFDC.Settings.LengthFormat),
                    EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatGeographic(loc.Longitude),
                    EVRALIX.Common.Mapping.GeoreferencedCoordinateText.FormatGeographic(loc.Latitude));
                i++;
            }
        }

        /// <summary>
        /// Reads row i's easting, northing, longitude and latitude text (columns 4 to 7) into
        /// ApplyEdits for each series, stores the result and then applies Complete for the model's
        /// UTM zone. Row i must be the row BindStation2Grid made for the same series, so the series
        /// order must not change in between.
        /// </summary>
        private void BindGrid2Station(IEnumerable<DataSeries> series)
        {
            if (m_series == null) return;
            int i = 0;

            foreach (DataSeries ds in series)
            {
                var cells = dgvStations.Rows[i].Cells;
                var ds2 = ds;
                ds2.Station = EVRALIX.Common.Mapping.GeoreferencedCoordinateText.ApplyEdits(
                    ds2.Station,
                    longitude: cells[6].Value?.ToString(),
                    latitude: cells[7].Value?.ToString(),
                    x: cells[4].Value?.ToString(),
                    y: cells[5].Value?.ToString(),
                    lengthFormat: EVRALIX.EFDC.Settings.LengthFormat,
                    utmZone: m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                ds.Station = ds.Station.Complete(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                i++;
            }
        }

        /// <summary>
        /// Acts only on Enter. It resizes the working map to the typed block count and rebuilds the
        /// block grid.
        /// </summary>
        private void txtNMap_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int numOfMap = EVRALIX.Common.Parse.ParseInt(txtNMap.Text.ToString(), 0);
                if (numOfMap < 1)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show("The number of maps should bigger than 0.");
                    return;
                }
                
                // When the count grows by exactly one over the current map's count, the new
                // last block starts and ends at the previous block's end, so it begins with zero
                // length. Any other count only resizes.
                if(numOfMap == m_Map.TimeCount + 1)
                {
                    // The count is set first so ResizeArray has made room at index numOfMap - 1
                    // before it is written. For example, with 3 blocks whose last ends at 365,
                    // typing 4 adds block 4 running from 365 to 365.
                    m_Map.TimeCount = numOfMap;
                    m_Map.Times[0,numOfMap-1] = m_Map.Times[1,numOfMap-2];
                    m_Map.Times[1, numOfMap - 1] = m_Map.Times[0, numOfMap - 1];
                }
                else
                    m_Map.TimeCount = numOfMap;
                // Rebuilding the grid also renumbers the rows and shows any resized entries.
                BindMap2Grid(m_series, m_Map);
            }
        }

        /// <summary>
        /// Keeps the blocks back to back: editing a To cell on any row but the last sets the next
        /// row's From to the same value. For example, row 1's To set to 120 gives row 2 a From of
        /// 120. Header clicks (row -1) are ignored. The copy changes column 1, which this handler
        /// ignores, so it does not chain further.
        /// </summary>
        private void dgvMap_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 2 && e.RowIndex != -1 && e.RowIndex < m_Map.TimeCount - 1)
            {
                dgvMap.Rows[e.RowIndex + 1].Cells[1].Value = dgvMap.Rows[e.RowIndex].Cells[2].Value;
            }
        }

        /// <summary>
        /// Rebuilds the working map from the series' own data with GenMap, then refreshes the grid
        /// and the count box. With fewer than two series GenMap changes nothing. The model's map is
        /// not touched until Generate Weightings.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // Create new mapping
            if (m_Map == null) return;
            m_Map.GenMap(m_series);
            //Bind it to the grid
            BindMap2Grid(m_series, m_Map);
            //Bind number of maps
            txtNMap.Text = m_Map.TimeCount+"";
        }

        /// <summary>
        /// Checks a cell only while it is being edited, when EditingControl is set, and shows the
        /// error icon at the left of that control. Cancelling keeps the user in the cell until the
        /// value passes.
        /// </summary>
        private void dgvMap_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            double time = 0;
            var control = dgvMap.EditingControl;
            if (control == null) return;

            System.Windows.Forms.Control? ctrl = control;
            errorProvider1.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);
            errorProvider1.SetIconPadding(ctrl, -20);

            // Station columns hold weights, which must be numeric and lie from 0 to 1, so 1.2 or
            // -0.1 is refused.
            if (e.ColumnIndex > 2)
            {
                if (ctrl != null)
                {
                    if (!double.TryParse(e.FormattedValue?.ToString() ?? "0", out time))
                    {
                        e.Cancel = true;
                        errorProvider1.SetError(ctrl, "Numeric value is required.");
                        return;
                    }
                }

                if (time < 0 || time > 1)
                {
                    e.Cancel = true;
                    errorProvider1.SetError(ctrl, "The weighting value must be in range 0 to 1");
                    return;
                }
            }
            else
            {
                if (ctrl != null)
                {
                    if (!double.TryParse(e.FormattedValue?.ToString() ?? "0", out time))
                    {
                        e.Cancel = true;
                        errorProvider1.SetError(ctrl, "Numeric value is required");
                        return;
                    }
                }

                // Other columns are treated as times and must fall within tMin to tMax. For
                // example, with series covering 0 to 365, a value of 400 is refused.
                if (time < tMin || time > tMax)
                {
                    e.Cancel = true;
                    errorProvider1.SetError(ctrl, string.Format("Input time is out of time series's date range ({0} to {1}).", tMin, tMax));
                    return;
                }
            }
        }

        /// <summary>
        /// A new map, every station's scale at 1 as the map files' readers start them.
        /// </summary>
        private EVRALIX.EFDC.EFDC_Weight NewMap(int stnCnt, IEnumerable<DataSeries> series)
        {
            // Only the first block's scale is set, for stations 0 to stnCnt - 1.
            var map = new EVRALIX.EFDC.EFDC_Weight(m_model.Grid, m_model.Timing, stnCnt, series);
            for (int i = 0; i < stnCnt; i++) map.WScales[i, 0] = 1.0f;
            return map;
        }

        /// <summary>
        /// Sets the power box, chooses the series and map for the kind, finds the time range and
        /// fills the grids. tMin and tMax must be set before any cell is edited, because validation
        /// reads them.
        /// </summary>
        private void frm_MapWeighting_Load(object sender, EventArgs e)
        {
            float power = 2;

            if (type == 1)
            {
                if (m_model.WindModule.WindMap != null)
                    power = m_model.WindModule.WindMap.Power;
            }
            else if (type == 2)
            {
                if (m_model.AtmModule.AtmMap != null)
                    power = m_model.AtmModule.AtmMap.Power;
            }
            else if (type == 3)
            {
                if (m_model.IceModule.IceMap != null)
                    power = m_model.IceModule.IceMap.Power;
            }

            // A stored power below 1 is replaced by 2. For example, 0.5 shows as 2.
            if (power < 1)
                power = 2;

            txtPower.Text = power.ToString();            
            //Init variables
             tMin = double.MaxValue;
             tMax = double.MinValue;
            if (type == 1) //Wind
            {
                m_series = m_model.WindModule.WSER;
                // A map is created only when there are at least two series and none exists yet.
                // With one series m_Map stays null and the block grid stays empty.
                if (m_model.WindModule.WindMap == null && m_model.WindModule.NWSER > 1)
                    m_model.WindModule.WindMap = NewMap(m_model.WindModule.NWSER, m_model.WindModule.WSER);

                if (m_model.WindModule.WindMap != null)
                    m_Map = new MapWeighting(m_model.WindModule.WindMap.StationCount, m_model.WindModule.WindMap.TimeCount, m_model.WindModule.WindMap.Times, m_model.WindModule.WindMap.WScales);
            }
            else if (type == 2) //ATM
            {
                m_series = m_model.AtmModule.ASER;
                if (m_model.AtmModule.NASER > 1 && m_model.AtmModule.AtmMap == null)
                    m_model.AtmModule.AtmMap = NewMap(m_model.AtmModule.NASER, m_model.AtmModule.ASER);

                if (m_model.AtmModule.AtmMap != null)
                    m_Map = new MapWeighting(m_model.AtmModule.AtmMap.StationCount, m_model.AtmModule.AtmMap.TimeCount, m_model.AtmModule.AtmMap.Times, m_model.AtmModule.AtmMap.WScales);
            }
            else if (type == 3) //Ice
            {
                m_series = m_model.IceModule.ISER;
                // For ice, the series count comes from the temperature module's ice control data,
                // not from the ice module.
                if (m_model.TempModule.ControlData.Ice.NumberOfTimeSeries > 1 && m_model.IceModule.IceMap == null)
                    m_model.IceModule.IceMap = NewMap(m_model.TempModule.ControlData.Ice.NumberOfTimeSeries, m_model.IceModule.ISER);

                if (m_model.IceModule.IceMap != null)
                    m_Map = new MapWeighting(m_model.IceModule.IceMap.StationCount, m_model.IceModule.IceMap.TimeCount, m_model.IceModule.IceMap.Times, m_model.IceModule.IceMap.WScales);
            }

            // Takes each series' first and last time as its range. For example, series covering
            // 0–365 and 10–400 give tMin 0 and tMax 400.
            foreach(EVRALIX.EFDC.BoundaryConditions.DataSeries ds in m_series)
            {
                tMin = Math.Min(tMin, ds.Times[0]);
                tMax = Math.Max(tMax, ds.Times[ds.Times.Length - 1]);
            }

            BindStation2Grid(m_series);
            if (m_Map != null)
            {
                // The count box and the block grid are filled only when a map exists.
                txtNMap.Text = m_Map.TimeCount.ToString();
                BindMap2Grid(m_series, m_Map);
            }           
        }

        private void dgvMap_KeyDown(object sender, KeyEventArgs e)
        {
            // Both grids pass their key presses to the shared DataGrid helper, each with its own
            // grid.
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvMap);
        }

        private void dgvStations_KeyDown(object sender, KeyEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvStations);
        }

        private void frmMapWeighting_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmMapWeighting_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control myControl = (Control)sender;
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the event handled keeps it from reaching the parent form.
            hlpevent.Handled = true;
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void txtNMap_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes the grids into the series and the working map, then pushes the map into the
        /// model's map of the chosen kind, sets its power and computes the weights from that kind's
        /// series.
        /// </summary>
        private void btnGenerateWeightings_Click(object sender, EventArgs e)
        {
            float power = 2;
            float.TryParse(txtPower.Text, out power);
            // m_Map is built only from an existing model map of the same kind, so getting past
            // this check means the branch below has a map to update.
            if (m_Map == null) return;

            // The stations as typed are used, not only after OK.
            BindGrid2Station(m_series);
            BindGrid2Map();

            if (type == 1)
            {
                // UpdateMap runs before ComputeMap so the computation uses the edited block times
                // and scales.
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

            EVRALIX.Common.SystemHelpers.DialogService.Show("Updated spatial weightings for all series.", "Series Weightings", MessageBoxButtons.OK);
        }

        private void txtPower_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is swallowed here; the power box is read only when Generate Weightings is
            // clicked.
            if(e.KeyCode == Keys.Return)
            {
                //Suppress Ding! noise
                e.SuppressKeyPress = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container, which owns errorProvider1.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, places them and wires the handlers. dgvStations gets its eight
        /// fixed columns here, while dgvMap gets its columns at run time in BindMap2Grid.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            label2 = new System.Windows.Forms.Label();
            txtNMap = new System.Windows.Forms.TextBox();
            dgvMap = new System.Windows.Forms.DataGridView();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            btnGenerate = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
            dgvStations = new System.Windows.Forms.DataGridView();
            ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            StationID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Start = new System.Windows.Forms.DataGridViewTextBoxColumn();
            End = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Easting = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Northing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Longtitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Latitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            label1 = new System.Windows.Forms.Label();
            txtPower = new System.Windows.Forms.TextBox();
            btnGenerateWeightings = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)dgvMap).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dgvStations).BeginInit();
            SuspendLayout();
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(439, 40);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(128, 23);
            label2.TabIndex = 2;
            label2.Text = "Number of Maps:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label2.Click += new System.EventHandler(label2_Click);
            // 
            // txtNMap
            // 
            txtNMap.Location = new System.Drawing.Point(572, 41);
            txtNMap.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtNMap.Name = "txtNMap";
            txtNMap.Size = new System.Drawing.Size(77, 23);
            txtNMap.TabIndex = 3;
            txtNMap.TextChanged += new System.EventHandler(txtNMap_TextChanged);
            txtNMap.KeyDown += new System.Windows.Forms.KeyEventHandler(txtNMap_KeyDown);
            // 
            // dgvMap
            // 
            dgvMap.AllowUserToAddRows = false;
            dgvMap.AllowUserToDeleteRows = false;
            dgvMap.AllowUserToResizeRows = false;
            dgvMap.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvMap.Location = new System.Drawing.Point(14, 69);
            dgvMap.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            dgvMap.Name = "dgvMap";
            dgvMap.RowHeadersVisible = false;
            dgvMap.RowHeadersWidth = 51;
            dgvMap.Size = new System.Drawing.Size(635, 157);
            dgvMap.TabIndex = 6;
            dgvMap.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(dgvMap_CellValidating);
            dgvMap.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(dgvMap_CellValueChanged);
            dgvMap.KeyDown += new System.Windows.Forms.KeyEventHandler(dgvMap_KeyDown);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label3.Location = new System.Drawing.Point(12, 44);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(35, 15);
            label3.TabIndex = 4;
            label3.Text = "Time";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label4.Location = new System.Drawing.Point(92, 44);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(124, 15);
            label4.TabIndex = 5;
            label4.Text = "Station Quality Index";
            // 
            // btnGenerate
            // 
            btnGenerate.Location = new System.Drawing.Point(14, 236);
            btnGenerate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Size = new System.Drawing.Size(268, 26);
            btnGenerate.TabIndex = 11;
            btnGenerate.Text = "Generate Time Maps Using Time Series Data";
            btnGenerate.UseVisualStyleBackColor = true;
            btnGenerate.Click += new System.EventHandler(btnGenerate_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(561, 542);
            btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(87, 26);
            btnCancel.TabIndex = 13;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(464, 542);
            btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(87, 26);
            btnOK.TabIndex = 12;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // dgvStations
            // 
            dgvStations.AllowUserToAddRows = false;
            dgvStations.AllowUserToDeleteRows = false;
            dgvStations.AllowUserToResizeRows = false;
            dgvStations.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvStations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvStations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { ID, StationID, Start, End, Easting, Northing, Longtitude, Latitude });
            dgvStations.Location = new System.Drawing.Point(14, 308);
            dgvStations.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            dgvStations.Name = "dgvStations";
            dgvStations.RowHeadersVisible = false;
            dgvStations.RowHeadersWidth = 51;
            dgvStations.Size = new System.Drawing.Size(635, 188);
            dgvStations.TabIndex = 10;
            dgvStations.KeyDown += new System.Windows.Forms.KeyEventHandler(dgvStations_KeyDown);
            // 
            // ID
            // 
            ID.HeaderText = "#";
            ID.MinimumWidth = 6;
            ID.Name = "ID";
            ID.Width = 39;
            // 
            // StationID
            // 
            StationID.HeaderText = "StationID";
            StationID.MinimumWidth = 6;
            StationID.Name = "StationID";
            StationID.Width = 80;
            // 
            // Start
            // 
            Start.HeaderText = "Start";
            Start.MinimumWidth = 6;
            Start.Name = "Start";
            Start.Width = 56;
            // 
            // End
            // 
            End.HeaderText = "End";
            End.MinimumWidth = 6;
            End.Name = "End";
            End.Width = 52;
            // 
            // Easting
            // 
            Easting.HeaderText = "Easting";
            Easting.MinimumWidth = 6;
            Easting.Name = "Easting";
            Easting.Width = 70;
            // 
            // Northing
            // 
            Northing.HeaderText = "Northing";
            Northing.MinimumWidth = 6;
            Northing.Name = "Northing";
            Northing.Width = 80;
            // 
            // Longtitude
            // 
            Longtitude.HeaderText = "Longtitude";
            Longtitude.MinimumWidth = 6;
            Longtitude.Name = "Longtitude";
            Longtitude.Width = 90;
            // 
            // Latitude
            // 
            Latitude.HeaderText = "Latitude";
            Latitude.MinimumWidth = 6;
            Latitude.Name = "Latitude";
            Latitude.Width = 75;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label5.Location = new System.Drawing.Point(15, 284);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(83, 15);
            label5.TabIndex = 7;
            label5.Text = "Station Name";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label6.Location = new System.Drawing.Point(317, 284);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(97, 15);
            label6.TabIndex = 9;
            label6.Text = "Station Location";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label7.Location = new System.Drawing.Point(173, 284);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(45, 15);
            label7.TabIndex = 8;
            label7.Text = "Timing";
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.HeaderText = "#";
            dataGridViewTextBoxColumn1.MinimumWidth = 6;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 39;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.HeaderText = "StationID";
            dataGridViewTextBoxColumn2.MinimumWidth = 6;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Width = 76;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.HeaderText = "Start";
            dataGridViewTextBoxColumn3.MinimumWidth = 6;
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.Width = 54;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.HeaderText = "End";
            dataGridViewTextBoxColumn4.MinimumWidth = 6;
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.Width = 51;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.HeaderText = "Easting";
            dataGridViewTextBoxColumn5.MinimumWidth = 6;
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.Width = 67;
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewTextBoxColumn6.HeaderText = "Northing";
            dataGridViewTextBoxColumn6.MinimumWidth = 6;
            dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            dataGridViewTextBoxColumn6.Width = 72;
            // 
            // dataGridViewTextBoxColumn7
            // 
            dataGridViewTextBoxColumn7.HeaderText = "Longtitude";
            dataGridViewTextBoxColumn7.MinimumWidth = 6;
            dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            dataGridViewTextBoxColumn7.Width = 82;
            // 
            // dataGridViewTextBoxColumn8
            // 
            dataGridViewTextBoxColumn8.HeaderText = "Latitude";
            dataGridViewTextBoxColumn8.MinimumWidth = 6;
            dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            dataGridViewTextBoxColumn8.Width = 70;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(36, 507);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(169, 23);
            label1.TabIndex = 14;
            label1.Text = "Inverse Distance Power:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPower
            // 
            txtPower.Location = new System.Drawing.Point(208, 508);
            txtPower.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtPower.Name = "txtPower";
            txtPower.Size = new System.Drawing.Size(77, 23);
            txtPower.TabIndex = 15;
            txtPower.KeyDown += new System.Windows.Forms.KeyEventHandler(txtPower_KeyDown);
            // 
            // btnGenerateWeightings
            // 
            btnGenerateWeightings.Location = new System.Drawing.Point(17, 536);
            btnGenerateWeightings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnGenerateWeightings.Name = "btnGenerateWeightings";
            btnGenerateWeightings.Size = new System.Drawing.Size(268, 26);
            btnGenerateWeightings.TabIndex = 16;
            btnGenerateWeightings.Text = "Generate Weightings";
            btnGenerateWeightings.UseVisualStyleBackColor = true;
            btnGenerateWeightings.Click += new System.EventHandler(btnGenerateWeightings_Click);
            // 
            // frmMapWeighting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(663, 578);
            Controls.Add(btnGenerateWeightings);
            Controls.Add(txtPower);
            Controls.Add(label1);
            Controls.Add(label7);
            Controls.Add(label5);
            Controls.Add(label6);
            Controls.Add(dgvStations);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(btnGenerate);
            Controls.Add(dgvMap);
            Controls.Add(txtNMap);
            Controls.Add(label2);
            Controls.Add(label3);
            Controls.Add(label4);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            HelpButton = true;
            Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmMapWeighting";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Tag = "243630239";
            Text = "Set Wind Map Spatial Weighting";
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmMapWeighting_HelpButtonClicked);
            Load += new System.EventHandler(frm_MapWeighting_Load);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(frmMapWeighting_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)dgvMap).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvStations).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #region Mapping class
        /// <summary>
        /// Working copy of a weight map. Times is 2 by block count: row 0 holds block starts and
        /// row 1 holds block ends. WScales is station by block. Changing TimeCount or StationCount
        /// resizes both through ResizeArray. GenMap can also rebuild the whole map from the series
        /// data.
        /// </summary>
        public class MapWeighting
        {
            /// <summary>
            /// One weighted run of a series. TPER holds NMX + 1 boundary times and EF holds one
            /// weight per interval. AddBlocks always builds a block with NMX 1, so TPER holds a
            /// start and an end and EF holds one weight.
            /// </summary>
            public class BlockType
            {
                public int SeriesID;        //The id of the wind Series
                public int NMX = 0;         //Number of records for this block
                public Single[] TPER = null;  //Start Time for this block, single
                public Single[] EF = null;    //Weighting
            }

            // Members
            protected int m_StnCnt;
            /// <summary>
            /// After ResizeArray this is at least 1. GenMap writes it directly.
            /// </summary>
            protected int m_TimeCnt;
            protected double[,] m_Times;
            protected float[,] m_WScales;
            /// <summary>
            /// Filled by ReadBlocksFromSeries and read by GenMap.
            /// </summary>
            private List<BlockType> m_blocks;
            private float[] EF;
            private float[,] EFM;
            // properties
            public double [,] Times { get { return m_Times; } set { m_Times = value; } }
            public float [,] WScales { get { return m_WScales; } set { m_WScales = value; } }
            /// <summary>
            /// Setting the count resizes both arrays. Because ResizeArray raises counts below 1 to
            /// 1, setting 0 reads back as 1.
            /// </summary>
            public int TimeCount { 
                get { return m_TimeCnt; }
                set {
                    // Dimension arrays
                    m_TimeCnt = value;
                    ResizeArray();
                } 
            }
            /// <summary>
            /// Setting the count resizes WScales to the new station count.
            /// </summary>
            public int StationCount { 
                get { return m_StnCnt; } 
                set {
                    m_StnCnt = value;
                    ResizeArray();
                } 
            }

            // Methods
            private void ResizeArray()
            {
                // A block count of 0 or less becomes 1, so the map always has room for at least
                // one block.
                if (m_TimeCnt < 1) m_TimeCnt = 1;
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_Times, 2, m_TimeCnt);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref m_WScales, m_StnCnt, m_TimeCnt);
            }
            /// <summary>
            /// The clones replace the arrays ResizeArray just made, so the copy starts with the
            /// source's values and later edits do not change lTimes or lWScales. A count below 1 is
            /// stored as 1.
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
            /// Writes this copy's block count, times and scales to the given model map, the count
            /// first and then the arrays.
            /// </summary>
            public void UpdateMap(EFDC.EFDC_Weight weight)
            {
                weight.TimeCount = m_TimeCnt;
                weight.Times = m_Times;
                weight.WScales = m_WScales;
            }

            /// <summary>
            /// Splits each series into runs of valid records, reading value column 0 and treating
            /// -999 as missing. A missing record, or the last record, closes the open run through
            /// AddBlocks. For example, times 0 to 4 with values 5, 6, -999, 7, 8 give blocks 0–1
            /// and 3–4. The id counts series in order, so SeriesID is the series' position in
            /// m_series.
            /// </summary>
            private void ReadBlocksFromSeries(IEnumerable<DataSeries> m_series)
            {
                m_blocks = new List<BlockType>();
                double start = -999, end = -999;
                int id = 0;

                foreach (EVRALIX.EFDC.BoundaryConditions.DataSeries ds in m_series)
                {
                    // Each series starts with no open run.
                    start = -999;
                    end = -999;
                    for(int i = 0; i < ds.Times.Length; i++)
                    {
                        if(ds.Values[i,0] != -999)
                        {
                            if (start == -999)
                                start = ds.Times[i];
                            end = ds.Times[i];
                            if (i == ds.Times.Length - 1)
                                AddBlocks(id, ref start, ref end);
                        }
                        else
                        {                            
                            AddBlocks(id, ref start, ref end);
                        }
                    }
                    id++;
                }
            }
            /// <summary>
            /// Records one block with a single interval from start to end and weight 1, then resets
            /// start and end to -999 so the next valid record opens a new run. Runs whose start
            /// equals their end, such as a single valid record, are not recorded but still reset
            /// start and end.
            /// </summary>
            private void AddBlocks(int id, ref double start, ref double end)
            {
                if (start != -999 && end != -999 && start < end)
                {
                    BlockType block = new BlockType();
                    block.SeriesID = id;
                    block.NMX = 1;
                    block.TPER = new float[2];
                    block.TPER[0] = (float)start;
                    block.TPER[1] =(float)end;
                    block.EF = new float[1];
                    block.EF[0] = 1;
                    m_blocks.Add(block);
                }
                start = -999;
                end = -999;
            }
            /// <summary>
            /// Turns the series' valid runs into contiguous time blocks. All block boundaries are
            /// merged and sorted, and each adjacent pair of times becomes a candidate block. In
            /// that block, each series whose run covers it entirely gets its block weight of 1, and
            /// every other series gets 0. For example, series A valid over 0–10 and B over 5–20
            /// give 0–5 (A 1, B 0), 5–10 (1, 1) and 10–20 (0, 1). With fewer than two series the
            /// map is left unchanged.
            /// </summary>
            public void GenMap(IEnumerable<DataSeries> m_series)
            {
                int N = m_series.Count();
                if (N < 2) // Only 1 so do nothing
                    return;
                // Read to blocks
                ReadBlocksFromSeries(m_series);

                List<float> Times = new List<float>();
                //1st loop because I cant guarantee that they will be in increasing order
                for (int n = 0; n < m_blocks.Count; n++) {
                    for (int i = 0; i < m_blocks[n].NMX + 1; i++) {
                        // Contains drops duplicates, so a time shared by two runs appears once.
                        if (!Times.Contains(m_blocks[n].TPER[i])) {
                            Times.Add(m_blocks[n].TPER[i]);
                        }
                    }
                }
                // Runs from different series interleave, so the times must be sorted before
                // adjacent pairs can form blocks.
                Times.Sort();

                List<float[]> _table = new List<float[]>(); //Create the new table that we use to be combined the weights with the times

                //Populate the table with TPER's
                for (int p = 0; p < Times.Count - 1; p++) {
                    // Slots 0 to N - 1 hold weights indexed by SeriesID, and slots N and N + 1
                    // hold the block start and end.
                    float[] temp = new float[N + 2];
                    bool effectiveTimeFrame = false;

                    //check which block this time applies to
                    for (int b = 0; b < m_blocks.Count; b++) {
                        for (int n = 0; n < m_blocks[b].NMX; n++) { //Number of steps per block
                            // A run counts only if it spans the whole interval. For example, a run
                            // from 5 to 20 covers 10–20 but not 0–5.
                            if (m_blocks[b].TPER[n] <= Times[p] &&
                                m_blocks[b].TPER[n + 1] >= Times[p + 1]) {
                                temp[m_blocks[b].SeriesID] = m_blocks[b].EF[n];
                                effectiveTimeFrame = true;
                            }
                        }
                    }
                    // Intervals that no run covers are left out. For example, runs 0–10 and 20–30
                    // give blocks 0–10 and 20–30, with no 10–20 block.
                    if (effectiveTimeFrame == true) {
                        temp[N] = Times[p];
                        temp[N + 1] = Times[p + 1];
                        _table.Add(temp);
                    }
                }

                // The fields are written directly, not through the TimeCount and StationCount
                // setters, and the arrays are rebuilt at the table's size.
                m_TimeCnt = _table.Count;
                m_StnCnt = N;
                m_Times = new double[2, m_TimeCnt];
                m_WScales = new float[N, m_TimeCnt];

                for (int j = 0; j < m_TimeCnt; j++) {
                    for (int i = 0; i < N; i++) {
                        m_WScales[i, j] = _table[j][i];
                    }
                    m_Times[0, j] = _table[j][N];
                    m_Times[1, j] = _table[j][N + 1];
                }
                
            }
            public void GenMapBak(IEnumerable<DataSeries> m_series)
            {
                int N = m_series.Count();
                if (N < 2) // Only 1 so do nothing
                    return;
                // Read to blocks
                ReadBlocksFromSeries(m_series);
                
                
                int noOfBlocks = m_blocks.Count;
                int noOfTimes = 0;
                float[] tempTimeList;

                //Count the number of times needed by adding all of their NMXs plus 1 (+1 to account for the final time step)
                for (int i = 0; i < noOfBlocks; i++) {
                    noOfTimes = noOfTimes + m_blocks[i].NMX + 1;
                }

                tempTimeList = new float[noOfTimes];

                int pos = 0;
                for (int i = 0; i < noOfBlocks; i++) {
                    for (int j = 0; j < m_blocks[i].NMX + 1; j++) {
                        if (m_blocks[i].TPER[j] != -999) { //Remove -999, ignore these values                            
                            tempTimeList[pos] = m_blocks[i].TPER[j];
                            pos++;
                        }
                    }
                }
                noOfTimes = pos;
                Array.Reverse(tempTimeList, 0, pos);
                Array.Sort(tempTimeList);

                var Times = new float[noOfTimes];
                Times[0] = tempTimeList[0];
                int arrayCntr = 0;
                
                for (int i = 1; i < noOfTimes; i++) {
                    if (tempTimeList[i] > tempTimeList[i - 1]) {
                        arrayCntr += 1;
                        Times[arrayCntr] = tempTimeList[i];
                    }
                }
                // Dimensioning mapping arrays

                m_TimeCnt = arrayCntr;
                m_StnCnt = noOfBlocks;
                m_Times = new double[2, m_TimeCnt];
                m_WScales = new float[m_StnCnt, m_TimeCnt];

                for (int i = 0; i < m_TimeCnt; i++) {
                    m_Times[0,i] = Times[i];
                    m_Times[1,i] = Times[i+1];
                    for (int j = 0; j < m_StnCnt; j++) { 
                        for (int k = 0; k < m_blocks[j].NMX; k++) { //Number of steps per block, the last block only has 1 NMX and 2 times
                            if (m_blocks[j].TPER[k] <= Times[i] &&
                                m_blocks[j].TPER[k + 1] >= Times[i+1]) {
                                    m_WScales[j, i] = m_blocks[j].EF[k];
                                }
                            }
                        }
                }
            }
        }
        #endregion
    }

}
