/*
 * Exports the edited data series to a model input file chosen in a save dialog, and keeps the
 * class and series selectors in step with their one-based numeric index boxes. Export first copies
 * the grid's time and value cells back into the active series. It then stores that series at its
 * slot in m_data and hands the whole list to a writer picked by series type. The class combo box
 * is bound to a key-to-name dictionary built from the model's modules according to m_type. The
 * m_ready flag gates the selection handlers, so changes made by code are ignored while it is
 * false.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EE.Properties;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmDataClass : frmBase
    {
        /// <summary>
        /// Sets the dialog title, filter and default file name from the active series type; for
        /// WQ_PSL the IWQPSL value picks between the loading name and the concentration name. A
        /// type without a case here keeps the dialog defaults, and the write switch below also has
        /// no case for it.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Any exception from the dialog, the grid parsing or a writer reaches the catch at the
            // end and is shown as an error box, so the form stays open.
            try
            {
                SaveFileDialog Dialog = new SaveFileDialog();
                Dialog.InitialDirectory = FolderSettings.GetWorkingFolder();

                switch (m_active.Type)
                {
                    case DataSeriesType.TransportSediment:
                        Dialog.Title = "Save an SDSER File";
                        Dialog.Filter = "Cohesive Sediment Time Series (sdser.inp)|sdser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        Dialog.FileName = "sdser.inp".ToLower();
                        break;

                    case DataSeriesType.SandSilt:
                        Dialog.Title = "Save an SNSER File";
                        Dialog.Filter = "Non-Cohesive Sediment Time Series (snser.inp)|snser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        Dialog.FileName = "snser.inp".ToLower();
                        break;

                    case DataSeriesType.Tox_QSER:
                        Dialog.Title = "Save an TXSER File";
                        Dialog.Filter = "Contaminant Time Series (txser.inp)|txser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        Dialog.FileName = "txser.inp".ToLower();
                        break;
                    case DataSeriesType.TOX_DRY:
                        Dialog.Title = "Save an TXDRY File";
                        Dialog.Filter = "Contaminant Dry Deposition Series (txdry.inp)|txdry.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        Dialog.FileName = "txdry.inp".ToLower();
                        break;
                    case DataSeriesType.TOX_WET:
                        Dialog.Title = "Save an TXWET File";
                        Dialog.Filter = "Contaminant Wet Deposition Series (txwet.inp)|txwet.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        Dialog.FileName = "txwet.inp".ToLower();
                        break;
                    case DataSeriesType.WQ_PSL:
                        if (IWQPSL == 1)
                        {
                            Dialog.Title = "Save an WQPSL File";
                            Dialog.Filter = "WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                            Dialog.FileName = "wqpsl.inp".ToLower();
                        }
                        else
                        {
                            Dialog.Title = "Save an WQPSLC File";
                            Dialog.Filter = "WQ Point Source Concentration File|wqpslc.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                            Dialog.FileName = "wqpslc.inp".ToLower();
                        }
                        break;
                    case DataSeriesType.Zooplankton:
                        Dialog.Title = "Save an ZOOSER.INP File";
                        Dialog.Filter = "Zooplankton Time Series (zooser.inp)|zplser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        Dialog.FileName = "zplser.inp".ToLower();
                        break;
                }

                // Nothing is read or written unless the user confirms with a non-empty name; the
                // dialog is owned by m_parent.
                if (Dialog.ShowDialog(this.m_parent) == DialogResult.OK && Dialog.FileName != "")
                {
                    string sFile = Dialog.FileName;
                    // A name with no extension gets ".inp" appended, so "run1" is written as
                    // "run1.inp", while "run1.txt" is kept as typed.
                    if (System.IO.Path.GetExtension(Dialog.FileName) == "")
                    {
                        sFile = Dialog.FileName;
                        sFile += ".inp";
                    }
                    // read the edited values back from the grid

                    IODiagnostic messages = new IODiagnostic();
                    // Row t holds the time in cell 0 and column c's value in cell c+1. A null cell
                    // is parsed as the text "0", and the stored value is passed as the second
                    // argument to the parse helper. Only the m_class slice of Values is refreshed;
                    // other classes keep what they held.
                    for (int t = 0; t < m_active.RowCnt; t++)
                    {

                        this.m_active.Times[t] = Utilities.ParseDblSafe(this.dgvData.Rows[t].Cells[0].Value?.ToString() ?? "0", m_active.Times[t]);
                        for (int c = 0; c < m_active.ColCnt; c++)
                        {
                            this.m_active.Values[m_class, t, c] = Utilities.ParseFltSafe(this.dgvData.Rows[t].Cells[c + 1].Value?.ToString() ?? "0", m_active.Values[m_class, t, c]);
                        }
                    }

                    FileInfo file = new FileInfo(sFile);
                    switch (m_active.Type)
                    {
                        // Each branch puts the edited active series back at m_index before
                        // writing, so the file carries these edits together with every other
                        // series in m_data.
                        case DataSeriesType.TransportSediment:
                            m_data[m_index] = m_active;

                            List<ConcentrationDataSeries> dataSeries = new();
                            foreach (var data in this.m_data)
                            {
                                dataSeries.Add(data);
                            }
                            // The writer gets the model, the full series list, the type tag and
                            // the target path; messages collects its diagnostics.
                            BCSeriesData.WriteToFile(m_model, dataSeries, DataSeriesType.TransportSediment, file.FullName, messages);
                            break;
                        case DataSeriesType.SandSilt:
                            m_data[m_index] = m_active;
                            List<ConcentrationDataSeries> dataSeries1 = new();
                            foreach (var data in this.m_data)
                            {
                                dataSeries1.Add(data);
                            }
                            BCSeriesData.WriteToFile(m_model, m_data, DataSeriesType.SandSilt, file.FullName, messages);

                            break;
                        case DataSeriesType.Tox_QSER:
                            m_data[m_index] = m_active;
                            List<ConcentrationDataSeries> dataSeries2 = new();
                            foreach (var data in this.m_data)
                            {
                                dataSeries2.Add(data);
                            }
                            BCSeriesData.WriteToFile(m_model, m_data, DataSeriesType.Tox_QSER, file.FullName, messages);
                            break;
                        case DataSeriesType.TOX_DRY:
                            m_data[m_index] = m_active;
                            List<ConcentrationDataSeries> dataSeries3 = new();
                            foreach (var data in this.m_data)
                            {
                                dataSeries3.Add(data);
                            }
                            BCSeriesData.WriteToFile(m_model, m_data, DataSeriesType.TOX_DRY, file.FullName, messages);
                            break;
                        case DataSeriesType.TOX_WET:
                            m_data[m_index] = m_active;
                            List<ConcentrationDataSeries> dataSeries4 = new();
                            foreach (var data in this.m_data)
                            {
                                dataSeries4.Add(data);
                            }
                            BCSeriesData.WriteToFile(this.m_model, m_data, DataSeriesType.TOX_WET, file.FullName, messages);
                            break;

                        case DataSeriesType.WQ_PSL:
                            
                            // Builds a new WaterQualityDataSeries sized from the active series'
                            // column count, class count and ID, and clones the active data into
                            // it. The entry stored at m_index is therefore this new object, not
                            // m_active itself.
                            WaterQualityDataSeries tempWaterQuality = new WaterQualityDataSeries(m_active.ColCnt, m_active.ClassCnt, m_active.ID);
                            tempWaterQuality.CloneSeries(m_active);
                            m_data[m_index] = tempWaterQuality;

                            List<WaterQualityDataSeries> dataseries6 = new();
                            // CopyDataWQ fills dataseries6 from m_data, so the water-quality
                            // writer receives a list typed as WaterQualityDataSeries.
                            CopyDataWQ(this.m_data, ref dataseries6);
                            if (IWQPSL == 1)
                                WaterQualityData.Write_WQ_PSL(this.m_model, dataseries6, DataSeriesType.WQ_PSL, m_model.Grid.KC, m_model.WQModule.NWQV, file.FullName, messages, EVRALIX.EFDC.Constants.Enums.InputFormat.TextFile);
                            else
                                WaterQualityData.Write_WQ_PSL(this.m_model, dataseries6, DataSeriesType.WQ_PSL, m_model.Grid.KC, m_model.WQModule.NWQV, file.FullName, messages, EVRALIX.EFDC.Constants.Enums.InputFormat.TextFile);

                            break;

                        case DataSeriesType.Zooplankton:
                            // Zooplankton uses the same write-back and list pattern as the
                            // sediment and toxic branches.
                            m_data[m_index] = m_active;
                            List<ConcentrationDataSeries> dataSeries7 = new();
                            foreach (var data in this.m_data)
                            {
                                dataSeries7.Add(data);
                            }
                            BCSeriesData.WriteToFile(m_model, dataSeries7, DataSeriesType.Zooplankton, file.FullName, messages);
                            break;
                    }
                    // The working folder is taken from the dialog's file name, so the next dialog
                    // opens in the folder just used.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(Dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the user; the stack trace is not shown.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns at once until the table exists and m_ready is set. It then reads the grid into
        /// m_active before showing it again, so edits made under the previous class are kept.
        /// </summary>
        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_table == null || !m_ready)
                return;

            this.GetData(m_active);
            this.ShowData(m_active);
            // m_ready is cleared while nudClassIndex is set, so handlers that check the flag
            // ignore this change made by code.
            m_ready = false;

            // The numeric box is one-based and the combo index zero-based, so selected index 2
            // shows as 3. The bounds check skips the update when SelectedIndex is -1.
            if (this.nudClassIndex.Value >= this.nudClassIndex.Minimum && this.nudClassIndex.Value <= this.nudClassIndex.Maximum)
            {
                if (cbxClass.SelectedIndex < this.cbxClass.Items.Count && cbxClass.SelectedIndex >= 0)
                    this.nudClassIndex.Value = cbxClass.SelectedIndex + 1;
            }

            m_ready = true;
        }

        /// <summary>
        /// Binds the class dictionary so each item shows its Value (the name) and carries its Key
        /// (the class slot).
        /// </summary>
        private void BindDataToCbxClass()
        {
            cbxClass.DisplayMember = "Value";
            cbxClass.ValueMember = "Key";

            var items = BindClassItems();

            // Clearing DataSource first makes the combo drop its old items before the new
            // BindingSource is attached.
            cbxClass.DataSource = null;
            cbxClass.DataSource = new BindingSource(items, null);
            // The numeric range runs from 1 to the item count, and its current value then selects
            // the item; a value of 1 selects the first class.
            nudClassIndex.Minimum = 1;
            nudClassIndex.Maximum = cbxClass.Items.Count;
            cbxClass.SelectedIndex = (int)nudClassIndex.Value - 1;
        }

        /// <summary>
        /// Builds a dictionary of class slot to display name for m_type. Keys are class slots, not
        /// list positions, so classes that are skipped leave gaps in the key sequence. If the model
        /// or the module it needs is missing, the dictionary is returned empty.
        /// </summary>
        private Dictionary<int, string> BindClassItems()
        {
            Dictionary<int, string> items = new Dictionary<int, string>();

            int index = 0;
            int icount;

            if (this.m_type == DataSeriesType.WQ_PSL)
            {
                if (m_model != null && m_model.WQModule != null)
                {


                    // The first 19 water-quality classes are listed only when their ISTRWQ is
                    // above zero. Their names come from the parameter table offset by 9, so class
                    // 0 uses parms[9]. The flag passed to GetParametersWQ is the negation of
                    // IsWQ102.
                    EEParameter[] parms = WaterQuality.GetParametersWQ(!this.m_model.WQModule.IsWQ102);
                    index = 19;
                    for (int v = 0; v < index; v++)
                    {
                        if (this.m_model.WQModule.Classes[v].ISTRWQ > 0)
                            items.Add(v, parms[v + 9].Desc);
                    }

                    PhytoplanktonModule phytomodule = m_model.PhytoModule;
                    ZooplanktonModule zoopmodule = m_model.ZoopModule;

                    // This also copies the phytoplankton module's NALGAE onto the model, a side
                    // effect of building the list.
                    if (phytomodule != null)
                        m_model.NALGAE = phytomodule.NALGAE;
                    icount = 0;
                    if (phytomodule != null)
                    {
                        for (int k = 0; k < phytomodule.Classes.Count; k++)
                        {
                            if (phytomodule.Classes[k].IsActive)
                            {
                                icount += 1;
                                // Phytoplankton keys start after the 19 water-quality slots, so
                                // phytoplankton class 2 gets key 21.
                                items.Add(k + index, phytomodule.Classes[k].Name);
                            }
                        }
                        // index advances by every phytoplankton class, active or not. With 3
                        // phytoplankton classes, zooplankton class 0 gets key 22.
                        index += phytomodule.Classes.Count;
                    }

                    // The loop runs over NZOOP entries of the zooplankton class list and adds only
                    // the active ones.
                    if (m_model != null && m_model.ZoopModule != null)
                    {
                        icount = 0;
                        for (int l = 0; l < zoopmodule.NZOOP; l++)
                        {
                            if (zoopmodule.Classes[l].IsActive)
                            {
                                icount += 1;
                                items.Add(l + index, zoopmodule.Classes[l].Name);
                            }
                        }
                    }
                }
            }

            else if (this.m_type == DataSeriesType.Tox_QSER || this.m_type == DataSeriesType.TOX_DRY || this.m_type == DataSeriesType.TOX_WET)
            {
                    if (m_model != null && m_model.ToxicModule != null)
                    {
                        // Toxic classes map one to one onto keys 0 through NTOX-1.
                        for (int n = 0; n < m_model.ToxicModule.NTOX; n++)
                        {
                            items.Add(n, m_model.ToxicModule.Classes[n].Name);
                        }
                    }
            }
            
            else if (this.m_type == DataSeriesType.TransportSediment)
            {
                if (m_model != null && m_model.SedimentModule != null && m_model.SedimentModule.Classes != null)
                {
                    // Take caps the list at NSED entries, or at fewer if the class list is
                    // shorter.
                    var list = m_model.SedimentModule.Classes.Take(m_model.NSED).ToList();
                    for (int i = 0; i < list.Count; i++)
                    {
                        items.Add(i, list[i].Name);
                    }
                }
            }

            else if (this.m_type == DataSeriesType.SandSilt)
            {
                if (m_model != null && m_model.SedimentModule != null && m_model.SedimentModule.Classes != null)
                {
                    for (int i = 0; i < m_model.NSND; i++)
                    {
                        // Sand and silt classes follow the cohesive ones in the same class list.
                        // With NSED of 2, sand key 0 reads Classes[2].
                        items.Add(i, m_model.SedimentModule.Classes[m_model.NSED + i].Name);
                    }
                }
            }

            else if (this.m_type == DataSeriesType.Dye)
            {
                if (m_model != null && m_model.DyeModule != null && m_model.DyeModule.Classes != null)
                {
                    for (int i = 0; i < m_model.DyeModule.Classes.Count; i++)
                    {
                        items.Add(i, m_model.DyeModule.Classes[i].Name);
                    }
                }
            }
            else
            {
                // For any other type, the class count comes from the first dimension of the active
                // Values array, labelled "Class 1", "Class 2" and so on.
                if (m_active != null && m_active.Values != null)
                {
                    for (int i = 0; i < m_active.Values.GetUpperBound(0) + 1; i++)
                    {
                        items.Add(i, $"Class {i+1}");
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Saves the grid into the outgoing m_active before showing the newly selected series, so
        /// edits are kept when switching series.
        /// </summary>
        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_ready)
                return;

            this.GetData(m_active);
            this.ShowData((ConcentrationDataSeries)this.cbxDataSeries.SelectedItem);

            // A SelectedIndex of -1, meaning no selection, is clamped to 0 so m_index stays a
            // valid slot for the export write-back.
            m_index = this.cbxDataSeries.SelectedIndex;
            if (m_index < 0)
                m_index = 0;

            // The series box is one-based and is only set when m_index + 1 fits under its Maximum.
            if (m_index + 1 <= this.nudSeriesIndex.Maximum)
                this.nudSeriesIndex.Value = m_index + 1;
            this.txtSeriesName.Text = m_active.Name;
        }

        /// <summary>
        /// Ignored while m_ready is false. Otherwise it re-applies the column formats and sets
        /// changeformat to record that they changed.
        /// </summary>
        private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ready)
                return;

            UpdateFormats();
            changeformat = true;
        }

        /// <summary>
        /// Repaints the grid on resize only when it has a data source bound.
        /// </summary>
        private void frm_DataClass_Resize(object sender, EventArgs e)
        {
            if (dgvData.DataSource != null)
            {
                dgvData.Refresh();
            }
        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown modally, and the caller reads
        /// Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
