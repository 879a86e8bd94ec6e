/*
 * Manages the series list of the data class form: adding, removing, renaming and resizing the
 * concentration series in m_data. It also handles the events of the data, column-format and
 * parameter grids, the import, merge, smooth and breakpoint menu actions, the plot options and
 * help. The handlers share m_data, the current series m_active, its position m_index and the
 * m_ready flag. m_ready is cleared while combo boxes are rebound so that handlers which check it
 * do nothing in the meantime. GetData(m_active) runs before the current series is replaced or
 * handed to a dialog, so grid edits are first copied into it. isSerialTotalOrNameChanged is raised
 * after any change to the number or names of series.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using EVRALIX.Common.Enums;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    public partial class frmDataClass: frmBase
    {
        #region Event Procedures

        /// <summary>
        /// Creates one empty series of the form's type, appends it to m_data and makes it current.
        /// Its layer count is the grid's KC, or 1 for the WQTox types. Its class count comes from
        /// the matching model count. Its number is one-based.
        /// </summary>
        private void btnAddSeries_Click(object sender, EventArgs e)
        {
            if (cbxClass.Items.Count == 0)
                return;
            // Pending grid edits are saved into the outgoing series first; m_active is replaced
            // below and those edits would otherwise be lost.
            GetData(m_active);
            m_ready = false;
            // A new series goes at the end, so its zero-based index equals the current count. For
            // example, with 3 series m_index becomes 3 and the new series is numbered 4.
            m_index = m_data.Count;
            switch (m_type)
            {
                case DataSeriesType.Salinity:
                    // Salinity uses the water-quality series type, with NWQV as the class count
                    // and IWQPSL passed through.
                    m_active = new WaterQualityDataSeries(m_model.Grid.KC, m_model.WQModule.NWQV, m_index + 1, m_model.WQModule.IWQPSL);
                    break;
                case DataSeriesType.CohesiveSediments:
                    m_active = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NSED, m_index + 1);
                    // m_par is set to the model parameter matching the series type; each
                    // concentration case below does the same with its own parameter.
                    m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.SEDO);
                    break;
                case DataSeriesType.SandSediments:
                    m_active = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NSND, m_index + 1);
                    m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.SNDO);
                    break;
                case DataSeriesType.Toxicants:
                    m_active = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NTOX, m_index + 1);
                    m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.TOXO);
                    break;
                case DataSeriesType.WQTox_H2O:
                    // Both WQTox types are built with a single layer instead of KC.
                    m_active = new ConcentrationDataSeries(m_type, 1, m_model.NTOX, m_index + 1);
                    m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.TOXO);
                    break;
                case DataSeriesType.WQTox_SED:
                    m_active = new ConcentrationDataSeries(m_type, 1, m_model.NTOX, m_index + 1);
                    m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.TOXO);
                    break;
                case DataSeriesType.Dye:
                    m_active = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NDYE, m_index + 1);
                    m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.DYEO);
                    break;
                case DataSeriesType.ZoopWC:
                    m_active = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NZOOP, m_index + 1);
                    m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.ZOOPO);
                    break;
                case DataSeriesType.User:
                    break;
            }

            if (m_active != null)
            {
                m_active.IsWeighting = chkWeighting.Checked;
                // The per-column arrays are sized to ColCnt. Weights and scale are set to 1 so
                // values pass through unchanged; offsets keep their resized contents.
                ArrayResize.Resize1D(ref m_active.Weights, m_active.ColCnt);
                ArrayResize.Resize1D(ref m_active.ValueScale, m_active.ColCnt);
                ArrayResize.Resize1D(ref m_active.ValueOffset, m_active.ColCnt);
                for (int c = 0; c < m_active.ColCnt; c++)
                {
                    m_active.Weights[c] = 1.0;
                    m_active.ValueScale[c] = 1;
                }
                m_data.Add(m_active);
                
                // Clearing DataSource before binding the same list again makes the combo box
                // re-read it and show the appended series.
                cbxDataSeries.DataSource = null;
                cbxDataSeries.DataSource = m_data;
                cbxDataSeries.SelectedIndex = m_index;
                ShowData(m_data[m_index]);
                // Maximum is raised before Value is set, because a Value above Maximum makes
                // NumericUpDown throw. The up-down shows a one-based position.
                nudSeriesIndex.Maximum = m_data.Count;
                nudSeriesIndex.Value = m_index + 1;
                txtSeriesCount.Text = m_data.Count.ToString();
                m_ready = true;
                isSerialTotalOrNameChanged = true;
            }//m_active not null
            btnImport.Enabled = true;
            btnExport.Enabled = true;
        }

        /// <summary>
        /// Removes the series selected in the combo box after an OK confirmation. The series that
        /// moves into its place becomes current, or the new last one if the last was removed. For
        /// example, removing index 2 of 3 leaves 2 series, and m_index is clamped to 1.
        /// </summary>
        private void btnRemoveSeries_Click(object sender, EventArgs e)
        {
            if (DialogService.Show(Constants.SeriesDeleteConfirmation, EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                m_index = cbxDataSeries.SelectedIndex;
                if (m_index >= 0 && m_index < m_data.Count)
                {
                    m_ready = false;
                    // The combo box is unbound before the removal and bound again after it, so it
                    // lists the shortened list.
                    cbxDataSeries.DataSource = null;
                    m_data.RemoveAt(m_index);
                    dgvData.DataSource = null;
                    dgvData.Refresh();
                    txtSeriesName.Text = "";
                    if (m_data.Count > 0)
                    {
                        // This clamp is needed only when the removed series was the last one.
                        if (m_index >= m_data.Count)
                            m_index = m_data.Count - 1;
                        cbxDataSeries.DataSource = m_data;
                        cbxDataSeries.SelectedIndex = m_index;
                        ShowData(m_data[m_index]);
                        nudSeriesIndex.Value = m_index + 1;
                        txtSeriesCount.Text = m_data.Count.ToString();
                    }
                    else
                    {
                        dgvData.DataSource = null;
                        txtSeriesName.Text = "";
                        nudSeriesIndex.Value = 0;
                        txtSeriesCount.Text = "0";
                        // With no series left, the combo box is cleared rather than bound to an
                        // empty list.
                        cbxDataSeries.Items.Clear();
                    }
                    m_ready = true;

                    if (m_data.Count == 0)
                    {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }
                }//m_index

                // Maximum follows the count even when the selection was out of range and nothing
                // was removed.
                nudSeriesIndex.Maximum = m_data.Count;
            }
            // The flag is raised even when the confirmation is cancelled.
            isSerialTotalOrNameChanged = true;
        }//remove

        /// <summary>
        /// Pressing Enter commits the typed name to the active series. The combo box is then
        /// rebound, because a bound list of objects does not push property changes. m_index is read
        /// back from the selection so the same item is selected again.
        /// </summary>
        private void txtSeriesName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // An empty name is ignored and the previous name is kept.
                if (!string.IsNullOrEmpty(txtSeriesName.Text) && m_active != null)
                {
                    m_active.Name = txtSeriesName.Text;
                    m_index = cbxDataSeries.SelectedIndex;
                    m_ready = false;
                    cbxDataSeries.DataSource = null;
                    cbxDataSeries.DataSource = m_data;
                    cbxDataSeries.SelectedIndex = m_index;
                    cbxDataSeries.Refresh();
                    m_ready = true;
                }
            }
            isSerialTotalOrNameChanged = true;
        }

        /// <summary>
        /// The rule is decided per cell at formatting time. With water quality on, a salinity
        /// series and IWQPSL equal to 1, every cell is editable with the default colour. Otherwise
        /// the last column is greyed and read-only.
        /// </summary>
        private void dgvData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (m_model.IsWaterQualityOn && m_type == DataSeriesType.Salinity && m_model.WQModule.IWQPSL == 1)
            {
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = System.Drawing.Color.Empty;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = false;
            }
            else if (e.ColumnIndex == dgvData.ColumnCount - 1)
            {
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = System.Drawing.SystemColors.Control;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
            }
        }

        /// <summary>
        /// Imports into the active series. If that series already has rows, only Yes continues; No
        /// and Cancel both return. On OK, the dialog's current series replaces m_active and its
        /// slot in m_data, and m_modified is set.
        /// </summary>
        private void tsmiImportSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            if (m_active != null && m_active.RowCnt > 0)
            {
                if(DialogService.Show(Constants.SeriesIsInitialized, EE_Config.ApplicationName(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }
            frmImportData f = new frmImportData(m_model, m_type, m_data, m_active, DataSeriesAction.ImportData);
            if (m_active != null)
                f.classCount = m_active.ClassCnt;
            f.classId = m_class;
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                m_modified = 1;
                m_active = f.m_c_current;
                ShowValues(m_active);
                // The slot is replaced only when m_index points inside the list.
                if (m_data.Count > 0 && m_index < m_data.Count)
                    m_data[m_index] = m_active;
                isSerialTotalOrNameChanged = true;
            }//form okay
        }

        /// <summary>
        /// Opens the same import dialog in merge mode, with the whole list and the active series.
        /// On OK the result becomes m_active and is displayed. This handler does not write to
        /// m_data or m_modified.
        /// </summary>
        private void tsmiMergeSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            frmImportData f = new frmImportData(m_model, m_type, m_data, m_active, DataSeriesAction.MergeSeries);
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                m_active = f.m_c_current;
                ShowValues(m_active);
            }//form okay
        }

        /// <summary>
        /// Smoothing is delegated with the parent form, the active series and the current class.
        /// </summary>
        private void tsmiSmoothSeries_Click(object sender, EventArgs e)
        {
            EE_BoundaryDataEdit.SmoothDataClassSeries(m_parent, m_active, m_class);
        }

        /// <summary>
        /// Asks for a rounding option and passes it, the class count and the current class to the
        /// breakpoint reduction. The reduced series replaces m_active and the number of removed
        /// records is reported.
        /// </summary>
        private void tsmiBreakpointSeries_Click(object sender, EventArgs e)
        {
            frmEnterVal f = new frmEnterVal();
            f.m_frmType = FormTemplateType.RoundingOptionForBreakpoint;
            Utilities.SetControlCenter(m_parent, f);

            if (f.ShowDialog(m_parent) == DialogResult.OK)
            {
                int numrecords;
                m_active = EE_BoundaryDataEdit.BreakpointConcentrationDataSeries(m_model, m_active, cbxClass.Items.Count, m_class, f.val, out numrecords);
                txtTotal.Text = m_table.Rows.Count.ToString();
                // numrecords fills the placeholder in RemoveDataPoints. The appended note says a
                // time is removed only when every class meets the criterion.
                DialogService.Show(string.Format(Constants.RemoveDataPoints + "\nNote: Breakpoint criteria must be met across ALL classes for each time period in order to remove the data.", numrecords), EE_Config.ApplicationName());
                ShowData(m_active);
            }//Form ok
        }

        /// <summary>
        /// Every committed cell change copies the grid back into the active series. The null check
        /// skips changes raised before the table exists.
        /// </summary>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_table == null)
                return;
            GetData(m_active);
        }
        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Formats are refreshed before the shared key handler runs, so copy and paste use the
            // current column formats.
            UpdateFormats();

            DataGrid.dgvData_KeyDown(sender, e, dgvData, m_table);

            // After a paste, focus moves to the name box.
            if ((e.Modifiers == Keys.Control) && (e.KeyCode == Keys.V))
                txtSeriesName.Focus();
        }

        /// <summary>
        /// When whole columns are selected, the cells of the grid's last row are deselected again.
        /// </summary>
        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvData.SelectedColumns.Count > 0)
            {
                foreach (DataGridViewCell cell in dgvData.Rows[dgvData.RowCount - 1].Cells)
                    cell.Selected = false;
            }

        }
        /// <summary>
        /// Opens the plot options for the active series and plots on OK. It does nothing when the
        /// series has no rows. The layer, series and option choices are kept in fields, so the
        /// dialog reopens with the last choices.
        /// </summary>
        private void btnViewOptions_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            if (m_active.RowCnt == 0)
                return;
            if (layers == null)
            {
                layers = new bool[m_active.ColCnt];
                // When no layer choice is stored yet, every layer starts selected.
                layers = Enumerable.Repeat(true, m_active.ColCnt).ToArray();
            }
            if (Series == null)
                Series = new bool[m_data.Count];
            else if (Series.Length != m_data.Count)
            {
                // Stored series choices are kept across count changes. For example, 3 flags with 5
                // series become 3 copied flags plus 2 false; 5 flags with 3 series keep the first
                // 3.
                bool[] resized = new bool[m_data.Count];
                Array.Copy(Series, resized, Math.Min(Series.Length, resized.Length));
                Series = resized;
            }

            frmViewSeriesOptions f = new frmViewSeriesOptions(m_model, true, m_type);
            f.numberOfColumnsInImportFile = m_active.ColCnt;
            f.m_cseries = m_active;
            f.isLayers = layers;
            f.isSeries = Series;
            f.iLyrOpt = lyrOpt;
            f.iClsOpt = ClsOpt;
            f.m_lstcseries = m_data;
            // f.isSeries is the same array as Series, so this also marks the current series in the
            // stored choices.
            f.isSeries[cbxDataSeries.SelectedIndex] = true;
            f.ShowValue("Layer");
            Utilities.SetControlCenter(m_parent, f);

            f.ShowClasses(m_model, cbxClass.SelectedIndex, "Class");
            f.ShowSeries("Series");
            if (f.ShowDialog(m_parent) == DialogResult.OK)
            {
                // Plotting runs before the choices are stored, using the dialog's values directly.
                PlotTS(this, f.isClasses, f.isSeries, f.isLayers, false, f.iClsOpt, f.iLyrOpt);
                layers = f.isLayers;
                Series = f.isSeries;
                lyrOpt = f.iLyrOpt;
                ClsOpt = f.iClsOpt;
            }

        }
        /// <summary>
        /// F2 shows the format help; the key is then passed to the shared grid handler with a table
        /// read straight from dgvColumns.
        /// </summary>
        private void dgvColumns_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");

            DataTable dt = DataGrid.GetDataTableFromDGV(dgvColumns); //get data directly from the grid
            DataGrid.dgvData_KeyDown(sender, e, dgvColumns, dt);
        }

        /// <summary>
        /// Applies the count typed in txtSeriesCount. A larger count appends new default series. A
        /// smaller one, after confirmation, clears boundary references to the trailing series and
        /// removes them. An equal count changes nothing.
        /// </summary>
        private void SeriesCountChange()
        {
            int ip = -1;
            ConcentrationDataSeries cSeries = null;
            int count = Utilities.ParseInt(txtSeriesCount.Text.ToString());

            if (count > m_data.Count)
            {
                // n is the one-based number of the next new series. For example, going from 2
                // series to 5 numbers the new ones 3, 4 and 5.
                int n = m_data.Count + 1;

                for (int i = m_data.Count; i < count; i++)
                {
                    switch (m_type)
                    {
                        case DataSeriesType.Salinity:
                            cSeries = new WaterQualityDataSeries(m_model.Grid.KC, m_model.WQModule.NWQV, n++, m_model.WQModule.IWQPSL);
                            break;
                        case DataSeriesType.CohesiveSediments:
                            cSeries = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NSED, n++);
                            m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.SEDO);
                            break;
                        case DataSeriesType.SandSediments:
                            cSeries = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NSND, n++);
                            m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.SNDO);
                            break;
                        case DataSeriesType.Toxicants:
                            cSeries = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NTOX, n++);
                            m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.TOXO);
                            break;
                        case DataSeriesType.WQTox_H2O:
                            cSeries = new ConcentrationDataSeries(m_type, 1, m_model.NTOX, n++);
                            m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.TOXO);
                            break;
                        case DataSeriesType.WQTox_SED:
                            cSeries = new ConcentrationDataSeries(m_type, 1, m_model.NTOX, n++);
                            m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.TOXO);
                            break;
                        case DataSeriesType.Dye:
                            cSeries = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NDYE, n++);
                            m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.DYEO);
                            break;
                        case DataSeriesType.ZoopWC:
                            cSeries = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NZOOP, n++);
                            m_par = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.ZOOPO);
                            break;
                        case DataSeriesType.User:
                            break;
                    }

                    if (cSeries != null)
                    {
                        // Each new series gets the same per-column defaults as in
                        // btnAddSeries_Click.
                        cSeries.IsWeighting = chkWeighting.Checked;
                        ArrayResize.Resize1D(ref cSeries.Weights, cSeries.ColCnt);
                        ArrayResize.Resize1D(ref cSeries.ValueScale, cSeries.ColCnt);
                        ArrayResize.Resize1D(ref cSeries.ValueOffset, cSeries.ColCnt);
                        for(int c = 0; c < cSeries.ColCnt; c++)
                        {
                            cSeries.Weights[c] = 1.0;
                            cSeries.ValueScale[c] = 1;
                        }
                    }

                    // Inserting at Count appends to the end.
                    m_data.Insert(m_data.Count, cSeries);

                }//for i

                cbxDataSeries.DataSource = null;
                cbxDataSeries.DataSource = m_data;
                // After growth, the last new series becomes current and is shown.
                cbxDataSeries.SelectedIndex = m_data.Count - 1;
                ShowData(m_data[m_data.Count - 1]);
                nudSeriesIndex.Maximum = m_data.Count;
                nudSeriesIndex.Value = m_data.Count;
                txtSeriesCount.Text = m_data.Count.ToString();
                m_ready = true;
                isSerialTotalOrNameChanged = true;
                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
            else if (count < m_data.Count)
            {
                if (DialogService.Show(
                    string.Format(Constants.DoYouWantToDeleteAllSeries, count),
                    $"EFDC+ Explorer {m_model.ProjEEVer.ToString()}",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK))
                {
                    // nclear is the number of series cut from the end; for example, 5 series and a
                    // count of 2 give 3.
                    int nclear = m_data.Count-count;
                    
                    // ip is a series type code passed on for the boundary update.
                    switch (m_type)
                    {
                        case DataSeriesType.Salinity:
                            ip = 8;
                            break;
                        case DataSeriesType.CohesiveSediments:
                            ip = 6;
                            break;
                        case DataSeriesType.SandSediments:
                            ip = 7;
                            break;
                        case DataSeriesType.Toxicants:
                            ip = 5;
                            break;
                        case DataSeriesType.WQTox_H2O:
                            ip = 9;
                            break;
                        case DataSeriesType.WQTox_SED:
                            ip = 10;
                            break;
                        case DataSeriesType.Dye:
                            ip = 3;
                            break;
                        case DataSeriesType.ZoopWC:
                            ip = 10;
                            break;
                        case DataSeriesType.User:
                            break;
                    }

                    // Boundary references are updated before RemoveRange, while m_data.Count still
                    // includes the series to be removed, because UpdateBCCellSER counts from it.
                    UpdateBCCellSER(nclear, ip);
                   m_data.RemoveRange(count, nclear);
                    this.BindData(m_data, m_index - 1);
                    ShowValues(m_active);
                    nudSeriesIndex.Maximum = count;
                    // If the up-down ended at 0 while series remain, it is moved to the first
                    // series.
                    if (nudSeriesIndex.Value == 0 && m_data.Count > 0)
                        nudSeriesIndex.Value = 1;
                    isSerialTotalOrNameChanged = true;
                    if (m_data.Count == 0)
                    {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Calls the boundary update once per series with a zero-based index, using the list size
        /// before removal. When fewer than all are deleted, it walks down from the last series; for
        /// example, 5 series with 3 deleted gives i = 5, 4, 3 and indexes 4, 3, 2. When the count
        /// equals the list size, it runs i from 1 to Count - 1, giving indexes 0 to Count - 2. A
        /// larger count calls nothing.
        /// </summary>
        private void UpdateBCCellSER(int NumberOfDeleteItems, int typeser)
        {
            if (NumberOfDeleteItems < m_data.Count)
            {
                for (int i = m_data.Count; i > m_data.Count - NumberOfDeleteItems; i--)
                {
                    EE_BoundaryDataEdit.UpdateBCCellSER(m_model, typeser, i - 1, IWQPSL);
                }
            }
            else if (NumberOfDeleteItems == m_data.Count)
            {
                for (int i = 1; i < m_data.Count; i++)
                {
                    EE_BoundaryDataEdit.UpdateBCCellSER(m_model, typeser, i - 1, IWQPSL);
                }
            }
        }

        private void txtSeriesCount_KeyDown(object sender, KeyEventArgs e)
        {
            // The count is applied only on Enter, not on every keystroke.
            if (e.KeyCode == Keys.Enter)
            {
                SeriesCountChange();
            }
        }

        private void txtSeriesName_TextChanged(object sender, EventArgs e)
        {
            // Only user typing raises the flag; text set by code while the box lacks focus does
            // not.
            if (txtSeriesName.Focused)
            {
                isSerialTotalOrNameChanged = true;
            }
        }

        /// <summary>
        /// Columns 1 to ColumnCount - 2 are toggled, and the first and last stay visible. For
        /// example, with 6 columns, columns 1 to 4 change.
        /// </summary>
        private void chkViewAllLayer_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 1; i < dgvData.ColumnCount - 1; i++)
            {
                dgvData.Columns[i].Visible = chkViewAllLayer.Checked;
            }
        }

        #endregion

        /// <summary>
        /// Picks the help topic for the active series type by setting Tag. Types without a case
        /// keep the previous Tag.
        /// </summary>
        private void SetHelpTag()
        {
            if (m_active == null)
                return;
            switch (m_active.Type)
            {
                case DataSeriesType.Salinity:
                    Tag = "244809813";
                    break;
                case DataSeriesType.CohesiveSediments:
                    Tag = "240222633";
                    break;
                case DataSeriesType.SandSediments:
                    Tag = "240255418";
                    break;
                case DataSeriesType.Toxicants:
                    Tag = "244711509";
                    break;
                case DataSeriesType.Dye:
                    Tag = "240386241";
                    break;
            }
        }
        private void frmDataClass_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The tag is set before the help opens, so the topic matches the current series.
            SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmDataClass_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SetHelpTag();
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the event handled stops it from passing further up.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Attaching any handler stops the grid from showing its default error dialog.
        /// </summary>
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Prepares the shared GenOpts with one prompt and shows the option dialog. On OK, it
        /// inserts the entered number of rows by calling btnInsert_Click repeatedly. Text that does
        /// not parse leaves number at 0, and zero or negative values insert nothing.
        /// </summary>
        private void InsertMultipleRows(object sender, EventArgs e)
        {
            EVRALIX.EE_General.GenOpts.Caption = "Enter Value";
            EVRALIX.EE_General.GenOpts.nOpts = 1;
            EVRALIX.EE_General.GenOpts.Prompt = new string[GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Number Of Rows:";
            int number = 0;
            frmOptionView f = new frmOptionView(null, false);
            f.DataGridNoHeader = true;
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                int.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out number);
                for (int i = 0; i < number; i++)
                {
                    btnInsert_Click(null, null);
                }
            }

        }
        /// <summary>
        /// A new context menu is built on each right-click and shown at the click point; its items
        /// reuse the form's existing handlers.
        /// </summary>
        private void dgvData_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) 
            {
                ContextMenuStrip contextMenu = new ContextMenuStrip();
                contextMenu.Items.Add(new ToolStripMenuItem("&Delete Selected Rows", null, new EventHandler(deleteSelectedRowsToolStripMenuItem_Click)));
                contextMenu.Items.Add(new ToolStripMenuItem("&Delete All Rows", null, new EventHandler(deleteAllRowsToolStripMenuItem_Click)));
                contextMenu.Items.Add(new ToolStripMenuItem("&Insert Row", null, new EventHandler(btnInsert_Click)));
                contextMenu.Items.Add(new ToolStripMenuItem("&Insert Blank Row", null, new EventHandler(btnInsertBlank_Click)));

                contextMenu.Items.Add(new ToolStripMenuItem("&Insert Multiple Rows", null, new EventHandler(InsertMultipleRows)));
                contextMenu.Show(this.dgvData, new System.Drawing.Point(e.X, e.Y));

            }
        }

        private void frmDataClass_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
        }
        private void dgvColumns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The tooltip is attached per cell as column 2 is formatted.
            if (e.ColumnIndex == 2)
            {
                dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = Constants.DataTimeSeriesFormatTooltip;
            }
        }

        /// <summary>
        /// Double-clicking a column 2 cell opens the number-format editor, seeded with the cell
        /// text or "0" when the cell is empty. On OK the new format is written back, the grid
        /// formats are refreshed and changeformat is set.
        /// </summary>
        private void dgvColumns_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                frmNumFormat formatForm = new frmNumFormat(dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? "0", false);
                Utilities.SetControlCenter(this, formatForm);
                var formResult = formatForm.ShowDialog(this);

                if (formResult == DialogResult.OK)
                {
                    // m_ready is cleared while the cell is written, so change handlers that check
                    // it do nothing.
                    m_ready = false;
                    dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = formatForm.Format;
                    m_ready = true;
                    UpdateFormats();
                    changeformat = true;
                }
            }
        }
        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            
        }
        private void dgvColumns_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Any finished edit in the column grid marks the active series as updated.
            m_active.isUpdated = true;
        }
        private void dgvParam_KeyDown(object sender, KeyEventArgs e)
        {
            // Gives the parameter grid the shared key handling, using a table read from the grid
            // itself.
            DataTable dt = DataGrid.GetDataTableFromDGV(dgvParam); //get data directly from the grid
            DataGrid.dgvData_KeyDown(sender, e, dgvParam, dt);
        }
        /// <summary>
        /// Syncs the class combo box to the one-based up-down; for example, a value of 3 selects
        /// index 2. It acts only when the user changed the value and m_ready is set. The grid is
        /// saved into the series and then redrawn for the new class.
        /// </summary>
        private void nudClassIndex_ValueChanged(object sender, EventArgs e)
        {
            if (!m_ready)
                return;
            if (nudClassIndex.Focused)
            {
                // m_ready is cleared while the combo box changes, so handlers that check it do
                // nothing.
                m_ready = false;
                cbxClass.SelectedIndex = (int)nudClassIndex.Value - 1;
                m_ready = true;
                GetData(m_active);
                ShowData(m_active);
            }
        }

        #region Context Menu Events

        private void deleteSelectedRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletes the selected rows from the grid on the current tab: the data grid on tab 0,
            // the column grid on tab 1.
            if (tabControl1.SelectedIndex == 0)
                DataGrid.DeleteEntireRows(dgvData);
            else if (tabControl1.SelectedIndex == 1)
                DataGrid.DeleteEntireRows(dgvColumns);
            // The total is always recounted from the data grid, whichever tab was used.
            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        #endregion
    }
}
