/*
 * Shows a data series' station, timing and type-specific settings as name/value rows in dgvParam,
 * writes edits back to the series and model, and handles the toolbar, tab and plot events of the
 * series form. ShowParameters adds rows in a fixed order (0-3 station position, 4-6 time scale,
 * offset and invalid flag, 7 onward by series type), and GetParameters reads them back by those
 * same indexes, so both methods must change together. Toolbar edits act on dgvData and m_table on
 * the first tab and on dgvColumns on the second. btnOK_Click commits the grid through GetData,
 * stores m_active back into Data and calls m_model.UpdateNCSER. CheckTimming limits plotted points
 * to a time window and may prompt the user for it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Data;
using EVRALIX.Common.SystemHelpers;
using System.Linq;
using System.Collections.Generic;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Geometry;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.Common.Enums;
using System.Runtime.CompilerServices;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    public partial class frmSeries_SingleClass : frmBase
    {
        #region "Data..."

        /// <summary>
        /// Rebuilds m_params from scratch on each call; a null series returns at once and leaves
        /// the grid bound to whatever table it had.
        /// </summary>
        public void ShowParameters(DataSeries series)
        {
            if (series == null) { return; }
             
            // Collects the indexes of the conversion-factor rows that must not be edited. Each
            // index is Rows.Count - 1 taken right after the add, so for an atmospheric series it
            // holds 9, 10 and 11 (RAINCVT, EVAPCVT, SOLRCVT).
            List<int> ReadOnly = new List<int>();
            // Both columns are strings, so every number is formatted here and must be parsed again
            // in GetParameters.
            m_params = new DataTable();
            m_params.Columns.Add(new DataColumn("Name", typeof(string)));
            m_params.Columns.Add(new DataColumn("Value", typeof(string)));

            // Rows 0-3 hold the station position; ApplyStationEdit and GetParameters read exactly
            // these four indexes.
            m_params.Rows.Add(new object[] { "Longitude (deg.)", GeoreferencedCoordinateText.FormatGeographic(series.Station.Longitude) });
            m_params.Rows.Add(new object[] { "Latitude (deg.)", GeoreferencedCoordinateText.FormatGeographic(series.Station.Latitude) });
            // X and Y are nullable, and an unset coordinate is shown as 0 in the length format.
            m_params.Rows.Add(new object[] { "X (m)", series.Station.X.GetValueOrDefault().ToString(Settings.LengthFormat) });
            m_params.Rows.Add(new object[] { "Y (m)", series.Station.Y.GetValueOrDefault().ToString(Settings.LengthFormat) });
            // Rows 4-6 map to TimeScale, TimeOffset and InvalidFlag in GetParameters.
            m_params.Rows.Add(new object[] { "Time Scale (sec.)", series.TimeScale.ToString(Settings.TimeFormat) });
            m_params.Rows.Add(new object[] { "Time Offset (sec.)", series.TimeOffset.ToString(Settings.LengthFormat) });
            m_params.Rows.Add(new object[] { "Invalid Flag", series.InvalidFlag.ToString() });

            if (series is AtmosphericDataSeries)
            {
                AtmosphericDataSeries s = (AtmosphericDataSeries)series;

                m_params.Rows.Add(new object[] { "Use Relative Humidity? (0=Use Twet, 1=Yes)", s.IRELH.ToString() });
                // This row shows a model-wide atmospheric setting rather than a series field,
                // written as the text "1" or "0"; GetParameters treats any text other than "1" as
                // false.
                m_params.Rows.Add(new object[] { "Compute Solar Radiation? (0=No, 1=Yes)", m_model.AtmModule.ControlData.ComputeSolarRad ?"1":"0" });
                m_params.Rows.Add(new object[] { "Factor for Rainfall Conversion to m/s", s.RAINCVT.ToString() }); 
                ReadOnly.Add(m_params.Rows.Count - 1);
                m_params.Rows.Add(new object[] { "Factor for Evaporation Conversion to m/s", s.EVAPCVT.ToString() });
                ReadOnly.Add(m_params.Rows.Count - 1);
                m_params.Rows.Add(new object[] { "Factor for Solar Radiation Conversion to W/m²", s.SOLRCVT.ToString() });
                ReadOnly.Add(m_params.Rows.Count - 1);
                m_params.Rows.Add(new object[] { "Cloud Cover Multiplier", s.CLDCVT.ToString() });
            }
            else if (series is WindDataSeries)
            {
                WindDataSeries w = (WindDataSeries)series;

                // Wind rows are 7 (height), 8 (speed factor, locked) and 9 (direction convention).
                m_params.Rows.Add(new object[] { "Anemometer Height (m)", w.WIND_HEIGHT.ToString()});
                m_params.Rows.Add(new object[] { "Factor for Speed Conversion to m/s", w.WINDSCT.ToString(Settings.LengthFormat) });
                ReadOnly.Add(m_params.Rows.Count - 1);
                m_params.Rows.Add(new object[] { "Direction Convention", w.ISWDINT.ToString() });
            }
            else if (series is IceDataSeries)
            {
                // Ice rows come from the model's temperature ice options and IceModule, not from
                // the series; when IceModule is null the two rows that use im?. get a null value
                // and show as empty cells.
                IceModule im = m_model.IceModule;
                IceOptions ic = m_model.TempModule.ControlData.Ice;

                m_params.Rows.Add(new object[] { "Water Temperature at Ice Contact (ISICE<=2):", m_model.TempModule.ControlData.Ice.TempIce.ToString() });

                // The row set depends on IceOption: option 2 adds only the thickness at row 8; any
                // other value puts the drag coefficient at row 8, and values above 2 add rows
                // 9-18. GetParameters repeats this branching, so IceOption must not change between
                // showing and reading.
                if (m_model.TempModule.ControlData.Ice.IceOption == 2)
                {
                    m_params.Rows.Add(new object[] { "Ice Thickness (m)", m_model.TempModule.ControlData.Ice.IceThmx.ToString() });
                }
                else
                {
                    m_params.Rows.Add(new object[] { "Drag Coefficient for Ice/Water Contact", m_model.TempModule.ControlData.Ice.CdIce.ToString() });

                    if (m_model.TempModule.ControlData.Ice.IceOption > 2)
                    {
                        m_params.Rows.Add(new object[] { "Coefficient of Water-Ice Heat Exchange (W/m²/°C)", ic.Hwi.ToString() });
                        m_params.Rows.Add(new object[] { "Reflection Fraction of Solar Radiation (Albedo: 0 to 1)", ic.Albedo.ToString() });
                        m_params.Rows.Add(new object[] { "Fraction of Incoming Solar Radiation Absorbed in Ice Surface (0 to 1)", im?.BETAI.ToString() });
                        m_params.Rows.Add(new object[] { "Ice Light Extinction Coefficient (1/m)", ic.GammaI.ToString() });
                        m_params.Rows.Add(new object[] { "Minimum Ice Cover Thickness (m)", ic.IceThmn.ToString() });
                        m_params.Rows.Add(new object[] { "Maximum Ice Cover Thickness (m)", im?.ISICETHK.ToString() });
                        m_params.Rows.Add(new object[] { "Ice Density (kg/m³)", ic.Rhoi.ToString() });
                        m_params.Rows.Add(new object[] { "Frazil Ice Rise Velocity (m/s)", ic.RiseVel.ToString() });
                        m_params.Rows.Add(new object[] { "Ice Melt Factor (<1 to Reduce, >1 to Increase)", ic.MeltFactor.ToString() });
                        m_params.Rows.Add(new object[] { "Use Ryan Harleman Wind Function", ic.IsrHevap.ToString() });
                    }
                }
            }

            // ColumnHeaderSelect is only allowed when no column is sortable, so the grid binds in
            // CellSelect, the loop marks every bound column NotSortable, and only then is the
            // selection mode switched.
            dgvParam.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvParam.DataSource = m_params;
            for (int j = 0; j < dgvParam.ColumnCount; j++)
            {
                dgvParam.Columns[j].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvParam.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvParam.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            // Atmospheric series skip the auto-size call and keep the Fill column widths.
            if (!(series is AtmosphericDataSeries)) DataGrid.AutoSize(dgvParam);

            // Only the atmospheric and wind branches add indexes, so the type test below matches
            // every case that reaches it.
            if (ReadOnly.Count > 0)
            {
                if (series is WindDataSeries || series is AtmosphericDataSeries)
                {
                    for (int r = 0; r < ReadOnly.Count; r++)
                    {
                        ReadOnlyCell(ReadOnly[r], 1);
                    }
                }
            }
        }

        /// <summary>
        /// Locks one cell by position: one handler greys it and another cancels edits. Each call
        /// attaches two more handlers that capture row and col and stay on dgvParam, so the lock
        /// follows the cell position whatever table is shown later.
        /// </summary>
        private void ReadOnlyCell(int row, int col)
        {
            dgvParam.CellFormatting += (sender, e) =>
            {
                if (e.RowIndex == row && e.ColumnIndex == col)
                {
                    e.CellStyle.BackColor = System.Drawing.Color.LightGray;
                    e.CellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
                    e.CellStyle.SelectionForeColor = dgvParam.DefaultCellStyle.ForeColor;
                    // Marks the cell value as formatted, so the grid uses this style without
                    // applying further formatting.
                    e.FormattingApplied = true;                    
                }
            };

            dgvParam.CellBeginEdit += (sender, e) =>
            {
                if (e.RowIndex == row && e.ColumnIndex == col)
                {
                    e.Cancel = true; // prevents editing
                }
            };
        }

        /// <summary>
        /// Sends the four position cells to ApplyEdits with the project's UTM zone, then rewrites
        /// all four cells from the returned station so the grid shows the position exactly as it
        /// was stored.
        /// </summary>
        private void ApplyStationEdit(DataSeries series)
        {
            series.Station = GeoreferencedCoordinateText.ApplyEdits(
                series.Station,
                dgvParam.Rows[0].Cells[1].Value?.ToString(),
                dgvParam.Rows[1].Cells[1].Value?.ToString(),
                dgvParam.Rows[2].Cells[1].Value?.ToString(),
                dgvParam.Rows[3].Cells[1].Value?.ToString(),
                Settings.LengthFormat,
                m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);

            dgvParam.Rows[0].Cells[1].Value = GeoreferencedCoordinateText.FormatGeographic(series.Station.Longitude);
            dgvParam.Rows[1].Cells[1].Value = GeoreferencedCoordinateText.FormatGeographic(series.Station.Latitude);
            dgvParam.Rows[2].Cells[1].Value = GeoreferencedCoordinateText.FormatUtm(series.Station.X, Settings.LengthFormat);
            dgvParam.Rows[3].Cells[1].Value = GeoreferencedCoordinateText.FormatUtm(series.Station.Y, Settings.LengthFormat);
        }

        /// <summary>
        /// Reads the grid back by the fixed row indexes from ShowParameters. Any exception is sent
        /// to Sentry and swallowed, so fields read before the failure keep their new values and the
        /// later ones are left unchanged.
        /// </summary>
        public void GetParameters(DataSeries series)
        {
            try
            {
                series.Station = GeoreferencedCoordinateText.ApplyEdits(
                    series.Station,
                    dgvParam.Rows[0].Cells[1].Value?.ToString(),
                    dgvParam.Rows[1].Cells[1].Value?.ToString(),
                    dgvParam.Rows[2].Cells[1].Value?.ToString(),
                    dgvParam.Rows[3].Cells[1].Value?.ToString(),
                    Settings.LengthFormat,
                    m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);

                // The current value is passed as the fallback, and a null cell is turned into the
                // text "0" before parsing.
                series.TimeScale = Parse.ParseDblSafe((dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0"), series.TimeScale);
                series.TimeOffset = Parse.ParseDblSafe((dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0"), series.TimeOffset);
                series.InvalidFlag = Parse.ParseFltSafe((dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0"), series.InvalidFlag);
                // Completes the station again with the project's UTM zone after the timing fields
                // have been read.
                series.Station = series.Station.Complete(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                // The initial 1 is never used, because Int32.TryParse sets value to 0 on failure;
                // an unreadable IRELH cell sets IRELH to 0.
                int value = 1;

                // The switch uses m_type rather than the runtime type that ShowParameters tested;
                // if they disagree, the cast throws and the catch below handles it.
                switch (m_type)
                {
                    case DataSeriesType.ATMOSPHERIC:
                        AtmosphericDataSeries s = (AtmosphericDataSeries)series;
                        Int32.TryParse((dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0"), out value);
                        if (s.IRELH != value)
                        {
                            s.IRELH = value;
                        }

                        // This cell is read without ?., so a null value throws here; the catch
                        // then leaves rows 9-12 unread.
                        m_model.AtmModule.ControlData.ComputeSolarRad = dgvParam.Rows[8].Cells[1].Value.ToString()=="1"?true:false;
                        // TryParse writes directly to the series field and stores 0 on failure,
                        // unlike ParseDblSafe, which keeps the old value as its fallback.
                        Double.TryParse((dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0"), out s.RAINCVT);
                        Double.TryParse((dgvParam.Rows[10].Cells[1].Value?.ToString() ?? "0"), out s.EVAPCVT);
                        Double.TryParse((dgvParam.Rows[11].Cells[1].Value?.ToString() ?? "0"), out s.SOLRCVT);
                        Double.TryParse((dgvParam.Rows[12].Cells[1].Value?.ToString() ?? "0"), out s.CLDCVT);
                        break;

                    case DataSeriesType.WIND:
                        WindDataSeries w = (WindDataSeries)series;
                        Double.TryParse((dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0"), out w.WIND_HEIGHT);
                        Double.TryParse((dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0"), out w.WINDSCT);
                        // ParseInt keeps the current ISWDINT as its fallback.
                        w.ISWDINT = Parse.ParseInt((dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0"), w.ISWDINT);
                        break;

                    case DataSeriesType.ICE:
                        IceModule im = m_model.IceModule;
                        IceOptions ic = m_model.TempModule.ControlData.Ice;

                        // A null IceModule ends the read before any ice field, including the
                        // TempModule values this form displays, is updated.
                        if (im == null) { return; }

                        m_model.TempModule.ControlData.Ice.TempIce = Parse.ParseDblSafe((dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0"), m_model.TempModule.ControlData.Ice.TempIce);

                        // Mirrors the IceOption branching in ShowParameters so row indexes line
                        // up: option 2 reads row 8 as IceThmx, others read it as CdIce.
                        if (m_model.TempModule.ControlData.Ice.IceOption == 2)
                        {
                            m_model.TempModule.ControlData.Ice.IceThmx = Parse.ParseDblSafe((dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0"), m_model.TempModule.ControlData.Ice.IceThmx);
                        }
                        else
                        {
                            m_model.TempModule.ControlData.Ice.CdIce = Parse.ParseDblSafe((dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0"), m_model.TempModule.ControlData.Ice.CdIce);

                            if (m_model.TempModule.ControlData.Ice.IceOption > 2)
                            {
                                ic.Hwi = Parse.ParseDblSafe((dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0"), ic.Hwi);
                                ic.Albedo = Parse.ParseDblSafe((dgvParam.Rows[10].Cells[1].Value?.ToString() ?? "0"), ic.Albedo);
                                im.BETAI = Parse.ParseDblSafe((dgvParam.Rows[11].Cells[1].Value?.ToString() ?? "0"), im.BETAI);
                                ic.GammaI = Parse.ParseDblSafe((dgvParam.Rows[12].Cells[1].Value?.ToString() ?? "0"), ic.GammaI);
                                ic.IceThmn = Parse.ParseDblSafe((dgvParam.Rows[13].Cells[1].Value?.ToString() ?? "0"), ic.IceThmn);
                                im.ISICETHK = Parse.ParseFltSafe((dgvParam.Rows[14].Cells[1].Value?.ToString() ?? "0"), im.ISICETHK);
                                ic.Rhoi = Parse.ParseDblSafe((dgvParam.Rows[15].Cells[1].Value?.ToString() ?? "0"), ic.Rhoi);
                                ic.RiseVel = Parse.ParseDblSafe((dgvParam.Rows[16].Cells[1].Value?.ToString() ?? "0"), ic.RiseVel);
                                ic.MeltFactor = Parse.ParseDblSafe((dgvParam.Rows[17].Cells[1].Value?.ToString() ?? "0"), ic.MeltFactor);
                                ic.IsrHevap = Parse.ParseInt((dgvParam.Rows[18].Cells[1].Value?.ToString() ?? "0"), ic.IsrHevap);
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }
        #endregion

        #region "Methods..."
        /// <summary>
        /// Draws each data row's number into its row header after the row is painted.
        /// </summary>
        private void dgvData_RowPostPaint(System.Object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        /// <summary>
        /// Builds columns from the public properties of the first item only, then fills one row per
        /// item by looking up each property by name on that item. Columns have the default string
        /// type, so every value is stored as text, and null values leave the cell as DBNull. An
        /// empty source leaves oProps null, skips the second loop and returns an empty table.
        /// </summary>
        private DataTable ConvertIEnumerableToDataTable(IEnumerable dataSource)
        {
            System.Reflection.PropertyInfo[] oProps = null;
            DataTable oTable = new DataTable();
            foreach (var item in dataSource)
            {
                oProps = ((Type)item.GetType()).GetProperties();
                for (int i = 0; i < oProps.Length; i++)
                {
                    oTable.Columns.Add(oProps[i].Name);
                }
                // Only the first item is needed to define the columns.
                break;
            }
            foreach (var item in dataSource)
            {
                DataRow oRow = oTable.NewRow();
                for (int i = 0; i < oProps.Length; i++)
                {
                    var oValue = item.GetType()
                                           .InvokeMember(oProps[i].Name, System.Reflection.BindingFlags.GetProperty, null, item, new object[] { });
                    if (oValue != null)
                        oRow[i] = oValue.ToString();
                }
                oTable.Rows.Add(oRow);
            }
            return oTable;
        }
        #endregion

        #region "Events..."
        /// <summary>
        /// With no active series the form closes with OK without reading anything. If GetData
        /// reports failure, the form stays open.
        /// </summary>
        private void btnOK_Click(Object sender, EventArgs e)
        {
            
            if (m_active == null) { Cursor.Current = Cursors.Default; this.DialogResult = DialogResult.OK; return; }
            Cursor.Current = Cursors.WaitCursor;
            if (!GetData(m_active)) { return; }

          
            if (this.Data.Count > 0)
            {
                // Writes the edited series back only when m_index is a valid position in Data.
                if (m_index < this.Data.Count) Data[m_index] = m_active;
            }
            // m_origin now refers to the same list as Data.
            m_origin = this.Data;
            m_model.UpdateNCSER();
            Cursor.Current = Cursors.Default;
            DialogResult = DialogResult.OK;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The toolbar works only on the first tab with at least one series; a null Data makes
            // the comparison false.
            toolStrip1.Enabled = tabControl1.SelectedIndex == 0 && this.Data?.Count > 0;
        }

        #region "ToolStrips..."
        /// <summary>
        /// Opens the parameter dialog modally for the active series, then re-selects that series in
        /// the combo box after it closes.
        /// </summary>
        private void btnParam_Click(Object sender, EventArgs e)
        {
            if (m_active == null)
                return;
            
            var f = new frmDataParam();
            f.ShowValues(m_active);
            Utilities.SetControlCenter(m_parent, f);
            f.ShowDialog(m_parent);
            cbxDataSeries.SelectedItem = m_active;
        }

        private void btnCopy_Click(Object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
                DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(Object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
                DataGrid.PasteFromClipboard(dgvData, m_table);
        }

        /// <summary>
        /// On the first tab rows are inserted through m_table and the grid is rebound to it; on the
        /// second tab rows go into dgvColumns. txtTotal always counts dgvData rows.
        /// </summary>
        private void btnInsert_Click(Object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.InsertEntireRowsUsingDataTable(dgvData, m_table);
                dgvData.DataSource = m_table;
            }
            else if (tabControl1.SelectedIndex == 1)
                DataGrid.InsertEntireRows(dgvColumns);

            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        /// <summary>
        /// Works like btnInsert_Click, but the first tab inserts blank rows instead of rows filled
        /// with data.
        /// </summary>
        private void btnInsertBlank_Click(Object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.InsertBlankRowsUsingDataTable(dgvData, m_table);
                dgvData.DataSource = m_table;
            }
            else if (tabControl1.SelectedIndex == 1)
                DataGrid.InsertEntireRows(dgvColumns);
            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        /// <summary>
        /// Deletes the selected rows when any cell is selected; with no selection it asks before
        /// clearing every row.
        /// </summary>
        private void btnDelete_Click(Object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                if(dgvData.SelectedCells.Count > 0)
                {
                    DataGrid.DeleteEntireRows(dgvData);
                }
                else
                {
                    DialogResult dialogResult = DialogService.Show("Do you want to delete all series data?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.Yes)
                    {
                        // A grid bound to m_table cannot clear its own Rows collection, so the
                        // bound case clears the DataTable rows instead.
                        if (dgvData.DataSource != null && dgvData.DataSource == (object)m_table) m_table.Rows.Clear();
                        else dgvData.Rows.Clear();
                    }
                }
                txtTotal.Text = dgvData.Rows.Count.ToString();
            }
            
        }

        /// <summary>
        /// Commits the grid into m_active first, ignoring the result, then reads the math operator
        /// from the button's Tag as an integer. Unparsable text in txbValue gives 0 as the operand.
        /// </summary>
        private void btnAssign_Click(Object sender, EventArgs e)
        {
            GetData(m_active);
            DataGrid.MathOperator iChoice = (DataGrid.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);

            if (tabControl1.SelectedIndex == 0)
            {
                try
                {
                    double value = Parse.ParseDblSafe(txbValue.Text, 0);
                    DataGrid.MathManipulation(dgvData, iChoice, value, m_active.Formats);
                }
                catch (Exception ex)
                {
                    Sentry.SentrySdk.CaptureException(ex);
                }
            }
        }

        #region "Plotting..."
        /// <summary>
        /// Adds column j of actseries to the plot series, limited to a time window. The window
        /// starts as the plot series' own Xmin/Xmax. If that span exceeds 1.1 times the run
        /// duration, the user picks a window instead. For a run from day 0 to 10, a span of 0 to 12
        /// (ratio 1.2) prompts, while 0 to 11 (ratio 1.1) does not.
        /// </summary>
        private void CheckTimming(DataSeries actseries, int j, EFDCSeries series)
        {
            double xMin = double.MaxValue;
            double xMax = double.MinValue;

            xMin = series.Xmin;
            xMax = series.Xmax;

            double mstart = m_model.JsonInputData.RunControl.Timing.StartTime;
            double mstop = m_model.JsonInputData.RunControl.Timing.EndTime;
            double mdur = mstop - mstart;

            // A zero or negative run duration is treated as 1 so the ratio below cannot divide by
            // zero.
            if (mdur <= 0.0001)
                mdur = 1.0;

            if ((xMax - xMin) / mdur > 1.1)
            {
                frmOptionView promptform;

                // Fills the shared EE_General.GenOpts prompt settings; the edited values are read
                // back from Def after the dialog closes.
                EE_General.GenOpts.Caption = "Time Series Start/Stop";
                EE_General.GenOpts.nOpts = 3;
                EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

                EE_General.GenOpts.Prompt[0] = "Start (day):";
                EE_General.GenOpts.Prompt[1] = "Stop (day):";
                EE_General.GenOpts.Prompt[2] = "Use Run Times:";

                EE_General.GenOpts.Def[0] = string.Format("{0:F3}", xMin);
                EE_General.GenOpts.Def[1] = string.Format("{0:F3}", xMax);
                EE_General.GenOpts.Def[2] = "false";

                promptform = new frmOptionView(EE_General.GenOpts, null);

                Utilities.SetControlCenter(m_parent, promptform);

                promptform.ShowDialog(m_parent);

                // Cancelling returns without trimming the series or adding any actseries points.
                if (promptform.DialogResult == DialogResult.Cancel)
                    return;

                // When "Use Run Times" is true, the run's start and end replace the typed values.
                if (Parse.ParseBool(EE_General.GenOpts.Def[2].ToString()))
                {
                    xMin = mstart;
                    xMax = mstop;
                }
                else
                {
                    xMin = Parse.ParseDblSafe(EE_General.GenOpts.Def[0], xMin);
                    xMax = Parse.ParseDblSafe(EE_General.GenOpts.Def[1], xMax);
                }

                // An empty or reversed window shows a message and adds nothing.
                if (xMin >= xMax)
                {
                    DialogService.Show("Bad Plot Timing!  Try again.");
                    return;
                }

                // Copies the existing points, clears the series, then keeps only the points inside
                // the window.
                List<DataPoint> drf = new List<DataPoint>();
                for (int i = 0; i < series.Points.Count; i++)
                {
                    drf.Add(series.Points[i]);
                }
                series.Points.Clear();
                for (int i = 0; i < drf.Count; i++)
                {
                    if (drf[i].X >= xMin && drf[i].X <= xMax)
                        series.Add(drf[i].X, drf[i].Y);
                }
            }

            // Appends actseries values from column j whose times fall inside the window, with each
            // value narrowed to float.
            for (int i = 0; i < actseries.RowCnt; i++)
            {
                if (actseries.Times[i] >= xMin && actseries.Times[i] <= xMax)
                {
                    series.Add(actseries.Times[i], (float)actseries.Values[i, j]);
                }
            }
        }

        /// <summary>
        /// Reads the grid into m_active and stops if it has no rows. Otherwise it plots every
        /// column of the series selected in the combo box; bs has one flag per series in Data, and
        /// only the selected one is set.
        /// </summary>
        public void btnPlot_Click(Object sender, EventArgs e)
        {
            switch (m_type)
            {
                case DataSeriesType.HEAT:
                    break;

                case DataSeriesType.PLUMES:
                    break;
            }

            GetValues(m_active);
            if (m_active.RowCnt == 0) return;
            bool[] columns = Enumerable.Repeat(true, m_active.ColCnt).ToArray();
            bool[] bs = new bool[Data.Count];
            if (cbxDataSeries.SelectedIndex >= 0 && cbxDataSeries.SelectedIndex < cbxDataSeries.Items.Count) bs[cbxDataSeries.SelectedIndex] = true;
            PlotTS(this, bs, columns);
        }
        #endregion
        #endregion
    }
    #endregion
}
