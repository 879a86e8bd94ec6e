/*
 * Drives the plot editor part of the profile form for both longitudinal and 2DV plots. It edits
 * the series in the list, loads and saves layouts, picks a fixed time step, and builds a new view
 * layer from the parameter controls. The form fields m_profiles (the list bound to lstParam),
 * m_profile (the series being edited), m_chart, and m_LPOpt, m_drapefile and m_IJin (how the line
 * is chosen) are shared by every method here. Update and options dialogs change m_profile and then
 * rebind the list through BindlistParams. Layout loads copy chart state into the fields, and
 * Update2Form pushes it into the controls. WriteIniFile first reads the controls back through
 * GetControls and then writes the same keys that ReadIniFile reads.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;

using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        #region plot editor
        /// <summary>
        /// Opens the options dialog that matches the selected series. A MaskLayer is tested first,
        /// then the Vector, Grid and LPT parameters, and anything else gets the generic properties
        /// dialog. Each branch rebinds the list only when its dialog returns OK, so a cancelled
        /// dialog leaves the list as it was.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lstParam.SelectedItems.Count > 0)
            {
                if (m_profiles.Count > 0)
                {
                    // The first selected index picks the profile. When m_profiles is empty, the
                    // previously edited m_profile stays in use.
                    m_profile = m_profiles[lstParam.SelectedIndices[0]];
                }
                EFDC_Layer layer = m_profile.ViewLayer as EFDC_Layer;
                EVRALIX.EFDC.MaskLayer m_masklayer = null;

                // A view layer that is not an EFDC_Layer, or that has no parameter, gets no dialog
                // at all.
                if (layer == null || layer.Parameter == null) return;


                // The mask test uses the runtime type, not the parameter ID, so a MaskLayer
                // reaches the mask dialog whatever its parameter is.
                if (m_profile.ViewLayer is EVRALIX.EFDC.MaskLayer)
                    m_masklayer = (EVRALIX.EFDC.MaskLayer)m_profile.ViewLayer;

                if (m_masklayer != null)
                {
                    var frmMask = new frmMaskOptions(m_masklayer);
                    Utilities.SetControlCenter(this, frmMask);
                    if (frmMask.ShowDialog() == DialogResult.OK)
                    {
                        // The dialog edits m_masklayer in place. Title and view layer are
                        // reassigned only when the parameter ID is Mask.
                        if (m_profile != null && layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.Mask)
                        {
                            m_profile.Title = layer.Name;
                            m_profile.ViewLayer = m_masklayer;
                        }
                        BindlistParams();

                    }
                }
                else if (layer.Parameter.ID == Parameters.Vector)
                {
                    EVRALIX.EFDC.frmVector2DOptions frmVectorOption = new EVRALIX.EFDC.frmVector2DOptions(m_profile);
                    Utilities.SetControlCenter(this, frmVectorOption);
                    if (frmVectorOption.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {


                        BindlistParams();

                    }
                }
                else if (layer.Parameter.ID == Parameters.Grid)
                {
                    EVRALIX.EFDC.frmGridOptions_2DV m_frm = new EVRALIX.EFDC.frmGridOptions_2DV(m_profile);
                    Utilities.SetControlCenter(this, m_frm);
                    if (m_frm.ShowDialog(this) == DialogResult.OK)
                    {
                        BindlistParams();

                    }
                }
                else if (layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.LPT)
                {
                    // The dialog gets the layer cast to LPTLayer and the current grid flag. The
                    // flag is written back only on OK.
                    EVRALIX.EFDC.frmLPTOptions lpt = new EVRALIX.EFDC.frmLPTOptions((LPTLayer)m_profile.ViewLayer, true, m_profile.ShowGrid);
                    Utilities.SetControlCenter(this, lpt);
                    if (lpt.ShowDialog(this) == DialogResult.OK)
                    {
                        m_profile.ShowGrid = lpt.isGrid;
                        BindlistParams();
                    }
                }
                else
                {
                    if (layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.Vector_XY || layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.Vector_U ||
                        layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.Vector_U || layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.Vector_W)
                    {
                        // For the listed vector component parameters, single-colour drawing is set
                        // before the dialog opens, so it stays set even if the dialog is
                        // cancelled.
                        m_profile.isSingleColor = true;
                    }
                    EVRALIX.EFDC.frm2DVViewPropeties props_current = new EVRALIX.EFDC.frm2DVViewPropeties((ChartProfile)m_profile);
                    if (layer.Parameter.Group == Groups.SED || layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.SED_Dep)
                    {

                        // For sediment parameters, the dialog's sediment layer spinner is seeded
                        // with the model's KB and the layer's current LayerOption.
                        props_current.SetnudSedLayer(m_model.KB, layer.LayerOption);

                    }
                    Utilities.SetControlCenter(this, props_current);
                    if (props_current.ShowDialog(this) == DialogResult.OK)
                    {

                        // Only layers in the SED group take the spinner value back into
                        // LayerOption.
                        if (layer.Parameter.Group == EVRALIX.EFDC.Groups.SED)
                        {
                            layer.LayerOption = props_current.GetnudSedLayer();

                        }
                        BindlistParams();
                        // m_parent may be null; the null-conditional call then skips the refresh.
                        m_parent?.Refresh();

                    }
                }
            }

        }


        /// <summary>
        /// Loads a layout file into a plot viewer and takes the resulting chart state into this
        /// form. The parent viewer is reused when it has the matching type; otherwise a hidden
        /// viewer is built only to host the chart that the dialog fills. The viewer's chart is
        /// first given this form's profile list, so the dialog starts from the same series.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The file extension depends on the plot kind: .vsl for 2DV layouts and .lpl for
            // longitudinal layouts.
            string filter = is2DVPlot ?
                                @"2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*"
                                : @"Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";
            // The cell list is refreshed from the form before the load starts.
            m_listCells = GetCells();

            if (is2DVPlot)
            {
                //read from file
                EVRALIX.frmPlot2DVView viewer = null;
                if (m_parent is EVRALIX.frmPlot2DVView)
                {
                    viewer = m_parent as EVRALIX.frmPlot2DVView;
                }
                else
                {
                    viewer = new EVRALIX.frmPlot2DVView(this, m_model, m_manager);
                    // The viewer stays hidden; it only carries the chart that the load dialog
                    // writes into.
                    viewer.Visible = false;
                }
                viewer.EFDC_Chart.Profiles = m_profiles;
                LoadLayoutDialog pltDialog = new LoadLayoutDialog(viewer, m_model, filter, true);


                EVRALIX.Common.Utilities.SetControlCenter(this, pltDialog);
                if (pltDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK, the viewer's chart and its profiles replace this form's. The line
                    // option, drape file and row or column index are copied from the chart, and
                    // Update2Form then shows them in the controls.
                    m_chart = viewer.EFDC_Chart;
                    m_profiles = viewer.EFDC_Chart.Profiles;
                    m_LPOpt = m_chart.LPOpt;
                    m_drapefile = m_chart.DrapeFile;
                    m_IJin = m_chart.IJin;
                    Update2Form(m_profiles);
                    // isLoadLayout records that the current settings came from a layout file.
                    isLoadLayout = true;


                }

            }
            else
            {
                // Same steps as the 2DV branch, using the longitudinal viewer type.
                EVRALIX.frmPlotLP viewer = null;
                if (m_parent is EVRALIX.frmPlotLP)
                {
                    viewer = m_parent as EVRALIX.frmPlotLP;
                }
                else
                {
                    viewer = new EVRALIX.frmPlotLP(this, m_model, m_manager);
                    viewer.Visible = false;
                }
                viewer.EFDC_Chart.Profiles = m_profiles;
                LoadLayoutDialog pltDialog = new LoadLayoutDialog(viewer, m_model, filter, true);


                EVRALIX.Common.Utilities.SetControlCenter(this, pltDialog);
                if (pltDialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_chart = viewer.EFDC_Chart;
                    m_profiles = viewer.EFDC_Chart.Profiles;
                    m_LPOpt = m_chart.LPOpt;
                    m_drapefile = m_chart.DrapeFile;
                    m_IJin = m_chart.IJin;
                    Update2Form(m_profiles);
                    isLoadLayout = true;

                }
            }
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteToFile(string fileName, string Section)
        {
            // Writes the header keys and one section per profile to a new file. Unlike
            // WriteIniFile, it neither reads the controls first nor writes chart or view-layer
            // sections. Any exception, including one from opening the file, is shown through the
            // common read/write error display instead of being thrown.
            try
            {
                using (var fo = new StreamWriter(fileName))
                {
                    // This standalone writer names series "Layer_NN" and the count key
                    // "nLayers", as ReadIniFile reads them.
                    fo.WriteLine("[" + Section + "]");
                    // UserLine is true only for option 0. IJ is "I" only for option 1, and every
                    // other option writes "J". For example, m_LPOpt 2 gives UserLine=False and
                    // IJ=J.
                    fo.WriteLine("UserLine={0}", m_LPOpt == 0);
                    fo.WriteLine("Polyline={0}", m_drapefile);
                    // RC is taken directly from the spinner, not from m_IJin.
                    fo.WriteLine("RC={0}", nudIJ.Value);
                    fo.WriteLine("IJ={0}", m_LPOpt == 1 ? "I" : "J");

                    fo.WriteLine("nLayers={0}", m_profiles.Count);
                    int j = 0;
                    foreach (var p in m_profiles)
                    {
                        // Section numbers start at 1 and use two digits, so the third profile
                        // writes to Layer_03.
                        p.WriteIniFile(fo, "Layer_" + (j + 1).ToString("D2"));
                        j++;
                    }
                }

            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// read from file
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadFromFile(string fileName, string Section)
        {
            // Reads the section into the chart and profiles, shows them in the controls, and then
            // records the file's folder as the working folder. The IniFile is disposed when the
            // using block ends.
            using (IniFile fi = new IniFile(fileName))
            {
                this.ReadIniFile(fi, Section);
                Update2Form(m_profiles);
                // This runs only after the read and the form update succeed; an exception from
                // either one skips it.
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileName));
            }
        }
        /// <summary>
        /// bind listbox params
        /// </summary>
        private void BindlistParams()
        {
            // bloading stays true while the data source is replaced and the selection cleared. It
            // is lowered before the selection is restored, so only that final selection change
            // happens with it false.
            bloading = true;

            if (m_profiles != null && m_profiles.Count > 0)
            {
                // A new BindingSource on every call makes the list read m_profiles again after
                // edits or after the list object is replaced.
                BindingSource bindingSource = new BindingSource(m_profiles, null);
                lstParam.DataSource = bindingSource;
            }
            else
            {
                lstParam.DataSource = null;
            }


            lstParam.ClearSelected();
            bloading = false;
            if (lstParam.Items.Count > 0)
            {
                // SelPrf is restored only when it lies between 1 and the item count minus one.
                // Zero, negative or out-of-range values select the first item; for example, with 5
                // items and SelPrf 7, index 0 is selected.
                if (SelPrf < lstParam.Items.Count && SelPrf > 0)
                {
                   lstParam.SelectedIndex = SelPrf;
                }
                else
                {
                    lstParam.SelectedIndex = 0;
                }

            }

        }

        private void Update2Form(List<ChartProfile> m_profiles)
        {
            // Option 0 is a user polyline; 1 and 2 pick a grid row or column whose index comes
            // from m_IJin; 3 the selected cells.
            if (m_LPOpt == 0)
            {
                rdbFile.Checked = true;
                txtDrape.Text = m_drapefile;

            }
            else
            {
                rdbFile.Checked = false;
                // An option value other than 1, 2 or 3 leaves the radio buttons as they were.
                if (m_LPOpt == 1)
                    rdbUseI.Checked = true;
                else if (m_LPOpt == 2)
                    rdbUseJ.Checked = true;
                else if (m_LPOpt == 3)
                    rdbSelectedCells.Checked = true;
                // The spinner is set only for row, column or cell options. A NumericUpDown throws
                // ArgumentOutOfRangeException when the value lies outside its Minimum and Maximum.
                nudIJ.Value = m_IJin;
            }

            // The form update always ends by rebinding the series list.
            BindlistParams();

        }

        /// <summary>
        /// Saving is left to the layout dialog, which is given this form and the model; the dialog
        /// result is not checked here.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filter = is2DVPlot ?
                                @"2DV Layout (*.vsl)|*.vsl|All Files (*.*)|*.*"
                                : @"Longitudinal Profile Layout (*.lpl)|*.lpl|All Files (*.*)|*.*";

            var dlg = new SaveLayoutDialog(this, m_model, filter);
            Utilities.SetControlCenter(this, dlg);
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// The time text box and scrollbar are usable only in fixed-time mode.
        /// </summary>
        private void chkFixedTime_CheckedChanged(object sender, EventArgs e)
        {
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;

        }

        /// <summary>
        /// The scrollbar value is used directly as an index into m_Times, and the time is shown
        /// with four decimals.
        /// </summary>
        private void scrollbarTime_ValueChanged(object sender, EventArgs e)
        {
            var idx = scrollbarTime.Value;
            if (m_model != null && m_Times != null)
            {
                txtTime.Text = m_Times[idx].ToString("F4");
            }
        }

        /// <summary>
        /// On Enter, snaps the typed time down to the latest stored time not after it, clamps it at
        /// both ends, and updates the text and scrollbar. With times {0, 0.5, 1.0}, typing 0.7
        /// stops the loop at i=2 and picks 0.5 at index 1. Typing -3 gives 0, and typing 9 gives
        /// 1.0.
        /// </summary>
        private void txtTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    var iM = Utilities.ParseDbl(txtTime.Text, 0);
                    int idx = 0;
                    if (iM <= m_Times[0])
                    {
                        iM = m_Times[0];
                        idx = 0;
                    }
                    else if (iM >= m_Times.Last())
                    {
                        iM = m_Times.Last();
                        idx = m_Times.Length - 1;
                    }
                    else
                    {
                        // The loop runs only for values strictly between the first and last times,
                        // so it breaks at i of at least 1 and i-1 is a valid index.
                        for (int i = 0; i < m_Times.Length; i++)
                        {
                            if (iM < m_Times[i])
                            {
                                iM = m_Times[i - 1];
                                idx = i - 1;
                                break;
                            }
                        }
                    }
                    txtTime.Text = iM.ToString("F4");
                    scrollbarTime.Value = idx;

                }
                catch
                {
                    // Any failure here, such as a null m_Times, resets the text to the first time
                    // (when one exists) and the scrollbar to 0.
                    if (m_Times != null && m_Times.Length > 0)
                        this.txtTime.Text = m_Times[0].ToString("F4");
                    this.scrollbarTime.Value = 0;
                }
            }

        }
        /// <summary>
        /// Both outputs start at 0. For LightExtinction, the radio buttons choose concentration,
        /// saturation or anoxic volume, and only anoxic volume parses the DO cutoff; text that
        /// fails to parse leaves the cutoff at 0. TP and TN then take the unit option, and pH takes
        /// the bio option, overriding the earlier value. The first test uses GetSelectedParameter
        /// and the later ones use m_par.
        /// </summary>
        private void GetWQOpt(out int wqOpt, out float DoCutOff)
        {
            wqOpt = 0;
            DoCutOff = 0f;
            if (GetSelectedParameter().ID == Parameters.LightExtinction)
            {
                if (rdConcentration.Checked)
                    wqOpt = 0;
                else if (rdStaturation.Checked)
                    wqOpt = 1;
                else if (rdAnoxicVolume.Checked)
                {
                    wqOpt = 2;
                    float.TryParse(txtDOCutoff.Text, out DoCutOff);
                }
            }
            if (m_par.ID == Parameters.TP || m_par.ID == Parameters.TN)
                wqOpt = (int)GetSelectedUnitOption();
            else if (m_par.ID == Parameters.pH)
                wqOpt = (int)GetSelectedBioOption();


        }
        /// <summary>
        /// will modify the profile's viewlayer, but not change the outside viewlayer which is selected by user.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
           
            // Builds a fresh view layer from the controls. It creates a generic layer, swaps in a
            // specialised type for LPT, oil or mask parameters, applies the common settings, and
            // assigns the result to m_profile. The title is then rebuilt and the list rebound.
            // Nothing happens without a model and a selected parameter.
            if (m_model == null || cbxParameters.SelectedItem == null) return;
            if (cbxParameters.SelectedItem is EFDC.Parameter.Parameter)
            {
                m_par = cbxParameters.SelectedItem as EFDC.Parameter.Parameter;
            }
            var para_id = m_par.ID;

            // The layer option starts at the model's KB only for sediment parameters in a 2DV
            // plot, and at 1 otherwise. GetLayerIdx may replace it below.
            int layeroption = (this.is2DVPlot && m_par.Group == Groups.SED) ? m_model.KB : 1;
            int toxic_option = 1;
            int class_option = GetClassIdx();
            // The fixed time index comes from the scrollbar when fixed time is checked, and is 0
            // otherwise.
            int fixedtime = chkFixedTime.Checked ? scrollbarTime.Value : 0;

            // The generic layer is created first; the specialised types below reuse its ID.
            EFDC_Layer player = new EFDC_Layer(1, m_model, m_par);
          
            if (cbxCompareOptions.SelectedIndex >= 0)
                m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;

            // LPT layers take the history time options and a tolerance width. A negative width is
            // clamped to 0, and text that fails TryParse gives 0.
            if (para_id == Parameters.LPT)
            {
                player = new LPTLayer(player.ID, m_model);
                player.Parameter = m_par;

                int historytimeOpt = 0;
                float historytimelength = 0f;
                GetHisTimeOpts(ref historytimeOpt, ref historytimelength);

                player.TimeOption = historytimeOpt;
                player.TimeLen = historytimelength;


                float w = 1f;
                float.TryParse(txtLPTToleranceWid.Text, out w);
                ((LPTLayer)player).ToleraceWid = w < 0f ? 0f : w;
                ((LPTLayer)player).UseTolerance = this.chkTolWid.Checked;
            }

            else if (para_id == Parameters.SurfaceAccumulatedOil || para_id == Parameters.SurfaceOil || para_id == Parameters.SurfaceOilVelocity
                || para_id == Parameters.BeachedOil || para_id == Parameters.EntrainedOil)
            {
                // Oil parameters use a surface oil layer with the same tolerance and history time
                // handling as LPT.
                player = new EE_Surface_Oil(player.ID);
                player.Parameter = m_par;
                float w = 1f;
                float.TryParse(txtLPTToleranceWid.Text, out w);
                ((EE_Surface_Oil)player).ToleraceWid = w < 0f ? 0f : w;
                ((EE_Surface_Oil)player).UseTolerance = this.chkTolWid.Checked;

                int historytimeOpt = 0;
                float historytimelength = 0f;
                GetHisTimeOpts(ref historytimeOpt, ref historytimelength);
                player.TimeOption = historytimeOpt;
                player.TimeLen = historytimelength;

            }
            else if (para_id == Parameters.Mask)
            {
                // The common assignments after this chain run for every branch. The LayerOption,
                // FixedTime and TimeIdx set here are therefore replaced by the values from the
                // controls.
                player = new MaskLayer(player.ID, m_model);
                player.Parameter = m_par;
                player.Group = player.Parameter.Group;
                player.FixedLayer = true;
                player.Name = player.Parameter.Name;
                player.LayerOption = 0;
                player.FixedTime = true;
                player.TimeIdx = 0;//Layer时间步从0 开始
            }
            else
            {
                player.Name = player.Parameter.Name;

            }

            player.LayerOption = layeroption;
            player.ClassOption = class_option;
            player.ToxicOption = toxic_option;
            player.FixedTime = chkFixedTime.Checked;
            player.UseIce = this.chkIncludeIce.Checked;
            player.TimeIdx = fixedtime;

            float w_slevel = 0f;
            // GetLayerIdx may rewrite LayerOption and supply a level; w_slevel stays 0 unless it
            // is set there.
            GetLayerIdx(ref player.LayerOption, ref w_slevel);
            // The toxic option is replaced by the combo index, which is -1 when nothing is
            // selected.
            player.ToxicOption = cbxToxOpt.SelectedIndex;
            if (m_par.Group == Groups.WQ)
            {
                player.DOCutoff = Utilities.ParseFlt(this.txtDOCutoff.Text, player.DOCutoff);
                GetWQOpt(out player.WQOption, out player.DOCutoff);
            }
            // Level is set only for longitudinal plots. It is 0 for a non-negative layer option,
            // the level from GetLayerIdx for options -2, -3, -6 and -8, and equal weights for -4.
            // With KC of 4, each weight is 0.25. Other negative options leave Level unchanged.
            if (!this.is2DVPlot)
            {
                if (player.LayerOption >= 0)
                {
                    player.Level = 0f;
                }
                else if (player.LayerOption == -2 || player.LayerOption == -3 || player.LayerOption == -6 || player.LayerOption == -8)
                {
                    player.Level = w_slevel;
                }
                else if (player.LayerOption == -4)
                {
                    float[] weights = new float[m_model.Grid.KC];
                    for (int k = 0; k < m_model.Grid.KC; k++)
                    {
                        weights[k] = 1f / m_model.Grid.KC;
                    }
                    player.Level = weights;
                }
            }

            // The layer becomes a composite only when comparison is checked and a compare model is
            // chosen.
            if (chkCompareModel.Checked && m_modelCompare != null)
            {
                player.Type = LayerType.CompositeLayer;
                UpdateCompareModels(m_par.ID, ref player);
            }
            

            m_profile.ViewLayer = player;


            // The title comes from the profile and the comparison kind, with a suffix added for NV
            // or Energy layers that include ice. It is also stored as the layer's Name.
            m_profile.Title = m_profile.GetName(m_kind, is2DVPlot, m_model);
            if (para_id == Parameters.NV || para_id == Parameters.Energy)
            {
                if (player.UseIce)
                {
                    m_profile.Title += " with Ice";
                }
            }
            ((EFDC_Layer)m_profile.ViewLayer).Name = m_profile.Title;
            // Vector profiles also refresh their velocity profile settings from the model.
            if (((EFDC_Layer)m_profile.ViewLayer).Parameter.ID == EVRALIX.Common.Enums.Parameters.Vector)
            {
                m_profile.VelProfile.GetProfileSettings(m_model, m_profile);
            }

            int idx = lstParam.SelectedIndex;
            // The list index is also used as an index into m_layers.Layers. The bounds check stops
            // a mismatch between the two counts from throwing.
            if (idx >= 0 && idx < m_layers.Layers.Count)
            {
                m_layers.Layers[idx] = m_layer;
            }
            BindlistParams();
        }

        /// <summary>
        /// Copies control state into the fields that WriteIniFile writes. The spinner value is cast
        /// to int. The selected-cells option is not mapped here, so m_LPOpt keeps its previous
        /// value when that radio button is chosen.
        /// </summary>
        private void GetControls()
        {
            m_drapefile = txtDrape.Text;
            m_IJin = (int)nudIJ.Value;
            if (rdbFile.Checked)
                m_LPOpt = 0;
            else if (rdbUseI.Checked)
                m_LPOpt = 1;
            else if (rdbUseJ.Checked)
                m_LPOpt = 2;

            // An LPT layer gets its tolerance width from the text box, with negative values
            // clamped to 0.
            if (m_layer is LPTLayer)
            {
                float w = 0f;
                float.TryParse(txtLPTToleranceWid.Text, out w);
                ((LPTLayer)m_layer).ToleraceWid = w < 0 ? 0 : w;
                ((LPTLayer)m_layer).UseTolerance = chkTolWid.Checked;

            }

            m_listCells = GetCells();

        }

        #endregion
        #region save
        /// <summary>
        /// Writes, in this order: the header keys, each profile's Layer_NN section, the chart
        /// settings under the same section, and then each view layer under a section named
        /// Section.Layer_NN.ViewLayer. GetControls runs first, so the written values match the
        /// controls.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section)
        {
            GetControls();
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("UserLine={0}", m_LPOpt == 0);
            fo.WriteLine("Polyline={0}", m_drapefile);
            fo.WriteLine("RC={0}", nudIJ.Value);
            fo.WriteLine("IJ={0}", m_LPOpt == 1 ? "I" : "J");

            var i = 0;
            {
                fo.WriteLine("nLayers={0}", m_profiles.Count);
                foreach (var v in m_profiles)
                {
                    i++;
                    v.WriteIniFile(fo, "Layer_" + i.ToString("D2"));
                }

                m_chart.WriteIniFile(fo, Section);

                i = 0;
                foreach (var v in m_profiles)
                {
                    i++;
                    // CompositeLayer is tested first, so a layer of that type is always written by
                    // its own writer. View layers of any other type get no section.
                    if (v.ViewLayer is CompositeLayer)
                    {
                        ((CompositeLayer)v.ViewLayer).WriteIniFile(fo, Section + ".Layer_" + i.ToString("D2") + ".ViewLayer");
                    }
                    else if (v.ViewLayer is EFDC_Layer)
                    {
                        ((EFDC_Layer)v.ViewLayer).WriteIniFile(fo, Section + ".Layer_" + i.ToString("D2") + ".ViewLayer");
                    }
                }
            }
        }

        /// <summary>
        /// Reads back the keys that WriteIniFile writes. UserLine false lets the IJ key choose
        /// option 1 or 2, so a read never produces option 0 together with I/J, nor option 3. RC
        /// defaults to 1. The chart is updated with the index and option before its own settings
        /// are read. The profiles are then rebuilt nL times and each reads its Layer_NN section.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section)
        {
            int i = 0;


            bool bUserLine = fi.ReadBoolean(Section, "UserLine", false);
            m_LPOpt = bUserLine ? 0 : 1;   // 0 - UserLine, 1 - I, 2 - J
            m_drapefile = fi.ReadString(Section, "Polyline", "");
            IJin = fi.ReadInteger(Section, "RC", 1);

            if (m_LPOpt != 0)    // IJ
                m_LPOpt = fi.ReadString(Section, "IJ", "I") == "I" ? 1 : 2;
            m_chart.UpdateProfile(this.IJin, this.LPOpt);
            m_chart.DrapeFile = m_drapefile;
            // The array has one slot for each LoadLayoutOptions member, and only the CHART slot is
            // set, so the chart reads just its chart settings.
            bool[] layoutOptions = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            layoutOptions[(int)LoadLayoutOptions.CHART] = true;
            m_chart.ReadIniFile(fi, Section, layoutOptions);
            m_chart.IsSettingLoaded = true;

            int nL = fi.ReadInteger(Section, "nLayers", 0);

            // Clearing first means the chart ends up with exactly nL new profiles, numbered from
            // 0.
            m_chart.Profiles.Clear();
            for (i = 0; i < nL; i++)
            {
                m_chart.Profiles.Add(new ChartProfile(m_chart, i, m_model));

            }

            int nl = m_chart.Profiles.Count;
            if (nL > nl)
            {
                for (i = 0; i < nL - nl; i++)
                {
                    m_chart.Profiles.Add(new ChartProfile(m_chart, i, m_model));
                }
            }

            i = 0;
            m_profiles = new List<ChartProfile>();
            foreach (var v in m_chart.Profiles)
            {
                i++;
                v.ReadIniFile(fi, Section, "Layer_" + i.ToString("D2"), layoutOptions);
                if (v.ViewLayer is CompositeLayer)
                {
                    var bcl = (CompositeLayer)v.ViewLayer;
                    // A composite layer is reattached to base and secondary models found by path
                    // only when both folders exist. Otherwise it is kept as read.
                    if (Directory.Exists(bcl.BasePath) && Directory.Exists(bcl.SecondPath))
                    {

                        bcl.BaseLayer = new EVRALIX.EFDC.EE_Surface(0);
                        bcl.BaseLayer.Model = m_manager.FindModel(bcl.BasePath);
                        bcl.SecondaryLayer = new EVRALIX.EFDC.EE_Surface(0);
                        bcl.SecondaryLayer.Model = m_manager.FindModel(bcl.SecondPath);
                        v.ViewLayer = bcl;
                    }
                }
                // The cast assumes every view layer is an EFDC_Layer. Layers without a parameter
                // keep their title and are left out of m_profiles.
                if (((EFDC_Layer)v.ViewLayer).Parameter!=null)
                {
                    v.Title = v.GetName(m_kind, is2DVPlot, m_model);
                }
                
                if (((EFDC_Layer)v.ViewLayer).Parameter!=null)
                    m_profiles.Add((ChartProfile)v);
            }
            // The filtered list replaces the chart's own list, so series without a parameter
            // disappear from the chart as well.
            m_chart.Profiles = m_profiles;
        }

        #endregion

        /// <summary>
        /// The Tag value is chosen by plot kind and set before ShowHelp runs.
        /// </summary>
        private void SetHelpTag()
        {
            if (is2DVPlot)
            {
                this.Tag = "223019036";
            }
            else
            {
                this.Tag = "223019040";
            }

        }
        private void frmLProfile_HelpButtonClicked(object sender, CancelEventArgs e)
        {

            SetHelpTag();
            CommonLib.ShowHelp(this);
        }

        private void frmLProfile_HelpRequested(object sender, HelpEventArgs hlpevent)
        {

            SetHelpTag();
            CommonLib.ShowHelp(this);
            // Marking the event handled stops it from being passed on further.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The time length field is usable only when the recent-time option is checked.
        /// </summary>
        private void rdbTimeRecent_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdbTimeRecent.Checked)
            {
                this.label2.Enabled = true;
                this.txtTimeLength.Enabled = true;
            }
            else
            {
                this.label2.Enabled = false;
                this.txtTimeLength.Enabled = false;
            }
        }

        /// <summary>
        /// The tolerance width field is usable only when the tolerance checkbox is checked.
        /// </summary>
        private void chkTolWid_CheckedChanged(object sender, EventArgs e)
        {

            if (this.chkTolWid.Checked)
            {
                label6.Enabled = true;
                txtLPTToleranceWid.Enabled = true;
            }
            else
            {
                label6.Enabled = false;
                txtLPTToleranceWid.Enabled = false;
            }
        }

        private void frmLProfile_Load(object sender, EventArgs e)
        {
        }

        private void cbxCompareModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The direct cast gives null when nothing is selected.
            m_modelCompare = (Model)cbxCompareModel.SelectedItem;
        }
        private void cbxCompareOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxCompareOptions.SelectedIndex >= 0)
                m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;
        }

        private void chkCompareModel_CheckedChanged(object sender, EventArgs e)
        {
            cbxCompareModel.Enabled = chkCompareModel.Checked;
            cbxCompareOptions.Enabled = chkCompareModel.Checked;
            chkSameGrid.Enabled = chkCompareModel.Checked;

            // Reading the selection at check time sets the compare model even if the combo
            // selection is not changed afterwards.
            if (chkCompareModel.Checked)
            {
                m_modelCompare = cbxCompareModel.SelectedItem as Model;
            }
        }

        private void chkTolPhyto_CheckedChanged(object sender, EventArgs e)
        {
            cbxAlgClass.Enabled = !chkTolPhyto.Checked;
            // TP binds unit list 0 (the TN concentration and load entries), and any other
            // parameter binds list 1. Checking the box also disables the algae class combo.
            int opt = (m_par.ID == Parameters.TP) ? 0 : 1;
            BindWQUnitOpt(opt);
        }

        private void chkTolAttached_CheckedChanged(object sender, EventArgs e)
        {
            cbxAlgClass.Enabled = !chkTolAttached.Checked;
            int opt = (m_par.ID == Parameters.TP) ? 0 : 1;
            BindWQUnitOpt(opt);
        }
        /// <summary>
        /// Builds a composite layer label with the name first, then the base ID ({0}) and compare
        /// ID ({1}) in the order the operation uses. For LayerSecond, name "Temp", base "A" and
        /// compare "B" give "Temp [A] - [B]". LayerSecondMinusOne gives "Temp [B] - [A]".
        /// </summary>
        private string GetLayerName(string layerName, string baseID, string compareID)
        {
            switch (m_kind)
            {
                case ComposeType.LayerOne:
                    return string.Format("{2} [{0}] + [{1}]", baseID, compareID, layerName);
                    
                case ComposeType.LayerSecond:
                    return string.Format("{2} [{0}] - [{1}]", baseID, compareID, layerName);
                   
                case ComposeType.LayerSecondMinusOne:
                    return string.Format("{2} [{1}] - [{0}]", baseID, compareID, layerName);
                   
                case ComposeType.LayerOneDotSecond:
                    return string.Format("{2} [{0}] × [{1}]", baseID, compareID, layerName);
                   
                case ComposeType.LayerOneDivisionSecond:
                    return string.Format("{2} [{0}] / [{1}]", baseID, compareID, layerName);
                    
                case ComposeType.LayerSecondDivisonOne:
                    return string.Format("{2} [{1}] / [{0}]", baseID, compareID, layerName);
                    
                case ComposeType.SquareRoot:
                    return string.Format("{2} √([{0}]² + [{1}]²)", baseID, compareID, layerName);
                    
                default:
                    return string.Format("{2} [{1}] - [{2}])", baseID, compareID, layerName);
                   
            }
        }

        /// <summary>
        /// Binds a dictionary from unit option to its description: DisplayMember shows the
        /// description and ValueMember yields the enum. The data source is cleared before
        /// rebinding. Callers in this file pass only 0 or 1, so the list is never empty when index
        /// 0 is selected.
        /// </summary>
        private void BindWQUnitOpt(int iOpt = 0)
        {
            Dictionary<WQBioUnitOptions, string> list = new Dictionary<WQBioUnitOptions, string>();
            if (iOpt == 0)
            {
                list.Add(WQBioUnitOptions.TN_Concentration, Utilities.GetDescription(WQBioUnitOptions.TN_Concentration));
                list.Add(WQBioUnitOptions.TN_LoadP, Utilities.GetDescription(WQBioUnitOptions.TN_LoadP));
            }
            else if (iOpt == 1)
            {
                list.Add(WQBioUnitOptions.WQ, Utilities.GetDescription(WQBioUnitOptions.WQ));
                list.Add(WQBioUnitOptions.Para_g_g, Utilities.GetDescription(WQBioUnitOptions.Para_g_g));
                list.Add(WQBioUnitOptions.Para_g_L, Utilities.GetDescription(WQBioUnitOptions.Para_g_L));
            }
            this.cbxWQUnitOpt.DataSource = null;
            BindingSource bindingSource = new BindingSource(list, null);
            cbxWQUnitOpt.DataSource = bindingSource;
            cbxWQUnitOpt.DisplayMember = "Value";
            cbxWQUnitOpt.ValueMember = "Key";
            cbxWQUnitOpt.SelectedIndex = 0;
        }
    }

}
