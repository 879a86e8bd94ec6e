/*
 * Manages the list of concentration data series shown by this form, one entry per series of the
 * form's series type, each holding values for several classes over layers or columns. The shared
 * state is the Data list, the selected series m_active with its index m_index, the m_ready flag
 * that handlers check so they skip work while the code sets controls itself, and
 * isSerialTotalOrNameChanged, which marks the list as edited. Series are added, removed or copied
 * here, switched between a column per layer and one value with layer weightings, and given new
 * weightings typed into the grid. Before the layout or the selected series changes, GetValues or
 * GetData reads grid edits back into the series. ShowData, ShowValues, ShowFormats and
 * UpdateFormats then redraw the grids.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using System.ComponentModel;
using System.Data;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE;

public partial class frmSeries_byClass : frmBase
{
    /// <summary>
    /// Compares the count typed in txtSeriesCount with Data.Count: a larger count appends new empty
    /// series, a smaller one removes series from the end after the user confirms, and an equal
    /// count does nothing.
    /// </summary>
    private void SeriesCountChange()
    {
        int ii       = -1;
        // Text that does not parse gives 0, so on a non-empty list it leads to the prompt to
        // delete all series.
        int seriesCount = Parse.ParseInt(txtSeriesCount.Text.ToString(), 0);

        // Declared outside the loop. For a type with no case below it stays null, and Data.Insert
        // still runs with that null.
        ConcentrationDataSeries Series = null;
        if (seriesCount > Data.Count)
        {
            // New series are numbered from one past the current count. For example, growing from 3
            // to 5 series numbers the new ones 4 and 5.
            int indx = Data.Count + 1;
            for (int i = Data.Count; i < seriesCount; i++)
            {
                switch (m_type)
                {
                    case DataSeriesType.JetPlumeTS:
                        // Water quality jet/plume series take their class count from NWQV and pass
                        // whether IWQPSL equals 1.
                        Series = new ConcentrationDataSeries(DataSeriesType.JetPlumeTS, m_model.Grid.KC, m_model.WQModule.NWQV, indx++, m_model.WQModule.IWQPSL == 1);
                        break;
                    case DataSeriesType.CohSandTS:
                        // The other cases size the series by layer count KC and the class count of
                        // their module, and set m_par to the parameter that holds that kind of
                        // class name.
                        Series = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NSED, indx++);
                        m_par  = m_model.GetParameter(Parameters.SEDNAME);
                        break;
                    case DataSeriesType.SndTS:
                        Series = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NSND, indx++);
                        m_par  = m_model.GetParameter(Parameters.SNDNAME);
                        break;
                    case DataSeriesType.ChTransTS:
                        Series = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.ChemFate.ClassCount, indx++);
                        m_par  = m_model.GetParameter(Parameters.CHEMNAME);
                        break;
                    case DataSeriesType.ChPartConcTS:
                        // Particulate and total chemical concentration series use a single column
                        // instead of one per layer.
                        Series = new ConcentrationDataSeries(m_type, 1, m_model.ChemFate.ClassCount, indx++);
                        m_par  = m_model.GetParameter(Parameters.CHEMNAME);
                        break;
                    case DataSeriesType.ChTotConcTS:
                        Series = new ConcentrationDataSeries(m_type, 1, m_model.ChemFate.ClassCount, indx++);
                        m_par  = m_model.GetParameter(Parameters.CHEMNAME);
                        break;
                    case DataSeriesType.TracerTS:
                        Series = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.TracerModule.ClassCount, indx++);
                        m_par  = m_model.GetParameter(Parameters.TRACERNAME);
                        break;
                    case DataSeriesType.BedChemTS:
                        Series = new ConcentrationDataSeries(m_type, m_model.Grid.KC, m_model.NZOOP, indx++);
                        m_par  = m_model.GetParameter(Parameters.BEDCHEMNAME);
                        break;
                    case DataSeriesType.WQRPLDTS:                   
                    default:
                        break;
                }

                if (Series != null)  
                {
                    // A mass loading series keeps a column per layer, so only a series that is not
                    // mass loading starts out stored with weightings.
                    Series.IsWeighting = !Series.MassLoading;

                    // The per-column arrays are resized to ColCnt. The loop then sets weights and
                    // scales to 1, and offsets are not set in it.
                    ArrayResize.Resize1D<double>(ref Series.Weights, Series.ColCnt);
                    ArrayResize.Resize1D<float>(ref Series.ValueScale, Series.ColCnt);
                    ArrayResize.Resize1D<float>(ref Series.ValueOffset, Series.ColCnt);

                    for (int i1 = 0; i1 < Series.ColCnt; i1++)
                    {
                        Series.Weights[i1]       = 1;
                        Series.ValueScale[i1]    = 1f;
                    }
                }

                // Inserting at Data.Count appends to the end of the list.
                Data.Insert(Data.Count, Series);
            }

            // Clearing DataSource before setting it again makes the combo box rebind to the same
            // list, so the new items appear.
            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = Data;

            // Selects and shows the last series added.
            cbxDataSeries.SelectedIndex = Data.Count - 1;
            ShowData(Data[Data.Count - 1]);

            // The spinner is 1-based, so Maximum and Value equal to the count point at the last
            // series.
            nudSeriesIndex.Maximum = Data.Count;
            nudSeriesIndex.Value   = Data.Count;
            // Writes the real count back to the text box, so a later call with the same text finds
            // nothing to change.
            txtSeriesCount.Text    = Data.Count.ToString();

            // Turns the m_ready-guarded handlers back on and marks the series list as changed.
            m_ready = true;
            isSerialTotalOrNameChanged = true;

            btnImport.Enabled = true;
            btnExport.Enabled = true;
            SetActiveControls();
            // Returns here so that the shrink branch below is not reached after growing.
            return;
        }

        if (seriesCount < Data.Count)
        {
            // Only OK deletes. Cancel leaves Data unchanged, and the text box keeps the typed
            // count.
            if (DialogService.Show(string.Format(Constants.DoYouWantToDeleteAllSeries, seriesCount), "EFDC+ Explorer " + m_model.ProjEEVer, MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK))
            {
                // For example, going from 5 series to 2 removes 3.
                int inumremove = Data.Count - seriesCount;
                // Picks the type code handed to UpdateBCCellSER. Types with no case here keep the
                // initial -1.
                switch (m_type)
                {
                    case DataSeriesType.JetPlumeTS:
                        ii = 8;
                        break;
                    case DataSeriesType.CohSandTS:
                        ii = 6;
                        break;
                    case DataSeriesType.SndTS:
                        ii = 7;
                        break;
                    case DataSeriesType.ChTransTS:
                        ii = 5;
                        break;              
                    case DataSeriesType.TracerTS:
                        ii = 3;
                        break;
                    case DataSeriesType.BedChemTS:
                        ii = 10;
                        break;
                    case DataSeriesType.WQRPLDTS:
                    default:               
                        break;
                }

                // Runs before RemoveRange because UpdateBCCellSER counts from Data.Count, which
                // must still include the series being removed.
                UpdateBCCellSER(inumremove, ii);

                // Removes the trailing series, starting at zero-based index seriesCount.
                Data.RemoveRange(seriesCount, inumremove);
                BindData(Data, m_index - 1);
                
                ShowValues(m_active);

                nudSeriesIndex.Maximum = (decimal)seriesCount;
                // If the spinner fell to 0 while series remain, it is moved to the first series.
                if (nudSeriesIndex.Value == 0 && Data.Count > 0)
                {
                    nudSeriesIndex.Value = 1;
                }
                isSerialTotalOrNameChanged = true;

                // With no series left, import and export are turned off. Growing the count or
                // copying a series turns them back on.
                if (Data.Count == 0)
                {
                    btnImport.Enabled = false;
                    btnExport.Enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Calls EE_BoundaryDataEdit.UpdateBCCellSER once per removed series, from the last one down,
    /// passing its zero-based index. For example, with 5 series and 2 to delete, the calls receive
    /// 4 and 3. When every series is deleted the calls receive 0 to Count - 2.
    /// A count above Data.Count makes no call.
    /// </summary>
    private void UpdateBCCellSER(int NumberOfDeleteItems, int typeser)
    {
        // Passes 1 when the selected series is mass loading and 0 otherwise, including when no
        // series is selected.
        int ib = m_active?.MassLoading == true ? 1 : 0;
        if (NumberOfDeleteItems < Data.Count)
        {
            // when a series was removed
            //   note that NumberOfDeleteItems will has NOT been removed from the list yet
            for (int ilmdel = Data.Count; ilmdel > Data.Count - NumberOfDeleteItems; ilmdel--)
            {
                EE_BoundaryDataEdit.UpdateBCCellSER(m_model, typeser, ilmdel - 1, ib);
            }

            return;
        }

        if (NumberOfDeleteItems == Data.Count)
        {
            for (int ilmdel = 1; ilmdel < Data.Count; ilmdel++) 
            {
                EE_BoundaryDataEdit.UpdateBCCellSER(m_model, typeser, ilmdel - 1, ib);
            }
        }
    }

    /// <summary>
    /// Enter applies the typed count at once. Leaving the box (txtSeriesCount_Leave) calls
    /// SeriesCountChange again, which does nothing after a grow because the text then matches
    /// Data.Count.
    /// </summary>
    private void txtSeriesCount_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            SeriesCountChange();
        }
    }

    /// <summary>
    /// Only typing by the user, while the box has focus, marks the name as changed. Text set by
    /// code while unfocused is ignored.
    /// </summary>
    private void txtSeriesName_TextChanged(object sender, EventArgs e)
    {
        if (!((Control)txtSeriesName).Focused)
        {
            return;
        }

        isSerialTotalOrNameChanged = true;
    }

    /// <summary>
    /// Redraws the values grid with or without all layers for the selected series.
    /// </summary>
    private void chkViewAllLayer_CheckedChanged(object sender, EventArgs e)
    {
        if (!m_ready || m_active == null)
        {
            return;
        }

        // When the series cannot be collapsed, the checkbox is reset to match the series instead
        // of changing the view.
        if (!CanCollapse(m_active)) // this is too complicated to handle where multiple dimensions are set as ALL
        {
            // Can't collapse — sync the checkbox back to the actual series setting
            SyncViewToSeries(m_active);
            return;
        }


        Cursor.Current = Cursors.WaitCursor;

        // Reads grid edits into the series before the layout changes, so they are not lost when
        // the grid is redrawn.
        GetValues(m_active);

        ShowValues(m_active);
        ShowFormats(m_active);
        UpdateFormats();

        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Switches the selected series between a column per layer (index 0) and one value per time
    /// with layer weightings (index 1).
    /// </summary>
    private void cbxStoredAs_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!m_ready || m_active == null)
        {
            return;
        }

        bool asWeightings = cbxStoredAs.SelectedIndex == 1;
        if (asWeightings == m_active.IsWeighting)
        {
            return;
        }

        // Thickness is filled only on the way to weightings. It is needed only there, and the loop
        // at 270 runs only in that case.
        double[] thickness = null;
        // Mass loading series, and series whose values do not share one vertical profile
        // (TryGetLayerSplits fails), cannot take weightings. The control is reset after the
        // message.
        if (asWeightings && (m_active.MassLoading || !TryGetLayerSplits(m_active, m_class, out thickness)))
        {
            DialogService.Show(
                string.Format(m_active.MassLoading
                                  ? "'{0}' is a mass loading series, which is always written with a column per layer."
                                  : "The values of '{0}' do not share a single vertical profile, so the series cannot be written as one value per time with layer weightings.",
                              m_active.Name),
                EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            SyncViewToSeries(m_active);
            return;
        }

        if (asWeightings && !ConfirmPromotion(m_active))
        {
            SyncViewToSeries(m_active);
            return;
        }

        Cursor.Current = Cursors.WaitCursor;

        // The grid is read under the old storage form before IsWeighting changes.
        GetValues(m_active);
        m_active.IsWeighting = asWeightings;

        if (asWeightings)
        {
            // Copies the layer splits into Weights up to the shorter of ColCnt and the splits
            // length. Switching back to columns leaves Weights as they are.
            ArrayResize.Resize1D<double>(ref m_active.Weights, m_active.ColCnt);
            for (int j = 0; j < m_active.ColCnt && j < thickness.Length; j++)
            {
                m_active.Weights[j] = thickness[j];
            }
        }

        SyncViewToSeries(m_active);
        ShowValues(m_active);
        ShowFormats(m_active);
        UpdateFormats();

        isSerialTotalOrNameChanged = true;

        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Returns true without asking when m_formAsRead records the series as read with weightings. A
    /// series that was not recorded, or was read with columns, gets a Yes/No prompt, and only Yes
    /// returns true.
    /// </summary>
    private bool ConfirmPromotion(ConcentrationDataSeries series)
    {
        if (m_formAsRead.TryGetValue(series, out bool existing) && existing)
        {
            return true;
        }

        return DialogService.Show(
                   string.Format("'{0}' was read with a column per layer.\n\nWritten as one value per time with layer weightings, each layer is rebuilt on load as that value times its own. " +
                                 "The vertical profile is unchanged, but the layer values in the file will be rounded to the precision the weightings are written with.\n\n" +
                                 "Write '{0}' with layer weightings?", series.Name),
                   EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    /// <summary>
    /// Applies the layer weightings that were typed into the grid. The weighted values are read
    /// first and written back afterwards, so the profile stays where it is. A weightings set that
    /// sums to zero cannot be normalised and leaves the series as it was.
    /// </summary>
    private void ApplyEditedSplits()
    {
        ConcentrationDataSeries series = m_active;
        if (series == null || series.Weights == null)
        {
            return;
        }

        // Stores each class and row value under the old weightings, so the values can be written
        // back once the weights have changed.
        double[,] intermediate = new double[series.ClassCnt, series.RowCnt];
        for (int c = 0; c < series.ClassCnt; c++)
        {
            for (int r = 0; r < series.RowCnt; r++)
            {
                intermediate[c, r] = series.WeightedValue(c, r);
            }
        }

        // Grid row 0 is skipped, so row j + 1 holds layer j, and column 3 holds the weight. An
        // empty cell is read as "0", and the current weight is passed as the fallback for the
        // parse.
        for (int j = 0; j < ColCnt && j + 1 < dgvColumns.RowCount && j < series.Weights.Length; j++)
        {
            series.Weights[j] = Parse.ParseDblSafe(dgvColumns.Rows[j + 1].Cells[3].Value?.ToString() ?? "0", series.Weights[j]);
        }

        // When NormalizeWeights returns false, the stored values are not rewritten and only the
        // formats grid is redrawn.
        if (!series.NormalizeWeights(false))
        {
            DialogService.Show("The layer weights have to add up to more than zero.", EE_Config.ApplicationName(),
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
            ShowFormats(series);
            UpdateFormats();
            return;
        }

        // Writes the stored values back under the new weightings, so each layer keeps its value.
        for (int c = 0; c < series.ClassCnt; c++)
        {
            for (int r = 0; r < series.RowCnt; r++)
            {
                series.SetWeightedValue(c, r, intermediate[c, r]);
            }
        }

        isSerialTotalOrNameChanged = true;
        ShowFormats(series);
        ShowValues(series);
        UpdateFormats();
    }

    /// <summary>
    /// Sets the form's Tag for the selected series type before help is shown. Types with no case
    /// keep the Tag they had.
    /// </summary>
    private void SetHelpTag()
    {
        if (m_active == null)
        {
            return;
        }

        switch (m_active.Type)
        {
            case DataSeriesType.JetPlumeTS:
                Tag = "244809813";
                break;
            case DataSeriesType.CohSandTS:
                Tag = "240222633";
                break;
            case DataSeriesType.SndTS:
                Tag = "240255418";
                break;
            case DataSeriesType.ChTransTS:
                Tag = "244711509";
                break;
            case DataSeriesType.TracerTS:
                Tag = "240386241";
                break;
            default:
                break;
        }
    }

    private void frmSeries_byClass_HelpButtonClicked(object sender, CancelEventArgs e)
    {
        SetHelpTag();
        CommonLib.ShowHelp(this);
    }

    /// <summary>
    /// Handled stops the help request from being passed on to parent controls.
    /// </summary>
    private void frmSeries_byClass_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        SetHelpTag();
        Control control = (Control)sender;
        CommonLib.ShowHelp(this);
        hlpevent.Handled = true;
    }

    /// <summary>
    /// Handling DataError with an empty body keeps DataGridView from showing its default error
    /// dialog for bad cell input.
    /// </summary>
    private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    /// <summary>
    /// Fills the shared GenOpts with a single prompt, shows the option dialog, and calls
    /// btnInsert_Click once for each requested row. Text that does not parse gives 0 rows, and so
    /// does a negative number.
    /// </summary>
    private void InsertMultipleRows(object sender, EventArgs e)
    {
        EE_General.GenOpts.Caption    = "Enter Value";
        EE_General.GenOpts.nOpts      = 1;
        EE_General.GenOpts.Prompt     = new string[EE_General.GenOpts.nOpts];
        EE_General.GenOpts.Def        = new string[EE_General.GenOpts.nOpts];
        EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];
        EE_General.GenOpts.Prompt[0]  = "Number Of Rows:";
        int rowCount = 0;
        frmOptionView control = new frmOptionView(null, false)
        {
            DataGridNoHeader = true
        };
        Utilities.SetControlCenter(this, control);
        if (control.ShowDialog(this) == DialogResult.OK)
        {
            int.TryParse(EE_General.GenOpts.Def[0], out rowCount);
            for (int i = 0; i < rowCount; i++)
            {
                btnInsert_Click(null, null);
            }
        }
    }

    /// <summary>
    /// Builds a new context menu on each right click and shows it at the click point in dgvData.
    /// </summary>
    private void dgvData_MouseClick(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right)
        {
            return;
        }

        ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
        contextMenuStrip.Items.Add(new ToolStripMenuItem("&Delete Selected Rows", null, deleteSelectedRowsToolStripMenuItem_Click));
        contextMenuStrip.Items.Add(new ToolStripMenuItem("&Delete All Rows", null, deleteAllRowsToolStripMenuItem_Click));
        contextMenuStrip.Items.Add(new ToolStripMenuItem("&Insert Row", null, btnInsert_Click));
        contextMenuStrip.Items.Add(new ToolStripMenuItem("&Insert Blank Row", null, btnInsertBlank_Click));
        contextMenuStrip.Items.Add(new ToolStripMenuItem("&Insert Multiple Rows", null, InsertMultipleRows));
        contextMenuStrip.Show(dgvData, new Point(e.X, e.Y));
    }

    /// <summary>
    /// F2 shows the list of shortcut keys.
    /// </summary>
    private void frmSeries_byClass_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.F2)
        {
            frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
        }
    }

    /// <summary>
    /// Column 2 of dgvColumns holds the number format, so its cells get the format tooltip.
    /// </summary>
    private void dgvColumns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        if (e.ColumnIndex == 2)
        {
            dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = Constants.DataTimeSeriesFormatTooltip;
        }
    }

    /// <summary>
    /// Double-clicking a format cell opens the format dialog with the current value, or "0" when
    /// the cell is empty.
    /// </summary>
    private void dgvColumns_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.ColumnIndex == 2)
        {
            frmNumFormat frmNumFormat = new frmNumFormat(dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? "0");
            Utilities.SetControlCenter(this, frmNumFormat);
            if (frmNumFormat.ShowDialog(this) == DialogResult.OK)
            {
                // m_ready is cleared while the cell is written, so handlers that check it skip
                // this change. changeformat then records that a format was edited.
                m_ready = false;
                dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = frmNumFormat.Format;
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
    }

    /// <summary>
    /// Builds a DataTable from dgvParam on each key press and passes it to the shared grid key
    /// handler.
    /// </summary>
    private void dgvParam_KeyDown(object sender, KeyEventArgs e)
    {
        DataTable dataTableFromDGV = DataGrid.GetDataTableFromDGV(dgvParam);
        DataGrid.dgvData_KeyDown(sender, e, dgvParam, dataTableFromDGV);
    }

    /// <summary>
    /// Only changes made by the user, while the spinner has focus, move the class combo box. The
    /// change is made with m_ready cleared, and GetData and ShowData then refresh the selected
    /// series.
    /// </summary>
    private void nudClassIndex_ValueChanged(object sender, EventArgs e)
    {
        if (!m_ready)
        {
            return;
        }

        if (nudClassIndex.Focused)
        {
            m_ready = false;
            cbxClass.SelectedIndex = (int)nudClassIndex.Value - 1;
            m_ready = true;
            GetData(m_active);
            ShowData(m_active);
        }
    }

    /// <summary>
    /// Deletes the selected rows on whichever of the first two tabs is open. The total always shows
    /// the dgvData row count.
    /// </summary>
    private void deleteSelectedRowsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (tabControl1.SelectedIndex == 0)
        {
            DataGrid.DeleteEntireRows(dgvData);
        }
        else if (tabControl1.SelectedIndex == 1)
        {
            DataGrid.DeleteEntireRows(dgvColumns);
        }

        txtTotal.Text = dgvData.Rows.Count.ToString();
    }

    /// <summary>
    /// Works only on the data tab, and clears rows only when the user answers Yes and the grid is
    /// bound to a DataTable.
    /// </summary>
    private void deleteAllRowsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (tabControl1.SelectedIndex != 0)
        {
            return;
        }

        if (DialogService.Show("Do you want to delete all series data?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo).Equals(DialogResult.Yes) && dgvData.DataSource is DataTable dataTable)
        {
            dataTable.Clear();
        }

        txtTotal.Text = dgvData.Rows.Count.ToString();
    }

    /// <summary>
    /// When the series file size is below MAX_TIME_SERIES_FILE_SIZE, the copy is a clone. Otherwise
    /// it is a new empty series with the same size that gets only the name. If anything throws, the
    /// original instance itself is returned, and its own name gets "_Copy".
    /// </summary>
    private ConcentrationDataSeries CopyCSeries(ConcentrationDataSeries series)
    {
        ConcentrationDataSeries series2 = new ConcentrationDataSeries(series.Type, series.ColCnt, series.ClassCnt, m_index + 1);
        float                   fileSize = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, series.Type);
        try
        {
            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                series2 = series.Clone() as ConcentrationDataSeries;
            }
            else
            {
                series2.Name = series.Name;
            }

            series2.Name += "_Copy";
            return series2;
        }
        catch
        {
            series2 = series;
            series2.Name += "_Copy";
            return series2;
        }
    }

    /// <summary>
    /// Works like CopyCSeries, but the empty series is built as a jet/plume series with the IWQPSL
    /// flag.
    /// </summary>
    private ConcentrationDataSeries CopyWQSeries(ConcentrationDataSeries series)
    {
        ConcentrationDataSeries series2 = new ConcentrationDataSeries(DataSeriesType.JetPlumeTS, series.ColCnt, series.ClassCnt, m_index + 1, m_model.WQModule.IWQPSL == 1);
        float                   fileSize = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, series.Type);
        try
        {
            if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
            {
                series2 = series.Clone() as ConcentrationDataSeries;
            }
            else
            {
                series2.Name = series.Name;
            }

            series2.Name += "_Copy";
            return series2;
        }
        catch
        {
            series2 = series;
            series2.Name += "_Copy";
            return series2;
        }
    }

    /// <summary>
    /// Appends a copy of the selected series and selects it. Nothing happens when cbxClass has no
    /// items.
    /// </summary>
    private void btnCopySeries_Click(object sender, EventArgs e)
    {
        ConcentrationDataSeries copiedSeries = null;
        if (cbxClass.Items.Count == 0)
        {
            return;
        }

        // Saves grid edits into the selected series before it is copied.
        GetData(m_active);
        m_ready = false;

        // The copy's zero-based index is the current count. For example, with 3 series the copy is
        // numbered 4 and the spinner shows 4.
        m_index = Data.Count;

        switch (m_type)
        {
            case DataSeriesType.JetPlumeTS:
            {
                // The jet/plume case repeats the steps of CopyWQSeries inline and assigns m_active
                // directly, so copiedSeries stays null for it.
                ConcentrationDataSeries wqCopy = new ConcentrationDataSeries(DataSeriesType.JetPlumeTS, m_active.ColCnt, m_active.ClassCnt, m_index + 1, m_model.WQModule.IWQPSL == 1);
                float fileSize = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, m_active.Type);

                try
                {
                    if (fileSize < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                    {
                        wqCopy = (m_active.Clone() as ConcentrationDataSeries);
                    }
                    else
                    {
                        wqCopy.Name = m_active.Name;
                    }

                    wqCopy.Name = wqCopy.Name + "_Copy";
                }
                catch
                {
                    wqCopy      = m_active;
                    wqCopy.Name = wqCopy.Name + "_Copy";
                }

                m_active = wqCopy;
                break;
            }
            case DataSeriesType.CohSandTS:
                copiedSeries = CopyCSeries(m_active);
                m_par = m_model.GetParameter(Parameters.SEDNAME);
                break;
            case DataSeriesType.SndTS:
                copiedSeries = CopyCSeries(m_active);
                m_par = m_model.GetParameter(Parameters.SNDNAME);
                break;
            case DataSeriesType.ChTransTS:
                copiedSeries = CopyCSeries(m_active);
                m_par = m_model.GetParameter(Parameters.CHEMNAME);
                break;
            case DataSeriesType.ChPartConcTS:
                copiedSeries = CopyCSeries(m_active);
                m_par = m_model.GetParameter(Parameters.CHEMNAME);
                break;
            case DataSeriesType.ChTotConcTS:
                copiedSeries = CopyCSeries(m_active);
                m_par = m_model.GetParameter(Parameters.CHEMNAME);
                break;
            case DataSeriesType.TracerTS:
                copiedSeries = CopyCSeries(m_active);
                m_par = m_model.GetParameter(Parameters.TRACERNAME);
                break;
            case DataSeriesType.BedChemTS:
                copiedSeries = CopyCSeries(m_active);
                m_par = m_model.GetParameter(Parameters.BEDCHEMNAME);
                break;
            case DataSeriesType.WQRPLDTS:          
            default:               
                copiedSeries = CopyCSeries(m_active);
                break;
        }

        // The copy becomes the selected series. The original stays in Data at its own index.
        if (copiedSeries != null)
        {
            m_active = copiedSeries;
        }

        if (m_active != null)
        {
            Data.Add(m_active);
            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = Data;
            cbxDataSeries.SelectedIndex = m_index;
            ShowData(Data[m_index]);

            nudSeriesIndex.Maximum = Data.Count;
            nudSeriesIndex.Value   = m_index + 1;
            txtSeriesCount.Text    = Data.Count.ToString();

            m_ready = true;
            isSerialTotalOrNameChanged = true;
        }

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

    private void txtSeriesCount_Leave(object sender, EventArgs e)
    {
        SeriesCountChange();
    }

    /// <summary>
    /// Selects the first class, if there is one, before the controls are enabled to match.
    /// </summary>
    private void frmSeries_byClass_Load(object sender, EventArgs e)
    {
        if (cbxClass.Items != null && cbxClass.Items.Count > 0)
        {
            cbxClass.SelectedIndex = 0;
        }

        SetActiveControls();
    }

    /// <summary>
    /// Sets mass loading on the selected series from the checkbox and redraws it.
    /// </summary>
    private void chkMassLoading_CheckedChanged(object sender, EventArgs e)
    {
        if (m_active == null)
        {
            return;
        }

        // Detaches the dgvColumns cell-change handler so that ShowData's redraw does not raise it.
        // This method does not attach it again.
        dgvColumns.CellValueChanged -= dgvColumns_CellValueChanged;

        if (m_active != null)
        {
            m_active.MassLoading = chkMassLoading.Checked;
        }

        ShowData(m_active);
    }

    /// <summary>
    /// Disposes the designer components along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
