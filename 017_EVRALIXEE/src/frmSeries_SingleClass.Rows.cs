/*
 * Implements the keyboard, mouse, button and grid-edit handlers of the single-class time-series
 * editor, working on the active series m_active, the series list Data and the grids dgvData,
 * dgvColumns and dgvParam. Most handlers call GetData or GetValues first, so edits in the grid are
 * copied into m_active before a dialog or tool works on it. They then call ShowData or ShowValues
 * so the grid shows the result. Handlers that change the series count, a series name or the series
 * contents set isSerialTotalOrNameChanged. SeriesCountChange keeps Data, the index spinner and the
 * bound grid in step when the user types a new count.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;



using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.SystemHelpers;

using EVRALIX.Controls;

using static EVRALIX.EE_General;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    public partial class frmSeries_SingleClass : frmBase
    {
        /// <summary>
        /// Handles three Ctrl shortcuts on the data grid. Ctrl+U restores values, Ctrl+F highlights
        /// matches and Ctrl+H replaces them. Every comparison is numeric: both the search text and
        /// each cell are parsed with double.TryParse.
        /// </summary>
        void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.U)
            {
                var rst = DialogService.Show(Constants.SeriesUndoResetConfirmation, EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (rst == DialogResult.Yes)
                {
                    // Each non-null cell is reset from dtOriginalSeries at the same row and column
                    // index, so that table must have at least as many rows and columns as the
                    // grid.
                    for (var i = 0; i < dgvData.Rows.Count; i++)
                        for (var j = 0; j < dgvData.ColumnCount; j++)
                            if (dgvData.Rows[i].Cells[j].Value != null)
                                dgvData.Rows[i].Cells[j].Value = dtOriginalSeries.Rows[i][j].ToString();
                }
            }

            if (e.Control && e.KeyCode == Keys.F)
            {
                var frm = new frmDataSearch();
                var found = false;
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double val = 0;
                    // If the search text does not parse, val stays 0, and it then matches cells
                    // holding 0 and cells whose text does not parse either.
                    double.TryParse(frm.strFind, out val);
                    for (var i = 0; i < dgvData.Rows.Count; i++)
                        for (var j = 0; j < dgvData.ColumnCount; j++)
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double sval = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out sval);
                                if (sval == val)
                                {
                                    found = true;
                                    dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    // The break leaves only the column loop, so at most one cell
                                    // per row (the leftmost match) is highlighted and the search
                                    // goes on with the next row.
                                    break;
                                }
                            }

                    // found is set by any highlighted cell, so the not-found message appears only
                    // when no cell in the grid matched.
                    if (!found)
                        DialogService.Show(Constants.StringNotFound, EE_Config.ApplicationName());
                }
            }

            if (e.Control && e.KeyCode == Keys.H)
            {
                var frm = new frmDataSearch();
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double val = 0;
                    double.TryParse(frm.strFind, out val);
                    for (var i = 0; i < dgvData.Rows.Count; i++)
                        for (var j = 0; j < dgvData.ColumnCount; j++)
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double sval = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out sval);

                                if (sval == val)
                                {
                                    // The replacement text is written as typed, not parsed.
                                    // Without replaceAll, the break stops after the first match in
                                    // each row, so one cell per row is replaced.
                                    dgvData.Rows[i].Cells[j].Value = frm.strReplace;
                                    if (!frm.replaceAll)
                                        break;
                                }
                            }
                }
            }
        }

                /// <summary>
                /// Fills the active series from the astronomical tide dialog. It is seeded with the
                /// model's base date and run start and end times when a model is loaded.
                /// </summary>
                void btnTides_Click(object sender, EventArgs e)
        {
            if (m_active == null) return;

            var tides = new frmAstroTides(m_model);
            if (m_model != null)
            {
                tides.SetTimes(m_model.JsonInputData.RunControl.Timing.BaseDate,
                   m_model.JsonInputData.RunControl.Timing.StartTime,
                   m_model.JsonInputData.RunControl.Timing.EndTime);
            }

            Utilities.SetControlCenter(m_parent, tides);
            if (tides.ShowDialog(m_parent) == DialogResult.OK)
            {
                if (tides.Times != null)
                {
                    var cnt = tides.Times.Length;
                    // RowCnt is set to the number of generated times before the arrays are filled.
                    // For example, 240 tide times give a 240-row series, with WSEL stored as float
                    // in value column 0.
                    m_active.RowCnt = cnt;
                    for (var i = 0; i < cnt; i++)
                    {
                        m_active.Name = tides.StationName;
                        m_active.Times[i] = tides.Times[i];

                        m_active.Values[i, 0] = (float)tides.WSEL[i];
                    }

                    // The value format is rebuilt from the new data before ShowData, so the grid
                    // displays the tide values with a fitting format.
                    var fr = m_active.InitValueFormat();
                    m_active.GetFormat(fr);

                    ShowData(m_active); // show process      
                    isSerialTotalOrNameChanged = true;
                }
            }
        }

        void btnImportSeries_Click(object sender, EventArgs e)
        {
            // Grid edits are pulled into m_active first, so the RowCnt check below and the import
            // dialog see what the user has typed.
            GetData(m_active); // get Data
            if (m_active != null && m_active.RowCnt > 0)
            {
                // Only an explicit Yes continues; No and Cancel both leave the existing series
                // untouched.
                if (DialogService.Show(Constants.SeriesIsInitialized, EE_Config.ApplicationName(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }


            var frm = new frmImportData(m_model, m_type, Data, m_active);
            Utilities.SetControlCenter(m_parent, frm);
            if (frm.ShowDialog(m_parent) == DialogResult.OK)
            {
                // The import dialog returns the series object to use, and it is written back into
                // Data only when m_index is a valid position.
                m_active = frm.m_current;
                ShowValues(m_active);

                if (Data.Count > 0 && m_index < Data.Count)
                    Data[m_index] = m_active;
                isSerialTotalOrNameChanged = true;
            }
        }
        /// <summary>
        /// Opens the import form to merge data into the active series and shows the result.
        /// </summary>
        void btnMergeSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);

            var frm = new frmImportData(m_model, m_type, Data, m_active, DataSeriesAction.MergeSeries);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                m_active = frm.m_current;

                ShowValues(m_active);
            }
        }

        void btnSmoothSeries_Click(object sender, EventArgs e)
        {
            // Smoothing is done in place on m_active by the shared boundary-data helper, which
            // uses m_parent as the dialog owner.
            EE_BoundaryDataEdit.SmoothDataSingleOrLayerSeries(m_parent, m_active);
        }

        void btnBreakpointSeries_Click(object sender, EventArgs e)
        {
            // Asks for the rounding option used to drop breakpoints. frm.val is passed to the
            // helper, and cnt returns how many points were removed so the message can report it.
            var frm = new frmEnterVal();
            frm.m_frmType = FormTemplateType.RoundingOptionForBreakpoint;
            Utilities.SetControlCenter(m_parent, frm);
            if (frm.ShowDialog(m_parent) == DialogResult.OK)
            {
                int cnt;
                m_active = EE_BoundaryDataEdit.BreakpointSingleorLayerDataSeries(m_model, m_active, frm.val, out cnt);
                // txtTotal is set from m_table's row count before ShowData redraws the grid from
                // the thinned series.
                txtTotal.Text = m_table.Rows.Count.ToString();

                DialogService.Show(string.Format(Constants.RemoveDataPoints, cnt), EE_Config.ApplicationName());

                ShowData(m_active);
            }
        }

        void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Formats are refreshed before the shared grid key handler runs, which works on the
            // grid together with m_table.
            UpdateFormats();
            DataGrid.dgvData_KeyDown(sender, e, dgvData, m_table);

            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
                txtSeriesName.Focus();
        }

        void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            // When whole columns are selected, the cells of the last grid row are deselected, so a
            // column operation leaves that row out.
            if (dgvData.SelectedColumns.Count > 0)
                foreach (DataGridViewCell dc in dgvData.Rows[dgvData.RowCount - 1].Cells)
                    dc.Selected = false;
        }

        /// <summary>
        /// Opens the plot options dialog and plots the chosen series and layers. The choice of
        /// series, layers and LyrOpt is kept in fields between calls.
        /// </summary>
        void btnViewOptions_Click(object sender, EventArgs e)
        {
            GetValues(m_active);
            // A series with no rows has nothing to plot, so the dialog is not opened.
            if (m_active.RowCnt == 0) return;

            if (layers == null)
            {
                // On the first use every layer is shown. Series is resized to Data.Count whenever
                // the series count has changed.
                layers = new bool[m_active.ColCnt];
                layers = Enumerable.Repeat(true, m_active.ColCnt).ToArray();
            }

            // Array.Resize also creates the array when Series is null. Flags already set for
            // surviving indexes are kept, and new ones start false.
            if (Series == null || Series.Length != Data.Count)
                Array.Resize(ref Series, Data.Count);

            var tsFrm = new frmViewSeriesOptions(m_model, true, m_type)
            {
                m_series = m_active,
                isSeries = Series
            };

            // The series shown in the combo box is always pre-ticked, with its index checked
            // against the item count.
            if (cbxDataSeries.SelectedIndex >= 0 && cbxDataSeries.SelectedIndex < cbxDataSeries.Items.Count)
                tsFrm.isSeries[cbxDataSeries.SelectedIndex] = true;

            tsFrm.m_lstseries = Data;
            tsFrm.isLayers = layers;
            tsFrm.iLyrOpt = LyrOpt;
            tsFrm.ShowSeries("Series");
            tsFrm.ShowClassTab(false);
            tsFrm.ShowPlotOpts(false);
            tsFrm.ShowClassOpts(false);
            tsFrm.ShowValue("Layer");

            Utilities.SetControlCenter(m_parent, tsFrm);
            if (tsFrm.ShowDialog(m_parent) == DialogResult.OK)
            {
                // Wind, groundwater and atmospheric series use the PlotTS overload without a layer
                // option. The others also pass LyrOpt.
                if (m_type == DataSeriesType.Wind || m_type == DataSeriesType.GroundWater || m_type == DataSeriesType.Atmos)
                    PlotTS(this, tsFrm.isSeries, tsFrm.isLayers);
                else
                    PlotTS(this, LyrOpt, tsFrm.isSeries, tsFrm.isLayers);

                // The dialog's selections are stored only on OK, so Cancel keeps the previous
                // layer, series and option choices.
                layers = tsFrm.isLayers;
                Series = tsFrm.isSeries;
                LyrOpt = tsFrm.iLyrOpt;
            }
        }

        void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Every finished cell edit is copied into m_active at once, so later handlers can rely
            // on the series matching the grid.
            GetData(m_active);
        }

        void dgvColumns_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");

            // A DataTable is rebuilt from dgvColumns on every key press, so the shared key handler
            // works on the column grid's current contents.
            var dt = DataGrid.GetDataTableFromDGV(dgvColumns);
            DataGrid.dgvData_KeyDown(sender, e, dgvColumns, dt);
        }

        /// <summary>
        /// Reads the count in txtSeriesCount and grows or shrinks Data to match. It asks before
        /// removing series, and an equal count only refreshes control states.
        /// </summary>
        private void SeriesCountChange()
        {
            var d = new DataSeries(m_index + 1);
            var val = Parse.ParseInt(txtSeriesCount.Text.ToString());
            if (val > Data.Count)
            {
                isSerialTotalOrNameChanged = true;
                // New series are numbered from Data.Count + 1. For example, growing from 2 to 4
                // creates series 3 and 4.
                var j = Data.Count + 1;
                for (var i = Data.Count; i < val; i++)
                {
                    switch (m_type)
                    {
                        case DataSeriesType.Atmos:
                            d = new AtmosphericDataSeries(j++);
                            break;

                        case DataSeriesType.Wind:
                            d = new WindDataSeries(j++);
                            break;

                        case DataSeriesType.WSEL:
                            d = new WSELDataSeries(j++);
                            break;

                        case DataSeriesType.Ice:
                            d = new IceDataSeries(j++);
                            break;

                        case DataSeriesType.Veg:
                            d = new VegDataSeries(j++);
                            break;

                        case DataSeriesType.Control:
                            d = new ControlDataSeries(j++);
                            break;

                        case DataSeriesType.WithdrawlReturn:
                            d = new WithdrawlReturnDataSeries(m_model, j++);
                            break;

                        case DataSeriesType.GroundWater:
                            // A groundwater series gets 4 columns plus one per tracer class, one
                            // per chemical-fate class and NSXD more. For example, 2 tracers, 1
                            // chemical class and NSXD 3 give 10 columns.
                            d = new GroundwaterDataSeries(m_model,
                                4 +
                                m_model.TracerModule.ClassCount +
                                m_model.ChemFate.ClassCount +
                                m_model.NSXD,
                                j++);
                            break;

                        case DataSeriesType.Sediment:

                            break;
                    }

                    Data.Insert(Data.Count, d);
                }

                // After growing, the spinner maximum follows the new count, and the last added
                // series becomes active and is displayed.
                nudSeriesIndex.Maximum = Data.Count;
                BindData(Data, Data.Count - 1);
                m_active = d;
                ShowValues(m_active);
                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
            else if (val < Data.Count)
            {
                // Confirm whether to delete all the other series data
                var rst = DialogService.Show(string.Format(Constants.DoYouWantToDeleteAllSeries, val), "EFDC+ Explorer " + m_model.ProjEEVer.ToString(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (rst.Equals(DialogResult.OK))
                {
                    // Removed indexes are recorded in DeletedSeries from the end down. For
                    // example, shrinking 5 series to 3 records 4 and then 3, and RemoveRange(3, 2)
                    // then drops them.
                    var xcnt = Data.Count - val;
                    for (var i = Data.Count - 1; i >= val; i--)
                    {
                        DeletedSeries.Add(i);
                    }

                    Data.RemoveRange(val, xcnt);
                    BindData(Data, m_index - 1);

                    ShowValues(m_active);
                    nudSeriesIndex.Maximum = val;

                    isSerialTotalOrNameChanged = true;

                    // With no series left, import and export are disabled, because they need an
                    // active series.
                    if (Data.Count == 0)
                    {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }
                }
            }

            SetActiveControls();
        }

        private void txtSeriesCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // SuppressKeyPress keeps the Enter key from reaching the text box after it has
                // triggered the count change.
                e.SuppressKeyPress = true;
                SeriesCountChange();
            }
        }

        private void txtSeriesName_TextChanged(object sender, EventArgs e)
        {
            // Only typing in the focused box counts as a name change; text set from code while a
            // series is displayed does not set the flag.
            if (txtSeriesName.Focused)
            {
                isSerialTotalOrNameChanged = true;
            }
        }

        /// <summary>
        /// Reacts to option edits in the parameter grid. Row 7 of an atmospheric series switches
        /// humidity column 3 between wet bulb ("0") and relative humidity (any other value). Row 9
        /// of a wind series selects the meaning of columns 1 and 2.
        /// </summary>
        private void dgvParam_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_active != null && m_active.Type == DataSeriesType.Atmos)
            {
                if (e.RowIndex == 7)
                {
                    dgvData.Columns[3].HeaderText = dgvParam.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "0" ? "Wet bulb" : "Relative Humidity";
                    dgvData.Columns[3].ToolTipText = dgvParam.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "0" ? "Wet bulb atm temp IRELH=0(deg. C)" : "relative humidity IRELH=1(dimensionless))";

                    // Data grid column 3 maps to series column 2, so the header text is stored in
                    // m_active.Columns[2] and shown in dgvColumns row 3.
                    m_active.Columns[2] = dgvData.Columns[3].HeaderText;

                    int val = 0;
                    // IRELH is read from row 7, cell 1 and written only when it differs from the
                    // value the series already holds.
                    int.TryParse(dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0", out val);
                    if (((AtmosphericDataSeries)m_active).IRELH != val)
                    {
                        ((AtmosphericDataSeries)m_active).IRELH = val;
                    }

                    // The header is set a second time here, with "Wet Bulb" in place of "Wet
                    // bulb", after Columns[2] has already been stored.
                    dgvData.Columns[3].HeaderText = dgvParam.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "0" ? "Wet Bulb" : "Relative Humidity";
                    dgvColumns.Rows[3].Cells[0].Value = m_active.Columns[2];
                    dgvColumns.Rows[3].Cells[1].Value = m_active.Units[2];
                }
            }
            else if (m_active != null && m_active.Type == DataSeriesType.Wind)
            {
                if (e.RowIndex == 9 && dgvData.Columns.Count > 2)
                {
                    int val = 0;
                    // Only an integer setting changes the headers; a value that does not parse
                    // leaves the grids as they are.
                    if (int.TryParse(dgvParam.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? "0", out val))
                    {
                        // Case 0 means speed and direction to, case 1 speed and direction from,
                        // and case 2 east and north velocity components. The matching rows 1 and 2
                        // of dgvColumns are updated only when that grid has more than two rows.
                        switch (val)
                        {
                            case 0:
                                dgvData.Columns[1].HeaderText = "Speed\n(m/s)";
                                dgvData.Columns[2].HeaderText = "Direction to\n(deg.)";
                                if (dgvColumns.Rows.Count > 2)
                                {
                                    dgvColumns.Rows[1].Cells[0].Value = "Speed";
                                    dgvColumns.Rows[1].Cells[1].Value = "m/s";
                                    dgvColumns.Rows[2].Cells[0].Value = "Direction to";
                                    dgvColumns.Rows[2].Cells[1].Value = "deg";
                                }

                                break;

                            case 1:
                                dgvData.Columns[1].HeaderText = "Speed\n(m/s)";
                                dgvData.Columns[2].HeaderText = "Direction from\n(deg.)";
                                if (dgvColumns.Rows.Count > 2)
                                {
                                    dgvColumns.Rows[1].Cells[0].Value = "Speed";
                                    dgvColumns.Rows[1].Cells[1].Value = "m/s";
                                    dgvColumns.Rows[2].Cells[0].Value = "Direction from";
                                    dgvColumns.Rows[2].Cells[1].Value = "deg";
                                }

                                break;
                            case 2:
                                dgvData.Columns[1].HeaderText = "East velocity\n(m/s)";
                                dgvData.Columns[2].HeaderText = "North velocity\n(m/s)";
                                if (dgvColumns.Rows.Count > 2)
                                {
                                    dgvColumns.Rows[1].Cells[0].Value = "East velocity";
                                    dgvColumns.Rows[1].Cells[1].Value = "m/s";
                                    dgvColumns.Rows[2].Cells[0].Value = "North velocity";
                                    dgvColumns.Rows[2].Cells[1].Value = "m/s";
                                }

                                break;
                            default:
                                DialogService.Show("Invalid direction. Reset it to 'Direction to'");
                                // Writing 1 back to the cell raises this handler again, and that
                                // pass applies the case 1 headers.
                                dgvParam.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 1;
                            break;
                        }
                        dgvData.Refresh();
                        dgvColumns.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Sets Tag to the help topic number of the active series type before help is shown. Veg
        /// and Sediment keep whatever Tag already holds.
        /// </summary>
        private void SetHelpTag()
        {
            if (m_active == null) return;

            switch (m_active.Type)
            {
                case DataSeriesType.Wind:

                    Tag = "240288091";
                    break;

                case DataSeriesType.Atmos:

                    Tag = "240288094";
                    break;

                case DataSeriesType.WSEL:

                    Tag = "240255369";
                    break;

                case DataSeriesType.Ice:

                    Tag = "244711520";
                    break;

                case DataSeriesType.Veg:
                    break;

                case DataSeriesType.Control:

                    Tag = "240288179";
                    break;

                case DataSeriesType.WithdrawlReturn:

                    Tag = "240222573";
                    break;

                case DataSeriesType.GroundWater:

                    Tag = "240255386";
                    break;

                case DataSeriesType.Sediment:
                    break;
            }
        }

        void frmSeries_SingleClass_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            SetHelpTag();
            CommonLib.ShowHelp(this);
        }

        void frmSeries_SingleClass_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SetHelpTag();
            CommonLib.ShowHelp(this);
            // Marking the request handled stops the help event from being passed on after the
            // topic is shown.
            hlpevent.Handled = true;
        }

        void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A grid data error is cancelled only when the cell fails the shared float check.
            if (!DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex))
                e.Cancel = true;
        }

        /// <summary>
        /// Switches a water-level series to the two-column high/low pressure input (InType 1) and
        /// zeroes column 0 of every row. CheckedChanged fires on both checking and unchecking, so
        /// this runs whenever the radio button toggles.
        /// </summary>
        private void rbnHiLo_CheckedChanged(object sender, EventArgs e)
        {
            if (m_type == DataSeriesType.WSEL)
            {
                var tmp = (WSELDataSeries)m_active;
                tmp.ColCnt = 2;
                tmp.Columns[0] = "Press(hi)";
                tmp.Columns[1] = "Press(lo)";
                tmp.InType = 1;
                for (var i = 0; i < tmp.RowCnt; i++)
                    tmp.Values[i, 0] = 0.0f;

                ShowData(tmp);
            }
        }

        private void rbnSingle_CheckedChanged(object sender, EventArgs e)
        {
            if (m_type == DataSeriesType.WSEL)
            {
                var tmp = (WSELDataSeries)m_active;
                // Going back to one column (InType 0) renames column 0 and keeps the stored
                // values.
                tmp.ColCnt = 1;
                tmp.Columns[0] = "WSEL";
                tmp.InType = 0;

                ShowData(tmp);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Every entry in Data is cast to WSELDataSeries, so this handler needs a list holding
            // only water-level series. The chosen interpolation index is copied to all of them.
            foreach (WSELDataSeries sc in Data)
            {
                sc.INTPSER = cboInterp.SelectedIndex;
            }

            DialogService.Show(string.Format("Set {0} series to: {1}", Data.Count, cboInterp.Text));
        }

        private void InsertMultipleRows(object sender, EventArgs e)
        {
            // GenOpts is shared state that frmOptionView reads to build its prompt, and after OK
            // it holds the entered text in Def[0].
            GenOpts.Caption = "Enter Value";
            GenOpts.nOpts = 1;
            GenOpts.Prompt = new string[GenOpts.nOpts];
            GenOpts.Def = new string[GenOpts.nOpts];
            GenOpts.DefToolTips = new string[GenOpts.nOpts];

            GenOpts.Prompt[0] = "Number Of Rows:";

            int cnt = 0;
            var tmpForm = new frmOptionView(null, false);
            tmpForm.DataGridNoHeader = true;
            Utilities.SetControlCenter(this, tmpForm);
            if (tmpForm.ShowDialog(this) == DialogResult.OK)
            {
                // Text that does not parse leaves cnt at 0, so no rows are inserted. Otherwise
                // btnInsert_Click runs once per requested row, with null arguments.
                int.TryParse(GenOpts.Def[0], out cnt);
                for (int i = 0; i < cnt; i++)
                {
                    btnInsert_Click(null, null);
                }
            }
        }


        private void dgvData_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A new context menu is built on each right click, and each item is wired to the
                // matching row handler.
                var ctx = new ContextMenuStrip();

                ctx.Items.Add(new ToolStripMenuItem("&Delete Selected Rows", null, btnDelete_Click));
                ctx.Items.Add(new ToolStripMenuItem("&Insert Row", null, btnInsert_Click));
                ctx.Items.Add(new ToolStripMenuItem("&Insert Blank Row", null, btnInsertBlank_Click));
                ctx.Items.Add(new ToolStripMenuItem("&Insert Multiple Rows", null, InsertMultipleRows));

                ctx.Show(dgvData, new Point(e.X, e.Y));
            }
        }

        private void frmSeries_SingleClass_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.F1)
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
        }

        void dgvColumns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                // Only column 2, which holds the number format, gets the format help tooltip.
                dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = Constants.DataTimeSeriesFormatTooltip;
            }
        }

        void dgvColumns_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row -1 is the header row, so double-clicking the header does not open the format
            // editor.
            if (e.ColumnIndex == 2 && e.RowIndex != -1)
            {
                var tmpForm = new frmNumFormat(dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                Utilities.SetControlCenter(this, tmpForm);
                if (tmpForm.ShowDialog(this) == DialogResult.OK)
                {
                    // m_ready is cleared while the new format is written and set again afterwards.
                    // UpdateFormats then applies it, and changeformat records that a format was
                    // changed.
                    m_ready = false;
                    dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = tmpForm.Format;
                    m_ready = true;

                    UpdateFormats();
                    changeformat = true;
                }
            }
        }

        private void dgvParam_KeyDown(object sender, KeyEventArgs e)
        {
            var dt = DataGrid.GetDataTableFromDGV(dgvParam);
            DataGrid.dgvData_KeyDown(sender, e, dgvParam, dt);
        }

        private void deleteAllRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts only when the data tab is selected. Clearing the bound DataTable empties the
            // grid, and the total is refreshed whether or not the user confirmed.
            if (tabControl1.SelectedIndex == 0)
            {
                var rst = DialogService.Show("Do you want to delete all series data?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (rst == DialogResult.Yes)
                {
                    var dt = (DataTable)dgvData.DataSource;
                    dt?.Clear();
                }

                txtTotal.Text = dgvData.Rows.Count.ToString();
            }
        }

        private void deleteSelectedRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Needs the data tab and at least one selected cell. The shared helper removes every
            // row that has a selected cell, and the total is then recounted.
            if (tabControl1.SelectedIndex == 0 && dgvData.SelectedCells.Count > 0)
            {
                DataGrid.DeleteEntireRows(dgvData);
                txtTotal.Text = dgvData.Rows.Count.ToString();
            }
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only the active water-level series gets the new interpolation index; btnApply copies it
        /// to every series.
        /// </summary>
        private void cboInterp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_type == DataSeriesType.WSEL)
            {
                ((WSELDataSeries)m_active).INTPSER = cboInterp.SelectedIndex;
            }

        }
    }
}
