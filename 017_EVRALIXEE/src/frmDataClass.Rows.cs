/*
 * Handles row and series commands for a data-series editing form. It clears the grid's table, and
 * it duplicates the active series into a new entry appended to the series list. It also forwards
 * insert-row menu commands to their button handlers, applies the series count when its box loses
 * focus, and picks the first class on load. Copying first saves the grid back into the active
 * series. It then builds a new series numbered one past the current count, cloning data only while
 * the model's time-series file size is under the shared limit, and finally rebinds the list and
 * shows the copy.
 */
using System;
using System.Data;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmDataClass : frmBase
    {
        private void deleteAllRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the first tab's grid is cleared; on other tabs the command does nothing.
            if (tabControl1.SelectedIndex == 0)
            {
                var dialogRes = DialogService.Show("Do you want to delete all series data?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (dialogRes == DialogResult.Yes)
                {
                    var table = (DataTable)dgvData.DataSource;
                    if (table != null)
                    {
                        // DataTable.Clear removes the rows but keeps the columns, so the grid
                        // stays laid out for new entries.
                        table.Clear();
                    }
                }

                // The row count is refreshed whether or not the user confirmed the deletion.
                txtTotal.Text = dgvData.Rows.Count.ToString();
            }
        }

        private ConcentrationDataSeries CopyCSeries(ConcentrationDataSeries series)
        {
            // The new series gets number m_index + 1; the caller sets m_index to the current
            // series count first, so with 3 series the copy is numbered 4.
            ConcentrationDataSeries cseries = new ConcentrationDataSeries(series.Type, series.ColCnt, series.ClassCnt, m_index + 1);

            // The size is looked up on the model by series type, not computed from this series'
            // rows.
            float fileSizeForSeries = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, series.Type);
            try
            {
                if (fileSizeForSeries < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    cseries.CloneSeries(series);
                }
                else
                {
                    // At or above the size limit no clone is made: the new series only takes the
                    // source series' name before the "_Copy" suffix is added below.
                    cseries.Name = series.Name;
                }

                cseries.Name = cseries.Name + "_Copy";
                return cseries;
            }
            catch
            {
                // If cloning throws, the source object itself is returned, so the suffix below is
                // added to the original series' name rather than to a new series.
                cseries = series;

                cseries.Name = cseries.Name + "_Copy";
                return cseries;
            }
        }

        private WaterQualityDataSeries CopyWQSeries(WaterQualityDataSeries series)
        {
            WaterQualityDataSeries cseries = new WaterQualityDataSeries(series.ColCnt, series.ClassCnt, m_index + 1, m_model.WQModule.IWQPSL);
            float fileSizeForSeries = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, series.Type);
            try
            {
                if (fileSizeForSeries < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                {
                    cseries.CloneSeries(series);
                }
                else
                {
                    // At or above the limit the source object replaces the new one, so the rename
                    // below applies to the original series.
                    cseries = series;
                }

                cseries.Name = cseries.Name + "_Copy";
                return cseries;
            }
            catch
            {
                // On an exception the source series is returned and renamed in place.
                cseries = series;

                cseries.Name = cseries.Name + "_Copy";
                return cseries;
            }
        }

        private void btnCopySeries_Click(object sender, EventArgs e)
        {
            ConcentrationDataSeries series = null;

            if (cbxClass.Items.Count == 0) return;

            // get data from data grid
            GetData(m_active);

            // m_ready is set back to true only once a series has been added below.
            m_ready = false;

            // m_index is the position the copy will take once appended to the end of m_data.
            m_index = m_data.Count;

            // copy data
            switch (m_type)
            {
                // Water quality series are copied inline with the water-quality constructor, which
                // also takes the model's IWQPSL setting; m_par is left unchanged for this type.
                case DataSeriesType.WaterQUality:
                    WaterQualityDataSeries wseries = new WaterQualityDataSeries(m_active.ColCnt, m_active.ClassCnt, m_index + 1, m_model.WQModule.IWQPSL);
                    float fileSizeForSeries = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, m_active.Type);
                    try
                    {
                        if (fileSizeForSeries < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                        {
                            wseries.CloneSeries(m_active);
                        }
                        else
                        {
                            // At or above the size limit the data is not cloned; the new series
                            // only takes the active series' name.
                            wseries.Name = m_active.Name;
                        }

                        wseries.Name = wseries.Name + "_Copy";
                    }
                    catch
                    {
                        // If cloning fails, m_active cast to the water-quality type is reused and
                        // renamed in place.
                        wseries = m_active as WaterQualityDataSeries;
                        wseries.Name = wseries.Name + "_Copy";
                    }

                    m_active = wseries;
                    break;

                // Concentration types are copied through CopyCSeries and m_par switches to the
                // model parameter for the type; sand and both mud types share DCS.
                case DataSeriesType.Salinity:
                    series = CopyCSeries(m_active);
                    m_par = m_model.GetParameter(Parameters.DSS);
                    break;

                case DataSeriesType.Temperature:
                    series = CopyCSeries(m_active);
                    m_par = m_model.GetParameter(Parameters.DTS);
                    break;

                case DataSeriesType.Sand:
                    series = CopyCSeries(m_active);
                    m_par = m_model.GetParameter(Parameters.DCS);
                    break;

                case DataSeriesType.Mud_Active:
                    series = CopyCSeries(m_active);
                    m_par = m_model.GetParameter(Parameters.DCS);
                    break;

                case DataSeriesType.Mud_Inert:
                    series = CopyCSeries(m_active);
                    m_par = m_model.GetParameter(Parameters.DCS);
                    break;

                case DataSeriesType.Toxic:
                    series = CopyCSeries(m_active);
                    m_par = m_model.GetParameter(Parameters.DERS);
                    break;

                // These two types are copied the same way as the other concentration series.
                case DataSeriesType.Cohesive_Sediment:
                    series = CopyCSeries(m_active);
                    break;

                case DataSeriesType.Optional:
                    series = CopyCSeries(m_active);
                    m_par = m_model.GetParameter(Parameters.DOS);
                    break;
            }

            // series stays null in the water-quality case, which has already replaced m_active.
            if (series != null)
            {
                m_active = series;
            }

            if (m_active != null)
            {
                m_data.Add(m_active);

                // Setting DataSource to null first makes the combo box rebind to the same m_data
                // list so the appended entry is listed.
                cbxDataSeries.DataSource = null;
                cbxDataSeries.DataSource = m_data;
                cbxDataSeries.SelectedIndex = m_index;

                ShowData(m_data[m_index]);

                // The index spinner is 1-based: with 4 series its maximum becomes 4 and its value
                // 4 for the new copy.
                nudSeriesIndex.Maximum = m_data.Count;
                nudSeriesIndex.Value = m_index + 1;
                txtSeriesCount.Text = m_data.Count.ToString();

                m_ready = true;
                isSerialTotalOrNameChanged = true;
            }

            // Import and export are enabled even when no series was added.
            btnImport.Enabled = true;
            btnExport.Enabled = true;
        }

        private void insertBlankRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // insert a blank row.
            btnInsertBlank_Click(sender, e);
        }

        private void insertRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // insert a row.
            btnInsert_Click(sender, e);
        }

        private void insertMultipleRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // insert multiple rows.
            this.InsertMultipleRows(sender, e);
        }

        private void txtSeriesCount_Leave(object sender, EventArgs e)
        {
            // The typed series count is applied when focus leaves the box, not on each keystroke.
            this.SeriesCountChange();
        }

        private void frmDataClass_Load(object sender, EventArgs e)
        {
            // The count check keeps SelectedIndex from being set to 0 on an empty list, which
            // would throw.
            if (cbxClass.Items != null && cbxClass.Items.Count > 0)
            {
                cbxClass.SelectedIndex = 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on an explicit Dispose, not on the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
} //end of namespace EVRALIX.EE
