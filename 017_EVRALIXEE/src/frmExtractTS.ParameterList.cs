/*
 * Builds, edits and names the list of extraction layers that the form keeps in m_layers and shows
 * in lstParam. btnAdd_Click and btnUpdate_Click read the current controls into an EFDC_Layer
 * through GetSelectedParameter, GetWQOpt, GetLayerIdx and GetClassIdx, then call GetName.
 * Selecting a list entry does the reverse and pushes the layer's settings back into the controls.
 * The shared bloading flag makes the selection and parameter handlers return early while the code
 * itself changes controls. After each change the list is rebound with a new BindingSource over
 * m_layers.Layers, and most edits reset isLoadLayout to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.ViewLayers;
using GridPlus;
using Microsoft.VisualBasic;
using Array = System.Array;
using Control = System.Windows.Forms.Control;
using ListBox = System.Windows.Forms.ListBox;
using Parameter = EVRALIX.EFDC.Parameter.Parameter;

namespace EVRALIX.EE
{
    public partial class frmExtractTS : frmBase
    {

        /// <summary>
        /// Returns the water quality sub-option and the dissolved oxygen cutoff for the chosen
        /// parameter. For DO, concentration gives 0, saturation gives 1 and anoxic volume gives 2.
        /// The biota checks at the end read m_par rather than the combo box, so callers must set
        /// m_par before calling, as btnAdd_Click and btnUpdate_Click do.
        /// </summary>
        private void GetWQOpt(out int wqOpt, out float DoCutOff)
        {
            // Defaults used for every parameter that is not DO; the cutoff stays 0 unless anoxic
            // volume is chosen.
            wqOpt = 0;
            DoCutOff = 0;
            if (GetSelectedParameter().ID == Parameters.DO)
            {
                if (rdConcentration.Checked)
                    wqOpt = 0;
                else if (rdStaturation.Checked)
                    wqOpt = 1;
                else if (rdAnoxicVolume.Checked)
                {
                    wqOpt = 2;
                    // If the text does not parse, TryParse sets DoCutOff to 0.
                    float.TryParse(txtDOCutoff.Text, out DoCutOff);
                }
            }
            // For these biota parameters the unit or bio option overrides any DO choice made
            // above.
            if (m_par.ID == EVRALIX.Common.Enums.Parameters.WQ_Bio || m_par.ID == EVRALIX.Common.Enums.Parameters.WQ_Bio_Density)
                wqOpt = (int) GetSelectedUnitOption();
            else if (m_par.ID == EVRALIX.Common.Enums.Parameters.WQ_Growth_Factor)
                wqOpt = (int) GetSelectedBioOption();

        }

        /// <summary>
        /// Returns false when m_layers already holds a layer with the same settings, and true
        /// otherwise, including when the list is empty. A composite layer counts as a duplicate
        /// only of another composite with the same base and secondary models. A simple layer counts
        /// as a duplicate only of another simple layer. A simple layer and a composite one with
        /// equal settings are not duplicates of each other.
        /// </summary>
        public Boolean IsValidLayer(EFDCLayerManager m_layers, EFDC_Layer layer)
        {
            Boolean rst = true;
            // A null manager is replaced by an empty one only for this call, so the loop finds
            // nothing and the result is true.
            if (m_layers == null) m_layers = new EFDCLayerManager((EVRALIX.Common.OpenGL.Viewer)null);

            foreach (EFDC_Layer m_layer in m_layers.Layers)
            {
                // rst is recomputed for each existing layer, so only one layer matching on every
                // field makes the method return false.
                rst = m_layer.Parameter == layer.Parameter && m_layer.LayerOption == layer.LayerOption && m_layer.WQOption == layer.WQOption
                      && m_layer.ClassOption == layer.ClassOption &&
                      m_layer.Type == layer.Type && m_layer.ToxicOption == layer.ToxicOption && m_layer.isAvgcells == layer.isAvgcells &&
                      m_layer.UseIce == layer.UseIce;
                // && binds tighter than ||. The level is compared when both options are -6, or
                // whenever the new option is -2 or -3, whatever the existing layer's option is.
                if (m_layer.LayerOption == layer.LayerOption && layer.LayerOption == -6 ||
                    layer.LayerOption == -2 || layer.LayerOption == -3)
                    rst = rst && object.Equals(m_layer.Level, layer.Level);

                // Both layers are composite and their base and secondary models match, so the new
                // layer is rejected.
                if (rst && m_layer is CompositeLayer && layer is CompositeLayer &&
                    ((CompositeLayer)m_layer).BaseLayer.Model == ((CompositeLayer)layer).BaseLayer.Model &&
                    ((CompositeLayer)m_layer).SecondaryLayer.Model == ((CompositeLayer)layer).SecondaryLayer.Model)
                    return false;

                // Both layers are simple and every compared field matched, so the new layer is
                // rejected.
                if (rst && !(m_layer is CompositeLayer) && !(layer is CompositeLayer))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new layer from the current control values and adds it to m_layers, then selects
        /// it as the last list entry.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The ID is the count plus one, or 0 when no manager exists yet.
            int iD = m_layers != null ? m_layers.Layers.Count + 1 : 0;
            EFDC_Layer layer = new EFDC_Layer(iD);
            m_par = GetSelectedParameter();
            layer.Parameter = m_par;
            layer.Model = m_model;
            float value = 0;
            if (m_par.Group == Common.Enums.Group.WaterQuality)
            {
                // GetWQOpt then sets both WQOption and DOCutoff, and the cutoff is 0 unless anoxic
                // volume is chosen.
                layer.DOCutoff = Utilities.ParseFltSafe(txtDOCutoff.Text, layer.DOCutoff);
                GetWQOpt(out int wqOpt, out float doCutoff); layer.WQOption = wqOpt; layer.DOCutoff = doCutoff;
            }
            if (m_par.Group == Common.Enums.Group.Thermal)
                float.TryParse(txtIrradianceDepth.Text, out m_model.IrradianceDepth);
            // GetLayerIdx returns the layer option and, through value, the level used by the
            // interpolation options below.
            int lyrOpt = layer.LayerOption; GetLayerIdx(ref lyrOpt, ref value); layer.LayerOption = lyrOpt;
            layer.ClassOption = GetClassIdx();
            layer.ToxicOption = cbxToxOpt.SelectedIndex;
            layer.DataFile = txbPathName.Text;
            // A layer option of 0 or more picks a single layer with Level 0. Options -2, -3, -6
            // and -8 take the level from GetLayerIdx. Any other negative option keeps the default
            // Level.
            if (layer.LayerOption >= 0) layer.Level = 0f; // one level
            else if (layer.LayerOption == -2 ||
                     layer.LayerOption == -3 || layer.LayerOption == -6 
                     || layer.LayerOption == -8)
                layer.Level = value; // interpolation level
            else if (layer.LayerOption == -4)
            {
                // Option -4 gets equal weights for every layer; for example KC = 4 gives {0.25,
                // 0.25, 0.25, 0.25}.
                float[] levels = new float[m_model.Grid.KC];
                for (int k = 0; k < m_model.Grid.KC; k++) levels[k] = 1.0F / m_model.Grid.KC;
                layer.Level = levels;
            }
            // For these series parameters, ClassOption and LayerOption hold the indices chosen in
            // the two series combo boxes.
            if (m_par.ID == Parameters.WSER || m_par.ID == Parameters.ASER)
            {
                layer.ClassOption = cbxSeries.SelectedIndex;
                layer.LayerOption = cbxSeriesParams.SelectedIndex;
            }
            // For vertical profile plots, Level holds 1 when chkAddWS_BLEV is checked and 0 when
            // it is not. LayerOption holds the parameter's layer count.
            if (isVPPlot)
            {
                layer.Level = chkAddWS_BLEV.Checked ? 1 : 0;
                layer.LayerOption = layer.Parameter.Layers;
            }
            if (!isVPPlot)
                layer.isAvgcells = chkAvgCells.Checked;
            layer.UseIce = InclueIceInWS();
            // Runs after every option is set because GetName reads them, and for some parameters
            // it also writes back ClassOption or Name.
            layer.Name = GetName(layer, isVPPlot);
            if (m_layers == null)
                m_layers = new EFDCLayerManager((EVRALIX.Common.OpenGL.Viewer)null);

            // Comparison layers are built by AddCompareModels and skip the duplicate check that
            // simple layers go through.
            if (chkCompareModel.Checked && m_modelCompare != null)
            {
                layer.Type = LayerType.CompositeModel;
                AddCompareModels(iD, m_par.ID, layer);
            }
            else
            {
                if (IsValidLayer(m_layers, layer))
                    m_layers.AddLayer(layer);
            }
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            // Clears the selection first so that only the new last item ends up selected.
            if (lstParam.SelectedItems != null)lstParam.SelectedItems.Clear();
            if (lstParam.Items.Count > 0)lstParam.SelectedIndex = lstParam.Items.Count - 1;
            isLoadLayout = false;
        }


        /// <summary>
        /// Loads the selected layer's settings back into the controls so they can be edited and
        /// saved with btnUpdate_Click.
        /// </summary>
        private void lstParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bloading) return;
            if (m_model == null || lstParam.SelectedItem == null) return;
            // If the selection is not an EFDC_Layer, m_layer keeps the previously selected layer.
            if (lstParam.SelectedItem is EFDC_Layer) m_layer = (EFDC_Layer)lstParam.SelectedItem;
            m_par = m_layer.Parameter;
            if (m_layer != null && m_par != null)
            {
                btnUpdate.Visible = true;
                // Set while the compare checkbox and group combo change. It is cleared before
                // cbxParameters is set, so cbxParameters_SelectedIndexChanged then runs and
                // updates m_par and the view options.
                bloading = true;
                if (m_layer is CompositeLayer)
                    chkCompareModel.Checked = ((CompositeLayer)m_layer).SecondaryLayer.Model != null;
                else
                    chkCompareModel.Checked = false;
                // Holds the models other than the current one. The secondary model's position in
                // this list is used as the index in cbxCompareModel, which assumes that combo box
                // lists the other models in the same order. IndexOf gives -1 when the model is not
                // found, which clears the selection.
                var dataSource = new List<object>();
                foreach (var m in m_manager.Models)
                {
                    if (m != m_model) dataSource.Add(m);
                }
                if (m_layer is CompositeLayer)
                {
                    cbxCompareModel.SelectedIndex = dataSource.IndexOf(((CompositeLayer)m_layer).SecondaryLayer.Model);
                }
                cbxGroups.SelectedValue = m_par.Group;
                bloading = false;
                // For EFDC arrays the parameter combo box is keyed by the array index stored in
                // ClassOption. If no entry matches, m_layer is cleared and the rest of the loading
                // is skipped.
                if (GetSelectedGroup() == EVRALIX.Common.Enums.Group.EFDCArrays)
                {
                    cbxParameters.SelectedValue = m_layer.ClassOption;
                    if (cbxParameters.SelectedValue == null)
                    {
                        m_layer = null;
                        return;
                    }
                }
                else
                {
                    // Other groups select the combo box entry whose Parameter ID matches the
                    // layer's parameter.
                    for (int i = 0; i < cbxParameters.Items.Count; i++)
                    {
                        if (cbxParameters.Items[i] is Parameter && ((Parameter)cbxParameters.Items[i]).ID == m_par.ID)
                        {
                            cbxParameters.SelectedIndex = i;
                            break;
                        }
                    }
                }
                DisplayViewOption(m_par.ID);
                SetClassIdx(m_par, m_layer.ClassOption);
                // An out-of-range toxic option falls back to the first entry.
                cbxToxOpt.SelectedIndex = Utilities.IsBetween(m_layer.ToxicOption, 0, cbxToxOpt.Items.Count - 1)
                    ? m_layer.ToxicOption
                    : 0;
                SetLayerIdx(m_par.ID, m_layer.LayerOption, m_layer.Level);
                InclueIceInWS(m_layer);
                txbPathName.Text = m_layer.DataFile;
            }
        }

        /// <summary>
        /// Rebinds the list and restores the previous selected index when it is still in range.
        /// bloading stops the selection handler from reloading the controls while this happens.
        /// </summary>
        private void BindlistParams()
        {
            bloading = true;
            var idx = lstParam.SelectedIndex;
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            lstParam.ClearSelected();
            lstParam.SelectionMode = SelectionMode.MultiExtended;
            if (lstParam.Items.Count > 0 && idx >= 0 && idx < lstParam.Items.Count) lstParam.SelectedIndex = idx;
            bloading = false;
        }

        /// <summary>
        /// Keeps m_par and the visible option panels in step with the parameter combo box. It does
        /// nothing while bloading is set.
        /// </summary>
        private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bloading) return;
            if (m_model == null || cbxParameters.SelectedItem == null) return;
            Parameter par = GetSelectedParameter();
            Parameters id = par.ID;
            m_par = par;
            DisplayViewOption(id);
        }


        /// <summary>
        /// Opens the add/remove/move context menu on a right click over the list.
        /// </summary>
        private void lstParam_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(lstParam, e.Location);
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Indices are removed from highest to lowest so earlier removals do not shift the ones
            // still to come; with 1 and 3 selected, 3 is removed and then 1.
            foreach (int ind in lstParam.SelectedIndices.Cast<int>().Select(x => x).Reverse())
            {
                m_layers.RemoveAt(ind);
            }
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            // With no layers left there is nothing to update, so the update button is hidden.
            if (m_layers.Layers.Count < 1)
            { btnUpdate.Visible = false; }
            isLoadLayout = false;
        }

        private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_layers.Clear();
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            isLoadLayout = false;
        }

        /// <summary>
        /// Moves each selected layer up one place, and the first layer wraps to the end. The
        /// indices are copied first because the list changes during the loop. They are processed in
        /// ascending order.
        /// </summary>
        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] idxs = new int[lstParam.SelectedIndices.Count];
            for (int i = 0; i < idxs.Length; i++)
            {
                idxs[i] = lstParam.SelectedIndices[i];
            }
            for (int i = 0; i < idxs.Length; i++)
            {
                EFDC_Layer layer = (EFDC_Layer)m_layers.Layers[idxs[i]];
                m_layers.RemoveAt(idxs[i]);
                // After removal the count is one less, so the index becomes the old count and the
                // insert lands at the end. With 3 layers, index 0 becomes 3 and the layer is
                // inserted at 2.
                if (idxs[i] < 1) idxs[i] = m_layers.Layers.Count + 1;
                m_layers.Insert(idxs[i] - 1, layer);
                idxs[i] = idxs[i] - 1;
            }
            // Reselects the moved layers at their new positions without firing the selection
            // handler.
            bloading = true;
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            lstParam.ClearSelected();
            lstParam.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < idxs.Length; i++)
            {
                lstParam.SelectedIndices.Add(idxs[i]);
            }
            bloading = false;
        }

        /// <summary>
        /// Moves each selected layer down one place, and the last layer wraps to the front. Indices
        /// are processed in descending order so a lower move does not disturb a higher one.
        /// </summary>
        private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] idxs = new int[lstParam.SelectedIndices.Count];
            for (int i = 0; i < idxs.Length; i++)
            {
                idxs[i] = lstParam.SelectedIndices[i];
            }
            for (int i = idxs.Length - 1; i >= 0; i--)
            {
                EFDC_Layer layer = (EFDC_Layer)m_layers.Layers[idxs[i]];
                m_layers.RemoveAt(idxs[i]);
                // With 3 layers, moving index 2 leaves a count of 2 after removal. The index is
                // set to -1, so the layer is inserted at 0.
                if (idxs[i] >= m_layers.Layers.Count) idxs[i] = -1;
                m_layers.Insert(idxs[i] + 1, layer);
                idxs[i] = idxs[i] + 1;
            }
            bloading = true;
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            lstParam.ClearSelected();
            lstParam.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < idxs.Length; i++)
            {
                lstParam.SelectedIndices.Add(idxs[i]);
            }
            bloading = false;
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the list, the cell grid and, outside vertical profile mode, the start and stop
        /// time boxes. If nothing is selected, the first layer is selected.
        /// </summary>
        private void Update2Form()
        {
            lstParam.DataSource = new BindingSource(m_layers.Layers, null);
            if (m_layers != null && m_layers.Layers.Count > 0 && lstParam.Items.Count > 0 && lstParam.SelectedIndex < 0)
            {
                lstParam.SelectedIndex = 0;
            }
            BindCelGrid();
            if (!isVPPlot)
            {
                // Times are shown with four decimal places.
                tbxTimeStart.Text = TimeStart.ToString("F4");
                tbxTimeStop.Text = TimeEnd.ToString("F4");
            }

        }

        private void cmbDiagenesis_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// For the EFDC arrays group, it returns the model's single EFDCArrays parameter instead of
        /// the combo item. The specific array is then identified by the layer's ClassOption.
        /// </summary>
        private Parameter GetSelectedParameter()
        {
            if (GetSelectedGroup() != EVRALIX.Common.Enums.Group.EFDCArrays)
                return (Parameter)cbxParameters.SelectedItem;
            return m_model.GetParameter(Parameters.EFDCArrays);
        }

        /// <summary>
        /// Writes the current control values into the selected layer and replaces that list entry.
        /// It follows the same steps as btnAdd_Click, with these differences: any other negative
        /// layer option resets Level to 0, averaging is always copied, and vertical profiles use
        /// the grid's KC as LayerOption.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            m_layer = (EFDC_Layer)lstParam.SelectedItem;
            m_par = GetSelectedParameter();
            // m_par is already updated when no layer is selected, and the method returns before
            // changing the layer.
            if (m_layer == null) return;
            m_layer.Parameter = m_par;
            m_layer.Model = m_model;
            float value = 0;
            if (cbxCompareOptions.SelectedIndex >= 0)
                m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;
            if (m_par.Group == Common.Enums.Group.WaterQuality)
            {
                m_layer.DOCutoff = Utilities.ParseFltSafe(txtDOCutoff.Text, m_layer.DOCutoff);
                GetWQOpt(out int wqOpt, out float doCutoff); m_layer.WQOption = wqOpt; m_layer.DOCutoff = doCutoff;
            }
            int lyrOpt = m_layer.LayerOption; GetLayerIdx(ref lyrOpt, ref value); m_layer.LayerOption = lyrOpt;
            m_layer.DataFile = txbPathName.Text;
            m_layer.ClassOption = GetClassIdx();
            m_layer.ToxicOption = cbxToxOpt.SelectedIndex;
            if (m_layer.LayerOption >= 0) m_layer.Level = 0f;
            else if (m_layer.LayerOption == -2 ||
                     m_layer.LayerOption == -3 || m_layer.LayerOption == -6
                     || m_layer.LayerOption == -8)
                m_layer.Level = value;
            else if (m_layer.LayerOption == -4)
            {
                float[] levels = new float[m_model.Grid.KC];
                for (int k = 0; k < m_model.Grid.KC; k++) levels[k] = 1.0F / m_model.Grid.KC;
                m_layer.Level = levels;
            }
            else
                m_layer.Level = 0f;
            if (m_par.ID == Parameters.WSER || m_par.ID == Parameters.ASER)
            {
                m_layer.ClassOption = cbxSeries.SelectedIndex;
                m_layer.LayerOption = cbxSeriesParams.SelectedIndex;
            }
            m_layer.isAvgcells = chkAvgCells.Checked;
            if (isVPPlot)
            {
                m_layer.Level = chkAddWS_BLEV.Checked ? 1 : 0;
                m_layer.LayerOption = m_model.Grid.KC;
                m_layer.DataFile = txbPathName.Text;
            }

            m_layer.Name = GetName(m_layer, isVPPlot);
            m_layer.UseIce = InclueIceInWS();
            // Without model comparison, the settings are copied into a fresh EFDC_Layer with the
            // same ID. This turns a composite layer back into a plain one.
            if (chkCompareModel.Checked && m_modelCompare != null)
            {
                m_layer.Type = LayerType.CompositeModel;
                GetCompareModels(m_par.ID, ref m_layer);
            }
            else
            {
                EFDC_Layer layer = new EFDC_Layer(m_layer.ID);
                m_layer.Type = LayerType.Simple;
                layer.UpdateSetting(m_layer);
                m_layer = layer;
            }
            // The new object replaces the list entry at the selected index, and then the list is
            // rebound with that selection kept.
            int idx = lstParam.SelectedIndex;
            if (idx >= 0 && idx < m_layers.Layers.Count)
                m_layers.Layers[idx] = m_layer;
            BindlistParams();
        }

        /// <summary>
        /// Sets the layer's name to the array's display text. For arrays of Type 1 or 2 outside
        /// vertical profile mode, it adds a vertical aggregation suffix. The selected item is
        /// expected to be a KeyValuePair whose key indexes OutputArray.ListArray. If it is not, or
        /// the key is out of range, no suffix is added.
        /// </summary>
        private String GetEEArrayLayerName(ref EFDC_Layer layer)
        {
            layer.Name = cbxParameters.Text;
            string lyrName = "";
            try
            {
                KeyValuePair<int, string> di = (KeyValuePair<int, string>)cbxParameters.SelectedItem;
                if (Utilities.IsBetween(di.Key, 0, m_model.Results.OutputArray.ListArray.Count - 1))
                {
                    EFDCArray arr = m_model.Results.OutputArray.ListArray[di.Key];
                    if (!isVPPlot)
                    {
                        if (arr.Type == 1 || arr.Type == 2)
                            lyrName = VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                    }
                }
            }
            catch
            {
                lyrName = "";
            }
            // Both the layer's Name and the returned string end up as the text plus the suffix.
            return layer.Name += lyrName;
        }

        /// <summary>
        /// Builds a display name for a bed chemical layer and returns its units through units.
        /// toxOpt 0 to 6 chooses the form; any other value leaves the base name empty and units
        /// unchanged. clsIdx 0 means the total, and a positive clsIdx is a 1-based class. For
        /// example toxOpt 1, clsIdx 2 and lyrIdx 3 give "Dissolved in Bed, #2: &lt;class name&gt;
        /// (Layer 3)" with µg/L.
        /// </summary>
        private string GetToxicBedLayerName(Model model, int toxOpt, int lyrIdx, int clsIdx, ref string units, bool noLayer = false)
        {
            string Name = "";
            string balc = " in Bed";
            if (toxOpt == 0)
            {
                Name = "Chemical Fate and Transport Bed";
                units = "mg/kg";
            }
            else if (toxOpt == 1)
            {
                Name = "Dissolved" + balc;
                units = "µg/L";
            }
            else if (toxOpt == 2)
            {
                Name = "DOC Complexed" + balc;
                units = "µg/L";
            }
            else if (toxOpt == 3)
            {
                Name = "POC/SED Bound" + balc;
                units = "mg/kg";
            }
            else if (toxOpt == 4)
            {
                Name = "DOC" + balc;
                units = "mg/L";
            }
            else if (toxOpt == 5)
            {
                Name = "POC" + balc;
                units = "mg/L";
            }
            else if (toxOpt == 6)
            {
                Name = "FOC" + balc;
                units = "";
            }
            if (clsIdx == 0)
            {
                Name += ", Total Chemical Fate and Transport";
            }
            else if (clsIdx > 0)
            {
                Name += ", #" + clsIdx.ToString() + ": " + model.ChemFate.Classes[clsIdx - 1].Name;
            }
            if (!noLayer)
            {
                // Bed layers run from 1 to model.KB. Special codes are -3 for all layers, 0 for
                // averaged and -2 for top. Any other value adds no suffix.
                if (lyrIdx > 0 && lyrIdx <= model.KB)
                {
                    Name += $" (Layer {lyrIdx})";
                }
                else if (lyrIdx == -3)
                {
                    Name += " (All Layers)";
                }
                else if (lyrIdx == 0)
                {
                    Name += " (Averaged)";
                }
                else if (lyrIdx == -2)
                {
                    Name += " (Top Layer)";
                }
            }
            return Name;
        }

        /// <summary>
        /// Builds the water column counterpart of the bed name with the same toxOpt and class
        /// rules. Layers run from 1 to Grid.KC, and 0 and -7 give the averaged and bottom suffixes.
        /// </summary>
        private string GetToxicWCLayerName(Model model, int toxOpt, int lyrIdx, int clsIdx, ref string units, bool noLayer = false)
        {
            string Name = "";
            string balc = " in WC";
            if (toxOpt == 0)
            {
                Name = "Chemical Fate and Transport";
                units = "µg/L";
            }
            else if (toxOpt == 1)
            {
                Name = "Dissolved" + balc;
                units = "µg/L";
            }
            else if (toxOpt == 2)
            {
                Name = "DOC Complexed" + balc;
                units = "µg/L";
            }
            else if (toxOpt == 3)
            {
                Name = "POC/SED Bound" + balc;
                units = "µg/L";
            }
            else if (toxOpt == 4)
            {
                Name = "DOC" + balc;
                units = "mg/L";
            }
            else if (toxOpt == 5)
            {
                Name = "POC" + balc;
                units = "mg/L";
            }
            else if (toxOpt == 6)
            {
                Name = "FOC" + balc;
                units = "";
            }
            if (clsIdx == 0)
            {
                Name += ", Total Contaminant";
            }
            else if (clsIdx > 0)
            {
                Name += ", #" + clsIdx.ToString() + ": " + model.ChemFate.Classes[clsIdx - 1].Name;
            }
            if (!noLayer)
            {
                if (lyrIdx > 0 && lyrIdx <= model.Grid.KC)
                {
                    Name += $" (Layer {lyrIdx})";
                }
                else if (lyrIdx == 0)
                {
                    Name += " (Averaged)";
                }
                else if (lyrIdx == -7)
                {
                    Name += " (Bottom Layer)";
                }
            }
            return Name;
        }

        /// <summary>
        /// Builds the list display name from the layer's parameter and options. In vertical profile
        /// mode (bVPTS), vertical layer suffixes are left out. The name starts with "Avg Cells, "
        /// when cell averaging is on outside profile mode. opt carries the layer's field request,
        /// which the biota name helpers and the SED and SND class numbers use.
        /// </summary>
        public String GetName(EFDC_Layer layer, bool bVPTS)
        {
            string name = "";
            string lyrName = "";
            Parameter par = layer.Parameter;
            var opt = EVRALIX.EFDC.FieldData.FieldRequest.FromLayer(layer, layer.Parameter.ID, EVRALIX.EFDC.FieldData.VerticalMode.DomainFor(layer.Parameter));
            if ((!bVPTS) && layer.isAvgcells) lyrName = "Avg Cells, ";

            switch (par.ID)
            {
                case Parameters.WaterElevation:
                case Parameters.WaterDepth:
                    lyrName += par.Name;
                    // Reads the ice checkbox rather than the layer's UseIce, so the form controls
                    // must match the layer when this is called.
                    if (InclueIceInWS())
                        lyrName += " with Ice";
                    break;
                case Parameters.WSER:
                case Parameters.ASER:
                    lyrName += par.Name + ", " + cbxSeries.SelectedValue + ", " + cbxSeriesParams.SelectedItem;
                    break;
                case Parameters.TSS:
                    // ClassOption 0 means the total. Positive values are 1-based, so ClassOption 2
                    // names class index 1.
                    lyrName += layer.ClassOption == 0 ? "Total Suspended Sediments" : m_model.SedimentModule.Classes[layer.ClassOption - 1].Name;
                    lyrName += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                    break;
                case Parameters.SED:
                    lyrName += layer.ClassOption == 0 ? "Total Cohesives" : "Cohesive" + opt.ClassOption;
                    lyrName += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                    break;
                case Parameters.SND:
                    lyrName += layer.ClassOption == 0 ? "Total Non-Cohesives" : "Non-Cohesive" + opt.ClassOption;
                    lyrName += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                    break;
                case Parameters.Toxics:
                    ((ToxicWC)par).ToxOpt = layer.ToxicOption;
                    lyrName += ToxicWC.GetLayerName(m_model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, ref name, bVPTS);
                    break;
                case Parameters.Bed_Toxics:
                    ((ToxicBed)par).ToxOpt = layer.ToxicOption;
                    lyrName += ToxicBed.GetLayerName(m_model, layer.ToxicOption, layer.LayerOption, layer.ClassOption, layer.Level, ref name, bVPTS);
                    break;
                case Parameters.WQ_Bio:
                    lyrName += EVRALIX.EFDC.Parameter.WaterQuality.Biota.GetLyrName(m_model, opt, false, !bVPTS);
                    break;
                case Parameters.WQ_Bio_Density:
                    lyrName += EVRALIX.EFDC.Parameter.WaterQuality.BiotaDensity.GetLyrName(m_model, layer.ClassOption, false);
                    break;
                case Parameters.WQ_Growth_Factor:
                    lyrName += EVRALIX.EFDC.Parameter.WaterQuality.BiotaGrowthFactor.GetLyrName(m_model, opt, false, !bVPTS);
                    break;
                case Parameters.WQ_Bio_MetaTempEff:
                    lyrName += EVRALIX.EFDC.Parameter.WaterQuality.BiotaMetaTempEffect.GetLyrName(m_model, opt, !bVPTS);
                    break;
                case Parameters.WQ_Bio_PredTempEff:
                    lyrName += EVRALIX.EFDC.Parameter.WaterQuality.BiotaPredTempEffect.GetLyrName(m_model, opt, !bVPTS);
                    break;
                case Parameters.WQ_Zoo:
                    lyrName += EVRALIX.EFDC.Parameter.WaterQuality.ZooPL.GetLyrName(m_model, opt, false, !bVPTS);
                    break;
                case Parameters.EFDCArrays:
                    if (par is EFDCArrays)
                        lyrName += GetEEArrayLayerName(ref layer);
                    else
                        lyrName += par.Name;
                    break;
                default:
                    // Bed names replace rather than extend lyrName, so an "Avg Cells, " prefix is
                    // not kept. SedimentLayerName may change the class option, and the new value
                    // is written back to the layer. The last argument is true in profile mode or
                    // when the parameter has at most one layer.
                    if (layer.Parameter.Group == Common.Enums.Group.SedimentBed) // layer option must be 2D option , bed parameter will assign bed index
                    {   int clsOpt = layer.ClassOption;
                        lyrName = VerticalAggregation.SedimentLayerName(m_model, layer.Parameter, m_model.KB,
                            layer.LayerOption, ref clsOpt, layer.Level, bVPTS || (!bVPTS && par.Layers <= 1)); layer.ClassOption = clsOpt; }
                    else if (par.Group == Common.Enums.Group.SedimentDiagenesis)
                        lyrName += par.Name + $", {cbxSedSD.Text}";
                    else if (par.Group == Common.Enums.Group.WaterColumn || par.Group == Common.Enums.Group.WaterQuality || par.Group == Common.Enums.Group.Velocities)
                    {
                        // Positive class options for ID 1003 are 1-based indices into the tracer
                        // classes.
                        if ((int) par.ID == 1003 && layer.ClassOption > 0) // dye with sorbed dye in array [][][]
                        {
                            lyrName += m_model.TracerModule.Classes[layer.ClassOption - 1].Name;
                            lyrName += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                        }
                        else if ((int)par.ID == 1719 && layer.WQOption == 1)
                        {
                            lyrName += "DO Saturation (%)";
                            lyrName += bVPTS ? "" : VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                        }
                        else if ((int)par.ID == 1719 && layer.WQOption == 2)
                        {
                            // The anoxic volume name shows the cutoff and has no vertical suffix,
                            // even outside profile mode.
                            lyrName += $"Anoxic Volume(%), Do Cutoff: {layer.DOCutoff} (mg/L)";
                        }
                        else
                        {
                            lyrName += VerticalAggregation.LayerName(par, m_model.Grid.KC, layer.LayerOption, layer.Level, layer.ClassOption, bVPTS);
                        }
                    }
                    else
                        lyrName += par.Name;
                    break;
            }
            return lyrName;
        }

        /// <summary>
        /// Reads the group combo box, whose items are KeyValuePair&lt;Group, string&gt;. If nothing
        /// is selected or the item is of another type, it returns Group.Bottom.
        /// </summary>
        private Group GetSelectedGroup()
        {
            EVRALIX.Common.Enums.Group grp = Group.Bottom;
            if (cbxGroups.SelectedItem != null && cbxGroups.Items.Count > 0)
            {
                try
                {
                    KeyValuePair<Group, string> gp = (KeyValuePair<Group, string>)cbxGroups.SelectedItem;
                    grp = gp.Key;
                }
                catch
                {
                    grp = Group.Bottom;
                }
            }
            return grp;
        }

        /// <summary>
        /// Shows grp, gives it a height when grpHeight is positive, and places it gap pixels below
        /// aboveGrp. It returns the y just past grp plus the gap, so the next group can be chained
        /// below it. For example, aboveGrp at Top 10 with Height 50 and a gap of 5 puts grp at Top
        /// 65; with height 40 the method returns 110.
        /// </summary>
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
        {
            grp.Visible = true;
            if (grpHeight > 0) grp.Height = grpHeight;
            grp.Top = aboveGrp.Top + aboveGrp.Height + gap;
            return grp.Top + grp.Height + gap;
        }
    }
}
