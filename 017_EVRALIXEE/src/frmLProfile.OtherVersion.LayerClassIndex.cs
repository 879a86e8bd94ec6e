/*
 * Moves the profile dialog's layer, class and parameter choices between its combo boxes and check
 * boxes and the EFDC_Layer fields that store them, and rejects layers that duplicate one already
 * present. SetLayerIdx and SetClassIdx decode a layer's LayerOption and ClassOption integers into
 * control states. GetClassIdx and the GetSelected helpers encode the controls back into the same
 * integer conventions, so each pair must change together. cbxParameters_SelectedIndexChanged
 * drives the restore path: it updates the shared m_par field, then calls both setters against the
 * current profile's layer. cbxLayerOpt_SelectedIndexChanged decides which layer-number,
 * fixed-depth and label controls are shown, and SetLayerIdx calls it last so visibility follows
 * the value it just selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        #region Methods

        /// <summary>
        /// Returns the water-column option of the selected item, or All when the combo is hidden or
        /// empty. The cast expects KeyValuePair&lt;WCOption, string&gt; items. When the combo holds
        /// another pair type, such as bed options, the cast fails, the error handler is called and
        /// All is returned.
        /// </summary>
        private WCOption GetSelectedWCOption()
        {
            try
            {
                if (!cbxLayerOpt.Visible || cbxLayerOpt.SelectedItem == null)
                {
                    return WCOption.All;
                }

                KeyValuePair<WCOption, string> kvp = (KeyValuePair<WCOption, string>)cbxLayerOpt.SelectedItem;
                return kvp.Key;
            }
            catch (Exception dex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(dex);
                return WCOption.All;
            }
        }

        /// <summary>
        /// Shows only the input that matches the chosen layer option. Every change first hides the
        /// layer spinner, the fixed-depth box and the label, then re-shows one pair. Layer shows
        /// the spinner. Depth, WaterColumn and the two depth-averaged bed options show the text box
        /// with a matching label. Other options, and groups not listed in the switch, leave all
        /// three hidden.
        /// </summary>
        private void cbxLayerOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            var group = GetSelectedGroup();
            nudLayer.Visible = false;
            lblLayer.Visible = false;
            txtFixedDepth.Visible = false;

            switch (group)
            {
                case Group.Sediments:
                    // Sediment groups only handle bed options; testing the boxed SelectedValue
                    // type avoids casting a value of another enum.
                    if (cbxLayerOpt.SelectedValue is BedOption)
                    {
                        BedOption idx = (BedOption)cbxLayerOpt.SelectedValue;
                        if (idx == BedOption.Layer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (idx == BedOption.Depth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (idx == BedOption.DepthAvg || idx == BedOption.DepthAvgInt)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Thickness (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    break;
                case Group.Hydrodynamics:
                case Group.LocalDiffusion:
                case Group.Bathymetry:
                case Group.Heat:
                case Group.Transport:
                case Group.KineticFlux:
                case Group.Forcings:
                case Group.Snapshots:
                    // Water-column groups may hold either option enum in the combo, so both types
                    // are tested; the bed branch repeats the sediment handling above.
                    if (cbxLayerOpt.SelectedValue is WCOption)
                    {
                        WCOption idx = (WCOption)cbxLayerOpt.SelectedValue;
                        if (idx == WCOption.Layer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (idx == WCOption.Depth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (idx == WCOption.WaterColumn)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Elevation (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    else if (cbxLayerOpt.SelectedValue is BedOption)
                    {
                        BedOption idx = (BedOption)cbxLayerOpt.SelectedValue;
                        if (idx == BedOption.Layer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (idx == BedOption.Depth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (idx == BedOption.DepthAvg || idx == BedOption.DepthAvgInt)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Thickness (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the water-column option stored at an item index without changing the selection. A
        /// hidden combo or an index outside 0..Count-1 yields Layer; otherwise the item is cast as
        /// KeyValuePair&lt;WCOption, string&gt;. Example: with three items, idx 3 returns Layer.
        /// </summary>
        private WCOption GetWCOptionItem(int idx)
        {
            if (!cbxLayerOpt.Visible || idx < 0 || idx >= cbxLayerOpt.Items.Count)
            {
                return WCOption.Layer;
            }

            KeyValuePair<WCOption, string> kvp = (KeyValuePair<WCOption, string>)cbxLayerOpt.Items[idx];
            return kvp.Key;
        }

        /// <summary>
        /// Restores the class controls from layer.ClassOption, the inverse of GetClassIdx. The
        /// encoding is 0 for the total of all classes and a positive 1-based class number. It is -1
        /// for attached algae (nutrient parameters) or for the first diagenesis entry (TOX3D
        /// parameters). Example: ClassOption 3 selects cbxClass index 2, and ClassOption 0 checks
        /// the total box. Parameters not listed leave the controls untouched.
        /// </summary>
        private void SetClassIdx(EFDC_Layer layer)
        {
            if (layer.Parameter == null) return;
            switch (layer.Parameter.ID)
            {
                case Parameters.BODMass:
                case Parameters.DissolvedOxygen:
                case Parameters.PadocMass:
                case Parameters.SodMass:
                case Parameters.GotmWaterColumnBuoyancy:
                    if (layer.Parameter.ID == EVRALIX.Common.Enums.Parameters.BODMass)
                    {
                        // BOD has no total option, so its checkbox is hidden and its check state
                        // is not restored; GetClassIdx likewise reads only the combo for BOD.
                        chkTotalClasses.Visible = false;
                    }
                    else
                    {
                        chkTotalClasses.Visible = true;
                    }
                    if (chkTotalClasses.Visible)
                    {
                        chkTotalClasses.Checked = layer.ClassOption == 0;
                    }
                    // The range test keeps a stored class beyond the combo's item count from being
                    // assigned as an index; such a value leaves the previous selection in place.
                    if (layer.ClassOption > 0 && layer.ClassOption <= cbxClass.Items.Count)
                    {
                        cbxClass.SelectedIndex = layer.ClassOption - 1;
                    }

                    break;

                case Parameters.OXYPB_CHL:
                    // The total box is set from the stored value here, but GetClassIdx for this
                    // parameter reads only the algae combo index.
                    chkTotalClasses.Checked = layer.ClassOption == 0;
                    if (layer.ClassOption > 0)
                    {
                        cbxAlgClass.SelectedValue = layer.ClassOption - 1;
                    }
                    break;
                case Parameters.NH4PB_CHL:
                case Parameters.PO4PB_CHL:
                case Parameters.PO4extPB_CHL:
                case Parameters.PO4intPB_CHL:
                    // Two checkboxes encode the nutrient targets: 0 checks total phytoplankton and
                    // -1 checks attached algae. A positive value assigns ClassOption - 1 to the
                    // algae combo's SelectedValue, paired with GetPhytoClassIdx, which returns the
                    // item key.
                    chkTolPhyto.Checked = layer.ClassOption == 0;
                    chkTolAttached.Checked = layer.ClassOption == -1;
                    if (layer.ClassOption > 0)
                    {
                        cbxAlgClass.SelectedValue = layer.ClassOption - 1;
                    }
                    break;

                case Parameters.LDOMMass:
                case Parameters.RDOMMass:
                case Parameters.LPOMMass:
                case Parameters.RPOMMass:
                    chkTotalClasses.Checked = layer.ClassOption == 0;
                    if (layer.ClassOption > 0 && layer.ClassOption <= cbxClass.Items.Count)
                    {
                        cbxClass.SelectedIndex = layer.ClassOption - 1;
                    }
                    // Organic-matter parameters also carry a toxic option, restored as a direct
                    // combo index.
                    cbxToxOpt.SelectedIndex = layer.ToxicOption;
                    break;

                case Parameters.TOX3D:
                case Parameters.TOX3DMeanBed:
                case Parameters.TOX3DMassBed:
                case Parameters.TOX3DPorewater:
                case Parameters.TOX3DDissolved:
                case Parameters.TOX3DParticulate:
                    // TOX3D values index cbxDiagenesis directly, except -1, which GetClassIdx
                    // stores for index 0 and which maps back to 0 here. Example: stored -1 selects
                    // index 0, and stored 2 selects index 2.
                    if (layer.ClassOption < cbxDiagenesis.Items.Count)
                    {
                        cbxDiagenesis.SelectedIndex = (layer.ClassOption == -1 ? 0 : layer.ClassOption);
                    }
                    break;
                case Parameters.ParameterSnapshotCompare:
                    // Snapshot comparisons store the snapshot's key, which is selected by value in
                    // the parameter combo.
                    cbxParameters.SelectedValue = layer.ClassOption;
                    break;
                case Parameters.ToxBenthicExchangeFlux:
                case Parameters.ToxBenthicExchangeRate:
                case Parameters.ToxBenthicPW:
                case Parameters.ToxSedBenthicConc:
                case Parameters.ToxSedExchangeFlux:
                case Parameters.ToxSedExchangeRate:
                case Parameters.ToxSedWatColConc:
                case Parameters.TSSBenthicStress:
                case Parameters.SandMassBedSurface:
                    chkTotalClasses.Checked = layer.ClassOption == 0;
                    if (layer.ClassOption > 0 && layer.ClassOption <= cbxClass.Items.Count)
                    {
                        cbxClass.SelectedIndex = layer.ClassOption - 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Restores the layer controls from layer.LayerOption, whose meaning depends on the group.
        /// For water-column groups, 0 is all layers, a positive value a 1-based layer, -2 a fixed
        /// depth, -3 an elevation, -7 the bottom layer and -4 the vertical average. For sediments,
        /// 0 is the adjusted average, a positive value a bed layer, -2 the average, -3 the
        /// interface, -6 a depth and -8 the depth-averaged integral. The fixed-time flag is
        /// restored for every group at the end.
        /// </summary>
        private void SetLayerIdx(EFDC_Layer layer)
        {
            if (layer.Parameter == null) return;
            if (layer.Parameter.Group == Group.Heat || layer.Parameter.Group == Group.KineticFlux || layer.Parameter.Group == Group.LocalDiffusion || layer.Parameter.Group == Group.Transport || layer.Parameter.Group == Group.Hydrodynamics)
            {
                nudLayer.Visible = false;
                lblLayer.Visible = false;
                txtFixedDepth.Visible = false;
                if (layer.LayerOption == 0)
                {
                    cbxLayerOpt.SelectedValue = WCOption.All;
                }
                else if (layer.LayerOption > 0)
                {
                    lblLayer.Visible = true;
                    lblLayer.Text = "Layer:";
                    nudLayer.Visible = true;
                    cbxLayerOpt.SelectedValue = WCOption.Layer;

                    // A stored layer above the spinner's maximum is written back into the layer
                    // object as that maximum, so the layer itself changes. Example: Maximum 10 and
                    // LayerOption 12 store 10 and show layer 10.
                    if (layer.LayerOption > Convert.ToInt32(nudLayer.Maximum))
                    {
                        layer.LayerOption = (int)nudLayer.Maximum;
                    }

                    // The spinner is set only when the layer lies within the grid's KC layer
                    // count.
                    if (layer.LayerOption <= m_model.Grid.KC)
                    {
                        nudLayer.Value = layer.LayerOption;
                    }
                }
                else if (layer.LayerOption == -2)
                {
                    lblLayer.Visible = true;
                    lblLayer.Text = "Depth:";
                    cbxLayerOpt.SelectedValue = WCOption.Depth;
                    // Level may be null, in which case an empty box is shown; whether the box is
                    // visible is decided by the handler call below.
                    txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
                }
                else if (layer.LayerOption == -3)
                {
                    lblLayer.Visible = true;
                    lblLayer.Text = "Elevation (m): ";
                    cbxLayerOpt.SelectedValue = WCOption.WaterColumn;
                    txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
                }
                else if (layer.LayerOption == -7)
                {
                    lblLayer.Visible = true;
                    lblLayer.Text = "Bottom Layer";
                    cbxLayerOpt.SelectedValue = WCOption.FirstActive;
                    txtFixedDepth.Text = layer.Level == null ? "" : layer.Level.ToString();
                }
                else if (layer.LayerOption == -4)
                {
                    cbxLayerOpt.SelectedValue = WCOption.VerticalAverage;
                }

                // Re-running the option handler recomputes visibility from the value just selected
                // and replaces the labels set above, so "Depth:" becomes "Depth (m):". For
                // FirstActive and VerticalAverage it leaves the label and inputs hidden.
                cbxLayerOpt_SelectedIndexChanged(null, null);

            }
            else if (layer.Group == Group.Sediments || layer.Parameter.Group == Group.ExternalData)
            {
                // This sediment and external-data branch does not call the option handler itself;
                // it shows the layer label and spinner only for a positive layer.
                nudLayer.Visible = false;
                lblLayer.Visible = false;
                txtFixedDepth.Visible = false;

                if (layer.LayerOption > 0)
                {
                    lblLayer.Visible = true;
                    lblLayer.Text = "Layer:";
                    nudLayer.Visible = true;
                    cbxLayerOpt.SelectedValue = BedOption.Layer;

                    // Bed layers are bounded by the model's KB rather than the grid's KC.
                    if (layer.LayerOption <= m_model.KB)
                    {
                        nudLayer.Value = layer.LayerOption;
                    }
                }
                else if (layer.LayerOption == -3) // Interface
                {
                    cbxLayerOpt.SelectedValue = BedOption.Interface;
                }
                else if (layer.LayerOption == 0) // All
                {
                    cbxLayerOpt.SelectedValue = BedOption.AdjAverage;
                }
                else if (layer.LayerOption == -2)
                {
                    cbxLayerOpt.SelectedValue = BedOption.Average;
                }
                else if (layer.LayerOption == -6)
                {
                    cbxLayerOpt.SelectedValue = BedOption.Depth;
                }
                else if (layer.LayerOption == -8)
                {
                    cbxLayerOpt.SelectedValue = BedOption.DepthAvgInt;
                }
            }
            else if (layer.Group == Group.WaterQuality)
            {
                // For the sediment diagenesis parameters, water-quality layers reuse LayerOption
                // as the diagenesis combo index. The value -999 is skipped, as are values at or
                // past the item count.
                switch (layer.Parameter.ID)
                {
                    case Parameters.DiagenesisPOC:
                    case Parameters.DiagenesisPON:
                    case Parameters.DiagenesisPOP:
                    case Parameters.DiagenesisPOCFlux:
                    case Parameters.DiagenesisPONFlux:
                    case Parameters.DiagenesisPOPFlux:
                        if (layer.LayerOption != -999 && layer.LayerOption < cbxDiagenesis.Items.Count)
                        {
                            cbxDiagenesis.SelectedIndex = layer.LayerOption;
                        }
                        break;
                }
            }

            // Time entry is enabled only when the layer is pinned to a fixed time.
            chkFixedTime.Checked = layer.FixedTime;
            txtTime.Enabled = chkFixedTime.Checked;
            scrollbarTime.Enabled = chkFixedTime.Checked;
        }

        /// <summary>
        /// Returns the unit option held in cbxWQUnitOpt. It falls back to Active when the combo is
        /// hidden or empty, or when it holds another pair type and the cast fails.
        /// </summary>
        private WQBioUnitOptions GetSelectedUnitOption()
        {
            try
            {
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                {
                    return WQBioUnitOptions.Active;
                }

                KeyValuePair<WQBioUnitOptions, string> kvp = (KeyValuePair<WQBioUnitOptions, string>)cbxWQUnitOpt.SelectedItem;
                return kvp.Key;
            }
            catch
            {
                return WQBioUnitOptions.Active;
            }
        }

        /// <summary>
        /// Reads the same combo as GetSelectedUnitOption but as growth-factor pairs; whichever enum
        /// the combo holds, the other getter falls back to its default, here Micromoles.
        /// </summary>
        private WQBioGrowthFactorOptions GetSelectedBioOption()
        {
            try
            {
                if (!cbxWQUnitOpt.Visible || cbxWQUnitOpt.SelectedItem == null)
                {
                    return WQBioGrowthFactorOptions.Micromoles;
                }

                KeyValuePair<WQBioGrowthFactorOptions, string> kvp = (KeyValuePair<WQBioGrowthFactorOptions, string>)cbxWQUnitOpt.SelectedItem;
                return kvp.Key;
            }
            catch
            {
                return WQBioGrowthFactorOptions.Micromoles;
            }
        }

        /// <summary>
        /// Encodes the class controls for m_par into the integer stored in ClassOption, the inverse
        /// of SetClassIdx. It returns 0 when m_par is null and for any parameter not listed. It
        /// also always returns 0 for dissolved oxygen, whatever the checkbox shows.
        /// </summary>
        private int GetClassIdx()
        {
            int class_option = 0;

            if (m_par == null)
            {
                return class_option;
            }

            switch (m_par.ID)
            {
                case Parameters.DissolvedOxygen: class_option = 0; break;
                case Parameters.PadocMass:
                case Parameters.SodMass:
                case Parameters.LDOMMass:
                case Parameters.RDOMMass:
                case Parameters.SandMassBed:
                case Parameters.SusSedBedFlux:
                case Parameters.LPOMMass:
                case Parameters.ToxBenthicExchangeFlux:
                case Parameters.ToxBenthicExchangeRate:
                case Parameters.RPOMMass:
                case Parameters.ToxBenthicPW:
                case Parameters.ToxSedBenthicConc:
                case Parameters.ToxSedExchangeFlux:
                case Parameters.ToxSedExchangeRate:
                case Parameters.ToxSedWatColConc:
                case Parameters.TSSBenthicStress:
                // A checked total box gives 0; otherwise the zero-based combo index becomes a
                // 1-based class. Example: index 2 gives 3.
                case Parameters.SandMassBedSurface: class_option = chkTotalClasses.Checked ? 0 : cbxClass.SelectedIndex + 1; break;

                case Parameters.BODMass: class_option = cbxClass.SelectedIndex + 1; break;
                case Parameters.GotmWaterColumnBuoyancy: class_option = chkTotalClasses.Checked ? 0 : cbxClass.SelectedIndex + 1; break;
                case Parameters.OXYPB_CHL:
                case Parameters.NO3PB_CHL:
                case Parameters.CH4PB_CHL: class_option = cbxAlgClass.SelectedIndex + 1; break;
                case Parameters.NH4PB_CHL:
                case Parameters.PO4PB_CHL:
                case Parameters.PO4extPB_CHL:
                case Parameters.PO4intPB_CHL:
                    // Attached algae takes precedence over total when both boxes are checked; with
                    // neither checked, the selected phytoplankton key plus one is stored.
                    if (chkTolAttached.Checked) { class_option = -1; } // Attached Algae
                    else if (chkTolPhyto.Checked) { class_option = 0; } // Total
                    else { class_option = GetPhytoClassIdx() + 1; }
                    break;
                case Parameters.TOX3D:
                case Parameters.TOX3DMeanBed:
                case Parameters.TOX3DMassBed:
                case Parameters.TOX3DPorewater:
                case Parameters.TOX3DDissolved:
                case Parameters.TOX3DParticulate:
                    // Index 0 is stored as -1 rather than 0, so 0 never appears for these
                    // parameters; SetClassIdx maps -1 back to index 0.
                    class_option = cbxDiagenesis.SelectedIndex;
                    if (class_option == 0)
                    {
                        class_option = -1;
                    }
                    break;
                case Parameters.ParameterSnapshotCompare: class_option = GetClassIdxbyKey(); break;
                case Parameters.ActualCalculatedVelocity:
                case Parameters.EulerianResidualCurrent:
                    // Velocity parameters use zero-based indexes, not the 1-based classes above.
                    // Actual calculated velocity gives -1 when total is checked and otherwise the
                    // combo index. The Eulerian residual current always gives the combo index.
                    class_option = (m_par.ID == Parameters.ActualCalculatedVelocity) ? (chkTotalClasses.Checked ? -1 : cbxClass.SelectedIndex) : (cbxClass.SelectedIndex);
                    break;
            }

            return class_option;
        }

        /// <summary>
        /// Returns the integer key of the selected algae pair, or 0 when the combo is hidden or
        /// empty, or when the cast fails.
        /// </summary>
        private int GetPhytoClassIdx()
        {
            try
            {
                if (!cbxAlgClass.Visible || cbxAlgClass.SelectedItem == null)
                {
                    return 0;
                }

                var kvp = (KeyValuePair<int, string>)cbxAlgClass.SelectedItem;
                return kvp.Key;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the integer key of the selected parameter-combo pair, which identifies a
        /// snapshot. A hidden or empty combo gives 0. A failed cast, as when the combo holds
        /// Parameter objects, gives -1.
        /// </summary>
        private int GetClassIdxbyKey()
        {
            try
            {
                if (!cbxParameters.Visible || cbxParameters.SelectedItem == null)
                {
                    return 0;
                }

                var kvp = (KeyValuePair<int, string>)cbxParameters.SelectedItem;
                return kvp.Key;
            }
            catch (System.Exception ex)
            {
                return -1;
            }
        }

        private void rdbFile_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbFile.Checked)
            {
                txtDrape.Enabled = true;
                btnBrowse.Enabled = true;
                nudIJ.Enabled = false;
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);
        }

        private void rdbUseI_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbUseI.Checked)
            {
                txtDrape.Enabled = false;
                btnBrowse.Enabled = false;
                nudIJ.Enabled = true;
                label1.Text = "Specify I:";

                if (nudIJ.Value > m_model.Grid.IC)
                {
                    nudIJ.Value = 1;
                }

                nudIJ.Maximum = m_model.Grid.IC;
            }
            SetSelectedCellsControl(rdbSelectedCells.Checked);

        }

        private void rdbUseJ_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbUseJ.Checked)
            {
                txtDrape.Enabled = false;
                btnBrowse.Enabled = false;
                nudIJ.Enabled = true;
                label1.Text = "Specify J:";

                // Uses the same reset-then-bound order as for I, bounded by the grid's JC.
                if (nudIJ.Value > m_model.Grid.JC)
                {
                    nudIJ.Value = 1;
                }

                nudIJ.Maximum = m_model.Grid.JC;
            }

            SetSelectedCellsControl(rdbSelectedCells.Checked);
        }

        /// <summary>
        /// In the snapshot group the parameter combo lists keyed snapshot entries rather than
        /// Parameter objects. The model's snapshot-compare parameter is therefore returned instead
        /// of casting the selection.
        /// </summary>
        private EVRALIX.EFDC.Parameter.Parameter GetSelectedParameter()
        {
            var group = GetSelectedGroup();
            if (group == Group.Snapshots) return m_model.GetParameter(Parameters.ParameterSnapshotCompare);

            return (EVRALIX.EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
        }

        /// <summary>
        /// Handles a new parameter choice. It resolves the parameter as GetSelectedParameter does,
        /// replaces m_par and shows its view options, then restores the class and layer controls
        /// from the current profile's layer.
        /// </summary>
        private void cbxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_model == null || cbxParameters.SelectedItem == null) return;
            var group = GetSelectedGroup();
            var par = group == Group.Snapshots ? m_model.GetParameter(Parameters.ParameterSnapshotCompare) : (EVRALIX.EFDC.Parameter.Parameter)cbxParameters.SelectedItem;
            // The outgoing snapshot parameter is renamed with the combo's current text; this must
            // precede the next line, which overwrites m_par.
            if ((m_par != null) && (m_par.Group == Group.Snapshots)) m_par.Name = cbxParameters.Text;
            m_par = par;

            DisplayViewOption(par.ID);
            if ((m_profile != null) && (m_profile.ViewLayer is EFDC_Layer))
            {
                // For snapshots the class lives in this same parameter combo, and SetClassIdx
                // would assign its SelectedValue while this handler is running, so class restore
                // is skipped there.
                if (group != Group.Snapshots)
                {
                    SetClassIdx((EFDC_Layer)m_profile.ViewLayer);
                }

                if (is2DVPlot == false)
                {
                    SetLayerIdx((EFDC_Layer)m_profile.ViewLayer);
                }
            }
        }

        /// <summary>
        /// Returns false when any profile already holds an equivalent EFDC layer, and true
        /// otherwise, including for an empty list. Layers match when parameter, layer option, WQ
        /// option, ice use, class, toxic option and type are all equal under ==. A match rejects
        /// when neither layer is composite, or when both are composites whose base and secondary
        /// layers use the same models. A match where only one side is composite does not reject.
        /// </summary>
        public bool IsValidLayer(List<ChartProfile> m_profiles, EFDC_Layer layer)
        {
            bool IsValid = false;
            foreach (ChartProfile clone in m_profiles)
            {
                // Profiles whose view layer is not an EFDC_Layer yield null and never match.
                EFDC_Layer cloneLayer = (clone.ViewLayer is EFDC_Layer ? (EFDC_Layer)clone.ViewLayer : null);
                IsValid = (cloneLayer != null) && (cloneLayer.Parameter == layer.Parameter) && (cloneLayer.LayerOption == layer.LayerOption) &&
                    (cloneLayer.WQOption == layer.WQOption) && (cloneLayer.UseIce == layer.UseIce) && (cloneLayer.ClassOption == layer.ClassOption) &&
                     (cloneLayer.ToxicOption == layer.ToxicOption) && (cloneLayer.Type == layer.Type);
                if (IsValid && cloneLayer is CompositeLayer && layer is CompositeLayer &&
                    ((CompositeLayer)cloneLayer).BaseLayer.Model == ((CompositeLayer)layer).BaseLayer.Model && ((CompositeLayer)cloneLayer).SecondaryLayer.Model == ((CompositeLayer)layer).SecondaryLayer.Model)
                {
                    return false;
                }
                else if (IsValid && (!(cloneLayer is CompositeLayer) && !(layer is CompositeLayer)))
                {
                    return false;
                }
            }
 
            return true;
        }

        /// <summary>
        /// Runs the same duplicate test against a layer manager, also comparing the averaged-cells
        /// flag and, for level-based options, the level. A null manager is replaced by an empty
        /// one, so the result is true.
        /// </summary>
        public bool IsValidLayer(EFDCLayerManager m_layers, EFDC_Layer layer)
        {
            bool IsValid = true;

            if (m_layers == null) m_layers = new EFDCLayerManager(null);

            foreach (EFDC_Layer cloneLayer in m_layers.Layers)
            {
                IsValid = (cloneLayer.Parameter == layer.Parameter) && (cloneLayer.LayerOption == layer.LayerOption) && (cloneLayer.WQOption == layer.WQOption) &&
                        (cloneLayer.ClassOption == layer.ClassOption) && (cloneLayer.Type == layer.Type) && (cloneLayer.ToxicOption == layer.ToxicOption) && 
                        (cloneLayer.isAvgcells == layer.isAvgcells) && (cloneLayer.UseIce == layer.UseIce);

                // Options -6, -2 and -3 carry a depth or elevation value, so equal option codes
                // also need equal Level; two depth layers at 2 m and 5 m are both accepted.
                if ((cloneLayer.LayerOption == layer.LayerOption) && (layer.LayerOption == -6 || layer.LayerOption == -2 || layer.LayerOption == -3)) 
                    IsValid = IsValid && (cloneLayer.Level == layer.Level);

                if (IsValid && (cloneLayer is CompositeLayer && layer is CompositeLayer &&
                        ((CompositeLayer)cloneLayer).BaseLayer.Model == ((CompositeLayer)layer).BaseLayer.Model && ((CompositeLayer)cloneLayer).SecondaryLayer.Model == ((CompositeLayer)layer).SecondaryLayer.Model))
                {
                    return false;
                }
                else if (IsValid && (!(cloneLayer is CompositeLayer) && !(layer is CompositeLayer)))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Methods
    }
}
