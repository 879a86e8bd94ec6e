/*
 * Event handlers for the single-class series editor form: copying the active data series, routing
 * menu items to the row-insertion actions, a tooltip for one wind parameter row, the mass-loading
 * toggle, and station edits in the parameter grid. Copying appends a clone of m_active to Data and
 * then rebinds the series combo box, index spinner and count box so they point at the new last
 * entry. m_ready is cleared while those controls are reset and set again at the end. The grid edit
 * handler uses _isUpdating as a reentrancy guard.
 */
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmSeries_SingleClass : frmBase
    {
        private void btnCopySeries_Click(object sender, EventArgs e)
        {
            // Runs before cloning, so whatever GetData writes into m_active is already part of the
            // copy.
            GetData(m_active);
            m_ready = false;
            // The copy is appended, so its zero-based index is the old count; with 3 series it
            // lands at index 3 and the spinner later shows 4.
            m_index = Data.Count;

            switch (m_type)
            {
                case DataSeriesType.Atmospheric:
                    AtmosphericDataSeries at = new AtmosphericDataSeries(m_index + 1);
                    at = m_active.Clone() as AtmosphericDataSeries;
                    // Each typed branch clones the active series and appends "_Copy" to the name,
                    // so both entries can be told apart in the combo box.
                    at.Name += "_Copy";
                    m_active = at;
                    break;
                case DataSeriesType.Wind:
                    WindDataSeries wnd = new WindDataSeries(m_index + 1);
                    wnd = m_active.Clone() as WindDataSeries;
                    wnd.Name += "_Copy";
                    m_active = wnd;
                    break;
                case DataSeriesType.WaterSurfaceElevation:
                    WSELDataSeries wsel = new WSELDataSeries(m_index + 1);
                    wsel = m_active.Clone() as WSELDataSeries;
                    wsel.Name += "_Copy";
                    m_active = wsel;
                    break;

                case DataSeriesType.IceCover:
                    IceDataSeries ice = new IceDataSeries(m_index + 1);
                    ice = m_active.Clone() as IceDataSeries;
                    ice.Name += "_Copy";
                    m_active = ice;
                    break;
                case DataSeriesType.Vegetation:
                    VegDataSeries vg = new VegDataSeries(m_index + 1);
                    vg = m_active.Clone() as VegDataSeries;
                    vg.Name += "_Copy";
                    m_active = vg;
                    break;
                case DataSeriesType.Control:
                    ControlDataSeries cnt = new ControlDataSeries(m_index + 1);
                    cnt = m_active.Clone() as ControlDataSeries;
                    cnt.Name += "_Copy";
                    m_active = cnt;
                    break;

                case DataSeriesType.WithdrawlReturn:
                    WithdrawlReturnDataSeries wr = new WithdrawlReturnDataSeries(m_model, m_index + 1);
                    wr = m_active.Clone() as WithdrawlReturnDataSeries;
                    wr.Name += "_Copy";
                    m_active = wr;
                    break;
                case DataSeriesType.Groundwater:

                    int nTracerCount = m_model.TracerModule.ClassCount;
                    int nBedChemCount = m_model.ChemFate.ClassCount;

                    GroundwaterDataSeries gw = new GroundwaterDataSeries(m_model, 4 + nTracerCount + nBedChemCount + m_model.NSXD, m_index + 1);
                    gw = m_active.Clone() as GroundwaterDataSeries;
                    gw.Name += "_Copy";
                    m_active = gw;
                    break;

                case DataSeriesType.Weather:

                    // Weather and any unlisted type are cloned without renaming, so the copy keeps
                    // the original name.
                    m_active = m_active.Clone() as DataSeries;
                    break;

                default: m_active = m_active.Clone() as DataSeries; break;
            }

            Data.Add(m_active);
            // Clearing the DataSource before assigning the same list again makes the combo box
            // rebind and pick up the appended item.
            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = Data;
            // Only select an item when the rebinding produced items, since setting SelectedIndex
            // on an empty combo box would be out of range.
            if (cbxDataSeries.Items.Count > 0)
            {
                cbxDataSeries.SelectedIndex = m_index;
            }
            ShowData(Data[m_index]);
            // Maximum is raised before Value is set, because a NumericUpDown throws if Value
            // exceeds Maximum.
            nudSeriesIndex.Maximum = Data.Count;
            nudSeriesIndex.Value = m_index + 1;
            txtSeriesCount.Text = Data.Count.ToString();
            m_ready = true;
            // Marks that the series total changed.
            isSerialTotalOrNameChanged = true;
            btnImport.Enabled = true;
            btnExport.Enabled = true;
        }

        private void insertBlankRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnInsertBlank_Click(sender, e);
        }

        private void insertRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnInsert_Click(sender, e);
        }

        private void insertMultipleRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertMultipleRows(sender, e);
        }

        private void dgvParam_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (m_active is not null && m_active.Type == DataSeriesType.Wind)
            {
                // The tooltip applies only to row 9 of a wind series, and only to real cells
                // (ColumnIndex -1 is the row header).
                if (e.RowIndex == 9 && e.ColumnIndex >= 0)
                {
                    dgvParam.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "0 - Degree Blowing Towards" + Environment.NewLine +
                                                            "1 - Degree Blowing From" + Environment.NewLine +
                                                            "2 - Velocity Vector";
                }
            }
        }

        private void txtSeriesCount_Leave(object sender, EventArgs e)
        {
            SeriesCountChange();
        }

        private void chkMassLoading_CheckedChanged(object sender, EventArgs e)
        {
            if (m_active is null)
            {
                return;
            }
            // The flag is stored on the series and the series is shown again, so the display
            // reflects the new mass-loading state.
            m_active.MassLoading = chkMassLoading.Checked;
            ShowData(m_active);
        }

        private void frmSeries_SingleClass_Load(object sender, EventArgs e)
        {
            SetActiveControls();
        }


        private void dgvParam_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Leaves at once if an edit is already being handled, so changes made by
            // ApplyStationEdit cannot re-enter this handler.
            if (_isUpdating)
            {
                return;
            }

            try
            {
                _isUpdating = true;

                // Only column 1 of rows 0 to 3 counts as a station edit; the early returns still
                // pass through finally, which resets _isUpdating.
                if (e.ColumnIndex != 1)
                {
                    return;
                }

                if (e.RowIndex < 0 || e.RowIndex > 3)
                {
                    return;
                }

                if (m_active is null)
                {
                    return;
                }

                ApplyStationEdit(m_active);
            }
            catch (Exception exception)
            {
                // A failure while applying the edit is shown to the user instead of escaping the
                // event handler.
                MessageBox.Show(exception.Message);
            }
            finally
            {
                _isUpdating = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when called from Dispose rather than from a finalizer,
            // and only if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
